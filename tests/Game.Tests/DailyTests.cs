using System;
using UnityEngine;
using Xunit;

// Jobs 22-24: sign-ins against server time, missions/daily tasks/achievements, lottery/turntable.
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

        // A second claim the same day asks the server again, grants nothing and says so.
        UnityEngine.Main.Execute("click SevenDaySignInBoard(Clone)/Board/PanelBoard/CollectButton");
        RunFramesUntil(() => GameObject.Find("DialogBoard(Clone)") != null);
        Assert.Equal(1, (int)SaveManager.Instance.LoadSignInDay());
        Assert.Equal(1000, PlayerDataManager.GetInstance().GoldMoney);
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
