/*
 * Gives a scene object hit points that DAMAGE events reduce, using the same damage formula as
 * BlindageDamage. An MSG_INITSCENEOBJDATA target message sets its health. At zero health it sends
 * MSG_DESTORYSCENEOBJ to its own object, then hides itself by disabling its renderers and collider
 * while the object stays active.
 */
using UnityEngine;

public class SceneDestructible : MonoBehaviour {

	public Renderer[] m_renders;
	public float m_MaxHealth = 10; // Max Health object will have
	/// <summary>
	/// Starts at 10 no matter what m_MaxHealth is; only SetData makes the two equal.
	/// </summary>
	private float m_CurrentHealth = 10; // Current Health object has

	void Awake()
	{
		// Collected only once, here. Without includeInactive, renderers on children that are
		// inactive at this point are left out, so Disappear never hides them.
		m_renders = transform.GetComponentsInChildren<Renderer> ();
		RegisterAllMessage ();
		ColliderCache.Instance.Add (this.gameObject, this.gameObject);
	}

	void RegisterAllMessage()
	{
		vp_TargetEvent<GameDefine.MessageType, object>.Register(this.gameObject, "TargetMessageType", EventMessageHandle);
		vp_GlobalEvent.Register(EventName.NEWLEVEL,ResetBlidage);
		vp_TargetEvent<DamageInfo>.Register(this.gameObject,EventName.DAMAGE,Damage);
	}
	
	void OnDestroy()
	{
		UnRegisterAllMessage();
	}
	
	void UnRegisterAllMessage()
	{
		vp_TargetEvent<GameDefine.MessageType, object>.Unregister(this.gameObject, "TargetMessageType", EventMessageHandle);
		vp_GlobalEvent.Unregister(EventName.NEWLEVEL,ResetBlidage);
		vp_TargetEvent<DamageInfo>.Unregister(this.gameObject,EventName.DAMAGE,Damage);
	}
	
	// Use this for initialization
	void Start () {
		if (!Init()){
			Debugger.LogWarning("Init failed !");
		}
	}
	
	bool Init(){
		
		return true;
	}
	
	void EventMessageHandle(GameDefine.MessageType _msgType, object _arg)
	{
		switch(_msgType)
		{
		case GameDefine.MessageType.MSG_INITSCENEOBJDATA:
		{
			SetData(_arg);
			break;
		}
		default:
			break;
			
		}
	}
	
	void SetData(object _arg)
	{
		// The argument must be a boxed float; a boxed int or any other type throws
		// InvalidCastException on this unboxing cast.
		m_MaxHealth=(float)_arg;
		m_CurrentHealth=m_MaxHealth;
	}

	void ResetBlidage()
	{

	}

	public virtual void Damage(DamageInfo damage)
	{
		// Disappear leaves the object active and registered, so later hits still arrive, and this
		// check ignores them.
		if(m_CurrentHealth<=0)
			return;
		
		BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu ();
		GetDamage (damage,attackStu);

		if(damage.DamageF>0)
		{
			m_CurrentHealth=Mathf.Max(m_CurrentHealth-damage.DamageF,0);
		}
		
		if(m_CurrentHealth<=0)
		{
			// Sent before Die, while the renderers and collider are still enabled.
			vp_TargetEvent<GameDefine.MessageType, object>.Send(this.gameObject,"TargetMessageType",
			                                                    GameDefine.MessageType.MSG_DESTORYSCENEOBJ, "1",vp_TargetEventOptions.DontRequireReceiver);
			Die();
		}
	}
	
	void GetDamage(DamageInfo damage,BattleUtil.AttackStu attackStu)
	{
		float defence = 0;
		
		BattleUtil.Instance.GetAttackStu (damage, attackStu);
		float finalAttack=Mathf.Max(attackStu.attack-defence,1)*attackStu.attackWeight*attackStu.critDamage+UnityEngine.Random.Range(0,5);
		damage.DamageF=finalAttack;
	}
	
	public virtual void Die()
	{
		if(gameObject==null||!enabled||!gameObject.activeSelf)
		{
			return;
		}
		Disappear(gameObject);
	}
	
	void Disappear(GameObject o)
	{
		for(int i=0;i<m_renders.Length;i++)
		{
			m_renders[i].enabled =false;
		}
		o.collider.enabled = false;
	}
}
