using UnityEngine;

/// <summary>
/// The turret of the vehicle gun (answered by GET_TURRET): CameraRootController turns it to the
/// view's yaw in vehicle levels, as it tilts the barrel (HammerBarrel) to the view's pitch.
/// </summary>
public class HammerTurret : MonoBehaviour
{
    void Awake()
    {
        vp_GlobalEventReturn<Transform>.Register(EventName.GET_TURRET, GetTurret);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<Transform>.Unregister(EventName.GET_TURRET, GetTurret);
    }

    private Transform GetTurret()
    {
        return transform;
    }
}
