using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Gun levels (1..WeaponDataManager.WEAPONMAXLEVEL), kept per weapon in
/// WeaponDataManager.m_parts[].m_gunLevel. The wpn_up table, keyed "weaponID_level", holds the
/// price of the next level (gold, diamonds, materials through the cost table) and the values the
/// level adds to the weapon.
/// </summary>
public class GunLevelManager
{
    private static GunLevelManager m_instance;

    public static GunLevelManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GunLevelManager();
            }
            return m_instance;
        }
    }

    private int GetPartsIndex(int weaponID)
    {
        WeaponDataManager.ST_SAVEPARTS[] parts = WeaponDataManager.instance.m_parts;
        for (int i = 0; parts != null && i < parts.Length; i++)
        {
            if (parts[i].m_weaponUniteID == weaponID)
            {
                return i;
            }
        }
        return -1;
    }

    private int GetGunLevel(string wpnStarID)
    {
        int index = GetPartsIndex(WeaponStarManager.Instance.GetWeaponID(wpnStarID));
        if (index < 0)
        {
            return 1;
        }
        return WeaponDataManager.instance.m_parts[index].m_gunLevel;
    }

    public void SetGunLevel(string wpnStarID, int level)
    {
        int index = GetPartsIndex(WeaponStarManager.Instance.GetWeaponID(wpnStarID));
        if (index < 0)
        {
            return;
        }
        if (level > WeaponDataManager.WEAPONMAXLEVEL)
        {
            level = WeaponDataManager.WEAPONMAXLEVEL;
        }
        WeaponDataManager.instance.m_parts[index].m_gunLevel = level;
        SaveManager.Instance.saveWeaponLevel();
    }

    public ST_GUNLEVEL GetGunLevelData(string wpnStarID)
    {
        return GetGunLevelData(wpnStarID, GetGunLevel(wpnStarID));
    }

    /// <summary>
    /// What the step from curLevel to the next level costs.
    /// </summary>
    public ST_GUNLEVEL GetGunLevelData(string wpnStarID, int curLevel)
    {
        string id = WeaponStarManager.Instance.GetWeaponID(wpnStarID) + "_" + curLevel;
        ST_GUNLEVEL data = new ST_GUNLEVEL();
        data.Level = curLevel;
        data.NeedGold = wpn_up.Instance().getIntById(id, "up_gold");
        data.NeedDiamond = wpn_up.Instance().getIntById(id, "up_diamond");
        string costID = wpn_up.Instance().getById(id, "cost_ID");
        data.RequsetCount = cost.Instance().getIntById(costID, "cost_type");
        if (data.RequsetCount <= 0)
        {
            data.RequsetCount = 0;
            data.RequsetMaters = new ST_MATERS[0];
            return data;
        }
        data.RequsetMaters = new ST_MATERS[data.RequsetCount];
        for (int i = 0; i < data.RequsetCount; i++)
        {
            data.RequsetMaters[i].m_id = cost.Instance().getIntById(costID, string.Format("obj_ID_{0}", i + 1));
            data.RequsetMaters[i].m_count = cost.Instance().getIntById(costID, string.Format("obj_nub_{0}", i + 1));
        }
        return data;
    }

    public bool IsMaterEnough(ST_GUNLEVEL data)
    {
        for (int i = 0; i < data.RequsetCount; i++)
        {
            if (ItemManager.instance.getItemNumById(data.RequsetMaters[i].m_id) < data.RequsetMaters[i].m_count)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Takes the gold when there is enough (true).
    /// </summary>
    public bool IsGoldEnough(int needGold)
    {
        return PlayerDataManager.GetInstance().MoneyChange(-needGold);
    }

    /// <summary>
    /// Takes the diamonds when there are enough (true).
    /// </summary>
    public bool IsDiamondEnough(int needDiamond)
    {
        return PlayerDataManager.GetInstance().DiamondsChange(-needDiamond);
    }

    public void CostMater(ST_GUNLEVEL data)
    {
        for (int i = 0; i < data.RequsetCount; i++)
        {
            ItemManager.instance.AddItem(data.RequsetMaters[i].m_id, -data.RequsetMaters[i].m_count);
        }
    }

    public ST_WEAPON GetWeaponData(string wpnStarID)
    {
        return GetWeaponData(wpnStarID, GetGunLevel(wpnStarID));
    }

    /// <summary>
    /// The values the gun level adds to the weapon (none for a level without a row).
    /// </summary>
    public ST_WEAPON GetWeaponData(string wpnStarID, ObscuredInt level)
    {
        string id = WeaponStarManager.Instance.GetWeaponID(wpnStarID) + "_" + (int)level;
        CSVReader table = wpn_up.Instance();
        if (table.getById(id, "wpn_combat") == "-1")
        {
            return new ST_WEAPON();
        }
        return ST_WEAPON.FromRow(table, id);
    }

    public ST_WEAPON GetMaxWeaponData(string wpnStarID)
    {
        return GetWeaponData(wpnStarID, WeaponDataManager.WEAPONMAXLEVEL);
    }

    /// <summary>
    /// Upgrades made on the gun so far.
    /// </summary>
    public int GetWeaponCanUpCountByWeapon(string wpnStarID)
    {
        return GetGunLevel(wpnStarID) - 1;
    }

    /// <summary>
    /// An owned gun below the top level whose next level the player can pay for with gold and
    /// materials.
    /// </summary>
    public bool CanUpgradeByWeaponStarID(string wpnStarID)
    {
        if (WeaponStarManager.Instance.GetWeaponStar(wpnStarID) <= 0)
        {
            return false;
        }
        int level = GetGunLevel(wpnStarID);
        if (level >= WeaponDataManager.WEAPONMAXLEVEL)
        {
            return false;
        }
        ST_GUNLEVEL data = GetGunLevelData(wpnStarID, level);
        return IsMaterEnough(data) && PlayerDataManager.GetInstance().GoldMoney >= data.NeedGold;
    }
}
