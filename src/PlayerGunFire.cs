using UnityEngine;

/// <summary>
/// On the player role (beside RoleController): each shot of the fire button (FIRE, sent once per
/// bullet taken from the magazine) sends one instant-hit bullet of the pool "PlayerGunBullet" from
/// the main camera through the crosshair, with the player's data as its source (CREATE_BULLET, as
/// Shooter does for enemies); HitScanBullet resolves the hit and the damage.
/// </summary>
public class PlayerGunFire : MonoBehaviour
{
    private PlayerData m_playerData;
    private int m_attackCount = 0;

    void Awake()
    {
        m_playerData = GetComponent<PlayerData>();
        vp_GlobalEvent.Register(EventName.FIRE, Fire);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.FIRE, Fire);
    }

    void Fire()
    {
        Camera cam = Camera.main;
        if (cam == null || m_playerData == null)
        {
            return;
        }
        Vector3 sight = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        Quaternion rotation = cam.transform.rotation;
        if (sight != Vector3.zero && sight != cam.transform.position)
        {
            rotation = Quaternion.LookRotation(sight - cam.transform.position);
        }
        GameObject bullet = ResoucesLoading.Instance.Instantiate(ResoucesLoading.PLAYER_BULLET, cam.transform.position, rotation);
        vp_TargetEvent<object, int>.Send(bullet, EventName.CREATE_BULLET, m_playerData, m_attackCount, vp_TargetEventOptions.DontRequireReceiver);
        m_attackCount++;
    }
}
