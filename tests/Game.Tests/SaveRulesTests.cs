using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The daily reset across the turn of the year and the daily energy windows.
public class SaveRulesTests
{
    // A new run of the program starts with EnergyMgr unmade (FreshGame.Restart keeps it).
    private static void Restart()
    {
        typeof(EnergyMgr).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        FreshGame.Restart();
    }

    [Fact]
    public void DailyDataAndEnergyWindowsResetAfterTheLastDayOfThePreviousYear()
    {
        FreshGame.Start();
        SaveManager.Instance.checkTodayDayOfYear();
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, 5);
        EnergyMgr.Instance.m_timeOverArray[0] = 2;
        EnergyMgr.Instance.SaveEnergyTask();

        // A later run the same day keeps the claimed window.
        Restart();
        Assert.Equal(2, EnergyMgr.Instance.m_timeOverArray[0]);

        // The save last saw 31 December of the year before: a new day for both.
        int lastYear = DateTime.Now.Year - 1;
        int lastDay = new DateTime(lastYear, 12, 31).DayOfYear;
        PlayerPrefs.SetInt("FPSnowdayOfYear", lastYear * 10000 + lastDay);
        PlayerPrefs.SetInt("Energy_task_day", lastYear * 1000 + lastDay);
        Restart();
        SaveManager.Instance.checkTodayDayOfYear();

        Assert.Equal(0, SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_headShoot));
        Assert.Equal(1, EnergyMgr.Instance.m_timeOverArray[0]);
        Assert.Equal(1, PlayerPrefs.GetInt("Energy_task0"));
    }
}
