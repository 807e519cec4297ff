/*
 * Drives a level's enemy waves from CSV level rows. On start it picks the current wave and level,
 * filters the level table down to that level's rows, and preloads one enemy model, plus an
 * optional hostage model, per row. It then spawns rows in groups as earlier enemies die. State is
 * shared through a row cursor (m_currentEnemyCount), a per-wave tally of unspawned rows and the
 * lists of spawned enemies, and Init resets all of them before each wave. Spawning starts on
 * START_BORN (PVP_BORN in PVP mode), and EnemyDieEvent schedules the next wave once every row is
 * spawned and no spawned enemy is left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Scene singleton: Awake publishes it through Instance, and the properties below find named scene
/// objects and cache them.
/// </summary>
public class EnemyBornManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; AddEnemy, AddPeople and PVP_AddEnemy reach the spawn and drop point roots
    /// through Instance.
    /// </summary>
    protected static EnemyBornManager instance = null;

    /// <summary>
    /// Every model preloaded for the current wave, keyed by "enemy" or "people" plus the row ID
    /// (see SetEnemyData). Dictionary.Add throws on a repeated key, so row IDs within one wave must
    /// be unique. ClearEnemy empties it on every Init, and the stop, pause, count and team queries
    /// scan it.
    /// </summary>
    private Dictionary<string, EnemyModel> m_allenemys = new Dictionary<string, EnemyModel>();
    /// <summary>
    /// Wave number to the rows of that wave not yet spawned. GetWaveCount fills it, AddEnemy and
    /// PVP_AddEnemy decrement it, and EnemyDieEvent reads the previous wave's entry to decide when
    /// to release the next group.
    /// </summary>
    private Dictionary<int, int> m_waveCount = new Dictionary<int, int>();
    /// <summary>
    /// Enemies spawned and not yet dead in the current wave. The wave ends when this list is empty
    /// and the row cursor has reached the last row.
    /// </summary>
    private List<EnemyModel> m_enemys = new List<EnemyModel>();
    /// <summary>
    /// Hostages spawned through AddPeople; they are removed on death but take no part in the
    /// wave-end test.
    /// </summary>
    private List<EnemyModel> m_peoples = new List<EnemyModel>();
    /// <summary>
    /// Reused result lists for GetActiveEnemys and GetActiveEnemysBodyPoint. Each call clears and
    /// refills the same instance, so a caller's earlier result changes on the next call.
    /// </summary>
    private List<Transform> m_activeEnemys = new List<Transform>();
    private List<Transform> m_activeEnemyshitPoint = new List<Transform>();

    /// <summary>
    /// Number of levels for the mode, from GetMaxLevelCount. When m_level_wave equals it after a
    /// wave ends, success is sent instead of another Init.
    /// </summary>
    private int m_maxLevel;
    /// <summary>
    /// Row cursor: the index into m_levelData of the last row whose group has been spawned.
    /// AddNextCount advances it within a group, and EnemyDieEvent advances it to release the next
    /// group.
    /// </summary>
    private int m_currentEnemyCount;

    public GameObject m_sceneUI;
    public GameObject m_fade;

    /// <summary>
    /// Static, so it outlives this component. Awake sets it to true and showFade clears it, so the
    /// fade runs at most once per load of this manager.
    /// </summary>
    public static bool isFade = true;
    /// <summary>
    /// Rows of the level table that belong to the current level; SetScrollLevelData rebuilds them
    /// on every Init.
    /// </summary>
    private CSVReader m_levelData;

    /// <summary>
    /// Wave counter. StartLoadEnemys seeds it from the saved scroll count and SetScrollLevelData
    /// adds one per Init, so a saved count of 0 makes the first played wave read 1.
    /// </summary>
    private ObscuredInt m_level_wave;
    /// <summary>
    /// Level number whose rows are loaded. Outside Infinite mode it is capped at m_maxLevel, and it
    /// is also the key GetLevelConfigId passes on.
    /// </summary>
    private ObscuredInt m_level_count;

    /// <summary>
    /// Shared name buffer for AddPeople and SetEnemyData. Each use clears it and takes the string
    /// out before the next use.
    /// </summary>
    private Base.NonAllocStringBuilder m_stringBuilder;

    /// <summary>
    /// Text that fadeOver shows once the fade started by addFade completes.
    /// </summary>
    private string m_textContent = string.Empty;
    /// <summary>
    /// Seconds between a cleared wave and the next Init in the Adventure, PvpAsyn and golden
    /// branches of EnemyDieEvent.
    /// </summary>
    private float m_delayInit = 2f;

    private Transform m_blindage;
    private Transform m_bornPoint;
    private Transform m_pvpCoverAI;
    private Transform m_pvpCover;
    private Transform m_dropPoint;

    /// <summary>
    /// Highest wave number spawned so far. Init resets it to 1, and AddEnemy and PVP_AddEnemy raise
    /// it.
    /// </summary>
    static ObscuredInt m_lastWave = 1;
    /// <summary>
    /// Each of these properties finds a scene object by exact name on first read and caches its
    /// transform. GameObject.Find returns null when no active object matches, so the object must
    /// exist by then or the .transform access throws.
    /// </summary>
    public Transform Blindage { get { if (m_blindage == null) m_blindage = GameObject.Find("blindage").transform; return m_blindage; } }
    public Transform BornPoint { get { if (m_bornPoint == null) m_bornPoint = GameObject.Find("bornPoint").transform; return m_bornPoint; } }
    public Transform PvpCoverAI { get { if (m_pvpCoverAI == null) m_pvpCoverAI = GameObject.Find("barrierAI").transform; return m_pvpCoverAI; } }
    public Transform PvpCover { get { if (m_pvpCover == null) m_pvpCover = GameObject.Find("barrier").transform; return m_pvpCover; } }
    public Transform DropPoint { get { if (m_dropPoint == null) m_dropPoint = GameObject.Find("dropPoint").transform; return m_dropPoint; } }


    private GameObject m_joy;

    /// <summary>
    /// Cached joystick root from BattleUIManager; Awake uses it to show the FPS text when debugging
    /// is switched on.
    /// </summary>
    public GameObject Joy { get { if (m_joy == null) m_joy = BattleUIManager.Instance.JoyRoot.gameObject; return m_joy; } }
    private FPSCameraController m_camCtl;
    /// <summary>
    /// Cached FPSCameraController of the main camera, looked up on first read.
    /// </summary>
    public FPSCameraController CamCtl { get { if (m_camCtl == null) m_camCtl = Camera.main.gameObject.GetComponent<FPSCameraController>(); return m_camCtl; } }
    //
    public static EnemyBornManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Filtered rows of the current level, as last built by SetScrollLevelData.
    /// </summary>
    public CSVReader LevelData
    {
        get
        {
            return m_levelData;
        }
    }

    //上一个关卡的总波数，PVP模式结算使用
    public static ObscuredInt LastWave { get { return m_lastWave; } set { m_lastWave = value; } }

    /// <summary>
    /// Runs before Start. It instantiates the scene UI and fits the player with a character or
    /// vehicle model, except in PvpAsyn. It registers every handler that OnDestroy unregisters,
    /// publishes the singleton and computes m_maxLevel. The GameMode 5 and PvpAsyn conditions
    /// around some registrations must still hold the same values in OnDestroy.
    /// </summary>
    void Awake()
    {
        //载入场景UI
        UnityEngine.Object o = ResoucesLoading.Instance.GetSceneUiAsset();
        // Kept in m_sceneUI because addFade later takes its UICamera child for the fade canvas.
        m_sceneUI = Instantiate(o) as GameObject;
        m_sceneUI.name = "sceneUI";
        m_stringBuilder = new Base.NonAllocStringBuilder(50);
        ///////////////////////////////////
        if (FunctionSwitch.m_isDebug) Joy.transform.Find("FpsText").gameObject.SetActive(true);
        ///////////////////////////////////
        if (GameModeManager.Instance.IsAdPvpMode())
            GlobalData.m_pvpPlayerHp = PVPData.Instance.getPvpPlayerHp();
        //装上侦察兵
        if(GlobalLevelData.Instance.CurModeType!=EN_MODETYPE.E_PvpAsyn)
        {
            GameObject pg = GameObject.Find("Player");
            if (pg != null)
            {
                if (!GameModeManager.Instance.IsVehicleMode())
                    SetPolice(pg.transform);
                else
                {   //载具模式卸载掉角色的技能
                    // The skill component is removed before the vehicle model is attached;
                    // DestroyImmediate removes it at once rather than at the end of the frame.
                    DestroyImmediate(pg.GetComponent(typeof(SkillManager)));
                    SetVehicle(pg.transform);
                }
            }
        }
        //
        vp_GlobalEvent.Register(EventName.GAME_END, StopBorn);
        //载入屏幕淡出 
        isFade = true;
        //////////////////////////////////////
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
            gameObject.AddComponent<EndlessCalculation>();
        //////////////////////////////////////
        instance = this;

        // Both counters start at zero here; StartLoadEnemys overwrites them in Start.
        m_level_wave = 0;
        m_level_count = 0;

        // Needed before Init, because SetScrollLevelData caps m_level_count with it.
        m_maxLevel = GetMaxLevelCount();

        vp_GlobalEvent<EnemyModel>.Register(EventName.ENEMYDEAD, EnemyDieEvent);
        // Answers ISLASTENMEY queries with the bool that EventIsLastEnemy returns.
        vp_GlobalEventReturn<bool>.Register(EventName.ISLASTENMEY, EventIsLastEnemy);

        if (GameModeManager.GameMode == 5)
        {
            // In GameMode 5, AddEnemy schedules no activation; enemies wait for PEOPLE_ARRIVED,
            // which runs ActiveEnemys.
            vp_GlobalEvent.Register(EventName.PEOPLE_ARRIVED, ActiveEnemys);
        }

        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
            vp_GlobalEvent<GameDefine.MessageType, object>.Register("GlobalMessageType", HightLight);

        vp_GlobalEventReturn<int, int>.Register(EventName.ENEMY_TYPE_COUNT, GetEnemyCount);

        // These events drive spawning. PLAYER_FIRST_ARRIVED may send START_BORN, START_BORN spawns
        // the first group or reloads the wave, and PVP_BORN spawns PVP rows.
        vp_GlobalEvent.Register(EventName.PLAYER_FIRST_ARRIVED, FirtstArrived);
        vp_GlobalEvent.Register(EventName.START_BORN, StartBorn);
        vp_GlobalEvent.Register(EventName.PVP_BORN, PVP_StartBorn);
        vp_GlobalEvent.Register(EventName.LEVEL1_GUID_OVER, showFade);
        vp_GlobalEvent.Register(EventName.PLAYER_DOWN_ACTION, playerDownAction);
        vp_GlobalEvent.Register(EventName.PLAYER_UN_LOCK, playerUNLock);
        GuideManager.Instance().clearSaveStep();
    }
    /// <summary>
    /// 装上角色模型
    /// </summary>
    public void SetPolice(Transform pgt)
    {
        // Loads actor/player/Police_ followed by the saved role number, so role 2 loads Police_2.
        // The model is placed at the local pose of the player's CameraRoot child, which must
        // exist. In PaoKu mode it is moved to the player's local origin instead.
        int cRole = SaveManager.Instance.LoadRole();
        GameObject pg = Instantiate(Resources.Load("actor/player/Police_" + cRole)) as GameObject;
        pg.name = "Police";
        pg.transform.SetParent(pgt);
        Transform root = pgt.Find("CameraRoot");
        pg.transform.localPosition = root.localPosition;
        pg.transform.localRotation = root.localRotation;
        if (GameModeManager.Instance.IsPaoKuMode())
        {
            pg.transform.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// 装上载具模型
    /// </summary>
    public void SetVehicle(Transform pgt)
    {
        // The Hammer model sits 1.4 units above and 1.4 units behind CameraRoot's local position.
        // Only the position is set; rotation stays as SetParent leaves it.
        GameObject pg = Instantiate(Resources.Load("actor/player/Hammer")) as GameObject;
        pg.name = "Hammer";
        pg.transform.SetParent(pgt);
        Transform root = pgt.Find("CameraRoot");
        pg.transform.localPosition = root.localPosition + new Vector3(0, 1.4f, -1.4f);
    }

    void OnNothing(uint arg1, byte[] arg2)
    {

    }

    void ClearEnemy()
    {
        // Only empties the bookkeeping collections; RemoveAllEnemy, called from ClearGameCache, is
        // what returns models to the cache.
        m_allenemys.Clear();
        m_waveCount.Clear();
        m_enemys.Clear();
        m_peoples.Clear();
    }

    void OnDestroy()
    {
        // The order matters. Cache cleanup runs first, while m_allenemys still holds the models
        // that DisappearAllEnemys and RemoveAllEnemy walk. ClearEnemy follows, and the
        // unregistrations mirror Awake.
        vp_GlobalEvent.Unregister(EventName.GAME_END, StopBorn);
        //清理游戏缓冲池
        ClearGameCache();
        ClearEnemy();
        /////////////////
        vp_GlobalEvent<EnemyModel>.Unregister(EventName.ENEMYDEAD, EnemyDieEvent);
        vp_GlobalEventReturn<bool>.Unregister(EventName.ISLASTENMEY, EventIsLastEnemy);
        //
        if (GameModeManager.GameMode == 5)
        {
            vp_GlobalEvent.Unregister(EventName.PEOPLE_ARRIVED, ActiveEnemys);
        }

        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
            vp_GlobalEvent<GameDefine.MessageType, object>.Unregister("GlobalMessageType", HightLight);
        //
        vp_GlobalEventReturn<int, int>.Unregister(EventName.ENEMY_TYPE_COUNT, GetEnemyCount);

        vp_GlobalEvent.Unregister(EventName.PLAYER_FIRST_ARRIVED, FirtstArrived);
        vp_GlobalEvent.Unregister(EventName.START_BORN, StartBorn);
        vp_GlobalEvent.Unregister(EventName.PVP_BORN, PVP_StartBorn);
        vp_GlobalEvent.Unregister(EventName.LEVEL1_GUID_OVER, showFade);
        vp_GlobalEvent.Unregister(EventName.PLAYER_DOWN_ACTION, playerDownAction);
        vp_GlobalEvent.Unregister(EventName.PLAYER_UN_LOCK, playerUNLock);
    }

    /// <summary>
    /// 清理游戏的各种缓冲池
    /// </summary>
    void ClearGameCache()
    {
        //清理碰撞缓存
        ColliderCache.Instance.Clear();
        //隐藏所有敌人
        DisappearAllEnemys();
        //移除所有敌人
        RemoveAllEnemy();
        // Pending TimerUtil callbacks, such as delayed activations and AddModelCache, are dropped
        // after the models have already been hidden and returned.
        TimerUtil.DestroyAll();

        // Kills every DOTween tween, including a fade sequence from addFade that has not finished.
        DOTween.Clear();
        //清理所有
        DecalManager.Instance.Clear();
        //清理掉行为树的变量
        SharedVec3List variables = GlobalVariables.Instance.GetVariable("m_allNextTarget") as SharedVec3List;
        // If the behaviour-tree global is absent or of another type, the as-cast gives null and
        // the clear is skipped.
        if (variables != null)
        {
            variables.Value.Clear();
        }
        //清理所有定时器
        CountDownCtrl.Instance.CloseAll();
        //清理资源缓冲
        ResoucesLoading.Instance.RemoveAllDespawn();
        ResoucesLoading.Instance.ClearCacheInPool();
    }

    void Start()
    {
        // Start runs after every Awake, so all handlers are registered before Init sends NEWLEVEL
        // or START_BORN.
        SdkManager.GetInstance().closeGameLoading();
        // Sets up the wave, builds its rows and preloads its models.
        StartLoadEnemys();
        bool showGameStart = false;
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            if (SaveManager.Instance.NoPlayScene((int)GlobalLevelData.Instance.levelNum))
            {
            }
        }
        //防止异常未调用情况
        if (!showGameStart)
        {
            // Passes 0 to GAME_START listeners as the hide argument.
            GameStart(0);
            showGameStart = true;
        }
    }

    void SendStart(int hide)
    {
        // Broadcasts GAME_START with the int that GameStart unboxed.
        vp_GlobalEvent<int>.Send(EventName.GAME_START, hide);
    }

    void RemoveCameraO(object arg)
    {
        GameObject o = (GameObject)arg;
        Destroy(o);
    }

    void StartLoadEnemys()
    {
        // Resets dropped item counts before the first wave.
        DropItemDataManger.Instance.ClearItemNum();

        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Infinite)
        {
            // Seeds m_level_wave one below the wave to play, because SetScrollLevelData in Init
            // increments it.
            m_level_wave = GlobalLevelData.Instance.GetScrollLevelCount();
        }
        else
        {
            // In Infinite mode each EndlessNum step adds five waves. A scroll count of 3 with
            // EndlessNum 2 gives 3 + 1 * 5 = 8, and Init then plays wave 9.
            m_level_wave = GlobalLevelData.Instance.GetScrollLevelCount() + (GlobalLevelData.Instance.EndlessNum - 1) * 5;
        }
        // START_LEVEL records the seed before Init increments it.
        GlobalLevelData.Instance.START_LEVEL = m_level_wave;
        int maxlevelcount = GetMaxLevelCount();
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Infinite)
        {
            // Outside Infinite mode, m_level_count is seeded from the wave and capped by the
            // mode's level count; in Infinite mode SetScrollLevelData sets it. For example, a seed
            // of 0 gives 0, and Init raises it to 1.
            m_level_count = Mathf.Min(m_level_wave, maxlevelcount);
        }
        DataReportManager.instance.GameBeginTime = Time.time;
        // Init must come before LoadEnemys, because it builds the m_levelData that LoadEnemys
        // walks row by row.
        Init();
        LoadEnemys();
    }

    void GameStart(object arg)
    {

        // (int)arg unboxes, so callers must pass a boxed int, as Start does with 0.
        SendStart((int)arg);

        // The item_3 and item_1 buttons exist only in some scenes; each is switched on or off
        // according to its unlock state in ButtonUnblock.
        if (GameObject.Find("item_3") != null)
        {
            if (ButtonUnblock.Instance().GetIsShow("item_3"))
            {
                GameObject.Find("item_3").GetComponent<AddHpButton>().SetButtonStatus(true);
            }
            else
            {
                GameObject.Find("item_3").GetComponent<AddHpButton>().SetButtonStatus(false);
            }
        }

        if (GameObject.Find("item_1") != null)
        {

            if (ButtonUnblock.Instance().GetIsShow("item_1"))
            {
                GameObject.Find("item_1").GetComponent<ThrowGrenades>().SetButtonStatus(true);
            }
            else
            {
                GameObject.Find("item_1").GetComponent<ThrowGrenades>().SetButtonStatus(false);
            }
        }

        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            if ((int)GlobalLevelData.Instance.levelNum <= 5)
            {

                // For the first five Adventure levels, a stored record flag of 1 is promoted to 2
                // once the level starts; any other value is left as it is.
                if (PlayerPrefs.GetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 0) == 1)
                {
                    PlayerPrefs.SetInt("event_level_record" + GlobalLevelData.Instance.levelNum, 2);
                }
            }

            DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 8);
        }

        DataReportManager.instance.DotPointRecord(2);
    }

    void FirtstArrived()
    {
        // Adventure mode and modes with no next wave start spawning at once. PVP waits for the
        // PVP_BORN that LoadEnemys sends. PvpAsyn starts here only on wave 1, and HightLight
        // starts wave 2.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure || GlobalLevelData.Instance.NoNextWave())
        {
            vp_GlobalEvent.Send(EventName.START_BORN);
        }
        else
        {
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
            {
                return;
            }
            else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn && (int)m_level_wave == 1)
            {
                vp_GlobalEvent.Send(EventName.START_BORN);
            }
        }
    }


    void HightLight(GameDefine.MessageType mes, object o)
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            if (mes == GameDefine.MessageType.MSG_MASKSHOWDONE)
            {
                // After the PvpAsyn mask finishes showing, wave 1 shows pvpbase and later waves
                // show pvpbase2. The scene object and both children must exist.
                GameObject m_scene = GameObject.Find("scene");
                if ((int)m_level_wave == 1)
                {
                    m_scene.transform.Find("pvpbase").gameObject.SetActive(true);
                    m_scene.transform.Find("pvpbase2").gameObject.SetActive(false);
                }
                else
                {
                    m_scene.transform.Find("pvpbase").gameObject.SetActive(false);
                    m_scene.transform.Find("pvpbase2").gameObject.SetActive(true);
                }
            }

            // Wave 2 of PvpAsyn starts spawning here rather than from FirtstArrived.
            if (mes == GameDefine.MessageType.MSG_MASKSHOWDONE && (int)m_level_wave == 2)
            {
                vp_GlobalEvent.Send(EventName.START_BORN);
            }
        }
    }

    void StartBorn()
    {
        // Golden5 skips the table entirely, since LoadOneEnemy and GetWaveCount return early.
        // Instead it adds a balloon or parachute controller to SpawnController, which must exist.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
        {
            GameObject spawnController = GameObject.Find("SpawnController");
            if (GlobalData.CurGoldenMode == GameDefine.GOLDEN_MODE.g_ballon)
            {
                spawnController.AddComponent<BalloonController>();
            }
            else
            {
                spawnController.AddComponent<ParachuteController>();
            }
        }
        else
        {
            // The first START_BORN spawns the first group from models preloaded in Start. A later
            // one follows an Init that emptied m_allenemys, so LoadEnemys2 reloads the models over
            // several frames before spawning.
            if (!m_first)
            {
                StartCoroutine(LoadEnemys2());
            }
            else
            {
                AddNextCount();
                m_first = false;
            }
        }
    }
    /// <summary>
    /// True until the first START_BORN outside Golden5; StartBorn uses it to choose between
    /// spawning directly and reloading.
    /// </summary>
    private bool m_first = true;

    void Init()
    {
        // Prepares a wave: empties the collections, resets m_lastWave and the row cursor, advances
        // the wave and level counters, rebuilds m_levelData and counts rows per wave.
        // StartLoadEnemys calls it once, and EnemyDieEvent calls it by timer after each cleared
        // wave.
        vp_GlobalEvent.Send(EventName.RESUME_SHOOT);
        //
        ClearEnemy();
        m_lastWave = 1;
        m_currentEnemyCount = 0;
        // Must run before GetWaveCount and GetLevelConfigId, which read the new m_levelData and
        // m_level_count.
        SetScrollLevelData();
        GameModeManager.Instance.SetPvpGameMode(m_level_count);
        GetWaveCount();
        //
        if (GlobalLevelData.Instance.NoNextWave())
        {
            // With no next wave, the first wave announces NEWLEVEL and later waves start spawning
            // directly; otherwise NEWLEVEL is sent for every wave.
            if (m_level_wave == 1)
                vp_GlobalEvent.Send(EventName.NEWLEVEL);
            else
                vp_GlobalEvent.Send(EventName.START_BORN);
        }
        else
        {
            vp_GlobalEvent.Send(EventName.NEWLEVEL);
        }

        // Only Adventure and PVP configure scene items, using the config id of the new
        // m_level_count.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
        {
            //通知场景道具，加载自己的配置
            SingletonCS<SceneItemManager>.Instance.LoadConfigData(GlobalLevelData.Instance.GetLevelConfigData(), GetLevelConfigId());
            vp_GlobalEvent<SceneItemManager.SceneItemOption>.Send(EventName.SCENEITEMCREATE, SceneItemManager.SceneItemOption.Both);
            //
        }
    }

    void SetScrollLevelData()
    {
        // The scroll count is stored and saved under the level type before the increment.
        // StartLoadEnemys reads that pre-increment value back as its seed.
        GlobalLevelData.LEVEL_DATA lev = GlobalLevelData.Instance.GetCurrentLevelData();
        string level_type = lev.LEVEL_TYPE;
        GlobalLevelData.Instance.SetScrollLevelCount(m_level_wave);
        SaveManager.Instance.SaveMaxScrollLevel(level_type, m_level_wave);
        m_level_wave++;

        int lastindex = (int)m_level_count;

        // Outside Infinite mode the level advances by one and stops at m_maxLevel; with m_maxLevel
        // 3 the counts go 1, 2, 3, 3.
        m_level_count = Mathf.Min(m_level_count + 1, m_maxLevel);
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            // Infinite mode uses the wave number itself as the level up to m_maxLevel (60). Past
            // that, levels cycle from 60 by the endless table's row count: with 20 rows, wave 61
            // gives 61 % 20 + 60 = 61 and wave 80 gives 60.
            m_level_count = m_level_wave;
            if (m_level_wave > m_maxLevel)
            {
                m_level_count = (m_level_wave % endless_level.Instance().num()) + 60;
            }
        }

        m_levelData = GetScrollLessLevelData(m_level_count);
    }

    CSVReader GetScrollLessLevelData(int level_count)
    {
        // Fills the level_module CSV object with every row of the full level table whose level
        // column equals level_count. In Adventure the row's fileo column must also equal the
        // adventure level number. The comparison is by string, so a cell of "03" does not match
        // level 3.
        CSVReader csvData = GlobalLevelData.Instance.GetLevelDataData();
        CSVReader csvnew = ConfigManager.GetCsvData("level_module");
        csvnew.DataList.Clear();
        List<string> keys = new List<string>(csvData.Datadic.Keys);
        ObscuredInt fileo = GlobalLevelData.Instance.GetAdvenLevelNum();
        for (int i = 0; i < keys.Count; ++i)
        {
            string key = keys[i];
            Dictionary<string, string> tmp;
            if (csvData.Datadic.TryGetValue(key, out tmp))
            {
                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
                {
                    if (tmp["level"] == level_count.ToString() && tmp["fileo"] == fileo.ToString())
                        csvnew.DataList.Add(tmp);
                }
                else
                {
                    if (tmp["level"] == level_count.ToString())
                        csvnew.DataList.Add(tmp);
                }
            }
        }
        csvnew.RefreshDataDic();
        return csvnew;
    }

    void LoadEnemys()
    {
        // Preloads a model for every row in one frame. In PVP mode it then sends PVP_BORN, so
        // PVP_StartBorn spawns the first group.
        for (int i = 0; i < m_levelData.num(); i++)
        {
            LoadOneEnemy(i);
        }
        //PVP创建点位通知
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
        {
            vp_GlobalEvent.Send(EventName.PVP_BORN);
        }
    }

    IEnumerator LoadEnemys2()
    {
        // Yields a frame before and after each row, so 10 rows take about 20 frames. The first
        // group spawns only after every row is loaded.
        for (int i = 0; i < m_levelData.num(); i++)
        {
            yield return null;
            LoadOneEnemy(i);
            yield return null;
        }
        AddNextCount();
    }

    void LoadOneEnemy(int i)
    {
        // Golden5 spawns through its own controllers, so it loads no row models.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
        {
            return;
        }

        string id = m_levelData.get(i, "ID");
        // An enemy_ID of "-1" marks a row with no enemy; a warning is logged and the hostage part
        // still runs.
        string enemyId = m_levelData.getById(id, "enemy_ID");
        //敌人
        if (enemyId.Equals("-1"))
        {
            Debugger.LogWarning("can not find enemy in level_" + GlobalLevelData.Instance.GetCurrentSelectLevelName() + " ID=" + id);
        }
        else
        {
            if (ResoucesLoading.Instance == null) return;
            EnemyModel EnemyModel = ResoucesLoading.Instance.GetAndSetEnemy(enemyId);
            // SetEnemyData names the model and fills its guide fields before it enters
            // m_allenemys.
            SetEnemyData(id, "enemy", EnemyModel);
            LevelBoosAk la = EnemyModel.gameObject.GetComponent<LevelBoosAk>();
            // A model may already carry LevelBoosAk. It is removed, and in Adventure a fresh one
            // is bound to the new guideId.
            if (la)
            {
                Destroy(la); //当此脚本已挂载时，将脚本销毁
            }
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
            {
                LevelBoosAk ak = EnemyModel.gameObject.AddComponent<LevelBoosAk>();
                ak.setEnemyID(EnemyModel.guideId);
            }
            if (EnemyModel != null)
            {
                // The key is "enemy" plus the row ID; a repeated key makes Dictionary.Add throw.
                m_allenemys.Add(EnemyModel.ID, EnemyModel);
                EnemyModel.BehaviorTree.EnableBehavior();
            }
        }
        //人质
        if (GameModeManager.Instance.HavePeople())
        {
            // The hostage comes from the full level table: the row's id column names the episode
            // row, and a pm_ID of "-1" there means no hostage.
            CSVReader csvData = GlobalLevelData.Instance.GetLevelDataData();
            string episodeID = m_levelData.getById(id.ToString(), "id");
            string peopleId = csvData.getById(episodeID, "pm_ID");
            if (peopleId == "-1")
            {
                return;
            }
            EnemyModel people = ResoucesLoading.Instance.GetAndSetEnemy(peopleId);
            SetEnemyData(id, "people", people);
            if (people != null)
            {
                m_allenemys.Add(people.ID, people);
                people.BehaviorTree.EnableBehavior();
            }
        }
    }

    void GetWaveCount()
    {
        // Golden5 has no table rows to count.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5)
        {
            return;
        }

        // The last row's wave is taken as the highest wave, so rows are expected in wave order. A
        // row whose wave falls outside 1 to that value hits an absent key in the loop below and
        // throws.
        int count = m_levelData.getInt(m_levelData.num() - 1, "wave");

        for (int i = count; i > 0; i--)
        {
            m_waveCount[i] = 0;
        }

        // Rows with waves 1, 1, 2, 2, 2 give {1: 2, 2: 3}.
        for (int i = 0; i < m_levelData.num(); i++)
        {
            int w = m_levelData.getInt(i, "wave");

            m_waveCount[w] = m_waveCount[w] + 1;
        }
    }

    bool EventIsLastEnemy()
    {
        // Only Adventure can answer true, and only on the final level when one spawned enemy
        // remains and the cursor is on the last row. Answering true also disables the battle UI,
        // so the query changes state.
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Adventure)
        {
            return false;
        }
        if (m_level_wave == m_maxLevel && m_enemys.Count == 1 && m_currentEnemyCount >= m_levelData.num() - 1) //最后一场 
        {
            vp_GlobalEvent<bool>.Send(EventName.DISABLE_BATTLEUI, true);
            return true;
        }
        //
        return false;
    }

    void AddModelCache(object o)
    {
        // Timer callback with an object argument; the cast requires an EnemyModel.
        EnemyModel e = (EnemyModel)o;
        ResoucesLoading.Instance.AddModelCache(e);
    }

    /// <summary>
    /// 当敌人死亡
    /// </summary>
    /// <param name="e"></param>
    public virtual void EnemyDieEvent(EnemyModel e)
    {
        // The dead model is removed first, so GetWaveCont below does not count it and
        // m_enemys.Count reflects only the survivors.
        m_enemys.Remove(e);
        m_peoples.Remove(e);
        TimerUtil.In(4.5f, AddModelCache, e); //4.5秒后回收模型
        int tmpCount = m_currentEnemyCount + 1;
        // Checks the next unspawned row. A row of wave 2 or later is released when the previous
        // wave has at most enemy_number enemies alive and at most enemy_number rows unspawned. For
        // example, take a next row of wave 2 with enemy_number 1 and wave 1 fully spawned with 3
        // enemies. After the second death one is alive, 1 <= 1 holds, and the next group spawns.
        if (tmpCount <= m_levelData.num() - 1)
        {
            string id = m_levelData.get(tmpCount, "ID");
            int wave = m_levelData.getIntById(id, "wave");
            int lastWave = wave - 1;
            // Rows of wave 1 are never released through this path.
            if (wave > 1)
            {
                int count = GetWaveCont(lastWave);
                int num = m_levelData.getIntById(id, "enemy_number");
                int waveCount = m_waveCount[lastWave];
                if ((count <= num) && (waveCount <= num))
                {
                    DataReportManager.instance.LevelDetail(GlobalLevelData.Instance.GetCurrentSelectLevelName(), lastWave);
                    m_currentEnemyCount++;
                    AddNextCount();
                }
            }
        }
        //
        if (m_enemys.Count == 0 && m_currentEnemyCount >= m_levelData.num() - 1) //表示关卡结束关卡结束
        {
            #region 冒险模式下一波
            // Reached when no spawned enemy remains and the cursor is on the last row; hostages in
            // m_peoples do not hold this back. In Adventure, the last level sends success with the
            // killing enemy, and any other level hides the event mask and runs Init after
            // m_delayInit.
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
            {
                int maxlevel = m_maxLevel;
                if (m_level_wave == maxlevel)
                {
                    vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, e);
                    // m_waveCount.Count is the number of wave entries GetWaveCount created for the
                    // finished level.
                    DataReportManager.instance.LevelDetail(GlobalLevelData.Instance.GetCurrentSelectLevelName(), m_waveCount.Count);
                }
                else
                {
                    BattleUIManager.Instance.HideEventMask(false);
                    TimerUtil.In(m_delayInit, Init);
                }
            }
            #endregion
            #region 无尽模式下一波
            else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
            {
                BattleUIManager.Instance.HideEventMask(false);
                // Every fifth wave (5, 10, ...) sends the victory action and schedules no Init
                // from here. Other waves stop shooting, idle the player and run Init after 2
                // seconds.
                if (m_level_wave % 5 == 0)
                {
                    vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Victory, 11);
                }
                else
                {
                    vp_GlobalEvent.Send(EventName.CANCEL_SHOOT);
                    vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, 11);
                    TimerUtil.In(2f, Init);
                }
            }
            #endregion
            #region PVP异步下一波
            else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
            {
                int maxlevel = m_maxLevel;
                if (m_level_wave == maxlevel)
                {
                    vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, e);
                }
                else
                {
                    BattleUIManager.Instance.HideEventMask(false);
                    TimerUtil.In(m_delayInit, Init);
                }
            }
            #endregion
            else
            {
                // Golden1 ends on the last level or hides the mask and runs Init after
                // m_delayInit. Golden3 to Golden5 do the same without hiding the mask. Other
                // golden modes continue only when there is no next wave, and non-golden modes not
                // handled above do nothing here.
                if (GlobalLevelData.Instance.IsGolden())
                {
                    if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
                    {
                        int maxlevel = m_maxLevel;
                        if (m_level_wave == maxlevel)
                        {
                            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, e);
                        }
                        else
                        {
                            BattleUIManager.Instance.HideEventMask(false);
                            TimerUtil.In(m_delayInit, Init);
                        }
                    }
                    else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden3 ||
                        GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden4 ||
                        GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5
                        )
                    {
                        int maxlevel = m_maxLevel;
                        if (m_level_wave == maxlevel)
                        {
                            vp_GlobalEvent<EnemyModel>.Send(EventName.GAMESUCESS_MODE, e);
                        }
                        else
                        {
                            TimerUtil.In(m_delayInit, Init);
                        }
                    }
                    else
                    {
                        if (GlobalLevelData.Instance.NoNextWave())
                        {
                            TimerUtil.In(m_delayInit, Init);
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// 获取此类模式下的最大关卡数
    /// </summary>
    /// <returns></returns>
    public int GetMaxLevelCount()
    {
        // Adventure counts config rows named levelNum_1 to levelNum_5 and stops at the first whose
        // no column reads -1, so the result is 0 to 5; with rows _1 to _3 present it is 3.
        // Infinite is fixed at 60, and other modes use the config row count.
        int maxLevelNum = 0;
        CSVReader configData = GlobalLevelData.Instance.GetLevelConfigData();
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            for (int i = 1; i <= 5; i++)
            {
                int levelNum = configData.getIntById(GlobalLevelData.Instance.levelNum + "_" + i, "no");//获取NO的值
                if (levelNum == -1)
                {
                    break;
                }
                maxLevelNum++;
            }
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            maxLevelNum = 60;
        }
        else
        {
            maxLevelNum = configData.num();
        }

        return maxLevelNum;
    }

    int GetWaveCont(int lastWave)
    {
        // Counts the spawned, living enemies in m_enemys tagged with the given wave.
        int count = 0;
        for (int i = 0; i < m_enemys.Count; i++)
        {
            if (lastWave == m_enemys[i].Wave)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// 添加下一波
    /// </summary>
    void AddNextCount()
    {
        // Spawns the row under the cursor, plus its hostage when the mode has them. It keeps
        // advancing the cursor while the next row has the same wave and enemy_number. From cursor
        // 0, rows (wave, enemy_number) of (1,3), (1,3), (2,1) spawn rows 0 and 1 and leave the
        // cursor at 1, and row 2 waits for EnemyDieEvent.
        string id = m_levelData.get(m_currentEnemyCount, "ID");
        AddEnemy(id);

        if (GameModeManager.Instance.HavePeople())
        {
            AddPeople(id);
        }

        int nextEnemy = m_currentEnemyCount + 1;
        if (nextEnemy <= m_levelData.num() - 1)
        {
            string nextId = m_levelData.get(nextEnemy, "ID");

            if (m_levelData.getIntById(nextId, "wave") == m_levelData.getIntById(id, "wave") &&
                m_levelData.getIntById(nextId, "enemy_number") == m_levelData.getIntById(id, "enemy_number"))
            {
                m_currentEnemyCount++;

                AddNextCount();
            }
        }
    }



    /// <summary>
    /// 添加敌人
    /// </summary>
    /// <param name="id"></param>
    void AddEnemy(string id)
    {
        // After game over nothing spawns, and the unspawned-row tally is left unchanged.
        if (PlayerDataManager.GetInstance().GetIsGameOver())
        {
            return;
        }
        int currentWave = m_levelData.getIntById(id, "wave");
        if (currentWave > (int)m_lastWave)
            m_lastWave = currentWave;

        // The tally drops for every row that reaches this point, even when no model is found for
        // it below.
        m_waveCount[currentWave] = m_waveCount[currentWave] - 1;
        string spawn_pos = m_levelData.getById(id, "spawn_pos");
        string[] attack_pos = m_levelData.getArrayById(id, "attack_pos");
        // spawn_delay is read as an int, so delays are whole numbers.
        float delayActive = m_levelData.getIntById(id, "spawn_delay");
        EnemyModel enemyModel = GetEnemy(id);
        if (enemyModel == null)
        {
            Debugger.LogWarning("can not find currentEnemyCount id=" + id);
            return;
        }
        enemyModel.Wave = currentWave;
        enemyModel.spawn_pos = spawn_pos;
        enemyModel.attack_pos = attack_pos;

        // Placement uses the spawnPoint_ child of bornPoint named by spawn_pos; a warning is
        // logged when that child is not found.
        Transform spawn = Instance.BornPoint.Find("spawnPoint_" + spawn_pos);
        //
        if (!spawn) Debugger.LogWarning("can not find spawnPoint_" + enemyModel.spawn_pos);
        enemyModel.transform.position = spawn.position;
        enemyModel.transform.rotation = spawn.rotation;
        //出生点空中坐标
        Transform drop = Instance.DropPoint.Find("dropPoint_" + spawn_pos);
        if (drop)
        {
            enemyModel.airborne = true;
            enemyModel.targetDropPos = drop.position;
        }
        // A show_inDoor value of 1 sets teleport; any other value leaves teleport as it was.
        int teleport = m_levelData.getIntById(id, "show_inDoor");
        if (teleport == 1) enemyModel.teleport = true;

        enemyModel.DelayActive = delayActive;
        //
        if (GameModeManager.GameMode != 5)
        {
            // Outside GameMode 5 activation is timed here; in GameMode 5 it waits for ActiveEnemys
            // on PEOPLE_ARRIVED.
            TimerUtil.In(delayActive, ActiveEnemy, enemyModel);
        }
        //添加到当前波列表
        m_enemys.Add(enemyModel);
    }

    void AddPeople(string id)
    {
        // Returns quietly when the row had no hostage model, for example when pm_ID was -1 in
        // LoadOneEnemy.
        EnemyModel peopleModel = GetPeople(id);

        if (peopleModel == null)
            return;

        // Hostage settings come from the episode row of the full level table, found through the
        // row's id column, not from m_levelData.
        CSVReader csvData = GlobalLevelData.Instance.GetLevelDataData();
        string episodeID = m_levelData.getById(id.ToString(), "id");
        string peopleSpawn = csvData.getById(episodeID, "pm_spawn");
        int currentWaveP = csvData.getIntById(episodeID, "wave");
        float delayActive = csvData.getIntById(episodeID, "pm_delay");
        string[] attack_pos = csvData.getArrayById(episodeID, "pm_move");
        peopleModel.Wave = currentWaveP;
        peopleModel.spawn_pos = peopleSpawn;
        peopleModel.attack_pos = attack_pos;
        m_stringBuilder.Clear();
        m_stringBuilder.Append("spawnPoint_");
        m_stringBuilder.Append(peopleSpawn);
        Transform spawn = Instance.BornPoint.Find(m_stringBuilder.GetString());
        if (!spawn) Debugger.LogWarning("can not find spawnPoint_" + peopleSpawn);
        peopleModel.transform.position = spawn.position;
        peopleModel.transform.rotation = spawn.rotation;
        // Hostages are always activated by timer, even in GameMode 5.
        TimerUtil.In(delayActive, ActiveEnemy, peopleModel);
        m_peoples.Add(peopleModel);
    }

    void ActiveEnemys()
    {
        // Schedules only enemies not yet Loaded, each after its own DelayActive, so an enemy
        // already shown is not activated again.
        for (int i = 0; i < m_enemys.Count; i++)
        {
            EnemyModel e = m_enemys[i];
            if (!e.Loaded)
            {
                TimerUtil.In(e.DelayActive, ActiveEnemy, e);
            }
        }
    }

    void ActiveEnemy(object m)
    {
        // Timer callback that makes a spawned model live: full HP, Loaded, animator always
        // animating and active, and the update flag on.
        if (PlayerDataManager.GetInstance().GetIsGameOver())
        {
            return;
        }

        EnemyModel enemyModel = (EnemyModel)m;
        enemyModel.Enemy_CurrentHp = enemyModel.enemy_HP;
        enemyModel.Loaded = true;
        enemyModel.Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        enemyModel.Animator.gameObject.SetActive(true);
        //
        if (enemyModel.Borndelay.Length > 0)
        {
            // Borndelay, taken from the guide table's born_delay, holds a guide id at [0] and a
            // delay at [1], so a non-empty array must have both. The delay is parsed with the
            // invariant culture, so "1.5" means 1.5 on any device locale; if parsing fails the
            // delay is 0.
            float delay_CanShoot = 0;
            float.TryParse(enemyModel.Borndelay[1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out delay_CanShoot);
            TimerUtil.In(delay_CanShoot, SendGuid, enemyModel.Borndelay[0]);
        }

        enemyModel.m_isUpdate = true;
        if (enemyModel.enemy_type == 25 || enemyModel.enemy_type == 27)
        {
            enemyModel.SetTankDeadState(Color.white);
        }
    }

    void SendGuid(object guid)
    {
        // Parses the guide id string and sends GUIDE_START with it when the value is not negative.
        string id = (string)guid;
        int gid = -1;
        int.TryParse(id, out gid);
        if (gid > -1)
            vp_GlobalEvent<int>.Send("GUIDE_START", gid);
    }

    /// <summary>
    /// 设置敌人的编号、名称与指引数据
    /// </summary>
    void SetEnemyData(string id, string pre, EnemyModel m)
    {
        // ID joins the prefix ("enemy" or "people") with the row ID, e.g. enemy7, and GetEnemy and
        // GetPeople rebuild that key for lookup. Level_ID keeps the bare row ID.
        m.ID = pre + id;
        m.Level_ID = id;
        // Lets the model set up its drop items; no receiver is required.
        vp_TargetEvent.Send(m, EventName.SET_DROP_ITEM, vp_TargetEventOptions.DontRequireReceiver);

        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            // Adventure names the object <config id>_<ID>, appending _1 for enemy_type 11, and
            // uses that name as the key into the guide table. A config id A with ID enemy7 gives
            // A_enemy7.
            string lvStr = string.Empty;
            if (m.enemy_type == 11)
            {
                m_stringBuilder.Clear();
                m_stringBuilder.Append(GetLevelConfigId());
                m_stringBuilder.Append("_");
                m_stringBuilder.Append(m.ID);
                m_stringBuilder.Append("_1");
                lvStr = m_stringBuilder.GetString();
                m.gameObject.name = lvStr;
            }
            else
            {
                m_stringBuilder.Clear();
                m_stringBuilder.Append(GetLevelConfigId());
                m_stringBuilder.Append("_");
                m_stringBuilder.Append(m.ID);
                lvStr = m_stringBuilder.GetString();
                m.gameObject.name = lvStr;
            }

            // The guide fields read here are stored on the model; ActiveEnemy later consumes
            // Borndelay.
            string enemyName = levelGuide.Instance().getById(lvStr, "enemyname");
            string arrived = levelGuide.Instance().getById(lvStr, "arrived");
            m.Arrived = arrived;
            string killed = levelGuide.Instance().getById(lvStr, "killed");
            m.Killed = killed;
            string fire = levelGuide.Instance().getById(lvStr, "fire");
            m.GuidFire = fire;
            int blood = levelGuide.Instance().getIntById(lvStr, "blood1");
            m.GuidBlood1 = blood;
            m.guideKilled = levelGuide.Instance().getIntById(lvStr, "guideKilled");
            int bloodguide = levelGuide.Instance().getIntById(lvStr, "blood1_guide");
            m.GuidBlood1Guide = bloodguide;
            string[] borndelay = levelGuide.Instance().getArrayById(lvStr, "born_delay");
            m.Borndelay = borndelay;
            m.guideId = lvStr;
        }
        else
        {
            // Outside Adventure the guide fields are set to -1 and Borndelay is empty, so
            // ActiveEnemy schedules no guide.
            m.Arrived = "-1";
            m.Killed = "-1";
            m.GuidFire = "-1";
            m.guideKilled = -1;
            m.GuidBlood1 = -1;
            m.Borndelay = new string[0];
            m.gameObject.name = GetLevelConfigId() + "_" + m.ID;
        }
    }

    /////////////////
    public EnemyModel GetEnemy(string id)
    {
        EnemyModel e;
        // Expects the bare row ID; returns null when no model was loaded for it.
        m_allenemys.TryGetValue("enemy" + id, out e);
        return e;
    }

    public EnemyModel GetPeople(string id)
    {
        EnemyModel e;
        m_allenemys.TryGetValue("people" + id, out e);
        return e;
    }

    /// <summary>
    /// 停止所有敌人
    /// </summary>
    public void StopAllEnemys()
    {
        // Only Loaded models are stopped, so preloaded models not yet activated are skipped.
        // Unity's bool check also skips destroyed objects.
        foreach (KeyValuePair<string, EnemyModel> pair in m_allenemys)
        {
            EnemyModel e = pair.Value;
            if (e && e.Loaded)
            {
                e.Stop();
            }
        }
    }

    public void PauseAllEnemys()
    {
        // Same filter as StopAllEnemys: only live, Loaded models are paused.
        foreach (KeyValuePair<string, EnemyModel> pair in m_allenemys)
        {
            EnemyModel e = pair.Value;
            if (e && e.Loaded)
            {
                e.Pause();
            }
        }
    }

    /// <summary>
    /// 继续所有的敌人
    /// </summary>
    public void ResumeAllEnemys()
    {
        // Same filter as the stop and pause loops.
        foreach (KeyValuePair<string, EnemyModel> pair in m_allenemys)
        {
            EnemyModel e = pair.Value;
            if (e && e.Loaded)
            {
                e.Resume();
            }
        }
    }
    /// <summary>
    /// 将所有的敌人相关模型隐藏掉
    /// </summary>
    public void DisappearAllEnemys()
    {
        // Unlike the loops above, every model is stopped and hidden, loaded or not.
        foreach (KeyValuePair<string, EnemyModel> pair in m_allenemys)
        {
            EnemyModel e = pair.Value;
            if (e)
            {
                e.Stop();
                e.Disappear();
            }
        }
        //清理所有残留特效
        DecalManager.Instance.RemoveAllEffect();
    }

    /// <summary>
    /// 获取某个种类的敌人数量
    /// </summary>
    /// <param name="enemy_type"></param>
    /// <returns></returns>
    public int GetEnemyCount(int enemy_type)
    {
        // Answers ENEMY_TYPE_COUNT by counting every model of the wave with a matching enemy_type
        // and HP above zero.
        int count = 0;
        foreach (KeyValuePair<string, EnemyModel> pair in m_allenemys)
        {
            EnemyModel e = pair.Value;
            if (e)
            {
                if (e.enemy_type == enemy_type && e.Enemy_CurrentHp > 0) count++;
            }
        }
        return count;
    }

    public int GetAvtiveEnemyCount()
    {
        // Spawned enemies not yet dead, whether or not their delayed activation has run.
        return m_enemys.Count;
    }

    public List<Transform> GetActiveEnemys()
    {
        // Keeps only living, Loaded enemies; the returned list is the shared m_activeEnemys.
        m_activeEnemys.Clear();

        for (int i = 0; i < m_enemys.Count; i++)
        {
            EnemyModel e = m_enemys[i];
            if (e && e.Enemy_CurrentHp > 0 && e.Loaded)
            {
                m_activeEnemys.Add(e.transform);
            }
        }
        return m_activeEnemys;
    }

    public List<Transform> GetActiveEnemysBodyPoint()
    {
        m_activeEnemyshitPoint.Clear();

        for (int i = 0; i < m_enemys.Count; i++)
        {
            EnemyModel e = m_enemys[i];
            // Takes the first body point of each living, Loaded enemy; enemies with no body points
            // are left out.
            if (e && e.Enemy_CurrentHp > 0 && e.Loaded && e.BodyPoint.Length > 0)
            {
                m_activeEnemyshitPoint.Add(e.BodyPoint[0].transform);
            }
        }
        return m_activeEnemyshitPoint;
    }

    public void SetActiveEnemyStatu(int statu)
    {
        foreach (EnemyModel e in m_enemys)
        {
            // Boss shooters are excluded. Every other live enemy gets an EffectOnEnemy component
            // on first use and receives the invincible-effect event with statu.
            if (e.enemy_type != (int)EnemyModel.E_ENEMY_TYPE.BOSSSHOOTER && e.Loaded && e.Enemy_CurrentHp > 0)
            {
                EffectOnEnemy te = e.transform.transform.GetComponent<EffectOnEnemy>();
                if (te == null)
                {
                    te = e.gameObject.AddComponent<EffectOnEnemy>();
                }
                vp_TargetEvent<EnemyModel, int>.Send(te.transform, EventName.ENEMY_EFFECT_INVICCIBLE, e, statu, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
    }

    public string GetLevelConfigId()
    {
        // Reads m_level_count, so the result changes when Init advances the level.
        return GlobalLevelData.Instance.GetLevelConfigId(m_level_count);
    }

    private void RemoveAllEnemy()
    {
        // Returns every wave model to the ResoucesLoading cache without emptying m_allenemys.
        foreach (KeyValuePair<string, EnemyModel> pair in m_allenemys)
        {
            EnemyModel e = pair.Value;
            if (e)
            {
                ResoucesLoading.Instance.AddModelCache(e);
            }
        }
    }

    /// <summary>
    /// Registered for PLAYER_DOWN_ACTION; playerUNLock passes true to HideEventMask on
    /// PLAYER_UN_LOCK.
    /// </summary>
    public void playerDownAction()
    {
        vp_GlobalEvent.Send(EventName.GIVEUPFIRE);//放弃开枪
        BattleUIManager.Instance.HideEventMask(false);
        vp_GlobalEvent<bool>.Send(EventName.CROUCH, true);//用于展示死掉动画
    }

    public void playerUNLock()
    {
        BattleUIManager.Instance.HideEventMask(true);
    }
    /// <summary>
    /// 第一次引导结束后淡入黑屏并显示提示文字
    /// </summary>
    public void showFade()
    {
        // Runs on LEVEL1_GUID_OVER. The isFade flag lets only the first call per load start the
        // fade, and the guide pass is forced first.
        if (isFade)
        {
            isFade = false;
            //强制指引
            GuideSystem.Instance().GuideLevelPass(true);
            addFade("盾王逃跑了，继续追击!");

        }
    }
    /// <summary>
    /// 添加淡入动画
    /// </summary>
    /// <param name="textContent"></param>
    public void addFade(string textContent)
    {
        // Stores the text for fadeOver, creates the fadeSystem prefab and renders its canvas
        // through the scene UI's UICamera. It then fades fadeImage's alpha to 1 over 2 seconds,
        // and fadeOver runs when the fade completes.
        AudioMusicManager.PlayEffectByID("C_Famale_A_Speak073_CHT");
        m_textContent = textContent;
        m_fade = Instantiate(Resources.Load("items/fadeSystem")) as GameObject;
        Canvas canvas = m_fade.transform.Find("fadeCanvas").GetComponent<Canvas>();
        canvas.worldCamera = m_sceneUI.transform.Find("UICamera").gameObject.GetComponent<Camera>();
        Image image = canvas.transform.Find("fadeImage").GetComponent<Image>();
        DOTween.Sequence().
            Append(image.DOFade(1, 2)).
            OnComplete(() =>
            {
                fadeOver();
            });
    }

    public void fadeOver()
    {
        // Needs the m_fade that addFade created. It shows m_textContent through the TextPopEffect
        // on the fade image and records level event 5.
        TextPopEffect tpe = m_fade.transform.Find("fadeCanvas/fadeImage").GetComponent<TextPopEffect>();
        tpe.ShowTextContent(m_textContent);
        DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 5);
    }

    /// <summary>
    /// 关闭生怪计时器
    /// </summary>
    void StopBorn()
    {
        // Runs on GAME_END. It passes the name of the activation callback that AddEnemy,
        // AddPeople, PVP_AddEnemy and ActiveEnemys schedule through TimerUtil.In.
        TimerUtil.CancelAll("ActiveEnemy");
    }

    void PVP_StartBorn()
    {
        // Runs on PVP_BORN, which LoadEnemys sends in PVP mode after preloading.
        PVP_AddNextCount();
    }
    /// <summary>
    /// PVP下一波
    /// </summary>
    void PVP_AddNextCount()
    {
        // Groups rows like AddNextCount: consecutive rows sharing wave and enemy_number spawn
        // together. It spawns no hostages and goes through PVP_AddEnemy.
        string id = m_levelData.get(m_currentEnemyCount, "ID");
        PVP_AddEnemy(id);

        int nextEnemy = m_currentEnemyCount + 1;
        if (nextEnemy <= m_levelData.num() - 1)
        {
            string nextId = m_levelData.get(nextEnemy, "ID");

            if (m_levelData.getIntById(nextId, "wave") == m_levelData.getIntById(id, "wave") &&
                m_levelData.getIntById(nextId, "enemy_number") == m_levelData.getIntById(id, "enemy_number"))
            {
                m_currentEnemyCount++;

                PVP_AddNextCount();
            }
        }
    }

    /// <summary>
    /// 添加敌人
    /// </summary>
    /// <param name="id"></param>
    void PVP_AddEnemy(string id)
    {
        if (PlayerDataManager.GetInstance().GetIsGameOver())
        {
            return;
        }
        int currentWave = m_levelData.getIntById(id, "wave");
        if (currentWave > (int)m_lastWave)
            m_lastWave = currentWave;

        m_waveCount[currentWave] = m_waveCount[currentWave] - 1;
        string spawn_pos = m_levelData.getById(id, "spawn_pos");
        string[] attack_pos = m_levelData.getArrayById(id, "attack_pos");
        // Besides the fields AddEnemy reads, PVP rows carry team, grenade and rpg counts, and the
        // ID column is read again as an int to index the role table.
        float delayActive = m_levelData.getIntById(id, "spawn_delay");
        //PVP数据
        int pvp_team = m_levelData.getIntById(id, "enemy_team");
        int pvp_Grenade = m_levelData.getIntById(id, "grenade_count");
        int pvp_Rpg = m_levelData.getIntById(id, "rpg_count");
        int pvp_enemyID = m_levelData.getIntById(id, "ID");
        //封装一个对象

        EnemyModel enemyModel = GetEnemy(id);
        if (enemyModel == null)
        {
            Debugger.LogWarning("can not find currentEnemyCount id=" + id);
            return;
        }
        enemyModel.Wave = currentWave;
        enemyModel.spawn_pos = spawn_pos;
        enemyModel.attack_pos = attack_pos;

        // The role must already be in the AllTeam table under this ID. Its stats are overwritten
        // from the row and the model, and its kill and death counters are reset.
        PvpRoleData role = PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.AllTeam][pvp_enemyID];
        role.m_id = pvp_enemyID;
        role.m_kill = 0;
        role.m_dead = 0;
        role.m_grenadeCount = pvp_Grenade;
        role.m_rpgCount = pvp_Rpg;
        role.m_team = (EnemyModel.E_PVP_TEAM)pvp_team;
        role.m_weaponID = enemyModel.wpn_all_ID;
        role.m_blood = enemyModel.enemy_HP;
        role.m_attack = enemyModel.enemy_atk;
        role.m_defend = enemyModel.Enemy_def;
        // Player-team roles become partners: Partner layer, a PartnerTag and an entry in the
        // player team. Enemy-team roles join the enemy team, and any other team joins neither.
        if (role.m_team == EnemyModel.E_PVP_TEAM.Player)
        {
            enemyModel.gameObject.layer = Layers.Partner;
            enemyModel.gameObject.AddComponent<PartnerTag>();
            PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam].Add(role);
        }
        else if (role.m_team == EnemyModel.E_PVP_TEAM.Enemy)
        {
            PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.EnemyTeam].Add(role);
        }
        enemyModel.PvpRoleData = role;

        Transform spawn = Instance.BornPoint.Find("spawnPoint_" + spawn_pos);
        //

        if (!spawn) Debugger.LogWarning("can not find barrierAI_" + enemyModel.spawn_pos);
        // Only the position is copied here; rotation stays as it was.
        enemyModel.transform.position = spawn.position;
        TimerUtil.In(delayActive, ActiveEnemy, enemyModel);
        // Non-tank units get their label through ENEMY_NAME_CREATE sent to m_namep.
        if (enemyModel.enemy_type != (int)EnemyModel.E_ENEMY_TYPE.TANK)//血条
        {
            vp_TargetEvent<EnemyModel>.Send(enemyModel.m_namep, EventName.ENEMY_NAME_CREATE, enemyModel, vp_TargetEventOptions.DontRequireReceiver);
        }

        //添加到当前波列表
        m_enemys.Add(enemyModel);
    }
    /// <summary>
    /// 得到队伍对应的模型
    /// </summary>
    /// <param name="team"></param>
    /// <returns></returns>
    public List<EnemyModel> GetEnemiesByETeam(EnemyModel.E_PVP_TEAM team)
    {
        // Builds a new list on each call from every wave model whose PvpRoleData team matches;
        // PVP_AddEnemy is what assigns PvpRoleData.
        List<EnemyModel> list = new List<EnemyModel>();
        if (null == m_allenemys)
        {
            return list;
        }

        var enumt = m_allenemys.GetEnumerator();
        while (enumt.MoveNext())
        {
            EnemyModel enemy = enumt.Current.Value;
            if (enemy.PvpRoleData.m_team == team)
            {
                list.Add(enemy);
            }
        }

        return list;
    }

    public EnemyModel GetRamdonEnemyByETeam(EnemyModel.E_PVP_TEAM team)
    {
        EnemyModel model = null;
        List<EnemyModel> list = GetEnemiesByETeam(team);
        int t = list.Count;

        if (0 == t)
        {
            return model;
        }

        // Picks uniformly among the matching models. Next excludes its upper bound, so the index
        // runs from 0 to t-1; null is returned when nothing matches.
        System.Random random = new System.Random();
        int index = random.Next(0, t);
        model = list[index];
        return model;
    }

    public List<EnemyModel> GetModels(List<string> ids)
    {
        // Keeps the models whose ID (prefix plus row ID, e.g. enemy7) is in ids. The order follows
        // the dictionary, not ids, and a repeated id adds nothing extra.
        List<EnemyModel> list = new List<EnemyModel>();
        if (null == m_allenemys)
        {
            return list;
        }

        var enumt = m_allenemys.GetEnumerator();

        while (enumt.MoveNext())
        {
            EnemyModel model = enumt.Current.Value;
            string id = model.ID;
            if (ids.Exists(x => x == id))
            {
                list.Add(model);
            }
        }
        return list;
    }
 

}
