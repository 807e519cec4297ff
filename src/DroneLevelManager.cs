/*
 * Holds drone upgrade rules behind a lazily created singleton. GetDroneLevelData reads a level's
 * gold, diamond, success-rate and cost-row fields from uac_lvup_cost, and its material list from
 * cost. IsMaterEnough and CostMater then check and take those materials by walking RequsetCount
 * entries. The gold and diamond checks go through PlayerDataManager's change calls.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;


public class DroneLevelManager  {
    private static DroneLevelManager m_instance;
    private static readonly object lockHelper = new object();

    /// <summary>
    /// 获取实例
    /// </summary>
    public static DroneLevelManager Instance
    {
        get
        {
            // The outer check skips the lock once the instance exists; the inner one stops two
            // threads that both saw null from creating two instances.
            if (m_instance == null)
                lock (lockHelper)
                    if (m_instance == null)
                        m_instance = new DroneLevelManager();

            return m_instance;
        }
    }



    /// <summary>
    /// 根据等级获取无人机升级数据
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public ST_DroneLevel GetDroneLevelData(int level)
    {
        ST_DroneLevel retData = new ST_DroneLevel();
        retData.Level = level;
        retData.NeedGold = uac_lvup_cost.Instance().getIntById(retData.Level.ToString(), "uac_up_gold");
        retData.NeedDiamond = uac_lvup_cost.Instance().getIntById(retData.Level.ToString(), "uac_up_diamond");
        retData.Success = uac_lvup_cost.Instance().getFloatById(retData.Level.ToString(), "uac_success");
        retData.CostID =  uac_lvup_cost.Instance().getById(retData.Level.ToString(), "cost_ID");
        //获取所需材料
        retData.RequsetCount = cost.Instance().getIntById(retData.CostID, "cost_type");
        // With no materials the method returns early and leaves RequsetMaters unassigned; the
        // other methods loop only up to RequsetCount, so they never read it.
        if (retData.RequsetCount <= 0)
        {
            return retData;
        }
        retData.RequsetMaters = new ST_MATERS[retData.RequsetCount];
        for (int i = 0; i < retData.RequsetCount; i++)
        {
            // Material columns are one-based: entry 0 reads obj_ID_1 and obj_nub_1, and entry 1
            // reads obj_ID_2 and obj_nub_2.
            retData.RequsetMaters[i].m_id = cost.Instance().getIntById(retData.CostID, string.Format("obj_ID_{0}", i+1));
            retData.RequsetMaters[i].m_count = cost.Instance().getIntById(retData.CostID, string.Format("obj_nub_{0}", i+1));
        }

        return retData;
    }

    /// <summary>
    /// 判断金币是否足够
    /// </summary>
    /// <param name="needGold"></param>
    /// <returns></returns>
    public bool IsGoldEnough(int needGold)
    {
        // The check is the MoneyChange call itself with the negated amount, so whatever that call
        // does to the balance happens here; its bool is returned as it is.
        if (PlayerDataManager.GetInstance().MoneyChange(-needGold))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 判断钻石是否足够
    /// </summary>
    /// <param name="needDiamond"></param>
    /// <returns></returns>
    public bool IsDiamondEnough(int needDiamond)
    {
        // Same pattern as IsGoldEnough, passing the negated amount to DiamondsChange.
        if (PlayerDataManager.GetInstance().DiamondsChange(-needDiamond))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 无人机升级是否足够
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool IsMaterEnough(ST_DroneLevel data)
    {

        for(int i = 0; i < data.RequsetCount; i++)
        {
            int itemNum = ItemManager.instance.getItemNumById(data.RequsetMaters[i].m_id);
            // Stops at the first material the player holds fewer of than required.
            if (itemNum < data.RequsetMaters[i].m_count)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 扣除材料
    /// </summary>
    /// <param name="data"></param>
    public void CostMater(ST_DroneLevel data)
    {
        for (int i = 0; i < data.RequsetCount; i++)
        {
            ItemManager.instance.AddItem(data.RequsetMaters[i].m_id, -data.RequsetMaters[i].m_count);
        }
    }

    /// <summary>
    /// 根据无人机等级读取对应配置等级
    /// </summary>
    /// <param name="_level"></param>
    /// <returns></returns>
    public string DroneLevel(int _level)
    {
        string pupilsLevel = string.Empty;
        // Returns the first of four uac_prefab thresholds that is at or above the level. With
        // thresholds 10, 20, 30, 40, level 15 gives "20"; a level above every threshold gives an
        // empty string.
        for (int i = 0; i < 4; i++)
        {
            int dromLevel = uac_prefab.Instance().getInt(i, "uac_lv");
            if (_level <= dromLevel)
            {
                pupilsLevel = dromLevel.ToString();
                break ;
            }
        }
        return pupilsLevel;
    }
}
