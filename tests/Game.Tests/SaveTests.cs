/*
 * Writes progress into the save through FreshGame.Give and SaveManager, restarts with
 * FreshGame.Restart, and checks that each manager reloads it. It then checks the daily reset,
 * which depends on the stored day value.
 */
using System;
using UnityEngine;
using Xunit;

// Save and load across restarts (money, levels, stars, guns, items, flags) and the daily reset.
public class SaveTests
{
    [Fact]
    public void ProgressIsLoadedByTheNextRun()
    {
        FreshGame.Start();
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectGold, 9999, 1234);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectDiamond, 8888, 56);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectItem, 402, 2);
        FreshGame.Give(GameDefine.EN_ObjectType.ObjectWeapen, 1204, 1);
        // Adventure levels 1 and 2 are saved, so GetUnlockLevel reports 2, and level 1's three
        // stars appear at index 0 of LevelStars.
        SaveManager.Instance.SetModeLevel(EN_MODETYPE.E_Adventure, 1, 1);
        SaveManager.Instance.SetModeLevel(EN_MODETYPE.E_Adventure, 2, 2);
        SaveManager.Instance.SetModeStar(EN_MODETYPE.E_Adventure, 1, 3);
        SaveManager.saveVIPPresent();

        FreshGame.Restart();

        Assert.False(GlobalData.m_isNewPlayer);
        Assert.Equal(1234, PlayerDataManager.GetInstance().GoldMoney);
        Assert.Equal(56, PlayerDataManager.GetInstance().Diamonds);
        Assert.Equal(2, ItemManager.instance.getItemNumById(402));
        Assert.True(ItemManager.instance.m_dicTacticItems.ContainsKey(402));
        Assert.False(WeaponDataManager.instance.IsNoHaveGunById(1204));
        Assert.Equal(2, SaveManager.Instance.ModeGroup[(int)EN_MODETYPE.E_Adventure].GetUnlockLevel());
        Assert.Equal(3, SaveManager.Instance.ModeGroup[(int)EN_MODETYPE.E_Adventure].LevelStars[0]);
        Assert.True(SaveManager.loadVIPPresent());
        Assert.Equal(0, UnityEngine.Main.ExceptionCount);
    }

    [Fact]
    public void ANewDayClearsTheDailyCountsAndTaskRewards()
    {
        FreshGame.Start();
        // The first check stamps today, so a second check on the same day keeps the five
        // headshots.
        SaveManager.Instance.checkTodayDayOfYear();
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, 5);
        // Receiving daily mission 2's award is what gives the 50 diamonds asserted at the end.
        MissionManager.Instance.ReceiveAward(MissionManager.Instance.m_dailyMissionList.Find(m => m.id == 2));

        // Same day: kept.
        SaveManager.Instance.checkTodayDayOfYear();
        Assert.Equal(5, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_headShoot));

        // The save last saw yesterday: the next check resets the day.
        DateTime yesterday = DateTime.Now.AddDays(-1);
        // The stored value is year × 10000 + day of year. For yesterday as day 45 of year Y, that
        // is Y × 10000 + 45, which differs from today's value, so the next check resets the day.
        PlayerPrefs.SetInt("FPSnowdayOfYear", yesterday.DayOfYear + yesterday.Year * 10000);
        FreshGame.Restart();
        SaveManager.Instance.checkTodayDayOfYear();

        Assert.Equal(0, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_headShoot));
        Assert.False(SaveManager.Instance.getMissionAwardDataById(2));
        // The reset clears the daily counts and award flags, but diamonds already granted stay.
        Assert.Equal(50, PlayerDataManager.GetInstance().Diamonds);
    }
}
