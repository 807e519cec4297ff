/*
 * Holds the runtime data for one enemy and drives its life cycle: setup, weapons, alerts,
 * movement, death, hiding and PvP revival. Awake caches child components, registers colliders with
 * ColliderCache and freezes the ragdoll. CreateEnemy then runs SetData, whose InitEnemyData loads
 * the stats and AI tuning from the enemy, enemyAI and defense tables, before the alert and weapon
 * objects are built. Death goes through Dead or SelfDead into BasicDead, which stops the enemy,
 * releases the ragdoll or spawns a bomb effect, and schedules Disappear with TimerUtil. Other
 * systems talk to it mostly through vp_TargetEvent and vp_GlobalEvent messages.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class EnemyModel : MonoBehaviour
{
	public string spawn_pos;
    public string[] attack_pos;
	public string ID;
	public string enemy_ID;
    public string Level_ID;
	public string enemy_model;
	public int enemy_type;
	public string enemy_name;
	public string enemy_LV;
	public float enemy_HP;
	public float Enemy_HitRate { set; get; }
	private float enemy_CurrentHp;
	/// <summary>
	/// Current hit points. The setter sends CHANGEENEMYHP to this game object before storing the
	/// value. Code that writes enemy_CurrentHp directly, as Awake and InitEnemyData do, sends no
	/// event.
	/// </summary>
	public float Enemy_CurrentHp
	{
		get
		{
			return enemy_CurrentHp;
		}
		set
		{
			// The event fires when the value changes, or when either the old or the new value is
			// zero. For example, 50 to 50 sends nothing, but 0 to 0 still sends, so a kill or
			// refill at zero is always announced.
			if (value != enemy_CurrentHp || value == 0f || enemy_CurrentHp == 0f)
			{
				//send event use to change customValues
				vp_TargetEvent<float>.Send(gameObject, EventName.CHANGEENEMYHP, value, vp_TargetEventOptions.DontRequireReceiver);
			}
			enemy_CurrentHp = value;
		}
	}
	public bool airborne;
	public bool teleport;
	public bool dead;
	private float enemy_def;
	public float Enemy_def
	{
		get
		{
			return enemy_def;
		}
		set
		{
			enemy_def = value;
		}
	}
	
	/// <summary>
	/// Guards EscapeSucess so that GAMEFAIL_MODE is sent at most once. Nothing in this class clears
	/// it.
	/// </summary>
	private bool m_IsEscaped = false;
	
	private float enemy_speed;
	public float Enemy_speed
	{
		get
		{
			return enemy_speed;
		}
		
		set
		{
			enemy_speed = value;
		}
	}
	
	private float enemy_def_head;
	/// <summary>
	/// Head defense is filled in lazily. Any stored value of zero or less is replaced by enemy_def
	/// * def_head when it is read. For example, enemy_def 10 and def_head 1.5 give 15. Once cached,
	/// the value does not follow later changes to enemy_def unless the setter is given zero or
	/// less. If the product itself is zero or less, it is recomputed on every read.
	/// </summary>
	public float Enemy_def_head
	{
		get
		{
			if(enemy_def_head <= 0)
			{
				
				enemy_def_head = enemy_def * def_head;
				
			}
			
			return enemy_def_head;
		}
		set
		{
			enemy_def_head = value;
		}
	}
	
	private float enemy_def_body;
	/// <summary>
	/// Body defense uses the same lazy rule as Enemy_def_head, with the def_body multiplier.
	/// </summary>
	public float Enemy_def_body
	{
		get
		{
			if(enemy_def_body <= 0)
			{
				enemy_def_body = enemy_def * def_body;
			}
			
			return enemy_def_body;
		}
		set
		{
			enemy_def_body = value;
		}
	}
	
	private float enemy_def_limbs;
	/// <summary>
	/// Limb defense uses the same lazy rule as Enemy_def_head, with the def_limbs multiplier.
	/// </summary>
	public float Enemy_def_limbs
	{
		get
		{
			if(enemy_def_limbs <= 0)
			{
				enemy_def_limbs = enemy_def * def_limbs;
			}
			return enemy_def_limbs;
		}
		set
		{
			enemy_def_limbs = value;
		}
	}
	
	public string wpn_all_ID;
	private WeaponData m_weaponData;
	public WeaponData WeaponData
	{
		get { return m_weaponData; }
		set { m_weaponData = value; }
	}
	
	/// <summary>
	/// Rolled again on each InitEnemyData as a random float between the table's attack_lowerLimit
	/// and attack_upperLimit. PvP robots overwrite it with a value derived from the player's HP.
	/// </summary>
	public float enemy_atk;/// <summary>
	/// 武器威力.
	/// </summary>
	private ObscuredFloat m_wpnPower = -1f;
	/// <summary>
	/// -1 marks "not yet taken". On read, while the value is still -1 and weapon data exists, it is
	/// copied once from WeaponData.Weapon_fire_power. After any setter call with another value, the
	/// weapon value is no longer used.
	/// </summary>
	public ObscuredFloat WpnPower
	{
		get
		{
			if((float)m_wpnPower == -1f && m_weaponData != null)
			{
				m_wpnPower = m_weaponData.Weapon_fire_power;
			}
			
			return m_wpnPower;
		} 
		set
		{
			m_wpnPower = value;
		}
	}
	private ObscuredFloat item_power;
	public ObscuredFloat Item_power
	{
		get{ return item_power;}
		set{item_power = value;}
	}
	
	private ItemUseData m_itemData;
	public ItemUseData ItemData
	{
		get
		{
			return m_itemData;
		}
		set
		{
			m_itemData = value;
		}
	}
	
	/// <summary>
	/// The AI tuning fields below are loaded by InitEnemyData from the enemyAI table, keyed by
	/// enemyAI_ID. GetAiFloatValue and GetAiStrValue instead read the table live, using pvpAI for
	/// type 30.
	/// </summary>
	public string enemyAI_ID;		
	public float aim_lowerlimit;
	public float aim_upperlimit;
    public float aim_reload;
	public float aim_move;
	public float reload_yes;
	public float reload_no;
	public float shot_lowerlimit;
	public float shot_upperlimit;
    public float shot_stay;
	public float shot_move;
	public float shot_fire;
	public float shot_other;
	public float gap_lowerlimit;
	public float gap_upperlimit;
	public float aim_crouch;
	public float shot_crouch;
	public float aim_delay_lowerlimit;
	public float aim_delay_upperlimit;
	public float idle_lowerlimit;
	public float idle_upperlimit;
	public float move_idle;
	public float aim_idle;
	public float hurt_dodge;
	public float atk_distance;

	private bool m_loaded;
	public bool Loaded
	{
		get { return m_loaded; }
		set { m_loaded = value; }
	}
	
	private string m_arrived = "-1";
	public string Arrived
	{
		get{ return m_arrived; }
		set{ m_arrived = value; }
	}
	
	/// <summary>
	/// Stored as a string. guideStart parses it with int.Parse, so the default "-1" yields -1 and a
	/// non-numeric value throws.
	/// </summary>
	private string m_killed = "-1";
	public string Killed
	{
		get{ return m_killed; }
		set{ m_killed = value; }
	}
	
	/// <summary>
	/// 消失时对应触发的教程ID.
	/// </summary>
	private int m_guideKilled = -1;
	public int guideKilled
	{
		get{ return m_guideKilled;}
		set{ m_guideKilled = value; }
	}
	
	/// <summary>
	/// 结束时对应触发的教程ID.
	/// </summary>
	private string m_guideId = "-1";
	public string guideId
	{
		get{ return m_guideId;}
		set{ m_guideId = value; }
	}
	
	/// <summary>
	/// 攻击时对应触发的教程ID.
	/// </summary>
	private string m_guidfire = "-1";
	public string GuidFire
	{
		get{ return m_guidfire; }
		set{ m_guidfire = value; }
	}
	
	private int m_guidBlood1 = 0;
	public int GuidBlood1
	{
		get{ return m_guidBlood1; }
		set{ m_guidBlood1 = value; }
	}
	private int m_guidBlood1_guide = 0;
	public int GuidBlood1Guide
	{
		get{ return m_guidBlood1_guide; }
		set{ m_guidBlood1_guide = value; }
	}
	
	/// <summary>
	/// Defense multipliers, always read from row "1" of the defense table. They feed the lazy
	/// Enemy_def_head, Enemy_def_body and Enemy_def_limbs getters.
	/// </summary>
	private float def_head;
	private float def_body;
	private float def_limbs;
	
	/// <summary>
	/// The born delay当前出怪延迟索引
	/// </summary>
	private string[] m_borndelay = new string[0];
	public string[] Borndelay
	{
		get{return m_borndelay;}
		set{m_borndelay = value;}
	}
	
	/// <summary>
	/// The old born time.
	/// </summary>
	public int m_oldBornTime = -1;
	
	public int m_wave;
	public int Wave
	{
		get{return m_wave;}
		set{m_wave = value;}
	}

	private Animator m_animator;
	public Animator Animator
	{
		get{return m_animator;}
		set{m_animator = value;}
	}
	
	protected AudioSource m_Audio;
	public AudioSource Audio
	{
		get{ return m_Audio;}
	}
	
	/// <summary>
	/// Every child rigidbody. They stay kinematic while the enemy is alive. BasicDead releases them
	/// for the ragdoll, and Disappear freezes them again.
	/// </summary>
	private Rigidbody[] m_rigibodys;

	private Vector3 m_nextTarget;

	public Vector3 NextTarget
	{
		get{ return m_nextTarget; }
		set{m_nextTarget = value;}
	}
	
	private HitPoint m_hitPoint;
	public HitPoint HitPoint{get{ return m_hitPoint; }}

	private BodyPoint[] m_bodyPoint;
	public BodyPoint[] BodyPoint{get{ return m_bodyPoint; } set{m_bodyPoint = value;}}
	
	/// <summary>
	/// Filled in Awake with the same GetComponentsInChildren&lt;BodyPoint&gt; call as m_bodyPoint.
	/// Dead iterates this array to apply death forces.
	/// </summary>
	public BodyPoint[] m_bodys;
	
	private Shooter m_shooter;
	public Shooter Shooter{get{return m_shooter;}set{m_shooter=value;}}
	
	private BehaviorTree m_behaviorTree;
	public BehaviorTree BehaviorTree
	{
		get{return m_behaviorTree;}
		set{m_behaviorTree = value;}
	}
	
	private UnityEngine.NavMeshAgent m_navMeshAgent;
	public UnityEngine.NavMeshAgent NavMeshAgent
	{
		get{return m_navMeshAgent;}
		set{
			m_navMeshAgent = value;
		}
	}
	private RightHand m_rhand;
	public RightHand Rhand
	{
		get{return m_rhand;}
		set{m_rhand = value;}
	}
	
	private Transform m_firealert;
	private LaserOwer m_laserOwner;
	public LaserOwer LaserOwner{get{return m_laserOwner;}}
	private MuzzleFlashOwer m_MuzzleFlashOwer;
	public MuzzleFlashOwer MuzzleFlashOwer{get{return m_MuzzleFlashOwer;}}
	private RPGGun m_rpgGun;
	public RPGGun RpgGun{get{return m_rpgGun;}set{m_rpgGun=value;}}
	
	private ShrapnelGun m_shrapnelGun;
	private GameObject m_shrapnelGunPrefab;
	public ShrapnelGun ShrapnelGun{get{return m_shrapnelGun;}set{m_shrapnelGun=value;}}
	
	public GameObject m_FireBomb;
	
	private float m_delayActive;
	public float DelayActive
	{
		get{return m_delayActive; }
		set{m_delayActive = value; }
	}

	private E_ENEMY_STATE m_enemyState;
	public E_ENEMY_STATE State
	{
		get{return m_enemyState;}
		set{m_enemyState = value;}
	}

	private GameObject m_ef_expolsion;
	public Transform m_namep;
	public bool m_isUpdate;
	public float m_allTime;

	private PvpRoleData m_pvpRoleData;
	public PvpRoleData PvpRoleData
	{
		get{return m_pvpRoleData;}
		set{m_pvpRoleData = value;}
	}

	public List<ItemUseData> pvp_items = new List<ItemUseData>();

    void Awake()
    {
		// Maps each collider on the Enemy, People or Partner layer, including inactive ones, to
		// this root object. Hit code can then resolve a struck collider back to this enemy.
		Collider[] cs = GetComponentsInChildren<Collider>(true);
		for( int i=0; i<cs.Length; i++)
		{
			int layer = cs[i].gameObject.layer;
			if(layer == Layers.Enemy || layer == Layers.People 
				|| layer == Layers.Partner)
			{
				ColliderCache.Instance.Add(cs[i].gameObject, gameObject);
			}
		}
		
		m_Audio = GetComponent<AudioSource>();
		m_hitPoint = GetComponentInChildren<HitPoint>();
		m_bodyPoint = GetComponentsInChildren<BodyPoint>();
		m_animator = GetComponentInChildren<Animator>();
		// The animator starts disabled. Resume turns it back on together with the nav agent and
		// the behavior tree.
		m_animator.enabled = false;
		
		m_rhand = GetComponentInChildren<RightHand>();
		// Only enemies with a RightHand get the gunfire rig. The laser owner, muzzle flash and
		// Shooter all come from it, along with a hidden RPG launcher. Later calls such as
		// CreateLaser, CreateAlert and Attack rely on these references being set.
		if(m_rhand)
		{
			GameObject hand = Instantiate(Resources.Load("effect/ef_gunfire"),m_rhand.transform.position,m_rhand.transform.rotation) as GameObject;
			hand.transform.SetParent(m_rhand.transform);
			hand.transform.localPosition = new Vector3(0f,-0.679f,0.09f);
			hand.transform.localRotation = Quaternion.Euler(new Vector3(90f,0f,0f));
			hand.transform.localScale = Vector3.one;
				
			m_laserOwner = hand.GetComponentInChildren<LaserOwer>();
			m_MuzzleFlashOwer = hand.GetComponentInChildren<MuzzleFlashOwer>();
			
			m_shooter = hand.GetComponent<Shooter>();
			
			GameObject rpg = Instantiate(Resources.Load("items/RPG_Gun"),m_rhand.transform.position,m_rhand.transform.rotation) as GameObject;
			rpg.transform.SetParent(m_rhand.transform);
			rpg.SetActive(false);
			m_rpgGun = rpg.GetComponent<RPGGun>();	
		}
		
		m_navMeshAgent = GetComponent<UnityEngine.NavMeshAgent>();
		m_behaviorTree = GetComponent<BehaviorTree>();
		m_bodys = GetComponentsInChildren<BodyPoint>();

		gameObject.layer = Layers.Enemy;
		
		// Placeholder health until InitEnemyData loads the real enemy_HP. It is written to the
		// field, so no HP event is sent.
		enemy_HP = 100f;
		enemy_CurrentHp = 100f;
		
		m_rigibodys = GetComponentsInChildren<Rigidbody>();
		// Kinematic bodies keep the ragdoll frozen until death.
		for (int i = 0; i < m_rigibodys.Length; i++) 
		{
			m_rigibodys[i].isKinematic = true;
		}

		// Hit effects arrive as ENEMY_HIT_EFFECT events. OnDestroy removes the same handler.
		vp_TargetEvent<Transform>.Register(gameObject, EventName.ENEMY_HIT_EFFECT, HitEffect);
		
		gameObject.AddComponent<DropHand>();
		gameObject.AddComponent<EnemyFactor>();
    }

    /// <summary>
    /// Creates the holder object with its ShrapnelGun the first time. On every call it re-parents
    /// the holder under the right hand, hides it and calls Init. Requires m_rhand to be set.
    /// </summary>
    public void initShrapnelGun()
    {
        if (m_shrapnelGunPrefab == null)
        {
            m_shrapnelGunPrefab = new GameObject();
            m_shrapnelGunPrefab.AddComponent<ShrapnelGun>();
        }
        m_shrapnelGunPrefab.transform.SetParent(m_rhand.transform);
        m_shrapnelGunPrefab.SetActive(false);

        m_shrapnelGun = m_shrapnelGunPrefab.GetComponent<ShrapnelGun>();
        m_shrapnelGun.Init();
    }
			
		void OnDestroy()
		{
			
			vp_TargetEvent<Transform>.Unregister(gameObject, EventName.ENEMY_HIT_EFFECT, HitEffect);
			
		}
		
		void Start () 
		{
			// Creates the name plate under this enemy and announces it with ENEMY_NAME_CREATE.
			// SetData announces it again each time the enemy is set up.
			GameObject enemy = Instantiate(Resources.Load("actor/common/EnemyPlate"),transform.position,transform.rotation) as GameObject;
			
			m_namep = enemy.transform;
			m_namep.SetParent(transform);
			vp_TargetEvent<EnemyModel>.Send(m_namep, EventName.ENEMY_NAME_CREATE, this, vp_TargetEventOptions.DontRequireReceiver);
        }
		
        public void EscapeSucess()
        {
            if (m_IsEscaped == false)
            {
                //逃跑成功
                vp_GlobalEvent<EnemyModel>.Send(EventName.GAMEFAIL_MODE, this);
                m_IsEscaped = true;
            }
        }
		
		/// <summary>
		/// The order matters. SetData loads enemy_type and WeaponData, which CreateAlert and
		/// CreateWeapon then read to choose the alert and the gun. A HitHand component is added on
		/// every call.
		/// </summary>
		public void CreateEnemy(string enemy_ID)
		{
			SetData(enemy_ID);
			CreateAlert();
			CreateWeapon();
			gameObject.AddComponent<HitHand>();
		}
		
		private void ActiveEffect(bool a)
		{
			// Passing false for includeInactive means only effects that are currently active are
			// found.
			InviccibleEffect[] effects = transform.GetComponentsInChildren<InviccibleEffect>(false);
			foreach (InviccibleEffect target in effects)
			{
				target.gameObject.SetActive(a);
			}
		}
		
		public void SetData(string enemy_ID)
		{
			// Resets the enemy for a given table ID. It clears invincibility, hides invincibility
			// effects and reloads all data, then prepares the type-specific effects. It ends with
			// a RESURGENCE event so listeners treat the enemy as newly spawned.
			this.State = E_ENEMY_STATE.Normal;
						
			this.enemy_ID = enemy_ID;
			ActiveEffect(false);
			InitEnemyData();
			
			// UAV, HELICOPTER, FORT and FORTRESS (16, 26, 27, 28) get an idle effect, created once
			// and then reused. It sits hidden at the hit point's origin. For a UAV, BasicDead
			// later detaches and shows it.
			if(this.enemy_type == 16 || this.enemy_type == 26 || this.enemy_type == 27 || this.enemy_type == 28)
			{
				if(m_ef_expolsion == null)
				{
					m_ef_expolsion = Instantiate(Resources.Load("effect/ef_m009_uav_idle"),Vector3.zero,Quaternion.identity) as GameObject;
				}
				
				m_ef_expolsion.SetActive(false);
				m_ef_expolsion.transform.SetParent(this.m_hitPoint.transform);
				m_ef_expolsion.transform.localPosition = Vector3.zero;
				m_ef_expolsion.transform.localScale = Vector3.one;
			}
			else
			{
				if(enemy_type == 14)
				{
					SetCowBoyWeaponPos();
				}

                //设置不走动,防止又会走动
				m_navMeshAgent.enabled = false;

	            // Resets the tint to white, undoing the black that BasicDead applies to a
	            // destroyed tank through SetTankDeadState.
	            if (enemy_type == 25 || enemy_type == 27)
	            {
					SetTankDeadState(Color.white);
	            }
			}
			// When this runs before Start there is no plate yet. Start then creates and announces
			// it instead.
			if(m_namep)
			{
				m_namep.gameObject.SetActive(true);
				vp_TargetEvent<EnemyModel>.Send(m_namep, EventName.ENEMY_NAME_CREATE, this, vp_TargetEventOptions.DontRequireReceiver);
			}
			
			if(m_shooter)
			{
				m_shooter.ShowEffect(1);
			}
			
			vp_TargetEvent.Send(gameObject, EventName.RESURGENCE, vp_TargetEventOptions.DontRequireReceiver);
		}
		
		private void SetCowBoyWeaponPos()
		{
			// Moves the parent of the laser rig to a fixed pose, as used for COWBOY (14) enemies.
			Transform root = m_laserOwner.transform.parent;
			root.localPosition = new Vector3(0f,-1.11f,0.81f);
			root.localRotation = Quaternion.Euler(new Vector3(47.2f,0,0));
		}
		
		private void InitEnemyData()
		{
			
			// Everything below is read by enemy_ID from the enemy table. The AI parameters then
			// come from enemyAI using the enemyAI_ID found here.
			enemy_model = enemy.Instance().getById(enemy_ID, "enemy_model");
			enemy_type = enemy.Instance().getIntById(enemy_ID, "enemy_type");
			enemy_name = enemy.Instance().getById(enemy_ID, "enemy_name");
			enemy_LV = enemy.Instance().getById(enemy_ID, "enemy_LV");
			enemy_def = enemy.Instance().getFloatById(enemy_ID, "enemy_def");
			enemy_speed = enemy.Instance().getFloatById(enemy_ID, "enemy_speed");
			enemy_HP =enemy.Instance().getFloatById(enemy_ID, "enemy_HP");
			
			float lowerlimit_temp = enemy.Instance().getFloatById(enemy_ID, "attack_lowerLimit");
			float upperlimit_temp = enemy.Instance().getFloatById(enemy_ID, "attack_upperLimit");
			
			// Float Random.Range includes both ends. Limits of 10 and 20 give any value from 10 to
			// 20.
			enemy_atk = Random.Range(lowerlimit_temp, upperlimit_temp);
			
			// PEOPLE, FLEEPEOPLE and SURRENDERPEOPLE (8, 10, 11) get 1 HP regardless of the table,
			// so a single hit kills them.
			if (enemy_type == 8 || enemy_type == 10 || enemy_type == 11)
			{
				enemy_HP = 1f;
			}
			
			enemyAI_ID = enemy.Instance().getById(enemy_ID, "enemyAI_ID");
			
			Enemy_HitRate = enemy.Instance().getFloatById(enemy_ID,"hit_probability");
			
			aim_lowerlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_lowerlimit");
			
			aim_upperlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_upperlimit");
			
			aim_reload = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_reload");
			
			aim_move = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_move");
			
			reload_yes = enemyAI.Instance().getFloatById(enemyAI_ID, "reload_yes");
			
			reload_no = enemyAI.Instance().getFloatById(enemyAI_ID, "reload_no");
			
			shot_lowerlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_lowerlimit");
			
			shot_upperlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_upperlimit");
			
			shot_stay = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_stay");
			
			shot_move = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_move");
			
			shot_fire = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_fire");
			
			shot_other = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_other");
			
			gap_lowerlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "gap_lowerlimit");
			
			gap_upperlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "gap_upperlimit");
			
			aim_crouch = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_crouch");
			
			shot_crouch = enemyAI.Instance().getFloatById(enemyAI_ID, "shot_crouch");	
			
			aim_delay_lowerlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_delay_lowerlimit");
			
			aim_delay_upperlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_delay_upperlimit");
			
			idle_lowerlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "idle_lowerlimit");
			
			idle_upperlimit = enemyAI.Instance().getFloatById(enemyAI_ID, "idle_upperlimit");
			
			move_idle = enemyAI.Instance().getFloatById(enemyAI_ID, "move_idle");
			
			aim_idle = enemyAI.Instance().getFloatById(enemyAI_ID, "aim_idle");
			
			hurt_dodge = enemyAI.Instance().getFloatById(enemyAI_ID, "hurt_dodge");
			
			atk_distance = enemyAI.Instance().getFloatById(enemyAI_ID, "atk_distance");

			def_head = defense.Instance().getFloatById("1", "def_head");
			def_body = defense.Instance().getFloatById("1", "def_body");
			def_limbs = defense.Instance().getFloatById("1", "def_limbs");
			
			wpn_all_ID = enemy.Instance().getById(enemy_ID, "wpn_all_ID");
			// A new WeaponData is built on every call. WpnPower later reads its fire power lazily.
			m_weaponData = new WeaponData();
			m_weaponData.LoadDataById(wpn_all_ID);
			
			string itemID = enemy.Instance().getById(enemy_ID,"item_ID");
			item_power = enemy.Instance().getFloatById(enemy_ID,"item_power");
			m_itemData = new ItemUseData();
			m_itemData.LoadDataById(itemID);
			// Lower and upper damage are set to the same item_attack value, so the item always
			// deals a fixed amount.
			m_itemData.Item_damage_lower = enemy.Instance().getFloatById(enemy_ID,"item_attack");
			m_itemData.Item_damage_upper = m_itemData.Item_damage_lower;
			
			// Every enemy gets fresh PvP data with team None. Only PVP_ROBOT (30) changes it
			// below.
			this.PvpRoleData = new PvpRoleData();
			PvpRoleData.m_team = E_PVP_TEAM.None;
			if (this.enemy_type == 30)  
			{
				// In matching PvP, the robot takes its name, HP, level, defense, AI and weapon
				// from the PvpAiList entry at m_pvpEnemyIndex. With m_isPvpCoeMatch, the entry's
				// numbers act as multipliers of the player's stats.
				if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP && GlobalData.CurPvpMode == GameDefine.PVP_MODE.P_matching) {
					this.enemy_name = PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].name;
					// For example, player HP 1000 and an entry hp of 0.8 give a
					// coefficient-matched HP of 800. Without coefficient matching, the entry's hp
					// is used as is.
					this.enemy_HP = GlobalData.m_isPvpCoeMatch ? (float)((float)GlobalData.m_pvpPlayerHp * (double)PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].hp) : (float)(double)PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].hp;
					this.enemy_LV = PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].level.ToString ();
					this.enemy_def = GlobalData.m_isPvpCoeMatch ? (float)((float)PlayerDataManager.GetInstance().m_playerData.hero_total_def * (double)PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].defend) : (float)(double)PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].defend;
					this.enemyAI_ID = PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].ai_ID.ToString ();
					this.wpn_all_ID = PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].weapon_id.ToString ();
					m_weaponData.LoadDataById (wpn_all_ID);
					if (GlobalData.m_isPvpCoeMatch) {
						if (m_weaponData.wpn_type == 2) { //Shotgun
							// Shotgun robots (wpn_type 2) scale by HP / 1.5 and others by HP / 20.
							// With player HP 1000 and hurt 0.3, that is about 200 for a shotgun
							// and 15 otherwise.
							this.enemy_atk = (float)GlobalData.m_pvpPlayerHp / 1.5f * (float)(double)PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].hurt;
						} else {
							this.enemy_atk = (float)GlobalData.m_pvpPlayerHp / 20f * (float)(double)PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].hurt;
						}
					} else {
						this.enemy_atk = (float)(double)PVPData.Instance.PvpAiList [GlobalData.m_pvpEnemyIndex].hurt;
					}

					// Advances the shared index so the next matched robot takes the next list
					// entry.
					++GlobalData.m_pvpEnemyIndex;
				} else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP && GlobalData.CurPvpMode == GameDefine.PVP_MODE.p_robot && (bool)SaveManager.Instance.IsPassFirstPvpRobotMode ()) {
					this.enemy_HP = (float)GlobalData.m_pvpPlayerHp * (float)PVPData.Instance.PvpRobotCoe;
					this.enemy_def = (float)PlayerDataManager.GetInstance().m_playerData.hero_total_def * (float)PVPData.Instance.PvpRobotCoe;
					if (m_weaponData.wpn_type == 2) { //Shotgun
						this.enemy_atk = (float)GlobalData.m_pvpPlayerHp / 1.5f * (float)PVPData.Instance.PvpRobotCoe;
					} else {
						this.enemy_atk = (float)GlobalData.m_pvpPlayerHp / 20f * (float)PVPData.Instance.PvpRobotCoe;
					}
				}
				// item_ID may hold several '|'-separated IDs, and each becomes one ItemUseData
				// with the same fixed item_attack damage. pvp_items is appended to, not cleared,
				// on each call.
				string[] itemids = enemy.Instance().getById(enemy_ID,"item_ID").Split('|');
				
				foreach(string id in itemids)
				{
					float itempw = enemy.Instance().getFloatById(enemy_ID,"item_power");
					ItemUseData data = new ItemUseData();
					data.LoadDataById(id);
					data.Item_damage_lower = enemy.Instance().getFloatById(enemy_ID,"item_attack");
					data.Item_damage_upper = data.Item_damage_lower;
					
					pvp_items.Add(data);
				}

				// Outside PvP mode, a robot fights on the Enemy team. Integer Random.Range
				// excludes its upper bound, so it gets 2 to 5 grenades and 2 to 5 RPGs.
				if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_PVP) {
					PvpRoleData.m_team = E_PVP_TEAM.Enemy;
					PvpRoleData.m_grenadeCount = Random.Range(2,6);
					PvpRoleData.m_rpgCount = Random.Range(2,6);
				}

			}

			// Refills health through the field, so no CHANGEENEMYHP event is sent here.
			enemy_CurrentHp = enemy_HP;
			airborne = false;
			teleport = false;
			dead = false;
			targetDropPos = new Vector3();
			// AddComponent runs on every InitEnemyData, so each setup adds another
			// AIWarningHandler.
			gameObject.AddComponent<AIWarningHandler>();
			
			// Sent last so listeners see the fully loaded stats, including the PvP overrides.
			vp_TargetEvent<EnemyModel>.Send(gameObject, EventName.SET_ENEMY_OTHER_DATA, this, vp_TargetEventOptions.DontRequireReceiver);
		}
		
		public void SetEnemyBehavior()
		{

			// Assigns the cached external tree for this enemy_type, then enables and immediately
			// disables it. The tree ends up loaded but not running until it is enabled again, for
			// example by Resume.
			BehaviorTree enemyBehavior = GetComponent<BehaviorTree>();
			
			enemyBehavior.ExternalBehavior = (ExternalBehavior)NS_AI.AIBehaviorTreeCache.Instance.Get(enemy_type);
			enemyBehavior.EnableBehavior();
			enemyBehavior.DisableBehavior();
		}
		
		private void CreateWeapon()
		{
			if(m_rhand)
			{
				// The values null, "-1" and empty all mean no gun model. A model name that is
				// missing under Resources/items only logs a warning.
				if(this.WeaponData.wpn_model != null && this.WeaponData.wpn_model != "-1" && this.WeaponData.wpn_model != string.Empty)
				{
					Object obj = Resources.Load("items/"+this.WeaponData.wpn_model);
					if (obj == null)
					{
						Debugger.LogWarning("Resources Can not find items/"+this.WeaponData.wpn_model);
					}
					else
					{
						GameObject gun = Instantiate(obj) as GameObject;
						gun.transform.parent = m_rhand.transform;
						gun.transform.localScale = Vector3.one;
						gun.transform.localPosition = Vector3.zero;
						gun.transform.localRotation = Quaternion.identity;

						// UAV, COWBOY, ZOMBIE_THROW, GOLDENENEMY, TANK and HELICOPTER keep the
						// loaded gun hidden.
						if (enemy_type == 16 || enemy_type == 14 || enemy_type == 23 || enemy_type == 24 || enemy_type == 25 || enemy_type == 26)
						{
							gun.SetActive(false);
						}

	                    if (enemy_type == 30)
	                    {
	                        gun.AddComponent<PvpGun>();
	                    }
					}
				}
				
				// Runs even when no gun model was loaded, so the laser and shooter are always set
				// up for an enemy that has a right hand.
				CreateLaser();
				
				m_shooter.SetWeaponData(this);
				
				// The RPG launcher from Awake is shown only for RPG (6) and COWBOY (14) enemies.
				if(enemy_type == 6 || enemy_type == 14)
				{
					m_rpgGun.gameObject.SetActive(true);
				}
			}

		}
		
		private void CreateLaser()
		{
			switch(enemy_type)
			{
				// Snipers are forced to the sniper weapon type, whatever the weapon table says,
				// before the laser is built.
				case (int)E_ENEMY_TYPE.SNIPE:
					this.WeaponData.wpn_type = (ObscuredFloat)(int)(PlayerData.E_WEAPONTYPE.SNIPER);
					break;
			}
			
			this.WeaponData.CreateLaser(gameObject,m_laserOwner.transform);
			m_laserOwner.SetLaserScope();
		}
		
		private void CreateAlert()
		{
			// SNIPE, BOSSSHOOTER and UAV (3, 15, 16) get the red alert, and RPG (6) gets the
			// yellow one. The alert hangs on the first body point, hidden until PlayAlert. This
			// needs at least one BodyPoint and a laser owner.
			if(enemy_type == 3 || enemy_type == 15 || enemy_type == 16)
			{
				GameObject alert = ResoucesLoading.Instance.Instantiate(ResoucesLoading.DIREN_YUJING_HONG,
											                    m_laserOwner.transform.position,
											                    m_laserOwner.transform.rotation);
				alert.transform.SetParent(BodyPoint[0].gameObject.transform);
				alert.SetActive(false);
				
				m_firealert = alert.transform;
			}
			
			if(enemy_type == 6)
			{
				GameObject alert = ResoucesLoading.Instance.Instantiate(ResoucesLoading.DIREN_YUJING_HUANG,
											m_laserOwner.transform.position,
											m_laserOwner.transform.rotation);
				alert.transform.SetParent(BodyPoint[0].gameObject.transform);
				alert.SetActive(false);
				
				m_firealert = alert.transform;
			}
		}
		
		public void PlayAlert()
		{
			// For RPG, UAV, COWBOY, TANK, HELICOPTER and FORT it also raises the global RPG
			// warning and tells the name plate to show an RPG marker. Any enemy with an alert
			// object plays its particles.
			if(enemy_type == 6 || enemy_type == 16 || enemy_type == 14 || enemy_type == 25 || enemy_type == 26 || enemy_type == 27)
			{
				vp_GlobalEvent.Send(EventName.RPGALERT);
				
				vp_TargetEvent<int>.Send(m_namep, EventName.RPGANDGRENDALERT,(int)PlayerData.EXTRAGUNTYPE.RPG,vp_TargetEventOptions.DontRequireReceiver);
			}
			
			if(m_firealert)
			{
				m_firealert.gameObject.SetActive(true);
				m_firealert.GetComponent<ParticleSystem>().Play();
			}
		}
		
		public float GetAiFloatValue(string key)
		{

            // PvP robots (30) read the pvpAI table and all other types read enemyAI, both keyed by
            // enemyAI_ID. For a matched robot, that key is the ai_ID taken from PvpAiList.
            var csv = enemy_type == 30 ? ConfigManager.GetCsvData("pvpAI") : ConfigManager.GetCsvData("enemyAI");

			float value = csv.getFloatById(enemyAI_ID, key);

			return value;
		}
		
		public string GetAiStrValue(string key)
		{

            var csv = enemy_type == 30 ? ConfigManager.GetCsvData("pvpAI") : ConfigManager.GetCsvData("enemyAI");

            string value = csv.getById(enemyAI_ID, key);

            return value;
		}
		
		public int GetItemValue()
		{
			int value = enemy.Instance().getIntById(enemy_ID,"item_ID");
			return value;
		}
		
		public float GetSkillFloatValue(string id,string param)
		{
			float value = boss_skill.Instance().getFloatById(id,param);
			
			// A stored -1 is returned as 0, so callers can use the value directly in arithmetic.
			if(value == -1)
			{
				value = 0;
			}
			
			return value;
		}
		
		public void Stop()
		{
			// UAV, HELICOPTER, FORTRESS and FORT leave the nav agent untouched. ZOMBIE_BOMB only
			// loses its nav agent and keeps its animator running and Loaded set. Every other type
			// turns off all three.
			switch(this.enemy_type)
			{
				case (int)E_ENEMY_TYPE.UAV:
				case (int)E_ENEMY_TYPE.HELICOPTER:
				case (int)E_ENEMY_TYPE.FORTRESS:
				case (int)E_ENEMY_TYPE.FORT:
					{	m_animator.enabled = false; m_loaded = false; }
					break;
				case (int)E_ENEMY_TYPE.ZOMBIE_BOMB:
					{	m_navMeshAgent.enabled = false;	break;}
				default:
					m_navMeshAgent.enabled = false;
					m_animator.enabled = false;
					m_loaded = false;
					break;
			}

		}
		
		public void Pause()
		{
			// Unlike Stop, this also disables the behavior tree. Resume reverses exactly these
			// three steps.
			m_navMeshAgent.enabled = false;
			m_animator.enabled = false;
			BehaviorTree.DisableBehavior();
		}
		
		public void Resume()
		{
			// Re-enables the nav agent for every type, including those that Stop leaves alone.
			m_navMeshAgent.enabled = true;
			m_animator.enabled = true; 
			BehaviorTree.EnableBehavior();
		}
		
		public void SelfDead()
		{
			// Sends the global ENEMYDEAD itself, because this path skips PlayerKilledHand. Only
			// ZOMBIE_BOMB passes killed = true, which enables the gold sound or death voice in
			// BasicDead.
			vp_GlobalEvent<EnemyModel>.Send(EventName.ENEMYDEAD, this);
			bool killed = false;
			if(enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_BOMB)
			{
				killed = true;
			}
			BasicDead(killed);
		}

        public void RemoveSelf()
        {
			// Hides the enemy after 4 seconds through Disappear.
			TimerUtil.In(4f, () => { Disappear(); });
        }
		
		/// <summary>
		/// base Dead func for Kill enemy or self func
		/// </summary>
		public void BasicDead(bool killed = true)
		{
			// Shared death path. It marks the enemy dead, stops it and removes its parachute by
			// ID. It then plays sounds, schedules guide events, releases the ragdoll or spawns a
			// bomb, clears its movement target and schedules hiding.
			dead = true;
			Stop();
			vp_GlobalEvent<string>.Send(EventName.REMOVE_PARACHUTE, ID);
			//播放金币死亡的声音
			if(killed && GlobalLevelData.Instance.IsGolden())
			{
				AudioMusicManager.PlayEffectByID("Goldman_Hit_01",audio);
			}
			if (killed && GlobalLevelData.Instance.IsGolden() == false && enemy_type != (int)E_ENEMY_TYPE.TANK)
			{
				PlayDeadVoice();
			}
			
			// The 0.1 s and 0.15 s delays make the "all" EnemyDie guide event arrive before the
			// one carrying this enemy's guideId.
			TimerUtil.In(0.1f, () => { SendGuidEvent(); } );
			
			TimerUtil.In(0.15f, () => { DelaySendDeadGuide(); } );
			
			// Soldiers fall as ragdolls. TANK, FORT and FORTRESS stay rigid and get an RPG bomb
			// effect instead.
			if (enemy_type != (int)E_ENEMY_TYPE.TANK && enemy_type != (int)E_ENEMY_TYPE.FORT && enemy_type != (int)E_ENEMY_TYPE.FORTRESS)
			{
				for (int i = 0; i < m_rigibodys.Length; i++) 
				{
					Rigidbody body = m_rigibodys[i];
					body.isKinematic = false;
				}
			}
			else
			{
				//tank should be destroyed by bomb
				GameObject bomb = ResoucesLoading.Instance.Instantiate(ResoucesLoading.RPG_BOMB);
				bomb.transform.rotation = transform.rotation;
				bomb.transform.localRotation = Quaternion.Euler(270,0,0);
				// For the fortress, the bomb sits 5.45 units back along world z and is scaled to
				// 4, and PVP_SHOW_TREASURYDESTROY is sent.
				if (enemy_type == (int)E_ENEMY_TYPE.FORTRESS)
				{
					bomb.transform.position = transform.position - new Vector3(0, 0, 5.45f);
					bomb.transform.localScale = new Vector3(4, 4, 4);
                    vp_TargetEvent.Send(this, EventName.PVP_SHOW_TREASURYDESTROY, vp_TargetEventOptions.DontRequireReceiver);
				}
				else
				{
					bomb.transform.position = transform.position;
                    // The tank and fort bomb sits at the enemy, and after 1 second
                    // SetTankDeadState tints the model black.
                    TimerUtil.In(1f, SetTankDeadState, Color.black);
				}
				// The bomb is handed back to ResoucesLoading after 2 seconds.
				TimerUtil.In(2f, Disapear, bomb);

			}

            // Removes this enemy's NextTarget from the Behavior Designer global list
            // m_allNextTarget.
            BehaviorDesigner.Runtime.SharedVec3List sharedTargetList = BehaviorDesigner.Runtime.GlobalVariables.Instance.GetVariable("m_allNextTarget") as BehaviorDesigner.Runtime.SharedVec3List;
        	
			sharedTargetList.Value.Remove(NextTarget);
			
			// For a UAV, the model is hidden and the explosion effect is detached so it plays in
			// the world. DOPause halts any DOTween tween on the transform.
			if(enemy_type == 16)
			{
                Animator.gameObject.SetActive(false);
				m_ef_expolsion.transform.parent = null;
				m_ef_expolsion.SetActive(true);
				transform.DOPause();
			}
			
			// FORT and FORTRESS stay in place after death. All others are hidden after 2 seconds.
			if (enemy_type != (int)E_ENEMY_TYPE.FORT && enemy_type != (int)E_ENEMY_TYPE.FORTRESS)
				TimerUtil.In(2f, () => { Disappear(); });
			
			vp_TargetEvent<EnemyModel>.Send(this, EventName.ENEMYDEAD, this, vp_TargetEventOptions.DontRequireReceiver);
	
			BehaviorUtil.DeadHand(this);
		}
		
		void Disapear(object bom)
		{
            // Timer callback: the bomb arrives as object and is cast back to GameObject before it
            // is returned to ResoucesLoading.
            GameObject go = (GameObject)bom; 
            ResoucesLoading.Instance.Remove(go.transform);
		}
		
		internal void SetTankDeadState(object color)
		{
			
			// Takes the color as object so it can be passed as a TimerUtil argument. Reading
			// .material gives each renderer its own material instance, so other objects that share
			// the material are not tinted.
			MeshRenderer[] rs = gameObject.GetComponentsInChildren<MeshRenderer>();
			
			for (int i = 0; i < rs.Length; ++i)
			{
				if (rs[i] != null)
				{
                    rs[i].material.color = (Color)color;
				}
			}
			
			SkinnedMeshRenderer[] s = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
			
			for (int i = 0; i < s.Length; ++i)
			{
				if (s[i] != null)
				{
					s[i].material.color = (Color)color;
				}
			}
		}
		
		public void Dead(int iscrit,DamageInfo damage)
		{
            // Death from damage. PvP robots keep their name plate, and all other enemies hide it.
            if (enemy_type != 30 && m_namep != null)
            {
				m_namep.gameObject.SetActive(false);
            }
			
			ActiveEffect(false);
			// A bomb zombie only switches its behavior tree to NONAI_DEAD and returns. Its tree
			// handles the rest, and there is no BasicDead, force or kill handling here.
			if (enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_BOMB)
			{
				BehaviorTree.SetVariableValue("m_aiState",(int)PlayerEnum_EnemyState.NONAI_DEAD);
				return;
			}

			// A NINAJI first destroys any effect object its tree has stored in curEffectGo.
			if (enemy_type == (int)E_ENEMY_TYPE.NINAJI)
			{
				GameObject go = (BehaviorTree.GetVariable("curEffectGo") as BehaviorDesigner.Runtime.SharedGameObject).Value;
				if (go != null)
				{
					DestroyImmediate(go);
				}
			}

			BasicDead();
		
			for (int i = 0; i < m_bodys.Length; i++)
			{
				Rigidbody body = m_bodys[i].rigidbody;

				if(body == null)
					continue;
				// For iscrit 3, each body gets an explosion force of 1000 from the attack item's
				// position, with radius 10 and an upward modifier of 3. Values above 3 get no
				// force.
				if(iscrit == 3)
				{
					body.AddExplosionForce(1000f,damage.AttackItem.transform.position,10.0f,3.0f);
				}
				else if(iscrit < 3)
				{
					PlayerData player = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
					int playerWpnType = player.WeaponData.wpn_type;
					
					// The multipliers depend on the player's weapon. Shotguns push 2.5 times
					// harder sideways and 1.5 times harder upward, and the other listed weapons
					// use 1.
					float xoffset = 1;
					float yoffset = 1;
					
					if(playerWpnType == (int)PlayerData.E_WEAPONTYPE.SUBMACHINEGUN)
					{
						xoffset = 1;
						yoffset = 1;
					}
					else if(playerWpnType == (int)PlayerData.E_WEAPONTYPE.SHOTGUN)
					{
						xoffset = 2.5f;
						yoffset = 1.5f;
					}
					else if(playerWpnType == (int)PlayerData.E_WEAPONTYPE.ASSAULT_RIFLE)
					{
						xoffset = 1;
						yoffset = 1;
					}
					else if(playerWpnType == (int)PlayerData.E_WEAPONTYPE.SNIPER)
					{
						xoffset = 1;
						yoffset = 1;
					}
                    Vector3 origin = Vector3.zero;
                    // The push follows the direction from the main camera to the hit point. The
                    // vertical part is then overwritten with a fixed lift, not added to.
                    Vector3 enemy_pos = damage.Hit.hit_pos - Camera.main.transform.position;
                    Vector3 enemy_dir = enemy_pos.normalized;
                    if(iscrit == 1)//如果中头，模型自动抬起头来
                    {
                        // For a head hit (iscrit 1) with a shotgun, the impulse is direction * 15
                        // with y = 4.5. For iscrit 2 it is direction * 20 with y = 6.
                        origin = enemy_dir * 6f * xoffset;
                        origin.y = 3f * yoffset;
                    }
					else if(iscrit == 2)
					{
						origin = enemy_dir * 8f * xoffset;
						origin.y = 4f * yoffset;
					}
                    else
                    {
                        origin = enemy_dir * 5f * xoffset;
                        origin.y = 2f * yoffset;
                    }
                    body.AddForce(origin, ForceMode.Impulse);
				}
			}

			PlayerKilledHand(iscrit,damage);
		}
		
		public void Disappear()
		{
			
			// Hides the enemy without destroying it. Bodies are frozen again, the object is moved
			// to (-255, -255, -255), and the animator's object is turned off so the enemy can be
			// set up again later.
			for (int i = 0; i < m_rigibodys.Length; i++) 
			{
				Rigidbody body = m_rigibodys[i];
				if(body != null)
				{
					body.isKinematic = true;
				}
			}
			
			if(transform)
			{
				transform.position = Vector3.one * -255f;
			}
			
			if(m_animator)
			{
				m_animator.gameObject.SetActive(false);
				m_animator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
			}
			
			// Puts the helicopter rotor child back to its fixed pose. The child must exist at that
			// path.
			if(enemy_type == (int)E_ENEMY_TYPE.HELICOPTER)
			{
				Transform rotor = transform.FindChild("helicopter/zhongxin");
				rotor.localPosition = new Vector3(0f,-0.19f,0);
				rotor.localEulerAngles = new Vector3(6.83f,0f,0f);
			}
			
			// Returns the fire alert to ResoucesLoading. The reference itself is kept.
			if(m_firealert)
			{
				ResoucesLoading.Instance.Remove(m_firealert);
			}
		}
		
		private void PlayerKilledHand(int iscrit,DamageInfo damage)
		{
			// Only the listed damage types count as a kill. For any other type, no ENEMYDEAD, kill
			// count or drop is sent from here.
			DamageInfo.DamageType type = damage.Type;
			switch(type)
			{
				case DamageInfo.DamageType.PlayerExplosion:   
				case DamageInfo.DamageType.OilExplosion:
				case DamageInfo.DamageType.PartnerBullet:
				case DamageInfo.DamageType.PlayerBullet:
				case DamageInfo.DamageType.BuffDamage:
				int predict = 0;
				//判定是不是人
                    if (damage.Hit.hit.GetComponent<HitPoint>()&&damage.Hit.hit.gameObject.layer == Layers.Enemy)
                    {
                        predict = 1;

                    }

                    // PEOPLE, FLEEPEOPLE and SURRENDERPEOPLE are hostages. Killing one sends a
                    // KillHostage damage to the player, plays a sound and shows the hostage-shot
                    // message, instead of ENEMYDEAD_SHOW.
                    if (enemy_type != (int)E_ENEMY_TYPE.SURRENDERPEOPLE && enemy_type != (int)E_ENEMY_TYPE.PEOPLE && enemy_type != (int)E_ENEMY_TYPE.FLEEPEOPLE)
                    {
                        vp_GlobalEvent<EnemyModel, int>.Send(EventName.ENEMYDEAD_SHOW, this, predict);
                    }
                    else
                    {
                        //解杀死即为狙杀
                        DamageInfo sdamage = new DamageInfo(gameObject, DamageInfo.DamageType.KillHostage, transform, 0f);
                        // The hit needs a collider, so the first BoxCollider under this enemy is
                        // used.
                        Hit hit = new Hit();
                        hit.hit = gameObject.GetComponentInChildren<BoxCollider>();
                        sdamage.Hit = hit;
                        PlayerData pd = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
                        vp_TargetEvent<DamageInfo>.Send(pd.gameObject, EventName.DAMAGE, sdamage, vp_TargetEventOptions.DontRequireReceiver);
                        //声音
                        AudioMusicManager.Play3DEffectByID("rz_die", audio, false);
                        vp_GlobalEvent.Send(EventName.SHOWSHOTHOSTAGE);
                    }
				
				// Every counted kill, hostage or not, raises the global ENEMYDEAD, adds one to the
				// kill statistics and notifies the drop handler.
				vp_GlobalEvent<EnemyModel>.Send(EventName.ENEMYDEAD, this);
				GameStatistics.addKillEnemyCount(1);
				
				//Notify ItemDropHandler
				vp_TargetEvent<int, DamageInfo>.Send(this, EventName.NOTIFY_DROP, iscrit, damage, vp_TargetEventOptions.DontRequireReceiver);

					break;
			}
		}
		
		private void PlayDeadVoice()
		{
			// Below half speed (slow motion), no death voice plays.
			if (Time.timeScale < 0.5f)
			{
				return;
			}
			if (enemy_type == (int)E_ENEMY_TYPE.CURE)
			{
				//女生的死亡语音
                int voiceIndex = Random.Range(1,3);

                // Integer Random.Range(1, 3) returns 1 or 2, so each of the two clips plays about
                // half the time.
                if (voiceIndex <= 1)
                {
                    AudioMusicManager.Play3DEffectByID("player_femaledie1", m_Audio, false);
                }
                else
                {
                    AudioMusicManager.Play3DEffectByID("player_femaledie2", m_Audio, false);
                }
			}
			else if (enemy_type == (int)E_ENEMY_TYPE.KINGSHIELD)
			{
				//跳蛋兵王,死了播放兵王的声音
				AudioMusicManager.Play3DEffectByID("BOSS_dw_die", m_Audio, false);
			}
            else
            {
                //男生的死亡语音
                int voiceIndex = Random.Range(1, 3);
                if (voiceIndex <= 1)
                {
                    AudioMusicManager.Play3DEffectByID("player_die1", m_Audio, false);
                }
                else
                {
                    AudioMusicManager.Play3DEffectByID("player_die2", m_Audio, false);
                }
			}
        }
		
		private void DelaySendDeadGuide()
		{
			// guideId defaults to "-1" unless something assigns it.
			vp_GlobalEvent<string,string>.Send("GuideSystemEventName", "EnemyDie", guideId);
		}
		
		/// <summary>
		/// Starts the tutorial whose ID is stored in Killed.
		/// </summary>
		public void guideStart()
		{
			//触发教程类型的事件
			vp_GlobalEvent<int>.Send("GUIDE_START", int.Parse(Killed));
		}
		private void SendGuidEvent()
		{
			vp_GlobalEvent<string,string>.Send("GuideSystemEventName", "EnemyDie", "all");
		}
		
		public void Attack()
		{
			// Requires m_shooter, which Awake sets only when a right hand exists.
			m_shooter.Fire();
		}

		public bool IsBoss()
		{
			EnemyModel model = this;
			// The enum values match the type numbers used elsewhere in this class, for example
			// TANK 25 and HELICOPTER 26.
			return model.enemy_type == (int)E_ENEMY_TYPE.BOSSSHOOTER 
				|| model.enemy_type == (int)E_ENEMY_TYPE.COWBOY
				|| model.enemy_type == (int)E_ENEMY_TYPE.KINGSHIELD
				|| model.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_BOSS1
				|| model.enemy_type == (int)E_ENEMY_TYPE.TANK
				|| model.enemy_type == (int)E_ENEMY_TYPE.HELICOPTER
				|| model.enemy_type == (int)E_ENEMY_TYPE.FORTRESS
				|| model.enemy_type == (int)E_ENEMY_TYPE.NINAJI;
		}

		public bool IsZombie()
		{
			EnemyModel model = this;
			// HitEffect uses this to choose the zombie blood effect.
			return model.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_BOMB 
				|| model.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_BOSS1
				|| model.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_NF1 
				|| model.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_NM1 
				|| model.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_SHEILD
				|| model.enemy_type == (int)E_ENEMY_TYPE.ZOMBIE_THROW;
		}
		
		public void HitEffect(Transform hit)
		{
			// Called through the ENEMY_HIT_EFFECT event. It picks the UAV, zombie or default
			// effect, attaches it to the hit transform, registers it with DecalManager, then turns
			// off that transform's renderer.
			if(enemy_type == (int)E_ENEMY_TYPE.UAV)
			{
				GameObject effect = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_UAVHURT,
												 hit.position,
												 hit.rotation);
				effect.transform.parent = hit;
				
				DecalManager.Instance.AddEffect(effect);
			}
			else if(IsZombie())
			{
				GameObject effect = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_JIANGSHI,
				                                                    hit.position,
				                                                    hit.rotation);
				effect.transform.parent = hit;
				
				DecalManager.Instance.AddEffect(effect);
			}
			else
			{
				GameObject effect = ResoucesLoading.Instance.Instantiate(ResoucesLoading.EF_DIREN,
				                                                    hit.position,
				                                                    hit.rotation);
				effect.transform.parent = hit;
				
				DecalManager.Instance.AddEffect(effect);
			}
			
			Renderer render = hit.GetComponent(typeof(Renderer)) as Renderer;
			if(render != null)
				render.enabled = false;
		}
		
		/// <summary>
		/// Reset to zero on every InitEnemyData.
		/// </summary>
		public Vector3 targetDropPos = new Vector3();

        public void MoveByNavAgent(Vector3 moveTarget, float speed)
        {
            // Turns the agent on when needed and sets its destination and speed. With
            // updateRotation off, the agent moves the enemy but leaves its facing to other code.
            if (!NavMeshAgent.isActiveAndEnabled)
            {
                NavMeshAgent.enabled = true;
            }
			
			_startNavAgentMove = true;
			NavMeshAgent.destination = moveTarget;
			NavMeshAgent.speed = speed;
            NavMeshAgent.updateRotation = false;
        }

        public void StopNavAgent ()
		{

            if (NavMeshAgent != null)
            {
                NavMeshAgent.enabled = false;
            }
			// The flag is cleared even when no agent exists.
			_startNavAgentMove = false;	
		}
		
		public bool IsNavAgentStop ()
		{
			// Reflects only the Move and Stop calls, not whether the agent actually reached its
			// destination.
			return !_startNavAgentMove;
		}
		
		private bool _startNavAgentMove = false;
		
		private int _moveEuqCount = 0;
		
		private Vector3 _currentNavPos;

		void OnDisable()
        {
			// Keeps the agent off while the object is disabled, so MoveByNavAgent must enable it
			// again.
			if (NavMeshAgent != null)
			    NavMeshAgent.enabled = false;
		}

        #region Pvp

		public enum E_PVP_TEAM
		{
			/// <summary>
			/// Team of a PvP participant. InitEnemyData sets None, or Enemy for a robot outside PvP
			/// mode.
			/// </summary>
			None = 0,
			Player = 1,
			Enemy = 2,
		}

		public enum E_ENEMY_STATE
		{
			/// <summary>
			/// Invincible is set for the 5 seconds after PvpRevive. SetData resets it to Normal.
			/// </summary>
			Normal,
			Invincible
		}

		public enum E_ENEMY_TYPE
		{
			/// <summary>
			/// Numeric enemy types as stored in enemy_type. Values are not contiguous, for example
			/// ESCAPCOMMON is 91.
			/// </summary>
			NORMAL = 1,
			CURE = 2,
			SNIPE = 3,
			GRENADE = 4,
			MACHI = 5,
			RPG = 6,
			BUST = 7,
			PEOPLE = 8,
			ESCAPEENMEY = 9,
			ESCAPCOMMON = 91,
			FLEEPEOPLE = 10,
			SURRENDERPEOPLE = 11,
			KIDNAP = 12,
			KINGSHIELD = 13,
			COWBOY = 14,
			BOSSSHOOTER = 15,
			UAV = 16,
			CANNON = 17,
			ZOMBIE_NM1 = 18,
			ZOMBIE_NF1 = 19,
			ZOMBIE_BOMB = 20,
			ZOMBIE_SHEILD = 21,
			ZOMBIE_BOSS1 = 22,
			ZOMBIE_THROW = 23,
			GOLDENENEMY = 24,
			TANK = 25,
			HELICOPTER = 26,
			FORT = 27,
			FORTRESS = 28,
			NINAJI = 29,
			PVP_ROBOT = 30,
		}

        public void PvpRevive()
        {
            // PvP death and respawn. Invincibility lasts 5 seconds, while the respawn happens
            // after 3, so the robot is protected for about 2 seconds after it reappears.
            State = E_ENEMY_STATE.Invincible;
            TimerUtil.In(5f, () =>{
				State = E_ENEMY_STATE.Normal;
			});

            if (PvpRoleData.m_isFirst)
            {
                PvpRoleData.m_isFirst = false;
            }
            PvpRoleData.m_dead += 1;
            if (FunctionSwitch.m_isDebug)
            {
                vp_GlobalEvent<PvpRoleData>.Send(EventName.REFRESH_PVP_DEBUG, PvpRoleData);
            }
            // Adds a kill to the statistics under this robot's own team.
            PVPGameStatistics.addTeamKillNum(PvpRoleData.m_team);

            // Movement and AI stop while the Dead animation plays.
            StopNavAgent();
            BehaviorTree.DisableBehavior();
            Animator.CrossFade("BaseLayer.Dead", 0.1f);
            // After 3 seconds, HP is refilled through Enemy_CurrentHp, which sends CHANGEENEMYHP.
            // The robot then moves to m_nextPos, FULL_PVP_HP is sent and the behavior tree
            // resumes.
            TimerUtil.In(3f, () =>
            {
                Enemy_CurrentHp = enemy_HP;
                transform.position = PvpRoleData.m_nextPos;
                vp_TargetEvent.Send(gameObject, EventName.FULL_PVP_HP, vp_TargetEventOptions.DontRequireReceiver);
                BehaviorTree.EnableBehavior();
            });
        }
		#endregion
    }
