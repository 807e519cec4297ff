/*
 * Fires one hit-scan shot per CREATE_BULLET event. It picks a damage type and blocker mask from
 * the attacker and game mode, casts through BattleUtil.AttackOnePoint, and then becomes the impact
 * decal, hides itself on a character hit, or deactivates on a miss. In every case the object is
 * handed to DecalManager. PlayEffect also answers SHOW_BULLETEFFECT: it places the decal, spawns
 * per-surface effects throttled by the shot counter, and plays impact sounds.
 */
using UnityEngine;

/// <summary>
/// Collider, world point and surface normal of one hit, read through DamageInfo.Hit.
/// </summary>
public class Hit {

	public Collider hit;
	public Vector3 hit_pos;
	public Vector3 hit_normal;
}
[RequireComponent(typeof(AudioSource))]
public class HitScanBullet : MonoBehaviour {

	public int[] NoDecalOnTheseLayers;
	
	protected Transform m_Transform;	
	protected Renderer m_Renderer;	
	public float m_range = 200;
	
	protected bool m_Initialized;
	
	private object m_attackSource;
	
	/// <summary>
	/// Shot counter; it stays -1 until CREATE_BULLET arrives, and is used modulo 5 and 10 to thin
	/// out effects and sounds.
	/// </summary>
	private int m_attackCount = -1;
	
	private int m_hitScan;
	WeaponData m_weapon;
	
	void Awake()
	{
		vp_TargetEvent<object, int>.Register(gameObject, EventName.CREATE_BULLET, SetDmp);
		m_Transform = transform;
		m_Renderer = GetComponent<Renderer>();	
		
		vp_TargetEvent<DamageInfo>.Register(transform, EventName.SHOW_BULLETEFFECT, PlayEffect);
	}
	
	void SetDmp (object attackSource, int attackCount)
	{
		m_attackCount = attackCount;
		
		m_attackSource = attackSource;
		
		m_Initialized = true;
		
		DoHit();
	}
	
	/// <summary>
	/// 射击1
	/// </summary>
	void DoHit()
	{		
		// Enemy gives EnemyBullet, player gives PlayerBullet, and anything else gives
		// PartnerBullet.
		var waitAttackDamageType = DamageInfo.IsEnemy (m_attackSource) 
			? DamageInfo.DamageType.EnemyBullet
				: DamageInfo.IsPlayer(m_attackSource)
					? DamageInfo.DamageType.PlayerBullet
						: DamageInfo.DamageType.PartnerBullet;
		
		// PvP modes use BulletBlockers for any attacker; otherwise enemies use EnemyBlockers and
		// all others use PlayerBlockers.
		var layerMask1 = DamageInfo.IsEnemy (m_attackSource) ? 
				(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP || GameModeManager.Instance.IsAdPvpMode()) ? Layers.Mask.BulletBlockers 
					: Layers.Mask.EnemyBlockers : (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP 
				                              || GameModeManager.Instance.IsAdPvpMode()) ? Layers.Mask.BulletBlockers : Layers.Mask.PlayerBlockers;

		if (DamageInfo.IsEnemy(m_attackSource))
		{
			var enemyModel = (EnemyModel)m_attackSource;

			// An enemy whose GuidFire is not "-1" aims straight at the player's hit point and can
			// hit only the Police layer.
			if (!"-1".Equals(enemyModel.GuidFire))
			{
				layerMask1 = 1 << Layers.Police;
				var humanData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
				var hitPoint = humanData.HitPoint;

				transform.LookAt(hitPoint.transform);
			}
		}

		
		var damage1 = new DamageInfo(m_attackSource, waitAttackDamageType, transform,0);
		
		
		BattleUtil.AttackOnePoint(damage1, m_range, layerMask1);
		
		if (damage1.Hit != null)
		{
			var rootDamage=ColliderCache.Instance.GetRootDamages(damage1.Hit.hit.gameObject);
			
			// A hit with no root damage object is scenery and gets the impact effect here; a
			// character-layer hit only hides the bullet's renderer.
			if (rootDamage == null)
			{
				PlayEffect(damage1);
			}
			else if(damage1.Hit.hit.gameObject.layer == Layers.Police 
			        || damage1.Hit.hit.gameObject.layer == Layers.People
				    || damage1.Hit.hit.gameObject.layer == Layers.Enemy
					|| damage1.Hit.hit.gameObject.layer == Layers.Partner)
			{	
				m_Transform.renderer.enabled = false;
			}

		}
		else
		{
			//没打中敌人
			this.gameObject.SetActive(false);
		}
		
		// Runs for every outcome, including a miss where the object was just deactivated.
		DecalManager.Instance.Add (this.gameObject);
	}
	
	//子弹击中特效
	void PlayEffect(DamageInfo damage)
	{
		m_Transform.position = damage.Hit.hit_pos;
		m_Transform.rotation = Quaternion.LookRotation(damage.Hit.hit_normal);
		
		// Random roll about the surface normal is applied only when the hit collider has unit
		// world scale.
		if (damage.Hit.hit.transform.lossyScale == Vector3.one)
		{
			m_Transform.Rotate(Vector3.forward, Random.Range(0, 360), Space.Self);
		}
		
		int layer = damage.Hit.hit.gameObject.layer;
		
		// Enemy, Partner, Police and Vehicle hits leave no visible decal.
		if (layer == Layers.Enemy || layer == Layers.Partner)
		{
			m_Transform.renderer.enabled = false;
		}
		else if (layer == Layers.Police || layer == Layers.Vehicle)
		{
			m_Transform.renderer.enabled = false;
		}


		if (layer == Layers.Police || layer == Layers.Vehicle)
		{
			m_Transform.renderer.enabled = false;

		}
		else if (layer == Layers.Enemy || layer == Layers.People || layer == Layers.Partner)
		{
			// Forwards the hit collider's transform to the character's root damage object as
			// ENEMY_HIT_EFFECT.
			var rootDamage=ColliderCache.Instance.GetRootDamages(damage.Hit.hit.gameObject);
			vp_TargetEvent<Transform>.Send (rootDamage, EventName.ENEMY_HIT_EFFECT, 
			                                damage.Hit.hit.transform, 
			                                     vp_TargetEventOptions.DontRequireReceiver);
			
		}
		else if (layer == Layers.Sand)//打中木箱
		{
			// Counts 0, 5 and 10 spawn sand, and counts 1–4 skip; -1 also spawns, since C#
			// remainder keeps the sign and gives -1.
			if (m_attackCount%5 <= 0) {
				var sandHit = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_SHADAI,m_Transform.position,m_Transform.rotation);
				DecalManager.Instance.AddEffect(sandHit);
			}
		}
		else if (layer == Layers.DropDown)//打中地面
		{
			// Ground hits spawn their effect every time, unthrottled.
			var dropHit = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_DROPDOWNHURT,m_Transform.position,m_Transform.rotation);
			DecalManager.Instance.AddEffect(dropHit);
		}
		else
		{
			if (m_attackCount%5 <= 0) {
				var dirtHit = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_DIMIAN,m_Transform.position,m_Transform.rotation);
				DecalManager.Instance.AddEffect(dirtHit);
			}
		}
		
		//伤害时的特效
		if (DamageInfo.IsPlayer(m_attackSource) && m_attackSource != null)
		{
			// A player's weapon may add its own mesh effect at the impact point, unless the name
			// is "-1".
			HeroWeaponData heroweapon = ( (PlayerData)m_attackSource ).WeaponData;
			string effectname = heroweapon.wpn_Mesh_effect;
			if (effectname != "-1")
			{
				GameObject go = ResoucesLoading.Instance.Instantiate(effectname, m_Transform.position, m_Transform.rotation);
				DecalManager.Instance.AddEffect(go);
			}
		}
		
		if (layer == Layers.Police || layer == Layers.Vehicle)
		{
			
			// Police and Vehicle play the body sound on every tenth count; Enemy and Partner play
			// it on every hit.
			if (m_attackCount%10 <= 0)
			{
				AudioMusicManager.Play3DEffectByID("Bullet_BodyImpact", audio, false);
			}
		}
		else if (layer == Layers.Enemy || layer == Layers.Partner)
		{
			AudioMusicManager.Play3DEffectByID("Bullet_BodyImpact", audio, false);

		}
	}

	void OnDestroy()
	{
		vp_TargetEvent<object, int>.Unregister(gameObject, EventName.CREATE_BULLET, SetDmp);
		vp_TargetEvent<DamageInfo>.Unregister(transform, EventName.SHOW_BULLETEFFECT, PlayEffect);
	}
}
