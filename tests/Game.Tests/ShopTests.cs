using UnityEngine;
using Xunit;

// Job 16: the shop — buy with gold or diamonds, real-money goods through the payment SDK (answers
// unpaid), a shortfall offers a gift, diamonds to gold exchange.
public class ShopTests
{
    private static PlayerDataManager Player
    {
        get { return PlayerDataManager.GetInstance(); }
    }

    [Fact]
    public void GoldGoodIsPaidGrantedAndSaved()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 6000);

        BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_M4A1, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
        UnityEngine.Main.RunFrames(2);

        Assert.Equal(1000, Player.GoldMoney);
        Assert.Equal(1000, (int)SaveManager.Instance.LoadPlayerInfo().m_GoldMoney);
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1104));
        Assert.NotNull(Object.FindObjectOfType<NewWeaponBoard>());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void RealMoneyGoodGoesToTheSdkWhichAnswersUnpaid()
    {
        FreshGame.Start();
        EN_PAYSTATE answer = EN_PAYSTATE.e_success;
        bool answered = false;
        vp_GlobalCallback<BuyManager.EN_KindType, EN_PAYSTATE> onPay = (kind, state) => { answered = true; answer = state; };
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, onPay);
        try
        {
            BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_SmallDiamond, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
            UnityEngine.Main.RunFrames(3);
        }
        finally
        {
            vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, onPay);
        }

        Assert.True(answered);
        Assert.Equal(EN_PAYSTATE.e_failed, answer);
        Assert.Equal(0, Player.Diamonds);
        Assert.Equal(0, SaveManager.Instance.LoadSGoodById((int)BuyManager.EN_KindType.e_SmallDiamond).m_count);
    }

    [Fact]
    public void ShortfallTakesNothingAndOffersThePackOfThatCurrency()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 100);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 4000);

        BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_AWP, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
        UnityEngine.Main.RunFrames(2);

        Assert.Equal(100, Player.Diamonds);
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1204));
        Assert.Equal(BuyManager.EN_KindType.e_VeryBigDiamond, BuyManager.GetInstance().CurBuyKindType);
        Assert.NotNull(Object.FindObjectOfType<PresentModel>());

        BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_M4A1, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
        UnityEngine.Main.RunFrames(2);

        Assert.Equal(4000, Player.GoldMoney);
        Assert.True(WeaponDataManager.instance.IsNoHaveGunById(1104));
        Assert.Equal(BuyManager.EN_KindType.e_VeryBigGold, BuyManager.GetInstance().CurBuyKindType);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ExchangeBoardTradesDiamondsForGoldByTheTable()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 60);
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_GoldExchangeBoard, false);
        UnityEngine.Main.RunFrames(1);

        UnityEngine.Main.Execute("click DiamondShiftGoldBoard(Clone)/content/exchange/Vertical/item1/exchangeButton");
        UnityEngine.Main.Execute("click DiamondShiftGoldBoard(Clone)/content/exchange/Vertical/item1/exchangeButton");

        Assert.Equal(10, Player.Diamonds);
        Assert.Equal(5500, Player.GoldMoney);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void DiamondCapRefusesADiamondPackBeforeThePaymentSdk()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, GameDefine.MONEY_UP_LINE - 10);
        bool answered = false;
        vp_GlobalCallback onBuyState = () => answered = true;
        vp_GlobalEvent.Register(EventName.BUYSTATE, onBuyState);
        try
        {
            BuyManager.GetInstance().GoodBuy(BuyManager.EN_KindType.e_SmallDiamond, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
            UnityEngine.Main.RunFrames(3);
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
