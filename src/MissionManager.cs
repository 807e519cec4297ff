/*
 * Loads the mission table once, on first use of Instance, into a daily list and a main-line list,
 * then keeps each mission's progress, completion and taken flag current. RefreshCurrentMission
 * recomputes these from SaveManager counters and EnergyMgr, and IsAnyMissionCompleteNotGetByType
 * refreshes before it checks. ReceiveAward gives the rewards through AddObjectManager and saves
 * the taken flag. The daily reset calls clear the saved daily taken and started flags.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Daily and main-line missions from the mission table (columns ID, mission_type, mission_name,
/// mission_describe, condition_id, condition_value, reward_ID), their progress and whether
/// their reward was taken (SaveManager mission flags; the daily flags are cleared each day).
/// </summary>
public class MissionManager
{
    private static MissionManager m_instance;

    public List<MissionDataManager.STR_MissionContent> m_dailyMissionList = new List<MissionDataManager.STR_MissionContent>();
    public List<MissionDataManager.STR_MissionContent> m_mainMissionList = new List<MissionDataManager.STR_MissionContent>();

    private const int AWARD_COUNT = 3;

    public static MissionManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new MissionManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Runs inside the first Instance call. Rows whose mission_type is neither daily nor main-line
    /// are read but kept in neither list.
    /// </summary>
    private MissionManager()
    {
        CSVReader table = mission.Instance();
        for (int i = 0; i < table.num(); i++)
        {
            MissionDataManager.STR_MissionContent content = new MissionDataManager.STR_MissionContent();
            content.id = table.getInt(i, "ID");
            content.type = (MissionDataManager.EN_MissionType)table.getInt(i, "mission_type");
            content.name = table.get(i, "mission_name");
            content.describe = table.get(i, "mission_describe");
            content.condition.conditionId = (MissionDataManager.EN_missionConditionId)table.getInt(i, "condition_id");
            content.condition.conditionValue = table.getInt(i, "condition_value");
            GameDefine.ObjectInfo[] rewards = RewardManager.GetReward(table.get(i, "reward_ID"));
            // Each mission always holds exactly three rewards. Table rewards beyond the third are
            // dropped, and missing ones are filled with placeholders whose objectNum -1 marks them
            // as empty for ReceiveAward.
            for (int j = 0; j < AWARD_COUNT; j++)
            {
                GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
                info.objectNum = -1;
                content.objList.Add(j < rewards.Length ? rewards[j] : info);
            }
            if (content.type == MissionDataManager.EN_MissionType.e_daily)
            {
                m_dailyMissionList.Add(content);
            }
            else if (content.type == MissionDataManager.EN_MissionType.e_mainLine)
            {
                m_mainMissionList.Add(content);
            }
        }
        // e_null refreshes both lists, so progress is ready before the first caller reads it.
        RefreshCurrentMission(MissionDataManager.EN_MissionType.e_null);
    }

    /// <summary>
    /// Recomputes progress of the missions of a type (e_null: all).
    /// </summary>
    public void RefreshCurrentMission(MissionDataManager.EN_MissionType type)
    {
        foreach (MissionDataManager.STR_MissionContent content in GetList(type))
        {
            content.curValue = GetProgress(content.condition.conditionId);
            // A mission is complete as soon as progress reaches the table value; e.g. a progress
            // of 3 against condition_value 3 counts as complete.
            content.isComplete = content.curValue >= content.condition.conditionValue;
            content.isGet = IsGot(content);
        }
    }

    public bool IsAnyMissionCompleteNotGetByType(MissionDataManager.EN_MissionType type)
    {
        RefreshCurrentMission(type);
        foreach (MissionDataManager.STR_MissionContent content in GetList(type))
        {
            if (content.isComplete && !content.isGet)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gives the mission's rewards and marks it taken.
    /// </summary>
    public void ReceiveAward(MissionDataManager.STR_MissionContent content)
    {
        for (int i = 0; i < content.objList.Count; i++)
        {
            // Any entry with objectNum -1 is skipped, placeholder or not. Every other reward goes
            // through AddObjectManager with source 0.
            if (content.objList[i].objectNum != -1)
            {
                AddObjectManager.Instance.AddObjectByObjectInfo(content.objList[i], 0);
            }
        }
        // The flag is saved after the rewards are given. isGet is set here too, so the list shows
        // it without a refresh.
        SaveManager.Instance.saveMissionAwardDataById(content.id, true);
        content.isGet = true;
    }

    public void ClearDailyAwardData()
    {
        foreach (MissionDataManager.STR_MissionContent content in m_dailyMissionList)
        {
            // Clears both the saved flag and the in-memory one, so the next refresh shows the
            // daily reward as available again, unless the date-based check in IsGot still says
            // taken.
            SaveManager.Instance.saveMissionAwardDataById(content.id, false);
            content.isGet = false;
        }
    }

    public void ClearDailyIstartData()
    {
        foreach (MissionDataManager.STR_MissionContent content in m_dailyMissionList)
        {
            SaveManager.Instance.saveMissionIsStartById(content.id, false);
        }
    }

    private List<MissionDataManager.STR_MissionContent> GetList(MissionDataManager.EN_MissionType type)
    {
        if (type == MissionDataManager.EN_MissionType.e_daily)
        {
            return m_dailyMissionList;
        }
        if (type == MissionDataManager.EN_MissionType.e_mainLine)
        {
            return m_mainMissionList;
        }
        // e_null, or any other type, gets a fresh list holding the same mission objects, so
        // updates made through it still reach both stored lists.
        List<MissionDataManager.STR_MissionContent> all = new List<MissionDataManager.STR_MissionContent>(m_dailyMissionList);
        all.AddRange(m_mainMissionList);
        return all;
    }

    /// <summary>
    /// Rewards taken once a day are read from their own dates, or from the taken flag that
    /// ReceiveAward saves (MissionUIManager saves the date only after the reward is given, and the
    /// daily reset clears the flag); energy windows from EnergyMgr.
    /// </summary>
    private bool IsGot(MissionDataManager.STR_MissionContent content)
    {
        switch (content.condition.conditionId)
        {
            case MissionDataManager.EN_missionConditionId.e_buyVip:
                return SaveManager.Instance.getLastGetVipAwardDate().Date == DateTime.Now.Date || SaveManager.Instance.getMissionAwardDataById(content.id);
            case MissionDataManager.EN_missionConditionId.e_dailyLogin:
                return SaveManager.Instance.GetLastLogin1AwardDate().Date == DateTime.Now.Date || SaveManager.Instance.getMissionAwardDataById(content.id);
            case MissionDataManager.EN_missionConditionId.e_dailyAddEnergy1:
            case MissionDataManager.EN_missionConditionId.e_dailyAddEnergy2:
            case MissionDataManager.EN_missionConditionId.e_dailyAddEnergy3:
                // The offset of the condition id from e_dailyAddEnergy1 picks the array entry. The
                // mission counts as taken only when that entry equals 2, and the saved taken flag
                // is not consulted.
                return EnergyMgr.Instance.m_timeOverArray[content.condition.conditionId - MissionDataManager.EN_missionConditionId.e_dailyAddEnergy1] == 2;
            default:
                return SaveManager.Instance.getMissionAwardDataById(content.id);
        }
    }

    private int GetProgress(MissionDataManager.EN_missionConditionId conditionId)
    {
        switch (conditionId)
        {
            case MissionDataManager.EN_missionConditionId.e_showVip:
            case MissionDataManager.EN_missionConditionId.e_fightLevel:
            case MissionDataManager.EN_missionConditionId.e_useBuff:
            case MissionDataManager.EN_missionConditionId.e_headShoot:
            case MissionDataManager.EN_missionConditionId.e_killNum:
            case MissionDataManager.EN_missionConditionId.e_weaponUp:
            case MissionDataManager.EN_missionConditionId.e_equipUp:
            case MissionDataManager.EN_missionConditionId.e_useItem:
                // Daily counters are read by casting the condition id to DailyDataType, so each of
                // these ids has to share its number with the matching daily data type.
                return SaveManager.Instance.loadDailyDataByType((GameDefine.DailyDataType)conditionId);
            case MissionDataManager.EN_missionConditionId.e_buyVip:
                // A bought VIP returns int.MaxValue, which meets any condition_value; otherwise
                // progress is 0.
                return SaveManager.loadVIPPresent() ? int.MaxValue : 0;
            case MissionDataManager.EN_missionConditionId.e_passLevel:
                return SaveManager.Instance.getGeneralMaxPassLevel();
            case MissionDataManager.EN_missionConditionId.e_starCount:
                return SaveManager.Instance.GetAllStarCount();
            case MissionDataManager.EN_missionConditionId.e_weaponUpTotal:
                return SaveManager.Instance.loadWeaponUpNum();
            case MissionDataManager.EN_missionConditionId.e_equipUpTotal:
                return SaveManager.Instance.loadEquipUpNum();
            default:
                // Unknown conditions report int.MaxValue, so they count as complete at once.
                return int.MaxValue;
        }
    }
}
