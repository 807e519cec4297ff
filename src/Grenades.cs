/*
 * Simulates one thrown grenade from hand to explosion. After initGrenades, the KeepOnHand
 * coroutine pins the grenade to the hand every frame until ThrowGrenades computes a launch
 * velocity that reaches the target in m_time seconds. FixedUpdate then integrates that path. On
 * arrival, timeout or overshoot, CleanUp schedules a fuse whose length depends on the damage type
 * and on PvP mode, and DoExplosion then sends the explosion event and removes the object. A
 * STOPMOVE event explodes the grenade at once, unless a fuse is already pending (m_fusePending).
 */
using UnityEngine;
using System.Collections.Generic;

public class Grenades : MonoBehaviour {
	private GameObject rightHand;

	private Transform m_transform;


	Vector3 m_midPoint;

	/// <summary>
	/// False while held, which keeps KeepOnHand looping; true during flight; cleared again on
	/// landing or on STOPMOVE.
	/// </summary>
	bool m_IsThrow;

	[HideInInspector]
	public float m_explodeTime;

	private GrenadesTail m_tail;

	private ItemUseData m_itemData;

	private DamageInfo.DamageType m_damageType;

	private Transform m_waringground;

	private Transform m_airborneIcon;

	private Vector3 m_explosionPos = Vector3.zero;

	/// <summary>
	/// Vertical acceleration, used both in the launch velocity and in the per-step fall;
	/// InitPvpConfig overwrites it with -4.
	/// </summary>
	public float m_g = -1.5f;
	/// <summary>
	/// Flight timeout in seconds; after it, the grenade lands wherever it is.
	/// </summary>
	private float m_maxTime = 4.0f;

	private Vector3 m_Gravity;
	private Vector3 m_target;
	
	private Vector3 m_speed;
	
	private Vector3 m_currentAngle;
	
	/// <summary>
	/// Planned flight duration; ThrowGrenades divides by it, so it must be nonzero before a throw.
	/// </summary>
	public float m_time;
	private float m_dTime;

	/// <summary>
	/// Vector from the target back to the launch point, kept to detect when the grenade passes the
	/// target.
	/// </summary>
	private Vector3 m_targeInverseDir;

	private object m_attackSource;
	/// <summary>
	/// True once the fuse timer is scheduled, so that a later STOPMOVE cannot run DoExplosion a
	/// second time; initGrenades resets it.
	/// </summary>
	private bool m_fusePending;
	public EnemyModel.E_PVP_TEAM TargetTeamCover;
	public int CoverIndex;

	void Awake()
	{
		// Takes the first GrenadesTail among the children, inactive ones included; an empty array
		// makes the [0] index throw.
		m_tail = transform.GetComponentsInChildren<GrenadesTail>(true)[0];
		vp_TargetEvent.Register(gameObject, EventName.STOPMOVE, StopMove);

		vp_TargetEventReturn<Transform>.Register(transform, EventName.GET_AIR_BORNE, GetAirBorne);
	}

	void OnDestroy()
	{
		vp_TargetEvent.Unregister(gameObject, EventName.STOPMOVE, StopMove);
		vp_TargetEventReturn<Transform>.Unregister(transform, EventName.GET_AIR_BORNE, GetAirBorne);
	}

	void StopMove()
	{
		if (m_fusePending)
		{
			return;
		}
		// Records (1000,1000,1000) as the explosion position, the value DoExplosion passes with
		// the camera-shake event.
		m_explosionPos = Vector3.one * 1000;
		m_IsThrow = false;
		DoExplosion();
	}

	/// <summary>
	/// Resets the throw and fuse flags, snaps to the hand and starts hand-following. It disables
	/// SimpleDamage in PvP modes and enables it otherwise, and returns true on every path.
	/// </summary>
	public bool initGrenades(GameObject _rightHand, DamageInfo.DamageType damageType,  ItemUseData data, object attackSource)
	{
		m_transform = transform;

		m_damageType = damageType;

		// Default second argument for the single-argument ThrowGrenades overload.
		m_midPoint = new Vector3(0, 3, 0);
		m_IsThrow = false;
		m_fusePending = false;

		rightHand = _rightHand;
		m_transform.position = _rightHand.transform.position;

		m_itemData = data;

		m_attackSource = attackSource;

		OnHand();

		SimpleDamage simpleDamage = gameObject.GetComponent<SimpleDamage>();
		if(simpleDamage != null)
		{
			if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP|| GameModeManager.Instance.IsAdPvpMode())
			{
				simpleDamage.enabled = false;

			}
			else
			{
				simpleDamage.enabled = true;
			}

		}


		return true;
	}

	public void ThrowGrenades(Vector3 _value)
	{
		ThrowGrenades(_value, m_midPoint);
	}
	//扔手雷
	public void ThrowGrenades(Vector3 _value, Vector3 _hight)
	{
		// The PvP gravity and flight time must be set before the velocity below is computed from
		// them.
		if (IsPvp())
		{
			InitPvpConfig();
		}

		m_tail.Fire(true);
		m_dTime = 0.0f;

		//做一些初始化操作
		if(PlayerDataManager.GetInstance().m_IsGameOver == false && AudioMusicManager.IsEffectClose == false)
			AudioMusicManager.Play3DEffectByID("fight_grenade_fly", audio, false);
		
		m_midPoint = _hight;
		m_target = _value;
		
		m_targeInverseDir = (transform.position - m_target);
		// Per axis v = d/T; the vertical axis adds -0.5*g*T, so that d = vT + 0.5gT² holds at time
		// T. Example: dy = 0, T = 2.5, g = -4 gives vy = 5, and 5*2.5 - 0.5*4*6.25 = 0.
		m_speed = new Vector3 ( (m_target.x-m_transform.position.x)/m_time, 
		                       (m_target.y-m_transform.position.y)/m_time - 0.5f*m_g*m_time, 
		                       (m_target.z-m_transform.position.z)/m_time );
		
		
		// m_Gravity carries the accumulated fall velocity; it is zeroed so that each throw starts
		// with none.
		m_Gravity = Vector3.zero;
		m_currentAngle = Vector3.zero;
		
		m_IsThrow = true;
		
		SimpleDamage simpleDamage = gameObject.GetComponent<SimpleDamage>();
		// The red ground marker is created only when SimpleDamage is present and enabled, which
		// initGrenades allows only outside PvP.
		if(simpleDamage != null && simpleDamage.enabled)
		{
			//脚掌上的红色圈圈
			m_airborneIcon = ResoucesLoading.Instance.CreateAirBorneAttck();		
			m_airborneIcon.GetComponent<AirborneAttack>().Init();
		}
		else
		{
			m_airborneIcon = null;
		}
		
		//通知在着弹点附近的掩体内角色处于危险中
		List<CoversManager.CoverPointEntry> nearbyCovers = CoversManager.Instance.GetNearbyCover(_value, 2.5f);
		for (int i = 0; i < nearbyCovers.Count; i++)
		{
			List<EnemyModel> owners = EnemyBornManager.Instance.GetModels(nearbyCovers[i].GetOwners());
			for (int j = 0; j < owners.Count; j++)
			{
				AIWarningHandler warningHander = owners[j].gameObject.GetComponent<AIWarningHandler>();
				warningHander.HandleCoverInDanger();
			}
		}
	}
	

	void FixedUpdate () {

		// The global pause freezes the flight, and its timer too.
		if (GlobalData.m_guideGrenadePause)
		{
			return;
		}

		if (m_IsThrow)
		{	
			m_dTime += Time.fixedDeltaTime;
			// Gravity velocity is g*t at the elapsed flight time, added to the constant launch
			// velocity.
			m_Gravity.y = m_g * m_dTime;
			
			// Both moves use Translate's default local space.
			transform.Translate(m_speed * Time.fixedDeltaTime);
			transform.Translate(m_Gravity * Time.fixedDeltaTime);
			
			// The grenade lands when it is within 0.4 units of the target, when 4 s have passed,
			// or when the dot product turns negative because it has crossed to the far side of the
			// target.
			if((Vector3.Distance (m_transform.position, m_target) < 0.4f || m_dTime > m_maxTime)
					||  Vector3.Dot(m_transform.position- m_target,m_targeInverseDir) < 0)
			{
				m_IsThrow = false;

				CleanUp();

				if(m_airborneIcon)
				{
					vp_TargetEvent.Send(m_airborneIcon,EventName.DESTROY_AIR_BORNE,vp_TargetEventOptions.DontRequireReceiver);
				}					


			}
			// The marker is sent the grenade's position on every physics step while the grenade is
			// flying.
			if(m_airborneIcon)
			{
				vp_TargetEvent<Vector3>.Send(m_airborneIcon,EventName.AIR_BORNE,m_transform.position,vp_TargetEventOptions.DontRequireReceiver);
			}
		
		}
	}

	void CleanUp()
	{
		if (m_transform.position.y > 0)
		{
			var tempPos = m_transform.position;
			m_transform.position = tempPos;
		}

		// Sets the fuse by type: PlayerExplosion 0.1 s; EnemyExplosion 2 s with a warning marker
		// and countdown sound; smoke and flash 0 s with a marker. Other types log a warning and
		// keep the previous m_explodeTime.
		switch (m_damageType)
		{
			
			case DamageInfo.DamageType.PlayerExplosion:

			m_explodeTime = 0.1f;
				
				break;
			
			case DamageInfo.DamageType.EnemyExplosion:
				var posExplosion = m_transform.position;
				m_waringground = ResoucesLoading.Instance.Instantiate(ResoucesLoading.GRENADE_WARNING_RED,posExplosion,Quaternion.identity).transform;
				m_explodeTime = 2.0f;

				if(PlayerDataManager.GetInstance().m_IsGameOver == false && AudioMusicManager.IsEffectClose == false)
					AudioMusicManager.Play3DEffectByID("fight_grenade_countdown", audio, false);

				break;
				
			case DamageInfo.DamageType.EnemySmog:
				var posSmog = m_transform.position;
				m_waringground = ResoucesLoading.Instance.Instantiate(ResoucesLoading.GRENADE_WARNING_RED,posSmog,Quaternion.identity).transform;
				m_explodeTime = 0;
				break;
				
			case DamageInfo.DamageType.EnemyFlash:
				var posFlash = m_transform.position;
				m_waringground = ResoucesLoading.Instance.Instantiate(ResoucesLoading.GRENADE_WARNING_RED,posFlash,Quaternion.identity).transform;
				m_explodeTime = 0;
				break;
				
			default:
				
				Debugger.LogWarning("not SetOwner");
				break;
		}
		
		// Stores the landing point as the explosion position used for the camera shake.
		m_explosionPos = m_transform.position;

		// PvP overrides the fuse to 0.5 s for every type.
		if (IsPvp())
		{
			m_explodeTime = 0.5f;
		}
		// The flag is set before scheduling, so a STOPMOVE arriving during the fuse is ignored.
		m_fusePending = true;
		TimerUtil.In ( m_explodeTime, DoExplosion );
	}
	
	/// <summary>
	/// For the four known types, sends PVP_EXPLOSION_CREATE to this object. PlayerExplosion also
	/// sends a global boom, and EnemyExplosion with item type 1 shakes the camera. The object is
	/// removed afterwards in every case.
	/// </summary>
	void DoExplosion ()
	{
		
		switch (m_damageType)
		{
			
			case DamageInfo.DamageType.PlayerExplosion:
				vp_TargetEvent<DamageInfo.DamageType, ItemUseData, object>.Send(gameObject,EventName.PVP_EXPLOSION_CREATE,m_damageType,m_itemData,m_attackSource,vp_TargetEventOptions.DontRequireReceiver);
				
				vp_GlobalEvent.Send(EventName.GRENADERBOOM);
				
				break;
			
			case DamageInfo.DamageType.EnemyExplosion:
				vp_TargetEvent<DamageInfo.DamageType, ItemUseData, object>.Send(gameObject,EventName.PVP_EXPLOSION_CREATE,m_damageType,m_itemData,m_attackSource,vp_TargetEventOptions.DontRequireReceiver);
				if ( (int)m_itemData.Item_type == 1)
				{
					vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, (int)1, m_explosionPos);
				}
				break;
				
			case DamageInfo.DamageType.EnemySmog:
				vp_TargetEvent<DamageInfo.DamageType, ItemUseData, object>.Send(gameObject,EventName.PVP_EXPLOSION_CREATE,m_damageType,m_itemData,m_attackSource,vp_TargetEventOptions.DontRequireReceiver);
				break;
				
			case DamageInfo.DamageType.EnemyFlash:
			
				vp_TargetEvent<DamageInfo.DamageType, ItemUseData, object>.Send(gameObject,EventName.PVP_EXPLOSION_CREATE,m_damageType,m_itemData,m_attackSource,vp_TargetEventOptions.DontRequireReceiver);
				break;
				
			default:
				
				Debugger.LogWarning("not SetOwner");
				break;
		}
		
		OnDestroyByCustom();
	}
	
	void OnHand()
	{
		m_IsThrow = false;
		
		// StartCoroutine cannot run on an inactive GameObject, so the hand-follow is skipped in
		// that case.
		if (this.gameObject.activeSelf) {		
			// KeepOnHand takes no parameter.
			StartCoroutine("KeepOnHand");
		}
		
	}
	
	/// <summary>
	/// Each frame after the yield, places the grenade 0.11 units below the hand along its own up
	/// axis; the loop ends once a throw sets m_IsThrow.
	/// </summary>
	System.Collections.IEnumerator KeepOnHand()
	{
		while (!m_IsThrow)
		{
			yield return null;
			m_transform.position = rightHand.transform.position - m_transform.up*0.11f;
			
		}	
	}
	
	/// <summary>
	/// Stops the tail, then returns the grenade and any warning marker to ResoucesLoading; the
	/// marker reference is cleared so it is removed only once.
	/// </summary>
	public void OnDestroyByCustom()
	{
		m_tail.Fire(false);
		
		ResoucesLoading.Instance.Remove(m_transform);
		
		if (m_waringground)
		{
			ResoucesLoading.Instance.Remove(m_waringground);
			m_waringground = null;
		}
	}

	/// <summary>
	/// Answers GET_AIR_BORNE; it is null when no ground marker was created.
	/// </summary>
	private Transform GetAirBorne()
	{
		return m_airborneIcon;
	}

	private void InitPvpConfig()
	{
		m_g = -4;
		m_time = 2.5f;
	}

	private bool IsPvp()
	{
		return GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP || GameModeManager.Instance.IsAdPvpMode();
	}
}
