/*
 * Opens the menu of a fresh game and drives, by scripted clicks and waits, the online-time reward,
 * the turntable's ten draw and luck boxes, the activity centre's task and the mysterious gift. It
 * then checks balances, saved states and visible objects. Each claim is pressed twice to prove it
 * pays only once. xUnit creates one GameServerFixture and shares it with every test in the class.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Online-time rewards, the turntable, the activity centre, notices and the gift offers, as the
// menu joins them.
public class DailyActivityTests : IClassFixture<GameServerFixture>
{
    private const string Menu = "MainCanvas/MainMenu/";

    [Fact]
    public void OnlineTimeCountsOnTheMenuAndItsRewardIsClaimedOnce()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("wait 1");
        // A reading that starts with "04:" one second in means the countdown is under five
        // minutes; 300 more seconds then light the tip.
        Assert.StartsWith("04:", GameObject.Find(Menu + "OnlineButton/time/Text").GetComponent<Text>().text);

        UnityEngine.Main.Execute("wait 300");
        Assert.True(GameObject.Find(Menu + "OnlineButton").transform.Find("tip").gameObject.activeSelf);
        int gold = PlayerDataManager.GetInstance().GoldMoney;
        UnityEngine.Main.Execute("click " + Menu + "OnlineButton");
        UnityEngine.Main.Execute("wait 1");
        UnityEngine.Main.Execute("click " + Menu + "OnlinePanel/scrollrect/grid/ActivityItem(Clone)/UnGetButton");
        // The reward row is claimed twice, yet gold rises by 300 only once and the first reward's
        // state reads 3; the tip turns off a second later.
        UnityEngine.Main.Execute("click " + Menu + "OnlinePanel/scrollrect/grid/ActivityItem(Clone)/UnGetButton");

        Assert.Equal(gold + 300, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(3, (int)SaveManager.Instance.OnlineStates[0]);
        UnityEngine.Main.Execute("wait 1");
        Assert.False(GameObject.Find(Menu + "OnlineButton").transform.Find("tip").gameObject.activeSelf);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void TurntableTenDrawSpendsItsPriceGrantsThePrizesAndFillsTheLuckBoxes()
    {
        const string Turn = "MainCanvas/TurnCanvas/";
        FreshGame.Start();
        FreshGame.OpenMenu();
        // 1000 diamonds cover the ten draw's price of 900 and leave 100 before any prizes.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 1000);
        UnityEngine.Main.Execute("click " + Menu + "MainPopGift/LayoutNO2/TurnTableButton");
        UnityEngine.Main.Execute("wait 1");
        UnityEngine.Main.Execute("click " + Turn + "TenButton");

        // Ten draws of the diamond wheel at 900: each "50 diamonds" prize comes back, the gun
        // (a final reward) at most once.
        List<string> prizes = new List<string>();
        // Each result slot's numText shows its prize count, such as X50 or X1.
        foreach (TenAwardItem slot in Object.FindObjectOfType<TenAwardUI>().GetComponentsInChildren<TenAwardItem>())
        {
            prizes.Add(slot.transform.Find("numText").GetComponent<Text>().text);
        }
        Assert.Equal(10, prizes.Count);
        // For example, three X50 prizes leave 100 + 3 × 50 = 250 diamonds.
        Assert.Equal(100 + 50 * prizes.FindAll(p => p == "X50").Count, PlayerDataManager.GetInstance().Diamonds);
        Assert.True(prizes.FindAll(p => p == "X1").Count <= 1);
        // After ten draws the luck value shown is 100.
        Assert.Equal("100", GameObject.Find(Turn + "LuckText").GetComponent<Text>().text);
        UnityEngine.Main.Execute("click " + Turn + "Canvas/TenAwardBoard(Clone)/Board/Background/info/GetButton");

        // The lucky value 100 opened the first box (30): its 50 diamonds are taken once.
        int diamonds = PlayerDataManager.GetInstance().Diamonds;
        UnityEngine.Main.Execute("click " + Turn + "LuckBoxes/Box1");
        UnityEngine.Main.Execute("click " + Turn + "Canvas/AwardBoard(Clone)/Board/Background/info/GetButton");
        UnityEngine.Main.Execute("frames 1");
        // Clicking a box that was already claimed pays nothing: the gain stays at 50 and the box's
        // preference reads 2.
        UnityEngine.Main.Execute("click " + Turn + "LuckBoxes/Box1");
        Assert.Equal(diamonds + 50, PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(2, PlayerPrefs.GetInt("LuckBoxState_1"));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ActivityCenterShowsTheActDataAndClaimsADoneTaskOnce()
    {
        const string Page = "MainCanvas/ActivityCanvas(Clone)/Mode2";
        FreshGame.Start();
        // The Colt hunt asks for the Colt Brenta, bought in an earlier run.
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectWeapen, 1304, 1);
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/ActivityButton");
        Transform page = GameObject.Find(Page).transform;
        Assert.Equal("Own the Colt Brenta for a reward.", page.Find("DescribeText").GetComponent<Text>().text);
        Assert.True(page.Find("GetButton").gameObject.activeSelf);

        int diamonds = PlayerDataManager.GetInstance().Diamonds;
        UnityEngine.Main.Execute("click " + Page + "/GetButton");
        // The claim is confirmed some frames later, so the test waits for GotButton before
        // pressing again. Act 3's first task is then saved as 3.
        FreshGame.RunFramesUntil(() => page.Find("GotButton").gameObject.activeSelf);
        UnityEngine.Main.Execute("click " + Page + "/GetButton");
        UnityEngine.Main.Execute("wait 1");
        Assert.Equal(diamonds + 100, PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(3, DefaultSave.Inst.AppendKey(3).AppendKey("taskStates").AppendKey(0).GetInt(0));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void EveryPressOfTheMysteriousGiftShowsAnOffer()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        for (int i = 1; i <= 6; i++)
        {
            UnityEngine.Main.Execute("click " + Menu + "MainPopGift/LayoutNO1/mysterious");
            // Two frames let each offer appear; the count grows by one per press, so every press
            // creates a new PresentModel.
            UnityEngine.Main.Execute("frames 2");
            Assert.Equal(i, Object.FindObjectsOfType<PresentModel>().Length);
        }
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }
}
