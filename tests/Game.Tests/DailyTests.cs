using System;
using UnityEngine;
using Xunit;

// Jobs 22-23: sign-ins against server time, missions and daily tasks.
public class DailyTests : IClassFixture<GameServerFixture>
{
    private static void RunFramesUntil(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(15);
        while (!done() && DateTime.UtcNow < end)
        {
            UnityEngine.Main.RunFrames(1);
            System.Threading.Thread.Sleep(5);
        }
    }

    [Fact]
    public void SevenDaySignInGrantsTodaysRewardOnceAfterTheServerTime()
    {
        FreshGame.Start();
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SevenDayBoard, false);
        UnityEngine.Main.RunFrames(1);

        UnityEngine.Main.Execute("click SevenDaySignInBoard(Clone)/Board/PanelBoard/CollectButton");
        RunFramesUntil(() => SaveManager.Instance.LoadSignInDay() == 1);

        Assert.Equal(1, (int)SaveManager.Instance.LoadSignInDay());
        Assert.Equal(1000, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(DateTime.Now.Date, SaveManager.Instance.LoadSignInDate().Date);

        // The same day the claim button is off: another click grants nothing.
        SevenDaySignInBoard board = UnityEngine.Object.FindObjectOfType<SevenDaySignInBoard>();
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
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SevenDayBoard, false);
        UnityEngine.Main.RunFrames(1);
        UnityEngine.Main.Execute("click SevenDaySignInBoard(Clone)/Board/PanelBoard/CollectButton");
        RunFramesUntil(() => SaveManager.Instance.LoadSignInDay() == 2);

        Assert.Equal(2, (int)SaveManager.Instance.LoadSignInDay());
        Assert.Equal(20, PlayerDataManager.GetInstance().Diamonds);

        // All seven days taken: the board offers nothing more.
        UnityEngine.Main.Execute("click SevenDaySignInBoard(Clone)/Board/TitleBoard/CloseButton");
        PlayerPrefs.SetInt("SignInDay", 7);
        PlayerPrefs.SetString("SignInDate", DateTime.Now.AddDays(-1).ToString());
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SevenDayBoard, false);
        UnityEngine.Main.RunFrames(1);
        SevenDaySignInBoard board = UnityEngine.Object.FindObjectOfType<SevenDaySignInBoard>();
        Assert.Single(UnityEngine.Object.FindObjectsOfType<SevenDaySignInBoard>());
        Assert.False(board.transform.Find("PanelBoard/CollectButton").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void DailyHeadshotTaskCompletesFromBattleCountsAndPaysOnce()
    {
        FreshGame.Start();
        MissionDataManager.STR_MissionContent headshots = MissionManager.Instance.m_dailyMissionList.Find(m => m.id == 2);
        Assert.False(MissionManager.Instance.IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType.e_daily));

        // A battle counts its headshots into the day's data.
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, 5);
        Assert.True(MissionManager.Instance.IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType.e_daily));
        MissionManager.Instance.ReceiveAward(headshots);

        Assert.Equal(50, PlayerDataManager.GetInstance().Diamonds);
        Assert.False(MissionManager.Instance.IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType.e_daily));
        Assert.True(SaveManager.Instance.getMissionAwardDataById(2));
    }
}
