/*
 * Turns server activity data into playable activities with locally saved progress, and tracks task
 * progress for them. RequestAct parses a JSON array into waiting lists. OpenAct then removes saved
 * data of activities replaced by a newer run, builds each in-window activity's tasks from the
 * active_mission table through GetConfig, restores counts and states from DefaultSave, and raises
 * the global drop and exp ratios to the highest open value. ReadLocal and SaveDate rebuild and
 * persist the open list between sessions. StatisticsData feeds progress in, and RefreshTaskState
 * moves tasks to state 2 and writes states back.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;
using LitJson;
/// <summary>
/// 活动管理
/// </summary>
public class UDActMgr
{
    Base.NonAllocStringBuilder stringBuilder;
    /// <summary>
    /// Created on the first Instance read; the static helpers below also go through Instance, so
    /// they all share this one object.
    /// </summary>
    private static UDActMgr m_instance;
    //从网络请求 相关数据
    public List<UDAct> m_waitActList;
    //过滤的当前应该开启活动
    public List<UDAct> m_openActList;
    //提示
    public List<UDAct> m_waitNoticeList;
    /// <summary>
    /// Notice activities whose window contains the local time, sorted by ascending priority in
    /// OpenNotice.
    /// </summary>
    public List<UDAct> m_openNoticeList;
    //返利
    public List<UDAct> m_waitRebateList;
    /// <summary>
    /// Filled by OpenRebate: this list holds rebate activities whose window contains the given
    /// time, while m_waitRebateList holds those whose deadline is already before it.
    /// </summary>
    public List<UDAct> m_openRebateList;

    /// <summary>
    /// Every list starts empty rather than null, so the methods can call Clear, Count and Add
    /// without checks.
    /// </summary>
    public UDActMgr()
    {
        m_waitActList = new List<UDAct>();
        m_openActList = new List<UDAct>();
        m_waitNoticeList = new List<UDAct>();
        m_openNoticeList = new List<UDAct>();
        m_waitRebateList = new List<UDAct>();
        m_openRebateList = new List<UDAct>();
        stringBuilder = new Base.NonAllocStringBuilder(100);
    }
    public static UDActMgr Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new UDActMgr();
            return m_instance;
        }
    }
    /// <summary>
    /// Parses each element of the Node array into a UDAct and keeps it only when Status is 1 and
    /// StartTime is not later than the local clock. Classify 2 goes to m_waitActList, Classify 3
    /// goes to m_waitNoticeList, and any other value is dropped. The end time is not checked here;
    /// OpenAct filters it later through CanOpenAct. Both waiting lists are cleared first, so each
    /// call replaces the previous request.
    /// </summary>
    public void RequestAct(JSONNode Node)
    {
        m_waitActList.Clear();
        m_waitNoticeList.Clear();
        for (int i = 0; i < Node.Count; i++)
        {
            UDAct act = new UDAct();
            act.m_id = Node[i]["active_ID"].AsInt;
            act.m_status = Node[i]["Status"].AsInt;
            act.m_classify = Node[i]["Classify"].AsInt;
            act.m_priority = Node[i]["Priority"].AsInt;
            act.m_name = Node[i]["Name"];
            act.m_mark = Node[i]["Mark"].AsInt;
            act.m_mode = Node[i]["Mode"].AsInt;
            act.m_title = Node[i]["Title"];
            act.m_description = Node[i]["Description"];
            // Every '&' in the description becomes a line break, so multi-line text arrives as one
            // line.
            act.m_description = act.m_description.Replace("&", "\n");
            act.m_pic = Node[i]["PictureID"];
            act.m_beginTime = Node[i]["StartTime"];
            act.m_endTime = Node[i]["Deadline"];
            act.m_tips = Node[i]["Tips"];
            act.m_dropRatio = Node[i]["DropRate"].AsFloat;
            act.m_expRatio = Node[i]["ExpRate"].AsFloat;
            act.m_rewardNum = Node[i]["reward_nub"].AsInt;
            // Reward groups are numbered from 1. With reward_nub 2, the fields Reward1 and Reward2
            // are read and stored in m_rewards under keys 1 and 2. A reward_nub of 0 or less reads
            // none.
            for (int j = 1; j <= act.m_rewardNum; j++)
            {
                //reward1
                JSONNode jn = JSON.Parse(Node[i]["Reward" + j.ToString()].ToString());
                // Each group is an array of objects whose type, ID and nub become one ObjectInfo;
                // an empty group gives an empty list.
                List<GameDefine.ObjectInfo> w = new List<GameDefine.ObjectInfo>();
                for (int k = 0; k < jn.Count; k++)
                {
                    GameDefine.ObjectInfo oi = new GameDefine.ObjectInfo(); ;
                    oi.objectType = (GameDefine.EN_ObjectType)jn[k]["type"].AsInt;
                    oi.objectId = jn[k]["ID"].AsInt;
                    oi.objectNum = jn[k]["nub"].AsInt;
                    w.Add(oi);
                }
                act.m_rewards.Add(j, w);
            }
            // StartTime is parsed with Convert.ToDateTime in the current culture. A string it
            // cannot parse throws and stops the loop, leaving in the lists only the entries
            // already added.
            DateTime netTime = Convert.ToDateTime(act.m_beginTime);
            if (act.m_status == 1 && DateTime.Compare(netTime, DateTime.Now) <= 0)
            {
                if (act.m_classify == 2)
                {
                    m_waitActList.Add(act);
                }
                else if (act.m_classify == 3)
                {
                    m_waitNoticeList.Add(act);
                }
            }
        }
    }

    /// <summary>
    /// True when the local clock lies between the activity's start and end times, both ends
    /// inclusive.
    /// </summary>
    public bool CanOpenAct(UDAct act)
    {
        DateTime beginTime = Convert.ToDateTime(act.m_beginTime);
        DateTime endTime = Convert.ToDateTime(act.m_endTime);
        return DateTime.Compare(beginTime, DateTime.Now) <= 0 && DateTime.Compare(DateTime.Now, endTime) <= 0;
    }

    /// <summary>
    /// Returns true while the local clock is at or before the end time, and false once it has
    /// passed.
    /// </summary>
    public bool IsActPast(UDAct act)
    {
        DateTime endTime = Convert.ToDateTime(act.m_endTime);
        return DateTime.Compare(DateTime.Now, endTime) <= 0;
    }

    /// <summary>
    /// Must run after RequestAct has filled m_waitActList. The ratios reset to 1 and then only
    /// rise. With open activities of drop rate 1.5 and 2, the global drop ratio ends at 2, and
    /// rates below 1 never lower it.
    /// </summary>
    public void OpenAct()
    {
        GlobalData.m_expRatio = 1f;
        GlobalData.m_dropRatio = 1f;
        var count = m_waitActList.Count;
        //检查过期活动,如果网络给的活动时间已经开始，进行检测将存储时间的活动结束时间和现在对比，如果现在大于结束时间，将活动ID更新为新ID
        for (int i = 0; i < count; i++)
        {
            // CheckPastAct compares against m_openActList as it stood before this call, such as
            // after ReadLocal. That is why this loop must come before the lists are cleared below.
            CheckPastAct(m_waitActList[i]);
        }
        //开启新的活动，写入到当前列表和本地
        m_openActList.Clear();
        m_openNoticeList.Clear();
        for (int i = 0; i < count; i++)
        {
            UDAct act = m_waitActList[i];
            if (CanOpenAct(act))
            {
                act.m_mission = new UDActMission();
                // The count and state arrays are sized from the configured tasks for this mode, so
                // all three line up with the config rows by index.
                act.m_mission.m_tasks = GetConfig(act.m_mode);
                act.m_mission.m_taskCount = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[act.m_mission.m_tasks.Length];
                act.m_mission.m_tasksStates = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[act.m_mission.m_tasks.Length];
                // Chapter index defaults to 1 and chapter time defaults to now when nothing is
                // saved for this activity id.
                int actChapter = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("chapterIndex").GetInt(1);
                act.m_mission.m_chapterIndex = actChapter;
                //奖励系数也获取出来
                GlobalData.m_dropRatio = GlobalData.m_dropRatio > act.m_dropRatio ? GlobalData.m_dropRatio : (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)act.m_dropRatio;
                GlobalData.m_expRatio = GlobalData.m_expRatio > act.m_expRatio ? GlobalData.m_expRatio : (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)act.m_expRatio;
                var chapterTime = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("chapterTime").GetString(DateTime.Now.ToString());
                act.m_mission.m_chapterTime = Convert.ToDateTime(chapterTime);

                for (int j = 0; j < act.m_mission.m_taskCount.Length; j++)
                {
                    // Tasks of read type 1 take a live value from game state through ReadDefault.
                    // Other tasks take the saved count, and SpecialProcess supplies the default
                    // when nothing is saved.
                    if (act.m_mission.m_tasks[j].m_readType == 1)
                    {
                        act.m_mission.m_taskCount[j] = ReadDefault(act.m_mission.m_tasks[j].m_readType, act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_tasks[j].m_cdtCondition);

                    }
                    else
                    {
                        int defaultValue = SpecialProcess((EN_CDTYPE)act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_tasks[j].m_cdtCount);
                        int taskCount = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("taskCount").AppendKey(j).GetInt(defaultValue);
                        act.m_mission.m_taskCount[j] = taskCount;
                        //特殊处理
                        act.m_mission.m_taskCount[j] = WpnAndEquipProccess((EN_CDTYPE)act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_taskCount[j], act.m_mission.m_tasks[j].m_cdtCount);
                    }
                    // Saved state defaults to 0; InitTaskState later turns 0 into 1 where the task
                    // should be open.
                    int taskstate = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("taskStates").AppendKey(j).GetInt(0);
                    act.m_mission.m_tasksStates[j] = taskstate;
                    // Condition types 17 to 20 are weekly tasks. A task that is not open (state
                    // other than 1) reopens in two cases: today is not its weekday and it is not
                    // in state 3, or 7 or more days have passed since its saved finish time.
                    if (act.m_mission.m_tasks[j].m_cdtType == 17 || act.m_mission.m_tasks[j].m_cdtType == 18 || act.m_mission.m_tasks[j].m_cdtType == 19 || act.m_mission.m_tasks[j].m_cdtType == 20)
                    {
                        // CheckToday compares m_cdtCondition with DayOfWeek as a number, where
                        // Sunday is 0. When no finish time is saved, the default is now, which
                        // gives 0 days, so only the weekday rule can reopen the task.
                        if (act.m_mission.m_tasksStates[j] != 1)
                        {
                            var taskFinish = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("taskFinishTime").AppendKey(j).GetString(DateTime.Now.ToString());
                            DateTime finishTime = Convert.ToDateTime(taskFinish);
                            if (CheckToday(act.m_mission.m_tasks[j].m_cdtCondition, DateTime.Now) == 0 && act.m_mission.m_tasksStates[j] != 3)
                            {
                                act.m_mission.m_tasksStates[j] = 1;
                            }
                            if (DateTime.Now.Subtract(finishTime).TotalDays >= 7)
                            {
                                act.m_mission.m_tasksStates[j] = 1;
                            }
                        }
                    }
                }
                // Only activities inside their window join m_openActList. The counts and states
                // loaded here are not saved by this method; StatisticsData and RefreshTaskState
                // write them.
                m_openActList.Add(act);
            }
            else
            {
                //清空
                act.m_mission = new UDActMission();
                // An activity outside its window still gets a mission with zero-filled counts and
                // states sized to its config. It is neither added to an open list nor saved.
                act.m_mission.m_tasks = GetConfig(act.m_mode);
                act.m_mission.m_taskCount = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[act.m_mission.m_tasks.Length];
                act.m_mission.m_tasksStates = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[act.m_mission.m_tasks.Length];
            }
        }
        // m_openNoticeList was cleared above, and OpenNotice only appends to it.
        OpenNotice();
    }
    /// <summary>
    /// Unlike the other checks, this one uses the netTime passed in rather than the local clock.
    /// Both lists are cleared first. A Status 1 entry inside its window goes to m_openRebateList,
    /// and one whose deadline is before netTime goes to m_waitRebateList. One that has not started
    /// yet, or any entry with another status, is dropped.
    /// </summary>
    public void OpenRebate(JSONNode node, DateTime netTime)
    {
        m_openRebateList.Clear();
        m_waitRebateList.Clear();
        for (int i = 0; i < node.Count; i++)
        {
            UDAct act = new UDAct();
            act.m_id = node[i]["active_ID"].AsInt;
            act.m_status = node[i]["Status"].AsInt;
            act.m_classify = node[i]["Classify"].AsInt;
            act.m_priority = node[i]["Priority"].AsInt;
            act.m_name = node[i]["Name"];
            act.m_mark = node[i]["Mark"].AsInt;
            act.m_mode = node[i]["Mode"].AsInt;
            act.m_title = node[i]["Title"];
            act.m_description = node[i]["Description"];
            act.m_description = act.m_description.Replace("&", "\n");
            act.m_pic = node[i]["PictureID"];
            act.m_beginTime = node[i]["StartTime"];
            act.m_endTime = node[i]["Deadline"];
            act.m_tips = node[i]["Tips"];
            act.m_dropRatio = node[i]["DropRate"].AsFloat;
            act.m_expRatio = node[i]["ExpRate"].AsFloat;
            // The reward count comes from row i of the active table, not from the JSON node, and
            // no reward groups are parsed for rebates.
            act.m_rewardNum = active.Instance().getInt(i, "reward_nub");
            //相关数据处理
            act.m_mission = new UDActMission();
            act.m_mission.m_tasks = UDActMgr.Instance.GetConfig(act.m_mode);
            act.m_mission.m_taskCount = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[act.m_mission.m_tasks.Length];
            act.m_mission.m_tasksStates = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[act.m_mission.m_tasks.Length];
            act.m_rebates.Clear();
            // Rebate holds one float per step and pay-view one int per step; both are copied in
            // order into m_rebates and m_payPoints.
            for (int j = 0; j < node[i]["Rebate"].Count; j++)
            {
                float rebate = node[i]["Rebate"][j].AsFloat;
                act.m_rebates.Add(rebate);
            }
            act.m_payPoints.Clear();
            for (int j = 0; j < node[i]["pay-view"].Count; j++)
            {
                int payPoint = node[i]["pay-view"][j].AsInt;
                act.m_payPoints.Add(payPoint);
            }
            DateTime beginTime = Convert.ToDateTime(act.m_beginTime);
            DateTime endTime = Convert.ToDateTime(act.m_endTime);
            if (act.m_status == 1)
            {
                if (DateTime.Compare(beginTime, netTime) <= 0 && DateTime.Compare(netTime, endTime) <= 0)
                {
                    m_openRebateList.Add(act);
                }
                else if (DateTime.Compare(netTime, endTime) > 0)
                {
                    m_waitRebateList.Add(act);
                }
            }
        }
    }
    /// <summary>
    /// Keeps waiting notices whose window contains the local time and sorts them by ascending
    /// priority, so priority 1 comes before priority 3. List.Sort is not stable, so notices with
    /// equal priority may swap order.
    /// </summary>
    void OpenNotice()
    {
        var count = m_waitNoticeList.Count;
        for (int i = 0; i < count; i++)
        {
            UDAct act = m_waitNoticeList[i];
            if (CanOpenAct(act))
            {
                m_openNoticeList.Add(act);
            }
        }
        m_openNoticeList.Sort((left, right) =>
        {
            return left.m_priority.CompareTo(right.m_priority);
        });
    }
    /// <summary>
    /// Acts only for UpgradeWeaponPart and UpgradeEquip. When the player's total upgrade count is
    /// below requestCount, the result is requestCount; otherwise defvalue is kept. With
    /// requestCount 5, a total of 3 gives 5 and a total of 7 keeps defvalue. Any other type returns
    /// defvalue unchanged.
    /// </summary>
    public static int WpnAndEquipProccess(EN_CDTYPE cdType, int defvalue, int requestCount)
    {
        if (cdType == EN_CDTYPE.UpgradeWeaponPart || cdType == EN_CDTYPE.UpgradeEquip)
        {
            int value = SpecialProcess(cdType, requestCount);
            if (value != 0)
            {
                return value;
            }
            else
            {
                return defvalue;
            }
        }
        return defvalue;
    }

    /// <summary>
    /// Returns requestCount when the player's total weapon-part or equipment upgrade count is below
    /// it. Every other case returns 0, including all other condition types.
    /// </summary>
    public static int SpecialProcess(EN_CDTYPE cdType, int requestCount)
    {
        if (cdType == EN_CDTYPE.UpgradeWeaponPart)
        {
            if (WeaponDataManager.instance.GetAllWeaponUpCount() < requestCount)
            {
                return requestCount;
            }
        }
        else if (cdType == EN_CDTYPE.UpgradeEquip)
        {
            if (EquipDataManager.Instance.GetAllEquipUpCount() < requestCount)
            {
                return requestCount;
            }
        }
        return 0;
    }

    /// <summary>
    /// Maps a condition type to a live value from game state. Type 8 gives the player level. Types
    /// 5, 11, 12, 21 and 22 give 1 or 0 for an unlocked level, an owned gun or an owned good. Types
    /// 17 to 20 give 1 only when today's weekday equals cdtCondition. Unlisted types give 0.
    /// </summary>
    public static int ReadDefault(int readType, int cdtType, int cdtCondition)
    {
        switch (cdtType)
        {
            case 5:
                // The unlock flag of level 25 in mode group index 1 decides the result.
                return SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(25) ? 1 : 0;
            case 8:
                return (int)PlayerDataManager.GetInstance().GetPlayerLevel();
            case 11:
                //看是否存在柯尔特布伦塔
                return WeaponDataManager.instance.IsNoHaveGunById(1304) ? 0 : 1;
            case 12:
                //看是否存在xm1014
                return WeaponDataManager.instance.IsNoHaveGunById(1205) ? 0 : 1;
            case 17:
                return CheckToday(cdtCondition, DateTime.Now);
            case 18:
                return CheckToday(cdtCondition, DateTime.Now);
            case 19:
                return CheckToday(cdtCondition, DateTime.Now);
            case 20:
                return CheckToday(cdtCondition, DateTime.Now);
            case 21:
                // Here cdtCondition names the level to check, in the same mode group as type 5.
                return SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(cdtCondition) ? 1 : 0;
            case 22:
                // cdtCondition serves both as the good id for the saved count and, after a cast,
                // as the purchase kind; either one is enough to return 1.
                SGood sg = SaveManager.Instance.LoadSGoodById(cdtCondition);
                if (sg.m_count > 0 || BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)cdtCondition))
                    return 1;
                return 0;
            default:
                return 0;
        }
    }
    //return 0:not today.  1:is today
    public static int CheckToday(int week, DateTime date)
    {
        // DayOfWeek converts to 0 for Sunday through 6 for Saturday, so a week of 5 matches a
        // Friday.
        int checkinDay = Convert.ToInt32(date.DayOfWeek);
        if (checkinDay == week)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Uses fixed weekdays instead of the configured condition: type 17 is Friday, 18 Saturday, 19
    /// Sunday and 20 Monday. Any other type gives false.
    /// </summary>
    public static bool CheckNetTimeByTask(int cdtType, DateTime date)
    {
        switch (cdtType)
        {
            case 17:
                return CheckToday(5, date) == 1 ? true : false;
            case 18:
                return CheckToday(6, date) == 1 ? true : false;
            case 19:
                return CheckToday(0, date) == 1 ? true : false;
            case 20:
                return CheckToday(1, date) == 1 ? true : false;
            default:
                return false;
        }
    }
    /// <summary>
    /// Rebuilds m_openActList from DefaultSave. ActivityCount holds the number of entries, and
    /// ActivityCount/i and ActivityCountMode/i hold each entry's id and mode; the other values are
    /// keyed by the id. Each saved task count defaults to ReadDefault, and here a saved count wins
    /// even for read type 1. Only activities whose window contains the local time are kept and feed
    /// the ratios, and SaveDate then rewrites the index with just those.
    /// </summary>
    public void ReadLocal()
    {
        m_openActList.Clear();
        int count = DefaultSave.Inst.AppendKey("ActivityCount").GetInt(0);
        GlobalData.m_expRatio = 1;
        GlobalData.m_dropRatio = 1;
        // Missing begin and end times default to this string. DateTime.ToString drops fractions of
        // a second, so a missing end time usually lies just before DateTime.Now and keeps the
        // activity out.
        string now = DateTime.Now.ToString();
        for (int i = 0; i < count; i++)
        {
            UDAct act = new UDAct();
            act.m_id = DefaultSave.Inst.AppendKey("ActivityCount").AppendKey(i).GetInt(0);
            act.m_mode = DefaultSave.Inst.AppendKey("ActivityCountMode").AppendKey(i).GetInt(0);
            act.m_beginTime = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("activityBeginTime").GetString(now);
            act.m_endTime = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("activityEndTime").GetString(now);
            act.m_dropRatio = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("dropRatio").GetFloat(1);
            act.m_expRatio = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("expRatio").GetFloat(1);
            act.m_mission = new UDActMission();
            act.m_mission.m_tasks = GetConfig(act.m_mode);
            act.m_mission.m_taskCount = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[act.m_mission.m_tasks.Length];
            act.m_mission.m_tasksStates = new CodeStage.AntiCheat.ObscuredTypes.ObscuredInt[act.m_mission.m_tasks.Length];
            var actChapter = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("chapterIndex").GetInt(1);
            act.m_mission.m_chapterIndex = actChapter;
            var chapterTime = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("chapterTime").GetString(now);
            act.m_mission.m_chapterTime = Convert.ToDateTime(chapterTime);
            for (int j = 0; j < act.m_mission.m_taskCount.Length; j++)
            {
                var taskCount = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("taskCount").AppendKey(j).GetInt(ReadDefault(act.m_mission.m_tasks[j].m_readType, act.m_mission.m_tasks[j].m_cdtType, act.m_mission.m_tasks[j].m_cdtCondition));
                act.m_mission.m_taskCount[j] = taskCount;
                var taskstate = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("taskStates").AppendKey(j).GetInt(0);
                act.m_mission.m_tasksStates[j] = taskstate;
            }
            if (CanOpenAct(act))
            {
                GlobalData.m_dropRatio = GlobalData.m_dropRatio > act.m_dropRatio ? GlobalData.m_dropRatio : (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)act.m_dropRatio;
                GlobalData.m_expRatio = GlobalData.m_expRatio > act.m_expRatio ? GlobalData.m_expRatio : (CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat)act.m_expRatio;
                m_openActList.Add(act);
            }
        }
        SaveDate();
    }
    /// <summary>
    /// Writes the count of open activities, then each one's index entries and, under its id, its
    /// chapter, times and ratios. Task counts and states are saved elsewhere, by StatisticsData and
    /// RefreshTaskState. If the list has shrunk, index entries past the new count stay stored but
    /// are never read, because ReadLocal stops at the count.
    /// </summary>
    public void SaveDate()
    {
        DefaultSave.Inst.AppendKey("ActivityCount").SaveInt(m_openActList.Count);
        for (int i = 0; i < m_openActList.Count; i++)
        {
            DefaultSave.Inst.AppendKey("ActivityCount").AppendKey(i).SaveInt(m_openActList[i].m_id);
            DefaultSave.Inst.AppendKey("ActivityCountMode").AppendKey(i).SaveInt(m_openActList[i].m_mode);
            DefaultSave.Inst.AppendKey(m_openActList[i].m_id).AppendKey("chapterIndex").SaveInt(m_openActList[i].m_mission.m_chapterIndex);
            DefaultSave.Inst.AppendKey(m_openActList[i].m_id).AppendKey("chapterTime").SaveString(Convert.ToString(m_openActList[i].m_mission.m_chapterTime));
            DefaultSave.Inst.AppendKey(m_openActList[i].m_id).AppendKey("activityBeginTime").SaveString(m_openActList[i].m_beginTime);
            DefaultSave.Inst.AppendKey(m_openActList[i].m_id).AppendKey("activityEndTime").SaveString(m_openActList[i].m_endTime);
            DefaultSave.Inst.AppendKey(m_openActList[i].m_id).AppendKey("dropRatio").SaveFloat(m_openActList[i].m_dropRatio);
            DefaultSave.Inst.AppendKey(m_openActList[i].m_id).AppendKey("expRatio").SaveFloat(m_openActList[i].m_expRatio);
        }
    }
    /// <summary>
    /// For each open entry with the same id, a new start time later than the saved end time marks a
    /// new run of that activity, so its saved data is removed. The position i in m_openActList is
    /// used as the saved index, which matches the layout SaveDate writes.
    /// </summary>
    public void CheckPastAct(UDAct act)
    {
        //判断本地是否存在这个活动，如果这个活动是同一个活动，进行日期检查。如果过去了，那么清空本地存储
        for (int i = 0; i < m_openActList.Count; i++)
        {
            if (IsLocalSave(act, m_openActList[i]))
            {
                DateTime netTime = Convert.ToDateTime(act.m_beginTime);
                DateTime localTime = Convert.ToDateTime(m_openActList[i].m_endTime);
                if (DateTime.Compare(netTime, localTime) > 0)
                {
                    //执行清除
                    ClearLocal(m_openActList[i], i);
                }
            }
        }
    }
    public bool IsLocalSave(UDAct netAct, UDAct localAct)
    {
        return netAct.m_id == localAct.m_id;
    }
    /// <summary>
    /// Deletes the index entries at position index and the values stored under the activity id.
    /// act.m_mission must already be set, because its task count decides how many taskCount and
    /// taskStates keys are deleted. The ActivityCount total itself is not changed.
    /// </summary>
    public void ClearLocal(UDAct act, int index)
    {
        DefaultSave.Inst.AppendKey("ActivityCount").AppendKey(index).Delete();
        DefaultSave.Inst.AppendKey("ActivityCountMode").AppendKey(index).Delete();
        DefaultSave.Inst.AppendKey(act.m_id).AppendKey("activityBeginTime").Delete();
        DefaultSave.Inst.AppendKey(act.m_id).AppendKey("activityEndTime").Delete();
        DefaultSave.Inst.AppendKey(act.m_id).AppendKey("dropRatio").Delete();
        DefaultSave.Inst.AppendKey(act.m_id).AppendKey("expRatio").Delete();
        DefaultSave.Inst.AppendKey(act.m_id).AppendKey("chapterIndex").Delete();
        DefaultSave.Inst.AppendKey(act.m_id).AppendKey("chapterTime").Delete();
        for (int i = 0; i < act.m_mission.m_taskCount.Length; i++)
        {
            DefaultSave.Inst.AppendKey(act.m_id).AppendKey("taskCount").AppendKey(i).Delete();
            DefaultSave.Inst.AppendKey(act.m_id).AppendKey("taskStates").AppendKey(i).Delete();
        }
    }
    /// <summary>
    /// Scans the active_mission table for rows whose active_mode equals actType, keeping table
    /// order, then fills one ST_ACTTASK per match by looking up its fields by id. No match gives an
    /// empty array, and every loop over the tasks then does nothing.
    /// </summary>
    public ST_ACTTASK[] GetConfig(int actType)
    {
        List<int> ids = new List<int>();
        for (int i = 0; i < active_mission.Instance().num(); i++)
        {
            if (active_mission.Instance().getInt(i, "active_mode") == actType)
            {
                ids.Add(active_mission.Instance().getInt(i, "id"));
            }
        }
        ST_ACTTASK[] tasks = new ST_ACTTASK[ids.Count];
        for (int i = 0; i < tasks.Length; i++)
        {
            tasks[i].m_chapter = active_mission.Instance().getIntById(ids[i].ToString(), "active_days");
            tasks[i].m_chapterCount = active_mission.Instance().getIntById(ids[i].ToString(), "active_mission_type");
            tasks[i].m_Desciption = active_mission.Instance().getById(ids[i].ToString(), "active_mission_describe");
            tasks[i].m_readType = active_mission.Instance().getIntById(ids[i].ToString(), "mission_complete_type");
            tasks[i].m_cdtType = active_mission.Instance().getIntById(ids[i].ToString(), "active_mission_complete");
            tasks[i].m_cdtCount = active_mission.Instance().getIntById(ids[i].ToString(), "active_mission_complete_number");
            tasks[i].m_Name = active_mission.Instance().getById(ids[i].ToString(), "beizhu");
            tasks[i].m_cdtCondition = active_mission.Instance().getIntById(ids[i].ToString(), "mission_complete_condition");
        }
        return tasks;
    }
    /// <summary>
    /// Opens tasks for every activity in m_openActList. Only states 0 and 1 become 1, so states 2
    /// and 3 are never changed here.
    /// </summary>
    public void InitTaskState()
    {
        for (int i = 0; i < m_openActList.Count; i++)
        {
            InitTaskStateByTye(m_openActList[i]);
        }
    }
    /// <summary>
    /// Mode 1 opens tasks one chapter at a time. In chapter 1, its tasks open at once. In a later
    /// chapter, they open only when today's date is after the date in m_chapterTime, so a chapter
    /// reached on day D opens on day D+1. Every other mode opens all tasks.
    /// </summary>
    public void InitTaskStateByTye(UDAct act)
    {
        switch (act.m_mode)
        {
            case 1:
                for (int j = 0; j < act.m_mission.m_tasks.Length; j++)
                {
                    if (act.m_mission.m_chapterIndex - 1 != 0)
                    {
                        if (DateTime.Now.Date > act.m_mission.m_chapterTime.Date && act.m_mission.m_chapterIndex == act.m_mission.m_tasks[j].m_chapter)
                        {
                            if (act.m_mission.m_tasksStates[j] == 0 || act.m_mission.m_tasksStates[j] == 1)
                                act.m_mission.m_tasksStates[j] = 1;
                        }
                    }
                    else
                    {
                        if (act.m_mission.m_chapterIndex == act.m_mission.m_tasks[j].m_chapter)
                        {
                            if (act.m_mission.m_tasksStates[j] == 0 || act.m_mission.m_tasksStates[j] == 1)
                                act.m_mission.m_tasksStates[j] = 1;
                        }
                    }
                }
                break;
            default:
                for (int j = 0; j < act.m_mission.m_tasks.Length; j++)
                {
                    if (act.m_mission.m_tasksStates[j] == 0 || act.m_mission.m_tasksStates[j] == 1)
                        act.m_mission.m_tasksStates[j] = 1;
                }
                break;
        }
    }
    /// <summary>
    /// Refreshes each open activity with its own mode, using its id as the save key.
    /// </summary>
    public void RefreshTaskState()
    {
        for (int i = 0; i < m_openActList.Count; i++)
        {
            RefreshTaskState(m_openActList[i].m_mission, m_openActList[i].m_mode, m_openActList[i].m_id);
        }
    }
    /// <summary>
    /// 参数2和3 一定是取配置后刷新的数据
    /// </summary>
    /// <param name="mission"></param>
    /// <param name="mode"></param>
    /// <param name="saveID"></param>
    public void RefreshTaskState(UDActMission mission, int mode, int saveID)
    {
        // In mode 1, a current-chapter task in state 1 whose count has reached m_cdtCount becomes
        // 2. States of the current and earlier chapters are saved; later chapters are not. Two or
        // more current-chapter tasks in state 2 advance the chapter, and the chapter time is
        // stamped and saved. For example, with three tasks in chapter 2 and two finished, the
        // chapter becomes 3.
        switch (mode)
        {
            case 1:
                int finishCount = 0;
                for (int i = 0; i < mission.m_tasks.Length; i++)
                {
                    if (mission.m_chapterIndex == mission.m_tasks[i].m_chapter)
                    {
                        if (mission.m_tasksStates[i] == 1 && mission.m_taskCount[i] >= mission.m_tasks[i].m_cdtCount)
                        {
                            mission.m_tasksStates[i] = 2;
                        }
                        if (mission.m_tasksStates[i] == 2)
                        {
                            finishCount++;
                        }
                        DefaultSave.Inst.AppendKey(saveID).AppendKey("taskStates").AppendKey(i).SaveInt(mission.m_tasksStates[i]);
                    }
                    else if (mission.m_chapterIndex > mission.m_tasks[i].m_chapter)
                    {
                        DefaultSave.Inst.AppendKey(saveID).AppendKey("taskStates").AppendKey(i).SaveInt(mission.m_tasksStates[i]);
                    }
                }
                if (finishCount >= 2)
                {
                    mission.m_chapterIndex++;
                    mission.m_chapterTime = DateTime.Now;
                    DefaultSave.Inst.AppendKey(saveID).AppendKey("chapterIndex").SaveInt(mission.m_chapterIndex);
                    DefaultSave.Inst.AppendKey(saveID).AppendKey("chapterTime").SaveString(mission.m_chapterTime.ToString());
                }
                break;
            // In other modes, any open task that has reached its count becomes 2, and its finish
            // time is saved for the weekly reopen check in OpenAct. Every task's state is saved.
            default:
                for (int i = 0; i < mission.m_tasks.Length; i++)
                {
                    if (mission.m_tasksStates[i] == 1 && mission.m_taskCount[i] >= mission.m_tasks[i].m_cdtCount)
                    {
                        mission.m_tasksStates[i] = 2;
                        //保存可领时间
                        DefaultSave.Inst.AppendKey(saveID).AppendKey("taskFinishTime").AppendKey(i).SaveString(DateTime.Now.ToString());
                    }
                    DefaultSave.Inst.AppendKey(saveID).AppendKey("taskStates").AppendKey(i).SaveInt(mission.m_tasksStates[i]);
                }
                break;
        }
    }
    public void StatisticsData(EN_CDTYPE cdType, int data)
    {
        StatisticsData((int)cdType, data);
    }
    /// <summary>
    /// Feeds the value to every open activity. Each inner call ends with a full RefreshTaskState,
    /// so N open activities cause N refreshes.
    /// </summary>
    public void StatisticsData(int cdType, int addData)
    {
        for (int i = 0; i < m_openActList.Count; i++)
        {
            StatisticsData(m_openActList[i].m_mission, cdType, addData, m_openActList[i].m_id);
        }
    }
    /// <summary>
    /// Only tasks in state 1 with a matching condition type change: read type 2 adds the value, and
    /// read type 1 replaces the count. For example, a count of 3 with addData 2 becomes 5 for type
    /// 2, while addData 7 sets 7 for type 1. The count of every state-1 task is saved, even when it
    /// did not change.
    /// </summary>
    public void StatisticsData(UDActMission mission, int cdType, int addData, int saveID)
    {
        for (int j = 0; j < mission.m_tasks.Length; j++)
        {
            if (mission.m_tasksStates[j] != 1)
            {
                continue;
            }
            if (mission.m_tasks[j].m_readType == 2 && mission.m_tasks[j].m_cdtType == cdType)// map
            {
                mission.m_taskCount[j] += addData;
            }
            else if (mission.m_tasks[j].m_readType == 1 && mission.m_tasks[j].m_cdtType == cdType)
            {
                mission.m_taskCount[j] = addData;
            }
            DefaultSave.Inst.AppendKey(saveID).AppendKey("taskCount").AppendKey(j).SaveInt(mission.m_taskCount[j]);
        }
        // States are re-evaluated right after counting, so a task that reaches its target becomes
        // 2 at once.
        RefreshTaskState();
    }

    /// <summary>
    /// Tells whether an activity has something in state 2. Outside its window, the answer is false.
    /// In mode 1, it checks the chapter before m_chapterIndex and needs at least two of its tasks
    /// in state 2. Mode 5 is always false, and other modes need any task in state 2. The mode
    /// argument, not act.m_mode, picks the branch.
    /// </summary>
    public static bool CheckActTask(int mode, UDAct act)
    {
        if (!UDActMgr.Instance.CanOpenAct(act))
        {
            return false;
        }
        UDActMission mission = act.m_mission;
        switch (mode)
        {
            case 1:
                int finishCount = 0;
                for (int i = 0; i < mission.m_tasks.Length; i++)
                {
                    if (mission.m_chapterIndex - 1 == mission.m_tasks[i].m_chapter)
                    {
                        if (mission.m_tasksStates[i] == 2)
                        {
                            finishCount++;
                        }
                    }
                }
                if (finishCount >= 2)
                {
                    return true;
                }
                break;
            case 5://军团拿不到红点
                return false;
            default:
                for (int i = 0; i < mission.m_tasks.Length; i++)
                {
                    if (mission.m_tasksStates[i] == 2)
                    {
                        return true;
                    }
                }
                break;
        }
        return false;
    }
    /// <summary>
    /// Returns the first open activity with that mode in list order, or null when none is open.
    /// </summary>
    public static UDAct GetActByMode(int mode)
    {
        for (int i = 0; i < UDActMgr.Instance.m_openActList.Count; i++)
        {
            if (UDActMgr.Instance.m_openActList[i].m_mode == mode)
            {
                return UDActMgr.Instance.m_openActList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Reloads counts and states the way OpenAct does: live values for read type 1 and saved values
    /// otherwise, but without the weekly reopen check. The mission arrays must already be sized to
    /// the config.
    /// </summary>
    public static void CheckActData(UDAct act)
    {
        for (int i = 0; i < act.m_mission.m_taskCount.Length; i++)
        {
            if (act.m_mission.m_tasks[i].m_readType == 1)
            {
                act.m_mission.m_taskCount[i] = ReadDefault(act.m_mission.m_tasks[i].m_readType, act.m_mission.m_tasks[i].m_cdtType, act.m_mission.m_tasks[i].m_cdtCondition);
            }
            else
            {
                //这个特殊cdType特殊处理，读取保存的间读取配置
                int defaultValue = SpecialProcess((EN_CDTYPE)act.m_mission.m_tasks[i].m_cdtType, act.m_mission.m_tasks[i].m_cdtCount);
                int taskCount = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("taskCount").AppendKey(i).GetInt(defaultValue);
                act.m_mission.m_taskCount[i] = taskCount;
                act.m_mission.m_taskCount[i] = WpnAndEquipProccess((EN_CDTYPE)act.m_mission.m_tasks[i].m_cdtType, act.m_mission.m_taskCount[i], act.m_mission.m_tasks[i].m_cdtCount);
            }
            int taskstate = DefaultSave.Inst.AppendKey(act.m_id).AppendKey("taskStates").AppendKey(i).GetInt(0);
            act.m_mission.m_tasksStates[i] = taskstate;
        }
    }
}
