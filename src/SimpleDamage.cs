/*
 * Tracks health for a destructible item whose stats come from ItemUseData loaded by m_itemId, and
 * takes hits through DAMAGE target events. Health resets on enable and on INSTANTIATE.
 * SetInvincible blocks hits for a time that Update counts down. Damage replaces the incoming
 * amount with a computed one, subtracts it and, at zero, sends guide events and calls Die. Die
 * branches on layer and Item_type. Disappear hides renderers and turns off the collider but leaves
 * the GameObject alive.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;

public class SimpleDamage : MonoBehaviour
{
    private ItemUseData m_itemData;

    public string m_itemId;
    public Renderer[] m_renders;

    /// <summary>
    /// These defaults only hold until ResetData loads Item_HP in OnEnable.
    /// </summary>
    float m_MaxHealth = 10.0f;
    float m_CurrentHealth = 10.0f;

    bool m_invincible = false;
    float m_invincibleTime = 0.0f;

    public float m_delayPlayTime = 2.0f;
    public float m_delayDisappear = 1.0f;

    void Awake()
    {
        // Renderers are cached once here, so Disappear does not hide children added later.
        m_renders = transform.GetComponentsInChildren<Renderer>();
        m_itemData = new ItemUseData();
        ColliderCache.Instance.Add(gameObject, gameObject);
    }

    void OnEnable()
    {
        vp_GlobalEvent.Register(EventName.NEWLEVEL, ResetBlidage);
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, new System.Action<DamageInfo>(Damage));
        vp_TargetEvent.Register(transform, EventName.INSTANTIATE, new System.Action(ResetData));
        vp_TargetEvent<float>.Register(transform, EventName.INVINCIBLE, SetInvincible);

        // Because this runs on every enable, a reused object starts again at full health.
        ResetData();
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.NEWLEVEL, ResetBlidage);
        // A new delegate built from the same instance and method compares equal, so this removes
        // the handler added in OnEnable.
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, new System.Action<DamageInfo>(Damage));
        vp_TargetEvent.Unregister(transform, EventName.INSTANTIATE, new System.Action(ResetData));
        vp_TargetEvent<float>.Unregister(transform, EventName.INVINCIBLE, SetInvincible);
    }

    void ResetData()
    {
        m_itemData.LoadDataById(m_itemId);

        m_MaxHealth = m_itemData.Item_HP;
        m_CurrentHealth = m_MaxHealth;
    }

    void ResetBlidage()
    {
    }

    public virtual void Damage(DamageInfo damage)
    {
        if (m_invincible)
        {
            return;
        }

        // Crate-layer objects take no OilExplosion damage.
        if (gameObject.layer == Layers.Crate && damage.Type == DamageInfo.DamageType.OilExplosion)
        {
            return;
        }

        // An object already at zero ignores hits, so only the hit that brings health to zero
        // reaches Die.
        if (m_CurrentHealth <= 0)
        {
            return;
        }

        BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu();
        // GetDamage overwrites damage.DamageF, so the caller's amount is replaced, not used.
        GetDamage(damage, attackStu);

        if (damage.DamageF > 0f)
        {
            // Health is clamped at zero: 10 health hit for 12.5 becomes 0.
            m_CurrentHealth = Mathf.Max(m_CurrentHealth - damage.DamageF, 0);
        }

        if (m_CurrentHealth <= 0)
        {
            // Type 13 reports billboard guide events; every other type reports the jerrican-bomb
            // ones.
            if ((int)m_itemData.Item_type == 13)
            {
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "BillboardDropped", name);
                vp_GlobalEvent<string, string>.Send("GuideSystemStateName", "State_BillboardCanDrop", name);
            }
            else
            {
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "JerricanBomb", name);
                vp_GlobalEvent<string, string>.Send("GuideSystemStateName", "State_JerricanBomb", name);
            }
            Die(1);
            return;
        }
    }

    public bool isDie()
    {
        return (m_CurrentHealth <= 0);
    }

    void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {
        float defend = 0.0f;

        BattleUtil.Instance.GetAttackStu(damage, attackStu);

        // The base is at least 1, then weighted and crit-scaled, plus an integer 0 to 4 from
        // Random.Range. With attack 20, weight 1 and crit 1.5, the result is 30 to 34.
        float Damage = Mathf.Max((attackStu.attack - defend), 1) * attackStu.attackWeight * attackStu.critDamage + Random.Range(0, 5);

        damage.DamageF = Damage;
    }

    public virtual void Die(int iscrit)
    {
        // Does nothing if the object is destroyed, this component is disabled or the object is
        // inactive.
        if (!gameObject || !enabled || !gameObject.activeSelf)
        {
            return;
        }

        if (gameObject.layer == Layers.Crate)
        {
            // Crates carrying Grenades or RPGProjectile are not counted.
            if (!gameObject.GetComponent<Grenades>() && !gameObject.GetComponent<RPGProjectile>())
            { 
                GameStatistics.addCrateCount(1);
            }

            if ((int)m_itemData.Item_type == 14)
            {
                vp_TargetEvent.Send(gameObject, EventName.STOPMOVE, vp_TargetEventOptions.DontRequireReceiver);
                // The airborne transform is fetched by a return event and then told to destroy
                // itself. The crate itself stays visible because the branch returns before
                // Disappear.
                Transform airbome = vp_TargetEventReturn<Transform>.Send(transform, EventName.GET_AIR_BORNE, vp_TargetEventOptions.DontRequireReceiver);
                vp_TargetEvent.Send(airbome, EventName.DESTROY_AIR_BORNE, vp_TargetEventOptions.DontRequireReceiver);
                vp_GlobalEvent.Send(EventName.SHOT_AIRBORNE);
                TimerUtil.In(0.1f, SendGuidEvent);
                return;
            }
            else
            {
                vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, DamageInfo.DamageType.OilExplosion, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
        else if (gameObject.layer == Layers.Enemy)
        {
            vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, DamageInfo.DamageType.OilExplosion, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
            // Enemy-layer deaths also send a gold effect of 3.
            vp_TargetEvent<int>.Send(gameObject, EventName.GOLDEFFECTCREATE, 3, vp_TargetEventOptions.DontRequireReceiver);
        }
        else if ((int)m_itemData.Item_type == 13)
        {
            vp_TargetEvent<int>.Send(gameObject, EventName.ENEMYDEAD, iscrit, vp_TargetEventOptions.DontRequireReceiver);
            // With the defaults, the bomb drops after 2 seconds and the object hides after 3.
            TimerUtil.In(m_delayPlayTime, DropDownBomb);
            TimerUtil.In(m_delayPlayTime + m_delayDisappear, Disappear, gameObject);
            return;
        }
        Disappear(gameObject);
    }

    void DropDownBomb()
    {
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(gameObject, EventName.EXPLOSION_CREATE, DamageInfo.DamageType.OilExplosion, m_itemData, vp_TargetEventOptions.DontRequireReceiver);
    }

    void Disappear(System.Object o)
    {
        for (int i = 0; i < m_renders.Length; i++)
        {
            m_renders[i].enabled = false;
        }

        GameObject go = (GameObject)o;
        // The collider is disabled so the hidden object no longer takes hits.
        go.collider.enabled = false;
    }

    void SetInvincible(float _time)
    {
        m_invincible = true;
        // A new call replaces any remaining time rather than adding to it.
        m_invincibleTime = _time;
    }

    void Update()
    {
        if (m_invincible)
        {
            m_invincibleTime -= Time.deltaTime;
            if (m_invincibleTime <= 0.0f)
            {
                m_invincible = false;
            }
        }
    }

    void SendGuidEvent()
    {
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "GrenadeExploded", string.Empty);
        // If the guide paused enemies for the grenade step, they resume and the flag is cleared so
        // this happens only once.
        if (GlobalData.m_guideGrenadePause)
        {
            EnemyBornManager.Instance.ResumeAllEnemys();
            GlobalData.m_guideGrenadePause = false;
        }
    }
}
