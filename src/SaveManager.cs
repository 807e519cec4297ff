/*
 * Reads and writes the player's saved progress, purchases, rewards and settings through one shared
 * SaveManager instance. Most members are small read, read-add-write or overwrite pairs around a
 * single key. That key lives in plain PlayerPrefs, in ObscuredPrefs, or under a chained key built
 * by DefaultSave.Inst.AppendKey. Some areas keep in-memory state that must be loaded before use:
 * ModeGroup comes from InitModeData or LoadModeData (the level helpers load it lazily),
 * GoldenTimesDict from InitGoldenTimes or ResetGoldenTimes, and the online-reward arrays from
 * LoadOnlineData. Their setters change the cache and write it straight back, and several loaders
 * merge saved values with rows read from config tables.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using pvp;

public class SaveManager
{
    /// <summary>
    /// Created eagerly when the class is first used; Instance hands out this one object, so the
    /// caches below (ModeGroup, GoldenTimesDict and the online arrays) are shared by every caller.
    /// </summary>
    private static SaveManager m_instance = new SaveManager();

    public static SaveManager Instance {
        get { return m_instance; }
    }

    /// <summary>
    /// Number of rows in the mode table, set by InitModeData; LoadModeData and SaveModeData loop
    /// over row indexes 0 to ModeCount-1 with it.
    /// </summary>
    public ObscuredInt ModeCount;

    /// <summary>
    /// Mode id mapped to per-mode level arrays. It stays null until InitModeData runs, and the
    /// level helpers further down test for null and call LoadModeData on first use.
    /// </summary>
    public Dictionary<int, ModeData> ModeGroup;

    /// <summary>
    /// Holds the total last read by LoadCostMoney; every LoadCostMoney call refreshes it from
    /// prefs.
    /// </summary>
    private ObscuredFloat CostMoney;
    /// <summary>
    /// One entry per online-reward row, moved from 0 to 1 to 2 by CheckState and persisted by
    /// SaveOnlineData under OnlineStates_ plus the index.
    /// </summary>
    public ObscuredInt[] OnlineStates;
    /// <summary>
    /// Accumulated online time compared against m_onlineCondition; it reaches prefs only when
    /// SaveOnlineData runs.
    /// </summary>
    public float OnlineTime;
    /// <summary>
    /// Thresholds read from the online_time_seconds column, index i holding table id i+1.
    /// </summary>
    public float[] m_onlineCondition;

    /// <summary>
    /// Remaining golden-mode counts per mode, filled by InitGoldenTimes or ResetGoldenTimes;
    /// SaveGoldenTimes only updates modes already present here.
    /// </summary>
    public Dictionary<EN_MODETYPE,ObscuredInt> GoldenTimesDict = new Dictionary<EN_MODETYPE, ObscuredInt>(); 
    /// <summary>
    /// 关卡数据（通用完成关卡状态）
    /// 0 未完成
    /// 1 完成未通过
    /// 2 完成已通过
    /// </summary>
    private int[] m_levelStatus;
    private int[] m_levelStar;
    private int[] m_itemNum;
    private int[] m_guide;
    /// <summary>
    /// Number of leading star entries GetAllStarCount sums; the mode 1 star array must hold at
    /// least this many.
    /// </summary>
    public ObscuredInt m_maxLevelCount = 90;

    public ObscuredInt LoadEnterPVPCount()
    {
        // Read through ObscuredPrefs, so the value must also be written through ObscuredPrefs; 0
        // when the key is absent.
        return ObscuredPrefs.GetInt("enter_pvp_count", 0);
    }

    public void SaveEnterPVPCount(ObscuredInt addNum)
    {
        // Read-add-write: with a stored 3 and addNum 2 the key becomes 5. A negative addNum lowers
        // the count.
        ObscuredInt count = ObscuredPrefs.GetInt("enter_pvp_count", 0);
        count += addNum;
        ObscuredPrefs.SetInt("enter_pvp_count", count);
    }

    public void ResetEnterPVPCount()
    {
        ObscuredPrefs.SetInt("enter_pvp_count",0);
    }

    /// <summary>
    /// 是否第一次进入Base
    /// </summary>
    public bool IsFirstEnterBase()
    {
        // Defaults to true, so it reports a first visit until SaveFirstEnterBase has stored false.
        return ObscuredPrefs.GetBool("first_enter_base",true);
    }

    public void SaveFirstEnterBase()
    {
        ObscuredPrefs.SetBool("first_enter_base", false);
    }

    /// <summary>
    /// 获取玩家Base等级
    /// </summary>
    public int GetBaseLevel()
    {
        return ObscuredPrefs.GetInt("player_base_level",0);
    }

    /// <summary>
    /// 设置玩家Base等级
    /// </summary>
    public void SetBaseLevel(int level)
    {
        ObscuredPrefs.SetInt("player_base_level",level);
    }

    /// <summary>
    /// 是否已领取了段位积分id的奖励
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ObscuredInt IsGotScoreReward(int id)
    {
        // The id is chained onto the base key, giving one stored value per reward id; ids never
        // recorded read 0.
        ObscuredInt isOk = DefaultSave.Inst.AppendKey("pvp_score_reward_id").AppendKey(id).GetInt(0);

        return isOk;
    }

    /// <summary>
    /// 记录已领取了段位积分id的奖励
    /// </summary>
    /// <param name="id"></param>
    /// <param name="state"></param>
    public void GetScoreReward(int id, ObscuredInt state)
    {
        // The state is stored as given, so whatever nonzero value the caller passes is what
        // IsGotScoreReward returns later.
        DefaultSave.Inst.AppendKey("pvp_score_reward_id").AppendKey(id).SaveInt(state);
    }

    /// <summary>
    /// 是否已领取了日排行奖励
    /// </summary>
    /// <returns></returns>
    public ObscuredInt IsGotDayRankReward()
    {
        // Returns the timestamp saved by GetDayRankReward rather than a yes/no value; 0 when
        // nothing has been recorded.
        ObscuredInt isOk = DefaultSave.Inst.AppendKey("pvp_day_rank_reward").GetInt(0);

        return isOk;
    }

    /// <summary>
    /// 记录已领取了日排行奖励
    /// </summary>
    /// <param name="reward_timestamp">奖励的时间戳</param>
    public void GetDayRankReward(ObscuredInt reward_timestamp)
    {
        // Overwrites the previous timestamp, so only the most recent claim is kept.
        DefaultSave.Inst.AppendKey("pvp_day_rank_reward").SaveInt(reward_timestamp);
    }

    /// <summary>
    /// 是否已领取了周排行奖励
    /// </summary>
    /// <returns></returns>
    public ObscuredInt IsGotWeekRankReward()
    {
        // Same scheme as the daily reward under its own key: the saved timestamp, or 0.
        ObscuredInt isOk = DefaultSave.Inst.AppendKey("pvp_week_rank_reward").GetInt(0);

        return isOk;
    }

    /// <summary>
    /// 记录已领取了周排行奖励
    /// </summary>
    /// <param name="reward_timestamp">奖励的时间戳</param>
    public void GetWeekRankReward(ObscuredInt reward_timestamp)
    {
        DefaultSave.Inst.AppendKey("pvp_week_rank_reward").SaveInt(reward_timestamp);
    }

    public void DeleteLocalOrder()
    {
        // The pending order id is kept as a string; null or empty means there is nothing to
        // delete, and the per-id count key is left alone.
        string id = DefaultSave.Inst.AppendKey("UnUploadOrder").GetString(null);
        if(string.IsNullOrEmpty(id))
        {
            return;
        }
        // Both the id slot and the buy count stored under that id are removed, so GetUnUploadOrder
        // returns null afterwards.
        DefaultSave.Inst.AppendKey("UnUploadOrder").Delete();
        DefaultSave.Inst.AppendKey("UnUploadOrderBuyNum").AppendKey(id).Delete();
    }

    public void SaveUnUploadOrder(uint id, uint curBuyNum)
    {
        // There is a single pending slot: a second call replaces the stored id, and the count key
        // of the earlier id is not removed.
        DefaultSave.Inst.AppendKey("UnUploadOrder").SaveString(id.ToString());
        DefaultSave.Inst.AppendKey("UnUploadOrderBuyNum").AppendKey((int)id).SaveInt((int)curBuyNum);
    }

    public RMBSynPackgeReq GetUnUploadOrder()
    {
        // An empty slot returns null, so a caller can tell there is no order to resend.
        string id = DefaultSave.Inst.AppendKey("UnUploadOrder").GetString(string.Empty);
        if(string.IsNullOrEmpty(id))
        {
            return null;
        }
        RMBSynPackgeReq req = new RMBSynPackgeReq();
        // int.Parse throws a FormatException if the slot holds text that is not a number; the
        // parsed id doubles as the package kind passed to BuyManager.
        int iKindID = int.Parse(id);
        int iBuyNum = DefaultSave.Inst.AppendKey("UnUploadOrderBuyNum").AppendKey(id).GetInt(0);
        // The kind info looked up here supplies the money type set below.
        BuyManager.KindsInfo info = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)(iKindID));

        req.packge_info = new PackgeInfo();
        req.packge_info.packge_ID = (uint)iKindID;
        req.packge_info.packge_num = 1;     // 目前N个礼包只买一次
        req.packge_info.cur_buy_num = (uint)iBuyNum;
        req.packge_info.money_type = (uint)info.goodUnit; // 钱的类型

        req.statistics_info = new RMBStatisticsInfo();
        req.statistics_info.pay_platform_type = GlobalData.PayPlatform;
        req.statistics_info.etatistics_uid = FunctionSwitch.UID;
        // Both totals are read from prefs at this moment, so the request reflects what
        // SaveCostMoney and SaveHonorCostMoney have accumulated so far; the uint casts drop any
        // fractional part.
        req.statistics_info.total_money = (uint)LoadCostMoney(); // 累计充值金额         
        req.statistics_info.cur_money = (uint)(float)LoadHonorCostMoney();    // 本次充值的金额

        return req;
    }

    public void InitGoldenTimes()
    {
        // Fills the cache only once: while it already holds entries the stored values are not
        // reread, so ResetGoldenTimes is the way to rebuild it.
        if (GoldenTimesDict.Count == 0)
        {
            int count = golden_mode.Instance().num();
            for (int i = 0; i < count; i++)
            {
                // Each table row's no column is both the EN_MODETYPE key and the save-key suffix;
                // a repeated value makes Dictionary.Add throw.
                int mode = golden_mode.Instance().getInt(i, "no");
                // A mode with no saved count starts at 1.
                ObscuredInt time = DefaultSave.Inst.AppendKey("GoldenTimes").AppendKey(mode).GetInt(1);
                GoldenTimesDict.Add((EN_MODETYPE) mode, time);
            }
        }
    }

    public ObscuredInt LoadGoldenTimes(EN_MODETYPE type)
    {
        ObscuredInt time = 0;
        // Modes absent from the cache, for example before InitGoldenTimes has run, come back with
        // the out default instead of a stored value.
        GoldenTimesDict.TryGetValue(type, out time);

        return time;
    }

    public ObscuredInt SaveGoldenTimes(EN_MODETYPE type, int addNum)
    {
        ObscuredInt time = 0;
        // Only cached modes are changed and persisted; for any other mode nothing is written and
        // the out default is returned. Example: cached 1 with addNum -1 stores and returns 0.
        if (GoldenTimesDict.TryGetValue(type, out time))
        {
            time += addNum;
            GoldenTimesDict[type] = time;
            DefaultSave.Inst.AppendKey("GoldenTimes").AppendKey((int) type).SaveInt((int) time);
        }
        return time;
    }

    public void ResetGoldenTimes()
    {
        // Clearing first lets the loop use Add without hitting keys that are already present.
        GoldenTimesDict.Clear();

        int count = golden_mode.Instance().num();
        for (int i = 0; i < count; i++)
        {
            int mode = golden_mode.Instance().getInt(i, "no");
            // For every mode row the saved count, the cached count and the buy count are all set
            // back to 1.
            DefaultSave.Inst.AppendKey("GoldenTimes").AppendKey(mode).SaveInt(1);
            GoldenTimesDict.Add((EN_MODETYPE)mode, 1);
            SaveGoldenTimesBuyCount((EN_MODETYPE)mode, 1);
        }
    }

    public DateTime LoadGoldenTimesEnterTime(EN_MODETYPE type)
    {
        var save = DefaultSave.Inst.AppendKey("GoldenTimesEnterTime").AppendKey((int)type);
        // With nothing saved, the fallback is a fixed date turned into text with the current
        // culture and parsed straight back. Stored strings must also parse with Convert.ToDateTime
        // under that culture, otherwise a FormatException is thrown.
        var enterTime = save.GetString(new DateTime(1970, 1, 1, 0, 0, 1).ToString());
        return Convert.ToDateTime(enterTime);
    }

    public void SaveGoldenTimesEnterTime(EN_MODETYPE type, string enterTime)
    {
        DefaultSave.Inst.AppendKey("GoldenTimesEnterTime").AppendKey((int)type).SaveString(enterTime);
    }

    public int LoadGoldenTimesBuyCount(EN_MODETYPE type)
    {
        // Defaults to 1 when unsaved, the same value ResetGoldenTimes writes.
        return DefaultSave.Inst.AppendKey("GoldenTimesBuyCount").AppendKey((int)type).GetInt(1);
    }

    public void SaveGoldenTimesBuyCount(EN_MODETYPE type, int saveNum)
    {
        DefaultSave.Inst.AppendKey("GoldenTimesBuyCount").AppendKey((int)type).SaveInt(saveNum);
    }

    public ObscuredFloat GetLuckyValue(int type)
    {
        ObscuredFloat value = DefaultSave.Inst.AppendKey("LuckyValue").AppendKey(type).GetFloat(0);
        return value;
    }

    public void SaveLuckyValue(int type, ObscuredFloat count)
    {
        // Read-add-clamp-write with only an upper cap: a stored 95 plus 10 becomes 100, while a
        // negative count lowers the value with no floor.
        ObscuredFloat value = DefaultSave.Inst.AppendKey("LuckyValue").AppendKey(type).GetFloat(0);

        value += count;
        if (value >= 100)
        {
            value = 100;
        }
          
        DefaultSave.Inst.AppendKey("LuckyValue").AppendKey(type).SaveFloat(value);
    }

    public void ResetLuckValue(int type)
    {
        // Resets the lucky value and, for the same type, the GetFinalReward flag together.
        DefaultSave.Inst.AppendKey("LuckyValue").AppendKey(type).SaveFloat(0);
        DefaultSave.Inst.AppendKey("GetFinalReward").AppendKey(type).SaveInt(0);
    }


    public bool GetAssistAim()
    {
        // Only a stored 1 counts as on; 0, the missing-key default and any other value read as
        // off.
        return DefaultSave.Inst.AppendKey("AssistAim").GetInt(0) == 1;
    }

    public void SaveAssistAim(bool state)
    {
        int assistAim = -1;
        // The -1 above is always replaced here, so only 1 or 0 is ever stored.
        assistAim = state ? 1 : 0;
        DefaultSave.Inst.AppendKey("AssistAim").SaveInt(assistAim);
    }

    public int LoadGiftPushTotalCount()
    {
        return DefaultSave.Inst.AppendKey("GiftPushTotalCount").GetInt(0);
    }

    public void SaveGiftPushTotalCount(int addCount)
    {
        // Read-add-write on a plain counter; ResetGiftPushTotalCount sets it back to 0.
        int totalCount = LoadGiftPushTotalCount();
        totalCount += addCount;
        DefaultSave.Inst.AppendKey("GiftPushTotalCount").SaveInt(totalCount);
    }

    public void ResetGiftPushTotalCount()
    {
        DefaultSave.Inst.AppendKey("GiftPushTotalCount").SaveInt(0); 
    }


    /// <summary>
    /// 获取玩家大关累积的首通加成数值
    /// </summary>
    /// <param name="chapter"></param>
    /// <returns></returns>
    public int GetChapterDimandFlag(int chapter)
    {
        // One value per chapter, chained onto the Chapter_ key; 0 until SetChapterDimandFlag
        // stores one.
        var save = DefaultSave.Inst.AppendKey("Chapter_").AppendKey(chapter);
        return save.GetInt(0);
    }

    /// <summary>
    /// 保存玩家大关累积的首通加成的数值
    /// </summary>
    /// <param name="chapter"></param>
    /// <param name="flag"></param>
    public void SetChapterDimandFlag(int chapter, int flag)
    {
        var save = DefaultSave.Inst.AppendKey("Chapter_").AppendKey(chapter);
        save.SaveInt(flag);
    }

    /// <summary>
    /// 读取今日竞技场失败次数
    /// </summary>
    /// <returns>今日竞技场失败次数</returns>
    public int LoadTodayFaileNum()
    {
        // Stored in plain PlayerPrefs, unlike the ObscuredPrefs counters at the top of the class.
        var fail = PlayerPrefs.GetInt("TodayBattleFaile", 0);
        return fail;
    }

    /// <summary>
    /// 保存今日竞技场失败次数
    /// </summary>
    /// <param name="count">失败次数</param>
    public void SaveTodayFaileNum(int count)
    {
        // count is added to the stored total rather than replacing it; ResetTodayFialeNum zeroes
        // it.
        var fail = PlayerPrefs.GetInt("TodayBattleFaile", 0);
        fail += count;
        PlayerPrefs.SetInt("TodayBattleFaile", fail);
    }

    /// <summary>
    /// 重置今日竞技场失败次数
    /// </summary>
    public void ResetTodayFialeNum()
    {
        PlayerPrefs.SetInt("TodayBattleFaile", 0);
    }

    public void InitModeData()
    {
        // Rebuilds the dictionary from the mode table, replacing any earlier ModeGroup together
        // with its loaded states.
        ModeCount = mode.Instance().num();
        ModeGroup = new Dictionary<int, ModeData>();
        for (var i = 0; i < ModeCount; i++)
        {
            var tmpData = new ModeData();
            var id = mode.Instance().getInt(i, "ID");
            tmpData.ID = id;
            tmpData.ModeName = mode.Instance().getById(id.ToString(), "ModeName");
            tmpData.LevelCount = mode.Instance().getIntById(id.ToString(), "LevelCount");
            tmpData.LockState = mode.Instance().getIntById(id.ToString(), "LockState");
            // Modes whose LevelCount is zero or negative get no arrays, so their LevelStates and
            // LevelStars stay unset and the loops below check LevelCount before touching them.
            if(tmpData.LevelCount > 0)
            {
                tmpData.LevelStates = new int[tmpData.LevelCount];
                tmpData.LevelStars = new int[tmpData.LevelCount];
            }


            // Add throws if the table repeats an ID.
            ModeGroup.Add(id,tmpData);
        }
    }

    public void LoadModeData()
    {
        // Rebuilding first means each call reloads everything from prefs and drops unsaved changes
        // held in ModeGroup.
        InitModeData();
        for (var i = 0; i < ModeCount; i++)
        {
            var id = mode.Instance().getInt(i, "ID");
            // Modes with no levels are skipped, and the modes listed after them still load.
            if (ModeGroup[id].LevelCount <= 0)
            {
                continue;
            }

            // Keys use the table row index i, not the mode ID, so a reordered table would point
            // modes at another row's saved data; SaveModeData builds the same keys.
            var numInternI = ConstStringTable.GetNumIntern(i);
            for (var  j = 0; j < ModeGroup[id].LevelCount; j++)
            {
                var numInternJ = ConstStringTable.GetNumIntern((j));
                // Example: row 0, level index 2 reads the key Mode + GetNumIntern(0) + LevelStates
                // + GetNumIntern(2); a missing key yields 0.
                ModeGroup[id].LevelStates[j] = PlayerPrefs.GetInt("Mode" + numInternI + "LevelStates" + numInternJ, 0);
                ModeGroup[id].LevelStars[j] = PlayerPrefs.GetInt("Mode" + numInternI + "LevelStars" + numInternJ, 0);
                // The first level is promoted from 0 to 1 in memory, so after a load it never
                // reads as untouched; the change is stored on the next SaveModeData.
                if (j == 0&&ModeGroup[id].LevelStates[j] == 0)
                {
                    ModeGroup[id].LevelStates[j] = 1;
                }
            }
        }
    }

    public void SaveModeData()
    {
        // Writes every level of every mode, not just the changed one, so each SetModeLevel or
        // SetModeStar call rewrites the whole table.
        for (var i = 0; i < ModeCount; i++)
        {
            var id = mode.Instance().getInt(i, "ID");
            if (ModeGroup[id].LevelCount > 0)
            {
                var numInternI = ConstStringTable.GetNumIntern(i);
                for (var j = 0; j < ModeGroup[id].LevelCount; j++)
                {
                    var numInternJ = ConstStringTable.GetNumIntern((j));
                    PlayerPrefs.SetInt("Mode" + numInternI + "LevelStates" + numInternJ, ModeGroup[id].LevelStates[j]);
                    PlayerPrefs.SetInt("Mode" + numInternI + "LevelStars" + numInternJ, ModeGroup[id].LevelStars[j]);
                }
            }
        }
    }

    public void SetModeLevel(EN_MODETYPE modeType, ObscuredInt level, ObscuredInt state)
    {
        // level is 1-based: level 1 writes index 0. ModeGroup must already be loaded and the level
        // must lie within the mode's LevelCount, otherwise indexing throws.
        ModeGroup[(int)modeType].LevelStates[level - 1] = state;
        SaveModeData();
    }

    public void SetModeStar(EN_MODETYPE modeType, ObscuredInt level, ObscuredInt count)
    {
        // Same 1-based indexing as SetModeLevel, and the same full SaveModeData afterwards.
        ModeGroup[(int)modeType].LevelStars[level - 1] = count;
        SaveModeData();
    }

    /// <summary>
    /// 存储兼容处理，把boss13的30关替换到难度等级30
    /// </summary>
    public void ModeDataCompatible()
    {        
        // Works on mode 1 only and needs ModeGroup loaded.
        var modeId = 1;
        for (var j = 0; j < ModeGroup[modeId].LevelCount; j++)
        {
            // The condition holds for j from 20 to 39, pairing each slot j with slot j+20 (40 to
            // 59); the mode needs at least 60 levels for these indexes.
            if (j + 20 >= 40 && j + 20 <= 59)
            {
                // If slot j is empty and j+20 is set, the data moves down and the upper slot is
                // cleared. Example: states[25]=0 and states[45]=2 become states[25]=2 and
                // states[45]=0, and the stars follow.
                if (ModeGroup[modeId].LevelStates[j] == 0 && ModeGroup[modeId].LevelStates[j + 20] != 0)
                {
                    ModeGroup[modeId].LevelStates[j] = ModeGroup[modeId].LevelStates[j + 20];
                    ModeGroup[modeId].LevelStars[j] = ModeGroup[modeId].LevelStars[j + 20];

                    ModeGroup[modeId].LevelStates[j + 20] = 0;
                    ModeGroup[modeId].LevelStars[j + 20] = 0;
                }
                else if (ModeGroup[modeId].LevelStates[j] != 0 && ModeGroup[modeId].LevelStates[j + 20] != 0)
                {
                    // Both slots set: state and star are swapped, so a second run swaps such pairs
                    // back. If slot j+20 is empty nothing changes.
                    var tmpState = ModeGroup[modeId].LevelStates[j];
                    var tmpStar = ModeGroup[modeId].LevelStars[j];
                    ModeGroup[modeId].LevelStates[j] = ModeGroup[modeId].LevelStates[j + 20];
                    ModeGroup[modeId].LevelStars[j] = ModeGroup[modeId].LevelStars[j + 20];

                    ModeGroup[modeId].LevelStates[j + 20] = tmpState;
                    ModeGroup[modeId].LevelStars[j + 20] = tmpStar;
                }
            }
        }

        // Persists the rearranged arrays.
        SaveModeData();
    }



    //段位数值
    public RankData LoadRankData()
    {
        RankData rank = new RankData();
        // The record is one comma-separated string produced by RankData.ToString; a missing or
        // empty value returns a default RankData.
        var returnValue = PlayerPrefs.GetString("mySelfRankData");
        if (!string.IsNullOrEmpty(returnValue))
        {
            rank.StringToData(returnValue.Split(','));
        }
        return rank;
    }

    //存储段位,不管是本地存储还是网络存储都存本地
    public void SaveRankData(RankData data)
    {
        PlayerPrefs.SetString("mySelfRankData", data.ToString());
    }

    //好友数值
    public List<RankData> LoadArrayRank()
    {
        // Each array element is one RankData in the same comma-separated form as LoadRankData; an
        // empty array returns an empty list.
        var retValue = SaveUtilty.GetStringArray("EnemyNetRankData");
        var RankData = new List<RankData>();
        if (retValue.Length > 0)
        {
            for (var i = 0; i < retValue.Length; i++)
            {
                RankData.Add(new RankData());
                RankData[i].StringToData(retValue[i].Split(','));
            }
            return RankData;
        }
        return RankData;
    }

    public void SaveArrayRank(List<RankData> datas)
    {
        string[] values = new string[datas.Count];
        for (var i = 0; i < datas.Count; i++)
        {
            // Order is kept, so LoadArrayRank returns the entries in the order they were saved.
            values[i] = datas[i].ToString();
        }

        SaveUtilty.SetStringArray("EnemyNetRankData", values);
    }

    public List<ST_NETRANKAWARD> LoadNetAwards()
    {
        var retValue = SaveUtilty.GetStringArray("NetRankAwards");
        var netAwards = new List<ST_NETRANKAWARD>();
        if (retValue.Length > 0)
        {
            for (var i = 0; i < retValue.Length; i++)
            {
                ST_NETRANKAWARD stNet = new ST_NETRANKAWARD();
                stNet.awards = new List<GameDefine.ObjectInfo>();
                // Each element holds awards as type,id,num groups, each followed by a colon. The
                // trailing colon leaves an empty last piece that ends the loop, so 1,5,10:2,7,1:
                // yields two awards.
                string[] awardStr = retValue[i].Split(':');
                for (var j = 0; j < awardStr.Length; j++)
                {
                    if (string.IsNullOrEmpty(awardStr[j]))
                    {
                        break;
                    }
                    var awardValue = awardStr[j].Split(',');
                    GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
                    // int.Parse throws on malformed text, and a group with fewer than three comma
                    // parts throws IndexOutOfRangeException.
                    info.objectType = (GameDefine.EN_ObjectType)(int.Parse(awardValue[0]));
                    info.objectId = int.Parse(awardValue[1]);
                    info.objectNum = int.Parse(awardValue[2]);
                    stNet.awards.Add(info);
                }
                netAwards.Add(stNet);
            }

            return netAwards;
        }
        return netAwards;
    }

    public void SaveNetAwards(List<ST_NETRANKAWARD> datas)
    {
        string[] values = new string[datas.Count];
        for (var i = 0; i < datas.Count; i++)
        {
            var awards = datas[i].awards;
            string str = string.Empty;
            for (var j = 0; j < awards.Count; j++)
            {
                // Builds the format LoadNetAwards expects; concatenating onto the unset array
                // element treats it as empty, so the first group starts the string.
                str = string.Format("{0},{1},{2}",(int)datas[i].awards[j].objectType,datas[i].awards[j].objectId,datas[i].awards[j].objectNum);
                values[i] += string.Format("{0}:",str);
            }
        }

        SaveUtilty.SetStringArray("NetRankAwards", values);
    } 

    //跳关奖励
    public ST_POWERSTAGE[] LoadPowerStage()
    {
        // Table ids run from 1 to num and land at index id-1.
        var num = endless_level_reward.Instance().num();
        var powerStage = new ST_POWERSTAGE[num];

        for (var i = 1; i <= num; i++)
        {
            powerStage[i - 1].m_id = i;
            powerStage[i - 1].m_wave = endless_level_reward.Instance().getIntById(i.ToString(), "lock");
            powerStage[i - 1].m_rewardID = endless_level_reward.Instance().getIntById(i.ToString(), "reward_ID");
            powerStage[i - 1].m_describe = endless_level_reward.Instance().getById(i.ToString(), "describe");
            // The state key uses the zero-based index, the same scheme SavePowerStage writes; the
            // table values are reread on every call and only the state comes from prefs.
            powerStage[i - 1].m_state = PlayerPrefs.GetInt("RankPowerStage" + (i - 1), 0);
        }
        return powerStage;
    }

    public void SavePowerStage(ST_POWERSTAGE[] powerStage)
    {
        for (var i = 0; i < powerStage.Length; i++)
        {
            PlayerPrefs.SetInt("RankPowerStage" + i, powerStage[i].m_state);
        }
    }


    //排名奖励
    public ST_RANKAWARD[] LoadRankAward()
    {
        var num = ranking_list.Instance().num();
        var rankAward = new ST_RANKAWARD[num];
        // m_rank is 1-based and doubles as the table id for the lookups below.
        for (var i = 1; i <= num; i++)
        {
            rankAward[i - 1].m_rank = i;
        }

        // States and reward ids are kept in two parallel arrays; an empty states array means
        // nothing has been saved yet, so every row is rolled fresh.
        var retValue = SaveUtilty.GetIntArray("RankAwards");
        var retRewardID = SaveUtilty.GetIntArray("RankAwards_reward");
        if (retValue.Length <= 0)
        {
            for (var i = 0; i < num; i++)
            {
                rankAward[i].m_state = 0;
                var start = ranking_list.Instance().getIntById(rankAward[i].m_rank.ToString(), "reward_ID1");
                // A reward_ID1 of -1 marks a row with no reward, which gets id -1 and state 3.
                if (start == -1)
                {
                    rankAward[i].m_rewardID = -1;
                    rankAward[i].m_state = 3;
                    continue;
                }
                var end = ranking_list.Instance().getIntById(rankAward[i].m_rank.ToString(), "reward_ID2");
                // Unity's integer Random.Range excludes the upper bound, hence end+1: a start of 5
                // and an end of 8 pick from 5 to 8.
                rankAward[i].m_rewardID = UnityEngine.Random.Range(start, end + 1);
                // Rows 0 and 4 replace the rolled id with a fixed one when WeaponDataManager
                // reports that the player lacks the given gun.
                if (i == 0)
                {
                    if (WeaponDataManager.instance.IsNoHaveGunById(1306))
                    {
                        rankAward[i].m_rewardID = 10100;
                        continue;
                    }
                }
                if (i == 4)
                {
                    if(WeaponDataManager.instance.IsNoHaveGunById(1106))
                    {
                        rankAward[i].m_rewardID = 10500;
                        continue;
                    }
                } 
            }

            // Fresh rolls live only in the returned array; they stay the same across loads once
            // SaveRankAward stores them.
            return rankAward;
        }
        for (var i = 0; i < num; i++)
        {
            // Rows added to the table after the arrays were saved get a fresh state and reward.
            if (i >= retValue.Length || i >= retRewardID.Length)
            {
                rankAward[i].m_state = 0;
                var newStart = ranking_list.Instance().getIntById(rankAward[i].m_rank.ToString(), "reward_ID1");
                if (newStart == -1)
                {
                    rankAward[i].m_rewardID = -1;
                    rankAward[i].m_state = 3;
                    continue;
                }
                var newEnd = ranking_list.Instance().getIntById(rankAward[i].m_rank.ToString(), "reward_ID2");
                rankAward[i].m_rewardID = UnityEngine.Random.Range(newStart, newEnd + 1);
                continue;
            }
            // Saved rows keep their stored state and reward id, so the same reward appears on
            // every load; only row 0 may still be replaced by the gun check.
            rankAward[i].m_state = retValue[i];
            rankAward[i].m_rewardID = retRewardID[i];
            if (i == 0)
            {
                if (WeaponDataManager.instance.IsNoHaveGunById(1304))
                {
                    rankAward[i].m_rewardID = 10100;
                    continue;
                }
            }
        }


        return rankAward;
    }

    public void SaveRankAward(ST_RANKAWARD[] rankAward)
    {
        // Both parallel arrays are written with the same length, so LoadRankAward can read them
        // back index by index.
        var values = new int[rankAward.Length];
        var rewardIDs = new int[rankAward.Length];
        for (var i = 0; i < values.Length; i++)
        {
            values[i] = rankAward[i].m_state;
            rewardIDs[i] = rankAward[i].m_rewardID;
        }

        SaveUtilty.SetIntArray("RankAwards", values);
        SaveUtilty.SetIntArray("RankAwards_reward", rewardIDs);
    }

    /// <summary>
    /// 获取累计购买钻石的金额数量
    /// </summary>
    /// <returns></returns>
    public float LoadCostMoney()
    {
        // Also refreshes the CostMoney field; the value is whatever SaveCostMoney has accumulated,
        // 0 before any purchase.
        CostMoney = PlayerPrefs.GetFloat("TotalCostMoney", 0);  // 后台统计的,钱数会缓存,并非实际值
        return CostMoney;
    }

    /// <summary>
    /// 记录玩家累计充值钻石的金额数量
    /// </summary>
    public void SaveCostMoney(float addMoney)
    {
        // Read-add-write through LoadCostMoney, so afterwards the CostMoney field holds the value
        // from before the add. Example: a stored 30 plus 6 stores 36.
        ObscuredFloat costMoney = LoadCostMoney();
        costMoney += addMoney;
        PlayerPrefs.SetFloat("TotalCostMoney", costMoney);
    }

    /// <summary>
    /// pvp装备买荣誉本地存储，不上传后台，后台只统计到TotalCostMoney
    /// </summary>
    /// <returns></returns>
    public ObscuredFloat LoadHonorCostMoney()
    {
        // Kept apart from TotalCostMoney; GetUnUploadOrder sends it as the current amount.
        ObscuredFloat costMoney = PlayerPrefs.GetFloat("PVPHonorCostMoney", 0);  // 本地存储,后台只统计到TotalCostMoney
        return costMoney;
    }

    /// <summary>
    /// pvp装备买荣誉本地存储，不上传后台，后台只统计到TotalCostMoney
    /// </summary>
    /// <param name="addMoney"></param>
    public void SaveHonorCostMoney(ObscuredFloat addMoney)
    {
        // Accumulates like SaveCostMoney, under its own key.
        ObscuredFloat costMoney = PlayerPrefs.GetFloat("PVPHonorCostMoney", 0);
        costMoney += addMoney;
        PlayerPrefs.SetFloat("PVPHonorCostMoney", costMoney);
    }

    /// <summary>
    /// 获取客服端记录的花费钻石总数
    /// </summary>
    /// <returns></returns>
    public ObscuredFloat LoadCostDiamond()
    {
        ObscuredFloat costDiamond = PlayerPrefs.GetFloat("LocalCostDiamond", 0);
        return costDiamond;
    }

    /// <summary>
    /// 记录客服端记录的花钱的钻石的总数
    /// </summary>
    public void SaveCostDiamond(ObscuredFloat costDiamond)
    {
        // Adds to the running total: the argument is the amount spent this time, not a new total.
        ObscuredFloat oldCostDiamond = PlayerPrefs.GetFloat("LocalCostDiamond", 0);
        oldCostDiamond += costDiamond;
        PlayerPrefs.SetFloat("LocalCostDiamond", oldCostDiamond);
    }

    /// <summary>
    /// 获取客服端记录的花费金币总数
    /// </summary>
    /// <returns></returns>
    public ObscuredFloat LoadCostGold()
    {
        ObscuredFloat costGold = PlayerPrefs.GetFloat("LocalCostGold", 0);
        return costGold;
    }

    /// <summary>
    /// 记录客服端记录的花金币的总数
    /// </summary>
    public void SaveCostGold(ObscuredFloat costGold)
    {
        // Same accumulate pattern as SaveCostDiamond, applied to gold.
        ObscuredFloat oldCostGold = PlayerPrefs.GetFloat("LocalCostGold", 0);
        oldCostGold += costGold;
        PlayerPrefs.SetFloat("LocalCostGold", oldCostGold);
    }

    //在线看广告
    public void LoadOnlineData()
    {
        // Thresholds are reread from the table on every load; table id i fills index i-1.
        m_onlineCondition = new float[online_time_reward.Instance().num()];
        for (int i = 1; i <= m_onlineCondition.Length; i++)
        {
            m_onlineCondition[i-1] = online_time_reward.Instance().getFloatById(i.ToString(), "online_time_seconds");
        }

        OnlineTime = PlayerPrefs.GetFloat("OnlineCountDownTime", 0);
        OnlineStates = new ObscuredInt[online_time_reward.Instance().num()];
        // The row count saved last time is compared with the table's current count. On a first run
        // or a resized table, OnlineTime and every state are reset to 0 in memory, and they reach
        // prefs only on the next SaveOnlineData.
        int count = PlayerPrefs.GetInt("OnlineCount", 0);
        if (count != online_time_reward.Instance().num())
        {
            PlayerPrefs.SetInt("OnlineCount", online_time_reward.Instance().num());
            OnlineTime = 0;

            for (int i = 0; i < OnlineStates.Length; i++)
            {
                OnlineStates[i] = 0;
            }
        }
        else
        {
            // The counts match, so each state is restored by its index.
            for (int i = 0; i < OnlineStates.Length; i++)
            {
                OnlineStates[i] = PlayerPrefs.GetInt("OnlineStates_" + i, 0);
            }
        }
    }

    public void SaveOnlineData()
    {
        for (int i = 0; i < OnlineStates.Length; i++)
        {
            // Every state and the timer are written together, so a single state change also
            // persists the current OnlineTime.
            PlayerPrefs.SetInt("OnlineStates_" + i, OnlineStates[i]);
        }
        PlayerPrefs.SetFloat("OnlineCountDownTime", OnlineTime);
    }

    public void SetOnlineStates(int index, int state)
    {
        // Skips the save when the value is unchanged, so repeated CheckState calls write nothing.
        if (OnlineStates[index] != state)
        {
            OnlineStates[index] = state;
            SaveOnlineData();
        }
    }

    public void CheckState()
    {
        // Walks the thresholds in table order. Reached ones move from 1 to 2, and the first
        // unreached one moves from 0 to 1 before the walk stops. Example: thresholds 60, 300 and
        // 900 with OnlineTime 400 turn states 1,0,0 into 2,0,1. It needs LoadOnlineData first.
        for (int i = 0; i < m_onlineCondition.Length; i++)
        {
            if (OnlineTime < m_onlineCondition[i])
            {
                if (OnlineStates[i] == 0)
                {
                    SetOnlineStates(i, 1);
                }
                // Rows after the first unreached threshold keep their state for this call.
                break;
            }
            else if (OnlineStates[i] == 1)
            {
                SetOnlineStates(i, 2);
            }
        }
    }

    public void ResetOnlineData()
    {
        // Clears the states and the timer in memory, then persists them at once.
        for (int i = 0; i < OnlineStates.Length; i++)
        {
            OnlineStates[i] = 0;
        }
        OnlineTime = 0;

        SaveOnlineData();
    }

    public bool CheckFirstBuyDiamond()
    {
        return false;
    }

    public void FirstBoughtDiamond()
    {
        PlayerPrefs.SetInt("FirstBuyDiamondState", 1);
    }

    /// <summary>
    /// A missing count reads 0; the kind id is the key suffix.
    /// </summary>
    public SGood LoadSGoodById(int kindId)
    {
        var sGood = new SGood();
        sGood.m_id = kindId;
        sGood.m_count = PlayerPrefs.GetInt("SGoodsCount" + sGood.m_id, 0);
        return sGood;
    }

    public void RecodeBuyCount(SGood good, int addCount)
    {
        // Adds to the object's count and saves it; the int overload below instead overwrites the
        // stored count with the given value.
        good.m_count += addCount;
        SaveSGood(good);
    }

    public void RecodeBuyCount(int kindID, int count)
    {
        PlayerPrefs.SetInt("SGoodsCount" + kindID, count);
    }

    public void SaveSGood(SGood good)
    {
        PlayerPrefs.SetInt("SGoodsCount" + good.m_id, good.m_count);
    }

    //抽卡()
    public ObscuredInt LoadGunDataIndex()
    {
        ObscuredInt index = PlayerPrefs.GetInt("GunDataIndex", 0);
        return index;
    }

    public void SaveGunDataIndex(ObscuredInt index)
    {
        PlayerPrefs.SetInt("GunDataIndex", index);
    }

    public List<GunData> LoadGunData()
    {
        // The id array indexes the stored guns, each field sits in its own key suffixed with the
        // unique id, and missing fields read 0.
        int[] arrIntIds = SaveUtilty.GetIntArray("GunDataIDArray");
        var lstGunDatas = new List<GunData>();

        for (int i = 0, n = arrIntIds.Length; i < n; i++)
        {
            var gunData = new GunData();
            gunData.UniqueID = arrIntIds[i];
            gunData.WeaponID = PlayerPrefs.GetInt("GunDataWeaponID" + arrIntIds[i]);
            gunData.WeaponStar = PlayerPrefs.GetInt("GunDataWeaponStar" + arrIntIds[i]);
            gunData.Status = PlayerPrefs.GetInt("GunDataStatus" + arrIntIds[i]);
            gunData.WeaponBreak = PlayerPrefs.GetInt("GunDataBreak" + arrIntIds[i]);
            // No method in this class writes this key, so when it is absent the skill id falls
            // back to SkillDataManager's value for the weapon.
            gunData.SkillUniqueID = PlayerPrefs.GetInt("GunSkillUniqueID" + arrIntIds[i],SkillDataManager.Instance.GetSkillUniqueID(gunData.WeaponID));
            lstGunDatas.Add(gunData);
        }

        return lstGunDatas;
    }

    public void SaveGunData(GunData data)
    {
        var arrIntIds = SaveUtilty.GetIntArray("GunDataIDArray");
        var hasUid = false;
        // Linear scan, so an id already listed is not added twice.
        for (int i = 0; i < arrIntIds.Length; i++)
        {
            if (arrIntIds[i] == data.UniqueID)
            {
                hasUid = true;
            }
        }

        if (!hasUid)
        {
            // The new id goes at the end, so load order follows save order.
            var arrNewIds = new int[arrIntIds.Length + 1];
            for (int i = 0; i < arrIntIds.Length; i++)
            {
                arrNewIds[i] = arrIntIds[i];
            }

            arrNewIds[arrIntIds.Length] = data.UniqueID;

            SaveUtilty.SetIntArray("GunDataIDArray", arrNewIds);
        }

        // Field keys are written whether or not the id was new, so this also updates an existing
        // gun.
        PlayerPrefs.SetInt("GunDataWeaponID" + data.UniqueID, data.WeaponID);
        PlayerPrefs.SetInt("GunDataWeaponStar" + data.UniqueID, data.WeaponStar);
        PlayerPrefs.SetInt("GunDataStatus" + data.UniqueID, data.Status);
        PlayerPrefs.SetInt("GunDataBreak" + data.UniqueID, data.WeaponBreak);
    }

    public void SaveGunData(List<GunData> dataList)
    {
        // Replaces the whole index with the list's ids; guns left out disappear from LoadGunData,
        // though their field keys stay in prefs.
        var arrIDs = new int[dataList.Count];
        for (int i = 0, n = dataList.Count; i < n; i++)
        {
            arrIDs[i] = dataList[i].UniqueID;
            PlayerPrefs.SetInt("GunDataWeaponID" + arrIDs[i], dataList[i].WeaponID);
            PlayerPrefs.SetInt("GunDataWeaponStar" + arrIDs[i], dataList[i].WeaponStar);
            PlayerPrefs.SetInt("GunDataStatus" + arrIDs[i], dataList[i].Status);
            PlayerPrefs.SetInt("GunDataBreak" + arrIDs[i], dataList[i].WeaponBreak);
        }

        SaveUtilty.SetIntArray("GunDataIDArray", arrIDs);
    }

    public void DelGunData(GunData data)
    {
        var arrIntIds = SaveUtilty.GetIntArray("GunDataIDArray");
        // Sized one smaller than the stored index, so it expects the id to appear exactly once.
        var arrNewIds = new int[arrIntIds.Length - 1];

        var j = 0;
        for (int i = 0; i < arrIntIds.Length; i++)
        {
            if (arrIntIds[i] != data.UniqueID)
            {
                arrNewIds[j] = arrIntIds[i];
                j++;
            }
        }

        SaveUtilty.SetIntArray("GunDataIDArray", arrNewIds);

        // Removes each field key of the deleted gun after the index has been rewritten.
        PlayerPrefs.DeleteKey("GunDataWeaponID" + data.UniqueID);
        PlayerPrefs.DeleteKey("GunDataWeaponStar" + data.UniqueID);
        PlayerPrefs.DeleteKey("GunDataStatus" + data.UniqueID);
        PlayerPrefs.DeleteKey("GunDataBreak" + data.UniqueID);
    }

    public ObscuredInt LoadGunSkillDataIndex()
    {
        ObscuredInt index = PlayerPrefs.GetInt("GunSkillDataIndex", 0);
        return index;
    }

    public void SaveGunSkillDataIndex(ObscuredInt index)
    {
        PlayerPrefs.SetInt("GunSkillDataIndex", index);
    }

    public List<SkillData> LoadGunSkillData()
    {
        // Same index-plus-field-keys layout as the gun data. SkillID is not stored; each load
        // looks it up from the weapon config's skill_ID column.
        int[] arrIntIds = SaveUtilty.GetIntArray("GunSkillDataIDArray");
        var lstSkillDatas = new List<SkillData>();

        for (int i = 0, n = arrIntIds.Length; i < n; i++)
        {
            var skillData = new SkillData();
            skillData.UniqueID = arrIntIds[i];
            skillData.SkillLevel = PlayerPrefs.GetInt("GunSkillDataLevel" + arrIntIds[i]);
            skillData.WeaponID = PlayerPrefs.GetInt("GunSkillDataWeaponID" + arrIntIds[i]);
            skillData.SkillID = wpnConfig.Instance().getIntById(skillData.WeaponID.ToString(), "skill_ID");
            lstSkillDatas.Add(skillData);
        }

        return lstSkillDatas;
    }

    public void SaveGunSkillData(SkillData data)
    {
        // Adds the id to the index only if it is absent, then writes the level and weapon id.
        var arrIntIds = SaveUtilty.GetIntArray("GunSkillDataIDArray");
        var hasUid = false;
        for (int i = 0; i < arrIntIds.Length; i++)
        {
            if (arrIntIds[i] == data.UniqueID)
            {
                hasUid = true;
            }
        }

        if (!hasUid)
        {
            var arrNewIds = new int[arrIntIds.Length + 1];
            for (int i = 0; i < arrIntIds.Length; i++)
            {
                arrNewIds[i] = arrIntIds[i];
            }

            arrNewIds[arrIntIds.Length] = data.UniqueID;

            SaveUtilty.SetIntArray("GunSkillDataIDArray", arrNewIds);
        }
        PlayerPrefs.SetInt("GunSkillDataLevel" + data.UniqueID, data.SkillLevel);
        PlayerPrefs.SetInt("GunSkillDataWeaponID" + data.UniqueID, data.WeaponID);
    }

    public void SaveFirstGame(ObscuredInt _isFirstgame)
    {
        PlayerPrefs.SetInt("Firstgame", _isFirstgame);
    }

    public ObscuredInt LoadFirstGame()
    {
        // Returns 0 when never saved.
        return PlayerPrefs.GetInt("Firstgame");
    }

    public void SaveSend500(int Send500)
    {
        PlayerPrefs.SetInt("Send500", Send500);
    }
    public int LoadSend500()
    {
        return PlayerPrefs.GetInt("Send500");
    }

    public void saveGameVersion(string str)
    {
        PlayerPrefs.SetString("GameVersion", str);

    }


    public string loadGameVersion()
    {

        string tmp = PlayerPrefs.GetString("GameVersion");
        return PlayerPrefs.GetString("GameVersion");
    }


    public void SaveOldVersion(string str)
    {
        PlayerPrefs.SetString("GameOldVersion", str);

    }


    public string LoadOldVersion()
    {

        string tmp = PlayerPrefs.GetString("GameOldVersion");
        return PlayerPrefs.GetString("GameOldVersion");
    }

    public bool UseOldVersionCfg(string oldv)
    {
        int version_id = -1;
        // Linear search of the VERSION_LIST table for an exact VERSION match, using the first
        // matching row's ID.
        var curver = ConfigManager.GetCsvData("VERSION_LIST");

        string version = "-1";
        for (int i = 0; i < curver.num(); i++)
        {
            version = curver.get(i, "VERSION");

            if (version == oldv)
            {
                int id = curver.getInt(i, "ID");
                version_id = id;
                break;
            }
        }

        bool bNeedConfig = false;
        // True only when the version is listed and its ID is 9 or lower; unknown versions keep -1
        // and give false. Example: ID 7 gives true and ID 12 gives false.
        if (version_id != -1)
        {
            if (version_id <= 9)
            {
                bNeedConfig = true;
            }
        }




        return bNeedConfig;

    }

    public int GetVersionID(string version)
    {
        // Returns -1 when the version string is not in the table.
        int version_id = -1;
        var curver = ConfigManager.GetCsvData("VERSION_LIST");
        string curversion = "-1";
        for (int i = 0; i < curver.num(); i++)
        {
            curversion = curver.get(i, "VERSION");

            if (curversion == version)
            {
                int id = curver.getInt(i, "ID");
                version_id = id;
                break;
            }
        }

        return version_id;

    }

    public void saveSignInDate()
    {
        // Copies SignInManager's static fields into prefs; loadSignInDate copies them back and
        // reads 0 for keys never written.
        PlayerPrefs.SetInt("m_lastYear", SignInManager.m_lastYear);
        PlayerPrefs.SetInt("m_lastMonth", SignInManager.m_lastMonth);
        PlayerPrefs.SetInt("m_lastDay", SignInManager.m_lastDay);
        PlayerPrefs.SetInt("m_signDay", SignInManager.m_signDay);
        PlayerPrefs.SetInt("m_isSignDay", SignInManager.m_isSignDay);
        PlayerPrefs.SetInt("m_isDay2HaveWpn", SignInManager.m_isDay2HaveWpn);
        PlayerPrefs.SetInt("m_isDay7HaveWpn", SignInManager.m_isDay7HaveWpn);
        PlayerPrefs.SetInt("m_isDay3HaveModel", SignInManager.m_isDay3HaveModel);
    }

    public void loadSignInDate()
    {
        SignInManager.m_lastYear = PlayerPrefs.GetInt("m_lastYear");
        SignInManager.m_lastMonth = PlayerPrefs.GetInt("m_lastMonth");
        SignInManager.m_lastDay = PlayerPrefs.GetInt("m_lastDay");
        SignInManager.m_signDay = PlayerPrefs.GetInt("m_signDay");
        SignInManager.m_isSignDay = PlayerPrefs.GetInt("m_isSignDay");
        SignInManager.m_isDay2HaveWpn = PlayerPrefs.GetInt("m_isDay2HaveWpn");
        SignInManager.m_isDay7HaveWpn = PlayerPrefs.GetInt("m_isDay7HaveWpn");
        SignInManager.m_isDay3HaveModel = PlayerPrefs.GetInt("m_isDay3HaveModel");
    }

    public void ClearSignInDate()
    {
        // Zeroes both the stored keys and the static fields, so memory and prefs agree without a
        // reload.
        PlayerPrefs.SetInt("m_lastYear", 0);
        PlayerPrefs.SetInt("m_lastMonth", 0);
        PlayerPrefs.SetInt("m_lastDay", 0);
        PlayerPrefs.SetInt("m_signDay", 0);
        PlayerPrefs.SetInt("m_isSignDay", 0);
        PlayerPrefs.SetInt("m_isDay2HaveWpn", 0);
        PlayerPrefs.SetInt("m_isDay7HaveWpn", 0);
        PlayerPrefs.SetInt("m_isDay3HaveModel", 0);

        SignInManager.m_lastYear = 0;
        SignInManager.m_lastMonth = 0;
        SignInManager.m_lastDay = 0;
        SignInManager.m_signDay = 0;
        SignInManager.m_isSignDay = 0;
        SignInManager.m_isDay2HaveWpn = 0;
        SignInManager.m_isDay7HaveWpn = 0;
        SignInManager.m_isDay3HaveModel = 0;

    }

    public void saveIsGuide(int isGuide)
    {
        PlayerPrefs.SetInt("isGuide", isGuide);
    }

    public int loadIsGuide()
    {
        return PlayerPrefs.GetInt("isGuide");
    }

    public void saveLuckBag()
    {
        PlayerPrefs.SetInt("LuckBagNumber", LuckBagManager.getNumber());
    }

    public void loadLuckBag()
    {
        LuckBagManager.setNumber(PlayerPrefs.GetInt("LuckBagNumber"));

    }

    public void saveIdRanking(string _idRanking)
    {
        PlayerPrefs.SetString("m_id_ranking", _idRanking);
    }

    public string loadIdRanking()
    {
        // Passing null as the default makes a missing key come back as null rather than an empty
        // string.
        return PlayerPrefs.GetString("m_id_ranking", null);
    }

    public void SavePlayerData(GameDefine.P_RoleData _data)
    {

        PlayerPrefs.SetInt("PlayerData_m_curExp", _data.m_curExp);
        PlayerPrefs.SetInt("PlayerData_m_level", _data.m_level);
        PlayerPrefs.SetInt("PlayerData_m_roleID", _data.m_roleID);
        PlayerPrefs.SetInt("PlayerData_m_UniqueID", _data.m_UniqueID);

        // Exactly five equipment slots are written; m_equipID needs at least five entries or
        // indexing throws.
        PlayerPrefs.SetInt("PlayerData_m_equipID0", _data.m_equipID[0]);
        PlayerPrefs.SetInt("PlayerData_m_equipID1", _data.m_equipID[1]);
        PlayerPrefs.SetInt("PlayerData_m_equipID2", _data.m_equipID[2]);
        PlayerPrefs.SetInt("PlayerData_m_equipID3", _data.m_equipID[3]);
        PlayerPrefs.SetInt("PlayerData_m_equipID4", _data.m_equipID[4]);
    }

    public GameDefine.P_RoleData LoadPlayerData()
    {
        var _data = default(GameDefine.P_RoleData);
        // Allocates the five slots that SavePlayerData fills; missing keys read 0.
        _data.m_equipID = new ObscuredInt[5];

        _data.m_curExp = PlayerPrefs.GetInt("PlayerData_m_curExp");
        _data.m_level = PlayerPrefs.GetInt("PlayerData_m_level");
        _data.m_roleID = PlayerPrefs.GetInt("PlayerData_m_roleID");
        _data.m_UniqueID = PlayerPrefs.GetInt("PlayerData_m_UniqueID");
        _data.m_equipID[0] = PlayerPrefs.GetInt("PlayerData_m_equipID0");
        _data.m_equipID[1] = PlayerPrefs.GetInt("PlayerData_m_equipID1");
        _data.m_equipID[2] = PlayerPrefs.GetInt("PlayerData_m_equipID2");
        _data.m_equipID[3] = PlayerPrefs.GetInt("PlayerData_m_equipID3");
        _data.m_equipID[4] = PlayerPrefs.GetInt("PlayerData_m_equipID4");
        return _data;
    }


    public void SaveWeaponData(GameDefine.P_WeaponData[] _data)
    {
        // Three fixed slots keyed by slot index; LoadWeapondata reads the same nine keys.
        PlayerPrefs.SetInt("WeaponData_m_weaponID0", _data[0].m_weaponID);
        PlayerPrefs.SetInt("WeaponData_m_level0", _data[0].m_level);
        PlayerPrefs.SetInt("WeaponData_m_weaponStar0", _data[0].m_weaponStar);

        PlayerPrefs.SetInt("WeaponData_m_weaponID1", _data[1].m_weaponID);
        PlayerPrefs.SetInt("WeaponData_m_level1", _data[1].m_level);
        PlayerPrefs.SetInt("WeaponData_m_weaponStar1", _data[1].m_weaponStar);

        PlayerPrefs.SetInt("WeaponData_m_weaponID2", _data[2].m_weaponID);
        PlayerPrefs.SetInt("WeaponData_m_level2", _data[2].m_level);
        PlayerPrefs.SetInt("WeaponData_m_weaponStar2", _data[2].m_weaponStar);
    }

    public GameDefine.P_WeaponData[] LoadWeapondata()
    {
        var _data = new GameDefine.P_WeaponData[3];
        _data[0].m_weaponID = PlayerPrefs.GetInt("WeaponData_m_weaponID0");
        _data[0].m_level = PlayerPrefs.GetInt("WeaponData_m_level0");
        _data[0].m_weaponStar = PlayerPrefs.GetInt("WeaponData_m_weaponStar0");

        _data[1].m_weaponID = PlayerPrefs.GetInt("WeaponData_m_weaponID1");
        _data[1].m_level = PlayerPrefs.GetInt("WeaponData_m_level1");
        _data[1].m_weaponStar = PlayerPrefs.GetInt("WeaponData_m_weaponStar1");

        _data[2].m_weaponID = PlayerPrefs.GetInt("WeaponData_m_weaponID2");
        _data[2].m_level = PlayerPrefs.GetInt("WeaponData_m_level2");
        _data[2].m_weaponStar = PlayerPrefs.GetInt("WeaponData_m_weaponStar2");
        return _data;
    }


    public void SaveItemData(GameDefine.P_ItemData[] _data)
    {

        // Three fixed item slots with two keys each, mirrored by LoadItemData.
        PlayerPrefs.SetInt("ItemData_m_itemID0", _data[0].m_itemID);
        PlayerPrefs.SetInt("ItemData_m_itemNum0", _data[0].m_itemNum);

        PlayerPrefs.SetInt("ItemData_m_itemID1", _data[1].m_itemID);
        PlayerPrefs.SetInt("ItemData_m_itemNum1", _data[1].m_itemNum);

        PlayerPrefs.SetInt("ItemData_m_itemID2", _data[2].m_itemID);
        PlayerPrefs.SetInt("ItemData_m_itemNum2", _data[2].m_itemNum);

    }

    public GameDefine.P_ItemData[] LoadItemData()
    {
        var _data = new GameDefine.P_ItemData[3];
        _data[0].m_itemID = PlayerPrefs.GetInt("ItemData_m_itemID0");
        _data[0].m_itemNum = PlayerPrefs.GetInt("ItemData_m_itemNum0");

        _data[1].m_itemID = PlayerPrefs.GetInt("ItemData_m_itemID1");
        _data[1].m_itemNum = PlayerPrefs.GetInt("ItemData_m_itemNum1");

        _data[2].m_itemID = PlayerPrefs.GetInt("ItemData_m_itemID2");
        _data[2].m_itemNum = PlayerPrefs.GetInt("ItemData_m_itemNum2");
        return _data;
    }


    public void SavePlayerInfo(GameDefine.P_PlayerInfo _data)
    {
        // Currency goes through ObscuredPrefs and must be read back the same way, as
        // LoadPlayerInfo does; the settings below use plain PlayerPrefs.
        ObscuredPrefs.SetInt("PlayerInfo_m_Diamonds", _data.m_Diamonds);
        ObscuredPrefs.SetInt("PlayerInfo_m_GoldMoney", _data.m_GoldMoney);

        // Flags are stored as 1 or 0; LoadPlayerInfo treats only 1 as true, so a missing key reads
        // as false.
        if (_data.m_IsEffectclose)
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsEffectclose", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsEffectclose", 0);
        }
        if (_data.m_IsMusicClose)
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsMusicClose", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsMusicClose", 0);
        }
        if (_data.m_IsPopBuyUI)
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsPopBuyUI", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PlayerInfo_m_IsPopBuyUI", 0);
        }
        PlayerPrefs.SetInt("PlayerInfo_m_TouchSen", _data.m_TouchSen);

    }

    public GameDefine.P_PlayerInfo LoadPlayerInfo()
    {
        var _data = default(GameDefine.P_PlayerInfo);

        _data.m_Diamonds = ObscuredPrefs.GetInt("PlayerInfo_m_Diamonds");
        _data.m_GoldMoney = ObscuredPrefs.GetInt("PlayerInfo_m_GoldMoney");
        _data.m_TouchSen = PlayerPrefs.GetInt("PlayerInfo_m_TouchSen");
        if (PlayerPrefs.GetInt("PlayerInfo_m_IsEffectclose") == 1)
        {
            _data.m_IsEffectclose = true;
        }
        else
        {
            _data.m_IsEffectclose = false;
        }
        if (PlayerPrefs.GetInt("PlayerInfo_m_IsMusicClose") == 1)
        {
            _data.m_IsMusicClose = true;
        }
        else
        {
            _data.m_IsMusicClose = false;
        }
        if (PlayerPrefs.GetInt("PlayerInfo_m_IsPopBuyUI") == 1)
        {
            _data.m_IsPopBuyUI = true;
        }
        else
        {
            _data.m_IsPopBuyUI = false;
        }
        return _data;
    }


    public void SaveGameData(GameDefine.P_GameData _data)
    {
        PlayerPrefs.SetInt("GameData_m_HeadShootNum", _data.m_HeadShootNum);
        PlayerPrefs.SetInt("GameData_m_KillNum", _data.m_KillNum);
        PlayerPrefs.SetInt("GameData_m_level_no_d", _data.m_level_no_d);
        PlayerPrefs.SetInt("GameData_m_level_no_s", _data.m_level_no_s);
    }

    public GameDefine.P_GameData LoadGameData()
    {
        var _data = new GameDefine.P_GameData
        {
            m_HeadShootNum = PlayerPrefs.GetInt("GameData_m_HeadShootNum"),
            m_KillNum = PlayerPrefs.GetInt("GameData_m_KillNum"),
            m_level_no_d = PlayerPrefs.GetInt("GameData_m_level_no_d"),
            m_level_no_s = PlayerPrefs.GetInt("GameData_m_level_no_s")
        };
        return _data;
    }

    public void saveLevelStatus(ObscuredInt level, ObscuredInt status)
    {
        // Lazy load: ModeGroup is null until first use, so these helpers can be called before
        // anything else.
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        SetModeLevel(EN_MODETYPE.E_Adventure, level, status);
    }

    /// <summary>
    /// 读取通用模式关卡状态
    /// </summary>
    /// <returns>关卡状态</returns>
    public int[] loadLevelStatus()
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // Returns mode 1's live array, not a copy: writes into it change ModeGroup but are stored
        // only by SaveModeData.
        return ModeGroup[1].LevelStates;
    }

    /// <summary>
    /// 获取通用模式最大关卡
    /// </summary>
    /// <returns></returns>
    public int getGeneralMaxLevel()
    {
        int iMax = 0;
        var iStates = Instance.loadLevelStatus();
        // Scans indexes 39 down to 0 for the highest level with any nonzero state and returns it
        // 1-based. Example: a highest set index of 12 gives 13, and an all-zero range gives 0.
        for (int i = 39; i >= 0; i--)
        {
            if (iStates[i] != 0)
            {
                iMax = i + 1;
                break;
            }
        }
        return iMax;
    }

    /// <summary>
    /// 获取通用模式已通过最大关卡
    /// </summary>
    /// <returns></returns>
    public int getGeneralMaxPassLevel()
    {
        int iMax = 0;
        var iStates = Instance.loadLevelStatus();
        // Scans indexes 29 down to 0 for state 2 only; index 17 passed gives 18.
        for (int i = 29; i >= 0; i--)
        {
            if (iStates[i] == 2)
            {
                iMax = i + 1;
                break;
            }
        }

        return iMax;
    }

    /// <summary>
    /// 获取困难模式已通过最大关卡
    /// </summary>
    /// <returns></returns>
    public int getDifficultMaxPassLevel()
    {
        int iMax = 0;
        var iStates = Instance.loadLevelStatus();
        // Indexes 30 to 59 are reported relative to 30, so index 34 gives 5.
        for (int i = 59; i >= 30; i--)
        {
            if (iStates[i] == 2)
            {
                iMax = i + 1 - 30;
                break;
            }
        }

        return iMax;
    }

    /// <summary>
    /// 获取地狱模式已通过最大关卡
    /// </summary>
    /// <returns></returns>
    public int getHellMaxPassLevel()
    {
        int iMax = 0;
        var iStates = Instance.loadLevelStatus();
        // Indexes 60 to 89 are reported relative to 60, so index 61 gives 2.
        for (int i = 89; i >= 60; i--)
        {
            if (iStates[i] == 2)
            {
                iMax = i + 1 - 60;
                break;
            }
        }

        return iMax;
    }

    /// <summary>
    /// 获取困难模式最大关卡
    /// </summary>
    /// <returns></returns>
    public int getDifficultMaxLevel()
    {
        int iMax = 0;
        var iStates = Instance.loadLevelStatus();
        // Looks for any nonzero state in indexes 40 to 79 and reports it relative to 40, so index
        // 47 gives 7.
        for (int i = 79; i >= 40; i--)
        {
            if (iStates[i] != 0)
            {
                iMax = i + 1 - 40;
                break;
            }
        }
        return iMax;
    }

    /// <summary>
    /// 获取路线赛最大关卡
    /// </summary>
    /// <returns></returns>
    public int getLineLevelMaxLevel()
    {
        int iMax = 0;
        var iStates = Instance.loadLevelStatus();

        // The six blocks cover 119 down to 0 without gaps, so the result is the highest index with
        // a nonzero state, returned zero-based; a highest set index of 57 returns 57. Having only
        // index 0 set and having nothing set both give 0. The array must hold at least 120
        // entries.
        for (int i = 119; i >= 100; i--)
        {
            if (iStates[i] != 0)
            {
                iMax = i ;
                return iMax;
            }
        }

        for (int i = 99; i >= 80; i--)
        {
            if (iStates[i] != 0)
            {
                iMax = i;
                return iMax;
            }
        }

        for (int i = 79; i >= 60; i--)
        {
            if (iStates[i] != 0)
            {
                iMax = i;
                return iMax;
            }
        }

        for (int i = 59; i >= 40; i--)
        {
            if (iStates[i] != 0)
            {
                iMax = i;
                return iMax;
            }
        }

        for (int i = 39; i >= 20; i--)
        {
            if (iStates[i] != 0)
            {
                iMax = i;
                return iMax;
            }
        }

        for (int i = 19; i >= 0; i--)
        {
            if (iStates[i] != 0)
            {
                iMax = i;
                return iMax;
            }
        }

        return iMax;
    }
    
    /// <summary>
    /// 获取最大关卡
    /// </summary>
    /// <returns></returns>
    public int GetMaxLevel()
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // Delegates to ModeData.GetUnlockLevel on mode 1.
        var iMax = ModeGroup[1].GetUnlockLevel();

        return iMax;
    }

    public ObscuredInt loadLevelStatusForLevel(ObscuredInt level)
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // A level of 0 is treated as level 1; other values are 1-based and must be in range.
        if (level == 0)
        {
            level = 1;
        }
        int ret = ModeGroup[(int)EN_MODETYPE.E_Adventure].LevelStates[(int)(level) - 1];
        return ret;
    }

    /// <summary>
    /// 存储通用模式关卡星数
    /// </summary>
    /// <param name="level">关卡</param>
    /// <param name="starCount">星数</param>
    public void saveLevelStar(ObscuredInt level, ObscuredInt starCount)
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        SetModeStar(EN_MODETYPE.E_Adventure, level, starCount);
    }

    /// <summary>
    /// 读取通用模式关卡星数
    /// </summary>
    /// <returns>关卡星数</returns>
    public int[] loadLevelStar()
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        return ModeGroup[1].LevelStars;
    }

    public int loadLevelStarForLevel(ObscuredInt level)
    {
        if (ModeGroup == null)
        {
            LoadModeData();
        }
        // 1-based; unlike loadLevelStatusForLevel, a level of 0 is not mapped to level 1.
        return ModeGroup[1].LevelStars[(int)(level) - 1];
    }

    /// <summary>
    /// 记录通用模式下所有的星星数目
    /// </summary>
    /// <returns></returns>
    public int GetAllStarCount()
    {
        var count = 0;
        var stars = loadLevelStar();
        // Sums the first m_maxLevelCount entries (90 unless changed) of mode 1's stars.
        for (int i = 0; i < m_maxLevelCount; i++)
        {
            count += stars[i];
        }
        return count;
    }

    public void saveGuide(ObscuredInt type, ObscuredInt guideStep)
    {
    }

    public int loadGuide(ObscuredInt type)
    {
        return 1;
    }

    /// <summary>
    /// 清楚所有文件
    /// </summary>
    public void ClearAllData()
    {
        // Removes every PlayerPrefs key; the in-memory caches above, such as ModeGroup and
        // GoldenTimesDict, are not reset.
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// 读取。.
    /// </summary>
    public void loadWeaponData()
    {
        var lstID = new List<int>();
        // 只解锁部分枪械
        for (int i = 0,length = wpnConfig.Instance().num(); i < length; i++)
        {
            // Only ids of at most four characters are kept and parsed, and longer ids are skipped;
            // int.Parse throws if a kept id is not numeric.
            var id = wpnConfig.Instance().get(i, "wpn_ID");
            if (id.Length <= 4)
            {
                lstID.Add(int.Parse(id));
            }
        }
        int iLength = lstID.Count;
        WeaponDataManager.instance.m_parts = new WeaponDataManager.ST_SAVEPARTS[iLength];
        for (int i = 0; i < iLength; ++i)
        {
            // Every weapon gets WEAPONPARTALLNUM parts and a unite count of 1, which becomes part
            // of each key.
            WeaponDataManager.instance.m_parts[i].m_count = WeaponDataManager.WEAPONPARTALLNUM;
            WeaponDataManager.instance.m_parts[i].m_weaponUniteCount = 1;
            WeaponDataManager.instance.m_parts[i].m_weaponUniteID = lstID[i];
            WeaponDataManager.instance.m_parts[i].m_level = new ObscuredInt[WeaponDataManager.instance.m_parts[i].m_count];
            float t_my_level_all = 0;
            for (int j = 0; j < WeaponDataManager.instance.m_parts[i].m_count; j++)
            {
                // The key is the id text, then the unite count, then the part index, so weapon
                // 1101, part 0 gives 110110. The default is id*1000 + (part+1)*100 + 1, so part 0
                // of 1101 defaults to 1101101, whose last two digits hold level 1.
                WeaponDataManager.instance.m_parts[i].m_level[j] = PlayerPrefs.GetInt((WeaponDataManager.instance.m_parts[i].m_weaponUniteID).ToString() +
                    (WeaponDataManager.instance.m_parts[i].m_weaponUniteCount).ToString() + j, WeaponDataManager.instance.m_parts[i].m_weaponUniteID * 1000 + (j + 1) * 100 + 1);
                // Only value % 100, the level held in the last two digits, counts toward the sum.
                t_my_level_all += (WeaponDataManager.instance.m_parts[i].m_level[j] % 100);
            }
            // The default gun level is the rounded-up average: with four parts at levels 3, 2, 2
            // and 2, 9/4 = 2.25 becomes 3.
            ObscuredInt t_my_level = (int)Mathf.CeilToInt((float)t_my_level_all / ((float)WeaponDataManager.WEAPONPARTALLNUM));
            // A saved gun level overrides the computed average.
            WeaponDataManager.instance.m_parts[i].m_gunLevel = PlayerPrefs.GetInt((WeaponDataManager.instance.m_parts[i].m_weaponUniteID).ToString() +
                WeaponDataManager.instance.m_parts[i].m_weaponUniteCount + "GunLevel", t_my_level);
        }
        // Once the parts are filled, WeaponDataManager loads its own data and both save calls
        // write the values back, so keys that were missing exist after the first load.
        WeaponDataManager.instance.loadWeaponData();
        saveWeaponLevel();
        saveWeaponLock();
    }
    /// <summary>
    /// 保存。.
    /// </summary>
    public void saveWeaponLevel()
    {
        int[] _myLevel = new int[WeaponDataManager.WEAPONALLNUM];
        // Stores a zeroed array of WEAPONALLNUM entries on every call, before the per-part keys
        // are written.
        SaveUtilty.SetIntArray("weaponLevel", _myLevel);
        for (int i = 0; i < WeaponDataManager.instance.m_parts.Length; ++i)
        {
            for (int j = 0; j < WeaponDataManager.instance.m_parts[i].m_count; j++)
            {
                // Uses the same key scheme that loadWeaponData reads, so levels round-trip per
                // weapon and part.
                PlayerPrefs.SetInt(WeaponDataManager.instance.m_parts[i].m_weaponUniteID.ToString() +
                   WeaponDataManager.instance.m_parts[i].m_weaponUniteCount.ToString() + j.ToString(), WeaponDataManager.instance.m_parts[i].m_level[j]);
            }
            PlayerPrefs.SetInt(WeaponDataManager.instance.m_parts[i].m_weaponUniteID.ToString() +
                  WeaponDataManager.instance.m_parts[i].m_weaponUniteCount + "GunLevel", WeaponDataManager.instance.m_parts[i].m_gunLevel);
        }
    }
    /// <summary>
    /// 保存武器锁定状态
    /// </summary>
    public void saveWeaponLock()
    {
        WeaponDataManager.instance.saveWeaponData();
    }
    /// <summary>
    /// 存档新手大礼包信息
    /// </summary>
    public static void saveNewBiePresent()
    {
        bool value = true;
        // bool.ToString stores True, which loadNewBiePresent parses back.
        PlayerPrefs.SetString("isBuyNewbiePresent", value.ToString());
    }

    /// <summary>
    /// 读档新手大礼包信息
    /// </summary>
    public static bool loadNewBiePresent()
    {
        bool bResult = false;
        // Split always yields at least one element, so [0] is safe. An empty or missing value
        // reads false, and text that does not parse as a bool makes Convert.ToBoolean throw.
        var valueStrs = PlayerPrefs.GetString("isBuyNewbiePresent").Split('|');
        if (valueStrs[0] == string.Empty)
            bResult = false;
        else
            bResult = System.Convert.ToBoolean(valueStrs[0]);
        return bResult;
    }

    /// <summary>
    /// 存档VIP信息
    /// </summary>
    public static void saveVIPPresent()
    {
        bool value = true;
        PlayerPrefs.SetString("isBuyVip", value.ToString());
        // Also updates VipManage right away, so its flag matches the stored one.
        VipManage.GetInstance().SetIsBuyVip(true);
    }

    /// <summary>
    /// 读档VIP信息
    /// </summary>
    public static bool loadVIPPresent()
    {
        bool bResult = false;
        var valueStrs = PlayerPrefs.GetString("isBuyVip").Split('|');
        if (valueStrs[0] == string.Empty)
            bResult = false;
        else
            bResult = System.Convert.ToBoolean(valueStrs[0]);
        return bResult;
    }

    /// <summary>
    /// 存档失败次数
    /// </summary>
    public static void saveFailNum()
    {
        ObscuredInt iValue = 0;
        // The counter is stored as text: read, add 1, write, so a stored 4 becomes 5.
        iValue = loadFailNum();
        iValue += 1;
        PlayerPrefs.SetString("gameFailNum", iValue.ToString());
    }

    /// <summary>
    /// 获取存档失败次数
    /// </summary>
    public static ObscuredInt loadFailNum()
    {
        var valueStrs = PlayerPrefs.GetString("gameFailNum").Split('|');
        if (valueStrs[0] == string.Empty)
            return 0;

        // Only the part before the first bar is read, and Convert.ToInt32 throws on non-numeric
        // text.
        return Convert.ToInt32(valueStrs[0]);
    }

    /// <summary>
    /// 存档成功次数
    /// </summary>
    public static void saveSuccessNum()
    {
        ObscuredInt iValue = 0;
        iValue = loadSuccessNum();
        iValue += 1;
        PlayerPrefs.SetString("gameSuccessNum", iValue.ToString());
    }

    /// <summary>
    /// 获取存档成功次数
    /// </summary>
    public static ObscuredInt loadSuccessNum()
    {
        var valueStrs = PlayerPrefs.GetString("gameSuccessNum").Split('|');
        if (valueStrs[0] == string.Empty)
            return 0;

        return Convert.ToInt32(valueStrs[0]);
    }

    /// <summary>
    /// 存档连击数
    /// </summary>
    public static void saveCommboNum(int maxComboCount)
    {
        int iValue = loadCommboNum();
        // Keeps only the best combo: with 12 stored, a new 9 writes nothing and a new 15 writes
        // 15.
        if (iValue < maxComboCount)
        {
            iValue = maxComboCount;
            PlayerPrefs.SetString("gameCommboNum", iValue.ToString());
        }
            
    }

    /// <summary>
    /// 获取存档连击数
    /// </summary>
    public static int loadCommboNum()
    {
        var valueStrs = PlayerPrefs.GetString("gameCommboNum").Split('|');
        if (valueStrs[0] == string.Empty)
            return 0;

        return Convert.ToInt32(valueStrs[0]);
    }

    /// <summary>
    /// 检测天数是否有变化，有的话重置数据。
    /// </summary>
    public void checkTodayDayOfYear()
    {
        DateTime _myTime = DateTime.Now;
        // Year*10000 plus the day of the year, so day 45 of year Y gives Y*10000+45. The year term
        // outweighs any day count, so a new year always compares greater and the reset runs once
        // per calendar day.
        int dateToday = _myTime.DayOfYear + DateTime.Now.Year * 10000;

        int saveToday = PlayerPrefs.GetInt("FPSnowdayOfYear");
        // A missing key reads 0, so the very first call always resets the daily data.
        if (dateToday > saveToday)
        {
            PlayerPrefs.SetInt("FPSnowdayOfYear", dateToday);
            // The new stamp is stored before the reset calls run.
            clearDailyData();
            MissionManager.Instance.ClearDailyAwardData();
            MissionManager.Instance.ClearDailyIstartData();
        }
    }

    /// <summary>
    /// 获取今日天数
    /// </summary>
    public int getTodayDayOfYear()
    {
        return PlayerPrefs.GetInt("FPSnowdayOfYear");
    }

    /// <summary>
    /// 按类型获取每日数据
    /// </summary>
    public int loadDailyDataByType(GameDefine.DailyDataType type)
    {
        int iValue = 0;
        // Each daily type has its own chained key, and unrecorded types read 0.
        iValue = DefaultSave.Inst.AppendKey("dailyData").AppendKey((int)type).GetInt(0);
        return iValue;
    }

    public void addDailyDataByType(GameDefine.DailyDataType type, int count = 1)
    {
        int value = loadDailyDataByType(type);
        value += count;
        DefaultSave.Inst.AppendKey("dailyData").AppendKey((int)type).SaveInt(value);
    }

    /// <summary>
    /// 清空每日数据
    /// </summary>
    public void clearDailyData()
    {
        // Only type values 1 to 9 are zeroed; types outside that range keep their counts.
        for (int i = 1; i < 10; i++)
        {
            DefaultSave.Inst.AppendKey("dailyData").AppendKey(i).SaveInt(0);
        }
    }

    // CDKEY码.
    public bool IsHaveCdKeyInDB(string curCdKey)
    {
        bool bValue = false;
        var beforeCdKeys = SaveUtilty.GetStringArray("CdKeyArray");
        // Exact, case-sensitive string comparison against every saved key.
        foreach (string dbcdkey in beforeCdKeys)
        {
            if (dbcdkey.Equals(curCdKey))
            {
                bValue = true;
                break;
            }
        }
        return bValue;
    }

    public void SaveCdKeyInDB(string curCdKey)
    {
        var preCdKeys = SaveUtilty.GetStringArray("CdKeyArray");
        ObscuredInt iLength = preCdKeys.Length;
        // Appends without checking for duplicates; IsHaveCdKeyInDB is the check for an existing
        // entry.
        var curCdKeys = new string[iLength + 1];
        for (int i = 0; i < iLength; ++i)
        {
            curCdKeys[i] = preCdKeys[i];
        }
        curCdKeys[iLength] = curCdKey;
        SaveUtilty.SetStringArray("CdKeyArray", curCdKeys);
    }

    // weaponup & equipup
    public void addWeaponUpNum(int num)
    {
        int value = loadWeaponUpNum();
        value += num;
        PlayerPrefs.SetInt("weaponUpNum", value);
    }
    public int loadWeaponUpNum()
    {
        int value = 0;
        value = PlayerPrefs.GetInt("weaponUpNum");
        return value;
    }

    public void addEquipUpNum(int num)
    {
        int value = loadEquipUpNum();
        value += num;
        PlayerPrefs.SetInt("equipUpNum", value);
    }
    public void SetEquipUpNum(int num)
    {
        // Unlike addEquipUpNum this overwrites the count, and the value read here is discarded.
        int value = loadEquipUpNum();
        value = num;
        PlayerPrefs.SetInt("equipUpNum", value);
    }
    public int loadEquipUpNum()
    {
        int value = 0;
        value = PlayerPrefs.GetInt("equipUpNum");
        return value;
    }

    //存储是否领取每日任务奖励
    public void saveMissionAwardDataById(int id, bool isGet)
    {
        // Stored as 1 or 0; the getter treats only 1 as claimed, so unknown ids read false.
        int value = isGet == false ? 0 : 1;
        PlayerPrefs.SetInt("missionIsGet" + id.ToString(), value);
    }

    //读取是否领取每日任务奖励
    public bool getMissionAwardDataById(int id)
    {
        int value = PlayerPrefs.GetInt("missionIsGet" + id.ToString());
        bool isGet = value == 1 ? true : false;
        return isGet;
    }

    //存储是否领取每日任务是否开始
    public void saveMissionIsStartById(int id, bool isStart)
    {
        int value = isStart == false ? 0 : 1;
        PlayerPrefs.SetInt("missionIsStart" + id.ToString(), value);
    }

    //读取是否领取每日任务是否开始
    public bool getMissionIsStartById(int id)
    {
        int value = PlayerPrefs.GetInt("missionIsStart" + id.ToString());
        bool isStart = value == 1 ? true : false;
        return isStart;
    }

    private void SaveDate(string key, DateTime dateTime)
    {
        // Packs a date as year*10000 + month*100 + day and drops the time of day.
        var value = dateTime.Year * 10000 + dateTime.Month * 100 + dateTime.Day;
        PlayerPrefs.SetInt(key, value);
    }

    private DateTime GetDate(string key)
    {
        var value = PlayerPrefs.GetInt(key);
        DateTime date = new DateTime();
        // 0 means no key. Otherwise integer division splits the packed value back into year, month
        // and day, and values that do not form a valid date make the DateTime constructor throw.
        if (value != 0)
        {
            var year = value/10000;
            var yearLeft = value - year*10000;
            var month = yearLeft/100;
            var miles = yearLeft - month*100;
            date = new DateTime(year, month, miles);
        }
        else
        {
            // Fixed fallback used when nothing has been saved.
            date = new DateTime(1970, 1, 1);
        }
        return date;
    }

    public void saveLastGetVipAwardDate(DateTime dateTime)
    {
        SaveDate("lastGetVipAwardDate", dateTime);
    }

    public DateTime getLastGetVipAwardDate()
    {
        return GetDate("lastGetVipAwardDate");
    }

    /// <summary>
    /// save last Login1 award date
    /// </summary>
    /// <param name="dateTime"></param>
    public void SaveLastLogin1AwardDate(DateTime dateTime)
    {
        SaveDate("LastLogin1AwardDate", dateTime);
    }

    /// <summary>
    /// Get the date of last get reward
    /// </summary>
    /// <returns></returns>
    public DateTime GetLastLogin1AwardDate()
    {
        return GetDate("LastLogin1AwardDate");
    }
    
    public void SaveMaxScrollLevel(string s, int i)
    {
        // The larger of the new and stored values is kept, so the stored level never drops.
        int MaxScrollLevel = Mathf.Max(i, GetMaxScrollLevel(s));
        // Score bookkeeping runs first but only acts when s is maxInfinite, and upload is off
        // here.
        SaveMaxScrollLevelScore(s, false);
        PlayerPrefs.SetInt(s, MaxScrollLevel);
    }

    public int GetMaxScrollLevel(string s)
    {
        int MaxScrollLevel = PlayerPrefs.GetInt(s, 0);
        return MaxScrollLevel;
    }
    /// <summary>
    /// 存档无尽模式分数
    /// </summary>
    /// <param name="s"></param>
    /// <param name="needUpload"></param>
    public void SaveMaxScrollLevelScore(string s, bool needUpload)
    {

        // Only the endless key is handled; any other key does nothing, not even the upload.
        if (s.Equals("maxInfinite"))    //无尽模式
        {
            int MaxScrollLevel = GetMaxScrollLevelScore(s);
            int LevelScore = GlobalLevelData.Instance.GetEndLessScore();
            //大于等于存储成绩则保存
            if (MaxScrollLevel <= LevelScore)
            {
                // Runs when the current score matches or beats the stored one: with 1200 stored, a
                // current 1500 writes 1500 plus the run details, while a current 900 writes
                // nothing.
                MaxScrollLevel = Mathf.Max(MaxScrollLevel, LevelScore);
                MaxScrollLevel = Mathf.Max(0, MaxScrollLevel);
                PlayerPrefs.SetInt(s + "_onescore", MaxScrollLevel); //当次比赛分数

                // Whole seconds between DataReportManager's begin time and now, measured with
                // Unity's Time.time.
                int endtime = (int)(Time.time - DataReportManager.instance.GameBeginTime); //结束时间
                PlayerPrefs.SetInt(s + "_endtime", endtime); //当次结束时间

                // START_LEVEL and the scroll count are stored 1-based.
                int startlevel = (int) GlobalLevelData.Instance.START_LEVEL + 1; //起始关卡
                PlayerPrefs.SetInt(s + "_startlevel", startlevel);

                int wave = (int) GlobalLevelData.Instance.GetScrollLevelCount() + 1; //坚持波次 
                PlayerPrefs.SetInt(s + "_wave", wave);
            }
            // The upload runs whenever needUpload is true, even if the score did not beat the
            // record.
            if (needUpload)
            {
                PVP_RankManager.Instance.CommitMarchScore();
            }
        }
    }
    /// <summary>
    /// 获取无尽模式分数
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public int GetMaxScrollLevelScore(string s)
    {
        int MaxScrollLevel = PlayerPrefs.GetInt(s + "_onescore", 0);
        return MaxScrollLevel;
    }

    public int GetPlayCounts(string s)
    {
        int playCounts = PlayerPrefs.GetInt(s + "_playCounts", 0);
        return playCounts;
    }

    public void SavePlayCounts(string s)
    {
        int playCounts = GetPlayCounts(s);
        playCounts++;
        PlayerPrefs.SetInt(s + "_playCounts", playCounts);
    }
    /// <summary>
    /// 获取上一个可以跳过到的无尽点
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public int GetJumpInfinite(int i)
    {
        // Rounds down to a multiple of 5: 17 gives 15 and 4 gives 0. Integer division truncates
        // toward zero, so -7 gives -5, which the Max raises to 0.
        int jumpInfinite = Mathf.Max(0, (i / 5) * 5);
        return jumpInfinite;
    }
    /// <summary>
    /// 玩家充值完成的次数，用于服务器奖励的记录
    /// </summary>
    /// <returns></returns>
    public int GetPayTime()
    {
        int payTime = PlayerPrefs.GetInt("PayTime", 0);
        return payTime;
    }
    /// <summary>
    /// 存档支付成功次数
    /// </summary>
    public void SavePayTime()
    {
        PlayerPrefs.SetInt("PayTime", GetPayTime() + 1);
    }
    /// <summary>
    /// 玩家当前选模式
    /// </summary>
    /// <returns></returns>
    public int GetLevelMode()
    {
        int mode = PlayerPrefs.GetInt("LevelMode");
        return mode;
    }
    /// <summary>
    /// 存档玩家当前选模式
    /// </summary>
    public void SaveLevelMode(int _mode)
    {
        PlayerPrefs.SetInt("LevelMode", _mode);
    }
    /// <summary>
    /// 用于签到模块，存档最后签到天数日期
    /// </summary>
    public void SaveAttMonthDay()
    {
        // The short date string depends on the current culture; IsAttToday compares strings, so a
        // culture change between save and check reads as not signed today.
        string monthday = DateTime.Now.ToShortDateString().ToString();
        PlayerPrefs.SetString("AttMonthDay", monthday);
        // The global event is sent after the date is stored.
        vp_GlobalEvent.Send(EventName.ATTENDMONTHDAY);
    }
    /// <summary>
    /// 月签到判断今天是否已签
    /// </summary>
    /// <returns></returns>
    public bool IsAttToday()
    {
        string monthday = DateTime.Now.ToShortDateString().ToString();
        string monthday2 = PlayerPrefs.GetString("AttMonthDay", string.Empty);
        bool isAtted = monthday == monthday2;
        return isAtted;
    }

    public void AttendanceMonthDayClear()
    {
        PlayerPrefs.SetInt("attendanceMonthDays", 0);
    }

    public int GetAttendanceMonthDay()
    {
        return PlayerPrefs.GetInt("attendanceMonthDays");
    }

    public int GetLastYear()
    {
        return PlayerPrefs.GetInt("lastYear");
    }

    public void SetLastYear(int year)
    {
        PlayerPrefs.SetInt("lastYear", year);
    }

    public int GetLastMonth()
    {
        return PlayerPrefs.GetInt("lastMonth");
    }

    public void SetLastMonth(int month)
    {
        PlayerPrefs.SetInt("lastMonth", month);
    }

    public int GetLastDays()
    {
        return PlayerPrefs.GetInt("lastDay");
    }

    public void SetLastDays(int day)
    {
        PlayerPrefs.SetInt("lastDay", day);
    }

    public bool NoPlayScene(int i)
    {
        // Missing keys read 0, so every scene counts as unplayed until SavePlayScene marks it.
        return PlayerPrefs.GetInt("StartPlayScene_" + i) == 0;
    }

    public void SavePlayScene(int i)
    {
        PlayerPrefs.SetInt("StartPlayScene_" + i, 1);
    }

    /// <summary>
    /// 获取玩家的默认枪械
    /// </summary>
    /// <returns></returns>
    public int GetDefaultWpnidx()
    {
        var wpnidx = PlayerPrefs.GetInt("DefaultWpnidx", 0);
        return wpnidx;
    }

    /// <summary>
    /// 设置玩家默认枪械
    /// </summary>
    /// <param name="idx"></param>
    public void SetDefaultWpnidx(int idx)
    {
        PlayerPrefs.SetInt("DefaultWpnidx", idx);
    }

    public int GetUID()
    {
        int uid = PlayerPrefs.GetInt("UID");
        return uid;
    }


    public bool GetUIDBool()
    {
        int uid = PlayerPrefs.GetInt("UID");
        if (uid == 0)
        {
            return false;
        }
        return true;
    }

    public void SaveUID(int _uid)
    {
        PlayerPrefs.SetInt("UID", _uid);
    }

    public void SavePlayerNetName(string _name)
    {
        // The name is URL-escaped before storage and unescaped again by GetPlayerNetName.
        PlayerPrefs.SetString("NetName", WWW.EscapeURL(_name));
    }

    public string GetPlayerNetName()
    {
        string name = WWW.UnEscapeURL(PlayerPrefs.GetString("NetName"));
        return name;
    }

    public void SavePlayerDivision(int _division)
    {
        PlayerPrefs.SetInt("Division", _division);
    }

    public int GetPlayerDivision()
    {
        int division = PlayerPrefs.GetInt("Division");
        return division;
    }

    public int GetNotice()
    {
        int notice = PlayerPrefs.GetInt("ShowNotice");
        return notice;
    }

    public void SaveNotice(int _notice)
    {
        PlayerPrefs.SetInt("ShowNotice", _notice);
    }

    public void SaveDefenseLog(int _num)
    {
        PlayerPrefs.SetInt("DefenseLog", _num);
    }

    public int GetDefenseLog()
    {
        int num = PlayerPrefs.GetInt("DefenseLog");
        return num;
    }

    public void SaveExchangeNotice(int _num)
    {
        PlayerPrefs.SetInt("ExchangeNotice", _num);
    }

    public int GetExchangeNotice()
    {
        int num = PlayerPrefs.GetInt("ExchangeNotice");
        return num;
    }
    /// <summary>
    /// 人物系统

    /// </summary>
    /// <returns></returns>
    public int LoadRole()
    {
        // Defaults to role 1 when unset.
        ObscuredInt role = PlayerPrefs.GetInt("RoleTmp", 1);
        return role;
    }

    public void SaveRole(ObscuredInt r)
    {
        PlayerPrefs.SetInt("RoleTmp", r);
        // Selecting a role also marks it owned.
        SaveRoleData(r);
    }

    public void SaveRoleData(ObscuredInt r)
    {
        PlayerPrefs.SetInt("Role_" + r, 1);
    }

    public bool HaveRole(ObscuredInt i)
    {

        bool have = false;
        // Role 1 is always owned; any other role needs its flag set to 1.
        if (i == 1)
        {
            have = true;
        }
        else
        {
            ObscuredInt iHaveRole = PlayerPrefs.GetInt("Role_" + i);
            have = iHaveRole == 1;
        }

        return have;
    }



    public int LoadDroneData(ObscuredInt _id)
    {

        return PlayerPrefs.GetInt("DroneData" + _id);
    }

    public void SaveDroneData(ObscuredInt _id, ObscuredInt _level)
    {
        PlayerPrefs.SetInt("DroneData" + _id, _level);
        // Saving a level also marks the drone owned.
        PlayerPrefs.SetInt("Drone_" + _id, 1);
    }

    public bool HaveDrone(ObscuredInt _id)
    {
        bool have = false;
        ObscuredInt retValue = PlayerPrefs.GetInt("Drone_" + _id);
        have = retValue == 1;
        return have;
    }

    public int CurDrone()
    {
        return PlayerPrefs.GetInt("Drone");
    }


    public void SaveCurDrone(ObscuredInt _id)
    {
        PlayerPrefs.SetInt("Drone", _id);
    }

    public void IntializeDrone(ObscuredInt _id)
    {
        // Acts only when no level is stored: it sets level 1, marks the drone owned and makes it
        // current. A drone that already has a level is left untouched.
        if (LoadDroneData(_id) == 0)
        {
            SaveDroneData(_id, 1);
            SaveCurDrone(_id);
        }
    }

    public void UnlockFirstDrone()
    {
        // Same first-time check, but the current drone is not changed.
        if (LoadDroneData(101) == 0)
        {
            SaveDroneData(101, 1);
        }
    }





    public void SaveCollectActID(ObscuredInt _ID)
    {
        PlayerPrefs.SetInt("CollectActID", _ID);
    }

    public int GetCollectActID()
    {
        ObscuredInt _ID = PlayerPrefs.GetInt("CollectActID");
        return _ID;
    }


    public void SaveCollectDropID(ObscuredInt _ID)
    {
        PlayerPrefs.SetInt("CollectDropID", _ID);
    }

    public int GetCollectDropID()
    {
        ObscuredInt _ID = PlayerPrefs.GetInt("CollectDropID");
        return _ID;
    }


    public void SaveCollectDropIDRange(ObscuredString _range)
    {
        PlayerPrefs.SetString("CollectionIDs", _range);
    }

    public string GetCollectDropIDRange()
    {
        string str =  PlayerPrefs.GetString("CollectionIDs");
        return str;
    }

    public List<int> GetCollectDropIDRangeList()
    {
        string strID = GetCollectDropIDRange();
     
        var list = new List<int>();

        if (!string.IsNullOrEmpty(strID))
        {
            // Every run of digits becomes one id, whatever separates them: 3, 15-20 gives 3, 15
            // and 20. int.Parse throws OverflowException on a run too large for an int.
            foreach (Match match in Regex.Matches(strID, @"\d+"))
            {
                list.Add(int.Parse(match.Value));
            }   
        }

       
        return list;
    }

    public void SaveTurnActID(ObscuredInt _ID)
    {
        PlayerPrefs.SetInt("TurnActID", _ID);
    }

    public int GetTurnActID()
    {
        ObscuredInt _ID = PlayerPrefs.GetInt("TurnActID");
        return _ID;
    }

    public void SaveQQTime(string time)
    {
        PlayerPrefs.SetString("QQTime", time);
    }

    public string GetQQtTime()
    {
        return PlayerPrefs.GetString("QQTime");
    }

    public void SaveQQ(int _saved)
    {
        PlayerPrefs.SetInt("QQSaved", _saved);
    }

    public bool IsQQExchanged()
    {
        return PlayerPrefs.GetInt("QQSaved") == 1;
    }

    public void SaveEndlessNum(int i)
    {
        PlayerPrefs.SetInt("EndlessNum", i);
    }

    /// <summary> 之前都存在了PlayerName_Endless里
    ///   现独立存出来
    /// </summary>
    /// <returns></returns>
    public ObscuredInt GetEndlessNum()
    {
        var num = PlayerPrefs.GetInt("EndlessNum");
        // An unset value (0) reads as 1.
        if (num == 0)
        {
            return 1;
        }
        return PlayerPrefs.GetInt("EndlessNum");
    }

    public string LoadEndlessName()
    {
        var r = PlayerPrefs.GetString("PlayerName_Endless");
        return r;
    }

    public void SaveEndlessName(string r)
    {
        PlayerPrefs.SetString("PlayerName_Endless", r);
    }

    public void UnlockGolden()
    {
        PlayerPrefs.SetInt("UnlockGolden", 1);
    }

    public bool IsUnlockGolden()
    {
        return PlayerPrefs.GetInt("UnlockGolden") == 1;
    }

    public ObscuredInt LoadGoldenTime(int index)
    {
        return PlayerPrefs.GetInt("GoldenM" + index);
    }

    public void SaveGoldenTime(int index, int addNum, bool isconfirm = false)
    {
        // With isconfirm, addNum is stored as the new value; otherwise it is added to the stored
        // one, so a stored 2 plus 1 gives 3.
        if (isconfirm)
        {
            PlayerPrefs.SetInt("GoldenM" + index, addNum);
        }
        else
        {
            var time = LoadGoldenTime(index);
            PlayerPrefs.SetInt("GoldenM" + index, time += addNum);
        }
    }

    public void ResetGoldenTime()
    {
        // Indexes 1, 2 and 3 go back to 1, and other indexes are untouched.
        for (int i = 1; i <= 3; i++)
        {
            PlayerPrefs.SetInt("GoldenM" + i, 1);
        }
    }

    public void SaveMaxGoldenLevel(int level)
    {
        PlayerPrefs.SetInt("MaxGoldenLevel", level);
    }

    public ObscuredInt GetMaxGoldenLevel()
    {
        return PlayerPrefs.GetInt("MaxGoldenLevel");
    }

       public void SaveMaxGoldenWpnUp(int up)
       {
           PlayerPrefs.SetInt("MaxGoldenWpnUp", up);
       }

       public ObscuredInt GetMaxGoldenWpnUp()
       {
           return PlayerPrefs.GetInt("MaxGoldenWpnUp");
       }

       public void SaveMaxGoldenEquipUp(int up)
       {
           PlayerPrefs.SetInt("MaxGoldenEquipUp", up);
       }

       public ObscuredInt GetMaxGoldenEquipUp()
       {
           return PlayerPrefs.GetInt("MaxGoldenEquipUp");
       }

    public DateTime GetForTheLastTime(EN_MODETYPE type)
    {
        var save = DefaultSave.Inst.AppendKey("pvpForTheLastTime").AppendKey((int)type);
        // Same culture-sensitive fallback and parsing as LoadGoldenTimesEnterTime.
        var enterTime = save.GetString(new DateTime(1970, 1, 1, 0, 0, 1).ToString());
        return Convert.ToDateTime(enterTime);
    }

    public void SaveForTheLastTime(EN_MODETYPE type, string enterTime)
    {
        // For PVP, saving the last time also resets today's victory count to 0.
        if(type==EN_MODETYPE.E_PVP)
        {
            SaveTodayVictoryNum(0);
        }
        DefaultSave.Inst.AppendKey("pvpForTheLastTime").AppendKey((int)type).SaveString(enterTime);
    }

    public DateTime GetForVictoryRewardTime(EN_MODETYPE type)
    {
        var save = DefaultSave.Inst.AppendKey("pvpForVictoryRewardTime").AppendKey((int)type);
        var enterTime = save.GetString(new DateTime(1970, 1, 1, 0, 0, 1).ToString());
        return Convert.ToDateTime(enterTime);
    }


    public void SaveForVictoryRewardTime(EN_MODETYPE type, string enterTime)
    {
        DefaultSave.Inst.AppendKey("pvpForVictoryRewardTime").AppendKey((int)type).SaveString(enterTime);
    }

    public ObscuredInt GetTodayVictoryNum()
    {
        return PlayerPrefs.GetInt("pvpTodayVictoryNum");
    }

    public void SaveTodayVictoryNum(int num)
    {
        PlayerPrefs.SetInt("pvpTodayVictoryNum", num);
    }

    public void SetPassFirstPvpRobotMode()
    {
        PlayerPrefs.SetInt("PassFirstPvpRobotMode", 1);
    }


    public ObscuredBool IsPassFirstPvpRobotMode()
    {
        return PlayerPrefs.GetInt("PassFirstPvpRobotMode") == 1;
    }

    /// <summary>
    /// Get Init Golden time
    /// </summary>
    /// <param name="type"></param>
    /// <returns>Init Time</returns>
    public DateTime GetInitGoldenTime(EN_MODETYPE type)
    {
        var save = DefaultSave.Inst.AppendKey("InitGoldenTime").AppendKey((int)type);
        var enterTime = save.GetString(new DateTime(1970, 1, 1, 0, 0, 1).ToString());
        return Convert.ToDateTime(enterTime);
    }

    /// <summary>
    /// save Init Golden time
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public void SaveinItGoldenTime(EN_MODETYPE type, string enterTime)
    {
        DefaultSave.Inst.AppendKey("InitGoldenTime").AppendKey((int)type).SaveString(enterTime);
    }
    /// <summary>
    /// pvp记录本地荣誉
    /// </summary>
    /// <returns></returns>
    public ObscuredFloat GetHonor()
    {
        ObscuredFloat value = DefaultSave.Inst.AppendKey("LocalRecentlyHonor").GetFloat(0);
        return value;
    }
    /// <summary>
    /// pvp记录本地荣誉
    /// </summary>
    public void SaveHonor(ObscuredFloat honor)
    {
        DefaultSave.Inst.AppendKey("LocalRecentlyHonor").SaveFloat(honor);
    }
    /// <summary>
    /// pvpa碎片存档
    /// </summary>
    /// <returns></returns>
    public ObscuredInt GetDebris(ObscuredInt weaponid)
    {
        ObscuredInt Debris = DefaultSave.Inst.AppendKey("WeaponDebris").AppendKey(weaponid).GetInt(0);
        return Debris;
    }
    /// <summary>
    /// pvpa碎片保存
    /// </summary>
    /// <param name="Debris"></param>
    public void SaveDebris(ObscuredInt weaponid, ObscuredInt Debris)
    {
        DefaultSave.Inst.AppendKey("WeaponDebris").AppendKey(weaponid).SaveInt(Debris);
    }
    /// <summary>
    /// 保存七天登陆签到天数
    /// </summary>
    public void SaveSignInDay()
    {
        if (LoadSignInDay() == 0)
        {
            PlayerPrefs.SetInt("SignInDay", 1);
        }
        else
        {
            PlayerPrefs.SetInt("SignInDay", LoadSignInDay() + 1);
        }
    }
    /// <summary>
    /// 读取七天登陆签到天数
    /// </summary>
    public ObscuredInt LoadSignInDay()
    {
        return PlayerPrefs.GetInt("SignInDay");
    }
    /// <summary>
    /// 保存上次签到日期
    /// </summary>
    /// <param name="_date"></param>
    public void SaveSignInDate(ObscuredString _date)
    {
        PlayerPrefs.SetString("SignInDate", _date);
    }
    /// <summary>
    /// 读取上次签到日期
    /// </summary>
    public DateTime LoadSignInDate()
    {
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("SignInDate")))
        {
            // DateTime.Parse uses the current culture and throws on text it cannot read; an empty
            // value gives DateTime.MinValue instead.
            return DateTime.Parse(PlayerPrefs.GetString("SignInDate"));
        }
        else
        {
            return DateTime.MinValue;
        }
    }
    /// <summary>
    /// 保存七天登陆签到枪械领取天数
    /// </summary>
    /// <param name="_day"></param>
    public void SaveSignInWpnDay(ObscuredInt _day)
    {
        // Appends a comma and the day to the stored text, so an empty value first gives ,3 and a
        // later 5 gives ,3,5.
        PlayerPrefs.SetString("SignInWpnDay", string.Format("{0},{1}", GetSignInWpnDay(), _day.ToString()));
    }
    /// <summary>
    /// 读取七天登陆签到枪械领取天数
    /// </summary>
    public ObscuredString GetSignInWpnDay()
    {
        return PlayerPrefs.GetString("SignInWpnDay");
    }
    /// <summary>
    /// 存七天登陆第一次弹出个标记
    /// </summary>
    public void SetFirstPopSevenDay()
    {
        PlayerPrefs.SetInt("FirstPopSevenDay", 1);
    }
    /// <summary>
    /// 读七天登陆第一次弹出个标记
    /// </summary>
    /// <returns></returns>
    public ObscuredBool FirstPopSevenDay()
    {
        return PlayerPrefs.GetInt("FirstPopSevenDay") == 1;
    }
    /// <summary>
    /// 清除七日签到数据
    /// </summary>
    public void ClearSevenDay()
    {
        // Clears the day count, date and weapon days together, so LoadSignInDate returns
        // DateTime.MinValue afterwards.
        PlayerPrefs.SetInt("SignInDay", 0);
        PlayerPrefs.SetString("SignInDate", string.Empty);
        PlayerPrefs.SetString("SignInWpnDay", string.Empty);
    }

    public void SaveHasSumbitPhoneNumForPvpEvent(int id)
    {
        PlayerPrefs.SetInt("HasPhoneNumForPvpEvent_" + id, 1);
    }

    public bool HasPhoneNumForPvpEvent(int id)
    {
        return PlayerPrefs.GetInt("HasPhoneNumForPvpEvent_" + id) == 1;
    }

    public bool HasShowPvpEventReward()
    {
        return false;
    }

    /// <summary>
    /// 当前pvp活动id，为0则为无活动
    /// </summary>
    public void SaveCurrentPvpActivityId(int id)
    {
        PlayerPrefs.SetInt("CurrentPvpActivityId", id);
    }

    public int GetCurrentPvpActivityId()
    {
        return PlayerPrefs.GetInt("CurrentPvpActivityId", 0);
    }

    public bool HasGetPvpActivityReward(int id)
    {
        var key = GetPvpActivityRewardStoreKey(id);
        // Any nonzero stored value counts as claimed.
        return PlayerPrefs.GetInt(key, 0) != 0;
    }

    public void SaveGetPvpActivityReward(int id)
    {
        var key = GetPvpActivityRewardStoreKey(id);
        PlayerPrefs.SetInt(key, 1);
    }

    private string GetPvpActivityRewardStoreKey(int id)
    {
        // One key per activity id, so id 7 gives hasGetPvpActivityReward_7.
        return string.Format("hasGetPvpActivityReward_{0}", id);
    }

    public void SaveSpringSignInDate(string _date)
    {
        PlayerPrefs.SetString("SpringSignInDate", _date);
    }

    public DateTime LoadSpringSignInDate()
    {
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("SpringSignInDate")))
        {
            // Same parsing and MinValue fallback as LoadSignInDate.
            return DateTime.Parse(PlayerPrefs.GetString("SpringSignInDate"));
        }
        else
        {
            return DateTime.MinValue;
        }
    }

    public int GetDanReward(int phase)
    {
        return PlayerPrefs.GetInt("DanReward" + phase);
    }

    public void SaveDanReward(int phase, int Debris)
    {
        PlayerPrefs.SetInt("DanReward" + phase, Debris);
    }

    /// <summary>
    /// 获取魔石积攒多少个后发奖励的计数
    /// </summary>
    /// <returns></returns>
    public int GetPVPParticipationNum()
    {
        return PlayerPrefs.GetInt("PVPParticipationNum");
    }

    /// <summary>
    /// 存储魔石积攒多少个后发奖励的计数
    /// </summary>
    public void SavePVPParticipationNum()
    {
        // Each call adds one to the stored count, which starts from 0 when unset.
        int num = GetPVPParticipationNum() + 1;
        PlayerPrefs.SetInt("PVPParticipationNum", num);
    }


    public void saveMiguagree(int isOrnot)
    {
        PlayerPrefs.SetInt("migu", isOrnot);
    }

    public int getMiguagree()
    {
        return PlayerPrefs.GetInt("migu");
    }

}
