/*
 * Runs a dialog that sells extra runs of a golden mode for diamonds. Refresh must be called first
 * with the mode. It reads the stored buy count, looks up the price, fills both texts, and keeps
 * the mode and price for the buy handler. On a successful buy the handler raises and saves the
 * count, saves the mode's times, spends the diamonds, reports the spend and hides the dialog. When
 * the balance is too low it records a pop source, hides the dialog and opens the diamond gift
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GoldenBuyBoard : MonoBehaviour {

    private Text needDiamondText;
    private Text buyCountText;
    private Button buyButton;
    private Button closeButton;

    private ObscuredInt num;
    private ObscuredFloat needDiamond;

    EN_MODETYPE curType;
	// Use this for initialization
    void Awake()
    {
        needDiamondText = transform.Find("Canvas/NeedDiamondText").GetComponent<Text>();
        buyCountText = transform.Find("Canvas/BuyCountText").GetComponent<Text>();
        buyButton = transform.Find("Canvas/BuyButton").GetComponent<Button>();
        closeButton = transform.Find("Canvas/CancelButton").GetComponent<Button>();

        buyButton.onClick.AddListener(BuyGoldenTimes);
        closeButton.onClick.AddListener(CloseWindow);
    }

    public void Refresh(EN_MODETYPE type)
    {
        curType = type;
        num =SaveManager.Instance.LoadGoldenTimesBuyCount(type);
        ObscuredInt tempNum = num;
        // Prices stop rising after tier ten: a stored count of 14 still looks up row "10" of
        // golden_buy's cost_diamond column.
        if (tempNum > 10)
            tempNum = 10;
        needDiamond = golden_buy.Instance().getFloatById(tempNum.ToString(), "cost_diamond");
        needDiamondText.text = needDiamond.ToString();
        // The stored count is one above the purchases shown, so a stored 3 is displayed as 2
        // bought today.
        buyCountText.text = "(今日已购买" + ((int)num -1).ToString() + "次)";
    }

    private void BuyGoldenTimes()
    {
        if(BuyManager.GetInstance().MoneyCheck(GameDefine.EN_UnitType.UnitDiamond, needDiamond, false))
        {
            num++;
            // The count is saved before spending, so the next Refresh prices one tier higher,
            // while this purchase still charges the price already shown.
            SaveManager.Instance.SaveGoldenTimesBuyCount(curType, (int)num);
            SaveManager.Instance.SaveGoldenTimes(curType, 1);
            BuyManager.GetInstance().CostMoney(GameDefine.EN_UnitType.UnitDiamond, needDiamond);
            if (curType == EN_MODETYPE.E_Golden1)
            {
                // The reported balance is read after CostMoney, so it is the amount left once this
                // purchase is paid.
                DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_Golden_1_Buy, (int)needDiamond, int.Parse(PlayerDataManager.GetInstance().Diamonds.ToString()));
            }
            else if (curType == EN_MODETYPE.E_Golden2)
            {
                DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_Golden_2_Buy, (int)needDiamond, int.Parse(PlayerDataManager.GetInstance().Diamonds.ToString()));
            }
            else if (curType == EN_MODETYPE.E_Golden3)
            {
                DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_Golden_3_Buy, (int)needDiamond, int.Parse(PlayerDataManager.GetInstance().Diamonds.ToString()));
            }
            else if (curType == EN_MODETYPE.E_Golden4)
            {
            }
            this.gameObject.SetActive(false);
        }
        else
        {
            if (curType == EN_MODETYPE.E_Golden1)
            {
                // With too few diamonds, the mode's push source is stored in POP_PLACE before the
                // gift popup is opened below.
                DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_golden_1Push;
            }
            else if (curType == EN_MODETYPE.E_Golden2)
            {
                DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_golden_2Push;
            }
            else if (curType == EN_MODETYPE.E_Golden3)
            {
                DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_golden_3Push;
            }
            else if (curType == EN_MODETYPE.E_Golden4)
            {
            }
            this.gameObject.SetActive(false);
            PresentModel.m_isDeficiency = true;
            PopUiManager.GetInstance().ShowDiamondGift(2147483647);
        }
    }

    private void CloseWindow()
    {
        this.gameObject.SetActive(false);
    }
}
