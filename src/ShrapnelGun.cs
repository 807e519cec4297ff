/*
 * Places a shrapnel or rocket launcher in a role's right hand and fires its projectile.
 * InitShrapnelGun must run first: it attaches the gun, creates a hidden muzzle effect once and
 * spawns a projectile chosen by damage type. FireShrapnel then sends that projectile a fire event,
 * shows the effect for 0.2 seconds and marks the gun as fired. ShrapnelDestoryByCustom hides the
 * gun and returns the projectile to the loader only if it was never fired.
 */
using UnityEngine;

public class ShrapnelGun : MonoBehaviour
{

    private GameObject m_rightHand;

    public bool m_IsFire;
    private GameObject m_fireEf;

    private GameObject m_ShrapnelProjectile;
    /// <summary>
    /// 霰弹枪子弹是否已经全部射出
    /// </summary>
    public bool m_IsShrapnelFireOut;
    ItemUseData m_itemData;
    private DamageInfo.DamageType m_damageType;



    /// <summary>
    /// The local position is reset to zero and the local rotation to (90, 90, 0) before any
    /// parenting happens.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        transform.localPosition = new Vector3(0, 0, 0);
        transform.localRotation = Quaternion.Euler(new Vector3(90, 90, 0));
    }

    void OnDestroy()
    {

    }


    void Start()
    {


    }



    public void InitShrapnelGun(GameObject righthand, DamageInfo.DamageType dt, ItemUseData data)
    {
        // Each InitShrapnelGun call clears the fired flag, so the same gun object can be reused.
        m_itemData = data;
        m_IsShrapnelFireOut = false;
        if (righthand != null)
        {

            m_rightHand = righthand;
            this.transform.parent = m_rightHand.transform;

            // The local scale is set after parenting, so the gun shows at 0.8 of the hand's scale.
            this.transform.localScale = Vector3.one * 0.8f;


            // The muzzle effect is created only once per gun and reused on later inits. It stays
            // hidden until the gun fires.
            if (m_fireEf == null)
            {
                m_fireEf = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ROCKET_FIREEF, transform.position, transform.rotation);
                m_fireEf.transform.SetParent(transform);
            }

            m_fireEf.gameObject.SetActive(false);
        }
        else
        {
            Debugger.LogWarning("_righthand is null");
        }

        string perfabPath = null;
        
            // Only EnemyExplosion and PlayerExplosion get a projectile. Any other type leaves the
            // path null, so no projectile is spawned.
            switch (dt)
            {
                case DamageInfo.DamageType.EnemyExplosion:
                perfabPath = ResoucesLoading.SHRAPNEL_ENEMY;
                    break;
                case DamageInfo.DamageType.PlayerExplosion:
                perfabPath = ResoucesLoading.RPG_PRO;
                    break;

                default:
                    break;
            }

        if (perfabPath != null)
        {
            m_ShrapnelProjectile = ResoucesLoading.Instance.Instantiate(perfabPath);
            m_ShrapnelProjectile.SetActive(true);
            m_ShrapnelProjectile.transform.SetParent(transform);

            m_ShrapnelProjectile.transform.position = transform.position;
            m_ShrapnelProjectile.transform.rotation = this.transform.rotation;

            // The new projectile receives its damage type and item data. DontRequireReceiver stops
            // an error if nothing on it listens.
            vp_TargetEvent<DamageInfo.DamageType,ItemUseData,object>.Send(m_ShrapnelProjectile, EventName.CREATE_RPG, dt,m_itemData, null, vp_TargetEventOptions.DontRequireReceiver);


            if (m_fireEf != null)
            {
                // The muzzle effect is aligned with the projectile so the flash appears where the
                // shot leaves.
                m_fireEf.transform.position = m_ShrapnelProjectile.transform.position;
                m_fireEf.transform.rotation = m_ShrapnelProjectile.transform.rotation;
            }
        }

    }



    /// <summary>
    /// 发射火箭弹
    /// </summary>
    public void FireShrapnel(Vector3 target)
    {

        // A zero vector means no target was given, so the current sight point is used instead.
        if (target.Equals(Vector3.zero))
        {
            target = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        }


        if (m_ShrapnelProjectile != null)
        {
            PlayFireEf(true);
            vp_TargetEvent<Vector3>.Send(m_ShrapnelProjectile, EventName.RPG_FIRE, target, vp_TargetEventOptions.DontRequireReceiver);//发射子弹
        }

        // The gun counts as fired even when no projectile exists. A later destroy call then leaves
        // the projectile alone.
        m_IsShrapnelFireOut = true;

        TimerUtil.In(0.2f, this.SetActiveFale);
    }


    private void PlayFireEf(object fire)
    {
        // The argument is unboxed directly, so anything other than a bool throws
        // InvalidCastException.
        bool setfire = (bool)fire;
        if (m_fireEf != null)
            m_fireEf.SetActive(setfire);

    }

    public void SetActiveFale()
    {
        PlayFireEf(false);
    }

    public void ShrapnelDestoryByCustom()
    {
        // A projectile that was already fired is not removed here. Only an unfired projectile is
        // returned to the loader.
        if (!m_IsShrapnelFireOut)
        {
            RemoveProjectile();
        }

        SetActiveFale();
        gameObject.SetActive(false);
        // The flag is cleared so the next init starts from the unfired state.
        m_IsShrapnelFireOut = false;
    }


    /// <summary>
    /// 移除子弹
    /// </summary>
    public void RemoveProjectile()
    {
        if (m_ShrapnelProjectile != null)
        {
            // Clearing the reference afterwards makes repeated calls do nothing.
            ResoucesLoading.Instance.Remove(m_ShrapnelProjectile.transform);

            m_ShrapnelProjectile = null;
        }
    }
}
