/*
 * Keeps the five gear pieces' upgrade state in memory and mirrors their levels into the player
 * save. Init must run first: it builds one EquipUIData per id 201..205, restores each level from
 * its saved code, saves, and recomputes player stats. Every upgrade path (gold roll, diamond,
 * free, max-out) ends in Upgraded. Upgraded adds to the upgrade counters, saves, recomputes player
 * data and raises PLAYERDATACHANGE.
 */
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The five pieces of gear (ids 201..205) with their upgrade levels. A piece's level is kept in
/// the role save as id * 100 + level (e.g. 20140 is piece 201 at level 40).
/// </summary>
public class EquipDataManager
{
    private static EquipDataManager m_instance;

    private const int EQUIP_COUNT = 5;
    private const int FIRST_EQUIP_ID = 201;

    /// <summary>
    /// Entries stay null until Init, and every other member indexes them directly, so calling any
    /// of them before Init fails.
    /// </summary>
    public EquipUIData[] m_equipDatas = new EquipUIData[EQUIP_COUNT];

    public static EquipDataManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EquipDataManager();
            }
            return m_instance;
        }
    }

    public void Init()
    {
        ObscuredInt[] saved = PlayerDataManager.GetInstance().P_playerData.m_equipID;
        for (int i = 0; i < EQUIP_COUNT; i++)
        {
            if (m_equipDatas[i] == null)
            {
                m_equipDatas[i] = new EquipUIData(FIRST_EQUIP_ID + i);
            }
            // A missing array, a short array or a stored level of 0 all start the piece at level
            // 1. For example, code 20307 reads back as level 7.
            int level = saved != null && i < saved.Length ? (int)saved[i] % 100 : 0;
            m_equipDatas[i].m_mainData.m_level = level > 0 ? level : 1;
            m_equipDatas[i].SetEquipMaxState();
            m_equipDatas[i].SetUpData();
        }
        // Saving right away writes codes back for pieces that had no saved entry.
        Save();
        PlayerDataManager.GetInstance().initPlayerData();
    }

    /// <summary>
    /// Index of the extra stat (crit, reload, cool, speed, item power) a piece shows.
    /// </summary>
    public int GetOtherTypeByIndex(int index)
    {
        return index;
    }

    public bool EquipIsMax(int index)
    {
        return m_equipDatas[index].m_isMax;
    }

    public bool AllEquipIsMax()
    {
        for (int i = 0; i < EQUIP_COUNT; i++)
        {
            if (!m_equipDatas[i].m_isMax)
            {
                return false;
            }
        }
        return true;
    }

    public bool EquipCanUpgrade()
    {
        for (int i = 0; i < EQUIP_COUNT; i++)
        {
            if (m_equipDatas[i].CheckUpgradeCondition())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Upgrades made on all pieces so far.
    /// </summary>
    public int GetAllEquipUpCount()
    {
        int count = 0;
        for (int i = 0; i < EQUIP_COUNT; i++)
        {
            // Each piece starts at level 1, so levels 40, 1, 1, 1, 1 count as 39 upgrades.
            count += (int)m_equipDatas[i].m_mainData.m_level - 1;
        }
        return count;
    }

    /// <summary>
    /// Pays gold and materials; the level rises when the roll of the level's success chance wins.
    /// </summary>
    public bool GoldUpgrade(EquipUIData data, int index)
    {
        if (data.m_isMax)
        {
            return false;
        }
        if (!data.IsMoneyEnough())
        {
            PopUiManager.GetInstance().ShowGoldGift();
            return false;
        }
        if (!data.CheckMater())
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "材料不足");
            return false;
        }
        // Gold and materials are spent before the success roll, so a failed roll still costs them.
        // The event then updates the shown amounts without counting an upgrade.
        PlayerDataManager.GetInstance().MoneyChange(-data.m_nowData.m_need_gold);
        data.CostMater();
        if (!data.CanSuccess())
        {
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
            return false;
        }
        LevelUp(data);
        return true;
    }

    /// <summary>
    /// Pays the level's diamond price for a sure upgrade.
    /// </summary>
    public bool DiamondUpgrade(EquipUIData data, int index)
    {
        if (data.m_isMax || !data.IsShowQuickUpgrade())
        {
            return false;
        }
        // The result of DiamondsChange decides the outcome: false opens the diamond offer for the
        // price, and nothing levels up.
        if (!PlayerDataManager.GetInstance().DiamondsChange(-data.m_nowData.m_need_diamond))
        {
            PopUiManager.GetInstance().ShowDiamondGift(data.m_nowData.m_need_diamond);
            return false;
        }
        DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_Null, data.m_nowData.m_need_diamond, PlayerDataManager.GetInstance().Diamonds);
        LevelUp(data);
        return true;
    }

    public void FreeUpgrade(EquipUIData data, int index)
    {
        if (!data.m_isMax)
        {
            LevelUp(data);
        }
    }

    public void OnceUpgradeMax(EquipUIData data, int index)
    {
        int before = (int)data.m_mainData.m_level;
        data.OnceMaxLevel();
        // Counts only the levels actually gained, e.g. going from 12 to 30 adds 18. A piece
        // already at max adds 0 but still saves.
        Upgraded((int)data.m_mainData.m_level - before);
    }

    public void OnceUpgradeAllMax()
    {
        int count = 0;
        for (int i = 0; i < EQUIP_COUNT; i++)
        {
            int before = (int)m_equipDatas[i].m_mainData.m_level;
            m_equipDatas[i].OnceMaxLevel();
            count += (int)m_equipDatas[i].m_mainData.m_level - before;
        }
        Upgraded(count);
    }

    private void LevelUp(EquipUIData data)
    {
        data.LevelUp();
        Upgraded(1);
    }

    /// <summary>
    /// count feeds the lifetime counter that MissionManager reads for e_equipUpTotal and the daily
    /// counter it reads for e_equipUp.
    /// </summary>
    private void Upgraded(int count)
    {
        SaveManager.Instance.addEquipUpNum(count);
        SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_equipUp, count);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeEquip, count);
        Save();
        PlayerDataManager.GetInstance().initPlayerData();
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    private void Save()
    {
        PlayerDataManager player = PlayerDataManager.GetInstance();
        if (player.P_playerData.m_equipID == null)
        {
            player.P_playerData.m_equipID = new ObscuredInt[EQUIP_COUNT];
        }
        for (int i = 0; i < EQUIP_COUNT; i++)
        {
            // The encoding holds levels 0..99 only, since Init reads them back with % 100. For
            // example, piece 203 at level 7 is stored as 20307.
            player.P_playerData.m_equipID[i] = m_equipDatas[i].m_mainData.m_id * 100 + (int)m_equipDatas[i].m_mainData.m_level;
        }
        SaveManager.Instance.SavePlayerData(player.P_playerData);
    }
}
