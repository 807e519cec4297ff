/*
 * Drives a rocket launcher held in a right hand and the rocket it fires. RPGGun.initRPG parents
 * the launcher to the hand, prepares a hidden muzzle effect and spawns a rocket chosen by damage
 * type. It then sends CREATE_RPG so the rocket's SetData stores its damage data and start
 * position. FireRPG shows the effect, sends RPG_FIRE so the rocket's Fire aims it and starts
 * flight, and schedules the effect's removal. RPGProjectile.Update moves the rocket and explodes
 * it on range, a nearby hit or arrival, returning it to ResoucesLoading. Setup and firing reach
 * the rocket through vp_TargetEvent messages, so the rocket's Awake must register its handlers
 * before the launcher sends to them.
 */
using UnityEngine;

public class RPGGun : MonoBehaviour
{
	private GameObject m_rightHand;
	public bool m_IsFire;
    private GameObject m_fireEf;

    private GameObject m_rpgProjectile;
    /// <summary>
    /// Set by FireRPG and cleared by initRPG and RPGDestoryByCustom; while false,
    /// RPGDestoryByCustom treats the rocket as still held and removes it.
    /// </summary>
    public bool m_IsRPGFireOut;

    private ItemUseData m_itemData;

    private DamageInfo.DamageType m_damageType;

    private object m_attackSource;

    void Start()
    {
        // Start runs before the first frame, so if initRPG has already parented the launcher, this
        // zeroes it onto the hand and tilts it 90 degrees about x.
        transform.position = new Vector3(0f, 0f, 0f);
        transform.localPosition = new Vector3(0f, 0f, 0f);
        transform.localRotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
    }
	
	/// <summary>
	/// Must run before FireRPG, because it creates the rocket that FireRPG launches. A null hand
	/// only logs a warning; the rocket is still spawned, but no muzzle effect is created or hidden.
	/// </summary>
	public void initRPG(GameObject righthand, DamageInfo.DamageType dt, ItemUseData data, object attackSource)
	{
        m_attackSource = attackSource;
	    m_itemData = data;
	    m_IsRPGFireOut = false;
		if(righthand != null)
		{
			m_rightHand = righthand;
			transform.parent = m_rightHand.transform;
            transform.localScale = Vector3.one*0.8f;
		    // The muzzle effect is reused across inits; PlayFireEf(false) and RemoveProjectile
		    // null it, which makes the next init create a new one.
		    if (m_fireEf == null)
		    {
                m_fireEf = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ROCKET_FIREEF, transform.position, transform.rotation);
                m_fireEf.transform.SetParent(this.transform);
            }
            // Hidden until FireRPG turns it on.
            m_fireEf.gameObject.SetActive(false);
		}else
		{
			Debugger.LogWarning("_righthand is null");
		}

        string ws = null;

	    // Only the two explosion types pick a rocket prefab; any other type leaves ws null, so no
	    // rocket is spawned and FireRPG sends nothing.
	    switch (dt)
	    {
	        case DamageInfo.DamageType.EnemyExplosion:
                ws = ResoucesLoading.RPG_PRO_ENEMY;
                break;
	        case DamageInfo.DamageType.PlayerExplosion:
                ws = ResoucesLoading.RPG_PRO;
                break;
	    }

        if (ws != null)
        {
            m_rpgProjectile = ResoucesLoading.Instance.Instantiate(ws);
            // Activating it before the CREATE_RPG send below lets its Awake register the handlers
            // first, if it had not run yet.
            m_rpgProjectile.SetActive(true);
            m_rpgProjectile.transform.SetParent(this.transform);
            m_rpgProjectile.transform.position = gameObject.transform.position;
            m_rpgProjectile.transform.rotation = gameObject.transform.rotation;
            // The local offset overrides the world position set just above, so the rocket sits at
            // a fixed point relative to the launcher.
            m_rpgProjectile.transform.localPosition = new Vector3(-0.008f, 0.123f, -0.243f);
            // SetData on the rocket records its current position as the origin of its 150-unit
            // range check, so the rocket must be placed before this send.
            vp_TargetEvent<DamageInfo.DamageType, ItemUseData, object>.Send(m_rpgProjectile, EventName.CREATE_RPG, dt, m_itemData, m_attackSource);
            // The effect is moved onto the rocket so the flash starts where the rocket leaves.
            if (m_fireEf != null)
            {
                m_fireEf.transform.position = m_rpgProjectile.transform.position;
                m_fireEf.transform.rotation = m_rpgProjectile.transform.rotation;
            }
        }
    }

    public void ResetRPGGunPos()
    {
        this.transform.localPosition = Vector3.zero;
        m_fireEf.transform.localPosition = Vector3.zero;
    }

    public void ResetProjectPos()
    {
        m_rpgProjectile.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 设置速度
    /// </summary>
    /// <param name="speed"></param>
    public void SetflySpeed(float speed)
    {
        // Nothing changes unless a rocket carrying RPGProjectile exists. In PvP modes
        // RPGProjectile.Fire resets the speed to 10, so a value set here before firing is
        // replaced.
        if (m_rpgProjectile != null)
        {
            RPGProjectile data = m_rpgProjectile.GetComponent<RPGProjectile>();
            if (data != null)
            {
                data.Speed = speed;
            }

        }
    }

    private void PlayFireEf(object fire)
    {
        // The argument must hold a bool, since the cast unboxes it; true shows the muzzle effect,
        // false hides it and returns it to ResoucesLoading.
        bool isPlayFire = (bool)fire;
        if (m_fireEf != null)
        {
            m_fireEf.SetActive(isPlayFire);
            // Dropping the reference makes later calls do nothing and lets the next initRPG build
            // a fresh effect.
            if (!isPlayFire)
            {
                ResoucesLoading.Instance.Remove(m_fireEf.transform);
                m_fireEf = null;
            }
        }
    }
    /// <summary>
    /// 火箭炮开火
    /// </summary>
    /// <param name="target">目标点</param>
    public void FireRPG(Vector3 target)
    {
        // Vector3.zero means no target was given, so the aim falls back to the point returned by
        // GETSIGHTPOINT; a real target exactly at the world origin is replaced the same way.
        if (target.Equals(Vector3.zero))
        {
            target = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        }
		if(m_rpgProjectile)
		{
            PlayFireEf(true);
            vp_TargetEvent<Vector3>.Send(m_rpgProjectile, EventName.RPG_FIRE, target);
		}
        // Marked even when no rocket exists, so RPGDestoryByCustom will not try to remove one.
        m_IsRPGFireOut = true;
        // After 0.2 seconds the muzzle effect is hidden and returned to ResoucesLoading.
        TimerUtil.In(0.2f, SetActiveFale); 
    }

    public void SetActiveFale()
    {
        PlayFireEf(false);
    }

    public void RPGDestoryByCustom()
    {
        // GRENADERBOOM is sent whether or not the rocket was fired.
        vp_GlobalEvent.Send(EventName.GRENADERBOOM);
        // A rocket still held by the launcher is removed with it; one already fired is left to
        // finish its own flight.
        if (!m_IsRPGFireOut)
        {
            RemoveProjectile();
        }
        SetActiveFale();
        // The launcher is only deactivated, and the flag is cleared so the next use starts from
        // the held state.
        this.gameObject.SetActive(false);
        m_IsRPGFireOut = false;
    }

    /// <summary>
    /// Each reference is returned to ResoucesLoading and nulled, so a second call removes nothing.
    /// FireRPG keeps the rocket reference, so a rocket in flight is removed here too.
    /// </summary>
    public void RemoveProjectile()
    {
        if (m_fireEf != null)
        {
            ResoucesLoading.Instance.Remove(m_fireEf.transform);
            m_fireEf = null;
        }
        if (m_rpgProjectile != null)
        {
            ResoucesLoading.Instance.Remove(m_rpgProjectile.transform);
            m_rpgProjectile = null;
        }

    }

    /// <summary>
    /// Destroying the launcher also removes its effect and any referenced rocket.
    /// </summary>
    void OnDestroy()
    {
        RemoveProjectile();
    }
}


/// <summary>
/// Rocket body: idle until Fire, then flies along its forward axis each frame until DoExplosion
/// returns it to ResoucesLoading.
/// </summary>
public class RPGProjectile : MonoBehaviour
{
    private DamageInfo.DamageType m_damageType;
    private Transform m_transform;
    private bool m_IsFire;
    /// <summary>
    /// Maximum flight distance from m_pos; at the default speed of 10 that is about 15 seconds of
    /// flight.
    /// </summary>
    private float m_CheckDistence = 150f;
    
    private Vector3 m_pos = new Vector3();
    /// <summary>
    /// Position sent with the camera shake; Update keeps it at the rocket's current position, and
    /// StopMove overwrites it.
    /// </summary>
    private Vector3 m_explosionPos = new Vector3();
    [SerializeField]
    private float m_speed = 10;

    private RPGTail m_RPGTail;
    private Vector3 m_target;
    private ItemUseData m_itemData;
    /// <summary>
    /// Created by Fire only while a SimpleDamage component remains; it gets position updates in
    /// flight and a destroy message when the rocket is removed.
    /// </summary>
    private Transform m_airborneIcon;

    private object m_attackSource;

    public float Speed
    {
        get { return m_speed; }
        set
        {
            this.m_speed = value;
        }
    }


	void Awake()
	{
        RegisterTargetMessage();
	}

    void OnDestroy()
    {
        UnregisterMessage();
        DestoryRPG();
    }

    private void RegisterTargetMessage()
    {
        // Cached first because every other handler uses m_transform.
        m_transform = transform;
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData, object>.Register(this.gameObject, EventName.CREATE_RPG,
            new System.Action<DamageInfo.DamageType, ItemUseData, object>(SetData));
        vp_TargetEvent<Vector3>.Register(this.gameObject, EventName.RPG_FIRE, new System.Action<Vector3>(Fire));//真正发射
        // The tail is looked up including inactive children and stays hidden until Fire.
        m_RPGTail = m_transform.GetComponentsInChildren<RPGTail>(true)[0];
        if (m_RPGTail)
        {
            m_RPGTail.SetActivity(false);
        }
        vp_TargetEvent.Register(this.gameObject, EventName.STOPMOVE, new System.Action(StopMove));
        // Registered on the transform rather than the GameObject, matching the Unregister call.
        vp_TargetEventReturn<Transform>.Register(transform, EventName.GET_AIR_BORNE, new System.Func<Transform>(GetAirBorne));
    }

    private void UnregisterMessage()
    {

        vp_TargetEvent<DamageInfo.DamageType, ItemUseData, object>.Unregister(this.gameObject, EventName.CREATE_RPG, new System.Action<DamageInfo.DamageType, ItemUseData, object>(SetData));
        vp_TargetEvent<Vector3>.Unregister(this.gameObject, EventName.RPG_FIRE, new System.Action<Vector3>(Fire));
        vp_TargetEvent.Unregister(this.gameObject, EventName.STOPMOVE, new System.Action(StopMove));
        vp_TargetEventReturn<Transform>.Unregister(transform, EventName.GET_AIR_BORNE, new System.Func<Transform>(GetAirBorne));

    }

    private void StopMove()
    {
        // The shake is sent at (1000, 1000, 1000) instead of the rocket's position, and then the
        // rocket is removed.
        m_explosionPos = Vector3.one*1000f;
        m_IsFire = false;
        DoExplosion();
    }

    void Start()
	{
	}

    /// <summary>
    /// 火箭炮生成时构造数据
    /// </summary>
    /// <param name="damageType"></param>
    /// <param name="data"></param>
    /// <param name="attackSource"></param>
    private void SetData(DamageInfo.DamageType damageType,ItemUseData data, object attackSource)
    {
        m_damageType = damageType;
        m_IsFire = false;
		m_itemData = data;
        // Taken while the rocket is still parented to the launcher; Fire does not reset it, so
        // range is measured from this point.
        m_pos = m_transform.position;
        m_attackSource = attackSource;

        if (m_RPGTail)
        {
            m_RPGTail.SetActivity(false);
        }

        //PVP 去除真实伤害
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP|| GameModeManager.Instance.IsAdPvpMode())
        {
            // DestroyImmediate removes SimpleDamage at once, which also means Fire creates no
            // airborne marker in these modes.
            DestroyImmediate(gameObject.GetComponent<SimpleDamage>());
        }

        
    }

    void Update()
    {
        if (m_IsFire)
        {
            // Moves speed times frame time along forward; at speed 10 and 60 frames per second
            // that is about 0.17 units a frame.
            m_transform.position += m_transform.forward * Time.deltaTime * m_speed;
            m_explosionPos = m_transform.position;
            float dis = Vector3.Distance(m_transform.position, m_pos);
            // Checks run in order: range first, then a hit within 2 units, then arrival within 2
            // units of the target.
            if (dis > m_CheckDistence)
            {
                DoExplosion();
                return;
            }
            Vector3 hitPoint = GetTargetByRay();
            float tempdis;
            // Zero from GetTargetByRay means nothing was hit; a hit up to 5 units ahead only
            // explodes once it is under 2 units away.
            if (hitPoint != Vector3.zero)
            {
                tempdis = Vector3.Distance(m_transform.position, hitPoint);
                if (tempdis < 2f)
                {
                    m_IsFire = false;
                    DoExplosion();
                    return;
                }
            }
            float dis2 = Vector3.Distance(m_transform.position, m_target);
            if (dis2 < 2f)
            {
                DoExplosion();
            }
            else if (m_airborneIcon)
            {
                // Until arrival, the marker follows the rocket's position each frame.
                vp_TargetEvent<Vector3>.Send(m_airborneIcon, EventName.AIR_BORNE, m_transform.position);
            }
        }
    }

    /// <summary>
    /// Returns the first hit point ahead, or Vector3.zero. Enemy rockets cast a 5-unit ray against
    /// EnemyBlockers; other rockets first sweep a 1.2-radius sphere 0.1 units against the enemy
    /// layer and fall back to a 5-unit ray against PlayerBlockers.
    /// </summary>
    Vector3 GetTargetByRay()
    {
        RaycastHit hit;
        Ray ray = new Ray(m_transform.position, m_transform.forward);
        Vector3 rayTarget = Vector3.zero;
        bool flag = false;
        int layerMask;
        if (m_damageType == DamageInfo.DamageType.EnemyExplosion)
        {
            layerMask = Layers.Mask.EnemyBlockers;
            flag = Physics.Raycast(ray, out hit, 5f, layerMask);
        }
        else
        {
            layerMask = 1 << Layers.Enemy;
            float sphereRadius = 1.2F;
            flag = Physics.SphereCast(ray,sphereRadius, out hit, 0.1f, layerMask);
            if (!flag)//玩家火箭炮攻击敌人或者障碍物 进行射线检测
            {
                layerMask = Layers.Mask.PlayerBlockers;
                flag = Physics.Raycast(ray, out hit, 5f, layerMask);
            }
        }

        if (flag)
        {
            rayTarget = hit.point;
        }
        return rayTarget;
    }

    public void Fire(Vector3 _target)
    {
        ResoucesLoading.Instance.RestParent(this.transform);

        if (IsPvp())
        {
            InitPvpConfig();
        }

        // Kept for the arrival check in Update.
        m_target = _target;
		m_IsFire = true;
        // Faces the target, then steps 0.5 units forward so flight starts just ahead of where it
        // was held.
        Vector3 forward = (_target - m_transform.position).normalized;
        m_transform.forward = forward;
		m_transform.position += m_transform.forward*0.5f;
        m_RPGTail.SetActivity(true);
        // The launch sound plays only while the game is not over and effects are enabled.
        if (!PlayerDataManager.GetInstance().m_IsGameOver && !AudioMusicManager.IsEffectClose)
        {
            AudioMusicManager.Play3DEffectByID("fight_grenade_countdown", audio, false);
        }

        if (gameObject.GetComponent<SimpleDamage>())
        {
            m_airborneIcon  = ResoucesLoading.Instance.CreateAirBorneAttck();
            m_airborneIcon.GetComponent<AirborneAttack>().Init();
        }

        // Every enemy model that owns a cover within 2.5 units of the target is told through its
        // AIWarningHandler that the cover is in danger.
        var covers =  CoversManager.Instance.GetNearbyCover(_target,2.5f);
        for (int i = 0; i < covers.Count; i++)
        {
            var models = EnemyBornManager.Instance.GetModels(covers[i].GetOwners());
            for (int j = 0; j < models.Count; j++)
            {
                var warningHandler = models[j].gameObject.GetComponent<AIWarningHandler>();
                warningHandler.HandleCoverInDanger();
            }
        }
    }

    private void DoExplosion()
    {
        // The stored damage type, item data and source are sent to this GameObject as
        // PVP_EXPLOSION_CREATE before it is removed.
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData, object>.Send(gameObject, EventName.PVP_EXPLOSION_CREATE, m_damageType, m_itemData, m_attackSource);
        // The shake is sent with 1 and the last flight position, followed by a global
        // GRENADERBOOM.
        vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 1, m_explosionPos);
        vp_GlobalEvent.Send(EventName.GRENADERBOOM);
        DestoryRPG();
    }

    public void DestoryRPG()
    {
        // Clearing the flag first stops Update from moving a rocket that ResoucesLoading keeps.
        // This also runs from OnDestroy.
        m_IsFire = false;
		ResoucesLoading.Instance.Remove(this.transform);
        if (m_airborneIcon)
        {
            vp_TargetEvent.Send(m_airborneIcon, EventName.DESTROY_AIR_BORNE);
        }
    }

    Transform GetAirBorne()
    {
        return m_airborneIcon;
    }

    private void InitPvpConfig()
    {
        // In PvP modes the speed is fixed at 10, overriding any SetflySpeed value.
        m_speed = 10;
    }

    private bool IsPvp()
    {
        return GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP || GameModeManager.Instance.IsAdPvpMode();
    }
}
