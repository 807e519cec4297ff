/*
 * Tests the menu's backpack, the reward board and the item shop on the adventure level board.
 * Goods are granted through FreshGame.Give, and both the UI text and the managers' counts are
 * asserted. RewardManager shows reward boards under AwardBoard, and their Get button applies the
 * grant, with money clamped at GameDefine.MONEY_UP_LINE. The backpack tests check per-tab counts,
 * a sale's effect on count and gold, and that every cell of a tab has its own position. The last
 * test follows a purchase from the level board into the battle scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Backpack and pre-battle item shop, granting rewards with caps and the reward board
// (the turntable's luck boxes: DailyActivityTests).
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

        // Reward 6 is shown with e_ShowAndGet, and one frame lets the board build its grid.
        // Nothing is granted until Get is clicked, which is why diamonds are still zero.
        AwardUI board = RewardManager.ShowReward(RewardManager.GetReward(6), "Chest", EN_REWARDSHOW.e_ShowAndGet, null, 0);
        UnityEngine.Main.RunFrames(1);
        Assert.Equal(0, Player.Diamonds);
        // The board shows what it grants: 2000 gold, 20 diamonds, 5 stones.
        Assert.Equal("X20", GameObject.Find(AwardBoard + "Grid/Item(Clone)[0]/numText").GetComponent<Text>().text);
        UnityEngine.Main.Execute("click " + AwardBoard + "GetButton");

        // Gold starts 500 under the cap, and the 2000 granted would overshoot by 1500, so gold
        // stops at MONEY_UP_LINE. The diamonds and stones arrive in full, and the board is gone.
        Assert.Equal(GameDefine.MONEY_UP_LINE, Player.GoldMoney);
        Assert.Equal(20, Player.Diamonds);
        Assert.Equal(5, ItemManager.instance.getItemNumById(8012));
        Assert.True(board == null);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void BackpackListsItemsByTabAndASaleUpdatesCountAndGold()
    {
        const string Bag = "MainCanvas/ItemCanvas(Clone)/Panel/";
        const string Cell = Bag + "Panel/ScrollItems/PanelEmpty/ItemSingle(Clone)";
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 401, 3);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 8012, 2);
        FreshGame.OpenMenu();

        // The backpack opens on a tab whose first cell holds item 401, counted 3.
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/PanelBtm/Imagefuc3");
        Assert.Equal("3", GameObject.Find(Cell + "/numText").GetComponent<Text>().text);
        // The weapon parts tab lists the stones alone.
        UnityEngine.Main.Execute("click " + Bag + "PanelItemBtm/itemBtn3");
        Assert.Equal("2", GameObject.Find(Cell + "/numText").GetComponent<Text>().text);

        // Two grenades sold at 50 gold each from the tactic tab.
        UnityEngine.Main.Execute("click " + Bag + "PanelItemBtm/itemBtn2");
        // Selects the first cell, opens the sell panel, and raises the quantity from one to two
        // before selling.
        UnityEngine.Main.Execute("click " + Cell);
        UnityEngine.Main.Execute("click " + Bag + "Panel/ButtonSellShow");
        UnityEngine.Main.Execute("click ItemBoard(Clone)/content/sell/Panel2/quantity/ButtonSellAdd");
        UnityEngine.Main.Execute("click ItemBoard(Clone)/content/sell/ButtonSell");
        UnityEngine.Main.RunFrames(1);

        // 3 - 2 leaves 1 in the cell and in ItemManager, and 2 × 50 puts 100 gold in the top bar.
        Assert.Equal("1", GameObject.Find(Cell + "/numText").GetComponent<Text>().text);
        Assert.Equal("100", GameObject.Find("TopCanvas/PanelTop/Gold/TextGold").GetComponent<Text>().text);
        Assert.Equal(1, ItemManager.instance.getItemNumById(401));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void BackpackTabPlacesEachItemAndEachEmptyCellInItsOwnSlot()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 401, 3);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 403, 1);
        FreshGame.OpenMenu();

        UnityEngine.Main.Execute("click MainCanvas/MainMenu/PanelBtm/Imagefuc3");
        UnityEngine.Main.Execute("click MainCanvas/ItemCanvas(Clone)/Panel/PanelItemBtm/itemBtn2");

        // The tactic tab: the grenades and the med kits, then 34 empty cells, 36 slots in all.
        Transform grid = GameObject.Find("MainCanvas/ItemCanvas(Clone)/Panel/Panel/ScrollItems/PanelEmpty").transform;
        // The tactic tab has 36 cells. Adding every cell's localPosition to a set shows no two
        // share a slot, because any duplicate would make the set smaller than childCount.
        var slots = new System.Collections.Generic.HashSet<Vector3>();
        foreach (Transform cell in grid)
        {
            slots.Add(cell.localPosition);
        }
        Assert.Equal(36, grid.childCount);
        Assert.Equal(36, slots.Count);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void LevelStartedFromTheMapPassesTheItemShopAndTheBoughtGrenadeIsInTheBattle()
    {
        const string Board = "MainCanvas/AdventureMenu/background/LevelInfoBoard/";
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 20);
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/SelectMode/Mode/SceneButton");
        UnityEngine.Main.Execute("wait 1");
        UnityEngine.Main.Execute("click MainCanvas/AdventureMenu/background/infoBoard/battleStart");
        // The grenade's buy button shows a price of 10 diamonds.
        Assert.Equal("10", GameObject.Find(Board + "itemChoose/itemChooseBoard_2/buy/Text").GetComponent<Text>().text);
        // The RPG is not open on the first level: its cover takes the click, nothing is sold.
        Assert.True(GameObject.Find(Board + "itemChoose/itemChooseBoard_1/greyShader").activeSelf);
        // Clicking the covered RPG's buy button leaves its count at 0 and the 20 diamonds
        // untouched.
        UnityEngine.Main.Execute("click " + Board + "itemChoose/itemChooseBoard_1/buy");
        Assert.Equal("0", GameObject.Find(Board + "itemChoose/itemChooseBoard_1/num/Text").GetComponent<Text>().text);
        Assert.Equal(20, Player.Diamonds);

        // The buy buttons: a grenade for 10 diamonds, the random buff for 10, then nothing left.
        UnityEngine.Main.Execute("click " + Board + "itemChoose/itemChooseBoard_2/buy");
        UnityEngine.Main.Execute("click " + Board + "itemChoose/itemChooseBoard_4/buy");
        // Grenade 10 plus buff 10 spends all 20 diamonds, so this second grenade cannot be paid
        // for. The count stays 1 and the diamond offer opens, and it must be closed before the
        // buff board is checked.
        UnityEngine.Main.Execute("click " + Board + "itemChoose/itemChooseBoard_2/buy");
        Assert.Equal("1", GameObject.Find(Board + "itemChoose/itemChooseBoard_2/num/Text").GetComponent<Text>().text);
        Assert.Equal(0, Player.Diamonds);
        Assert.NotNull(Object.FindObjectOfType<PresentModel>());
        UnityEngine.Main.Execute("click PresentModel(Clone)/CurUi/GiftBoard/CloseButton");
        Assert.True(GameObject.Find(Board + "BattleButton/bufferBoard").activeSelf);
        Assert.EndsWith("%", GameObject.Find(Board + "BattleButton/bufferBoard/bufferText").GetComponent<Text>().text);

        // The battle button hands the buff on and starts the level.
        UnityEngine.Main.Execute("click " + Board + "BattleButton");
        // Waits up to 900 frames for EnemyBornManager.Instance to exist, then 30 more frames for
        // the battle UI.
        for (int i = 0; i < 900 && EnemyBornManager.Instance == null; i++)
        {
            UnityEngine.Main.RunFrames(1);
        }
        UnityEngine.Main.RunFrames(30);
        // The random buff must be one of ids 601 to 608, and the battle's item_2 slot must carry
        // the bought grenade.
        Assert.InRange(Player.m_battlebuffID, 601, 608);
        Assert.Equal("1", GameObject.Find("sceneUI/Canvas/joyStickControl/itemManager/item_2/NumText").GetComponent<Text>().text);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}
