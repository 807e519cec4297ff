using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 20, 21, 24: backpack and pre-battle item shop, granting rewards with caps and the reward
// board, luck boxes of the lottery.
public class RewardTests
{
    // The menu's reward boards go under MainCanvas/TurnCanvas/Canvas (RewardManager).
    private const string AwardBoard = "MainCanvas/TurnCanvas/Canvas/AwardBoard(Clone)/Board/Background/info/";

    private static PlayerDataManager Player
    {
        get { return PlayerDataManager.GetInstance(); }
    }

    [Fact]
    public void RewardBoardGrantsItsRewardsOnGetWithTheMoneyCap()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, GameDefine.MONEY_UP_LINE - 500);
        FreshGame.OpenMenu();

        AwardUI board = RewardManager.ShowReward(RewardManager.GetReward(6), "Chest", EN_REWARDSHOW.e_ShowAndGet, null, 0);
        UnityEngine.Main.RunFrames(1);
        Assert.Equal(0, Player.Diamonds);
        UnityEngine.Main.Execute("click " + AwardBoard + "GetButton");

        Assert.Equal(GameDefine.MONEY_UP_LINE, Player.GoldMoney);
        Assert.Equal(20, Player.Diamonds);
        Assert.Equal(5, ItemManager.instance.getItemNumById(8012));
        Assert.True(board == null);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void BackpackSellsHeldItemsForTheirPrice()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 401, 3);
        Assert.True(ItemManager.instance.m_dicTacticItems.ContainsKey(401));

        ItemManager.instance.setCurrentItemId(401);
        ItemManager.instance.sell(2);
        Assert.Equal(1, ItemManager.instance.getItemNumById(401));
        Assert.Equal(100, Player.GoldMoney);

        // Selling more than is held does nothing.
        ItemManager.instance.sell(2);
        Assert.Equal(1, ItemManager.instance.getItemNumById(401));
        Assert.Equal(100, Player.GoldMoney);
    }

    [Fact]
    public void PreBattleShopSellsConsumablesAndARandomBuffForDiamonds()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 30);
        ItemChooseManager shop = new GameObject("ItemChooseBoard").AddComponent<ItemChooseManager>();
        UnityEngine.Main.RunFrames(1);

        shop.addItemNum(1);
        Assert.Equal(1, ItemManager.instance.getItemNumById(402));
        Assert.Equal(10, Player.Diamonds);

        shop.buyBuff();
        shop.setPlayerBuffStatus();
        Assert.Equal(0, Player.Diamonds);
        Assert.InRange(Player.m_battlebuffID, 601, 608);
        Assert.InRange(Player.m_battlebuffValue, 0.05f, 0.3f);
        Assert.EndsWith((Player.m_battlebuffValue * 100).ToString("f0") + "%", GameObject.Find("BattleButton/bufferBoard/bufferText").GetComponent<Text>().text);

        // Nothing left to pay with: nothing is granted.
        shop.addItemNum(1);
        Assert.Equal(1, ItemManager.instance.getItemNumById(402));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void LuckBoxRewardIsTakenOnceThenOnlyShown()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        // Nothing in the game calls LuckBoxItem.UpdateItem: the box is made here.
        TurnTableData table = new TurnTableData();
        table.Type = 1;
        LuckBoxData box = new LuckBoxData();
        box.ID = "1";
        box.RequestPoint = 100;
        box.NickName = "Box";
        box.RewardID = "4";
        GameObject boxObject = new GameObject("LuckBox1");
        boxObject.SetActive(false);
        boxObject.AddComponent<Button>();
        boxObject.AddComponent<Image>();
        boxObject.AddComponent<LuckBoxItem>().UpdateItem(table, box, 1, 0);
        boxObject.SetActive(true);
        UnityEngine.Main.RunFrames(1);

        UnityEngine.Main.Execute("click LuckBox1");
        UnityEngine.Main.Execute("click " + AwardBoard + "GetButton");
        Assert.Equal(50, Player.Diamonds);
        Assert.Equal(2, PlayerPrefs.GetInt("LuckBoxState_1"));

        // The taken box only shows its reward again.
        UnityEngine.Main.Execute("click LuckBox1");
        UnityEngine.Main.Execute("click " + AwardBoard + "GetButton");
        Assert.Equal(50, Player.Diamonds);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}
