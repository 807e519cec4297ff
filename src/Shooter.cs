using UnityEngine;

/// <summary>
/// Sits on the muzzle effect mounted under an enemy's (or cannon's) right hand. Fire shoots one
/// instant-hit bullet (pool "EnemyGunBullet") from the muzzle at the target the game mode gives the
/// owner, or at a cannon's scanned enemy (SetWeaponData: the EnemyModel or Cannon that shoots), with
/// the owner as the bullet's source. It also switches the aiming laser (LaserOwer) and the muzzle flash (MuzzleFlashOwer):
/// 1 (or any count) shows a part, -1 hides it.
/// </summary>
public class Shooter : MonoBehaviour
{
    private LaserOwer m_laser;
    private MuzzleFlashOwer m_flash;
    private object m_owner;
    private int m_attackCount = 0;

    void Awake()
    {
        m_laser = GetComponentInChildren<LaserOwer>(true);
        m_flash = GetComponentInChildren<MuzzleFlashOwer>(true);
        if (m_flash != null)
        {
            m_flash.SetMuzzleFlash();
        }
    }

    public void SetWeaponData(object _owner)
    {
        m_owner = _owner;
        m_attackCount = 0;
    }

    public void Fire()
    {
        if (m_owner == null)
        {
            return;
        }
        EnemyModel.E_PVP_TEAM team = EnemyModel.E_PVP_TEAM.None;
        EnemyModel model = m_owner as EnemyModel;
        if (model != null && model.PvpRoleData != null)
        {
            team = model.PvpRoleData.m_team;
        }
        Quaternion rotation = transform.rotation;
        Cannon cannon = m_owner as Cannon;
        if (cannon != null)
        {
            // A cannon shoots the enemy its last scan took, at the middle of its body.
            EnemyModel enemy = cannon.m_scanTarget != null ? cannon.m_scanTarget.GetComponent<EnemyModel>() : null;
            if (enemy != null && enemy.BodyPoint != null && enemy.BodyPoint.Length > 0)
            {
                Transform body = enemy.BodyPoint[0].transform;
                BoxCollider box = body.GetComponent<BoxCollider>();
                Vector3 aim = box != null ? body.TransformPoint(box.center) : body.position;
                rotation = Quaternion.LookRotation(aim - transform.position);
            }
        }
        else
        {
            Transform target = GameModeManager.Instance.GetEnemyTarget(Random.Range(0, 2), team);
            if (target != null)
            {
                rotation = Quaternion.LookRotation(target.position - transform.position);
            }
        }
        GameObject bullet = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMY_BULLET, transform.position, rotation);
        vp_TargetEvent<object, int>.Send(bullet, EventName.CREATE_BULLET, m_owner, m_attackCount, vp_TargetEventOptions.DontRequireReceiver);
        ShowFireEffect(m_attackCount);
        m_attackCount++;
    }

    public void ShowLaser(int _value)
    {
        if (m_laser != null)
        {
            m_laser.gameObject.SetActive(_value != -1);
        }
    }

    public void ShowFireEffect(int _value)
    {
        if (m_flash != null)
        {
            m_flash.Shoot(_value);
        }
    }

    /// <summary>
    /// Shows or hides laser and muzzle flash together (-1 on death).
    /// </summary>
    public void ShowEffect(int _value)
    {
        ShowLaser(_value);
        ShowFireEffect(_value);
    }
}
