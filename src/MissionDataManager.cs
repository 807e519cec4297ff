using System.Collections.Generic;

/// <summary>
/// The kinds of missions and the content of one mission (a row of the mission table).
/// </summary>
public class MissionDataManager
{
    public enum EN_MissionType
    {
        e_null = 0,
        e_daily = 1,
        e_mainLine = 2,
        e_continueSignIn = 3,
        e_activeSignIn = 4,
    }

    /// <summary>
    /// What a mission asks. The daily counts 1..8 are the GameDefine.DailyDataType counters.
    /// </summary>
    public enum EN_missionConditionId
    {
        e_null = 0,
        e_showVip = 1,
        e_fightLevel = 2,
        e_useBuff = 3,
        e_headShoot = 4,
        e_killNum = 5,
        e_weaponUp = 6,
        e_equipUp = 7,
        e_useItem = 8,
        e_dailyLogin = 9,
        e_buyVip = 10,
        e_dailyAddEnergy1 = 11,
        e_dailyAddEnergy2 = 12,
        e_dailyAddEnergy3 = 13,
        e_passLevel = 20,
        e_starCount = 21,
        e_weaponUpTotal = 22,
        e_equipUpTotal = 23,
    }

    public class STR_MissionCondition
    {
        public EN_missionConditionId conditionId;
        public int conditionValue;
    }

    public class STR_MissionContent
    {
        public int id;
        public EN_MissionType type;
        public string name;
        public string describe;
        public STR_MissionCondition condition = new STR_MissionCondition();
        /// <summary>
        /// Always three entries; objectNum -1 marks an empty slot.
        /// </summary>
        public List<GameDefine.ObjectInfo> objList = new List<GameDefine.ObjectInfo>();
        public int curValue;
        public bool isComplete;
        public bool isGet;
    }
}
