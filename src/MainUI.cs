/*
 * Drives the main menu screen: it finds its buttons, badge dots and debug labels by child path,
 * wires each button to GoToInterface while enabled, and refreshes the badges and the guide hand on
 * every enable. A menu click runs setStateStart, then one Goto method that picks or builds a menu
 * and stores it in MainFunc.m_currentMenu, then setStateEnd, which moves from MainFunc.m_lastMenu
 * to it. Mode buttons instead broadcast MAINUI_ANIM and CHANGEBUTTONTOBACK events, and this class
 * also receives CHANGEBUTTONTOBACK to switch the back button icon. Awake also loads activity saves
 * and starts a server time request whose reply feeds the sign-in state.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static GameDefine;
using BestHTTP;
using CodeStage.AntiCheat.ObscuredTypes;
public class MainUI : MonoBehaviour
{
    /// <summary>
    /// One value per clickable entry; GoToInterface maps each value to its button's click effect
    /// and its Goto method.
    /// </summary>
    public enum GotoButtonType
    {
        role,
        weapons,
        shop,
        backpack,
        task,
        scene,
        infinite,
        golden,
        pvp,
    }

    private Button m_roleButton;
    private Button m_weaponsButton;
    private Button m_shopButton;
    private Button m_backpackButton;
    private Button m_taskButton;

    private Button m_sceneButton;
    private Button m_infiniteButton;
    private Button m_goldenButton;
    private Button m_pvpEntranceButtom;
    private Text m_serverText;
    private Text m_uidText;

    private GameObject m_menuPanel;
    private GameObject m_effectMainButton;
    /// <summary>
    /// Finger pointer on the scene button, shown or hidden only through setShowHand.
    /// </summary>
    private GameObject m_handObj;

    /// <summary>
    /// 包含的界面
    /// </summary>
    private GameObject m_updateInfoObject;
    private GameObject m_helpObject;
    private GameObject m_aboutObject;

    private GameObject m_panelInfo;

    private GameObject m_equipRed;
    private GameObject m_weaponRed;
    private GameObject m_redPoint;

    private AnimationPosition m_animPos;
    private HTTPRequest request;
    /// <summary>
    /// Unity runs Awake before OnEnable, so the lookups in getNeedComponent are done before
    /// OnEnable adds listeners to those buttons. In the Windows editor it also saves all activity
    /// data and forces the money activity open.
    /// </summary>
    private void Awake()
    {
        SdkManager.GetInstance().loadFinish();
        getNeedComponent();
        getExternalComponent();
        init();

        MoneyActivitySave.LoadActivityRmb();
        MoneyActivitySave.LoadAll();
        GlobalLevelData.Instance.m_curScene = "MenuScene";

        //获取时间
        getTime();
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            MoneyActivitySave.SaveAll();
            BuyCallBackManager.m_isOpenMoneyActivity = true;
        }
    }

    private void Start()
    {
        // One-shot flags left by the scene that returned here pick which screen opens first.
        if (GlobalData.m_exitToEquip)
        {
            MainFunc.gotoEquip();
        }

        if (GlobalData.m_exitToWeapon)
        {
            // The weapon screen opens on the first entry of the player's weapon list, so that list
            // must not be empty when the flag is set.
            int weaponId = (int)PlayerDataManager.GetInstance().P_weaponData[0].m_weaponID;
            MainFunc.gotoWeapon(weaponId);
            GlobalData.m_exitToWeapon = false;
        }

        if (GlobalData.m_exitToShop)
        {
            MainFunc.gotoShop(EN_GoodType.GoodWeapen);
            GlobalData.m_exitToShop = false;
        }

        if (GlobalData.m_firstLogin)
        {
            GlobalData.m_firstLogin = false;
        }

        if (GlobalData.m_lastversion != FunctionSwitch.VERSION && !GlobalData.m_isNewPlayer)
        {
            GlobalData.m_lastversion = FunctionSwitch.VERSION;
        }

        // Money earned during loading is added once, then the counter is zeroed so a later Start
        // does not add it again.
        PlayerDataManager.GetInstance().MoneyChange(GlobalData.LoadingAddCount);
        GlobalData.LoadingAddCount = 0;
        // 在状态正常的情况下先发送推送效果
        if (!GlobalData.m_isNewPlayer)
        {
            // The push value is the unlock level of ModeGroup entry 1, turned into a string.
            PushManager.Instance.PushPoint("enterPush", SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
        }
    }

    private void OnEnable()
    {
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        allRegister();
        showHand001();
        UpdateTip();
        // The main screen starts with the Setting icon on the shared back button; changeButtonBack
        // switches it later.
        vp_GlobalEvent<MainUiTop.BackState>.Send(EventName.SETBACKBTNIMAGE, MainUiTop.BackState.Setting);
        if (MainFunc.m_effectMainButton)
        {
            MainFunc.m_effectMainButton.SetActive(false);
        }
        ShowTestText();
    }

    private void OnDisable()
    {
        allUnregister();
    }

    private void getNeedComponent()
    {
        // Every path is a fixed child name; if a child is renamed, Find returns null and the
        // GetComponent call throws, which stops Awake.
        m_serverText = transform.Find("BriefInformation/ServerText").GetComponent<Text>();
        m_uidText = transform.Find("BriefInformation/UIDText").GetComponent<Text>();
        m_roleButton = transform.Find("BriefInformation/Imagefuc1").GetComponent<Button>();
        m_weaponsButton = transform.Find("PanelBtm/Imagefuc2").GetComponent<Button>();
        m_shopButton = transform.Find("PanelBtm/Imagefuc6").GetComponent<Button>();
        m_backpackButton = transform.Find("PanelBtm/Imagefuc3").GetComponent<Button>();
        m_taskButton = transform.Find("PanelBtm/Imagefuc4").GetComponent<Button>();

        m_sceneButton = transform.Find("SelectMode/Mode/SceneButton").GetComponent<Button>();
        m_infiniteButton = transform.Find("SelectMode/Mode/InfiniteButton").GetComponent<Button>();
        m_goldenButton = transform.Find("SelectMode/Mode/ZombieButton").GetComponent<Button>();
        m_pvpEntranceButtom = transform.Find("SelectMode/Mode/pvpEntranceButton").GetComponent<Button>();
        m_effectMainButton = transform.Find("PanelBtm/uief_tubiaodianji").gameObject;
        m_handObj = transform.Find("SelectMode/Mode/SceneButton/modeHand").gameObject;
        m_equipRed = transform.Find("PanelBtm/Imagefuc1/RedState").gameObject;
        m_weaponRed = transform.Find("PanelBtm/Imagefuc2/weaponRedState").gameObject;
        m_redPoint = transform.Find("PanelBtm/Imagefuc4/missionNewMess").gameObject;
        m_animPos = transform.GetComponent<AnimationPosition>();
    }

    private void getExternalComponent()
    {
    }

    private void init()
    {
    }

    private void GoToInterface(GotoButtonType buttonType)
    {
        // setStateStart must run first so that m_lastMenu holds the old menu before the Goto
        // method overwrites m_currentMenu; setStateEnd then compares the two.
        setStateStart();
        switch (buttonType)
        {
            case GotoButtonType.role:
                playClickeff(m_roleButton);
                GotoRole();
                break;
            case GotoButtonType.weapons:
                playClickeff(m_weaponsButton);
                GotoWeapons();
                break;
            case GotoButtonType.backpack:
                playClickeff(m_backpackButton);
                GotoBackpack();
                break;
            case GotoButtonType.shop:
                playClickeff(m_shopButton);
                GotoShop();
                break;
            case GotoButtonType.task:
                playClickeff(m_taskButton);
                GotoTask();
                break;
            // Mode buttons play no click effect and do not change m_currentMenu, so setStateEnd
            // finds last and current equal and plays no menu transition.
            case GotoButtonType.scene:
                GotoScene();
                break;
            case GotoButtonType.infinite:
                GotoInfinite();
                break;
            case GotoButtonType.golden:
                GotoGolden();
                break;
            case GotoButtonType.pvp:
                GotoPvp();
                break;
        };

        setStateEnd();
    }

    /// <summary>
    /// Anonymous delegates cannot be removed one at a time, so allUnregister clears each button
    /// with RemoveAllListeners. Running the pair in OnEnable and OnDisable keeps a click from
    /// firing twice after the panel is re-enabled.
    /// </summary>
    private void allRegister()
    {
        m_roleButton.onClick.AddListener(delegate() { GoToInterface(GotoButtonType.role); });
        m_weaponsButton.onClick.AddListener(delegate() { GoToInterface(GotoButtonType.weapons); });
        m_shopButton.onClick.AddListener(delegate() { GoToInterface(GotoButtonType.shop); });
        m_backpackButton.onClick.AddListener(delegate() { GoToInterface(GotoButtonType.backpack); });
        m_taskButton.onClick.AddListener(delegate() { GoToInterface(GotoButtonType.task); });

        m_sceneButton.onClick.AddListener(delegate() { GoToInterface(GotoButtonType.scene); });
        m_infiniteButton.onClick.AddListener(delegate() { GoToInterface(GotoButtonType.infinite); });
        m_goldenButton.onClick.AddListener(delegate() { GoToInterface(GotoButtonType.golden); });
        m_pvpEntranceButtom.onClick.AddListener(delegate() { GoToInterface(GotoButtonType.pvp); });
        
        vp_GlobalEvent<bool>.Register(EventName.SET_HAND, setShowHand);
        vp_GlobalEvent<int>.Register(EventName.CHANGEBUTTONTOBACK, changeButtonBack);
    }

    private void allUnregister()
    {
        m_roleButton.onClick.RemoveAllListeners();
        m_weaponsButton.onClick.RemoveAllListeners();
        m_shopButton.onClick.RemoveAllListeners();
        m_backpackButton.onClick.RemoveAllListeners();
        m_taskButton.onClick.RemoveAllListeners();

        m_sceneButton.onClick.RemoveAllListeners();
        m_infiniteButton.onClick.RemoveAllListeners();
        m_goldenButton.onClick.RemoveAllListeners();
        m_pvpEntranceButtom.onClick.RemoveAllListeners();

        vp_GlobalEvent<bool>.Unregister(EventName.SET_HAND, setShowHand);
        vp_GlobalEvent<int>.Unregister(EventName.CHANGEBUTTONTOBACK, changeButtonBack);
    }

    private void setStateStart()
    {
        AudioMusicManager.PlayEffectByID("UI_button", this.audio, 0f, false, false);

        if (MainFunc.m_imageSelect != null)
        {
            MainFunc.m_imageSelect.SetActive(true);
            // The selection highlight is moved to this object's own local position, not to the
            // clicked button.
            MainFunc.m_imageSelect.transform.localPosition = gameObject.transform.localPosition;
        }
        if (MainFunc.m_currentMenu)
        {
            MainFunc.m_lastMenu = MainFunc.m_currentMenu;
            // The player model UI is hidden on every switch; only GotoRole turns it back on.
            MainFunc.m_playerUi.SetActive(false);
        }
    }

    private void setStateEnd()
    {
        // With an animator, the transition plays only when the menu changed, with
        // MainFunc.OnUIAnimationFinish as its completion callback. Without one, the old menu is
        // hidden before the new one is shown, so when both are the same object it ends up visible.
        if (MainFunc.m_animPos!=null)
        {
            if(MainFunc.m_lastMenu!=MainFunc.m_currentMenu)
            {
                MainFunc.m_animPos.Play(MainFunc.OnUIAnimationFinish);
            }
           
        }
        else
        {
            MainFunc.m_lastMenu.SetActive(false);
            MainFunc.m_currentMenu.SetActive(true);
        }
        // Sending 0 reaches this class's changeButtonBack, which sets the back button to Return.
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }

    private void playClickeff(Button pos)
    {
        if (m_effectMainButton != null)
        {
            m_effectMainButton.SetActive(true);
            // The effect sits 35 units above the button's local position; a button at (120, -300,
            // 0) puts it at (120, -265, 0).
            m_effectMainButton.transform.localPosition = pos.transform.localPosition + new Vector3(0, 35, 0);
            m_effectMainButton.GetComponent<ParticleSystem>().Play();
        }
    }

    private void GotoRole()
    {
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "Imagefuc1");
        GuideSystem.ShieldTouch();
        vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL);
        // The role screen reuses the existing MainFunc.m_equipMenu instead of instantiating one,
        // and shows again the player UI that setStateStart hid.
        MainFunc.m_currentMenu = MainFunc.m_equipMenu;
        MainFunc.m_playerUi.SetActive(true);
    }

    private void GotoWeapons()
    {
        GuideSystem.ShieldTouch();
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "Imagefuc2");

        // Each visit asks MainSceneControl for a weapon menu and stores it in MainFunc before
        // making it current.
        MainFunc.m_weponMenu = MainSceneControl.Instance.InstantiateWeapon();
        MainFunc.m_currentMenu = MainFunc.m_weponMenu;

        WeaponCanvasUI weapObject = MainFunc.m_weponMenu.GetComponent<WeaponCanvasUI>();
        // The fixed gun is shown only during the guide step whose special type is
        // E_MainButton_UIDisplay4.
        if (weapObject != null && GuideSystem.Instance().getSpecialType() == (int)EN_Guide_SpeicalType.E_MainButton_UIDisplay4)
            weapObject.ShowGun(1, 1101);

        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);

    }

    private void GotoBackpack()
    {
        MainFunc.m_itemMenu = MainSceneControl.Instance.InstantiateItem();
        MainFunc.m_currentMenu = MainFunc.m_itemMenu;
    }

    private void GotoShop()
    {
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "Imagefuc6");
        GuideSystem.ShieldTouch();

        MainFunc.m_shopMenu = MainSceneControl.Instance.InstantiateShop();
        MainFunc.m_currentMenu = MainFunc.m_shopMenu;
        PushManager.Instance.PushPoint("shopPush", SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
    }

    private void GotoTask()
    {
        MainFunc.m_missionMenu = MainSceneControl.Instance.InstantiateMission();

        MainFunc.m_currentMenu = MainFunc.m_missionMenu;
    }

    private void GotoScene()
    {
        // When ModeGroup entry 1 has a LockState of -1, the click does nothing. Otherwise
        // adventure mode is chosen and the mode-select animation starts.
        if (SaveManager.Instance.ModeGroup[1].LockState != -1)
        {
            GuideSystem.ShieldTouch();
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "SceneButton");
            AudioMusicManager.PlayEffectByID("UI_button");
            GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_Adventure);
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Adventure);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
        }
    }

    private void GotoInfinite()
    {
        // ModeGroup entry 2 gates this mode, but the push value still comes from entry 1's unlock
        // level.
        if (SaveManager.Instance.ModeGroup[2].LockState != -1)
        {
            AudioMusicManager.PlayEffectByID("UI_button");
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Infinite);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
            PushManager.Instance.PushPoint("endnessPush", SaveManager.Instance.ModeGroup[1].GetUnlockLevel().ToString());
        }
    }

    /// <summary>
    /// There is no lock check, so golden mode opens on every click.
    /// </summary>
    private void GotoGolden()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_Golden1);
        vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
    }
     private void GotoPvp()
    {
        // ModeGroup entry 202 gates PvP, and m_ExitToFrom is set to 1 before it opens. The guide
        // click event after the block is sent even while PvP is locked.
        if (SaveManager.Instance.ModeGroup[202].LockState != -1)
        {
            GlobalData.m_ExitToFrom = 1;
            AudioMusicManager.PlayEffectByID("UI_button");
            vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_PVP);
            vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
        }
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "PVPButton");
    }
    private void changeButtonBack(int para1)
    {
        // 0 means the menu moved from main to mode select, so the back button shows Return. 1
        // means it moved back, so the icon returns to Setting and the animated position and
        // character are reset. Any other value does nothing.
        switch (para1)
        {
            case 0:
                // main2mode
                vp_GlobalEvent<MainUiTop.BackState>.Send(EventName.SETBACKBTNIMAGE, MainUiTop.BackState.Return);
                break;
            case 1:
                // mode2main
                vp_GlobalEvent<MainUiTop.BackState>.Send(EventName.SETBACKBTNIMAGE, MainUiTop.BackState.Setting);
                m_animPos.Reset();
                
                UIReset();
                break;
        }
    }
    private void UIReset()
    {
        // A player who does not own role 2 is switched back to the male character.
        if (!SaveManager.Instance.HaveRole(2))
        {
            vp_GlobalEvent<CHARACTER>.Send(EventName.CHANG_CHARACTER, CHARACTER.C_Male);
        }
    }

    //设置首页开始游戏按钮手指指示是否显示
    public void showHand001()
    {
        setShowHand(isShowHand());
    }
    public void setShowHand(bool isShow)
    {
        m_handObj.SetActive(isShow);
    }

    /// <summary>
    /// The checks run in order, and the first one that fails hides the hand. Example: with the
    /// guide on, max level 3, guide_finger 5 and guide step 7 whose special type is not
    /// E_MainButton_InfiniteBtnClick, it returns true. At step 6 or max level 6 it returns false.
    /// </summary>
    public static bool isShowHand()
    {
        if (!FunctionSwitch.m_isGuide)
            return false;
        //超过引导关卡后隐藏开始按钮的手指提示
        int maxLevel = SaveManager.Instance.GetMaxLevel();
        if (maxLevel > initial_info.Instance().getFloat(0, "guide_finger"))
        {
            return false;
        }
        if (guide_manager.Instance().getIntById(GuideSystem.Instance().getStep().ToString(), "specialType")
            == (int)EN_Guide_SpeicalType.E_MainButton_InfiniteBtnClick)
            return false;
        if (GuideSystem.Instance().getStep() < 7)
        {
            return false;
        }
        return true;
    }

    private void getTime()
    {
        request = HttpUtility.Instance.GetTimeHttp();
        request.MethodType = HTTPMethods.Post;
        // The connection gets 3 seconds and the whole request 1 second. GetNetTime ignores a null
        // response, so only a received reply reaches SignInManager.
        request.ConnectTimeout = TimeSpan.FromSeconds(3);
        request.Timeout = TimeSpan.FromSeconds(1);
        request.Callback = GetNetTime;
        request.Send();
    }

    public void GetNetTime(HTTPRequest originalRequest, HTTPResponse response)
    {
        if (response != null)
        {
            SignInManager.setSignState(response);
        }
    }

    public void UpdateTip()
    {
        if (EquipDataManager.Instance.EquipCanUpgrade())
        {
            m_equipRed.SetActive(true);
        }
        else
        {
            m_equipRed.SetActive(false);
        }

        // The badge is cleared first, then any weapon type index from 0 to WEAPON_TYPE_NUM - 1
        // that can be upgraded turns it back on. The loop does not stop early, but one match is
        // enough.
        m_weaponRed.SetActive(false);
        for (int i = 0; i < WeaponDataManager.WEAPON_TYPE_NUM; ++i)
        {
            if (WeaponDataManager.instance.IsWeaponTypeUp(i))
            {
                m_weaponRed.SetActive(true);
            }
        }

        // The mission dot follows IsAnyMissionCompleteNotGetByType for type e_null and is turned
        // off explicitly when that returns false.
        if (MissionManager.Instance.IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType.e_null))
        {
            m_redPoint.SetActive(true);
        }
        else
        {
            m_redPoint.SetActive(false);
        }
    }
    void ShowTestText()
    {
        // Editor and debug builds show the server address, and also the UID when GetUIDBool is
        // true; all other builds hide both labels.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor|| Debug.isDebugBuild)
        {
            m_serverText.gameObject.SetActive(true);
            m_serverText.text = "IP: " + ServerAdress.AllAddress;
            if (SaveManager.Instance.GetUIDBool())
            {
                m_uidText.gameObject.SetActive(true);
                m_uidText.text = "UID: " + SaveManager.Instance.GetUID().ToString();
            }
        }
        else
        {
            m_serverText.gameObject.SetActive(false);
            m_uidText.gameObject.SetActive(false);
        }
    }
}
