using UnityEngine;

/// <summary>
/// The barrel of the gun the player mans in vehicle levels (answered by GET_BARREL): each press of
/// the fire button (FireButtonPress, which takes no bullet in vehicle levels) fires it: it plays its
/// recoil animation and sends the shot (FIRE) that the player's gun (PlayerGunFire) fires through
/// the crosshair.
/// </summary>
public class HammerBarrel : MonoBehaviour
{
    private Animator m_animator;

    void Awake()
    {
        m_animator = GetComponent<Animator>();
        vp_GlobalEventReturn<Transform>.Register(EventName.GET_BARREL, GetBarrel);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<Transform>.Unregister(EventName.GET_BARREL, GetBarrel);
    }

    private Transform GetBarrel()
    {
        return transform;
    }

    public void PlayerAni()
    {
        if (m_animator != null)
        {
            m_animator.Play("fire", 0, 0f);
        }
        vp_GlobalEvent.Send(EventName.FIRE);
    }
}
