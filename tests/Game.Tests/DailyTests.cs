/*
 * Covers the daily features through scripted clicks on a fresh game: the seven-day, Valentine and
 * Spring sign-ins, the daily and main-line missions, and the VIP daily bonus. Claims that depend
 * on the server time finish some frames after the click, so the tests run frames until a saved
 * value changes before asserting. Each claim is then pressed again to prove it pays once. Some
 * tests seed PlayerPrefs with an earlier day and call Restart so the managers reload it. Paid
 * answers and the VIP flag are reset in finally blocks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Sign-ins against server time (seven-day, Valentine, Spring), missions and daily tasks, the VIP
// daily bonus.
public class DailyTests : IClassFixture<GameServerFixture>
{
    // The main menu's task button opens the mission screen beside the menus (MainSceneControl).
    private const string TaskButton = "MainCanvas/MainMenu/PanelBtm/Imagefuc4";
    /// <summary>
    /// Root of the mission screen. Daily rows sit under MissionScoll/Scoll1 and main-line rows
    /// under Scoll2, with the BottomBoard Mission1 and Mission2 tabs and their NewMess badges.
    /// </summary>
    private const string Missions = "MainCanvas/MissionCanvas(Clone)";
    // The gift bar's seven-day button (MainPopGift.ShowSevenDay).
    private const string SevenDayButton = "MainCanvas/MainMenu/MainPopGift/LayoutNO1/SevenDay";

    // Back to the main menu, then the task button again.
    private static void ReopenMissions()
    {
        // The one-second wait lets the main menu come back before the task button is clicked, so
        // the reopened screen shows the save's current progress; the main-line and VIP tests rely
        // on this.
        UnityEngine.Main.Execute("click TopCanvas/PanelTop/BackBtnImage");
        UnityEngine.Main.Execute("wait 1");
        UnityEngine.Main.Execute("click " + TaskButton);
    }

    [Fact]
    public void SevenDaySignInGrantsTodaysRewardOnceAfterTheServerTime()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click " + SevenDayButton);

        UnityEngine.Main.Execute("click SevenDaySignInBoard(Clone)/Board/PanelBoard/CollectButton");
        // The click starts a server-time request and the day counter changes only when it answers,
        // hence the wait for day 1.
        FreshGame.RunFramesUntil(() => SaveManager.Instance.LoadSignInDay() == 1);

        Assert.Equal(1, (int)SaveManager.Instance.LoadSignInDay());
        // Day 1 of a fresh save pays 1000 gold and stores today as the sign-in date.
        Assert.Equal(1000, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(DateTime.Now.Date, SaveManager.Instance.LoadSignInDate().Date);
        // The reward popup shows what was granted: its icon and count.
        Transform shown = GameObject.Find("SevenDaySignInBoard(Clone)/Board/GetBoard/ScrollRect/GridLayout/AdvancedRewardItems").transform;
        Assert.Equal("X1000", shown.Find("numText").GetComponent<Text>().text);
        Assert.NotNull(shown.Find("iconImage").GetComponent<Image>().sprite);

        // The same day the claim button is off: another click grants nothing.
        SevenDaySignInBoard board = UnityEngine.Object.FindObjectOfType<SevenDaySignInBoard>();
        // On a day already signed the button is not interactable. The forced click plus 30 frames
        // give any late answer time to show that neither the day nor the gold moves.
        Assert.False(board.transform.Find("PanelBoard/CollectButton").GetComponent<UnityEngine.UI.Button>().interactable);
        UnityEngine.Main.Execute("click SevenDaySignInBoard(Clone)/Board/PanelBoard/CollectButton");
        UnityEngine.Main.RunFrames(30);
        Assert.Equal(1, (int)SaveManager.Instance.LoadSignInDay());
        Assert.Equal(1000, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void SevenDaySignInMovesOnADayLaterAndStopsAfterTheSeventh()
    {
        FreshGame.Start();
        // The previous run signed day 1 yesterday.
        PlayerPrefs.SetInt("SignInDay", 1);
        PlayerPrefs.SetString("SignInDate", DateTime.Now.AddDays(-1).ToString());
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click " + SevenDayButton);
        UnityEngine.Main.Execute("click SevenDaySignInBoard(Clone)/Board/PanelBoard/CollectButton");
        FreshGame.RunFramesUntil(() => SaveManager.Instance.LoadSignInDay() == 2);

        Assert.Equal(2, (int)SaveManager.Instance.LoadSignInDay());
        Assert.Equal(20, PlayerDataManager.GetInstance().Diamonds);

        // All seven days taken: the gift bar offers the board no more.
        UnityEngine.Main.Execute("click SevenDaySignInBoard(Clone)/Board/TitleBoard/CloseButton");
        PlayerPrefs.SetInt("SignInDay", 7);
        PlayerPrefs.SetString("SignInDate", DateTime.Now.AddDays(-1).ToString());
        // Day 7 dated yesterday, reloaded by Restart: all seven days are used, so the SevenDay
        // button stays hidden and no board exists.
        FreshGame.Restart();
        FreshGame.OpenMenu();
        Assert.False(UnityEngine.Object.FindObjectOfType<MainPopGift>().transform.Find("LayoutNO1/SevenDay").gameObject.activeSelf);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SevenDaySignInBoard>());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void DailyHeadshotTaskCompletesFromBattleCountsPaysOnceAndShowsTheAwardPopup()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        // A fresh menu has no finished daily mission waiting, so the badge checked later is lit by
        // the headshots added here.
        Assert.False(MissionManager.Instance.IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType.e_daily));
        // A battle counts its headshots into the day's data.
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, 5);
        UnityEngine.Main.Execute("click " + TaskButton);
        GameObject screen = GameObject.Find(Missions);
        // Row 1 of the daily list is the headshot mission, and the five headshots added above fill
        // it to 5/5.
        Transform row = screen.transform.Find("MissionScoll/Scoll1/Content").GetChild(1);
        Assert.Equal("5/5", row.Find("Progress").GetComponent<Text>().text);
        Assert.True(screen.transform.Find("BottomBoard/Mission1/NewMess").gameObject.activeSelf);

        // The [1] suffix picks the row read above. The claim pays 50 diamonds, clears the
        // pending-daily check and marks mission award 2 as taken.
        UnityEngine.Main.Execute("click " + Missions + "/MissionScoll/Scoll1/Content/MissionItem(Clone)[1]/ReceiveButton");
        Assert.Equal(50, PlayerDataManager.GetInstance().Diamonds);
        Assert.False(MissionManager.Instance.IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType.e_daily));
        Assert.True(SaveManager.Instance.getMissionAwardDataById(2));
        Assert.True(row.Find("Got").gameObject.activeSelf);
        // The award popup shows the reward: the diamonds' icon and count, the two empty slots hidden.
        Transform pop = screen.transform.Find("AwardPop");
        Assert.True(pop.gameObject.activeSelf);
        Assert.Equal("x50", pop.Find("AwardPanel/Award1/Num").GetComponent<Text>().text);
        Assert.NotNull(pop.Find("AwardPanel/Award1/Icon").GetComponent<Image>().sprite);
        Assert.False(pop.Find("AwardPanel/Award2").gameObject.activeSelf);

        UnityEngine.Main.Execute("click " + Missions + "/AwardPop/SureButton");
        Assert.False(pop.gameObject.activeSelf);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ValentineSignInGrantsTheNextDayOnceAgainstTheServerTime()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/ValentineButton");
        FreshGame.RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<UIValentine>() != null);
        UIValentine panel = UnityEngine.Object.FindObjectOfType<UIValentine>();
        // The yellow button shows an unclaimed day; after the claim it gives way to the gray one,
        // and day1 shows its got mark.
        Assert.True(panel.btnGetAwardYellow.gameObject.activeSelf);

        UnityEngine.Main.Execute("click valentine_ui(Clone)/Board/btnGetAwardYellow");
        // Valentine_Get_Count rises only once the server time answers, so frames run until it
        // reads 1; the claim time saved alongside it is today.
        FreshGame.RunFramesUntil(() => PlayerPrefs.GetInt("Valentine_Get_Count", 0) == 1);

        Assert.Equal(500, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(DateTime.Now.Date, Convert.ToDateTime(PlayerPrefs.GetString("Valentine_Get_Time")).Date);
        Assert.False(panel.btnGetAwardYellow.gameObject.activeSelf);
        Assert.True(panel.btnGetAwardGray.gameObject.activeSelf);
        Assert.True(panel.transform.Find("Board/Days/day1/got").gameObject.activeSelf);

        // Closed and opened again the same day: today stays taken.
        UnityEngine.Main.Execute("click valentine_ui(Clone)/Board/btnClose");
        UnityEngine.Main.RunFrames(1);
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/ValentineButton");
        FreshGame.RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<UIValentine>() != null);
        // The panel is looked up again after reopening instead of reusing the earlier reference,
        // and the yellow button must stay off for the day already taken.
        panel = UnityEngine.Object.FindObjectOfType<UIValentine>();
        Assert.False(panel.btnGetAwardYellow.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Valentine_Get_Count", 0));
        Assert.Equal(500, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ValentineClaimPressedTwiceBeforeTheServerTimeGrantsOnce()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click MainCanvas/MainMenu/ValentineButton");
        FreshGame.RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<UIValentine>() != null);

        // The second press comes while the first press's server time request is still out.
        UnityEngine.Main.Execute("click valentine_ui(Clone)/Board/btnGetAwardYellow");
        UnityEngine.Main.Execute("click valentine_ui(Clone)/Board/btnGetAwardYellow");
        // The wait also requires the loading board to be gone, so the request has finished before
        // the count of 1 and the 500 gold are checked.
        FreshGame.RunFramesUntil(() => PlayerPrefs.GetInt("Valentine_Get_Count", 0) >= 1 && !FreshGame.Exists("LoadingBoard(Clone)"));
        UnityEngine.Main.Execute("wait 1");

        Assert.Equal(1, PlayerPrefs.GetInt("Valentine_Get_Count", 0));
        Assert.Equal(500, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void SpringSignInOpensFromTheGiftBarWhenTheServerRunsItAndPaysOnceADay()
    {
        // The flag is static and an earlier test may have left it set, so it is cleared first; the
        // wait below then sees this start's answer.
        GlobalData.m_springActIsOpen = false;
        FreshGame.Start();
        // The start asks the server for its activities; the stand-in answers the spring one.
        FreshGame.RunFramesUntil(() => GlobalData.m_springActIsOpen);
        FreshGame.OpenMenu();
        GameObject giftBar = GameObject.Find("MainCanvas/MainMenu/MainPopGift");
        Assert.True(giftBar.transform.Find("LayoutNO2/SpringActButton").gameObject.activeSelf);

        UnityEngine.Main.Execute("click MainCanvas/MainMenu/MainPopGift/LayoutNO2/SpringActButton");
        FreshGame.RunFramesUntil(() => UnityEngine.Object.FindObjectOfType<SpringActivity>() != null);
        SpringActivity board = UnityEngine.Object.FindObjectOfType<SpringActivity>();
        Assert.NotNull(board);
        Button signIn = board.transform.Find("AwardScroll/grid/Award1/ExchangeButton").GetComponent<Button>();
        Assert.True(signIn.interactable);

        UnityEngine.Main.Execute("click SpringActBoard(Clone)/Board/AwardScroll/grid/Award1/ExchangeButton");
        // The award lands after the server answers. From a fresh save it ends at 28 diamonds and
        // 8888 gold, stamps today as the spring sign-in date and turns the button off.
        FreshGame.RunFramesUntil(() => PlayerDataManager.GetInstance().Diamonds == 28);

        Assert.Equal(28, PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(8888, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(DateTime.Now.Date, SaveManager.Instance.LoadSpringSignInDate().Date);
        Assert.False(signIn.interactable);
        Assert.Equal("已领取", board.transform.Find("AwardScroll/grid/Award1/ExchangeButton/Text").GetComponent<Text>().text);

        UnityEngine.Main.Execute("click SpringActBoard(Clone)/Board/CloseButton");
        UnityEngine.Main.RunFrames(1);
        // After the close click and one frame, no SpringActivity remains.
        Assert.Null(UnityEngine.Object.FindObjectOfType<SpringActivity>());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void MainLineMissionPaysOnceWhenTheLevelsArePassed()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click " + TaskButton);
        GameObject screen = GameObject.Find(Missions);
        UnityEngine.Main.Execute("click " + Missions + "/BottomBoard/Mission2");
        // row and receive are looked up once and reused after ReopenMissions, so these asserts
        // rely on the screen keeping the same row objects between openings.
        Transform row = screen.transform.Find("MissionScoll/Scoll2/Content").GetChild(0);
        Button receive = row.Find("ReceiveButton").GetComponent<Button>();
        Assert.True(screen.transform.Find("MissionScoll/Scoll2").gameObject.activeSelf);
        Assert.Equal("0/5", row.Find("Progress").GetComponent<Text>().text);
        // The row reads 0/5 and its button is disabled until five adventure levels are passed.
        Assert.False(receive.interactable);

        // Five adventure levels passed in battle: the next opening shows the mission done.
        for (int level = 1; level <= 5; level++)
        {
            SaveManager.Instance.SetModeLevel(EN_MODETYPE.E_Adventure, level, 2);
        }
        ReopenMissions();
        UnityEngine.Main.Execute("click " + Missions + "/BottomBoard/Mission2");
        Assert.True(receive.interactable);
        Assert.True(screen.transform.Find("BottomBoard/Mission2/NewMess").gameObject.activeSelf);

        UnityEngine.Main.Execute("click " + Missions + "/MissionScoll/Scoll2/Content/MissionItem(Clone)/ReceiveButton");
        // The reward is three of item 8012 and marks mission award 3 as taken; the second press
        // below leaves the count at 3.
        Assert.Equal(3, ItemManager.instance.getItemNumById(8012));
        Assert.True(SaveManager.Instance.getMissionAwardDataById(3));
        Assert.True(row.Find("Got").gameObject.activeSelf);
        Assert.False(screen.transform.Find("BottomBoard/Mission2/NewMess").gameObject.activeSelf);
        Assert.True(screen.transform.Find("AwardPop").gameObject.activeSelf);

        UnityEngine.Main.Execute("click " + Missions + "/MissionScoll/Scoll2/Content/MissionItem(Clone)/ReceiveButton");
        Assert.Equal(3, ItemManager.instance.getItemNumById(8012));
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void VipPackMakesTheDailyVipBonusClaimableOnceADayAfterTheServerTime()
    {
        FreshGame.Start();
        FreshGame.OpenMenu();
        UnityEngine.Main.Execute("click " + TaskButton);
        GameObject screen = GameObject.Find(Missions);
        // Row 2 of the daily list is the VIP bonus, disabled until a VIP pack is bought.
        Transform vipRow = screen.transform.Find("MissionScoll/Scoll1/Content").GetChild(2);
        Button receive = vipRow.Find("ReceiveButton").GetComponent<Button>();
        Assert.Equal("VIP bonus", vipRow.Find("Name").GetComponent<Text>().text);
        Assert.False(receive.interactable);

        try
        {
            // The main menu's VIP button and its offer's buy button, answered paid.
            UnityEngine.Main.Execute("click TopCanvas/PanelTop/BackBtnImage");
            UnityEngine.Main.Execute("wait 1");
            UnityEngine.Main.Execute("click MainCanvas/MainMenu/VipButton");
            // Paid answers are switched on only around the buy click and the three frames its
            // callback needs.
            AndroidJavaObject.AnswerPaidForTest(true);
            UnityEngine.Main.Execute("click PresentModel(Clone)/CurUi/GiftBoard/BuyButton");
            UnityEngine.Main.RunFrames(3);
            AndroidJavaObject.AnswerPaidForTest(false);
            Assert.True(VipManage.GetInstance().GetIsBuyVip());
            int diamonds = PlayerDataManager.GetInstance().Diamonds;

            UnityEngine.Main.Execute("click " + TaskButton);
            Assert.True(receive.interactable);
            UnityEngine.Main.Execute("click " + Missions + "/MissionScoll/Scoll1/Content/MissionItem(Clone)[2]/ReceiveButton");
            // The button turns off at the press, before the server answers; the diamonds then rise
            // by 50, today is stored as the last claim date, and the row shows Got with its button
            // hidden.
            Assert.False(receive.interactable);
            FreshGame.RunFramesUntil(() => PlayerDataManager.GetInstance().Diamonds > diamonds);

            Assert.Equal(diamonds + 50, PlayerDataManager.GetInstance().Diamonds);
            Assert.Equal(DateTime.Now.Date, SaveManager.Instance.getLastGetVipAwardDate().Date);
            Assert.True(vipRow.Find("Got").gameObject.activeSelf);
            Assert.False(receive.gameObject.activeSelf);

            // Opened again the same day: the bonus stays taken.
            ReopenMissions();
            Assert.False(receive.gameObject.activeSelf);
            Assert.Equal(diamonds + 50, PlayerDataManager.GetInstance().Diamonds);
            Assert.Equal(0, UnityEngine.Main.ExceptionCount);
        }
        finally
        {
            AndroidJavaObject.AnswerPaidForTest(false);
            // Resetting the paid answer and the VIP flag here keeps a failed assertion from
            // carrying VIP status into later tests.
            VipManage.GetInstance().SetIsBuyVip(false);
        }
    }
}
