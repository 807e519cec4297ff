/*
 * Opens the shop from the main menu and buys through typed clicks. It checks owned guns, the top
 * bar, the saved player info, and which offer BuyManager picks when money runs short. OpenShopTab
 * and Buy each wait two frames after clicking, and Buy always presses a button on the first good
 * of a tab's scroll. Answers from the payment flow are observed by registering on vp_GlobalEvent
 * around the click and unregistering in finally.
 */
using UnityEngine;
using Xunit;

// The shop — buy with gold or diamonds, real-money goods through the payment SDK (answers
// unpaid), a shortfall offers a gift, diamonds to gold exchange.
public class ShopTests
{
    private static PlayerDataManager Player
    {
        get { return PlayerDataManager.GetInstance(); }
    }

    private const string Shop = "MainCanvas/ShopCanvas(Clone)/shopUi/";

    private static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>The main menu's shop button, then the goods tab (BottomBoard icon 1..6).</summary>
    private static void OpenShopTab(int tab)
    {
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/PanelBtm/Imagefuc6");
        UnityEngine.Main.Execute("click " + Shop + "bottmBg/Icon" + tab);
        UnityEngine.Main.RunFrames(2);
    }

    private static void Buy(int tab, string button = "buyButton")
    {
        UnityEngine.Main.Execute("click " + Shop + "allScoll/scoll" + tab + "/content/GoodModel(Clone)/" + button);
        UnityEngine.Main.RunFrames(2);
    }

    [Fact]
    public void ReturningPlayerBuysWithGoldAndDiamondsThenFallsShortAndPaysRealMoneyUnpaid()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 6000);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 250);
        // Restart reloads the granted 6000 gold and 250 diamonds from the save before the menu
        // opens.
        FreshGame.Restart();
        FreshGame.OpenMenu();

        // The gun tab: M4A1 for 5000 gold, then the gold tab: 20000 gold for 200 diamonds.
        OpenShopTab(3);
        Assert.Equal("Rifle M4A1", Text(Shop + "allScoll/scoll3/content/GoodModel(Clone)/goodName"));
        // 6000 - 5000 leaves 1000 gold. The gold pack then turns 250 diamonds into 50 and 1000
        // gold into 21000, both in the top bar and in the saved info.
        Buy(3);
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1104));
        Assert.Equal("1000", Text("TopCanvas/PanelTop/Gold/TextGold"));
        UnityEngine.Main.Execute("click " + Shop + "bottmBg/Icon2");
        Buy(2);
        Assert.Equal("21000", Text("TopCanvas/PanelTop/Gold/TextGold"));
        Assert.Equal("50", Text("TopCanvas/PanelTop/Diamon/TextDiamond"));
        Assert.Equal(21000, (int)SaveManager.Instance.LoadPlayerInfo().m_GoldMoney);
        Assert.Equal(50, (int)SaveManager.Instance.LoadPlayerInfo().m_Diamonds);
        // The success board must be dismissed before the next tab is opened.
        UnityEngine.Main.Execute("click SuccessBuyBoard(Clone)/CurUi/PanelBg/shopSuccess");
        UnityEngine.Main.RunFrames(1);
        Assert.False(FreshGame.Exists("SuccessBuyBoard(Clone)"));

        // The owned M4A1 sorts to the end (the second tile); the AWP, now first, costs 300
        // diamonds: nothing taken, the diamond offer instead.
        UnityEngine.Main.Execute("click " + Shop + "bottmBg/Icon3");
        Assert.Equal("Rifle M4A1", Text(Shop + "allScoll/scoll3/content/GoodModel(Clone)[1]/goodName"));
        // The AWP's 300 diamonds exceed the 50 held, so the gun stays unowned and the
        // very-big-diamond offer opens.
        Buy(3, "AWP_Buy_Icon");
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1204));
        Assert.Equal(50, Player.Diamonds);
        Assert.Equal(BuyManager.EN_KindType.e_VeryBigDiamond, BuyManager.GetInstance().CurBuyKindType);
        Assert.NotNull(Object.FindObjectOfType<PresentModel>());

        // 60 diamonds for real money: the payment SDK answers unpaid, nothing is granted.
        EN_PAYSTATE answer = EN_PAYSTATE.e_success;
        // answer starts at e_success, so e_failed can only come from this callback. The finally
        // block unregisters it so it does not outlive the test.
        vp_GlobalCallback<BuyManager.EN_KindType, EN_PAYSTATE> onPay = (kind, state) => answer = state;
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, onPay);
        try
        {
            UnityEngine.Main.Execute("click " + Shop + "bottmBg/Icon1");
            Buy(1);
        }
        finally
        {
            vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, onPay);
        }
        Assert.Equal(EN_PAYSTATE.e_failed, answer);
        Assert.Equal("50", Text("TopCanvas/PanelTop/Diamon/TextDiamond"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void SixthTabShowsItsGoodsAndHidesThePreviousTab()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        OpenShopTab(3);
        Transform scolls = GameObject.Find(Shop + "allScoll").transform;
        Assert.True(scolls.Find("scoll3").gameObject.activeSelf);

        // Switching from tab 3 to tab 6 activates scoll6 and deactivates scoll3.
        UnityEngine.Main.Execute("click " + Shop + "bottmBg/Icon6");

        Assert.True(scolls.Find("scoll6").gameObject.activeSelf);
        Assert.False(scolls.Find("scoll3").gameObject.activeSelf);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void FreshPlayerShortOfGoldGetsTheGoldOffer()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();

        OpenShopTab(3);
        Buy(3);

        // With no gold the M4A1 stays unowned, and the gold offer is chosen.
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1104));
        Assert.Equal(BuyManager.EN_KindType.e_VeryBigGold, BuyManager.GetInstance().CurBuyKindType);
        Assert.NotNull(Object.FindObjectOfType<PresentModel>());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void TopBarAddButtonsOpenTheGoldAndDiamondOffers()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();

        UnityEngine.Main.Execute("click TopCanvas/PanelTop/Gold/AddButton");
        UnityEngine.Main.RunFrames(2);
        Assert.Equal(BuyManager.EN_KindType.e_VeryBigGold, BuyManager.GetInstance().CurBuyKindType);
        // The gold offer is closed before the diamond offer opens, which is why exactly one
        // PresentModel must remain.
        UnityEngine.Main.Execute("click PresentModel(Clone)/CurUi/GiftBoard/CloseButton");
        UnityEngine.Main.Execute("click TopCanvas/PanelTop/Diamon/AddButton");
        UnityEngine.Main.RunFrames(2);
        Assert.Equal(BuyManager.EN_KindType.e_VeryBigDiamond, BuyManager.GetInstance().CurBuyKindType);
        Assert.Single(Object.FindObjectsOfType<PresentModel>());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void DiamondCapRefusesADiamondPackBeforeThePaymentSdk()
    {
        FreshGame.Start();
        // Ten under the cap, the diamond pack must be refused without BUYSTATE being raised. The
        // diamonds stay as they are, and a SuccessBuyBorad shows.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, GameDefine.MONEY_UP_LINE - 10);
        FreshGame.OpenMenu();
        bool answered = false;
        vp_GlobalCallback onBuyState = () => answered = true;
        vp_GlobalEvent.Register(EventName.BUYSTATE, onBuyState);
        try
        {
            OpenShopTab(1);
            Buy(1);
        }
        finally
        {
            vp_GlobalEvent.Unregister(EventName.BUYSTATE, onBuyState);
        }

        Assert.False(answered);
        Assert.Equal(GameDefine.MONEY_UP_LINE - 10, Player.Diamonds);
        Assert.NotNull(Object.FindObjectOfType<SuccessBuyBorad>());
    }
}
