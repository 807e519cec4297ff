using UnityEngine;

/// <summary>
/// The aiming point of the battle HUD. Answers GETUISLIP with its own transform and GETSIGHTPOINT
/// with the world point under it (the first thing a ray from the main camera through it meets of
/// what the player's shots can hit, or a point 100 ahead). Each frame it tells when the sight
/// comes onto an enemy and leaves it (SIGHTENEMY 1 / 0, to all and to that enemy) and tints the
/// crosshair (CrosshairColorChange) red on an enemy, white off it. aimAssist (the side the player
/// is dragging toward) needs nothing of it.
/// </summary>
public class CrossHairSight : MonoBehaviour
{
    private const float c_maxDistance = 100f;

    private GameObject m_sightEnemy;
    private CrosshairColorChange m_colorChange;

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

    void Start()
    {
        m_colorChange = GetComponent<CrosshairColorChange>();
    }

    void Update()
    {
        GameObject enemy = null;
        Camera cam = Camera.main;
        RaycastHit hit;
        if (cam != null && Physics.Raycast(cam.ScreenPointToRay(new Vector2(Screen.width / 2f, Screen.height / 2f)), out hit, c_maxDistance, Layers.Mask.PlayerBlockers)
            && hit.collider.gameObject.layer == Layers.Enemy)
        {
            enemy = ColliderCache.Instance.GetRoot(hit.collider.gameObject);
        }
        // The enemy under the sight hears it every frame (its plate may be made after the sight
        // came onto it); the rest hear of changes only.
        if (enemy != null)
        {
            vp_TargetEvent<int>.Send(enemy, EventName.SIGHTENEMY, 1, vp_TargetEventOptions.DontRequireReceiver);
        }
        if (enemy == m_sightEnemy)
        {
            return;
        }
        if (m_sightEnemy != null)
        {
            vp_TargetEvent<int>.Send(m_sightEnemy, EventName.SIGHTENEMY, 0, vp_TargetEventOptions.DontRequireReceiver);
        }
        m_sightEnemy = enemy;
        vp_GlobalEvent<int>.Send(EventName.SIGHTENEMY, enemy != null ? 1 : 0);
        if (m_colorChange != null)
        {
            m_colorChange.crossHair(enemy != null ? Color.red : Color.white);
        }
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
