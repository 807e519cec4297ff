/*
 * Controls a chapter's star-reward chest on the level map. When the CURCHAPTER global event
 * arrives, SetChapter looks up the stars earned in that chapter for the current mode and a saved
 * per-chapter flag. It then sets the chest and award sprites, the shine and effect objects, and
 * the stars/15 label. The flag is 0 while under 15 stars, 1 once 15 are reached but unclaimed, and
 * 2 after the claim in StarAwardPg; SetChapter moves 0 to 1. BoxBtnClick opens StarAwardPg for the
 * chapter and hands it callbacks that restore the chest view after a claim or a close.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarAwardManager : MonoBehaviour
{
    private int StarCount { get; set; }
    private int ChaPter { get; set; }
    private Image m_awardImg;                               //宝箱上的图片
    private Image m_boxImg;                                 //宝箱图片
    private Text m_starCount;                               //星星数量
    private Transform m_starAwardPg;                        //宝箱页面
    private StarAwardPg m_starpg;

    /// <summary>
    /// Index 0 is the award image shown while the reward is pending; index 1 is shown after it is
    /// claimed.
    /// </summary>
    public Sprite[] m_sprites;                              //宝箱图片
    /// <summary>
    /// Uses the same indexing as m_sprites, for the chest itself.
    /// </summary>
    public Sprite[] m_BoxSprites;                      //宝箱图片集合
    
    private Transform m_awardTrans;                         //宝箱图片
    private Transform m_boxEffect;                          //盒子特效
    private Transform m_boxShine;                           //宝箱光此
    private Transform m_boxStar;                            //宝箱星星
    

    private void Awake()
    {
        m_awardImg = transform.Find("AwardImage").GetComponent<Image>();
        m_boxImg = transform.Find("Box").GetComponent<Image>();
        m_starCount = transform.Find("StarCount").GetComponent<Text>();
        m_boxEffect = transform.Find("Box/ef_baoxiang_texiao");
        m_boxShine = transform.Find("Box/ef_baoxiang_texiao/ef_shanrao_xingxing2");
        m_boxStar = transform.Find("Box/ef_baoxiang_texiao/ef_shanrao_xingxing");

        // The handler is registered in Awake and removed only in OnDestroy, so enable and disable
        // do not affect the subscription.
        vp_GlobalEvent<int>.Register(EventName.CURCHAPTER, SetChapter);
    }

    private void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.CURCHAPTER, SetChapter);
    }

    //展示光此
    private void ShowShine()
    {
        if (!m_boxShine.gameObject.activeSelf)
        {
            m_boxShine.gameObject.SetActive(true);
        }
    }
    
    //隐藏光此
    private void HideShine()
    {
        if (m_boxShine.gameObject.activeSelf)
        {
            m_boxShine.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置章节状态
    /// </summary>
    /// <param name="chapter"></param>
    public void SetChapter(int chapter)
    {
        ChaPter = chapter;

        int modetype = (int)(GlobalLevelData.Instance.CurModeType);
        ModeData curMode;
        // TryGetValue leaves curMode null when the mode has no save entry, and the method then
        // returns without touching the UI.
        SaveManager.Instance.ModeGroup.TryGetValue(modetype, out curMode);
        if (curMode==null)
        {
            return;
        }
        StarCount = curMode.GetPassLevelStart(ChaPter);

        int flag = SaveManager.Instance.GetChapterDimandFlag(ChaPter);
        // Both objects are forced visible first; the branches below hide them where a state needs
        // it.
        if(!m_awardImg.gameObject.activeSelf)
            m_awardImg.gameObject.SetActive(true);
        if (!m_boxEffect.gameObject.activeSelf)
            m_boxEffect.gameObject.SetActive(true);

        // 0 ~1~  2
        if (flag == 0)
        {
            int newFlag;      // 领取完后修改保存的状态数值
            // 15 is the chapter's full star total, the same figure used in the label. Example:
            // flag 0 with 15 stars shows the award and shine and saves 1; with 14 stars it hides
            // the award and saves 0 again.
            if (StarCount == 15)
            {
                m_awardImg.sprite = m_sprites[0];
                newFlag = 1;
                ShowShine();
            }
            else
            {
                m_awardImg.gameObject.SetActive(false);
                newFlag = 0;
                HideShine();
            }
            if (!m_boxStar.gameObject.activeSelf)
                m_boxStar.gameObject.SetActive(true);

            m_boxImg.sprite = m_BoxSprites[0];
            m_boxImg.SetNativeSize();
            // The flag is saved every time in state 0, even when newFlag stays 0.
            SaveManager.Instance.SetChapterDimandFlag(ChaPter, newFlag);
        }
        else if (flag == 1)
        {
            m_awardImg.sprite = m_sprites[0];
            m_awardImg.SetNativeSize();
            ShowShine();
            if (!m_boxStar.gameObject.activeSelf)
                m_boxStar.gameObject.SetActive(true);
            m_boxImg.sprite = m_BoxSprites[0];
            m_boxImg.SetNativeSize();
        }
        else if (flag == 2)
        {
            // Claimed state: the effect object is turned off, which also hides the shine and stars
            // nested under it.
            m_awardImg.sprite = m_sprites[1];
            m_awardImg.SetNativeSize();
            m_boxEffect.gameObject.SetActive(false);
            m_boxImg.sprite = m_BoxSprites[1];
            m_boxImg.SetNativeSize();
        }

        m_starCount.text = string.Format("{0}/{1}", StarCount, 15);
    }

    /// <summary>
    /// 弹出页面
    /// </summary>
    public void BoxBtnClick()
    {
        // The page is looked up on every click: a sibling named StarAwardPg and its child of the
        // same name.
        m_starAwardPg = transform.parent.Find("StarAwardPg");
        m_starpg = m_starAwardPg.FindChild("StarAwardPg").GetComponent<StarAwardPg>();
        m_starAwardPg.gameObject.SetActive(true);
        // The star count is set before CurChapter because the CurChapter setter builds the title
        // from CurStarCount.
        m_starpg.CurStarCount = StarCount;
        m_starpg.CurChapter = ChaPter;
        DataReportManager.instance.RecordFightButton("第" + ChaPter + "章宝箱");

        int flag = SaveManager.Instance.GetChapterDimandFlag(ChaPter);
        if (flag == 1)
        {
            m_boxShine.gameObject.SetActive(false);
        }

        if(m_boxStar.gameObject.activeSelf)
            m_boxStar.gameObject.SetActive(false);
        if (m_boxEffect.gameObject.activeSelf)
            m_boxEffect.gameObject.SetActive(false);

        // Callbacks are reassigned on each click; StarAwardPg invokes them directly, so they must
        // be set before its buttons are used.
        m_starpg.OnGetDiamondCall = OnUpdateUI;
        m_starpg.OnCloseCall = OnCloseUpdateUI;
    }

    /// <summary>
    /// 领取钻石回调更新ui
    /// </summary>
    private void OnUpdateUI()
    {
        m_awardImg.sprite = m_sprites[1];
        m_awardImg.SetNativeSize();
        m_boxImg.sprite = m_BoxSprites[1];
        m_boxImg.SetNativeSize();
        m_boxEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭页面后更新ui
    /// </summary>
    private void OnCloseUpdateUI()
    {
        int flag = SaveManager.Instance.GetChapterDimandFlag(ChaPter);
        // The effects come back only for the unclaimed states; state 2 keeps the chest effect
        // hidden.
        if (flag == 0 || flag == 1)
        {
            m_boxEffect.gameObject.SetActive(true);
            m_boxStar.gameObject.SetActive(true);
        }
    }
}
