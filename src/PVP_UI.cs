/*
 * Drives the PVP lobby screen: it shows the player's name, score, division and rank, a top-20
 * leaderboard, a rules popup and the ladder-event button, and it starts robot or matching games.
 * Each time the screen is enabled it requests the server time, and each successful reply runs
 * EndTestNetwork. EndTestNetwork then acts on whichever pending flags are set: m_isGotoMatching,
 * m_isDayReward or m_islist. The list path requests the leaderboard, checks the once-per-day
 * reward and refreshes the name. The leaderboard reply fills the score fields, the rank rows and
 * the activity state, which later reward and division code read back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using Network;
using bj;

public class PVP_UI : MonoBehaviour
{
    /// <summary>
    /// Caps the rows drawn in ReceiveRanksInfo and is also the last rank asked for in GetRank, so
    /// the request and the display always cover the same 1..20 range.
    /// </summary>
    private const int m_maxShowNum = 20;
    private Text      m_scoreText;
    private Text      m_rankText;
    private Text      m_ruleText;
    private Text      m_nameText;
    private Text      m_titleText;

    private Text      m_mvpText;
    private Text      m_killText;
    private Text      m_deathText;

    /// <summary>
    /// Score taken from the last successful leaderboard reply; GetPlayerState, RefreshDivision and
    /// the day reward all read it, so it stays 0 until that reply arrives.
    /// </summary>
    private int       m_scoreInt;
    private int       m_rankInt;
    private string    m_Name; 

    private Button     m_ruleButton;
    private Button     m_changeNameButton;
    private Button     m_refreshButton;
    private Button     m_StartButton;
    private Button     m_closeRuleInfoButton;
    private Button     m_connectButton;
    private Button     m_MatchingButton;
    private Button     _pvpEventButton;
    private Button     m_HonorShopButton;

    private GameObject m_root;
    private GameObject m_ruleInfo;
    private GameObject m_netError;
    private Image      m_divisionLogoImage;
    private Text       m_divisionTypeImage;
    private Text       m_divisionLvImage;
    private int        m_score;
    GridLayoutGroup    m_rankGrid;
    /// <summary>
    /// Pool of instantiated rank rows; they are reused by index across refreshes instead of being
    /// recreated.
    /// </summary>
    List<GameObject>   m_RankItemList = new List<GameObject>();
    PVP_RankData[]     m_rankData;
    public GameObject  RankItem;
    pvpAdvancedBoard   m_PvpAdvanced;
    private bool       m_NetworkStatus;
    /// <summary>
    /// Pending-action flags: each is set before a server-time request and cleared in EndTestNetwork
    /// when a reply succeeds, so a failed request leaves them set until the next success.
    /// </summary>
    private bool       m_isGotoMatching = false;
    private bool       m_isDayReward = false;
    private bool       m_islist = false;
    /// <summary>
    /// Every lookup uses a fixed child path under this transform, so renaming or moving a node in
    /// the prefab makes that lookup fail here.
    /// </summary>
    void Awake() 
    {
        m_scoreText              = this.transform.Find("root/InfoPanel/DivisionPanel/DivisionExperience").GetComponent<Text>();
        m_rankText               = this.transform.Find("root/InfoPanel/Rank/Rank").GetComponent<Text>();
        m_ruleText               = this.transform.Find("root/RuleInfoPanel/ruleDesc/scrollrect/Text").GetComponent<Text>();
        m_nameText               = this.transform.Find("root/NamePanel/NameText").GetComponent<Text>();
        m_titleText              = this.transform.Find("root/RankPanel/Title/Text").GetComponent<Text>();
  
        m_mvpText               = this.transform.Find("root/InfoPanel/record/mvp").GetComponent<Text>();
        m_killText              = this.transform.Find("root/InfoPanel/record/kill").GetComponent<Text>();
        m_deathText             = this.transform.Find("root/InfoPanel/record/death").GetComponent<Text>();

        m_ruleButton             = this.transform.Find("root/RuleButton").GetComponent<Button>();
        m_changeNameButton       = this.transform.Find("root/NamePanel/ChangeNameButton").GetComponent<Button>();
        m_StartButton            = this.transform.Find("root/RankPanel/StartButton").GetComponent<Button>();
        m_closeRuleInfoButton    = this.transform.Find("root/RuleInfoPanel/Background/closeButton").GetComponent<Button>();
        m_connectButton          = this.transform.Find("root/RankPanel/connectButton").GetComponent<Button>();
        m_refreshButton          = this.transform.Find("root/RankPanel/NetError").GetComponent<Button>();
        m_MatchingButton         = this.transform.Find("root/RankPanel/MatchingButton").GetComponent<Button>();
        _pvpEventButton          = this.transform.Find("root/InfoPanel/PvpEventButton").GetComponent<Button>();
        m_HonorShopButton        = this.transform.Find("root/InfoPanel/HonorShop").GetComponent<Button>();

        m_PvpAdvanced            = this.transform.Find("root/pvpAdvanced").GetComponent<pvpAdvancedBoard>();

        m_root                   = this.transform.Find("root").gameObject;
        m_ruleInfo               = this.transform.Find("root/RuleInfoPanel").gameObject;
        m_netError               = this.transform.Find("root/RankPanel/NetError").gameObject;
        m_divisionLogoImage      = this.transform.Find("root/InfoPanel/DivisionPanel/DivisionLogo").GetComponent<Image>();
        m_divisionTypeImage      = this.transform.Find("root/InfoPanel/DivisionPanel/DivisionType").GetComponent<Text>();
        m_divisionLvImage        = this.transform.Find("root/InfoPanel/DivisionPanel/DivisionLv").GetComponent<Text>();

        m_rankGrid               = this.transform.Find("root/RankPanel/RankScroll/grid").GetComponent<GridLayoutGroup>();
   
        // The rule table stores line breaks as '&', which is turned into real newlines for the
        // Text component.
        m_ruleText.text = pvp_rule.Instance().getById("1", "Description").Replace("&", "\n");

        m_ruleInfo.SetActive(false);
        m_netError.SetActive(false);
        m_PvpAdvanced.gameObject.SetActive(false);
        // The change-name and connect buttons both go to ChangeName, which asks the server for a
        // random name.
        m_changeNameButton.onClick.AddListener(ChangeName);
        m_StartButton.onClick.AddListener(GotoConfirm);
        m_connectButton.onClick.AddListener(ChangeName);
        m_refreshButton.onClick.AddListener(RequestList);
        m_MatchingButton.onClick.AddListener(GotoMatching);
        m_ruleButton.onClick.AddListener(() =>
        {
            m_ruleInfo.SetActive(true);
        });
        m_closeRuleInfoButton.onClick.AddListener(()=>
        {
            m_ruleInfo.SetActive(false);
        });

        _pvpEventButton.onClick.AddListener(OpenPvpEventPanel);

        // The handlers are registered once per object lifetime here and unregistered in OnDestroy,
        // not per enable.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, new Action(OnBackMain));
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, new vp_GlobalCallback(RefreshName));        
        vp_GlobalEvent.Register(EventName.PVPREQUESTLIST, new vp_GlobalCallback(RequestList));


    }
    
    void OnDestroy()
    {
        m_changeNameButton.onClick.RemoveAllListeners();
        m_StartButton.onClick.RemoveAllListeners();
        m_ruleButton.onClick.RemoveAllListeners();
        m_closeRuleInfoButton.onClick.RemoveAllListeners();
        m_connectButton.onClick.RemoveAllListeners();
        m_refreshButton.onClick.RemoveAllListeners();
        m_MatchingButton.onClick.RemoveAllListeners();

        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, new Action(OnBackMain));
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, new vp_GlobalCallback(RefreshName));        
        vp_GlobalEvent.Unregister(EventName.PVPREQUESTLIST, new vp_GlobalCallback(RequestList));
    }

    void OnEnable()
    {
        // init clears nothing from earlier visits; it sets the list flag and asks for server time,
        // and the real data loads in the reply.
        init();
        // Sent with 202 on enable and -1 on disable, so listeners can follow whether this screen
        // is the active tab.
        vp_GlobalEvent<int>.Send(EventName.MODEMAINTAG, 202);
        // Added here and removed in OnDisable, so each enable leaves the honor-shop button with
        // exactly one listener.
        m_HonorShopButton.onClick.AddListener(ShowWeaponDebris);
    }

    void OnDisable()
    {
        vp_GlobalEvent<int>.Send(EventName.MODEMAINTAG ,-1);
        m_HonorShopButton.onClick.RemoveAllListeners();
    }
    //--------------------------------------------------------------------------------------------------
    private void OnBackMain()
    {
        MainFunc.back();
    }
    //--------------------------------------------------------------------------------------------------
    void init()
    {
        m_islist = true;
        TestNetwork();
        initializeNmae();
    }
    //--------------------------------------------------------------------------------------------------
    private void DayReward()
    {
        // Compares the calendar day of the last saved PVP visit with today's, using server time
        // when a server-time reply has been received and the local clock otherwise.
        DateTime lastTime = SaveManager.Instance.GetForTheLastTime(EN_MODETYPE.E_PVP);

        DateTime time = DateTime.Now;
        if(GlobalData.isCurrentTime)
        {
            time = GlobalData.CurrentTime;
        }
     
        // Formatting as "yyyy/MM/dd" and parsing back drops the time of day, so 23:50 on one day
        // against 00:10 on the next counts as a later day. It only fires when the player also has
        // a UID. It saves the new time and starts another server-time request, whose reply reaches
        // the m_isDayReward branch.
        if (Convert.ToDateTime(time.ToString("yyyy/MM/dd")).CompareTo(Convert.ToDateTime(lastTime.ToString("yyyy/MM/dd"))) >= 1 && SaveManager.Instance.GetUIDBool())
        {
            m_isDayReward = true;
            SaveManager.Instance.SaveForTheLastTime(EN_MODETYPE.E_PVP, time.ToString());
            TestNetwork();
        }
    }
    //--------------------------------------------------------------------------------------------------
    void initializeNmae()
    {
        m_nameText.text = "请输入名字!";
        m_divisionTypeImage.text   = PVP_points.Instance().getById("1", "Division");

        string division = PVP_points.Instance().getById((PVP_PublicMethod.GetDivision(0) + 1).ToString(), "total_point");
        m_scoreText.text = 0 + "/" + division;
        m_rankText.text            = "无排名";
    }

    /// <summary>
    /// Starts a robot 3v3 match directly. The match data is cleared before AddInitialData fills it,
    /// and the mode and level count are set before the loading scene is loaded.
    /// </summary>
    void GotoConfirm()
    {

        GlobalData.CurPvpMode = GameDefine.PVP_MODE.p_robot;
        GlobalData.CurPvpType = GameDefine.PVP_TYPE.P_3V3;
        PVPData.Instance.ClearData();

        PVPGameStatistics.ClearData();
      
        PVPData.Instance.AddInitialData();

        AudioMusicManager.PlayEffectByID("UI_button");

     
        GlobalLevelData.Instance.SetModeType(EN_MODETYPE.E_PVP);

        GlobalLevelData.Instance.SetScrollLevelCount(0);

        Application.LoadLevel("loading_PVP");
    }

    /// <summary>
    /// Players without a UID are sent to the random-name flow instead of matching. Those with one
    /// start matching only after a fresh server-time reply succeeds.
    /// </summary>
    void GotoMatching()
    {
        if(SaveManager.Instance.GetUIDBool())
        {
            m_isGotoMatching = true;
            TestNetwork();
        }
        else
        {
            ChangeName();
        }

        DataReportManager.instance.RecordButton("PVP 开始匹配按钮点击");
    }

    /// <summary>
    /// Runs only after a successful server-time reply. Each flag is cleared before its action runs,
    /// so a nested TestNetwork, such as the one DayReward starts, sees a clean state.
    /// </summary>
    void EndTestNetwork()
    {
        if (m_isGotoMatching)
        {
            m_isGotoMatching = false;
            EnterMatching();

        }
        if (m_isDayReward)
        {
            m_isDayReward = false;
            // Uses whatever m_scoreInt holds when this reply arrives.
            m_PvpAdvanced.InitScore(m_scoreInt, 1);
        }
        if (m_islist)
        {
            m_islist = false;
            RequestList();
            DayReward();
            RefreshName();
        }
    }

    /// <summary>
    /// Marks the match as a 3v3 matching game and resets the matching AI data before calling
    /// UploadCheatInfo.
    /// </summary>
    private void EnterMatching()
    {
        GlobalData.CurPvpMode = GameDefine.PVP_MODE.P_matching;
        GlobalData.CurPvpType = GameDefine.PVP_TYPE.P_3V3;

        PVPData.Instance.ClearMatchAIData();
        PVPData.Instance.UploadCheatInfo();

    }

    /// <summary>
    /// With a UID, the change-name button is hidden and a non-empty GlobalData name is shown. An
    /// empty name shows the not-read message and brings the button back, and a null name leaves the
    /// text as it was. Without a UID, the prompt and the button are shown.
    /// </summary>
    void RefreshName()
    {
        if (SaveManager.Instance.GetUIDBool())
        {
            m_changeNameButton.gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(GlobalData.m_playername))
            {
                m_nameText.text = GlobalData.m_playername;
            }
            else  if (GlobalData.m_playername != null)
            {
                string tParam = GlobalData.m_playername;
                if (tParam.Length > 0)
                    m_nameText.text = tParam;
                else
                {
                    m_nameText.text = "未读取到!";
                    m_changeNameButton.gameObject.SetActive(true);
                }

            }
        }
        else
        {
            m_nameText.text = "请输入名字!";
            m_changeNameButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Picks the logo and division name from the division that GetDivision returns for the current
    /// score.
    /// </summary>
    void RefreshDivision()
    {
        int curDivision = PVP_PublicMethod.GetDivision(m_scoreInt);

        m_divisionLogoImage.sprite = PVP_PublicMethod.GetDivisionLogo(curDivision);
        m_divisionLogoImage.SetNativeSize();
        m_divisionTypeImage.text = PVP_points.Instance().getById(curDivision.ToString(), "Division");
    }
    /// <summary>
    /// The score label shows progress toward the next division: a score in division 2 shows
    /// "score/total_point of row 3". A negative division is treated as 1 for this label only.
    /// </summary>
    void GetPlayerState()
    {
        int curDivision = PVP_PublicMethod.GetDivision(m_scoreInt);

        if (curDivision < 0)
        {
            curDivision = 1;
        }
        
        string division = PVP_points.Instance().getById((curDivision + 1).ToString(), "total_point");
        m_scoreText.text = m_scoreInt + "/" + division ;
        m_rankText.text            = m_rankInt + "";

        RefreshDivision();
    }

    /// <summary>
    /// Without a UID the leaderboard is not requested, and only the event button's visibility is
    /// refreshed.
    /// </summary>
    void RequestList()
    {
        if (SaveManager.Instance.GetUIDBool())
        {
            GetRank();
        }
        else
        {
            InitPvpActiveUI();
        }

    }
    /// <summary>
    /// Shows at most m_maxShowNum entries: 25 entries show 20 rows, 5 entries show 5. Missing rows
    /// are instantiated and added to the pool, and existing ones are reused by index. Each row is
    /// re-parented under the grid and has its local transform reset before ShowUpdate fills it.
    /// </summary>
    void ReceiveRanksInfo()
    {          
        int allNum;
        if (m_rankData.Length > m_maxShowNum)
        {
            allNum = m_maxShowNum;
        }
        else
        {
            allNum = m_rankData.Length;
        }
           
        GameObject tItem = null;

        for (int i = 0; i < allNum; i++)
        {
            if (i + 1 > m_RankItemList.Count)
            {
                tItem = Instantiate(RankItem) as GameObject;
                m_RankItemList.Add(tItem);
            }
            else
            {
                tItem = m_RankItemList[i];
            }

            tItem.transform.SetParent(m_rankGrid.transform);
            tItem.transform.localPosition = Vector3.zero;
            tItem.transform.localEulerAngles = Vector3.zero;
            tItem.transform.localScale = Vector3.one;
            tItem.GetComponent<PVP_RankItem>().ShowUpdate(m_rankData[i]);
        }
    }
    //--------------------------------------------------------------
    void ChangeName()
    {
        RandomName();
    }

    void ShowWeaponDebris()
    {
        PopUiManager.GetInstance().CreateHonorShopUI(transform);
    }

    void OpenPvpEventPanel()
    {
        if(SaveManager.Instance.GetUIDBool())
        {
            PvpRankActivityManager.ShowActivityPanel();
        }
        else
        {
            ChangeName();
        }

        DataReportManager.instance.RecordButton("PVP 天梯活动按钮点击");
    }

    /// <summary>
    /// Shows the network-error button in place of the rank grid when the link is down. The connect
    /// button appears only when the link is up and the player has no UID.
    /// </summary>
    void ShowNetworkLink(bool _state)
    {
        m_NetworkStatus = _state;
        m_netError.SetActive(!_state);
        m_rankGrid.gameObject.SetActive(_state);

        if (!SaveManager.Instance.GetUIDBool())
        {
            m_connectButton.gameObject.SetActive(_state);
        }
        else
        {
            m_connectButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Requests the server time; the reply handler is where EndTestNetwork runs.
    /// </summary>
    void TestNetwork()
    {
        uint cmd = 1015;
        GetServerTimeReq req = new GetServerTimeReq();

        HttpUtility.Instance.HttpRequest(2, false, true, cmd, req, OnTestNetwork);
    }

    void OnTestNetwork(uint cmd, byte[] content)
    {
        // A reply that fails to parse gives null, and -2 is then passed to ShowNetError as the
        // code; the same pattern is used in the other reply handlers.
        GetServerTimeRes res = Network.PackCodec.Deserialize<GetServerTimeRes>(content);
        if (res != null && res.RetCode == 0)
        {

            GlobalData.CurrentTime = HttpUtility.StrToDateTime(res.cur_timestamp_ins.ToString());
            GlobalData.isCurrentTime = true;
            EndTestNetwork();
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(res != null ? res.RetCode : -2);
        }
    }

    /// <summary>
    /// The event button is visible only when an activity is stored and its state is 1.
    /// </summary>
    void InitPvpActiveUI()
    {
        if (PvpRankActivityManager.PvpActivity != null && PvpRankActivityManager.PvpActivity.state == 1)
        {
            _pvpEventButton.gameObject.SetActive(true);
        }
        else
        {
            _pvpEventButton.gameObject.SetActive(false);
        }
    }
    void RandomName()
    {
        uint cmd = 1001;
        CSRandNameReq req = new CSRandNameReq();
        req.Sex = 1;

        HttpUtility.Instance.HttpRequest(2, false, true, cmd, req, OnRandomName);
    }

    /// <summary>
    /// A random name is stored and the nickname popup opened only for players without a UID. Either
    /// way a good reply marks the link as up and refreshes the name label.
    /// </summary>
    void OnRandomName(uint cmd, byte[] content)
    {
        CSRandNameRes res = Network.PackCodec.Deserialize<CSRandNameRes>(content);

        if (res != null && res.RetCode == 0)
        {

            if (!SaveManager.Instance.GetUIDBool())
            {
                GlobalData.m_playername =  res.Name;
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NikeName, true);
            }
            ShowNetworkLink(true);
            RefreshName();
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(res != null ? res.RetCode : -2);
            ShowNetworkLink(false);
        }

    }

    /// <summary>
    /// Asks for ranks 1 through m_maxShowNum of rank type 1.
    /// </summary>
    void GetRank()
    {    
        const uint cmd = 1007;
        CSQueryRankReq req = new CSQueryRankReq();
        req.rank_type = 1;
        req.start = 1;
        req.end = m_maxShowNum;

        HttpUtility.Instance.HttpRequest(2, false, false, cmd, req, OnGetRank);
    }

    /// <summary>
    /// On success this stores the player's score and rank, also copying the score to
    /// PVPData.PlayerWins. It then rebuilds the rank array, draws the rows, updates the score
    /// labels and fetches the event state. On failure the link is marked down and the default
    /// values come back.
    /// </summary>
    void OnGetRank(uint cmd, byte[] content)
    {
        CSQueryRankRes res = Network.PackCodec.Deserialize<CSQueryRankRes>(content);
        if (res != null && res.RetCode == 0)
        {

            m_scoreInt = res.my_rank.score;
             PVPData.Instance.PlayerWins    = m_scoreInt;
            m_rankInt = res.my_rank.rank;

            List<RankInfo> rankList = res.query_rank_list;
            // The array is sized to the full reply list, and entries whose rank is 0 are skipped
            // and left unset.
            m_rankData              = new PVP_RankData[rankList.Count];


            for (int i = 0; i < rankList.Count; i++)
            {
                if (rankList[i].rank == 0)
                {   
                    continue;
                }

                m_rankData[i] = new PVP_RankData();
                m_rankData[i].m_name = rankList[i].name;
                m_rankData[i].m_rank = rankList[i].rank;
                m_rankData[i].m_score = rankList[i].score;
            }

            ReceiveRanksInfo();

            ShowNetworkLink(true);
            GetPlayerState();
            FecthPvpActivityInfo();
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(res != null ? res.RetCode : -2);
            ShowNetworkLink(false);
            initializeNmae();
            Debug.Log("unitt--->排行榜失败!");
        }
    }

    /// <summary>
    /// A non-null activity is stored and a non-zero id is saved. The event button is refreshed even
    /// when info is null, using whatever activity was stored before. An error is only logged.
    /// </summary>
    private void FecthPvpActivityInfo()
    {
        PvpRankActivityManager.RequestActivePvpActivity(
            (PvpRankActiveInfo info, int id, int aType) => {
            if (info != null)
            {
                PvpRankActivityManager.PvpActivity = info;
                PvpRankActivityManager.PvpActivityId = id;
                PvpRankActivityManager.PvpActivityType = aType;
                if (id != 0)
                {
                    SaveManager.Instance.SaveCurrentPvpActivityId(id);
                }
            }

            InitPvpActiveUI();
        }, (int code) => {
            Debug.LogError("Fetch PVP activity error "+code);
        }
        );
    }
}
