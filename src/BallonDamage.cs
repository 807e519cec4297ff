/*
 * Gives a balloon target hit points and a gold reward. It listens for the DAMAGE event on its own
 * object and recomputes the incoming damage from attack stats. When health reaches zero it
 * broadcasts a scene-object-destroyed message, shows and credits the gold, and removes the object.
 * SetData should run before hits matter, because it refills health and sets the gold amount.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class BallonDamage : MonoBehaviour 
{
    [HideInInspector]
    public int m_goldNum;

    public float m_MaxHealth = 1.0f;

    /// <summary>
    /// Starts at 1 and is refilled from m_MaxHealth by SetData; once it is 0, Damage ignores
    /// further hits, so the death path runs only once.
    /// </summary>
    private float m_CurrentHealth = 1.0f;

    void Awake() {
        RegisterAllMessage();
    }

    void OnEnable() {
        ColliderCache.Instance.Add(gameObject, gameObject);
    }

    private void RegisterAllMessage()
    {
        vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
    }

    void OnDestroy()
    {
        UnRegisterAllMessage();
    }

    private void UnRegisterAllMessage()
    {
        vp_TargetEvent<DamageInfo>.Unregister(gameObject, EventName.DAMAGE, Damage);
    }

	void Start () 
    {
        if (!Init())
        {
            Debugger.LogWarning("Init failed !");
        }
    }
	
	private bool Init()
    {
        return true;
    }

    public void SetData(int _arg)
    {
        m_CurrentHealth = m_MaxHealth;
        m_goldNum = _arg;
    }
   
    public virtual void Damage(DamageInfo damage)
    {
        if (m_CurrentHealth <= 0)
            return;

        //业务逻辑,结算AP  Dmg
        BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu();
        // GetDamage overwrites damage.DamageF, so any value the sender placed there is replaced
        // before health is reduced.
        GetDamage(damage, attackStu);
       
        if (damage.DamageF > 0)
        {
            m_CurrentHealth = Mathf.Max(m_CurrentHealth - damage.DamageF , 0);
        }

        if (m_CurrentHealth <= 0)
        {
            vp_TargetEvent<GameDefine.MessageType, object>.Send(gameObject, "TargetMessageType", GameDefine.MessageType.MSG_DESTORYSCENEOBJ, "1", vp_TargetEventOptions.DontRequireReceiver);
            Die();
            return;
        }
    }

    private void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {
        float defence = 0;
        BattleUtil.Instance.GetAttackStu(damage, attackStu);

        // Defence is 0, so the base is the attack floored at 1, times weight and crit, plus an
        // integer 0 to 4 from the int overload of Random.Range. Example: attack 10, weight 1 and
        // crit 1.5 give 15 to 19.
        float healthdamage = Mathf.Max(attackStu.attack - defence, 1) * attackStu.attackWeight * attackStu.critDamage + UnityEngine.Random.Range(0,5);
        damage.DamageF = healthdamage;
    }

    public virtual void Die()
    {
        if (gameObject == null || !enabled || !gameObject.activeSelf)
            return;
        Disappear(gameObject);
    }

    void Disappear(GameObject o)
    {
        //显示金币
        vp_TargetEvent<int>.Send(gameObject, EventName.GOLDEFFECTCREATE, m_goldNum, vp_TargetEventOptions.DontRequireReceiver);
        DropItemDataManger.Instance.AddDropRealItemNumByType(99999, m_goldNum);

        ResoucesLoading.Instance.Remove(transform);
    }

}
