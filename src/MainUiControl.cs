/*
 * Runs the game's main menu screen. Awake loads activity money data, finds its panels, buttons and
 * texts by hierarchy path, fills the version and about texts, registers global event handlers and
 * hides every sub-panel. Start follows the GlobalData jump flags to equipment, weapon or shop, and
 * clears luck data once per new version. OnEnable and OnDisable add and remove the listeners that
 * belong to each showing, while OnDestroy removes the ones Awake registered. The back button
 * switches between sprite 5 (main view) and sprite 4 (player detail or character purchase), and
 * control() uses the open panel to decide what the back event does. Update counts online time
 * every frame and refreshes the online-reward tip and countdown.
 */
using UnityEngine;
using DG.Tweening;
using System;
using BestHTTP;
using UnityEngine.UI;

/// <summary>
/// 游戏主界面的主体控制类
/// </summary>
public class MainUiControl : MonoBehaviour
{
    /// <summary>
    /// Seconds gathered by UpdateTime between countdown refreshes. Because it is static, every
    /// instance shares it and it keeps its value when the menu is loaded again.
    /// </summary>
    public static float m_beginTime = 0f;
    public static bool m_isFirst = true;

    private GameObject m_updateInfoObject;
    private GameObject m_settingObject;
    private GameObject m_helpObject;
    private GameObject m_aboutObject;
    private GameObject m_vipObject;
    private GameObject m_vipEffect;
    private GameObject m_moreGameObject;
    private GameObject m_redPoint;
    private GameObject m_vipGoldEffect;
    private GameObject m_vipRedPoint;
    private GameObject m_presentAttendPoint;
    private GameObject m_actTipGo;
    private GameObject m_equipRed;
    private GameObject m_weaponRed;
    private GameObject signInGo;
    private GameObject m_drone;
    private GameObject m_timeGo;
    private GameObject m_onlineTipGo;
    private GameObject m_newPlayerGiftGo;
    private GameObject m_characterBuyPanel;
    private GameObject m_ef_male;
    private GameObject m_ef_female;
    private GameObject m_onlineGo;

    private GameObject m_backHand;
    /// <summary>
    /// Created with one slot in Awake. Only index 0, the finger on the mode scene button, is used.
    /// </summary>
    private GameObject[] m_handObj;

    private GameObject m_panelInfo;
    private GameObject m_PanelBtm;

    /// <summary>
    /// Sprites for the back button. Index 5 marks the main view and index 4 marks the detail and
    /// purchase views, so the array needs at least six entries or Awake throws.
    /// </summary>
    [SerializeField]
    private Sprite[] m_sprite;

    /// <summary>
    /// UpdateTime refreshes the countdown once m_beginTime passes this value, which is about once a
    /// second.
    /// </summary>
    private float m_intervalTime = 0.99f;

    private Text m_aboutText;

    private Text m_versionText;
    private Text m_updateInfoText;
    private Text versionText;
    private Text m_serverText;
    private Text m_uidText;
    private Text m_characterName;
    private Text m_characterIntro;
    private Text m_characterAttribute;
    private Text m_onlineTimeText;
    private Image m_signInTipImg;
    private Image m_characterIcon;
    private Button m_CheapGiftButton;
    private Button m_characterSwitchButton;
    private Button m_newPlayerGiftButton;
    private Button m_onlineButton;
    private Button m_btnBack;

    private Button m_signInButton;
    private Button newYearButton;
    private Button gunGodButton;

    private Button turnTableButton;
    private Button cheapButton;
    private Button m_collectionActButton;
    private Button signInCenterButton;
    private Button m_droneButton;
    private Button m_qqButton;
    private Button m_btnValentine; //情人节活动按钮
    private Button m_turnActButton;
    private Button m_UIPlayerButton;

    /// <summary>
    /// Holds the server-time request that getTime sends. Its response arrives in GetNetTime.
    /// </summary>
    private HTTPRequest request;

    /// <summary>
    /// AnimationPosition on the same GameObject. It plays and resets the weapon and bottom-bar
    /// animations when the menu moves between views.
    /// </summary>
    private AnimationPosition m_animPos;

    // Use this for initialization

    private void Awake()
    {
        #region 数据
        // Wealth and money-activity data are loaded before any UI lookup, so handlers fired later
        // in Awake see current values.
        WealthChange.UpdateData();
        
        MoneyActivitySave.LoadActivityRmb();
        MoneyActivitySave.LoadAll();
        #endregion
        // The array must exist before the mode-button finger is stored in slot 0 below.
        m_handObj = new GameObject[1];
        m_animPos = this.GetComponent<AnimationPosition>();

        // transform.Find paths are relative to this object. If a path is missing, Find returns
        // null and the .gameObject access throws, which stops Awake.
        m_equipRed = transform.Find("PanelBtm/Imagefuc1/RedState").gameObject;
        // GameObject.Find searches the whole scene, so the finger and the moreGame object live
        // outside this object's hierarchy.
        m_backHand = GameObject.Find("TopCanvas/PanelTop/BackBtn/backHand").gameObject;
        m_moreGameObject = GameObject.Find("moreGame").gameObject;
        m_newPlayerGiftGo = transform.Find("NewPlayerGiftPanel").gameObject;
        m_aboutObject = transform.Find("AboutPanel").gameObject;
        m_settingObject = transform.Find("SettingPanel").gameObject;
        m_helpObject = transform.Find("HelpPanel").gameObject;
        m_panelInfo = transform.Find("PanelInfo").gameObject;
        m_PanelBtm = transform.Find("PanelBtm").gameObject;
        m_updateInfoObject = transform.Find ("UpdateInfoPanel").gameObject;
        m_characterBuyPanel = transform.Find("CharacterBuy").gameObject;

        m_ef_male = transform.Find("CharacterSwitchButton/ef_ui_lang").gameObject;
        m_ef_female = transform.Find("CharacterSwitchButton/ef_ui_long").gameObject;
        
        m_weaponRed = transform.Find("PanelBtm/Imagefuc2/weaponRedState").gameObject;
        m_handObj[0] = transform.Find("SelectMode/Mode/SceneButton/modeHand").gameObject;

        // The back button is found anywhere in the scene by name. Only its Image sprite is changed
        // in this class.
        m_btnBack = GameObject.Find("BackBtnImage").GetComponent<Button>();

        turnTableButton = transform.Find("TurnTableButton").GetComponent<Button>();
        m_collectionActButton = transform.Find("CollectionActivityButton").GetComponent<Button>();

        m_droneButton = transform.Find("DroneButton").GetComponent<Button>();
        m_qqButton = transform.Find("QQButton").GetComponent<Button>();

        m_UIPlayerButton = gameObject.transform.Find("PanelInfo/UIPlayerController").gameObject.GetComponent<Button>();

        m_characterSwitchButton = transform.Find("CharacterSwitchButton").GetComponent<Button>();
        m_btnValentine = transform.Find("ValentineButton").GetComponent<Button>();
        // The Valentine and online listeners are added once here. OnDisable does not remove them,
        // so they stay across enable cycles.
        m_btnValentine.onClick.AddListener(OpenValentineActive);
        m_onlineButton = transform.Find("OnlineButton").GetComponent<Button>();
        m_onlineButton.onClick.AddListener(GotoOnlineInfo);
        m_onlineGo = transform.Find("OnlinePanel").gameObject;
        m_timeGo = transform.Find("OnlineButton/time").gameObject;
        m_onlineTipGo = transform.Find("OnlineButton/tip").gameObject;
        m_onlineTimeText = transform.Find("OnlineButton/time/Text").GetComponent<Text>();

        versionText = transform.Find("VersionText").GetComponent<Text>();
        m_aboutText = transform.Find("AboutPanel/bg/aboutInfo").GetComponent<Text>();
        m_updateInfoText = transform.Find("UpdateInfoPanel/bg/scrollrect/updateInfo").GetComponent<Text>();
        m_serverText = transform.Find("ServerText").GetComponent<Text>();
        m_uidText = transform.Find("UIDText").GetComponent<Text>();

        m_characterName = transform.Find("CharacterBuy/CharacterInfoBoard/infoTitle").GetComponent<Text>();
        m_characterIntro = transform.Find("CharacterBuy/CharacterInfoBoard/InfoText").GetComponent<Text>();
        m_characterAttribute = transform.Find("CharacterBuy/CharacterInfoBoard/AttributeText").GetComponent<Text>();

        m_characterIcon = transform.Find("CharacterSwitchButton/Icon").GetComponent<Image>();


        versionText.text = FunctionSwitch.VERSION;
        m_btnBack.image.sprite = m_sprite[5];

        // Replaces the placeholder tokens in the about text with the version, channel name and
        // UID. This runs once in Awake, so each token is replaced a single time for each instance.
        m_aboutText.text = m_aboutText.text.Replace("gameversion", FunctionSwitch.VERSION);
        m_aboutText.text = m_aboutText.text.Replace("channelID", FunctionSwitch.CHANNEL_NAME);
        m_aboutText.text = m_aboutText.text.Replace("UID", FunctionSwitch.UID);

        GlobalLevelData.Instance.m_curScene = "MenuScene";

        // After the sprite swap, SetNativeSize resizes the image to the new sprite's pixel size.
        // Every sprite change in this class is followed by this call.
        m_btnBack.image.SetNativeSize();

        // The handler is registered before the send, so this object's handler also receives the
        // event fired on the next line.
        vp_GlobalEvent.Register(EventName.UPDATE_SIGNIN_IMG, updateSignInImage);
        vp_GlobalEvent.Send(EventName.UPDATE_SIGNIN_IMG);
        vp_GlobalEvent<bool>.Register(EventName.UPDATE_BACK_HAND, setBackHand);
        vp_GlobalEvent.Register(EventName.CHANGE_SIGN_TIPS, setSignInTipState);
        vp_GlobalEvent.Send(EventName.CHANGE_MONEY_ACTIVITY_TIPS);
        vp_GlobalEvent<int>.Register(EventName.CHANGEBUTTONTOBACK, changeButtonBack);
        vp_GlobalEvent<bool>.Register(EventName.SET_HAND, setShowHand);
        vp_GlobalEvent.Register(EventName.ATTENDMONTHDAY, AttendMonthHand);

        // The player button stays unclickable until OnShowPlayerDetail or OnShowCharacterBuy opens
        // a detail view. UIReset disables it again.
        m_UIPlayerButton.interactable = false;

        // Every sub-panel starts hidden. Button handlers open them later, and UIReset and
        // BackSetting close them.
        m_equipRed.SetActive(false);
        m_backHand.SetActive(false);

        m_newPlayerGiftGo.SetActive(false);

        m_moreGameObject.SetActive(false);
        m_helpObject.SetActive(false);
        m_settingObject.SetActive(false);
        m_aboutObject.SetActive(false);
        m_panelInfo.SetActive(false);
        m_updateInfoObject.SetActive(false);
        m_characterBuyPanel.SetActive(false);

        // Shows the switch-button effect that matches the saved role before the first frame.
        SwitchRole();

        showHand001();

        // Sends the server-time request. The sign-in state is set only when the asynchronous
        // callback gets a response.
        getTime();
        // In the Windows editor the money activity is forced open and saved, so it can be tested
        // without a server.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
			MoneyActivityChange.m_isOpenMoney = (int)1;
			MoneyActivitySave.SaveAll();

            BuyCallBackManager.m_isOpenMoneyActivity = true;
        }
    }

    void NoUseAwake()
    {
    }

    void Start()
    {
        // Owning the VIP package marks the player as a VIP before the VIP image is refreshed.
        if(BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_VIPPre))//是会员购买了包
        {
            VipManage.GetInstance().SetIsBuyVip(true);
        }
        ChangeVipImage();
 
        //判断是否要跳到装备
        if (GlobalData.m_exitToEquip)
        {
            MainFunc.gotoEquip();
        }
        //判断是否要跳到武器
        if (GlobalData.m_exitToWeapon)
        {
            // Opens the weapon screen for the first entry of the player's weapon data, then clears
            // the flag so the jump happens only once.
            int id = (int)PlayerDataManager.GetInstance().P_weaponData[0].m_weaponID;
            MainFunc.gotoWeapon(id);
            GlobalData.m_exitToWeapon = false;
        }
        //判断是否要跳到商店
        if (GlobalData.m_exitToShop)
        {
            // Opens the weapon goods page. If either yellow weapon is not owned, present slot 2 is
            // requested. haveArr has already been filled, because OnEnable runs
            // RefreshPresentButtons before Start.
            MainFunc.gotoShop(GameDefine.EN_GoodType.GoodWeapen);
            if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_YellowAK47) ||
                !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_YellowM82A1))
            {
                ShowPresent(2);
            }
            GlobalData.m_exitToShop = false;
        }
        CheckEquip();

        if (GlobalData.m_firstLogin)
        {
            GlobalData.m_firstLogin = false;
        }

        //判断是否是新版本的第一次登陆 
        if (GlobalData.m_lastversion != FunctionSwitch.VERSION && !GlobalData.m_isNewPlayer)
        {
            TryClearTurnData();
            GlobalData.m_lastversion = FunctionSwitch.VERSION;
        }
        //加载补偿时领取的金币
        PlayerDataManager.GetInstance().MoneyChange(GlobalData.LoadingAddCount);
        GlobalData.LoadingAddCount = 0;
    }

    /// <summary>
    /// Runs each time the menu is shown. Every listener added with AddListener here is removed in
    /// OnDisable, so showing the menu again does not stack duplicate handlers.
    /// </summary>
    private void OnEnable()
    {
        LoadValuentineConfig();

        AttendMonthHand();

        showHand001();

        m_panelInfo.SetActive(false);
        // Returns the player preview to state 0 and hides the detail panel, so the menu always
        // opens on its main view.
        vp_GlobalEvent<int>.Send("ChangeUIPlayerStateByID", 0);
        // Registered on this transform, so control runs only for MAINMENUBACKFROMMAIN events aimed
        // at this object.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACKFROMMAIN, control);
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, RefreshPresentButtons);

        // This is a Unity object test: it fails when the effect was never set or has been
        // destroyed.
        if (MainFunc.m_effectMainButton)
        {
            MainFunc.m_effectMainButton.SetActive(false);
        }


        // Fills haveArr before Start can call ShowPresent, and refreshes the equipment and weapon
        // red points.
        RefreshPresentButtons();
        turnTableButton.onClick.AddListener(ShowTurnCanvas);
        m_droneButton.onClick.AddListener(ShowDroneCanvas);
        turnTableButton.gameObject.SetActive (false);

        m_characterSwitchButton.onClick.AddListener(ChangeCharacter);
        m_characterSwitchButton.gameObject.SetActive(false);
        CheckWeapon();
        //开启单日任务
        UDActMgr.Instance.OpenAct();
        UDActMgr.Instance.InitTaskState();
        UDActMgr.Instance.RefreshTaskState();

        // Server address and UID are shown only in editors or development builds. The UID line
        // also needs a nonzero UID.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Debug.isDebugBuild)
        {
        m_serverText.gameObject.SetActive(true);
            m_serverText.text = "IP: " + ServerAdress.AllAddress;
           if (SaveManager.Instance.GetUID() != 0)
           {
                m_uidText.gameObject.SetActive(true);
                m_uidText.text = "UID: " + SaveManager.Instance.GetUID();
           }
        }
        else
        {
            m_serverText.gameObject.SetActive(false);
            m_uidText.gameObject.SetActive(false);
        }

        // These two registrations are paired with the unregistrations in OnDisable.
        vp_GlobalEvent<int>.Register (EventName.SHOW_UPDATE, ShowUpdateBoard);

        vp_GlobalEvent.Register (EventName.CHECK_VERSION_UPDATE, CheckVersionUpdate);
    
    }

    void OnDisable()
    {
        vp_GlobalEvent<int>.Unregister (EventName.SHOW_UPDATE, ShowUpdateBoard);
        vp_GlobalEvent.Unregister (EventName.CHECK_VERSION_UPDATE, CheckVersionUpdate);
        vp_TargetEvent.Unregister((object)transform, EventName.MAINMENUBACKFROMMAIN, control);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, RefreshPresentButtons);
        // RemoveAllListeners clears every listener added at runtime on these buttons, not only the
        // ones added in OnEnable.
        turnTableButton.onClick.RemoveAllListeners();
        m_collectionActButton.onClick.RemoveAllListeners();
        m_characterSwitchButton.onClick.RemoveAllListeners();
        m_droneButton.onClick.RemoveAllListeners();
        m_qqButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Removes the handlers that Awake registered. These stay active while the menu is disabled and
    /// end only when it is destroyed.
    /// </summary>
    void OnDestroy()
    {
        vp_GlobalEvent<bool>.Unregister(EventName.UPDATE_BACK_HAND, setBackHand);

        vp_GlobalEvent<int>.Unregister(EventName.CHANGEBUTTONTOBACK, changeButtonBack);
        vp_GlobalEvent.Unregister(EventName.CHANGE_SIGN_TIPS, setSignInTipState);
        vp_GlobalEvent.Unregister(EventName.UPDATE_SIGNIN_IMG, updateSignInImage);
        vp_GlobalEvent<bool>.Unregister(EventName.SET_HAND, setShowHand);
        vp_GlobalEvent.Unregister(EventName.ATTENDMONTHDAY, AttendMonthHand);
    }

    public void MoreGame()
    {
        SdkManager.GetInstance().MoreGame();
    }
    /// <summary>
    /// 点击返回按钮回到主菜单选择界面
    /// </summary>
    public void BackTitle()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(false);
    }
    /// <summary>
    /// 点击返回按钮回到设置界面
    /// </summary>
    public void BackSetting()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(true);
        m_helpObject.SetActive(false);
        m_aboutObject.SetActive(false);
        m_updateInfoObject.SetActive (false);
    }

    public void BackUpdateInfo()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_updateInfoObject.SetActive (false);
    }
    /// <summary>
    /// 点击游戏帮助进入游戏帮助界面
    /// </summary>
    public void GoHelp()
    {
        // When the debug switch is on, opening help first erases all saved data.
        if(FunctionSwitch.m_isDebug)
            SaveManager.Instance.ClearAllData();
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(false);
        m_helpObject.SetActive(true);
    }
    /// <summary>
    /// 点击关于进入关于界面
    /// </summary>
    public void GoAbout()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(false);
        m_aboutObject.SetActive(true);
    }

    public void GoCdKey()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(false);
        // Loads the code-entry board from Resources and makes a new copy on each call. No
        // reference to it is kept here.
        Instantiate(Resources.Load("common/CdKeyBoard"));
    }

    /// <summary>
    /// When the guide says no activity should show, the first-login flag is cleared and nothing
    /// opens. Otherwise the existing activity menu is activated, so MainFunc.m_activityMenu must
    /// already exist.
    /// </summary>
    private void ShowNotice()
    {
        if (!GuideManager.Instance().isShowActivity())
        {
            GlobalData.m_firstLogin = false;
            return;
        }
        MainFunc.m_activityMenu.gameObject.SetActive(true);
    }

    /// <summary>
    /// Refreshes equipment and player data, hides the character switch button and starts the
    /// animations. OnShowPlayerDetail is passed to PlayButtomAnim as its callback, and that
    /// callback shows the panel.
    /// </summary>
    public void ShowPlayerDetail()
    {

        vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
        vp_GlobalEvent.Send("ChangeUIPlayerState");
        PlayerDataManager.GetInstance().initPlayerData();
		m_characterSwitchButton.gameObject.SetActive(false);
        m_animPos.PlayWeaponAnim();
        m_animPos.PlayButtomAnim(OnShowPlayerDetail);
        m_btnBack.image.sprite = m_sprite[4];
        m_btnBack.image.SetNativeSize();
        RectTransform rectTransformDrone = m_droneButton.transform as RectTransform;
        // Moves the drone button aside for the detail view. UIReset puts it back at x = -258.
        rectTransformDrone.anchoredPosition = new Vector2(-420.0f,-166.0f);
    }


    public void OpenNewSignInCenter()
    {
        // SignInCenter is instantiated on the first call only. Later calls just reactivate the
        // stored copy.
        if (signInGo == null)
        {
            UnityEngine.Object clone = Resources.Load("PreLoadUI/SignInCenter");
            signInGo = Instantiate(clone) as GameObject;
            signInGo.transform.localScale = Vector3.one;
        }
        if (signInGo.activeInHierarchy == false)
            signInGo.SetActive(true);
    }

    /// <summary>
    /// NoticeBoardList is cleared and then indexed by _index right after each ShowPopUI call, so
    /// each call must add one board to the list. For three notices, boards 0 to 2 are created,
    /// boards 1 and 2 are hidden, and they receive notice numbers 1, 2 and 3.
    /// </summary>
    void PopUpdateBoard()
    {
        NoticeBoardData.Instance.NoticeBoardList.Clear();
        if (NoticeBoardData.Instance.NoticeList.Count > 0)
        {
            for (int _index = 0; _index < NoticeBoardData.Instance.NoticeList.Count; _index++)
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NoticeBoard, true);

                if (_index != 0)
                {
                    NoticeBoardData.Instance.NoticeBoardList[_index].parent.gameObject.SetActive(false);
                }
                vp_TargetEvent<NoticeBoardData.NoticeData, int>.Send(NoticeBoardData.Instance.NoticeBoardList[_index], EventName.UPDATE_NOTICE, NoticeBoardData.Instance.NoticeList[_index], _index + 1, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
        // Set whether or not any notice existed.
        GlobalData.m_inGame = true;
    }
    
    //显示手指引导
    public void setBackHand(bool isShow)
    {
        m_backHand.SetActive(isShow);
    }

    public void showHand001()
    {
        setShowHand(isShowHand());
    }

    /// <summary>
    /// A request to show the finger is dropped when isShowHand is false. A request to hide it is
    /// always applied.
    /// </summary>
    public void setShowHand(bool isShow)
    {
        if (!isShowHand())
        {
            if (isShow)
                return;
        }
        m_handObj[0].SetActive(isShow);
    }

    /// <summary>
    /// Returns false while a guide is running, when the guide switch is off, or when the highest
    /// level passed is above the configured guide_finger value. With guide_finger 3, max level 3
    /// shows the finger and level 4 hides it.
    /// </summary>
    public static bool isShowHand()
    {
        if (GuideSystem.Instance().isGuideIng())
        {
            return false;
        }
        if (!FunctionSwitch.m_isGuide)
        {
            return false;
        }
        int lv = SaveManager.Instance.GetMaxLevel();
        if (lv > initial_info.Instance().getFloat(0, "guide_finger"))
        {
            return false;
        }

        return true;
    }

    private void changeButtonBack(int para1)
    {
        // 0 switches the back button to its detail look. 1 restores the main look and resets the
        // animations and the UI. Any other value is ignored.
        int caseSwitch = para1;
        switch (caseSwitch)
        {
            case 0:
                m_btnBack.image.sprite = m_sprite[4];
	            m_btnBack.image.SetNativeSize();
                break;

            case 1:
                m_btnBack.image.sprite = m_sprite[5];
		        m_btnBack.image.SetNativeSize();
                m_animPos.Reset();
                UIReset();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Empty. It is registered for ATTENDMONTHDAY and called from OnEnable, so both paths do
    /// nothing here.
    /// </summary>
    void AttendMonthHand()
    {
    }

    /// <summary>
    /// 点击任务菜单进入设置界面
    /// </summary>
    public void GoSetting()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        m_settingObject.SetActive(true);
    }

    public void setSignInTipState()
    {
    }

    public void updateSignInImage()
    {
    }

    public void getTime()
    {
        // POST with a 3-second connect timeout and a 1-second overall timeout. The response is
        // handled by GetNetTime.
        request = HttpUtility.Instance.GetTimeHttp();
        request.MethodType = HTTPMethods.Post;
        request.ConnectTimeout = TimeSpan.FromSeconds(3);
        request.Timeout = TimeSpan.FromSeconds(1);
        request.Callback = GetNetTime;
		request.Send();
	}

    public void GetNetTime(HTTPRequest originalRequest, HTTPResponse response)
    {
        // A null response leaves the sign-in state unchanged.
        if (response != null)
            SignInManager.setSignState(response);
    }

    void control()
    {
        // Acts only while the main menu is the current menu. It closes an open detail or purchase
        // view, and otherwise opens settings.
        if (MainFunc.m_currentMenu != MainFunc.m_mainMenu)
            return;
        if (m_panelInfo.activeSelf)
        {
            UIReset();
            m_animPos.ResetWeaponAnim();
            m_animPos.RestButtomAnim();
        }
        else if(m_characterBuyPanel.activeSelf)
        {
			// The equipment model view is left only when coming back from the character purchase
			// view, which is where OnShowCharacterBuy entered it.
			vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);
			UIReset();
            m_animPos.ResetWeaponAnim();
            m_animPos.RestButtomAnim();
        }
        else
        {
            GoSetting();
        }
    }

    void UIReset()
    {
        // Without the female role, the preview goes back to male. Otherwise SwitchRole shows the
        // effect for the saved role.
        if (!SaveManager.Instance.HaveRole(GameDefine.CHARACTER_CAYAH))
        {
            vp_GlobalEvent<GameDefine.CHARACTER>.Send(EventName.CHANG_CHARACTER, GameDefine.CHARACTER.C_Male);
        }
        else
        {
            SwitchRole();
        }
        vp_GlobalEvent<int>.Send("ChangeUIPlayerStateByID", 0);
        m_panelInfo.SetActive(false);
        m_characterBuyPanel.SetActive(false);
        m_UIPlayerButton.interactable = false;
        m_characterSwitchButton.gameObject.SetActive(false);
        turnTableButton.gameObject.SetActive(false);
		// The collection and QQ buttons are hidden only while their activities are open.
		if (GlobalData.m_collectionActivityIsOpen)
		{
        	m_collectionActButton.gameObject.SetActive(false);
		}

		if (GlobalData.m_qqActivityIsOpen)
		{
        	m_qqButton.gameObject.SetActive(false);
		}
        // Returns the drone button from x = -420 (detail view) to its main position and shows it.
        RectTransform rectTransformDrone = m_droneButton.transform as RectTransform;
        rectTransformDrone.anchoredPosition = new Vector2(-258.0f,-166.0f);
        m_droneButton.gameObject.SetActive(true);
        m_PanelBtm.SetActive(true);
        
        m_btnBack.image.sprite = m_sprite[5];
        m_btnBack.image.SetNativeSize();
    }

    void OnShowPlayerDetail()
    {
        m_panelInfo.SetActive(true);
        RectTransform rectInfo = (m_panelInfo.transform as RectTransform);
        // Starts the panel one full width to the right and tweens it to zero in 0.33 s. With a
        // width of 800 it slides from x = 800 to 0.
        rectInfo.anchoredPosition3D = new Vector3(rectInfo.sizeDelta.x,rectInfo.anchoredPosition3D.y,rectInfo.anchoredPosition3D.z);
        rectInfo.DOAnchorPos3D(Vector3.zero,0.33f);
	
        // The panel may have no PlayerDetail component, in which case no refresh happens.
        PlayerDetail detailController = m_panelInfo.GetComponent<PlayerDetail>();
        if (detailController != null)
        {
            detailController.UpdateUI();
        }
        m_PanelBtm.SetActive(false);
        m_UIPlayerButton.interactable = true;

    }

    /// <summary>
    /// Package ownership flags used by ShowPresent. Index 0 is the newbie package, index 1 needs
    /// both TJ and JJ, and index 2 is the best package. Index 3 is never assigned, so it stays
    /// false.
    /// </summary>
    bool[] haveArr;

    public void RefreshPresentButtons()
    {
		// Empty in this class, so only the ownership flags and red points change.
		ChangeVipImage();
        haveArr = new bool[4];
        haveArr[0] = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_NewBiePre);
        haveArr[1] = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_TJPre)
            && BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_JJPre);
        haveArr[2] = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_BestPre);

        bool haveCheapGiftBag = BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_CheapGift);

        CheckEquip();
        CheckWeapon();
    }

    public void CheckEquip()
    {
        // The equipment red point follows whether any equipment can be upgraded.
        if (EquipDataManager.Instance.EquipCanUpgrade())
        {
            m_equipRed.SetActive(true);
        }
        else
        {
            m_equipRed.SetActive(false);
        }
    }

    public void CheckWeapon()
    {
        //判断武器是否有升级
        m_weaponRed.SetActive(false);
        for(int i = 0;i < WeaponDataManager.WEAPON_TYPE_NUM;i++)
        {
            if(WeaponDataManager.instance.IsWeaponTypeUp(i))
            {
                m_weaponRed.SetActive(true);
            }
        }
    }

    //show UpdateInfo Board
    private void ShowUpdateBoard (int _num)
    {
        // _num indexes NoticeBoardList directly, so it must refer to a board created by
        // PopUpdateBoard.
        NoticeBoardData.Instance.NoticeBoardList [_num].parent.gameObject.SetActive (true);
    }

    /// <summary>
    /// Uses the same version test as Start. Whichever runs first clears the data and records the
    /// version, and the other then finds nothing to do.
    /// </summary>
    private void CheckVersionUpdate ()
    {
        //判断是否是新版本的第一次登陆 
        if (GlobalData.m_lastversion != FunctionSwitch.VERSION && !GlobalData.m_isNewPlayer)
        {
            TryClearTurnData ();
            GlobalData.m_lastversion = FunctionSwitch.VERSION;

            //是否有更新内容，有则显示
            if (announcement.Instance().getById(FunctionSwitch.VERSION, "Description") != "-1")
            {
                m_updateInfoText.text = announcement.Instance().getById(FunctionSwitch.VERSION, "Description").Replace("&", "\n");
                m_updateInfoObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Saved role 1 switches to the female character if it is owned and saves that choice; if not,
    /// the purchase view opens. Any other saved role switches to male and saves that.
    /// </summary>
    private void ChangeCharacter()
    {
        if (SaveManager.Instance.LoadRole() == 1)
        {
            if (SaveManager.Instance.HaveRole(GameDefine.CHARACTER_CAYAH))
            {
                vp_GlobalEvent<GameDefine.CHARACTER>.Send(EventName.CHANG_CHARACTER, GameDefine.CHARACTER.C_FEMALE);
                SaveManager.Instance.SaveRole(GameDefine.CHARACTER_CAYAH);
                SwitchRole();
            }
            else
            {
                ShowCharacterBuy();
            }
        }
        else
        {
            vp_GlobalEvent<GameDefine.CHARACTER>.Send(EventName.CHANG_CHARACTER, GameDefine.CHARACTER.C_Male);
            SaveManager.Instance.SaveRole(GameDefine.CHARACTER_ZESAR);
            SwitchRole();
        }

    }

    /// <summary>
    /// Previews the female model and hides the side buttons. After the bottom animation,
    /// OnShowCharacterBuy fills and shows the purchase panel.
    /// </summary>
    public void ShowCharacterBuy()
    {
        vp_GlobalEvent<GameDefine.CHARACTER>.Send(EventName.CHANG_CHARACTER, GameDefine.CHARACTER.C_FEMALE);
        m_characterSwitchButton.gameObject.SetActive(false);
        turnTableButton.gameObject.SetActive(false);
        m_droneButton.gameObject.SetActive(false);
		if (m_collectionActButton.gameObject.activeInHierarchy) {
			m_collectionActButton.gameObject.SetActive (false);
		}

		if (m_qqButton.gameObject.activeInHierarchy) {
			m_qqButton.gameObject.SetActive (false);
		}

        m_animPos.PlayWeaponAnim();
        m_animPos.PlayButtomAnim(OnShowCharacterBuy);
        m_btnBack.image.sprite = m_sprite[4];
        m_btnBack.image.SetNativeSize();
    }

    void OnShowCharacterBuy()
    {

        // Row "302" of the hero table supplies the purchase panel's name, description and extra
        // attribute text.
        m_characterName.text = hero.Instance().getById("302", "hero_name");
        m_characterIntro.text = hero.Instance().getById("302", "hero_describe");
        m_characterAttribute.text = hero.Instance().getById("302", "hero_extra");

        m_characterBuyPanel.SetActive(true);
        RectTransform rectInfo = (m_panelInfo.transform as RectTransform);
        rectInfo.anchoredPosition3D = new Vector3(rectInfo.sizeDelta.x, rectInfo.anchoredPosition3D.y, rectInfo.anchoredPosition3D.z);
        rectInfo.DOAnchorPos3D(Vector3.zero, 0.33f);
        m_PanelBtm.SetActive(false);
        m_UIPlayerButton.interactable = true;
        // Enters the equipment model view. control sends EXITEQUIPMODEL to leave it.
        vp_GlobalEvent.Send(EventName.GOTOEQUIPUIMODEL);
    }

    /// <summary>
    /// Role 1 shows the male effect and any other value shows the female effect. The icon is
    /// resized to its current sprite's native size.
    /// </summary>
    private void SwitchRole()
    {
        if (SaveManager.Instance.LoadRole() == 1)
        {
            m_ef_male.SetActive(true);
            m_ef_female.SetActive(false);
        }
        else
        {
            m_ef_male.SetActive(false);
            m_ef_female.SetActive(true);
        }

        m_characterIcon.SetNativeSize();
    }
	//显示无人机画面
    private void ShowDroneCanvas()
    {
        MainFunc.GotoDrone();
        // Tells the guide system that the drone button was clicked, so a guide step waiting on it
        // can move on.
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "DroneButton");
    }
    /// <summary>
    /// Destroys any previous drone first, so at most one copy hangs under the button. When no drone
    /// is saved (CurDrone 0), id "101" is used. The prefab path is read from the uac table under
    /// actor/player/.
    /// </summary>
    private void LoadDroneModel()
    {
        if (m_drone != null)
        {
            Destroy(m_drone);
            m_drone = null;
        }

        string droneId;

        if (SaveManager.Instance.CurDrone() != 0)
            droneId = (SaveManager.Instance.CurDrone()).ToString();
        else
            droneId = (101).ToString();

        string path = uac.Instance().getById(droneId, "uac_prefab");
        GameObject obj = Resources.Load("actor/player/" + path) as GameObject;
        if (obj != null)
        {
            m_drone = Instantiate(obj) as GameObject;
            m_drone.transform.SetParent(m_droneButton.transform);
            // Fixed local position, rotation and scale so the 3D model fits inside the UI button.
            m_drone.transform.localPosition = new Vector3(-72, 0, 1000);
            m_drone.transform.localEulerAngles = new Vector3(25, 205, 6);
            m_drone.transform.localScale = new Vector3(250, 250, 250);
        }
        else
        {
            Debug.Log("Obj is null !");
        }
    }
    public void BuyVip()
    {
        // The report source is set before the popup opens, so any purchase made from it is
        // attributed to the main menu.
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT;
        AudioMusicManager.PlayEffectByID("UI_button");

        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_Vip,true);
    }

    public void ShowCheapGift()
    {
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT;
        AudioMusicManager.PlayEffectByID("UI_button");

        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CheapGift, true);
    }

    private void GotoShopCheap()
    {
        MainFunc.gotoShop(GameDefine.EN_GoodType.GoodCheap);
		
    }

    //在线礼包开始
    public void OnlineInit()
    {
        m_onlineTipGo.SetActive(false);
        m_timeValue = 0.0f;
        // If any reward is counting, the tip shows "可领取" at once.
        for (int i = 0; i < SaveManager.Instance.OnlineStates.Length; i++)
        {
            if ((int)SaveManager.Instance.OnlineStates[i] == (int)OnlineState.OS_COUNTING)
            {
                m_onlineTipGo.SetActive(true);
                m_onlineTimeText.text = "可领取";
                break;
            }
        }
    }

    public void GotoOnlineInfo()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        DataReportManager.instance.RecordFightButton("主界面在线奖励");
        m_onlineGo.SetActive(true);
    }


    /// <summary>
    /// Seconds left until the next unstarted reward is reached, as computed in UpdateTime.
    /// </summary>
    private float m_timeValue = 0.0f;

    // Online time counts while the menu runs; a reward whose time is reached becomes claimable.
    void Update()
    {
        // OnlineInit must run before UpdateTime, because UpdateTime decides what to do from
        // whether the tip is active.
        SaveManager.Instance.OnlineTime += Time.deltaTime;
        SaveManager.Instance.CheckState();
        OnlineInit();
        UpdateTime();
    }

    public void UpdateTime()
    {

        // Once the accumulator passes about one second it is reset to zero, dropping any leftover,
        // and the countdown is recomputed only while the tip is hidden.
        m_beginTime += Time.deltaTime;
        if (m_beginTime > m_intervalTime)
        {
            m_beginTime = 0;
            if (m_onlineTipGo.activeSelf == false)
            {
                Boolean isCount = false;
                for (int i = 0; i < SaveManager.Instance.OnlineStates.Length; i++)
                {
                    if (SaveManager.Instance.OnlineStates[i] == OnlineState.OS_COUNTING)
                    {
                        return;
                    }
                    else if (SaveManager.Instance.OnlineStates[i] == OnlineState.OS_UNSTART)
                    {
                        isCount = true;
                        // The first unstarted reward sets the countdown. With a condition of 300
                        // and OnlineTime 185.4, 114.6 seconds remain, shown as "01:55", because
                        // "00" formatting rounds the 54.6 seconds.
                        m_timeValue = SaveManager.Instance.m_onlineCondition[i] - SaveManager.Instance.OnlineTime;
                        m_onlineTimeText.text = string.Format("{0}:{1}", ((int)(m_timeValue / 60f)).ToString("00"), (m_timeValue % 60f).ToString("00"));
                        return;
                    }

                }
                // With no unstarted reward left, the countdown object is hidden.
                if (!isCount)
                    m_timeGo.SetActive(false);
            }
            else
            {
                return;
            }
        }
    }

	public void ChangeVipImage()
	{
	}

    public void OpenActCenter()
    {
        DataReportManager.instance.RecordFightButton("主界面活动中心按钮");
        AudioMusicManager.PlayEffectByID("UI_button");
        // The activity menu is created on the first call and kept in MainFunc. Later calls
        // reactivate it.
        if (MainFunc.m_activityMenu == null)
        {
            MainFunc.m_activityMenu = MainSceneControl.Instance.InstantiateActivity();
        }
        else
        {
            MainFunc.m_activityMenu.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the popup for the preId-th unowned package, counting from 0. With haveArr [true,
    /// false, false, false], ShowPresent(0) stops at i = 1 and opens the e_OldMan popup. Only
    /// indexes 0 and 1 open a popup.
    /// </summary>
    public void ShowPresent(int preId)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        int showId = 0;
        for (int i = 0; i < 4; i++)
        {
            if (!haveArr[i])
            {
                if (showId == preId)
                {
                    int caseSwitch = i;
                    switch (caseSwitch)
                    {
                        case 0:
                            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NewBie,true);
                            break;
                        

                        case 1:
                            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_OldMan,true);
                            break;


                        default:
                            break;
                    }
                    break;
                }
                else
                {
                    showId++;
                }
            }
        }
    }

    void ShowFQGift()
    {
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT;
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_FQGift,true);
    }

    void ShowLQGift()
    {
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT;
        AudioMusicManager.PlayEffectByID("UI_button");
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_LQGift,true);
    }

    void ShowTurnCanvas()
    {
        DataReportManager.instance.RecordFightButton("主界面奖池按钮");
        MainFunc.GotoTurn();
    }

    void TryClearTurnData()
    {
        // If no lucky_reset row matches the last version, this stays int.MaxValue and the second
        // loop skips every row.
        int fisLucId = int.MaxValue;
        for (int i = 0; i < lucky_reset.Instance().num(); i++)
        {
            string ver = lucky_reset.Instance().get(i, "version");
            // When several rows share the version, the last match wins.
            if (ver.Equals(GlobalData.m_lastversion))
            {
                fisLucId = lucky_reset.Instance().getInt(i, "id");
            }
        }
        for (int i = 0; i < lucky_reset.Instance().num(); i++)
        {
            int luckId = lucky_reset.Instance().getInt(i, "id");
            // Only rows with an id above the old version's row are applied. With the old row id 5,
            // rows 6 and 7 are processed.
            if (fisLucId >= luckId)
                continue;
            int isClearGlod = lucky_reset.Instance().getInt(i, "cleargold");
            int isClearDiamond = lucky_reset.Instance().getInt(i, "cleardiamond");
            int isClearSign = lucky_reset.Instance().getInt(i, "clearsign");
            // cleargold resets luck value 2 and cleardiamond resets luck value 1. One row can
            // reset both.
            if (isClearGlod == 1)
            {
                SaveManager.Instance.ResetLuckValue(2);
            }
            if (isClearDiamond == 1)
            {
                SaveManager.Instance.ResetLuckValue(1);
            }
        }
    }


    void OpenValentineActive()
    {
        SingletonCS<ValentineMgr>.Instance.ShowUI();
    }
    void LoadValuentineConfig()
    {
        // Requests the server time and hands the result to SignIn.
        HttpUtility.Instance.HttpRequestTime(3, false, false, new Action<object>(SignIn));
    }
    void SignIn(object obj)
    {
        if (obj != null)
        {
            // obj must be a string. Any other non-null type makes the cast throw
            // InvalidCastException.
            System.DateTime time = HttpUtility.StrToDateTime((string)obj);
        }
    }


}
