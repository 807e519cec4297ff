using System.Collections.Generic;

/// <summary>
/// Counters of the current battle, read by the result boards and by the level star missions.
/// ResetData clears them before a battle; SetKillAllEnemy marks the battle as won and stamps it
/// with the level, so LoadLevelData tells whether the counters belong to that level.
/// </summary>
public class GameStatistics
{
    public static int PlayerRebornCount = 0;

    private static int m_killEnemyCount = 0;
    private static int m_hitHeadCount = 0;
    private static int m_crateCount = 0;
    private static int m_forGunNum = 0;
    private static int m_maxCommboCount = 0;
    private static int m_costTime = 0;
    private static int m_hpPercent = 100;
    private static bool m_hurtHostage = false;
    private static bool m_killAllEnemy = false;
    private static bool m_timeEnd = false;
    private static int m_levelNum = -1;
    private static Dictionary<int, bool> m_onlyUseWeapon = new Dictionary<int, bool>();

    public static void ResetData()
    {
        PlayerRebornCount = 0;
        m_killEnemyCount = 0;
        m_hitHeadCount = 0;
        m_crateCount = 0;
        m_forGunNum = 0;
        m_maxCommboCount = 0;
        m_costTime = 0;
        m_hpPercent = 100;
        m_hurtHostage = false;
        m_killAllEnemy = false;
        m_timeEnd = false;
        m_levelNum = -1;
        m_onlyUseWeapon.Clear();
    }

    /// <summary>
    /// True when the counters are those of a finished battle of this level.
    /// </summary>
    public static bool LoadLevelData(int levelNum)
    {
        return m_killAllEnemy && m_levelNum == levelNum;
    }

    public static void SetKillAllEnemy()
    {
        m_killAllEnemy = true;
        m_levelNum = (int)GlobalLevelData.Instance.levelNum;
    }

    public static bool GetKillAllEnemy()
    {
        return m_killAllEnemy;
    }

    public static void addKillEnemyCount(int count)
    {
        m_killEnemyCount += count;
    }

    public static int GetKillEnemyCount()
    {
        return m_killEnemyCount;
    }

    public static void addHitHeadCount(int count, int enemyType)
    {
        m_hitHeadCount += count;
    }

    public static int GetHitHeadCount()
    {
        return m_hitHeadCount;
    }

    public static void addCrateCount(int count)
    {
        m_crateCount += count;
    }

    public static int GetCrateCount()
    {
        return m_crateCount;
    }

    /// <summary>
    /// One more weapon switch in this battle.
    /// </summary>
    public static void SetForGunNum()
    {
        m_forGunNum++;
    }

    public static int GetForGunNum()
    {
        return m_forGunNum;
    }

    public static void setMaxCommboCount(int count)
    {
        if (count > m_maxCommboCount)
        {
            m_maxCommboCount = count;
        }
    }

    public static int GetMaxCommboCount()
    {
        return m_maxCommboCount;
    }

    public static void setCostTime(int seconds)
    {
        m_costTime = seconds;
    }

    public static int GetCostTime()
    {
        return m_costTime;
    }

    public static void setHpPercent(int percent)
    {
        m_hpPercent = percent;
    }

    public static int GetHpPercent()
    {
        return m_hpPercent;
    }

    public static void SetHurtHostage()
    {
        m_hurtHostage = true;
    }

    public static bool GetHurtHostage()
    {
        return m_hurtHostage;
    }

    /// <summary>
    /// The battle lasted until its time ran out (survive levels).
    /// </summary>
    public static void SetTimeEnd()
    {
        m_timeEnd = true;
    }

    public static bool GetTimeEnd()
    {
        return m_timeEnd;
    }

    public static void setOnlyUseWeapon(int slot, bool only)
    {
        m_onlyUseWeapon[slot] = only;
    }

    public static bool GetOnlyUseWeapon(int slot)
    {
        bool only;
        return m_onlyUseWeapon.TryGetValue(slot, out only) && only;
    }
}
