/*
 * A player bullet flies straight along its forward axis. CREATE_REALBULLET calls SetDmp with the
 * attack source, attack count and impact point; SetDmp also reads the current player data for
 * speed and an optional trail effect. Update moves the bullet until it hits something or passes
 * m_range from its start, then returns it to ResoucesLoading. On a collision or trigger it spawns
 * a PLAYER_BULLET at the stored impact point. A trigger hit also applies area damage or a
 * chance-based buff from the weapon's buff ID.
 */
using UnityEngine;
using System.Collections.Generic ;
using static GameDefine ;

/// <summary>
/// 子弹逻辑
/// </summary>
public class RealBullet : MonoBehaviour { 
	//初始位置
	private Vector3 m_OrgPos; 
    //目标位置
	private Vector3 m_Tarpos;
    /// <summary>
    /// Distance from m_OrgPos after which the bullet is removed; with the default speed of 50 that
    /// is about 2 seconds.
    /// </summary>
    public float m_range = 100;
    //速度
    private float m_speed = 50;

	//cached m_transform
	private Transform m_transform ; 

	private GameObject m_BulletEffect;

	/// <summary>
	/// 是否已经初始化
	/// </summary>
	protected bool m_Initialized; 
    private object m_attackSource;

    /// <summary>
    /// -1 marks that SetDmp has not run; Init then uses the current position as the target.
    /// </summary>
    private int m_attackCount = -1;//默认攻击中只有一个敌人;
    private PlayerData m_PlayerData;
    /// <summary>
    /// Stops movement once a hit has been handled.
    /// </summary>
    private bool m_IsHit = false;

	void Awake()
	{
	    m_transform = transform;
        RegisterAllMessage();
	}

    /// <summary>
    /// 注册所有消息
    /// </summary>
    private void RegisterAllMessage()
    {
        vp_TargetEvent<object, int, Vector3>.Register(this.gameObject, EventName.CREATE_REALBULLET, new System.Action<object, int, Vector3>(SetDmp));
        vp_TargetEvent<GameDefine.MessageType, object>.Register(this.gameObject, "GlobalMessageType", new System.Action<GameDefine.MessageType, object>(EventMessageHandle));
    }

    private void SetDmp(object attackSource, int attackCount, Vector3 target)
    {
        // Any trail from an earlier setup is destroyed before a new one may be created.
        Object.Destroy(this.m_BulletEffect);
        this.m_Tarpos = target;//子弹命中点
        m_IsHit = false;
        this.m_attackSource = attackSource;
        m_attackCount = attackCount;
        m_PlayerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        // Speed comes from the ballistic table row for the weapon's ballistic ID, column B_V0,
        // read as an integer.
        m_speed = wpnBallistic.Instance().getIntById(m_PlayerData.WeaponData.m_Ballistic_ID.ToString(), "B_V0");
        // Range is measured from where the bullet is at setup time.
        m_OrgPos = m_transform.position;

        // A trail effect name of -1 means none; otherwise the prefab under effect/ is spawned as a
        // child at zero offset and rotation.
        if (!m_PlayerData.WeaponData.wpn_trajectoryeffect.Equals("-1"))
        {
            m_BulletEffect =  Instantiate(Resources.Load("effect/" + m_PlayerData.WeaponData.wpn_trajectoryeffect), Vector3.zero, Quaternion.Euler(Vector3.zero)) as GameObject ;
            m_BulletEffect.transform.SetParent(this.m_transform);
            m_BulletEffect.transform.localPosition = Vector3.zero;
            m_BulletEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    private void OnDestroy()
    {
        UnRegisterAllMessage();
    }

    /// <summary>
    /// 销毁所有消息
    /// </summary>
    private void UnRegisterAllMessage()
    {
        vp_TargetEvent<object, int, Vector3>.Unregister(this.gameObject, EventName.CREATE_REALBULLET, new System.Action<object, int, Vector3>(SetDmp));
        vp_TargetEvent<GameDefine.MessageType, object>.Unregister(this.gameObject, "GlobalMessageType", new System.Action<GameDefine.MessageType, object>(EventMessageHandle));
    }

	void Start () {
	    //初始化
        if (!Init())
        {
            Debugger.LogWarning("Init failed !");
        }
    }

	//初始化
	bool Init()
    {
        // A target already given by SetDmp is kept.
        if (m_attackCount == -1)
        {
            this.m_Tarpos = this.m_transform.position;
        }
		return true;
	}

	/// <summary>
	/// 激活时执行
	/// </summary>
    void OnEnable()
	{
	}

    /// <summary>
    /// 处理消息传送过来的变化
    /// </summary>
    /// <param name="_msgType"></param>
    /// <param name="_arg"></param>
	void EventMessageHandle(GameDefine.MessageType _msgType, object _arg)
    {
        // Every case is empty, so GlobalMessageType messages change nothing on the bullet.
        switch ( _msgType )
        {
        case GameDefine.MessageType.GameUpdataApperance :
            {
            }
            break; 
        case GameDefine.MessageType.GameChangeSkin :
            {
                break; 
            }
        default :
            break; 
        }
	}

    void Update()
    {
        if(!m_IsHit)
        {
			m_transform.position += m_transform.forward * m_speed * Time.deltaTime; 

			// The bullet keeps flying until it is more than m_range from m_OrgPos.
			if(Vector3.Distance(m_OrgPos,m_transform.position) > m_range)
			{
				ResoucesLoading.Instance.Remove(m_transform);
			}
        }
    }

    /// <summary>
    /// 和障碍物的碰撞接触
    /// </summary>
    /// <param name="collision"></param>
    void OnCollisionEnter(Collision collision)
    {
        m_IsHit = true;
        // The impact uses m_Tarpos, the target passed to SetDmp (or the position when Start ran),
        // not the collision point. Its roll is random between 0 and 359 so repeated impacts differ.
        Vector3 direct = new Vector3(m_transform.eulerAngles.x, 0, Random.Range(0, 360));
        GameObject bullet = ResoucesLoading.Instance.Instantiate(ResoucesLoading.PLAYER_BULLET,m_Tarpos, Quaternion.Euler(direct));
        // Collisions only spawn the impact; buffs and area damage are applied on triggers.
        vp_TargetEvent<object, int>.Send(bullet, EventName.CREATE_BULLET, m_PlayerData, 0);
        ResoucesLoading.Instance.Remove(m_transform);
    }

    /// <summary>
    /// 碰触到触发器时才执行
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        m_IsHit = true;
		// Unlike the collision path, the yaw is kept here; the roll is random between 0 and 359.
		Vector3 direct = new Vector3(m_transform.eulerAngles.x, m_transform.eulerAngles.y, Random.Range(0, 360));
        GameObject bullet = ResoucesLoading.Instance.Instantiate(ResoucesLoading.PLAYER_BULLET, m_Tarpos, Quaternion.Euler(direct));
        vp_TargetEvent<object, int>.Send(bullet, EventName.CREATE_BULLET, m_PlayerData, 0);
        // Buff ID 11003 deals area damage instead of rolling for a buff.
        if (m_PlayerData.WeaponData.m_Buff_ID == 11003)
        {
            DoDamage();
        }
        else
        {
            float probability = BuffConfig.Instance().getFloatById(m_PlayerData.WeaponData.m_Buff_ID.ToString(), "probability");
            int randomHit = Random.Range(0, 100);
            // randomHit runs from 0 to 99; with probability 0.3 the values 0 to 30 pass, 31 of
            // 100, and even probability 0 lets a roll of 0 through.
            if (randomHit <= probability * 100)
            {
                CreateBuff(other.collider.transform);
            }
        }
        ResoucesLoading.Instance.Remove(m_transform);
    }

    /// <summary>
    /// 武器命中buff
    /// </summary>
    /// <param name="_target"></param>
    private void CreateBuff(Transform _target)
    {
        // The hit collider is mapped to its damage root; anything without EnemyModel gets no buff.
        GameObject go = ColliderCache.Instance.GetRootDamages(_target.gameObject);
        if (go != null)
        {
            EnemyModel em = go.GetComponent<EnemyModel>();
            if (em != null)
            {
                //给武器有buff的增加DebufDamage脚本
                if (go.GetComponent<DebufDamage>() == null)
                {
                    // DebufDamage is added only once per enemy, and later hits reuse it.
                    DebufDamage deb = go.AddComponent<DebufDamage>();
                    if (deb == null) { UnityEngine.Debug.Log("get DebufDamage failed !"); }
                }
                //敌人血量大于0时，buff才起作用
                if (em.Enemy_CurrentHp > 0)
                {
                    // The buff damage is read from the buff_damage column as an integer, and
                    // DEBUFF_CREATE carries it with the buff ID.
                    DamageInfo deds = new DamageInfo(this.transform, DamageInfo.DamageType.BuffDamage, _target, BuffConfig.Instance().getIntById(m_PlayerData.WeaponData.m_Buff_ID.ToString(), "buff_damage"));
                    vp_TargetEvent<DamageInfo, object>.Send(go, EventName.DEBUFF_CREATE, deds, this.m_PlayerData.WeaponData.m_Buff_ID);
                }
            }
        }
    }

    /// <summary>
    /// 造成伤害
    /// </summary>
    private void DoDamage()
    {
        // Damage and radius are read from the buff table as floats, and the area is centred on the
        // bullet.
        float damage = BuffConfig.Instance().getFloatById(m_PlayerData.WeaponData.m_Buff_ID.ToString(), "buff_damage");;
        //检测范围
        float CheckRange = BuffConfig.Instance().getFloatById(m_PlayerData.WeaponData.m_Buff_ID.ToString(), "Buff_Radius"); ;
        //检测层，敌人层
        int layerMask = 1 << Layers.Enemy;
        //造成伤害的类型
        DamageInfo.DamageType dType = DamageInfo.DamageType.BuffDamage;
        DamageInfo dInfo = new DamageInfo(transform, dType, transform, damage);
        // Every enemy-layer target within Buff_Radius is hit through BattleUtil.AttackMulti, with
        // null as its last argument.
        BattleUtil.AttackMulti(dInfo, CheckRange, layerMask, null);//调用项目中真实的伤害函数
    }
}
