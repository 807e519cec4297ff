/*
 * Holds one piece of equipment's upgrade state, built from three config tables. The equip table
 * gives base stats in m_mainData, equip_up has one row per (equip_ID, equip_LV), and cost lists
 * the materials for each cost_ID. The constructor starts at level 1, loads the highest-level row
 * and sets m_isMax, but leaves m_nowData and m_nextData empty. SetUpData must run before
 * CheckMater, CostMater or CheckUpgradeCondition read m_nowData. LevelUp and OnceMaxLevel change
 * the level, refresh the max flag, then reload the rows.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EquipUIData
{
    public struct ST_EQUIPINFO
    {
        public int m_id;
        /// <summary>
        /// ObscuredInt comes from the anti-cheat library and converts implicitly to and from int.
        /// </summary>
        public ObscuredInt m_level;
        public int m_power;//equip_combat_add
        public int m_type;
        public string m_name;
        public int m_hp;//hero_HP_add
        public float m_defense;//hero_def_add
        public float m_crit;//hero_crit_add
        public float m_reloadSpeed;//hero_reload_speed_add
        public float m_cool;//hero_item_cool_add
        public float m_heroSpeed;//hero_speed_add
        public float m_itemPower;//hero_item_power_add
        public float m_hero_wpn;
        public ObscuredInt m_need_gold;
        /// <summary>
        /// Set to -1 in the table to hide quick upgrade; see IsShowQuickUpgrade.
        /// </summary>
        public ObscuredInt m_need_diamond;
        /// <summary>
        /// Number of material entries, read from the cost table's "cost_type" column; it matches
        /// the length of m_request_maters.
        /// </summary>
        public ObscuredInt m_request_count;
        public ST_EQUIPREQUESTINFO[] m_request_maters;
        /// <summary>
        /// Probability from 0 to 1 that one upgrade attempt succeeds; CanSuccess compares it
        /// against a random roll.
        /// </summary>
        public float m_success;//equip_success
        public string m_costID;
    }
    public struct ST_EQUIPREQUESTINFO
    {
        public ObscuredInt m_id;
        public ObscuredInt m_count;
    }

    /// <summary>
    /// Only the id, type, name, base stats and m_level are used from this; m_level is the
    /// equipment's current level.
    /// </summary>
    public ST_EQUIPINFO m_mainData;//装备id、type、name
    public ST_EQUIPINFO m_nowData;//当前的等级信息
    public ST_EQUIPINFO m_nextData;//下一个等级的信息
    public ST_EQUIPINFO m_maxData;//最高等级信息
    /// <summary>
    /// SetEquipMaxState only ever sets this to true and nothing resets it.
    /// </summary>
    public bool m_isMax;//是否满级

    // 构造函数
    public EquipUIData(int id)
    {
        // 获取默认等级信息
        string stId = id.ToString();
        m_mainData.m_level = 1;
        m_mainData.m_id = id;
        m_mainData.m_type = equip.Instance().getIntById(stId, "equip_type");
        m_mainData.m_name = equip.Instance().getById(stId, "equip_name");
        m_mainData.m_power = equip.Instance().getIntById(stId, "equip_combat");
        m_mainData.m_hp = equip.Instance().getIntById(stId, "hero_HP_add");
        m_mainData.m_defense = equip.Instance().getFloatById(stId, "hero_def_add");
        m_mainData.m_crit = equip.Instance().getFloatById(stId, "hero_crit_add");
        m_mainData.m_reloadSpeed = equip.Instance().getFloatById(stId, "hero_reload_speed_add");
        m_mainData.m_cool = equip.Instance().getFloatById(stId, "hero_item_cool_add");
        m_mainData.m_heroSpeed = equip.Instance().getFloatById(stId, "hero_speed_add");
        m_mainData.m_itemPower = equip.Instance().getFloatById(stId, "hero_item_power_add");
        m_mainData.m_hero_wpn = equip.Instance().getFloatById(stId, "hero_wpn_add");

        // 计算最大等级
        SetMaxData();

        // 设置装备是否达到最大等级
        SetEquipMaxState();
    }

    #region public function
    // 强化是否成功
    public bool CanSuccess()
    {
        // Example: with m_success 0.3, any roll from 0 to 0.3 succeeds, about 30% of attempts.
        bool isSuccess = Random.Range(0.0f, 1.0f) <= m_nowData.m_success;
        return isSuccess;
    }
    // 检查材料是否足够
    public bool CheckMater()
    {

        // Stops at the first material that is short. An empty material list returns true.
        for (int i = 0; i < m_nowData.m_request_maters.Length; i++)
        {
            int count = ItemManager.instance.getItemNumById(m_nowData.m_request_maters[i].m_id);
            if (count < m_nowData.m_request_maters[i].m_count)
            {
                return false;
            }
        }
        return true;
    }
    // 扣除材料
    public void CostMater()
    {
        for (int i = 0; i < m_nowData.m_request_maters.Length; i++)
        {
            GameDefine.ObjectInfo tempObjectItemInfo = new GameDefine.ObjectInfo();
            tempObjectItemInfo.objectId = m_nowData.m_request_maters[i].m_id;
            // Deducts by adding a negative amount, so a requirement of 5 becomes objectNum -5.
            tempObjectItemInfo.objectNum = -m_nowData.m_request_maters[i].m_count;
            tempObjectItemInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
            AddObjectManager.Instance.AddObjectByObjectInfo(tempObjectItemInfo, 7);
        }
    }
    // 是否显示快速强化
    public bool IsShowQuickUpgrade()
    {
        if (m_nowData.m_need_diamond == -1)
        {
            // 直接点击强化
            return false;
        }
        else
        {
            // 先判断
            return true;
        }
    }
    // 检查强化条件
    public bool CheckUpgradeCondition()
    {
        bool isMaterEnough = true;  // 材料足够
        bool isMoneyEnough = true;  // 金钱足够
        // Gold is cast to int before comparing with the ObscuredInt cost.
        if ((int)PlayerDataManager.GetInstance().GoldMoney < m_nowData.m_need_gold)
        {
            // 金钱不足
            isMoneyEnough = false;
        }
        // Materials are checked only when there are some and the equipment isn't maxed; otherwise
        // isMaterEnough stays true.
        if (m_nowData.m_request_count > 0 && !m_isMax)
        {
            for (int i = 0; i < m_nowData.m_request_maters.Length; i++)
            {
                int count = ItemManager.instance.getItemNumById(m_nowData.m_request_maters[i].m_id);
                if (count < m_nowData.m_request_maters[i].m_count)
                {
                    // 材料不足
                    isMaterEnough = false;
                    break;
                }
            }
        }
        // A maxed item always returns false, whatever the gold and materials.
        return (isMaterEnough && isMoneyEnough) && !m_isMax;
    }
    // 得到装备可强化次数
    public int GetEquipCanUpCout()
    {
        // Example: max level 10 and current level 3 give 7 remaining upgrades.
        return m_maxData.m_level - m_nowData.m_level;
    }
    // 强化成功直接等级+1
    public void LevelUp()
    {
        // The order matters: the max flag is updated before SetUpData so that SetUpData skips the
        // next-level lookup once the equipment is maxed.
        m_mainData.m_level++;
        SetEquipMaxState();
        SetUpData();
    }
    // 一键满级
    public void OnceMaxLevel()
    {
        m_mainData.m_level = m_maxData.m_level;
        SetEquipMaxState();
        SetUpData();
    }
    // 金钱是否足够
    public bool IsMoneyEnough()
    {
        if ((int)PlayerDataManager.GetInstance().GoldMoney >= m_nowData.m_need_gold)
        {
            return true;
        }
        return false;
    }
    // 设置装备是否达到最大等级
    public void SetEquipMaxState()
    {
        // Uses >= so any level at or past the table's highest counts as max.
        if (m_mainData.m_level >= m_maxData.m_level)
        {
            m_isMax = true;
        }
    }
    // 获取其他信息根据索引
    public float GetOtherInfo(int type, int index)
    {
        // An unknown type leaves a zeroed struct and an unknown index leaves ret at 0, so both
        // return 0.
        ST_EQUIPINFO startemp = new ST_EQUIPINFO();
        float ret = 0;
        switch (type)
        {
            // Type picks the record (0 base, 1 current, 2 next, 3 max); index picks the stat (0
            // crit, 1 reload, 2 cooldown, 3 speed, 4 item power).
            case 0: startemp = m_mainData; break;
            case 1: startemp = m_nowData; break;
            case 2: startemp = m_nextData; break;
            case 3: startemp = m_maxData; break;
        }
        switch (index)
        {
            case 0: ret = startemp.m_crit; break;
            case 1: ret = startemp.m_reloadSpeed; break;
            case 2: ret = startemp.m_cool; break;
            case 3: ret = startemp.m_heroSpeed; break;
            case 4: ret = startemp.m_itemPower; break;
        }
        return ret;
    }
    // 根据升级情况设置数值
    public void SetUpData()
    {
        m_nowData = GetEquipInfoById(GetEquipIndexByLevel(m_mainData.m_level));
        if (!m_isMax)
        {
            // At max level there is no next row, so m_nextData keeps whatever it held before.
            m_nextData = GetEquipInfoById(GetEquipIndexByLevel(m_mainData.m_level + 1));
        }
    }
    // 根据该装备等级得到对应属性表的索引值
    public int GetEquipIndexByLevel(int level)
    {
        // Linear scan of equip_up that returns the first row matching both this id and the level.
        for (int i = 0; i < equip_up.Instance().num(); ++i)
        {
            if (equip_up.Instance().getInt(i, "equip_LV") == level 
                && equip_up.Instance().getInt(i, "equip_ID") == m_mainData.m_id)//同时保证了id值
            {
                return i;
            }
        }
        return -1;
    }
    // 得到对应索引值的装备数据信息
    public ST_EQUIPINFO GetEquipInfoById(int index)
    {
        ST_EQUIPINFO equipInfoTemp = new ST_EQUIPINFO();
        equipInfoTemp.m_id = equip_up.Instance().getInt(index, "equip_ID");
        equipInfoTemp.m_level = equip_up.Instance().getInt(index, "equip_LV");
        equipInfoTemp.m_power = equip_up.Instance().getInt(index, "equip_combat_add");
        equipInfoTemp.m_hp = equip_up.Instance().getInt(index, "hero_HP_add");
        equipInfoTemp.m_defense = equip_up.Instance().getFloat(index, "hero_def_add");
        equipInfoTemp.m_crit = equip_up.Instance().getFloat(index, "hero_crit_add");
        equipInfoTemp.m_reloadSpeed = equip_up.Instance().getFloat(index, "hero_reload_speed_add");
        equipInfoTemp.m_cool = equip_up.Instance().getFloat(index, "hero_item_cool_add");
        equipInfoTemp.m_heroSpeed = equip_up.Instance().getFloat(index, "hero_speed_add");
        equipInfoTemp.m_itemPower = equip_up.Instance().getFloat(index, "hero_item_power_add");
        equipInfoTemp.m_need_diamond = equip_up.Instance().getInt(index, "equip_diamond");
        equipInfoTemp.m_need_gold = equip_up.Instance().getInt(index, "equip_gold");
        equipInfoTemp.m_costID = equip_up.Instance().get(index, "cost_ID");
        // The cost row's "cost_type" gives the material count. For example, 2 reads
        // obj_ID_1/obj_nub_1 and obj_ID_2/obj_nub_2.
        equipInfoTemp.m_request_count = cost.Instance().getIntById(equipInfoTemp.m_costID, "cost_type");
        equipInfoTemp.m_request_maters = new ST_EQUIPREQUESTINFO[equipInfoTemp.m_request_count];
        for (int i = 1; i <= equipInfoTemp.m_request_count; i++)
        {
            // Table columns are numbered from 1 and the array from 0, hence i - 1.
            equipInfoTemp.m_request_maters[i - 1].m_id = cost.Instance().getIntById(equipInfoTemp.m_costID, "obj_ID_" + i.ToString());
            equipInfoTemp.m_request_maters[i - 1].m_count = cost.Instance().getIntById(equipInfoTemp.m_costID, "obj_nub_" + i.ToString());
        }
        equipInfoTemp.m_success = equip_up.Instance().getFloat(index, "equip_success");
        
        return equipInfoTemp;
    }
    // 计算最大等级和相应的数据信息
    public void SetMaxData()
    {
        int index = 0;
        int iTemp = 0;
        // Keeps the row with the highest equip_LV for this id; if two rows share that level, the
        // first one wins because the comparison is strict.
        for (int i = 0; i < equip_up.Instance().num(); ++i)
        {
            if (equip_up.Instance().getInt(i, "equip_ID") == m_mainData.m_id //同时保证了id值，索引值
                && equip_up.Instance().getInt(i, "equip_LV") > iTemp)
            {
                iTemp = equip_up.Instance().getInt(i, "equip_LV");
                index = i;

            }
        }
        m_maxData = GetEquipInfoById(index);
    }
    #endregion
}
