/*
 * Runs the player's combat avatar. On Awake it loads battle data, finds the scene objects it
 * needs, equips the starting weapon and subscribes to many vp_GlobalEvent channels. It answers
 * those events by sending action events, swapping weapon models and moving between cover points.
 * While the game is not over, Update moves the role toward the current cover target, sets its
 * rotation from PlayerData angles and ticks five time recorders; FixedUpdate smooths turning
 * toward a look point. Grenade and RPG use happen in stages: an aim call prepares the projectile
 * and hides the gun, a fire call launches it, and the hero's current weapon is equipped again
 * afterwards. Handlers registered in Init are removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class RoleController : MonoBehaviour
{
    /// <summary>
    /// Grenade instance created by each successful InitGrenades call. ThrowGrenades and
    /// DestoryGrenades act on whatever instance this holds, and each new aim overwrites it.
    /// </summary>
    private GameObject GrenadesPrefab = null;
    /// <summary>
    /// RPG instance. It is loaded from Resources only on the first InitRPG; later aims reactivate
    /// and reinitialize the same object.
    /// </summary>
    private GameObject RPGPrefab = null;

    AddBulletButtonPress bullet;

    /// <summary>
    /// Local Euler angles captured in Start. UpdatePlayer adds aim offsets on top of them, and
    /// GameSucessHandle restores them.
    /// </summary>
    private Vector3 m_limitOrgAngles;
    /// <summary>
    /// Sight point stored by GrenadeFire(Vector3) and handed to the grenade when ThrowGrenades
    /// runs.
    /// </summary>
    private Vector3 m_GrenadeFireTarget = Vector3.zero;
    /// <summary>
    /// Height offset (0, 3, 0), set in Init and passed with the target to Grenades.ThrowGrenades.
    /// </summary>
    private Vector3 m_GrenadeHight = Vector3.zero;
    /// <summary>
    /// Extra rotation that UpdatePlayer adds in first-person view, but only while RunDir is 1.
    /// </summary>
    private Vector3 m_RightAngles;
    
    /// <summary>
    /// Battle stats and weapon data. Init takes it from this GameObject when it is not assigned,
    /// and many methods read it, so it must exist before any registered handler fires.
    /// </summary>
    public PlayerData m_PlayerData = null;

    /// <summary>
    /// Source of the cover point chain. After each getNextItem call, this class copies the
    /// manager's curIndex and RunDir back into its own fields; the RunDir setter also writes the
    /// direction into it.
    /// </summary>
    public CoversManager m_coversManager = null;
    public CannonsManager m_cannonManager = null;

    /// <summary>
    /// Hand objects found among the children in Init. EventGethand picks one by the sign of the
    /// animator's Dir value, and gun models are always parented to the right hand.
    /// </summary>
    private GameObject m_rightHand = null;
    private GameObject m_leftHand = null;
    /// <summary>
    /// Gun model currently shown. ChangeWeaponByID and SwapWeapon destroy it and load a
    /// replacement, while the grenade and RPG paths only hide it so it can be shown again.
    /// </summary>
    private GameObject m_playerGun = null;
    private ActionManager m_ActionManager = null;

    /// <summary>
    /// Last type received with a RELOADCLIP event.
    /// </summary>
    public int m_ReloadType;
    
    /// <summary>
    /// Set to -1 or 1 by the left and right move handlers; both run-to-cover entry points set it
    /// back to -1.
    /// </summary>
    public int m_DirMove = -1;
    /// <summary>
    /// False while a left or right move is under way. While it is false, EventLeftMove and
    /// EventRightMove ignore input. EventReachTarget finishes a move when this is false or when the
    /// animator State integer is 11 or 12.
    /// </summary>
    public bool m_IsReachEnd = true;
    public bool m_IsReload_Done = true;
    /// <summary>
    /// Navigation agent borrowed from the Player root in Start and disabled in DeadHandle.
    /// </summary>
    protected NavMeshAgent agent;
    /// <summary>
    /// Yaw offset that FixedUpdate adds to the look rotation; both run-to-cover entry points reset
    /// it to 0.
    /// </summary>
    private float m_RunAngleOffset = 0;


    private PlayerRootController _rootController;
    public CurWeapon m_curweapon;
    /// <summary>
    /// Reused buffer for the Resources path "items/" plus the model name. Each load appends to it,
    /// loads, then clears it, so the next append starts empty.
    /// </summary>
    private StringBuilder m_weaponPath;
    /// <summary>
    /// Set by GameSucessHandle. Once it is true, Update no longer moves the role, overrides
    /// rotation or ticks the recorders.
    /// </summary>
    public bool m_IsGameOver;
    /// <summary>
    /// False from InitGrenades until the grenade is thrown or discarded. AniGrenadeFire checks it,
    /// so one aim produces at most one throw.
    /// </summary>
    public bool m_IsThrowDone;
    /// <summary>
    /// True until the first arrival at a cover. While it is true, FixedUpdate keeps turning on
    /// every fixed step instead of stopping after one step.
    /// </summary>
    protected bool m_IsFirstTarget = true;
    protected AudioSource m_Audio = null;
    /// <summary>
    /// Set when RoleRunToTarget starts choosing a cover and cleared in RunStateRecover. Other code
    /// can read it through the RUNSTATE query.
    /// </summary>
    public bool m_IsChangeCover = false;
    private int runDir = 1;
    /// <summary>
    /// Direction along the cover chain, -1 or 1. The setter also pushes the value into
    /// CoversManager and broadcasts ROLEACTIONDIR. Writes straight to runDir skip both, as in
    /// GrenadeAim and GrenadeFire.
    /// </summary>
    public int RunDir
    {
        get
        {
            return runDir;
        }
        set
        {
            runDir = value;
            m_coversManager.RunDir = runDir;
            vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, runDir, m_RoleID);
        }
    }

    /// <summary>
    /// True while moving toward m_PlayerData.m_TargetPos. During that time UpdatePlayer leaves
    /// rotation alone and RoleRunToTarget will not pick a new target.
    /// </summary>
    public bool IsRunToTarget = false;
    protected Animator m_animator;

    /// <summary>
    /// Init sets this and m_PlayerControllerID both to 11, so CheckIsPlayRole returns true for this
    /// controller.
    /// </summary>
    public int m_RoleID;             //真实的人物ID
    public int m_PlayerControllerID;   //角色管理器中对应游戏中的人物

    /// <summary>
    /// Overwritten from CoversManager.curIndex after each getNextItem. UpdateRunToTarget keeps
    /// chaining covers only while it lies in [0, GetPosListCount()).
    /// </summary>
    public int curIndex; //当前掩体点index
    /// <summary>
    /// Slot stored by each SWAPWEAPON event and used by the parameterless SwapWeapon.
    /// </summary>
    private int m_SwapPos = 0;    //切换UI武器位置
    /// <summary>
    /// Reset to the weapon's reload speed on a swap or in ReloadTimeReset. Each Reload call
    /// subtracts 3 and returns what is left; for example, 10 becomes 7, then 4, 1 and -2.
    /// </summary>
    public float m_ReloadCount = 0;
    public bool m_IsCanFire;
    /// <summary>
    /// Set to 2 in asynchronous PVP and 5 in every other mode. EventDieEnd offers a rebirth while
    /// it is above 0 and decrements it each time.
    /// </summary>
    public int m_DeadNum;      //复活次数
    /// <summary>
    /// Cover entry returned by getNextItem. Its stand point, stop flag and angles are copied into
    /// PlayerData.
    /// </summary>
    private CoversManager.CoverPointEntry m_Nextitem;
    /// <summary>
    /// Scratch entry that UpdateRunToTarget refills from PlayerData every frame. Only its position
    /// and ShouldStop are read.
    /// </summary>
    private CoversManager.CoverPointEntry m_Curitem;
    /// <summary>
    /// Ground-plane (x, z) pair that UpdateRunToTarget fills from the cover target; the next field
    /// gets the animator's position. AniEventRPGFireEnd reuses the last values written.
    /// </summary>
    private Vector2 m_CurPosition;
    private Vector2 m_TargetPosition;
    private Vector3 m_relativePos = Vector3.zero;
    /// <summary>
    /// Look point set by TurnToTarget and used by FixedUpdate while m_IsSmoothRotate is true.
    /// </summary>
    private Vector3 m_RotatetargettPosition = Vector3.zero;
    public FPSCameraController CameraController;
    private bool m_IsSmoothRotate;
    private Quaternion m_targetRotation;
    /// <summary>
    /// Set to 1 by a victory event; GameSucessHandle and Resurgence clear it. When it is 1,
    /// Resurgence plays the victory action instead of standing the role up.
    /// </summary>
    private int m_SucessState;

    /// <summary>
    /// Kind of weapon in hand. ChangeWeaponByID sets it from the weapon id and from the weapon type
    /// of non-special ids.
    /// </summary>
    public enum CurWeapon
    {
        E_Gun,
        E_Sniper,
        E_Grenade,
        E_RPG
    }

    /// <summary>
    /// Setup runs in Awake so handlers are registered and PlayerData is filled before any Start
    /// method in the scene runs.
    /// </summary>
    void Awake()
    {
        Init();
    }
    /// <summary>
    /// Order matters here. CameraController, the hands, PlayerData and m_weaponPath must all be set
    /// before the first ChangeWeaponByID, because it uses every one of them. GameObjects named
    /// "Main Camera" and "Player" must exist, or GetComponent is called on null and throws.
    /// </summary>
    void Init()
    {
        PlayerDataManager.GetInstance().GameBegin();
        m_RoleID = 11;
        m_PlayerControllerID = 11;
        CameraController = GameObject.Find("Main Camera").GetComponent<FPSCameraController>();

        _rootController = GameObject.Find("Player").GetComponent<PlayerRootController>();
        m_animator = this.GetComponent<Animator>();
        m_coversManager = this.GetComponent<CoversManager>();
        m_cannonManager = this.GetComponent<CannonsManager>();
        m_GrenadeHight = new Vector3(0, 3, 0);
        if (SaveManager.Instance.LoadRole() == 1)
        {
            m_RightAngles = new Vector3(-6, -10, 0);
        }
        else
        {
            m_RightAngles = new Vector3(-6, -10, 0);
        }
        m_weaponPath = new StringBuilder();

        if (m_PlayerData == null)
        {
            m_PlayerData = transform.GetComponent<PlayerData>();
        }

        m_curweapon = CurWeapon.E_Gun;    //默认枪设置
        //初始化战斗中玩家信息
        m_PlayerData.initAll(PlayerDataManager.GetInstance().P_playerData, PlayerDataManager.GetInstance().P_weaponData, PlayerDataManager.GetInstance().P_itemData);
        m_IsGameOver = false;

        m_Audio = GetComponent<AudioSource>();
        m_rightHand = gameObject.transform.GetComponentInChildren<RightHand>().gameObject;
        m_leftHand = gameObject.transform.GetComponentInChildren<LeftHand>().gameObject;
        m_playerGun = gameObject.transform.GetComponentInChildren<PlayerGun>().gameObject;


        int weaponID;
        int star;

        // Sniper mode equips slot 1 when it holds a weapon id. Otherwise it writes a fixed id at 3
        // stars into slot 0 and equips that.
        if (GameModeManager.Instance.IsSniperMode())
        {
             //  设置狙击武器id
            if ((int)m_PlayerData.P_weapondata[1].m_weaponID > 0)
            {
                //设置当前的武器id
                weaponID = (int)m_PlayerData.P_weapondata[1].m_weaponID;
                WeaponDataManager.ST_SAVEPARTS tmpWpn;
                tmpWpn = WeaponDataManager.instance.GetParts(weaponID);
                // A stored gun level of 0 is treated as level 1.
                int weaponlevel = (int)tmpWpn.m_gunLevel == 0 ? 1 : (int)WeaponDataManager.instance.GetParts(weaponID).m_gunLevel;

                // Builds a composite id from weapon and level; for example, weapon 7 at level 2
                // gives 7 * 1000 + 2 = 7002.
                int curwuaponLevel = weaponID * 1000 + weaponlevel;  //武器的level
                ChangeWeaponByID(curwuaponLevel, (int)m_PlayerData.P_weapondata[1].m_weaponStar);
            }
            else
            {
                weaponID = 1201001;
                m_PlayerData.P_weapondata[0].m_weaponID = weaponID;
                m_PlayerData.P_weapondata[0].m_weaponStar = 3;
                ChangeWeaponByID(weaponID, (int)m_PlayerData.P_weapondata[0].m_weaponStar);
            }
        }
        else
        {
            // Other modes equip the hero's current weapon id and star.
            ChangeWeaponByCurID();
        }
        RegisterAll1();

        for (int i = 1; i <= 3; i++)
        {
            GameStatistics.setOnlyUseWeapon(i, true);
        }

        // Puts the global game state into E_GamePlay.
        ReBornToNormal();

        PopUiManager.GetInstance().m_exeLv = (int)m_PlayerData.P_playerdata.m_level;
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            m_DeadNum = 2;
        }
        else
            m_DeadNum = 5;


        // In PVP, writes the slot 0 weapon id as a string into the player's own team entry.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP )
        {
            PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0].m_weaponID = m_PlayerData.P_weapondata[0].m_weaponID.ToString();
        }
    }

    /// <summary>
    /// Runs after every Awake and before the first Update, so the angles captured here have no
    /// UpdatePlayer offset in them yet. It then fetches the ActionManager and borrows the Player
    /// root's navigation agent.
    /// </summary>
    void Start()
    {
        m_limitOrgAngles = this.transform.localEulerAngles;

        m_ActionManager = this.GetComponent<ActionManager>();

        PlayerRootController _player = GameObject.Find("Player").GetComponent<PlayerRootController>();

        agent = _player.agent;

        InitSkillData();
    }

    private void InitSkillData()
    {
        InitActionClip();
    }

    private void InitActionClip()
    {
    }

    /// <summary>
    /// NEWLEVEL handler. It cancels any pending RemoveShock timer and removes the shake at once,
    /// forces a crouch, then loads the scene covers. The covers must be added before
    /// RunToCenterCover counts them.
    /// </summary>
    private void SetCovers()
    {
        TimerUtil.CancelAll("RemoveShock");
        RemoveShock();
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_ForceCrouch, m_RoleID);
        m_coversManager.AddSceneCovers();
        RunToCenterCover();
    }

    void Update()
    {
        if (!m_IsGameOver)
        {
            // Movement runs before UpdatePlayer, so a run that just ended lets the rotation
            // override apply in the same frame.
            UpdateRunToTarget();
            UpdatePlayer();
            UpdateTimeRecorders(Time.deltaTime);
        }
    }

    /// <summary>
    /// Rotation is left alone while running, so FixedUpdate's smooth turn is not overwritten.
    /// First-person view adds the current aim angles to the base angles, plus m_RightAngles only
    /// when RunDir is 1. Third-person view uses the cover's target angles with the yaw turned 180
    /// degrees; for example, a yaw of 30 becomes 210.
    /// </summary>
    void UpdatePlayer()
    {
        if (IsRunToTarget)
            return;
        if (m_PlayerData.m_IsFirst)
        {
            if (RunDir == 1)
            {
                transform.localEulerAngles = m_limitOrgAngles + m_PlayerData.m_cureentOrAngles + m_RightAngles;
            }
            else
            {
                transform.localEulerAngles = m_limitOrgAngles + m_PlayerData.m_cureentOrAngles;
            }
        }
        else
        {
            transform.eulerAngles = new Vector3(m_PlayerData.m_TarAngle.x, m_PlayerData.m_TarAngle.y + 180, m_PlayerData.m_TarAngle.z);
        }
    }

    /// <summary>
    /// REACHTARGET handler. Resurgence sends this event itself, so this also runs inside a revive.
    /// </summary>
    void EventReachTarget()
    {
        if (!m_IsReachEnd || m_animator.GetInteger("State") == 11 || m_animator.GetInteger("State") == 12)
        {
            IsRunToTarget = false;
            reachTarget();
        }

    }


    /// <summary>
    /// 到达目标点
    /// </summary>
    public void reachTarget()
    {
        // The move counts as finished at once, but RunStateRecover is delayed by 0.5 s.
        m_IsReachEnd = true;

        TimerUtil.In(0.5f, new TimerUtil.Callback(RunStateRecover));
    }

    void delayReach()
    {
        vp_GlobalEvent<int>.Send("GUIDE_START", 4);
    }

    private void LevelStartReach()
    {
        // Adventure mode only. It tells the guide system the level has started and, unless the
        // level mode is 6, sends MODE_DESCRIBE one second later.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "LevelStart", string.Empty);
            if (AdventureUIManager.GetLevelModeById(GlobalLevelData.Instance.levelNum) != 6)
                TimerUtil.In(1, () => { vp_GlobalEvent.Send(EventName.MODE_DESCRIBE); });
        }
    }
    void RunStateRecover()
    {
        // Runs 0.5 s after arrival. The first arrival also sends ROTATETOCENTER with tag 2 and
        // broadcasts PLAYER_FIRST_ARRIVED. EventRotateToCenter reacts only to tag 1, so this tag
        // does not restart TurnToTarget.
        m_IsChangeCover = false;
        if (m_IsFirstTarget)
        {
            //第一次到达颗弹点后开始向着中心点转动
            vp_GlobalEvent<int>.Send(EventName.ROTATETOCENTER, 2);
            m_IsFirstTarget = false;
            vp_GlobalEvent.Send(EventName.PLAYER_FIRST_ARRIVED);
        }
        AudioMusicManager.StopEffectByID("player_footstep1");

        LevelStartReach();

        // Sends GUIDE_START with step 2 when the current guide entry's conditions_start value is
        // 2.
        if (guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "conditions_start") == 2)
        {
            vp_GlobalEvent<int>.Send("GUIDE_START", 2);
        }

        vp_GlobalEvent.Send(EventName.PLAYARRIVE);
    }

    /// <summary>
    /// The RPG object is loaded at the right hand only once. Each aim reactivates it and calls
    /// initRPG again with the right hand, the player explosion damage type and ItemData2.
    /// </summary>
    void InitRPG()
    {
        if (RPGPrefab == null)
        {
            RPGPrefab = Instantiate(Resources.Load("items/RPG_Gun"), m_rightHand.transform.position, m_rightHand.transform.rotation) as GameObject;
        }
        RPGPrefab.SetActive(true);
        RPGGun rpgcom = RPGPrefab.transform.GetComponent<RPGGun>();
        if (rpgcom != null)
        {
            rpgcom.initRPG(m_rightHand, DamageInfo.DamageType.PlayerExplosion, m_PlayerData.ItemData2, m_PlayerData);
        }
        else
        {
            Debugger.LogWarning("get RPG Component failed!!");
        }
    }

    void FireRPG()
    {
        // Looks the component up among children as well, while InitRPG checks only the root. It
        // fires with Vector3.zero as the argument.
        if (RPGPrefab != null)
        {
            RPGGun rpgcom = RPGPrefab.transform.GetComponentInChildren<RPGGun>();
            if (rpgcom != null)
            {
                rpgcom.FireRPG(Vector3.zero);
                TimerUtil.In(0.2f, ChangeWeaponByCurID);   //0.2s生成新的枪(修改bug: 发射时消失的问题)
            }
            else
            {
                Debugger.LogWarning("get RPG Component failed!!");
            }
        }
    }


    /// <summary>
    /// Asks the RPG component to remove itself; nothing happens when no RPG has been created.
    /// </summary>
    public void DestoryRPG()
    {
        if (RPGPrefab != null)
        {
            RPGGun rpgcom = RPGPrefab.transform.GetComponentInChildren<RPGGun>();
            if (rpgcom != null)
            {
                rpgcom.RPGDestoryByCustom();
            }
        }
    }


    /// <summary>
    /// Returns false when the loader or the instance is missing, which sends GrenadeAim down its
    /// give-up path. On success it clears m_IsThrowDone and returns initGrenades' result.
    /// EventGethand, which supplies the hand, also overwrites RunDir from the animator.
    /// </summary>
    bool InitGrenades()
    {
        if (null == ResoucesLoading.Instance)
        {
            Debugger.LogWarning("ResoucesLoading.Instance is null !");
            return false;
        }
        GrenadesPrefab = ResoucesLoading.Instance.Instantiate(ResoucesLoading.PLAYERGRENADE, Vector3.zero, Quaternion.identity);
        if (null == GrenadesPrefab)
        {
            Debugger.LogWarning("GrenadesPrefab init failed !");
            return false;
        }
        Grenades rpgcom = GrenadesPrefab.transform.GetComponent<Grenades>();


        m_IsThrowDone = false;
        bool ret = rpgcom.initGrenades(EventGethand(), DamageInfo.DamageType.PlayerExplosion, m_PlayerData.ItemData1, m_PlayerData);
        return ret;
    }

    /// <summary>
    /// Sets m_curweapon back to E_Gun before the throw. It equips the current gun again whether or
    /// not a grenade instance exists.
    /// </summary>
    public void ThrowGrenades()
    {
        if (GrenadesPrefab != null)
        {
            m_curweapon = CurWeapon.E_Gun;     //扔了手榴弹开枪
            Grenades rpgcom = GrenadesPrefab.transform.GetComponent<Grenades>();
            rpgcom.ThrowGrenades(m_GrenadeFireTarget, m_GrenadeHight);
        }
        ChangeWeaponByCurID();
    }

    /// <summary>
    /// Sets m_IsThrowDone even when there is no instance, so a later AniGrenadeFire call does
    /// nothing.
    /// </summary>
    public void DestoryGrenades()
    {
        if (GrenadesPrefab != null)
        {
            Grenades rpgcom = GrenadesPrefab.transform.GetComponent<Grenades>();
            if (rpgcom != null)
            {
                rpgcom.OnDestroyByCustom();
            }
        }
        m_IsThrowDone = true;
    }


    /// <summary>
    /// Played role only. It plays the weapon's fire sound, pauses every effect when Time.timeScale
    /// is below 0.8 (for example 0.5), and still triggers the camera's fire.
    /// </summary>
    public void Shoot()
    {
        if (!CheckIsPlayRole())
        {
            return;
        }
        AudioMusicManager.Play3DEffectByID(m_PlayerData.WeaponData.sound_fire, audio, false);

        if (Time.timeScale < 0.8)
        {
            AudioMusicManager.PauseAllEffect();
        }
        CameraController.ShootFire();
    }

    /// <summary>
    /// Weapon type 2 is treated as a sniper here. In first person it opens the scope, hides the
    /// player and turns sniper aim on; in third person it closes the scope and shows the player
    /// without sending SNIPERAIM. This class also handles OPENSNIPEGLASS and SHOWPLAYER, so these
    /// sends hide or show the gun model and the body renderer.
    /// </summary>
    public void ShowSniperAimCross()
    {
        if (m_PlayerData!=null)
        {
            if (m_PlayerData.WeaponData.wpn_type == 2)
            {
                if (m_PlayerData.m_IsFirst)
                {
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, true);
                    vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, false);
                    vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, true);
                }
                else
                {
                    vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                    vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
                }
            }
            else
            {
                vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
                vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
                vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
            }
        }
       
    }

    /// <summary>
    /// Played role only. With _type 0, the camera moves to first person only if it is not there
    /// already. A nonzero type is always passed to the camera and turns sniper aim off; when the
    /// camera is already first person, it also shows the player first.
    /// </summary>
    public void CameraMoveFirst(int _type = 0)
    {
        if (!CheckIsPlayRole())
        {
            return;
        }
        if (!CameraController.IsFirst)
        {
            //镜头会在中途插值滑动的时候被剔除掉
            if (_type != 0)
            {
                CameraController.CameraMoveFirst(_type);
                vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
            }
            else
            {
                CameraController.CameraMoveFirst();
            }
        }
        else
        {
            if (_type != 0)
            {
                vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
                CameraController.CameraMoveFirst(_type);
                vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
            }
        }
    }

    /// <summary>
    /// Played role only. It shows the body, closes the scope and turns sniper aim off before moving
    /// the camera.
    /// </summary>
    public void CameraMoveThird()
    {
        if (!CheckIsPlayRole())
        {
            return;
        }
        vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
        vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
        vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
        CameraController.CameraMoveThird();
    }



    /// <summary>
    /// Each registration here has a matching Unregister in UnregisterAll1, so keep the two lists in
    /// step when adding or removing one. SWAPWEAPON has two handlers here, so one event both stores
    /// the slot and starts the swap action.
    /// </summary>
    public void RegisterAll1()
    {
        vp_GlobalEvent<int>.Register(EventName.SWAPWEAPON, SetChangeWeaponPos);

        vp_GlobalEvent<GameDefine.MessageType, System.Object>.Register("GlobalMessageType", EventMessageHandle);
        vp_GlobalEvent<bool>.Register(EventName.CROUCH, EventRoleCrouch);
        vp_GlobalEvent<int>.Register(EventName.RELOADCLIP, EventReloadClip);
        vp_GlobalEvent<bool>.Register(EventName.RELOADSPECIALCLIP, EventReloadSpecialClip);
        vp_GlobalEvent.Register(EventName.LEFTMOVE, EventLeftMove);
        vp_GlobalEvent.Register(EventName.RIGHTMOVE, EventRightMove);
        vp_GlobalEvent.Register(EventName.GRENADE_AIM, EventGrenadeAim);
        vp_GlobalEvent<Vector3>.Register(EventName.GRENADE_FIRE, EventGrenadeFire);
        vp_GlobalEvent.Register(EventName.GRENADE_GIVEUP, EventGrenadeGiveUp);
        vp_GlobalEvent<bool>.Register(EventName.OPENSNIPEGLASS, EventSniperFireAim);
        vp_GlobalEvent<bool>.Register(EventName.SHOWPLAYER, EventShowPlayer);
        vp_GlobalEvent.Register(EventName.FIRE, EventFire);
        vp_GlobalEvent.Register(EventName.FIREUP, EventFireUp);
        vp_GlobalEvent.Register(EventName.IDLE, EventIdle);
        // Registrations made through vp_GlobalEventReturn answer queries from other code and
        // return a value, such as the run flag, the weapon id or the PlayerData.
        vp_GlobalEventReturn<bool>.Register(EventName.RUNSTATE, EventRunState);
        vp_GlobalEvent<int>.Register(EventName.SWAPWEAPON, EventSwapWeapon);
        vp_GlobalEventReturn<int>.Register(EventName.WEAPONTYPE, GetWeaponType);
        vp_GlobalEventReturn<PlayerData>.Register(EventName.GETPLAYERDATA, GetPlayerData);         //UI需要
        vp_GlobalEvent.Register(EventName.SKILLADDHP, EventSkillAddHp);
        vp_GlobalEvent.Register(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent.Register(EventName.GAMEFAIL_ROLEDEAD, EventRoleDead);
 
        vp_GlobalEvent.Register(EventName.RPG_AIM, EventRPGAim);
        vp_GlobalEvent.Register(EventName.RPG_FIRE, EventRPGFire);
        vp_GlobalEvent.Register(EventName.RPG_GIVEUP, EventRPGGiveUp);

        vp_GlobalEventReturn<GameObject>.Register(EventName.RIGHTHAND, EventGethand);
        vp_GlobalEvent.Register(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent<int, int, int>.Register(EventName.SENDGUIDEAWARD, EventGUIDEAWARD);

        vp_GlobalEvent.Register(EventName.REACHTARGET,EventReachTarget);
        // Each new level runs SetCovers, which rebuilds the covers and starts a run to a middle
        // cover.
        vp_GlobalEvent.Register(EventName.NEWLEVEL, SetCovers);
        vp_GlobalEvent<int>.Register(EventName.ROTATETOCENTER, EventRotateToCenter);
        vp_GlobalEvent.Register(EventName.RELEASSKILL, EventAvatarSkill);
        vp_GlobalEventReturn<GameDefine.RoleActionType>.Register(EventName.ROLESTATE, GetCurState);

        // 指导系统
        vp_GlobalEvent<int>.Register("GUIDE_STATE", GuideState);

        vp_GlobalEvent.Register(EventName.HIT_HEAVY, EventHitHeavy);

        //载具模式
        vp_GlobalEvent.Register(EventName.VEHICLE_SUCCESS, VehicleSuccess);
        vp_GlobalEvent.Register(EventName.VEHICLE_FAIL, VehicleFail);
        vp_GlobalEventReturn<PlayerBattleStateSet>.Register(EventName.GetPlayerBattleState,GetPlayerBattleStateSet);
    }




    /// <summary>
    /// Unregisters the handlers so events sent after destruction no longer reach this object.
    /// </summary>
    void OnDestroy()
    {
        UnregisterAll1();
    }

    void UnregisterAll1()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SWAPWEAPON, SetChangeWeaponPos);
        vp_GlobalEvent<GameDefine.MessageType, System.Object>.Unregister("GlobalMessageType", EventMessageHandle);
        vp_GlobalEvent<bool>.Unregister(EventName.CROUCH, EventRoleCrouch);
        vp_GlobalEvent<int>.Unregister(EventName.RELOADCLIP, EventReloadClip);
        vp_GlobalEvent<bool>.Unregister(EventName.RELOADSPECIALCLIP, EventReloadSpecialClip);
        vp_GlobalEvent.Unregister(EventName.LEFTMOVE, EventLeftMove);
        vp_GlobalEvent.Unregister(EventName.RIGHTMOVE, EventRightMove);
        vp_GlobalEvent<bool>.Unregister(EventName.OPENSNIPEGLASS, EventSniperFireAim);
        vp_GlobalEvent<bool>.Unregister(EventName.SHOWPLAYER, EventShowPlayer);
        vp_GlobalEvent.Unregister(EventName.FIRE, EventFire);
        vp_GlobalEvent.Unregister(EventName.FIREUP, EventFireUp);
        vp_GlobalEvent.Unregister(EventName.IDLE, EventIdle);
        vp_GlobalEvent.Unregister(EventName.GRENADE_AIM, EventGrenadeAim);
        vp_GlobalEvent<Vector3>.Unregister(EventName.GRENADE_FIRE, EventGrenadeFire);
        vp_GlobalEvent.Unregister(EventName.GRENADE_GIVEUP, EventGrenadeGiveUp);
        vp_GlobalEvent<int>.Unregister(EventName.SWAPWEAPON, EventSwapWeapon);
        vp_GlobalEventReturn<bool>.Unregister(EventName.RUNSTATE, EventRunState);
        vp_GlobalEventReturn<int>.Unregister(EventName.WEAPONTYPE, GetWeaponType);
        vp_GlobalEventReturn<PlayerData>.Unregister(EventName.GETPLAYERDATA, GetPlayerData);
        vp_GlobalEvent.Unregister(EventName.SKILLADDHP, EventSkillAddHp);
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent.Unregister(EventName.GAMEFAIL_ROLEDEAD, EventRoleDead);
        vp_GlobalEvent.Unregister(EventName.RPG_AIM, EventRPGAim);
        vp_GlobalEvent.Unregister(EventName.RPG_FIRE, EventRPGFire);
        vp_GlobalEvent.Unregister(EventName.RPG_GIVEUP, EventRPGGiveUp);

        vp_GlobalEventReturn<GameObject>.Unregister(EventName.RIGHTHAND, EventGethand);
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent<int, int, int>.Unregister(EventName.SENDGUIDEAWARD, EventGUIDEAWARD);

        vp_GlobalEvent.Unregister(EventName.REACHTARGET, EventReachTarget);
        vp_GlobalEvent.Unregister(EventName.NEWLEVEL, SetCovers);
        vp_GlobalEvent<int>.Unregister(EventName.ROTATETOCENTER, EventRotateToCenter);
        vp_GlobalEvent.Unregister(EventName.RELEASSKILL, EventAvatarSkill);
        vp_GlobalEventReturn<GameDefine.RoleActionType>.Unregister(EventName.ROLESTATE, GetCurState);

        // 指导系统
        vp_GlobalEvent<int>.Unregister("GUIDE_STATE", GuideState);

        vp_GlobalEvent.Unregister(EventName.HIT_HEAVY, EventHitHeavy);

        //载具模式
        vp_GlobalEvent.Unregister(EventName.VEHICLE_SUCCESS, VehicleSuccess);
        vp_GlobalEvent.Unregister(EventName.VEHICLE_FAIL, VehicleFail);
        vp_GlobalEventReturn<PlayerBattleStateSet>.Unregister(EventName.GetPlayerBattleState, GetPlayerBattleStateSet);
    }


    /// <summary>
    /// Skill clicks become skill-release action events. Blood-sucking messages carry a heal amount
    /// that must be a boxed int, or the unboxing cast throws InvalidCastException. Other message
    /// types are ignored.
    /// </summary>
    void EventMessageHandle(GameDefine.MessageType _msgType, System.Object _arg)
    {
        switch (_msgType)
        {
            case GameDefine.MessageType.MSG_SKILLRELEASECLICK:
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_SkillRelease, m_RoleID);
                break;
            case GameDefine.MessageType.MSG_SUCKINGBLOOD:
                m_PlayerData.ChangeHp((ObscuredInt)(int)_arg);
                break;
        }
    }

    void SetChangeWeaponPos(int _pos)
    {
        m_SwapPos = _pos;
    }

    /// <summary>
    /// Returns the animator's State integer, the same value EventReachTarget compares with 11 and
    /// 12.
    /// </summary>
    int EventGetPlayerCurState()
    {
        return m_animator.GetInteger("State");
    }


    /// <summary>
    /// Only guide step 33 is handled; it forces a crouch through UPACTIONEVENT.
    /// </summary>
    void GuideState(int _step)
    {
        switch (_step)
        {
            case 33:
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_ForceCrouch, m_RoleID);
                break;
        }
    }

    public virtual void ChangeHp(ObscuredInt _value)
    {
        // Passes the change straight to PlayerData; the sign decides whether it is damage or
        // healing.
        m_PlayerData.ChangeHp(_value);
    }

    //复活初始化
    public virtual void Resurgence()
    {
        // Moves the whole Player root by the gap between the stored target and the animator,
        // placing the body on its last cover target. For example, a target at (5,0,2) and a body
        // at (3,0,2) shift the root by (2,0,0).
        var distance = m_PlayerData.m_TargetPos - this.m_animator.transform.position;
        _rootController.gameObject.transform.position += distance;
        // Runs arrival handling as if the cover had just been reached.
        vp_GlobalEvent.Send(EventName.REACHTARGET);
        m_PlayerData.ResurgenceInit();
        // The role stays in E_God for three seconds, until ReBornToNormal restores E_GamePlay.
        PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_God;
        TimerUtil.In(3.0f, ReBornToNormal);
        if (!GameModeManager.Instance.IsVehicleMode())
        {
            vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_Resurgence);
        }
        // Drops any aimed grenade and RPG so no throw carries over past the revive.
        vp_GlobalEvent.Send(EventName.GRENADE_GIVEUP);
        vp_GlobalEvent<bool>.Send(EventName.UIHPEFEECT, false);
        EventRPGGiveUp();      //复活放弃手雷rpg的投掷
        m_IsReachEnd = true;
        AudioMusicManager.ClearPool();

        // After a recorded victory, the victory action plays and the flag is cleared. Otherwise
        // the role stands up, then runs if it is more than 1.55 units from its target, or
        // crouches.
        if (m_SucessState == 1)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Victory, m_RoleID);
            m_SucessState = 0;
        }
        else
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, m_RoleID);
            if (Vector3.Distance(m_PlayerData.m_TargetPos, m_animator.transform.position) > 1.55f)
            {
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Run, m_RoleID);

            }
            else
            {
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
            }
        }
    }

    void EventGUIDEAWARD(int _value, int _wpnId, int _star)
    {
        // Adventure mode only. For value 1 (new weapon), the slot 0 id and star are written. The
        // type check reads the weapon data held before the change: for type 2, only PlayerData
        // changes and a SWAPWEAPON to slot 0 reloads the model through the swap path; for other
        // types the model is replaced directly.
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Adventure)
            return;
        switch (_value)
        {
            case 1: //领取武器
                vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
                m_PlayerData.P_weapondata[0].m_weaponID = _wpnId;
                m_PlayerData.P_weapondata[0].m_weaponStar = _star;
                if (m_PlayerData.WeaponData.wpn_type == 2)
                {
                    m_PlayerData.ChangeWeaponByID(_wpnId, _star);
                    vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON, 0);
                }
                else
                {
                    m_PlayerData.ChangeWeaponByID(_wpnId, _star);
                    ChangeWeaponByID(_wpnId, _star);
                }
                vp_GlobalEvent<GameDefine.MessageType, System.Object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_GUIDECHANGEWEAPONDONE, this.gameObject);
                vp_GlobalEvent.Send(EventName.REFRESHBULLETNUM);
                if (m_PlayerData.m_IsFirst)
                {
                    CameraController.CameraMoveFirst();
                }
                else
                {
                    CameraController.CameraMoveThird();
                }
                vp_GlobalEvent.Send(EventName.UNUSESPECIALBULLET);
                break;
            // An upgrade follows the same branches but writes no star. For type 2 it also skips
            // PlayerData.ChangeWeaponByID and relies on the swap alone.
            case 2: //武器升级
                vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);
                m_PlayerData.P_weapondata[0].m_weaponID = _wpnId;
                if (m_PlayerData.WeaponData.wpn_type == 2)
                {
                    vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON, 0);
                }
                else
                {
                    m_PlayerData.ChangeWeaponByID(_wpnId, _star);
                    ChangeWeaponByID(_wpnId, _star);
                }
                vp_GlobalEvent.Send(EventName.REFRESHBULLETNUM);
                if (m_PlayerData.m_IsFirst)
                {
                    CameraController.CameraMoveFirst();
                }
                else
                {
                    CameraController.CameraMoveThird();
                }
                vp_GlobalEvent.Send(EventName.UNUSESPECIALBULLET);
                break;
        }
    }

    /// <summary>
    /// Straight-line distance in 3D from the stored cover target to the animator's position.
    /// </summary>
    float EventGetplayerDistence()
    {
        return Vector3.Distance(this.m_PlayerData.m_TargetPos, m_animator.transform.position);
    }


    /// <summary>
    /// 重生行动
    /// </summary>
    void ReBornToNormal()
    {
        // Also scheduled 3 s after Resurgence to end the E_God window.
        PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_GamePlay;
    }

    public virtual void Crouch()
    {

    }

    /// <summary>
    /// This has a side effect: it writes the animator's Dir value, truncated to int, through
    /// RunDir, which updates CoversManager and broadcasts ROLEACTIONDIR. A negative result returns
    /// the right hand; zero or positive returns the left. For example, Dir -0.6 truncates to 0 and
    /// picks the left hand.
    /// </summary>
    protected virtual GameObject EventGethand()
    {
        RunDir = (int)m_animator.GetFloat("Dir");

        if (RunDir < 0)
        {
            return m_rightHand;
        }
        else
        {
            return m_leftHand;
        }
    }

    /// <summary>
    /// Refills the countdown from the current weapon's reload speed.
    /// </summary>
    public virtual void ReloadTimeReset()
    {
        m_ReloadCount = m_PlayerData.WeaponData.Weapon_reload_speed;
    }
    public float Reload()
    {
        // Each call takes 3 off the countdown. If the reload clip is already loaded in m_Audio it
        // is stopped first, so the sound restarts instead of overlapping.
        m_ReloadCount -= 3;

        if (m_Audio != null)
        {
            if (m_Audio.clip && m_Audio.clip.name.Equals(m_PlayerData.WeaponData.sound_reload.ToString()))
            {
                m_Audio.Stop();
            }
            AudioMusicManager.PlayEffectByID(m_PlayerData.WeaponData.sound_reload, m_Audio);
        }
        return m_ReloadCount;
    }

    /// <summary>
    /// Writes runDir directly, so the setter's CoversManager update and broadcast are skipped. If
    /// the grenade is ready, id 401 hides the gun and marks E_Grenade. On failure the gun is
    /// equipped again and the role crouches.
    /// </summary>
    public void GrenadeAim()
    {
        runDir = (int)m_animator.GetFloat("Dir");
        if (InitGrenades())
        {
            ChangeWeaponByID(401, 0);
            vp_GlobalEvent.Send(EventName.UITAKEGRENADE);

        }
        else
        {
            m_curweapon = CurWeapon.E_Gun;
            GrenadeGiveUp();
            ChangeWeaponByCurID();
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }
    }

   

    //扔了手雷开枪
    public void GrenadeFire()
    {
        // In PVP, decrements the grenade count on the player's own team entry and, when
        // FunctionSwitch.m_isDebug is set, refreshes the PVP debug view.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
        {
            var pvpSelfData = PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0];
            pvpSelfData.m_grenadeCount--;
            if (FunctionSwitch.m_isDebug)
            {
                vp_GlobalEvent<PvpRoleData>.Send(EventName.REFRESH_PVP_DEBUG, PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0]);
            }
        }
        vp_GlobalEvent.Send(EventName.UITHROWGRENADE);
        runDir = (int)m_animator.GetFloat("Dir");
        // The Vector3.zero argument has no effect, because the overload replaces it with the
        // GETSIGHTPOINT answer.
        GrenadeFire(Vector3.zero);
    }

    /// <summary>
    /// Starts the throw action and stores the sight point; the grenade itself leaves later, when
    /// AniGrenadeFire calls ThrowGrenades.
    /// </summary>
    protected virtual void GrenadeFire(Vector3 _value)
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeFire, m_RoleID);
        _value = vp_GlobalEventReturn<Vector3>.Send(EventName.GETSIGHTPOINT);
        m_GrenadeFireTarget = _value;
    }

    /// <summary>
    /// Removes the prepared grenade, which also marks the throw done, then equips the current gun
    /// again.
    /// </summary>
    public virtual void GrenadeGiveUp()
    {
        DestoryGrenades();
        ChangeWeaponByCurID();
    }

    /// <summary>
    /// Guarded by m_IsThrowDone, so only the first call after InitGrenades throws. That call also
    /// tells the ActionManager, broadcasts GRENADE_THROWOUT and plays the throw sound unless it is
    /// already playing.
    /// </summary>
    void AniGrenadeFire()
    {
        if (!m_IsThrowDone)
        {
            ThrowGrenades();
            m_ActionManager.GrenadeThrowOut();

            vp_GlobalEvent.Send(EventName.GRENADE_THROWOUT);

            m_IsThrowDone = true;

            if (!AudioMusicManager.CheckIsPlayingEffect("fight_grenade_throw"))
            {
                AudioMusicManager.PlayEffectByID("fight_grenade_throw", this.audio);
            }
        }
    }

    /// <summary>
    /// RPG瞄准
    /// </summary>
    public virtual void RPGAim()
    {
        // Releases the fire button first, then hides the gun through id 402 before the RPG object
        // is prepared at the right hand.
        vp_GlobalEvent.Send(EventName.BUTTONFIREUP);
        vp_GlobalEvent.Send(EventName.UITAKERPG);
        ChangeWeaponByID(402, 0);
        InitRPG();
    }
    /// <summary>
    /// RPG发射
    /// </summary>
    public virtual void RPGFire()
    {
        // In PVP, decrements the RPG count on the player's own team entry and, in debug mode,
        // refreshes the PVP debug view.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
        {
            var pvpSelfData = PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0];
            pvpSelfData.m_rpgCount--;
            if (FunctionSwitch.m_isDebug)
            {
                vp_GlobalEvent<PvpRoleData>.Send(EventName.REFRESH_PVP_DEBUG, PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0]);
            }
        }
        vp_GlobalEvent.Send(EventName.UITHROWRPG);
        AudioMusicManager.PlayEffectByID("fight_rocket", this.audio);
        FireRPG();
    }

    /// <summary>
    /// Sends a crouch action event for this role.
    /// </summary>
    void RPGRecover()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
    }

    public void AniEventRPGFireEnd()
    {
        // Reuses the last positions written by UpdateRunToTarget and crouches only if they were
        // less than 1.5 units apart.
        var curpos = new Vector2(m_CurPosition.x, m_CurPosition.y);
        var target = new Vector2(m_TargetPosition.x, m_TargetPosition.y);
        var dis = Vector2.Distance(curpos, target);
        if (dis < 1.5f)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }
    }

    /// <summary>
    /// Returns the role to idle once the heavy-hit action ends.
    /// </summary>
    public void AniEventHitHeavyEnd()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
    }
    /// <summary>
    /// 跑向第一个掩体点
    /// </summary>
    public virtual void RunToFirstCover()
    {
        // Starts at cover index 1 heading left (-1) and marks the next arrival as the first, so
        // FixedUpdate turns continuously until then.
        m_DirMove = -1;
        m_RunAngleOffset = 0;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_SceneRun, m_RoleID);
        m_IsFirstTarget = true;
        IsRunToTarget = false;
        RunDir = -1;
        curIndex = 1;
        RoleRunToTarget();
        TurnToTarget(m_PlayerData.m_TargetPos);
    }

    /// <summary>
    /// Picks a middle cover from the player's cover count. With an even count the index is count/2
    /// plus a random 0 or 1; with an odd count it is count/2 + 1. For example, 6 covers give index
    /// 3 or 4, and 7 covers give 3 + 1 = 4.
    /// </summary>
    public void RunToCenterCover()
    {
        m_DirMove = -1;
        m_RunAngleOffset = 0;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_SceneRun, m_RoleID);
        int count = CoversManager.Instance.GetCoverCount(EnemyModel.E_PVP_TEAM.Player);
        int type = count % 2;
        int index = count / 2;
        runDir = -1;  //第一个掩体点为左向掩体点

        //分流策略
        if (type == 0)
        {
            // A new System.Random is created on each call; Next(0, 2) returns 0 or 1.
            System.Random rd = new System.Random();
            int randvalue = rd.Next(0, 2);
            index += randvalue;
        }
        else
        {
            index += 1;
        }

        m_IsFirstTarget = true;
        IsRunToTarget = false;
        RunDir = -1;
        curIndex = index;
        RoleRunToTarget();
        TurnToTarget(m_PlayerData.m_TargetPos);
    }

    /// <summary>
    /// Sets the direction back to 1 and sends MOVEDIR -1.
    /// </summary>
    void DirRecover()
    {
        RunDir = 1;
        vp_GlobalEvent<int>.Send(EventName.MOVEDIR, -1);
    }


    /// <summary>
    /// Only stores the look point and arms the turn; FixedUpdate does the rotation.
    /// </summary>
    protected void TurnToTarget(Vector3 _taegetposition)
    {
        m_RotatetargettPosition = _taegetposition;
        m_IsSmoothRotate = true;
    }

    /// <summary>
    /// Only tag 1 restarts the turn toward the stored cover target; other tags, such as the 2 sent
    /// by RunStateRecover, are ignored here.
    /// </summary>
    void EventRotateToCenter(int _tag)
    {
        if (_tag == 1)
        {
            TurnToTarget(m_PlayerData.m_TargetPos);
        }
    }



    /// <summary>
    /// Each step lerps 5 * deltaTime of the remaining angle toward the look direction, with
    /// m_RunAngleOffset added to the yaw. Inside FixedUpdate, deltaTime is the fixed step, so a
    /// 0.02 s step moves 10% of the way. The zero-vector check keeps LookRotation from getting an
    /// empty direction. Once the first target is reached, the flag clears after a single step.
    /// </summary>
    void FixedUpdate()
    {
        if (m_IsSmoothRotate)
        {
            m_relativePos = m_RotatetargettPosition - transform.position;
            if (m_relativePos != Vector3.zero)
            {
                m_targetRotation = Quaternion.LookRotation(m_relativePos);
                m_targetRotation = Quaternion.Euler(m_targetRotation.eulerAngles.x, m_targetRotation.eulerAngles.y + m_RunAngleOffset, m_targetRotation.eulerAngles.z);
                transform.rotation = Quaternion.Lerp(transform.rotation, m_targetRotation, Time.deltaTime * 5);
            }
            if (!m_IsFirstTarget)
            {
                m_IsSmoothRotate = false;
            }
        }
    }

    /// <summary>
    /// Plays the death sound, sets the state to E_Dead, forces third-person view with the body
    /// shown and the scope closed, stops fire and disables the navigation agent.
    /// </summary>
    public void DeadHandle()
    {
        AudioMusicManager.Play3DEffectByID("player_Dead", audio, false);

        PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_Dead;
        CameraMoveThird();
        vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
        vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
        agent.enabled = false;
    }

    /// <summary>
    /// Shared cleanup for the end of a game: drops any grenade, equips the current gun again and
    /// clears the audio pool.
    /// </summary>
    void GameOverHandle()
    {
        GrenadeGiveUp();
        AudioMusicManager.ClearPool();
    }

    /// <summary>
    /// 方向跑向掩体
    /// </summary>
    public void RunByDirection()
    {
        // Chooses and starts the next cover run; only the played role also broadcasts the
        // direction.
        RoleRunToTarget();
        if (CheckIsPlayRole())
        {
            vp_GlobalEvent<int>.Send(EventName.MOVEDIR, RunDir);
        }
    }

    /// <summary>
    /// 玩家跑向目标点
    /// </summary>
    public void RoleRunToTarget()
    {
        m_IsChangeCover = true;
        if (m_IsChangeCover)
        {
            // A run already in progress keeps its current target.
            if (IsRunToTarget)
                return;
            // getNextItem moves forward inside CoversManager; the resulting index and direction
            // are copied back so this controller follows the manager's choice.
            m_Nextitem = m_coversManager.getNextItem(RunDir, curIndex);
            curIndex = m_coversManager.curIndex;
            RunDir = m_coversManager.RunDir;
            // The stand point lies in front of the cover point by three quarters of the cover's z
            // scale; for example, scale 2 gives 2 / 4 * 3 = 1.5 units along forward.
            m_PlayerData.m_TargetPos = m_Nextitem.GetPos("Player") + m_Nextitem.targetTransform.forward * 1 * m_Nextitem.targetTransform.localScale.z/4*3;
            m_PlayerData.m_ShouldStop = m_Nextitem.ShouldStop;
            m_PlayerData.m_TarAngle = m_Nextitem.targetTransform.eulerAngles;
            // The run starts only when the role is more than 1 unit away. Otherwise IsRunToTarget
            // stays false and nothing here signals arrival.
            if (Vector3.Distance(m_PlayerData.m_TargetPos, m_animator.transform.position) > 1)
            {
                IsRunToTarget = true;
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Run, m_RoleID);
            }
        }
    }

    /// <summary>
    /// Distance is measured on the ground plane (x, z) only, so height differences do not block
    /// arrival. Within 1.5 units a slide starts. If the reached cover is not a stop point and the
    /// index is in range, the next cover is chained with no pause; otherwise reachTarget runs.
    /// </summary>
    void UpdateRunToTarget()
    {
        if (IsRunToTarget)
        {
            m_Curitem.targetPosition = m_PlayerData.m_TargetPos;
            m_Curitem.ShouldStop = m_PlayerData.m_ShouldStop;
            m_CurPosition.x = m_Curitem.targetPosition.x;
            m_CurPosition.y = m_Curitem.targetPosition.z;
            m_TargetPosition.x = m_animator.transform.position.x;
            m_TargetPosition.y = m_animator.transform.position.z;
            var dis = Vector2.Distance(m_CurPosition, m_TargetPosition);
            if (dis < 1.5f)            {
                IsRunToTarget = false;
                vp_GlobalEvent.Send(EventName.SLIDEBEGIN);
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Slide, m_RoleID);
            }

            if (!IsRunToTarget)
            {
                if (m_Curitem.ShouldStop == false && curIndex >= 0 && curIndex < m_coversManager.GetPosListCount())
                {
                    m_Nextitem = m_coversManager.getNextItem(RunDir, curIndex);
                    curIndex = m_coversManager.curIndex;
                    RunDir = m_coversManager.RunDir;
                    // The chained step takes the cover's local Euler angles, while RoleRunToTarget
                    // uses world angles.
                    m_PlayerData.m_TarAngle = m_Nextitem.targetTransform.localEulerAngles;
                    m_PlayerData.m_TargetPos = m_Nextitem.GetPos("Player") + m_Nextitem.targetTransform.forward * 1 * m_Nextitem.targetTransform.localScale.z / 4 * 3;
                    m_PlayerData.m_ShouldStop = m_Nextitem.ShouldStop;
                    IsRunToTarget = true;
                }
                else
                {
                    IsRunToTarget = false;
                    reachTarget();
                }
            }
        }
    }

    /// <summary>
    /// 丢掉当前的武器切换武器
    /// </summary>
    public void SwapWeapon()
    {
        // Uses the slot stored by the last SWAPWEAPON event, then moves the camera to match
        // PlayerData.m_IsFirst.
        SwapWeapon(m_SwapPos);
        if (m_PlayerData.m_IsFirst)
        {
            CameraController.CameraMoveFirst();
            
        }
        else
        {
            CameraController.CameraMoveThird();
        }
    }

    /// <summary>
    /// 切换武器动作结束
    /// </summary>
    public void SwapWeaponEnd()
    {
        // A sniper turns sniper aim on only in first person, and other types turn it off.
        // Listeners are then told the swap is done.
        if (m_PlayerData.WeaponData.wpn_type == 2)
        {
            if (m_PlayerData.m_IsFirst)
            {
                vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, true);
            }
        }
        else
        {
            vp_GlobalEvent<bool>.Send(EventName.SNIPERAIM, false);
        }

        vp_GlobalEvent.Send(EventName.CHANGEWEAPONFINISH);
        vp_GlobalEvent<GameDefine.MessageType, System.Object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_CHANGEWEAPONDONE, this.gameObject);
        InitActionClip();
    }



    /// <summary>
    /// 切换武器
    /// </summary>
    /// <param name="_value">武器id</param>
    public virtual void SwapWeapon(int _value)
    {
        // Loads the slot's weapon into PlayerData, resets the reload countdown and replaces the
        // model under the right hand at zero local offset. Unlike ChangeWeaponByID, it does not
        // update m_curweapon.
        vp_GlobalEvent.Send(EventName.BUTTONFIREUP);
        //加载武器数据
        AudioMusicManager.PlayEffectByID("wpn_switch", this.audio);
        m_PlayerData.ChangeWeapon(_value);
        m_ReloadCount = m_PlayerData.WeaponData.Weapon_reload_speed;
        m_weaponPath.Append("items/");
        m_weaponPath.Append(m_PlayerData.WeaponData.wpn_model);
        if (m_playerGun)
        {
            Destroy(m_playerGun);
        }
        m_playerGun = Instantiate(Resources.Load(m_weaponPath.ToString())) as GameObject;
        m_playerGun.layer = Layers.Police;
        m_playerGun.transform.SetParent(m_rightHand.transform);
        m_playerGun.transform.localPosition = Vector3.zero;
        m_playerGun.transform.localEulerAngles = Vector3.zero;
        m_weaponPath.Remove(0, m_weaponPath.Length);
        ShowSniperAimCross();
        CameraController.ChangeWeapon();
    }

    /// <summary>
    /// 根据当前的id改变武器
    /// </summary>
    public void ChangeWeaponByCurID()
    {
        // Equips the hero's current weapon id and star, which is how the gun comes back after a
        // grenade or RPG.
        ChangeWeaponByID((int)m_PlayerData.HeroData1.hero_cur_weaponID, (int)m_PlayerData.HeroData1.hero_cur_weaponStar);
    }

    public void ChangeWeaponByID(int _weaponID, int _star)
    {
        // Ids 401 and 402 select grenade and RPG: they only hide the current gun and set
        // m_curweapon, keeping the model so it can be shown again. Any other id goes into
        // PlayerData, the camera is told, and the model at items/wpn_model replaces the old one;
        // type 2 counts as sniper and everything else as gun.
        if (_weaponID == 401)
        {
            m_curweapon = CurWeapon.E_Grenade;
            Renderer render = m_playerGun.transform.GetComponent<Renderer>();
            render.enabled = false;
            m_playerGun.SetActive(false);
        }
        else if (_weaponID == 402)
        {
            if (m_playerGun == null)
            {
                Debugger.LogWarning("m_playerGun is null");
                return;
            }
            m_curweapon = CurWeapon.E_RPG;       //变换当前武器
            Renderer render = m_playerGun.transform.GetComponent<Renderer>();
            if (render)
            {
                render.enabled = false;
            }
            else
            {
                Debugger.LogWarning("m_playerGun get Render failed!");
            }
            m_playerGun.SetActive(false);
        }
        else
        {
            if (m_PlayerData == null)
            {
                Debug.Log("ChangeWeaponByID m_PlayerData is null");
            }
            m_PlayerData.ChangeWeaponByID(_weaponID, _star);
            CameraController.ChangeWeapon();
            // A null model name returns after PlayerData and the camera have already been updated,
            // so the previous model stays in hand.
            if (m_PlayerData.WeaponData.wpn_model == null)
            {
                Debugger.LogWarning("m_PlayerData.WeaponData.wpn_model is null !");
                return;
            }
            m_weaponPath.Append("items/");
            m_weaponPath.Append(m_PlayerData.WeaponData.wpn_model);
            if (m_PlayerData.WeaponData.wpn_type == 2)
            {
                m_curweapon = CurWeapon.E_Sniper;
            }
            else
            {
                m_curweapon = CurWeapon.E_Gun;
            }


            if (m_playerGun)
            {
                Destroy(m_playerGun);
            }
            m_playerGun = Instantiate(Resources.Load(m_weaponPath.ToString())) as GameObject;
            m_playerGun.layer = Layers.Police;
            m_playerGun.transform.SetParent(m_rightHand.transform);
            m_playerGun.transform.localPosition = Vector3.zero;
            m_playerGun.transform.localEulerAngles = Vector3.zero;
            m_weaponPath.Remove(0, m_weaponPath.Length);
            Renderer render = m_playerGun.transform.GetComponent<Renderer>();
            render.enabled = true;
            m_playerGun.SetActive(true);
        }
    }

    /// <summary>
    /// Writes the special-bullet flag straight onto the current weapon data.
    /// </summary>
    public void ReloadSpecialClip(bool _IsLoad)
    {
        m_PlayerData.WeaponData.m_IsLoadSpecialBullet = _IsLoad;
    }

    /// <summary>
    /// Crouching starts the crouch timer. Standing stops and resets it, then starts the stand-idle
    /// timer.
    /// </summary>
    void EventRoleCrouch(bool _value)
    {
        if (_value)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
            StartRecordCrouchTime();
        }
        else
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
            StopRecordCrouchTime();
            StartRecordStandIdleTime();
        }
    }

    void EventReloadClip(int _type)
    {
        // Stores the reload type, then starts the reload action through UPACTIONEVENT.
        m_ReloadType = _type;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Reload, m_RoleID);
    }


    void EventReloadSpecialClip(bool _IsLoad)
    {
        ReloadSpecialClip(_IsLoad);
    }

    void EventLeftMove()
    {
        // Ignored while a move is in progress. It only requests the run action; LeftMoveAct sets
        // the direction separately.
        if (m_IsReachEnd == false)
        {
            return;
        }
        m_DirMove = -1;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Run, m_RoleID);
    }

    /// <summary>
    /// 向左移动
    /// </summary>
    public void LeftMoveAct()
    {
        // m_IsReachEnd false blocks new move input until EventReachTarget or Resurgence sets it
        // back. ROLEACTIONDIR -1 goes out twice, once from the RunDir setter and once here.
        m_IsReachEnd = false;
        RunDir = -1;
        vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, -1, m_RoleID);
    }

    void EventRightMove()
    {
        // Same gate as EventLeftMove, but records direction 1.
        if (m_IsReachEnd == false)
        {
            return;
        }
        m_DirMove = 1;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Run, m_RoleID);

    }

    /// <summary>
    /// 向右移动
    /// </summary>
    public void RightMoveAct()
    {
        // Mirrors LeftMoveAct for direction 1; ROLEACTIONDIR also goes out twice here.
        m_IsReachEnd = false;
        RunDir = 1;
        vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, 1, m_RoleID);
    }


    void EventShowPlayer(bool _value)
    {
        // Toggles the renderer on the child named ZJ001; Find returns null if that child is
        // missing, and GetComponent then throws.
        Renderer render = this.transform.Find("ZJ001").GetComponent<Renderer>();
        render.enabled = _value;
    }

    void EventSniperFireAim(bool _value)
    {
        // Inverted on purpose: opening the scope hides the gun model, and closing it shows the
        // model.
        if (m_playerGun != null)
        {
            Renderer render = m_playerGun.transform.GetComponent<Renderer>();
            render.enabled = !_value;
            m_playerGun.SetActive(!_value);
        }
    }


    void EventFire()
    {
        // Marks that the player has shot, stops and resets the stand-idle timer, and starts the
        // fire timer.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Fire, m_RoleID);
        PlayerDataManager.GetInstance().m_IsPlayerShoot = true;

        StopRecordStandIdleTime();
        StartRecordFireTime();
    }

    void EventIdle()
    {
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
    }

    void EventFireUp()
    {
        // Back to idle, and the fire timer is stopped and reset.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
        StopRecordFireTime();
    }

    void EventGrenadeAim()
    {
        // Starts the grenade aim action and its aim timer.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeAim, m_RoleID);

        StartRecordGrenadeAimTime();
    }

    void LM() { vp_GlobalEvent.Send(EventName.RIGHTMOVE); }
    void EventGrenadeFire(Vector3 _value)
    {
        // Only drives the throw action and stops the aim timer; the throw target comes from
        // GrenadeFire's sight query.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeFire, m_RoleID);

        StopRecordGrenadeAimTime();
    }

    /// <summary>
    /// Stops and resets the grenade aim timer.
    /// </summary>
    void EventGrenadeGiveUp()
    {
        StopRecordGrenadeAimTime();
    }


    void EventSwapWeapon(int _value)
    {
        // Starts the swap action through UPACTIONEVENT; the other SWAPWEAPON handler stores the
        // slot.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Swap, m_RoleID);
    }


    bool EventRunState()
    {
        // Answers RUNSTATE with whether a cover change is under way.
        return m_IsChangeCover;
    }


    int GetWeaponType()
    {
        // Answers WEAPONTYPE with the hero's current weapon id, not the wpn_type field.
        return (int)m_PlayerData.HeroData1.hero_cur_weaponID;
    }


    void EventGameSucess()
    {

        // Records the victory for Resurgence and plays stand-up then victory; it does not end the
        // game itself.
        GuideSystem.Instance().closeGuide();
        m_SucessState = 1;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, m_RoleID);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Victory, m_RoleID);
    }

    void VehicleSuccess()
    {
        // Vehicle victory equips the gun again, runs the success cleanup and opens the success
        // board one second later.
        GuideSystem.Instance().closeGuide();
        m_SucessState = 1;
        ChangeWeaponByCurID();
        GameSucessHandle();
        TimerUtil.In(1.0f, () => { vp_GlobalEvent.Send(EventName.POPSUCESSBOARD); });
    }

    void VehicleFail()
    {
        // PlayerDataManager.m_IsGameOver acts as a guard, so a second failure or death event only
        // hides the mask and gives up fire.
        GuideSystem.Instance().closeGuide();
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
        {
            GameOverHandle();
            DeadHandle();
            PlayerDataManager.GetInstance().m_IsGameOver = true;
            vp_GlobalEvent<GameDefine.E_VehicleEffectType>.Send(EventName.VEHICLE_EFFECT, GameDefine.E_VehicleEffectType.E_Fail);
            EventDieEnd();
        }
    }

    // 死亡动作完成
    public virtual void EventDieEnd()
    {
        // With revives left, one is used and the rebirth popup opens after 1 s. At 0 the battle
        // ends and the fail board opens after 1 s. With 5 revives, the sixth death ends the
        // battle.
        if (m_DeadNum > 0)
        {
            m_DeadNum--;
            TimerUtil.In(1.0f, () => { PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ReBorn, true); });
        }
        else
        {
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
            {
                // Adventure mode reports level and gun data before the battle closes.
                DataReportManager.instance.Levelcrop();
                DataReportManager.instance.Gunchange();
            }

            PlayerDataManager.GetInstance().BattleOver();
            TimerUtil.In(1.0f, () => { vp_GlobalEvent.Send(EventName.POPFAILBOARD); });
        }
    }




    public void GameSucessHandle()
    {
        // Sets m_IsGameOver, which stops Update, and restores the base angles. The shared cleanup
        // runs only if no other path has already set PlayerDataManager's game-over flag.
        // m_SucessState is cleared at the end.
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_Vectory);
        TimerUtil.CancelAll("RemoveShock");
        RemoveShock();
        CameraMoveThird();
        m_IsGameOver = true;
        transform.localEulerAngles = m_limitOrgAngles;

        vp_GlobalEvent<int>.Send(EventName.MOVEDIR, -1);
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
        {
            GameOverHandle();
            PlayerDataManager.GetInstance().m_IsGameOver = true;
        }

        m_PlayerData.DataGameOver();
        m_SucessState = 0;
    }

    void EventRoleDead()
    {
        // Closes the guide and mask and gives up fire. Only the first end-of-game event plays the
        // death action and runs the cleanup.
        GuideSystem.Instance().closeGuide();
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
        {
            GameOverHandle();
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Dead, m_RoleID);
            PlayerDataManager.GetInstance().m_IsGameOver = true;
        }
    }


    void EventRPGAim()
    {
        // Starts the RPG aim action and its aim timer.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_RPGAim, m_RoleID);
        StartRecordRpgAimTime();
    }

    void EventRPGFire()
    {
        // Starts the RPG fire action and stops the RPG aim timer.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_RPGFire, m_RoleID);
        StopRecordRpgAimTime();
    }

    void EventRPGGiveUp()
    {
        // Equips the current gun again before destroying the RPG, then stops the aim timer.
        ChangeWeaponByID((int)m_PlayerData.HeroData1.hero_cur_weaponID, (int)m_PlayerData.HeroData1.hero_cur_weaponStar);
        DestoryRPG();
        StopRecordRpgAimTime();
    }

    void EventAvatarSkill()
    {
        // Sends the avatar skill action event for this role.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_AvatarSkill, m_RoleID);
    }

    void EventResurgence()
    {
        // Forwards RESURGENCE to handlers on this GameObject, with no receiver required. In
        // vehicle mode, Resurgence is also called here directly.
        vp_TargetEvent.Send(this.gameObject, EventName.RESURGENCE, vp_TargetEventOptions.DontRequireReceiver);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        if (GameModeManager.Instance.IsVehicleMode())
        {
            Resurgence();
        }
    }

    protected virtual void EventSkillAddHp()
    {
        // Does nothing at full HP. The heal is max HP * AddFactor * a random value in [lower,
        // upper]; for example, max 1000, factor 0.5 and a roll of 0.2 give 100, truncated to int.
        if ((int)m_PlayerData.Hero_CurHP == m_PlayerData.HeroData1.GetHeroMaxHP())
        {
            return;
        }
        AudioMusicManager.PlayEffectByID("fight_add_hp", this.audio);
        vp_GlobalEvent.Send(EventName.SKILLADDHPEFFECT);
        vp_GlobalEvent.Send(EventName.UIADDHP);      //UI回血特效
        float _fValue = (float)m_PlayerData.ItemData3.AddFactor * UnityEngine.Random.Range((float)m_PlayerData.ItemData3.Item_damage_lower, (float)m_PlayerData.ItemData3.Item_damage_upper);
        m_PlayerData.ChangeHp((ObscuredInt)(int)(m_PlayerData.HeroData1.GetHeroMaxHP() * _fValue));
    }

    private void EventHitHeavy()
    {
        // Sends the heavy-hit action event for this role.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_HitHeavy, m_RoleID);
    }

    public virtual PlayerData GetPlayerData()
    {
        // Refreshes m_actionState with the direction-specific GetState before returning
        // PlayerData.
        if (m_PlayerData == null)
        {
            Debugger.LogWarning("m_PlayerData is null");
            return null;
        }
        GetState();
        return m_PlayerData;
    }

    public void AddShock()
    {
        // Hides the mask and disables touch input, then starts the shake 0.5 s later.
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        BattleUIManager.Instance.SetTouchEnable(false);
        TimerUtil.In(0.5f, new TimerUtil.Callback(DelayShack));
    }
    public void DelayShack()
    {
        // If the game has ended in the meantime, only the mask is shown again. Otherwise the
        // camera and screen shake start, and RemoveShock runs 2.5 s later.
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
        {
            CameraController.BeginDetlaShack();
            ShockScreenCtrl.Instance.AddShock(5001u, 0);      //添加整个屏幕震动
            TimerUtil.In(2.5f, (RemoveShock));
        }
        else
        {
            BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
        }
    }

    /// <summary>
    /// SetCovers and GameSucessHandle cancel pending RemoveShock timers by this name before calling
    /// it directly. It stops both shakes, enables touch again and disables the guide.
    /// </summary>
    void RemoveShock()
    {
        ShockScreenCtrl.Instance.RemoveShock(5001u);      //移除整个屏幕震动
        CameraController.EndDetlaShack();
        BattleUIManager.Instance.SetTouchEnable(true);
        GuideSystem.Instance().DisableGuide();
    }

    #region Time record
    /// <summary>
    /// One recorder per tracked action. Each Stop helper below also calls Reset.
    /// </summary>
    private readonly TimeRecorder _crouchTimeRecorder = new TimeRecorder();
    private readonly TimeRecorder _standIdleTimeRecorder = new TimeRecorder();
    private readonly TimeRecorder _fireTimeRecorder = new TimeRecorder();
    private readonly TimeRecorder _grenadeAimTimeRecorder = new TimeRecorder();
    private readonly TimeRecorder _rpgAimTimeRecorder = new TimeRecorder();
    /// <summary>
    /// Called from Update only while m_IsGameOver is false.
    /// </summary>
    private void UpdateTimeRecorders(float deltaTime)
    {
        _crouchTimeRecorder.Update(deltaTime);
        _standIdleTimeRecorder.Update(deltaTime);
        _fireTimeRecorder.Update(deltaTime);
        _grenadeAimTimeRecorder.Update(deltaTime);
        _rpgAimTimeRecorder.Update(deltaTime);
    }

    private void StartRecordCrouchTime()
    {
        _crouchTimeRecorder.StartRecord();
    }
    private void StopRecordCrouchTime()
    {
        _crouchTimeRecorder.StopRecord();
        _crouchTimeRecorder.Reset();
    }

    private void StartRecordStandIdleTime()
    {
        _standIdleTimeRecorder.StartRecord();
    }
    private void StopRecordStandIdleTime()
    {
        _standIdleTimeRecorder.StopRecord();
        _standIdleTimeRecorder.Reset();
    }

    private void StartRecordFireTime()
    {
        _fireTimeRecorder.StartRecord();
    }
    private void StopRecordFireTime()
    {
        _fireTimeRecorder.StopRecord();
        _fireTimeRecorder.Reset();
    }

    private void StartRecordGrenadeAimTime()
    {
        _grenadeAimTimeRecorder.StartRecord();
    }
    private void StopRecordGrenadeAimTime()
    {
        _grenadeAimTimeRecorder.StopRecord();
        _grenadeAimTimeRecorder.Reset();
    }

    private void StartRecordRpgAimTime()
    {
        _rpgAimTimeRecorder.StartRecord();
    }
    private void StopRecordRpgAimTime()
    {
        _rpgAimTimeRecorder.StopRecord();
        _rpgAimTimeRecorder.Reset();
    }

    private PlayerBattleStateSet GetPlayerBattleStateSet()
    {
        // Answers GetPlayerBattleState with one snapshot read from all five recorders.
        PlayerBattleStateSet set = default(PlayerBattleStateSet);
        set.crouchTime = _crouchTimeRecorder.GetTimeRecord();
        set.standIdleTime = _standIdleTimeRecorder.GetTimeRecord();
        set.fireTime = _fireTimeRecorder.GetTimeRecord();
        set.grenadeAimTime = _grenadeAimTimeRecorder.GetTimeRecord();
        set.rpgAimTime = _rpgAimTimeRecorder.GetTimeRecord();
        return set;
    }
    #endregion   

    //延迟消除状态
    private void SendMessageDelay(GameDefine.ActionEvent _type, float _delay = 0.2f)
    {
        // Sends an UPACTIONEVENT with the given action after _delay seconds, 0.2 s by default. The
        // action is passed as an object and cast back through int in SendMsg.
        TimerUtil.In(_delay, new TimerUtil.ArgCallback(SendMsg), _type);
    }

    private void SendMsg(object _value)
    {
        GameDefine.ActionEvent _type = (GameDefine.ActionEvent)(int)_value;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, _type, m_RoleID);
    }

    public GameDefine.RoleActionType GetCurState()
    {
        // Maps the name of the current base-layer animator state to an action. Left and right
        // variants collapse into one value, and an unlisted state gives E_Empty. The result is
        // also stored in PlayerData.
        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("crouchleftforword") || m_animator.GetCurrentAnimatorStateInfo(0).IsName("crouchrightforword"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Crouch;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("RunLeft") || m_animator.GetCurrentAnimatorStateInfo(0).IsName("RunRight"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Run;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("FireTree"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Fire;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Dead"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Dead;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("AvatarDown"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_AvatarSkill;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("victory"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Vectory;

        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("SkillRelease"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_SkillRelease;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("StandingAim"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Idle;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("CrouchLeftSlide") || m_animator.GetCurrentAnimatorStateInfo(0).IsName("CrouchRightSlide"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Slide;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("AimGrenadeTree"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_GrenadesAim;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("FireGrenadeTree"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_GrenadesFire;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("aim_stand_RPG_right"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_RPG_Aim;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("fire_RPG_right"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_RPG_Fire;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("HitHeavy"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_HitHeavy;
        }
        else
        {

            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Empty;
        }

        return m_PlayerData.m_actionState;
    }

    public GameDefine.RoleActionType GetState()
    {
        // Same mapping as GetCurState, but left and right crouch, run and slide stay separate.
        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("crouchleftforword"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_CrouchLeft;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("crouchrightforword"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_CrouchRight;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("RunLeft"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_RunLeft;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("RunRight"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_RunRight;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("FireTree"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Fire;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Dead"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Dead;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("AvatarDown"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_AvatarSkill;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("victory"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Vectory;

        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("SkillRelease"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_SkillRelease;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("StandingAim"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Idle;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("CrouchLeftSlide"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_SlideLeft;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("CrouchRightSlide"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_SlideRight;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("AimGrenadeTree"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_GrenadesAim;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("FireGrenadeTree"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_GrenadesFire;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("aim_stand_RPG_right"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_RPG_Aim;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("fire_RPG_right"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_RPG_Fire;
        }
        else if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("HitHeavy"))
        {
            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_HitHeavy;
        }
        else
        {

            m_PlayerData.m_actionState = GameDefine.RoleActionType.E_Empty;
        }

        return m_PlayerData.m_actionState;
    }

    public bool CheckIsPlayRole()
    {
        // True when the role ID matches the controller ID; Shoot and the camera moves do nothing
        // otherwise.
        if (m_RoleID == m_PlayerControllerID)
        {
            return true;
        }
        return false;
    }
}
