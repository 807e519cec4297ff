using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 16, 17, 21: refusals and caps of the economy the other tests do not reach:
// the honor shop's refusal and sale, the caps on granted diamonds and fragments.
public class EconomyRulesTests
{
    private const string Card = "UIHonorShop(Clone)/Middile/ScrollRect/Grid/UIHonorGoods(Clone)";

    private static PlayerDataManager Player
    {
        get { return PlayerDataManager.GetInstance(); }
    }

    [Fact]
    public void HonorShopRefusesWithoutHonorAndSellsFragmentsForHonor()
    {
        FreshGame.Start();
        HonorGoods goods = HonorShopManager.Instance.GetGoddsList(2)[0];
        Assert.Equal((int)GameDefine.EN_ObjectType.ObjectItem, goods.GrantType);
        // The honor shop (the weapon screen opens it); its item tab shows the fragments.
        Object.Instantiate(Resources.Load("HonorUi/UIHonorShop"));
        UnityEngine.Main.Execute("click UIHonorShop(Clone)/Down/Grid/itemButton");

        UnityEngine.Main.Execute("click " + Card + "/buy");
        Assert.Contains("荣誉币不足", Object.FindObjectOfType<SuccessBuyBorad>().transform.Find("PanelBg/shopSuccess/buySuccessText").GetComponent<Text>().text);
        Assert.Equal(0, (int)WeapoCompositionData.Instance.GetDebris(goods.GrantID));

        FreshGame.Give(GameDefine.EN_ObjectType.ObjectHonor, 0, goods.Price + 10);
        UnityEngine.Main.Execute("click " + Card + "/buy");
        Assert.Equal(goods.GrantNum, (int)WeapoCompositionData.Instance.GetDebris(goods.GrantID));
        Assert.Equal(10, CurrencyManager.Instance.GetHonorNum());
        Assert.Equal(10f, (float)SaveManager.Instance.GetHonor());

        // 10 honor does not pay for a second one.
        UnityEngine.Main.Execute("click " + Card + "/buy");
        Assert.Equal(goods.GrantNum, (int)WeapoCompositionData.Instance.GetDebris(goods.GrantID));
        Assert.Equal(10, CurrencyManager.Instance.GetHonorNum());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void GrantedDiamondsAndFragmentsStopAtTheirCaps()
    {
        FreshGame.Start();
        int debrisID = WeapoCompositionData.Instance.GetDebrisID(1204);

        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, GameDefine.MONEY_UP_LINE - 5);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 10);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, debrisID, 99990);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, debrisID, 20);

        Assert.Equal(GameDefine.MONEY_UP_LINE, Player.Diamonds);
        Assert.Equal(99999, (int)WeapoCompositionData.Instance.GetDebris(debrisID));
        Assert.Equal(99999, (int)SaveManager.Instance.GetDebris(debrisID));
        Assert.Equal(0, ItemManager.instance.getItemNumById(debrisID));
    }
}
