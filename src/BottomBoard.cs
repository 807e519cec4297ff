/*
 * Runs a six-tab shop bottom bar: each tab shows its highlight board and tells GoodScollManager
 * which goods list to show. A tab can be chosen by its button (wired in OnEnable, cleared in
 * OnDisable), by the global SCOLLCLICK event, or by LOCATIONGOODS, which also centers the list on
 * a goods kind. Update waits for the bar animation to end before telling the guide system the shop
 * is open. It also handles the m_canBuyAWP flag, which a 0.8 s timer sets after tab 3 opens.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameDefine;

public class BottomBoard : MonoBehaviour
{

    private Button[] m_IconButtom = new Button[6]; //1~6对应icon
    private GameObject[] m_IconBg = new GameObject[6]; //1~6对应icon
    private GameObject m_scoll; //对应面板
    /// <summary>
    /// Static, so every BottomBoard shares this one value and other classes can reach it without an
    /// instance.
    /// </summary>
    public static bool m_isTouch = true;            //是否允许点击
    private GoodScollManager m_scollMgr;

    private GameObject board5;
    private GameObject icon5;
    private Animation m_ani;
    private bool m_isStartAni;
    private bool m_canBuyAWP;  //可以购买，用于引导

    /// <summary>
    /// Index of the board now highlighted. It starts at 0, so the first ShowCurrentScoll hides
    /// board 0 before showing the chosen one.
    /// </summary>
    int currIconBg;
    GameObject m_lock ;

    void Awake()
    {
        m_ani = transform.FindChild("bottmBg").GetComponent<Animation>();
        m_scoll = transform.Find("allScoll").gameObject;
        m_scollMgr = m_scoll.GetComponent<GoodScollManager>();
        // These are registered in Awake and removed only in OnDestroy, so they keep firing while
        // the bar is disabled.
        vp_GlobalEvent<int>.Register(EventName.SCOLLCLICK, ClickIcon);
        vp_GlobalEvent<int, BuyManager.EN_KindType>.Register(EventName.LOCATIONGOODS, OnLocationGoods);

        for (int i = 0; i < 6; i++)
        {
            m_IconButtom[i] = transform.Find("bottmBg/Icon" + (i + 1)).GetComponent<Button>();
            m_IconBg[i] = m_IconButtom[i].transform.Find("Board").gameObject;
        }
    }

    void OnLocationGoods(int type, BuyManager.EN_KindType kindID)
    {
        ShowCurrentScoll(type);
        // type is a 1-based tab id, and Center takes a 0-based index, so type 2 gives Center(1,
        // kindID).
        m_scollMgr.Center(type - 1, kindID);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // m_isStartAni is set on every OnEnable, so each opening sends EnterUI and lifts the touch
        // shield once the bar animation stops.
        if(m_isStartAni &&  ! m_ani.isPlaying)
        {
            m_isStartAni = false;
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "ShopUI");
            GuideSystem.NoShieldTouch();
        }
        // m_canBuyAWP is reset here, so after it is set the guide event and the touch
        // unblock happen once.
        if (m_canBuyAWP)
        {
            m_canBuyAWP = false;
            guideBuy();
            GuideSystem.NoShieldTouch();
        }
    }

    void OnEnable()
    {

        m_isStartAni = true;
        DataReportManager.instance.RecordFightButton("商店钻石");
        ShowCurrentScoll(1);
        // Listeners are added on every enable; OnDisable removes them all, so they do not stack up
        // across enables.
        m_IconButtom[0].onClick.AddListener(delegate() { ClickIcon(1); });
        m_IconButtom[1].onClick.AddListener(delegate() { ClickIcon(2); });
        m_IconButtom[2].onClick.AddListener(delegate() { ClickIcon(3); });
        m_IconButtom[3].onClick.AddListener(delegate() { ClickIcon(4); });
        m_IconButtom[4].onClick.AddListener(delegate() { ClickIcon(5); });
        m_IconButtom[5].onClick.AddListener(delegate() { ClickIcon(6); });
       
    }

    void OnDisable()
    {
        for (int i = 0; i < 6; i++)
        {
            m_IconButtom[i].onClick.RemoveAllListeners();
        }
    }
    /// <summary>
    /// 点击某个按钮的时候对应的效果
    /// </summary>
    /// <param name="iconId"></param>
    public void ShowCurrentScoll(int iconId)
    {
        // Ids above 6 leave the highlight as it is but are still passed to the scroll manager.
        if (iconId <= m_IconBg.Length)
        {
            // The old board is hidden before the new one is shown, so choosing the current tab
            // again leaves its board on.
            m_IconBg[currIconBg].SetActive(false);
            m_IconBg[iconId - 1].SetActive(true);
            currIconBg = iconId - 1;         
        }
        // The tab id is cast straight to EN_GoodType, so tab numbers must match that enum's
        // values.
        m_scollMgr.ShowCurrentScoll((EN_GoodType)iconId);
        if(iconId== 1 && SaveManager.Instance.CheckFirstBuyDiamond())
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_FirstBuyDiamond, true);
        }

        if (iconId == 3)
        {
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 31);
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "Icon3");
            // Touch stays blocked until 0.8 s later: CanBuy sets m_canBuyAWP, and the next Update
            // sends the ShopWpnUI guide event and lifts the shield.
            GuideSystem.ShieldTouch();
            TimerUtil.In(.8f, CanBuy);
        }
    }

    void CanBuy()
    {
        m_canBuyAWP = true;
    }

    void guideBuy()
    {
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "ShopWpnUI");
    }

    //点击某个图标的时候
    public void ClickIcon(int iconId)
    {
        //点击商城时，如果引导还在开启状态，则屏蔽一秒导致引导结束
        if (GuideManager.Instance().getCurrStartType() == 36 || GuideManager.Instance().getCurrStartType() == 37)
        {
            GameObject.Find("Code").GetComponent<MainSceneControl>().ShowShieldPanel(1);
        }
        AudioMusicManager.PlayEffectByID("UI_button");
        // Tabs 5 and 6 send no report.
        switch (iconId)
        {
            case 1: DataReportManager.instance.RecordFightButton("商店钻石"); break;
            case 2: DataReportManager.instance.RecordFightButton("商店金币"); break;
            case 3: DataReportManager.instance.RecordFightButton("商店枪械"); break;
            case 4: DataReportManager.instance.RecordFightButton("商店礼包"); break;
            default: break;
        }
        ShowCurrentScoll(iconId);
    }

    private void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SCOLLCLICK, ClickIcon);
        vp_GlobalEvent<int, BuyManager.EN_KindType>.Unregister(EventName.LOCATIONGOODS, OnLocationGoods);
    }
}
