/*
 * Runs a diamond-to-gold exchange panel with three fixed offers. Awake finds every widget by a
 * hard-coded child path and fills each offer's labels from GoldExchange rows "1" to "3". OnEnable
 * wires offer button i to Exchange(i + 1), so a button and its labels read the same row. Exchange
 * takes the diamonds, adds the gold, shows the success box and reports both changes, or it opens
 * the diamond gift popup. OnDisable removes the listeners again.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 钻石兑换金币界面
/// </summary>
public class DiamondShiftGoldBoard : MonoBehaviour
{
    private const Int32 count = 3;              // 兑换选项数量
    Button m_close;
    Button m_bounced;                           // 兑换成功提示框
    Button[] m_exchangeBtn;                     // 兑换选项按钮
    Text[] m_diamondCount;                      // 兑换钻石数量
    Text[] m_goldCount;                         // 兑换黄金数量
    Image[] m_diamondIcon;                      // 钻石图标
    Image[] m_goldIcon;                         // 金币图标

    /// <summary>
    /// 绑定UI
    /// </summary>
    void Awake()
    {
        m_exchangeBtn = new Button[count];
        m_diamondCount = new Text[count];
        m_goldCount = new Text[count];
        m_diamondIcon = new Image[count];
        m_goldIcon = new Image[count];
        m_close = transform.Find("content/TitleBg/Close").GetComponent<Button>();
        m_bounced = transform.Find("content/bounced").GetComponent<Button>();
        for (int i = 0; i < count; i++)
        {
            m_exchangeBtn[i] = transform.Find("content/exchange/Vertical/item" + i + "/exchangeButton").GetComponent<Button>();
            m_diamondCount[i] = transform.Find("content/exchange/Vertical/item" + i + "/diamond/count").GetComponent<Text>();
            m_goldCount[i] = transform.Find("content/exchange/Vertical/item" + i + "/gold/count").GetComponent<Text>();
            m_diamondIcon[i] = transform.Find("content/exchange/Vertical/item" + i + "/diamond/icon").GetComponent<Image>();
            m_goldIcon[i] = transform.Find("content/exchange/Vertical/item" + i + "/gold/icon").GetComponent<Image>();
        }
        // The success box starts hidden; Exchange shows it, and its own click listener hides it
        // again.
        m_bounced.gameObject.SetActive(false);
        setData();
    }

    void OnEnable()
    {
        // Listeners are added on each enable and removed in OnDisable, so re-enabling the panel
        // does not stack duplicate handlers.
        m_close.onClick.AddListener(Close);
        // Button index 0, 1, 2 maps to table ID 1, 2, 3, matching the (i + 1) row that setData
        // shows on the same item.
        m_exchangeBtn[0].onClick.AddListener(() => { Exchange(1); });
        m_exchangeBtn[1].onClick.AddListener(() => { Exchange(2); });
        m_exchangeBtn[2].onClick.AddListener(() => { Exchange(3); });
        m_bounced.onClick.AddListener(() =>
        {
            m_bounced.gameObject.SetActive(false);
        });
    }

    void OnDisable()
    {
        m_close.onClick.RemoveAllListeners();
        for (int i = 0; i < count; i++)
        {
            m_exchangeBtn[i].onClick.RemoveAllListeners();
        }
        m_bounced.onClick.RemoveAllListeners();
    }

    void Close()
    {
        // Destroys the top object of the hierarchy, not just this panel, so everything under that
        // root goes with it.
        DestroyImmediate(transform.root.gameObject);
    }
    /// <summary>
    /// 兑换选项按钮 根据传入ID从表格中获取兑换金币，钻石信息，资源显示
    /// </summary>
    /// <param name="numberId"></param>
    void Exchange(Int32 numberId)
    {
        int count1 = GoldExchange.Instance().getIntById(numberId.ToString(), "diamond");
        int count2 = GoldExchange.Instance().getIntById(numberId.ToString(), "gold");
        AudioMusicManager.PlayEffectByID("UI_button");
        // A diamond price of zero or below is never exchanged; the gift popup opens with that
        // value and the method returns.
        if (count1 <= 0)
        {
            PopUiManager.GetInstance().ShowDiamondGift(count1);
            return;
        }
        // Example: with 120 diamonds and a price of 100, this branch takes 100 diamonds and adds
        // the row's gold; with 80 diamonds the gift popup opens instead.
        if ((Int32)PlayerDataManager.GetInstance().Diamonds >= count1)
        {
            PlayerDataManager.GetInstance().DiamondsChange(-count1);
            PlayerDataManager.GetInstance().MoneyChange(count2);
            m_bounced.gameObject.SetActive(true);
            // Both reports run after the balances change, so they carry the diamond and gold
            // totals left after this exchange.
            DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_ExchangeGold, count1, int.Parse(PlayerDataManager.GetInstance().Diamonds.ToString()));
            DataReportManager.instance.getGoldNew(68, count2, PlayerDataManager.GetInstance().GoldMoney);
        }
        else
        {            
            PopUiManager.GetInstance().ShowDiamondGift(count1);
        }
    }

    /// <summary>
    /// 初始化替换资源
    /// </summary>
    void setData()
    {
        for (int i = 0; i < count; i++)
        {
            var diamondCount = GoldExchange.Instance().getIntById((i + 1).ToString(), "diamond");
            var goldCount = GoldExchange.Instance().getIntById((i + 1).ToString(), "gold");
            setItem(i, diamondCount, goldCount);
        }
    }
    void setItem(int label, Int32 diamond, Int32 gold, Sprite diamondI = null, Sprite goldI = null)
    {
        m_diamondCount[label].text = "x" + diamond.ToString();
        m_goldCount[label].text = "x" + gold.ToString();
        // Icons change only when both sprites are given; setData passes none, so the prefab icons
        // stay.
        if (diamondI && goldI)
        {
            m_diamondIcon[label].sprite = diamondI;
            m_goldIcon[label].sprite = goldI;
        }
    }
}
