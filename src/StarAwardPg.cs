/*
 * A popup page that shows a chapter's diamond reward and lets the player claim it. Setting
 * CurChapter reads the reward amount from the level_title table and the saved claim flag, shows
 * the matching title and button, and hides the top canvas. GetDiamond grants the diamonds only
 * while the flag is 1, saves 2, spawns a timed effect and calls OnGetDiamondCall. ClosePage hides
 * the page's parent, restores the top canvas and calls OnCloseCall; the owner assigns both
 * callbacks before they fire.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class StarAwardPg : MonoBehaviour {
    public OnGetDiamond OnGetDiamondCall;
    public OnClose OnCloseCall;
    
    public delegate void OnGetDiamond();

    public delegate void OnClose();

    private Text m_title;                               //顶部文字
    /// <summary>
    /// Every assignment refreshes the amount, flag and buttons, so CurStarCount must be assigned
    /// beforehand for the title to show the right count.
    /// </summary>
    public int CurChapter 
    {
        get { return m_curChapter; }
        set
        { 
            m_curChapter = value;
            ShowDiamondCount();    
        }
    }
    private int m_curChapter;                           //当前章节
    public int CurStarCount { get; set; }               //当前章节的星级
    public ObscuredInt CurDiamand { get; set; }         //当前章节的钻石
    private Text m_diamand;                             //钻石数量
    private int m_flag;                                 //章节领取礼包的状态
    private Transform m_topCanvas;                      //顶部
    /// <summary>
    /// Index 0 is the not-achieved button and index 1 the claim button.
    /// </summary>
    private Transform[] m_starBtns = new Transform[3];     //领取条件按钮
    
    private void Awake()
    {
        m_title = transform.Find("titleinfor").GetComponent<Text>();
        m_starBtns[0] = transform.Find("BtnStatus/NotAchieveBtn");
        m_starBtns[1]= transform.Find("BtnStatus/BeReceive");
        m_diamand = transform.Find("Diamond/count").GetComponent<Text>();

        // TopCanvas is found by name in the scene, so it must exist when this page wakes.
        m_topCanvas = GameObject.Find("TopCanvas").transform;
    }

    private void HideTopCanvas()
    {
        if (m_topCanvas.gameObject.activeSelf)
        {
            m_topCanvas.gameObject.SetActive(false);
        }
    }

    private void ShowTopCanvas()
    {
        if (!m_topCanvas.gameObject.activeSelf)
        {
            m_topCanvas.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 展示钻石数量
    /// </summary>
    private void ShowDiamondCount()
    {
        CurDiamand = level_title.Instance().getIntById(CurChapter.ToString(), "reward_number1");
        // Shows as X followed by the amount, for example X50.
        m_diamand.text=string.Format("{0}{1}","X",CurDiamand);
        m_flag = SaveManager.Instance.GetChapterDimandFlag(CurChapter);
        ShowBtns(m_flag);
        HideTopCanvas();
    }
    
    /// <summary>
    /// 根据状态显示1个按钮
    /// </summary>
    /// <param name="flag"></param>
    private void ShowBtns(int flag)
    {
        // Flags 0 and 2 show button 0, and flag 1 shows the claim button; any other value leaves
        // the title and buttons unchanged.
        if (flag == 0)
        {
            m_title.text = string.Format("未达成15星  {0}/{1}",CurStarCount,15);
            m_starBtns[0].gameObject.SetActive(true);
            m_starBtns[1].gameObject.SetActive(false);
        }
        else if (flag == 1)
        {
            m_title.text = string.Format("本章满星通关获得奖励");
            m_starBtns[1].gameObject.SetActive(true);
            m_starBtns[0].gameObject.SetActive(false);
        }
        else if (flag == 2)
        {
            m_title.text = string.Format("已领取通关奖励");
            m_starBtns[0].gameObject.SetActive(true);
            m_starBtns[1].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击领取后弹出领取框，并更新UI
    /// </summary>
    public void GetDiamond()
    {
        //返回领取奖励状态
        m_flag = SaveManager.Instance.GetChapterDimandFlag(CurChapter);

        // The flag is reread from the save rather than taken from m_flag, so a second click after
        // a claim finds 2 and does nothing.
        if (m_flag == 1)
        {
            GameDefine.ObjectInfo obj = new GameDefine.ObjectInfo();
            obj.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
            obj.objectId = CurChapter;
            obj.objectNum = CurDiamand;
            DataReportManager.instance.STARS_TEMP = CurChapter;
            AddObjectManager.Instance.AddObjectByObjectInfo(obj, 17);

            // Stores 1 + 1 = 2, the claimed state, which both this page and StarAwardManager treat
            // as done.
            SaveManager.Instance.SetChapterDimandFlag(CurChapter, m_flag+1);

            // The effect is parented under the page with an identity local transform and destroyed
            // later by DestroyEff through TimerUtil.
            GameObject effPrefab = Resources.Load("effect/uief_goumaichenggong") as GameObject;
            GameObject eff = Instantiate(effPrefab) as GameObject;
            eff.name="eff";
            eff.transform.SetParent(transform);
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localRotation = Quaternion.identity;
            eff.transform.localScale = Vector3.one;

            // The buttons switch straight to the claimed layout without reading the flag again.
            ShowBtns(2);
            OnGetDiamondCall();

            
            TimerUtil.In(1, DestroyEff, eff);
        }
    }
    /// <summary>
    /// 关闭页面
    /// </summary>
    public void ClosePage()
    {
        transform.parent.gameObject.SetActive(false);
        ShowTopCanvas();
        OnCloseCall();
    }

    private void DestroyEff(object obj)
    {
        Destroy((GameObject)obj);
    }
}
