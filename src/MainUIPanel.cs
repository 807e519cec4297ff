/*
 * Manages the main menu's overlays: Awake hides the help, about and update panels, and a shade
 * covers the screen for about a second after each enable. On Start, for a returning player whose
 * stored version differs from the current one, it applies the lucky_reset rows newer than the old
 * version and records the new version. The CHECK_VERSION_UPDATE event later shows that version's
 * update notes once. SHOW_UPDATE reveals notice boards that PopUpdateBoard created hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainUIPanel : MonoBehaviour
{
    /// <summary>
    /// 包含的界面
    /// </summary>

    private Transform m_HelpPanel;
    private Transform m_AboutPanel;
    private Transform m_UpdateInfoPanel;
    private Transform m_InitializeShade;

    // 更新日志
    private Text m_updateInfoT;

    /// <summary>
    /// Seconds since the last enable, compared with time (1 second) in Update.
    /// </summary>
    float m_timt;
    float time = 1;
    bool isTime = true;
    // Set when Start has stored a new version, so the update notes can still be shown.
    private bool m_versionChanged;
    void Awake()
    {
        m_HelpPanel = transform.Find("HelpPanel");
        m_AboutPanel = transform.Find("AboutPanel");
        m_UpdateInfoPanel = transform.Find("UpdateInfoPanel");
        m_InitializeShade = transform.Find("InitializeShade");

        m_updateInfoT = transform.Find("UpdateInfoPanel/bg/scrollrect/updateInfo").GetComponent<Text>();

        m_HelpPanel.gameObject.SetActive(false);
        m_AboutPanel.gameObject.SetActive(false);
        m_UpdateInfoPanel.gameObject.SetActive(false);
    }

    void Start()
    {
        if (GlobalData.m_lastversion != FunctionSwitch.VERSION && !GlobalData.m_isNewPlayer)
        {
            // Must run before m_lastversion is overwritten, because it looks up the old version's
            // row.
            TryClearTurnData();
            m_versionChanged = true;
            GlobalData.m_lastversion = FunctionSwitch.VERSION;
        }
    }
    void OnEnable()
    {
        m_InitializeShade.gameObject.SetActive(true);
        isTime = true;
        m_timt = 0;
        vp_GlobalEvent.Register(EventName.CHECK_VERSION_UPDATE, OpenUpdateInfoPanel);
        vp_GlobalEvent<int>.Register(EventName.SHOW_UPDATE, ShowUpdateBoard);
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.CHECK_VERSION_UPDATE, OpenUpdateInfoPanel);
        vp_GlobalEvent<int>.Unregister(EventName.SHOW_UPDATE, ShowUpdateBoard);
    }

    void Update()
    {
        // Time builds up until it passes one second; at 60 frames per second that takes about 61
        // frames. The shade is then hidden once, and isTime blocks any repeat until OnEnable
        // resets it.
        if (m_timt <= time)
        {
            m_timt += Time.deltaTime;
        }
        else if(isTime)
        {
            isTime = false;
            m_InitializeShade.gameObject.SetActive(false);
        }
    }

    private  void TryClearTurnData()
    {
        // If no row matches the old version, int.MaxValue means no row is applied. When several
        // rows match, the last one wins.
        int curId = int.MaxValue;
        //得到清楚登记
        for (int i = 0; i < lucky_reset.Instance().num(); ++i)
        {
            string sversion = lucky_reset.Instance().get(i, "version");
            if (sversion.Equals(GlobalData.m_lastversion))
            {
                curId = lucky_reset.Instance().getInt(i,"id");
            }
        }
        for (int i = 0; i < lucky_reset.Instance().num(); ++i)
        {
            int id = lucky_reset.Instance().getInt(i, "id");
            // Only rows with a greater id are applied. Example: if the old version's row has id 3,
            // the rows with ids 4 and 5 each apply their own clear flags.
            if(curId>=id)
                continue;
            int cleargold = lucky_reset.Instance().getInt(i,"cleargold");
            int cleardiamond = lucky_reset.Instance().getInt(i, "cleardiamond");
            int clearsign = lucky_reset.Instance().getInt(i, "clearsign");
            if (cleargold == 1)
            {
                SaveManager.Instance.ResetLuckValue(2);
            }
            if (cleardiamond == 1)
            {
                SaveManager.Instance.ResetLuckValue(1);
            }
            if (clearsign == 1)
            {
                SaveManager.Instance.ClearSevenDay();
            }
        }        
    }
    /// <summary>
    /// 每启动游戏检测是否需要弹出更新提示
    /// </summary>
    public void OpenUpdateInfoPanel()
    {
        // The flag is cleared and the version is stored, so the notes appear at most once per
        // version change.
        if (m_versionChanged || (GlobalData.m_lastversion != FunctionSwitch.VERSION && !GlobalData.m_isNewPlayer))
        {
            m_versionChanged = false;
            GlobalData.m_lastversion = FunctionSwitch.VERSION;
            // A description of "-1" means this version has no notes. Otherwise each '&' becomes a
            // line break.
            if (announcement.Instance().getById(FunctionSwitch.VERSION, "Description") != "-1")
            {
                m_UpdateInfoPanel.gameObject.SetActive(true);
                m_updateInfoT.text = announcement.Instance().getById(FunctionSwitch.VERSION, "Description").Replace('&', '\n');
            }
        }
    }

    /// <summary>
    /// 弹出公告面板
    /// </summary>
    private void PopUpdateBoard()
    {
        // For each notice, the list must have an entry at index i right after the matching
        // ShowPopUI call. Every board after the first starts hidden, and its notice is sent with a
        // 1-based index.
        NoticeBoardData.Instance.NoticeBoardList.Clear();
        if (NoticeBoardData.Instance.NoticeList.Count > 0)
        {
            for (int i = 0; i < NoticeBoardData.Instance.NoticeList.Count; ++i)
            {
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NoticeBoard, true);
                if (i != 0)
                {
                    NoticeBoardData.Instance.NoticeBoardList[i].parent.gameObject.SetActive(false);
                }
                vp_TargetEvent<NoticeBoardData.NoticeData, int>.Send(NoticeBoardData.Instance.NoticeBoardList[i], EventName.UPDATE_NOTICE, NoticeBoardData.Instance.NoticeList[i], i + 1, vp_TargetEventOptions.DontRequireReceiver);
            }
        }
        // Set even when there are no notices.
        GlobalData.m_inGame = true;
    }
    private void ShowUpdateBoard(int _num)
    {
        // _num indexes NoticeBoardList from 0 and shows that board's parent again.
        NoticeBoardData.Instance.NoticeBoardList[_num].parent.gameObject.SetActive(true);
    }

    public void OpenNewPlayerGiftPanel()
    {
    }

    public void OpenPanelInfo()
    {
    }
    public void ClosePanelInfo()
    {
    }

    public void OpenCharacterBuy()
    {
    }
}
