/*
 * Tracks hit points for one breakable cover piece, which takes hits through the DAMAGE target
 * event. Damage filters each hit by game mode, bullet type and parent name, and GetDamage sizes
 * it. At zero HP the piece plays the break sound and effect, hides itself, and outside PVP also
 * hides its paired sibling. The BlindageHP on the parent supplies MaxHp once in Start and refills
 * HP on every new level.
 */
using UnityEngine;

public class BlindageDamage : MonoBehaviour {
	[SerializeField]
	private float m_maxHp;
	[SerializeField]
	private float m_currentHp;
	private GameObject m_boomEffect;

	private AudioSource m_audio;

	public float MaxHp
	{
		set { m_maxHp=value;}
		get { return m_maxHp;}
	}
	public float CurrentHp
	{
		set { m_currentHp=value;}
		get { return m_currentHp;}
	}

	void Awake () {
		vp_TargetEvent<DamageInfo>.Register (this.gameObject, EventName.DAMAGE, Damage);
		m_audio=this.GetComponentInParent<AudioSource> ();
		ColliderCache.Instance.Add (this.gameObject, this.gameObject);
	}

	void Start(){

		// Needs a BlindageHP on the direct parent.
		m_maxHp = this.transform.parent.GetComponent<BlindageHP> ().MaxHp;

		m_currentHp = m_maxHp;

		m_boomEffect=this.gameObject.transform.parent.Find ("ef_yanti_posui").gameObject;
	}



	public virtual void Damage(DamageInfo damage)
	{
		if(m_currentHp<=0)
			return;

		// A hit goes on only in three cases: a player or enemy bullet on a parent whose name
		// starts with "barrier", in PVP or ad-PVP mode; a player or partner bullet on a parent
		// named "blindage..."; or an enemy bullet on a "barrier" parent in any mode. Every other
		// hit is ignored.
		if( !( ((GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP|| GameModeManager.Instance.IsAdPvpMode()) && ((damage.Type == DamageInfo.DamageType.PlayerBullet 
				        || damage.Type == DamageInfo.DamageType.EnemyBullet) && (this.transform.parent.name.StartsWith("barrier") || this.transform.parent.name.StartsWith("barrierAI"))))
		 || ((damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.PartnerBullet) 
         && this.transform.parent.name.StartsWith("blindage")) || (damage.Type == DamageInfo.DamageType.EnemyBullet && this.transform.parent.name.StartsWith("barrier")) ) )
		{
			return;
		}
		
		if(damage.Type==DamageInfo.DamageType.PlayerBullet)
		{
			Transform bullet=damage.AttackItem;
			vp_TargetEvent<DamageInfo>.Send(bullet, EventName.SHOW_BULLETEFFECT, damage,vp_TargetEventOptions.DontRequireReceiver);
		}
	
		BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu ();
		GetDamage (damage,attackStu);
		
		if(damage.DamageF>0)
		{
			// HP is clamped at zero, so 50 HP hit for 64 leaves 0, which runs the break branch
			// below.
			m_currentHp=Mathf.Max(m_currentHp-damage.DamageF,0);
		}
		
		if(m_currentHp<=0)
		{
			AudioMusicManager.Play3DEffectByID("fight_stone_broken",m_audio,false);
			vp_GlobalEvent<int>.Send("GUIDE_START",13);
			m_boomEffect.SetActive(true);
			m_boomEffect.GetComponent<ParticleSystem>().Play();

			Disappear(gameObject);

			if(GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_PVP)
			{
				checkOtherBreak();
			}
		}
		else
		{
			TimerUtil.In(.25f,HitVoice);
		}
	}

	void GetDamage(DamageInfo damage,BattleUtil.AttackStu attackStu)
	{
		float defence = 0;

		BattleUtil.Instance.GetAttackStu (damage, attackStu);
		// Defence is fixed at 0, so the base is attack floored at 1. For example, attack 20,
		// weight 1.5 and crit 2 give 60, plus an integer 0 to 4 from Random.Range, for 60 to 64 in
		// all.
		float finalAttack=Mathf.Max(attackStu.attack-defence,1)*attackStu.attackWeight*attackStu.critDamage+UnityEngine.Random.Range(0,5);
		damage.DamageF=finalAttack;
	}
	
	void HitVoice()
	{
	}

	private void checkOtherBreak()
	{
		// Pieces are paired by name: breaking break_1, break_3 or break_5 also hides break_2,
		// break_4 or break_6, found as a direct child of the same parent.
		if(gameObject.name=="break_1")
		{
			Disappear (this.gameObject.transform.parent.Find ("break_2").gameObject);
		}
		if(gameObject.name=="break_3")
		{
			Disappear(this.gameObject.transform.parent.Find("break_4").gameObject);
		}
		if(gameObject.name=="break_5")
		{
			Disappear(this.gameObject.transform.parent.Find("break_6").gameObject);
		}
	}

	void Disappear(GameObject o)
	{
		o.SetActive (false);
	}

	void OnDestroy()
	{
		vp_TargetEvent<DamageInfo>.Unregister (this.gameObject, EventName.DAMAGE, Damage);
	}
}
