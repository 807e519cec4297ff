/*
 * Builds and drives the battle-screen HUD, laid out differently for each game mode read from
 * GlobalLevelData. Awake caches scene objects, calls ModifyUI to instantiate mode-specific prefabs
 * under m_joyRoot, and subscribes handlers to vp_GlobalEvent according to the current mode;
 * OnDestroy removes the same subscriptions. Most handlers briefly show a prefab or child object
 * and hide it again through TimerUtil or a DOTween callback. Other scripts reach the HUD through
 * the static Instance to toggle the event mask, the joystick and camera control, tips, and a
 * running gold count.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class BattleUIManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so Instance returns null for anything that reads it before this component
	/// has awoken.
	/// </summary>
	static BattleUIManager m_instance = null;

    public static BattleUIManager Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Priority levels for HideEventMask: a lower number outranks a higher one, so E_Top at -100
    /// outranks everything and E_commom at 12 is the resting level.
    /// </summary>
    public enum HideMaskType
    {
		E_Top = -100,
        E_Camera = 0,
        E_CameraRoot = 1,
		E_PlayerRoot = 2,
        E_Player = 3,
		E_GameMode = 4,
        E_EnemyMan = 5,
        E_BulletEffect = 6,
        E_Reborn = 7,
        E_Pause = 8,
        E_HP = 9,
        E_BulletBtn = 10,
        E_Arrive = 11,
        E_commom = 12,
    }

    /// <summary>
    /// Level of whoever last showed the event mask; it drops back to E_commom whenever the mask is
    /// hidden.
    /// </summary>
    private HideMaskType m_hideMaskType = HideMaskType.E_commom;
    private Transform m_joyRoot;
    /// <summary>
    /// Awake already sets m_joyRoot to this transform, so the null fallback only matters if the
    /// getter is read before Awake.
    /// </summary>
    public Transform JoyRoot
    {
        get
        {
            if (m_joyRoot == null)
            {
                m_joyRoot = this.transform;
            }
            return m_joyRoot;
        }
    }

    private AddBulletButtonPress m_AddBulletButton = null;
    private ChangeWeapon m_changeWeapon = null;
    private AddBulletButtonPress m_addBulletScript = null;
    private GoldUITopManager m_GoldUITop = null;
    private UIBattleCollect m_CollectPanel = null;
    private GameObject m_hitHeavyImage = null;
    private GameObject m_hitHeadEffect = null;
    private Text m_noSniper = null;	
    private bool m_noSniperIsShown = false;
    private ShowTips m_showTips = null;
    private GameObject m_EventMask = null;
    private int BulletState;
    private Text m_scoreT = null;
    private Text m_highestScoreT = null;
    private Text m_waveDesT = null;
    private GameObject m_sceneui = null;
    private Joystick m_Joystick = null;
    private FPSCameraController m_camCtl = null;
    private Camera m_UICamera = null;
    private int m_GameGold;
    private BossUIMgr m_uiBossMgr = null;
    private Text m_droneSkillText = null;
    private Base.NonAllocStringBuilder stringBuilder;
    private Tweener tweenAnchor;
    private Sequence seq;
    private GameObject m_ShotHostage = null;
    private GameObject m_modeDescribe = null;
    private Text m_modeDescribeText = null;
    private Image m_modeDescribeBg = null;

    /// <summary>
    /// Order matters here: m_joyRoot must be set before ModifyUI, because every InitUI call parents
    /// new prefabs under it. GameModeManager is initialised before ModifyUI, which asks it
    /// IsVehicleMode. The alert prefabs that ModifyUI creates, including BossUI, exist before any
    /// event handler can fire.
    /// </summary>
    void Awake()
    {
        m_instance = this;
        stringBuilder = new Base.NonAllocStringBuilder(50);
        m_joyRoot = this.transform;
        m_AddBulletButton = GetComponentInChildren<AddBulletButtonPress>();
        m_changeWeapon = GetComponentInChildren<ChangeWeapon>();
        // The joystick is found by scene-wide name rather than under this transform; if it is
        // absent, m_Joystick stays null and GetJoystick and SetTouchEnable would have nothing to
        // use.
        m_sceneui = GameObject.Find("joyStickControl");

        if (m_sceneui != null)
        {
            m_Joystick = m_sceneui.GetComponent<Joystick>();
            if (m_Joystick == null)
            {
				Debugger.LogWarning("Get Joystick fail");
            }
        }

        if (m_UICamera == null)
        {
			m_UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
        }
			
		if (m_camCtl == null)
		{
			m_camCtl = Camera.main.gameObject.GetComponent<FPSCameraController>();
		}

        GameModeManager.Instance.Init();

        ModifyUI();

        m_EventMask = GameObject.Find("eventPanel").transform.Find("eventImage").gameObject;
        // The event mask starts hidden at the default E_commom level, which also resets
        // m_hideMaskType.
        HideEventMask(true);


        // Each mode subscribes to its own set of events; OnDestroy repeats this branching so the
        // unsubscriptions match.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            vp_GlobalEvent<EnemyModel, int, int>.Register(EventName.SCORE_SHOW, ShowScore);
            vp_GlobalEvent.Register(EventName.PLAYER_FIRST_ARRIVED, ShowNewLevel);

            vp_GlobalEvent.Register(EventName.CREATE_DRONE_SKILL, CreateDroneSkill);
            vp_GlobalEvent<bool, string>.Register(EventName.SHOW_DRONE_SKILL_TEXT, ShowDroneSkillText);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
        {
            vp_GlobalEvent.Register(EventName.PLAYER_FIRST_ARRIVED, ShowNewLevel);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            vp_GlobalEvent<DropItem>.Register(EventName.DROPITEM, ShowDropDes);
            vp_GlobalEvent.Register(EventName.PLAYER_FIRST_ARRIVED, CheckMaxCELeaseWeapon);

            vp_GlobalEvent.Register(EventName.CREATE_DRONE_SKILL, CreateDroneSkill);
            vp_GlobalEvent<bool, string>.Register(EventName.SHOW_DRONE_SKILL_TEXT, ShowDroneSkillText);

            vp_GlobalEvent.Register(EventName.MODE_DESCRIBE, ModeDescribe);

            // When the level has people in it, the BigSkill control is hidden in Adventure mode.
            if(GameModeManager.Instance.HavePeople())
            {
                var bigSkill = transform.Find("BigSkill");
                if(bigSkill)
                    bigSkill.gameObject.SetActive(false);
            }

            CreateCollectUI();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
        {
            // The PVP count panel comes from a prefab, and its PvpABlood child is kept hidden
            // until ShowABlood flashes it.
            Transform t = CreatePvpCountPanel();
            m_ABlood = t.Find("PvpABlood");
            m_ABlood.gameObject.SetActive(false);
        }
        ShowDebugUI();

		// The handlers registered from here on apply in every mode, so the children they toggle
		// are looked up and mostly hidden up front.
		m_droneSkillText = transform.Find("DroneSkillText").GetComponent<Text>();
		m_droneSkillText.gameObject.SetActive(false);

		m_hitHeavyImage = transform.Find("HitHeavyImage").gameObject;
		vp_GlobalEvent.Register(EventName.SHOW_HIT_HEAVY, ShowHitHeavy);

		m_hitHeadEffect = transform.Find("ef_baotou").gameObject;
		vp_GlobalEvent.Register(EventName.HIT_HEAD_EFFECT, ShowHitHeadEffect);

		m_ShotHostage = transform.Find("ShotHostage").gameObject;
		m_ShotHostage.SetActive(false);
		vp_GlobalEvent.Register(EventName.SHOWSHOTHOSTAGE, ShowShotHostage);

        m_modeDescribe = transform.Find("ModeDescribe").gameObject;
        m_modeDescribeText = transform.Find("ModeDescribe/ModeDescribeText").GetComponent<Text>();
        m_modeDescribeText.text = string.Empty;
        m_modeDescribeBg = transform.Find("ModeDescribe/BG").GetComponent<Image>();
        m_modeDescribeBg.gameObject.SetActive(false);

		vp_GlobalEvent.Register(EventName.PVPABLOOD, ShowABlood);
		m_noSniper = transform.Find ("NoSniper").GetComponent<Text> ();

		vp_GlobalEvent.Register(EventName.NO_SNIPER, ShowNoSniper);
    }


	/// <summary>
	/// Runs after every Awake, so the score text created in ModifyUI already exists. Sending
	/// SETSCORE with 0 resets the score elsewhere, and the labels are then filled with 0 and the
	/// saved best under the "maxInfinite" key.
	/// </summary>
	void Start()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            int score = 0;
            vp_GlobalEvent<int>.Send(EventName.SETSCORE, score);
            m_scoreT.text = score.ToString();
            m_highestScoreT.text = SaveManager.Instance.GetMaxScrollLevelScore("maxInfinite").ToString();
        }

    }

    /// <summary>
    /// Picks the branch from the mode as it is now, so it only matches Awake's subscriptions while
    /// CurModeType is unchanged. PVP has no mode-specific branch because Awake registers no
    /// mode-specific handler for it.
    /// </summary>
    void OnDestroy()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            vp_GlobalEvent<EnemyModel, int, int>.Unregister(EventName.SCORE_SHOW, ShowScore);
            vp_GlobalEvent.Unregister(EventName.PLAYER_FIRST_ARRIVED, ShowNewLevel);

            vp_GlobalEvent.Unregister(EventName.CREATE_DRONE_SKILL, CreateDroneSkill);
            vp_GlobalEvent<bool, string>.Unregister(EventName.SHOW_DRONE_SKILL_TEXT, ShowDroneSkillText);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
        {
            vp_GlobalEvent.Unregister(EventName.PLAYER_FIRST_ARRIVED, ShowNewLevel);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            vp_GlobalEvent<DropItem>.Unregister(EventName.DROPITEM, ShowDropDes);
            vp_GlobalEvent.Unregister(EventName.PLAYER_FIRST_ARRIVED, CheckMaxCELeaseWeapon);

            vp_GlobalEvent.Unregister(EventName.CREATE_DRONE_SKILL, CreateDroneSkill);
            vp_GlobalEvent<bool, string>.Unregister(EventName.SHOW_DRONE_SKILL_TEXT, ShowDroneSkillText);

            vp_GlobalEvent.Unregister(EventName.MODE_DESCRIBE, ModeDescribe);
        }

        vp_GlobalEvent.Unregister(EventName.SHOW_HIT_HEAVY, ShowHitHeavy);
        vp_GlobalEvent.Unregister(EventName.HIT_HEAD_EFFECT, ShowHitHeadEffect);
		vp_GlobalEvent.Unregister(EventName.SHOWSHOTHOSTAGE, ShowShotHostage);
		
		vp_GlobalEvent.Unregister(EventName.PVPABLOOD, ShowABlood);

		vp_GlobalEvent.Unregister(EventName.NO_SNIPER, ShowNoSniper);

    }

    /// <summary>
    /// Runs on PLAYER_FIRST_ARRIVED in Adventure mode and returns early for players below level 10.
    /// It offers the lease-weapon popup only when the best leasable weapon, at its maximum star
    /// data, has a higher CE than the Weapon_all_combat of the first entry in m_weaponData.
    /// </summary>
    void CheckMaxCELeaseWeapon()
    {
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Adventure)
        {
            return;
        }

        if (PlayerDataManager.GetInstance().GetPlayerLevel() < 10f)
        {
            return;
        }
        LeaseWeaponData le = WeaponDataManager.instance.GetMaxCeWithLeaseWeapon();
        if (le != null)
        {
            if (WeaponDataManager.instance.GetMaxStarWeaponMaxData(le.wpnStarID).CE > PlayerDataManager.GetInstance().m_weaponData[0].Weapon_all_combat)
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LeaseWeapon, true);
            }
        }
    }

    public GameObject GetJoystick()
    {
        return m_Joystick.gameObject;
    }

    public Camera GetJoystickCamera()
    {
        return m_UICamera;
    }

    /// <summary>
    /// The CanvasScaler sits on the parent object, not on this one.
    /// </summary>
    public CanvasScaler GetCanvas()
    {
        return transform.parent.GetComponent<CanvasScaler>();
    }

    /// <summary>
    /// Returns Vector3.zero when no gold panel was created, which happens outside golden and
    /// PvpAsyn modes.
    /// </summary>
    public Vector3 GetGoldPosition()
    {
        if (m_GoldUITop != null)
        {
            return m_GoldUITop.GetGoldposition();
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Returns Vector3.zero when the collect panel was never created because the activity was
    /// closed or level 10 of ModeGroup[1] was locked.
    /// </summary>
    public Vector3 GetCollectPanelPosition()
    {
        if (m_CollectPanel != null)
        {
            return m_CollectPanel.GetItemposition();
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Adds or hides HUD pieces according to the mode. Infinite gets score, best-score and wave
    /// labels. Golden modes get the gold panel, plus a wave label and mask for Golden1. PvpAsyn
    /// gets the mask and gold panel, and vehicle mode hides crouch and weapon switching. Every mode
    /// then receives the gun skill, the alert prefabs and the drop-panel adjustment.
    /// </summary>
    private void ModifyUI()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
           
            RectTransform t_highestScoreRect = InitUI("battleui/endlessui/highestScore");
            t_highestScoreRect.anchoredPosition3D = new Vector3(932.3f, -16.5f, -1);
            m_highestScoreT = t_highestScoreRect.Find("scoreText").GetComponent<Text>();
            m_highestScoreT.text = SaveManager.Instance.GetMaxScrollLevelScore("maxInfinite").ToString();

            RectTransform t_Scorerect = InitUI("battleui/endlessui/ScoreDes");
            t_Scorerect.anchoredPosition3D = new Vector3(1016f, -138.5f, -1f);
            var t_Score = t_Scorerect.transform.Find("Score").GetComponent<Text>();
            m_scoreT = t_Score;

            RectTransform t_waveRect = InitUI("battleui/endlessui/waveDes");
            t_waveRect.anchoredPosition3D = new Vector3(0, -76, -1);
            m_waveDesT = t_waveRect.Find("waveT").GetComponent<Text>();
            // Shows the overall wave number: for example, a scroll level count of 2 with
            // EndlessNum 3 gives 2 + (3 - 1) * 5 + 1 = 13.
            m_waveDesT.text = (GlobalLevelData.Instance.GetScrollLevelCount() + (GlobalLevelData.Instance.EndlessNum - 1) * 5 + 1).ToString();

            // Infinite mode hides only the fifth item slot and leaves the rest of itemManager
            // visible.
            var item5 = m_joyRoot.Find("itemManager/item_5");
            if (item5)
                item5.gameObject.SetActive(false);
        }
        else if (GlobalLevelData.Instance.IsGolden())
        {
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1)
            {
                RectTransform t_waveRect = InitUI("battleui/endlessui/waveDes");
                t_waveRect.anchoredPosition3D = new Vector3(0, -26, -1);
                m_waveDesT = t_waveRect.Find("waveT").GetComponent<Text>();
                AddMaskUI();
            }

            RectTransform GoldUITopRect = InitUI("battleui/GoldenTopPanel");
            m_GoldUITop = GoldUITopRect.GetComponent<GoldUITopManager>();

            // The weapon type is read from the golden_mode table, using the numeric mode value as
            // the row id.
            int wpn_type = Convert.ToInt32(golden_mode.Instance().getIntById(((int)GlobalLevelData.Instance.CurModeType).ToString(), "wpn_type"));
            if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden3 || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden4 || wpn_type == -1)
            {
                //没有武器类型 关卡，移动下金币UI便于显示
                RectTransform goldsUIRect = GoldUITopRect.Find("GoldGroup") as RectTransform;
                if(goldsUIRect != null)
                {
                    goldsUIRect.anchoredPosition = new Vector2(-120, -88);
                }
            }
            else
            {
                // Levels that do have a weapon type hide every child of wp_change, but the
                // wp_change object itself stays active.
                RectTransform t_acshortcutsRect = transform.Find("wp_change") as RectTransform;
                if (t_acshortcutsRect)
                {
                    Transform child = null;
                    for (int i = 0; i < t_acshortcutsRect.childCount; i++)
                    {
                        child = t_acshortcutsRect.GetChild(i);
                        if (child != null)
                            child.gameObject.SetActive(false);
                    }
                }
            }

            
            // All golden modes then hide the item bar, BigSkill and the special-bullet reload
            // button.
            HideItems();
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            HideItemInPvpAsyn();
            AddMaskUI();

            var t_rect = InitUI("battleui/GoldenTopPanel");
            t_rect.anchoredPosition3D = new Vector3(-170, -35, 0);
            m_GoldUITop = t_rect.GetComponent<GoldUITopManager>();

        } else if (GameModeManager.Instance.IsVehicleMode()) {
            // Only the crouch button's Image is disabled, so the object stays active while its
            // graphic disappears.
            var crouch = transform.Find ("crouchButton");
            var crouchImage = crouch.GetComponent<Image> ();
            crouchImage.enabled = false;
            var res = transform.Find ("wp_change");
            res.gameObject.SetActive (false);
            HideItems ();
        }


        // InitUI puts new prefabs first, so the gun skill is moved last to draw above its
        // siblings.
        var gunSkill = InitUI("battleui/GunSkill");
        gunSkill.anchoredPosition3D = new Vector3(527, 238, -1);
        gunSkill.SetAsLastSibling();
        gunSkill.name = "GunSkill";

        // 警示UI
        AddAlertUI();

        //材料掉落UI修改
        ModifyDropUI();
    }

    /// <summary>
    /// Asynchronous PVP hides item slots 1 to 4 one by one and leaves the itemManager container
    /// active, unlike HideItems, which disables the whole group.
    /// </summary>
    private void HideItemInPvpAsyn()
    {
        //隐藏一般关卡隐藏的UI
        HideBigSkill();

        for (int i = 1; i <= 4; i++)
        {
            var item = m_joyRoot.Find("itemManager/item_" + i);
            if (item)
                item.gameObject.SetActive(false);
        }
    }

    private void HideBigSkill()
    {
        var bigSkill = m_joyRoot.Find("BigSkill");
        if (bigSkill)
            bigSkill.gameObject.SetActive(false);
    }

    /// <summary>
    /// The mask is stretched from the root's anchor at zero offset and moved last so it draws over
    /// the HUD built so far.
    /// </summary>
    private void AddMaskUI()
    {
        RectTransform UIMaskRect = InitUI("battleui/UIMask");
        UIMaskRect.anchoredPosition3D = Vector3.zero;
        UIMaskRect.SetAsLastSibling();
        UIMaskRect.name = "UIMask";
    }

    /// <summary>
    /// Each target is looked up by name and skipped when absent, so modes whose prefab lacks a
    /// piece are not affected.
    /// </summary>
    private void HideItems()
    {
        if (m_joyRoot != null)
        {
            Transform t_acGroup = m_joyRoot.Find("itemManager");
            if (t_acGroup)
            {
                t_acGroup.gameObject.SetActive(false);
            }

            HideBigSkill();

            var t_ReloadSpeicalBullet = m_joyRoot.Find("ReloadSpecialBullet");
            if (t_ReloadSpeicalBullet != null)
                t_ReloadSpeicalBullet.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Instantiates the alert prefabs in a fixed order. BossUI is renamed so the BossUIMgr property
    /// can find it by name and starts hidden. ZombieAttack gets a ZombiAttackEffect component added
    /// at runtime.
    /// </summary>
    private void AddAlertUI()
    {
        RectTransform t_hitheadRect = InitUI("battleui/hitHead");
        t_hitheadRect.anchoredPosition3D = new Vector3(0, -200, 0);
        t_hitheadRect = InitUI("battleui/hitDead");
        t_hitheadRect.anchoredPosition3D = new Vector3(0, -200, 0);
        t_hitheadRect = InitUI("battleui/waring");
        t_hitheadRect.anchoredPosition3D = new Vector3(0, 160, 0);
        t_hitheadRect = InitUI("battleui/BossUI");
        t_hitheadRect.transform.name = "BossUI";
        t_hitheadRect.anchoredPosition3D = new Vector3(0, 0, 0);
        t_hitheadRect.transform.gameObject.SetActive(false);

        t_hitheadRect = InitUI("battleui/ZombieAttack");
        t_hitheadRect.transform.name = "ZombieAttack";
        t_hitheadRect.anchoredPosition3D = new Vector3(0, 0, 0);
        t_hitheadRect.gameObject.AddComponent<ZombiAttackEffect>();
    }

    /// <summary>
    /// Lazily finds the BossUI object created in AddAlertUI and caches its BossUIMgr, adding the
    /// component when the prefab lacks one. It relies on ModifyUI having run.
    /// </summary>
    public BossUIMgr BossUIMgr
    {
        get
        {
            if (m_uiBossMgr == null)
            {
                
                var trans = this.transform.Find("BossUI");
                m_uiBossMgr = trans.GetComponent<BossUIMgr>();
                if (m_uiBossMgr == null)
                {
                    m_uiBossMgr = trans.gameObject.AddComponent<BossUIMgr>();
                }
            }
            return m_uiBossMgr;
        }
    }
   


    /// <summary>
    /// Changes the mask only when the caller's level is at most the current owner's. For example,
    /// after showing with E_Pause (8), a hide with the default E_commom (12) is ignored because 8
    /// &lt; 12, while a hide with E_Reborn (7) goes through and resets the owner to E_commom.
    /// </summary>
    public void HideEventMask(bool _hide, HideMaskType _hideMaskType = HideMaskType.E_commom)
    {
        if (m_hideMaskType < _hideMaskType)
        {
            return;
        }
        if (m_EventMask)
        {
            m_EventMask.SetActive(!_hide);
        }
		// Showing the mask records the caller as its owner, and hiding releases it back to the
		// lowest level.
		if(!_hide)
		{
			m_hideMaskType = _hideMaskType;
		}
		else
			m_hideMaskType = HideMaskType.E_commom;
    }

    RectTransform InitUI(string path)
    {
        return InitUI(m_joyRoot, path);
    }

    /// <summary>
    /// Loads the prefab from Resources and parents it with worldPositionStays false so it keeps its
    /// prefab layout. It is placed first among its siblings, so it draws beneath them unless the
    /// caller then calls SetAsLastSibling.
    /// </summary>
    public RectTransform InitUI(Transform t, string path)
    {
        GameObject obj = Instantiate(Resources.Load(path), Vector3.zero, Quaternion.identity) as GameObject;
        obj.transform.SetParent(t, false);
        obj.transform.localScale = Vector3.one;
        RectTransform t_rect = obj.transform as RectTransform;
        t_rect.transform.SetAsFirstSibling();
        return t_rect;
    }

    /// <summary>
    /// Shows the next-level banner and the event mask when the player first arrives. The banner
    /// number is the scroll level count plus one, and it is copied into the wave label as well.
    /// </summary>
    void ShowNewLevel()
    {
        HideEventMask(false);
        RectTransform ntrf = InitUI("battleui/endlessui/nextLevelBegin");
        ntrf.transform.SetAsLastSibling();
        Transform root = ntrf.Find("nextLevelBg");
        GameObject effect = Instantiate(Resources.Load("effect/ef_boss_dijibo")) as GameObject;
        effect.transform.SetParent(root, false);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localRotation = Quaternion.identity;
        ntrf.anchoredPosition3D = new Vector3(0, 100, 0);
        Text t_text = ntrf.Find("nextLevelT").GetComponent<Text>();
        t_text.text = (GlobalLevelData.Instance.GetScrollLevelCount() + 1).ToString();

        // Both sequences re-apply values the text already has, so they act as timers: the fade
        // sequence totals 3 seconds, then sends START_BORN and destroys the banner.
        DOTween.Sequence().Append(t_text.DOText(t_text.text, 0.0f)).Append(t_text.DOText(t_text.text, 2.9f));
        DOTween.Sequence().Append(t_text.DOFade(1, 0.0f)).Append(t_text.DOFade(1, 3.0f)).OnComplete(() =>
        {
            vp_GlobalEvent.Send(
            EventName.START_BORN);
            Destroy(ntrf.gameObject);
        });

        if (m_waveDesT)
        {
            m_waveDesT.text = t_text.text;
        }
    }

    /// <summary>
    /// Infinite mode moves the DropBg panel to (0, -26), and golden and PvpAsyn modes hide it;
    /// other modes leave it as it is.
    /// </summary>
    void ModifyDropUI()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite)
        {
            Transform t_DropBgTs = m_joyRoot.Find("DropBg");
            RectTransform t_DropBgRect = t_DropBgTs as RectTransform;
            t_DropBgRect.anchoredPosition = new Vector2(0, -26);
        }
        else if (GlobalLevelData.Instance.IsGolden() || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            Transform t_DropBgTs = m_joyRoot.Find("DropBg");
            t_DropBgTs.gameObject.SetActive(false);
        }
    }

    void ShowDropDes(DropItem d)
    {
        // Every drop with a positive count is tallied unless its id is 8888, even ids below 8001
        // that the next check filters out.
        if (d.itemCount > 0 && d.itemId != 8888)
            DropItemDataManger.Instance.AddDropRealItemNumByType(d.itemId, d.itemCount);
        if (d.itemId == -1 || d.itemId < 8001)
            return;
        int type = Convert.ToInt32(items.Instance().getIntById(d.itemId.ToString(), "items_type"));
        string t_name = items.Instance().getById(d.itemId.ToString(), "items_name");
        if (type != 2)
            return;
    }

	void ShowScore(EnemyModel m_model, int head, int score)
    {
    }

    void Disapear(object o)
    {
        GameObject t_go = (GameObject)o;
        Destroy(t_go);
    }

    public void SweaponWeapon(int _type)
    {
    }

    /// <summary>
    /// Both bullet buttons go through the same AddBulletButtonPress: true selects the common bullet
    /// and false the special one.
    /// </summary>
    public void CommonBulletClick()
    {
        m_AddBulletButton.SelectBullet(true);
    }

    public void SpecialBulletClick()
    {
        m_AddBulletButton.SelectBullet(false);
    }

    /// <summary>
    /// Ending the game switches the selection back to the common bullet.
    /// </summary>
    public void GameOver()
    {
        CommonBulletClick();
    }

    /// <summary>
    /// Resets the change-weapon progress to 0 and shows the current bullet type with a count of 0.
    /// </summary>
    public void ChangeWeapon()
    {
        m_changeWeapon.SetImageProgress(0);
        m_changeWeapon.SetBulletNum((int)m_AddBulletButton.getCurrentBullet(), 0);
    }

    public void Fire()
    {
        if (m_AddBulletButton)
        {
            m_changeWeapon.Fire((int)m_AddBulletButton.getCurrentBullet());
        }
    }

    /// <summary>
    /// Polls the add-bullet flag on every physics step rather than on each rendered frame.
    /// </summary>
    void FixedUpdate()
    {
        if (m_AddBulletButton.m_isAddBullet)
        {
            addBulletProgressAction();
        }
    }

    void addBulletProgressAction()
    {
    }


    /// <summary>
    /// 控制UI显示或者隐藏 
    /// </summary>
    public void ShowBattleUI(bool _value)
    {
        m_sceneui.SetActive(_value);
        m_camCtl.enabled = _value;
    }

    public void SetTouchEnable(bool _value)
    {
        m_Joystick.SetTouchEnable(_value);
    }

    public void SetJoyActive(bool _value)
    {
        if (m_Joystick != null)
        {
            m_Joystick.gameObject.SetActive(_value);
        }
    }

    /// <summary>
    /// The running gold total takes negative values as well, so passing a negative amount lowers
    /// it.
    /// </summary>
    public void GoldChange(int _value)
    {
        m_GameGold += _value;
    }

    public void ResetGoldNum()
    {
        m_GameGold = 0;
    }

    public int GetGoldNum()
    {
        return m_GameGold;
    }

    /// <summary>
    /// Only built when FunctionSwitch.m_isDebug is set; the PVP variants are added on top of the
    /// general debug panel.
    /// </summary>
    void ShowDebugUI()
    {
        if (FunctionSwitch.m_isDebug)
        {
            RectTransform length = InitUI("battleui/DebugPanel");
            length.anchoredPosition = new Vector2(-425, 230);
            length.transform.localScale = Vector3.one;
            length.transform.SetAsLastSibling();

			if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
			{
				GameObject obj = Instantiate(Resources.Load("battleui/DebugPvpPanel"), Vector3.zero, Quaternion.identity) as GameObject;
				obj.transform.SetParent(m_joyRoot);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				SetPvpDebugData(obj, "Attack", PVPData.Instance.PvpAttackInfo);
                SetPvpDebugData(obj, "Defend", PVPData.Instance.PvpDefenderInfo);
			}

            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
            {
                GameObject obj = Instantiate(Resources.Load("battleui/PvpDebugPanel"), Vector3.zero, Quaternion.identity) as GameObject;
                obj.transform.SetParent(m_joyRoot);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
            }
        }
    }

	/// <summary>
	/// Fills seven labels under the Attack or Defend branch of the debug panel, and each path must
	/// exist in the prefab.
	/// </summary>
	private void SetPvpDebugData(GameObject debug, string sideName, pvp.UserInfo userInfo)
	{
		debug.transform.FindChild(sideName + "/name/Name").GetComponent<Text>().text = userInfo.name;
		debug.transform.FindChild(sideName + "/honor/Honor").GetComponent<Text>().text = userInfo.honor.ToString();
		debug.transform.FindChild(sideName + "/score/Score").GetComponent<Text>().text = userInfo.score.ToString();
		debug.transform.FindChild(sideName + "/attack/Attack").GetComponent<Text>().text = userInfo.attack.ToString();
		debug.transform.FindChild(sideName + "/defend/Defend").GetComponent<Text>().text = userInfo.defend.ToString();
		debug.transform.FindChild(sideName + "/power/Power").GetComponent<Text>().text = userInfo.power.ToString();
		debug.transform.FindChild(sideName + "/rank/Rank").GetComponent<Text>().text = userInfo.rank.ToString();
	}

    /// <summary>
    /// The tips object is created once on first use and reused by later calls, including
    /// ShowTips3D.
    /// </summary>
    public void ShowTips(string _pic, string _text)
    {
        if (m_showTips == null)
        {
            GameObject obj = Resources.Load("battleui/Tips") as GameObject;
            obj = Instantiate(obj) as GameObject;
            obj.transform.SetParent(m_joyRoot);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            if (obj == null)
            {
                return;
            }
            m_showTips = obj.GetComponent<ShowTips>();
        }
        m_showTips.showTips(_pic, _text);
    }
	public void ShowTips3D(string _pic, string _text, Vector3 _pos)
	{
		if (m_showTips == null)
		{
			GameObject obj = Resources.Load("battleui/Tips") as GameObject;
			obj = Instantiate(obj) as GameObject;
			obj.transform.SetParent(m_joyRoot);
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			if (obj == null)
			{
				return;
			}
			m_showTips = obj.GetComponent<ShowTips>();
		}
		m_showTips.showTips(_pic, _text);
		
	}
    public void CreateWarnningGround()
    {
        GameObject go = ResoucesLoading.Instance.Instantiate(ResoucesLoading.SKILL_WARNNING, Vector3.zero, Quaternion.identity);
    }

    public void CreateCollectUI()
    {
        // The collect panel appears only while the collection activity is open and level 10 of
        // ModeGroup[1] is unlocked.
        if (GlobalData.m_collectionActivityIsOpen && SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(10))
        {
            GameObject obj = Resources.Load("battleui/CollectPanel") as GameObject;
            obj = Instantiate(obj) as GameObject;
            obj.transform.SetParent(m_joyRoot);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(-548.0f, 223.0f, 0.0f);
            m_CollectPanel = obj.GetComponent<UIBattleCollect>();
        }
    }

    void CreateDroneSkill()
    {
        RectTransform t_dronSkillRect = InitUI("battleui/DroneSkill");
        t_dronSkillRect.anchoredPosition3D = new Vector3(208, 59, -1);
        t_dronSkillRect.SetAsLastSibling();
        t_dronSkillRect.name = "DroneSkill";
    }

    /// <summary>
    /// The drone skill text is updated only in debug builds, so in other builds it stays hidden
    /// from Awake.
    /// </summary>
    void ShowDroneSkillText(bool _show, string _content)
    {
        if (FunctionSwitch.m_isDebug)
        {
            m_droneSkillText.gameObject.SetActive(_show);
            m_droneSkillText.text = _content;
        }
    }

    void CreateAirborneAttack()
    {
        RectTransform t_icon = InitUI("battleui/AirborneAttackIcon");
        t_icon.anchoredPosition3D = Vector3.zero;
        t_icon.SetAsLastSibling();
        t_icon.name = "AirborneAttackIcon";
    }

	/// <summary>
	/// Shows the heavy-hit image for half a second, and every call starts its own timer.
	/// </summary>
	void ShowHitHeavy()
	{
		m_hitHeavyImage.SetActive(true);

		TimerUtil.In(0.5f, delegate() {
			m_hitHeavyImage.SetActive(false);
		});
	}

	/// <summary>
	/// The activeSelf guard stops a second hit from starting another timer while the effect is
	/// still on screen for its 0.3 seconds.
	/// </summary>
	void ShowHitHeadEffect()
	{
		if (!m_hitHeadEffect.activeSelf)
		{
			m_hitHeadEffect.SetActive(true);

			TimerUtil.In(0.3f, delegate() {
				m_hitHeadEffect.SetActive(false);
			});
		}
    }

	void ShowShotHostage()
	{
		m_ShotHostage.SetActive(true);
		
		TimerUtil.In(0.5f, delegate() {
			m_ShotHostage.SetActive(false);
		});
	}

    /// <summary>
    /// Plays a sound, types the level's description over 2 seconds, waits 1.5 seconds, then fades
    /// the text and background over 2 seconds. Their callbacks clear the text and hide both
    /// objects, so about 5.5 seconds in all.
    /// </summary>
    void ModeDescribe()
    {
        AudioMusicManager.Play3DEffectByID("UI_level_type");
        m_modeDescribe.SetActive(true);
        m_modeDescribeBg.gameObject.SetActive(true);
        m_modeDescribeText.DOText(GameModeManager.Instance.ModeDescribe((int)GlobalLevelData.Instance.levelNum), 2.0f).OnComplete(() =>
        {
            TimerUtil.In(1.5f, delegate()
            {
                m_modeDescribeText.DOFade(0f, 2f).OnComplete(() => { m_modeDescribeText.text = string.Empty; });
                m_modeDescribeBg.DOFade(0f, 2f).OnComplete(() => { m_modeDescribe.SetActive(false); m_modeDescribeBg.gameObject.SetActive(false); } );
            });
        });

    }

    public void CreateEndlessSuccess()
    {
        RectTransform success = InitUI("battleui/endlessui/EndlessSuccess");
        success.anchoredPosition3D = Vector3.zero;
        success.SetAsLastSibling();
        success.name = "EndlessSuccess";
    }

    /// <summary>
    /// The panel is moved last so it draws above the HUD, and its transform is returned so Awake
    /// can find PvpABlood inside it.
    /// </summary>
    private Transform CreatePvpCountPanel()
    {
        //加入PVP面板
        RectTransform t_PvpCountRect = InitUI("battleui/PvpCountPanel");
        t_PvpCountRect.anchoredPosition = new Vector2(0, -35.7f);
        t_PvpCountRect.transform.SetAsLastSibling();
        return t_PvpCountRect.transform;
    }

    private Transform m_ABlood = null;
    /// <summary>
    /// Flashes PvpABlood for half a second, using the transform found when the PVP panel was
    /// created in Awake.
    /// </summary>
    void ShowABlood()
    {
        m_ABlood.gameObject.SetActive(true);
        TimerUtil.In(0.5f, delegate() {
            m_ABlood.gameObject.SetActive(false);
        });
    }
	/// <summary>
	/// While the warning is visible, further calls do nothing, so each showing lasts one second
	/// from its first trigger.
	/// </summary>
	void ShowNoSniper()
	{
        if (!m_noSniper.gameObject.activeInHierarchy)
        {
            m_noSniper.gameObject.SetActive(true);

            TimerUtil.In(1.0f, delegate () {
                m_noSniper.gameObject.SetActive(false);
            });

        }
	}

}
