/// <summary>
/// The three star missions of an adventure level (level table columns obj_N_type and
/// obj_N_param), judged on the counters of the last battle (GameStatistics), and the level's
/// rewards.
/// </summary>
public class MissionInfo
{
    public const int TYPE_KILL = 1;          //击杀敌人数量不少于param
    public const int TYPE_HEADSHOT = 2;      //爆头数量不少于param
    public const int TYPE_TIME = 3;          //用时不超过param秒
    public const int TYPE_HP = 4;            //剩余血量不低于param%
    public const int TYPE_HOSTAGE = 5;       //不伤害人质
    public const int TYPE_COMBO = 6;         //最高连击不少于param
    public const int TYPE_CRATE = 7;         //击毁箱子不少于param
    public const int TYPE_CHANGEGUN = 8;     //换枪次数不超过param
    public const int TYPE_ONLYWEAPON = 9;    //只使用第param把武器
    public const int TYPE_NOREBORN = 10;     //复活次数不超过param
    public const int TYPE_SURVIVE = 11;      //坚持到时间结束

    private static readonly string[] s_describe = new string[]
    {
        "消灭所有敌人",
        "击杀{0}名敌人",
        "爆头{0}次",
        "{0}秒内通关",
        "剩余生命不低于{0}%",
        "不伤害人质",
        "最高连击达到{0}",
        "击毁{0}个箱子",
        "换枪不超过{0}次",
        "只使用第{0}把武器",
        "复活不超过{0}次",
        "坚持到时间结束",
    };

    /// <summary>
    /// Judges one mission against the last battle's counters. Kill, headshot, combo, crate and HP
    /// need at least param; time, gun changes and rebirths allow at most param. Type 0 and any
    /// unknown number fall back to killing all enemies.
    /// </summary>
    public static bool isFinishMission(int type, float param)
    {
        switch (type)
        {
            case TYPE_KILL:
                return GameStatistics.GetKillEnemyCount() >= param;
            case TYPE_HEADSHOT:
                return GameStatistics.GetHitHeadCount() >= param;
            case TYPE_TIME:
                return GameStatistics.GetCostTime() <= param;
            case TYPE_HP:
                return GameStatistics.GetHpPercent() >= param;
            case TYPE_HOSTAGE:
                return !GameStatistics.GetHurtHostage();
            case TYPE_COMBO:
                return GameStatistics.GetMaxCommboCount() >= param;
            case TYPE_CRATE:
                return GameStatistics.GetCrateCount() >= param;
            case TYPE_CHANGEGUN:
                return GameStatistics.GetForGunNum() <= param;
            case TYPE_ONLYWEAPON:
                // param is truncated to an int weapon slot here, so 2.7 asks about slot 2.
                return GameStatistics.GetOnlyUseWeapon((int)param);
            case TYPE_NOREBORN:
                // With param 0, this passes only when no rebirth happened.
                return GameStatistics.PlayerRebornCount <= param;
            case TYPE_SURVIVE:
                return GameStatistics.GetTimeEnd();
            default:
                return GameStatistics.GetKillAllEnemy();
        }
    }

    /// <summary>
    /// Text of mission index (1..3) of the level.
    /// </summary>
    public static string GetMissionInfo(int levelNum, int index)
    {
        // Column names are built from the index, e.g. index 2 reads obj_2_type and obj_2_param
        // from the level's row.
        string id = GlobalLevelData.GetAdventrureLevelId(levelNum);
        int type = level.Instance().getIntById(id, "obj_" + index + "_type");
        float param = level.Instance().getFloatById(id, "obj_" + index + "_param");
        // A negative or too-large type falls back to entry 0, whose text has no placeholder, so
        // param is ignored. In-range types format param with the current culture, e.g. 60 shows as
        // 60.
        if (type < 0 || type >= s_describe.Length)
        {
            type = 0;
        }
        return string.Format(s_describe[type], param);
    }

    /// <summary>
    /// Reward of the level: 1 experience, 2 gold.
    /// </summary>
    public static int GetMissonAward(int levelNum, int type)
    {
        string id = GlobalLevelData.GetAdventrureLevelId(levelNum);
        // Any type other than 1 reads reward_coin, so 0 or 3 also return gold.
        return level.Instance().getIntById(id, type == 1 ? "reward_exp" : "reward_coin");
    }
}
