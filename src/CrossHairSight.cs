using UnityEngine;

/// <summary>
/// The aiming point of the battle HUD. Answers GETUISLIP with its own transform and GETSIGHTPOINT
/// with the world point under it (the first thing a ray from the main camera through it meets of
/// what the player's shots can hit, or a point 100 ahead). aimAssist (the side the player is
/// dragging toward) needs nothing of it.
/// </summary>
public class CrossHairSight : MonoBehaviour
{
    private const float c_maxDistance = 100f;

    void Awake()
    {
        vp_GlobalEventReturn<Transform>.Register(EventName.GETUISLIP, GetSlip);
        vp_GlobalEventReturn<Vector3>.Register(EventName.GETSIGHTPOINT, GetSightPoint);
    }

    void OnDestroy()
    {
        vp_GlobalEventReturn<Transform>.Unregister(EventName.GETUISLIP, GetSlip);
        vp_GlobalEventReturn<Vector3>.Unregister(EventName.GETSIGHTPOINT, GetSightPoint);
    }

    private Transform GetSlip()
    {
        return transform;
    }

    public Vector3 GetSightPoint()
    {
        Camera cam = Camera.main;
        if (cam == null)
        {
            return transform.position;
        }
        Vector2 screenPos = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Ray ray = cam.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, c_maxDistance, Layers.Mask.PlayerBlockers))
        {
            return hit.point;
        }
        return ray.origin + ray.direction * c_maxDistance;
    }

    public void aimAssist(bool _isLeft)
    {
    }
}
