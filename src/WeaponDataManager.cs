/*
 * Holds the weapon screen's state and the per-type weapon records saved in PlayerPrefs, and builds
 * weapon stats. The private constructor runs once through the static instance field. It sorts each
 * wpnConfig weapon id from 1000 to 1999 into the TUJI, SNIPER and MACHINE lists by wpn_type and
 * sets WEAPONALLNUM. weaponDataInitLocal creates empty dictionaries and then calls
 * SaveManager.Instance.loadWeaponData; loadWeaponData fills them and copies unlocked guns into
 * GunDataManager. Navigation methods move m_currentWeaponType and m_currentUiWeapon and look
 * m_curUiWeapon up by a rebuilt id, while stat getters add WeaponStarManager star stats to
 * GunLevelManager part stats.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

/// <summary>
/// Pairs an item id with a star id string; GetMaxCeWithLeaseWeapon gets a list of these from
/// ItemManager and compares them by maximum CE.
/// </summary>
public class LeaseWeaponData
{
    public ObscuredInt ItemID;             //唯一的itemid
    /// <summary>
    /// Passed to GetMaxStarWeaponMaxData; this class builds such ids as weapon id, underscore,
    /// star, e.g. "1101_3".
    /// </summary>
    public string wpnStarID;
}

public class WeaponDataManager
{
    /// <summary>
    /// Sum of the three id list counts, written by the constructor.
    /// </summary>
    public static int WEAPONALLNUM = 0;

    /// <summary>
    /// Weapon ids of wpn_type 1, 2 and 3 in wpnConfig row order; their Counts size the save and
    /// load arrays, and IsWeaponTypeUp walks them.
    /// </summary>
    private List<int> WEAPON_TUJI_NUM;
    private List<int> WEAPON_SNIPER_NUM;
    private List<int> WEAPON_MACHINE_NUM;
    private WeaponDataManager()
    {
        WEAPON_TUJI_NUM = new List<int>();
        WEAPON_SNIPER_NUM = new List<int>();
        WEAPON_MACHINE_NUM = new List<int>();
        // Row index i walks wpnConfig; getIntById then reads the same weapon's type by its id
        // string.
        for (int i = 0; i < wpnConfig.Instance().num(); i++)
        {
            int ID = wpnConfig.Instance().getInt(i, "wpn_ID");
            // Integer division keeps only ids 1000-1999, e.g. 1203/1000 = 1 is kept and 12030/1000
            // = 12 is skipped; types other than 1-3 match no case and are dropped.
            if ((ID / 1000) == 1)
            {
                int type = wpnConfig.Instance().getIntById(ID.ToString(), "wpn_type");
                switch (type)
                {
                    case 1:
                        WEAPON_TUJI_NUM.Add(ID);
                        break;
                    case 2:
                        WEAPON_SNIPER_NUM.Add(ID);
                        break;
                    case 3:
                        WEAPON_MACHINE_NUM.Add(ID);
                        break;
                }
            }
        }
        WEAPONALLNUM = WEAPON_TUJI_NUM.Count + WEAPON_SNIPER_NUM.Count + WEAPON_MACHINE_NUM.Count;
    }
    /// <summary>
    /// Set by saveDiction when an unlocked gun has highest_star 5; saveDiction does not clear it.
    /// </summary>
    private bool m_haveFiveStarGun = false;

    private string KeyTujiGun = "tujiGun";
    private string KeySniperGun = "sniperGun";
    private string KeyMachineGun = "machineGun";

    //配件强化上限
    public static int WEAPONPARTALLNUM = 7;

    /// <summary>
    /// Overwritten by weponChange with the size of one list and used as the per-type stride in
    /// m_currentDataIndex.
    /// </summary>
    public static int WEAPONNUM = 4;
    public static int WEAPON_TYPE_NUM = 4;
    public static int WEAPONMAXLEVEL = 40;
    /// <summary>
    /// Compare-mode values; m_compareModel starts at WEAPONCOMPARELEVEL and changes through
    /// weaponChangeCompareMode.
    /// </summary>
    public static int WEAPONCOMPARELEVEL = 0;
    public static int WEAPONCOMPAREMAX = 1;
    
    /// <summary>
    /// One parts record per weapon, found by m_weaponUniteID in GetParts; WeaponInif reads
    /// m_gunLevel from it.
    /// </summary>
    public struct ST_SAVEPARTS
    {
        public ObscuredInt   m_weaponUniteID;
        public ObscuredInt     m_weaponUniteCount;
        public ObscuredInt     m_count;
        public ObscuredInt[] m_level;
		public ObscuredInt m_gunLevel;
    }
    public int m_compareModel = WEAPONCOMPARELEVEL;

    /// <summary>
    /// Static readonly, so the constructor runs once when the class is first used and every caller
    /// shares this instance.
    /// </summary>
    public static readonly WeaponDataManager instance = new WeaponDataManager();


    /// <summary>
    /// Per-weapon record held in the type dictionaries under its m_id; Lock reads and writes
    /// m_isLock.
    /// </summary>
    public class CL_WEAPONINFO
    {
        public int m_id;                    //武器编号
        public bool m_isLock;               //是否解锁
        public ObscuredInt m_star;          //已升到的星级
        public int m_obtainState;           //1是新获得的武器没有查看过，2是久获得武器

        public bool Lock
        {
            get { return m_isLock; }
            set { m_isLock = value; }
        }
    }

    /// <summary>
    /// The weapon shown on the weapon UI, set by the navigation methods and loadWeaponData;
    /// weponEquip and weaponIsLocked dereference it, so it must be set before they run.
    /// </summary>
    public CL_WEAPONINFO m_curUiWeapon;
    //显示方式
    public bool m_showAllWeapon = false;
    /// <summary>
    /// 当前ui显示武器个数
    /// </summary>
    public int m_currentUiWeapon;
    /// <summary>
    /// 当前确定显示武器类型
    /// </summary>
    public int m_currentWeaponType;
    /// <summary>
    /// 当前选中武器的索引
    /// </summary>
    public int m_currentDataIndex;

    /// <summary>
    /// Keyed by weapon id, so iteration runs in ascending id order, e.g. 1101, 1102, 1103.
    /// </summary>
    public SortedDictionary<int,CL_WEAPONINFO> m_dicWeaponTuji;
    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponSniper;
    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponMachine;
    public SortedDictionary<int, CL_WEAPONINFO> m_dicWeaponShot;

    //武器部件系统
    public ST_SAVEPARTS[] m_parts;
    
    /// <summary>
    /// Must run before any method that reads the dictionaries; it replaces them with empty ones
    /// before the load call.
    /// </summary>
    public void weaponDataInitLocal()
    {
        //存储数据
        m_dicWeaponTuji = new SortedDictionary<int, CL_WEAPONINFO>();
        m_dicWeaponSniper = new SortedDictionary<int,CL_WEAPONINFO>();
        m_dicWeaponMachine = new SortedDictionary<int,CL_WEAPONINFO>();
        m_dicWeaponShot = new SortedDictionary<int,CL_WEAPONINFO>();

        SaveManager.Instance.loadWeaponData();
    }

    /// <summary>
    /// Returns false with no change when the shown weapon is locked or its level id is already
    /// equipped; otherwise puts it in package slot m_currentWeaponType with its star and raises the
    /// UI refresh and equip-change events.
    /// </summary>
    public bool weponEquip()
    {
        if (m_curUiWeapon.m_isLock)
        {
            return false;
        }

        // The level id is weapon id times 1000 plus level 1, e.g. 1203 gives 1203001.
        if (PlayerDataManager.GetInstance().IsEquipedWeapon(getCurrentWeaponWithLevelId()))
        {
            return false;
        }
        PlayerDataManager.GetInstance().ChangeWeaponInPackage(m_currentWeaponType, getCurrentWeaponWithLevelId(), (int)m_curUiWeapon.m_star);

        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
        return true;
    }

    public void EquipWeapon(int id)
    {
        // Acts only on an owned gun.
        if(!IsNoHaveGunById(id))
        {
            // Slot index from the id: 1203/100 = 12, minus 11 gives 1, so 11xx maps to 0, 12xx to
            // 1 and 13xx to 2.
            int n = (id / 100) - 11;
            // The star passed is that of the owned gun with this id.
            PlayerDataManager.GetInstance().ChangeWeaponInPackage(n, id * 1000 + 1, GetWeaponStar(id));
            vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
            vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
            vp_GlobalEvent.Send(EventName.FIGHTNUMCHANGE);
        }
    }

    /// <summary>
    /// Moves the shown weapon by idsrc steps, clamps the index to the range of one list, and looks
    /// m_curUiWeapon up by the resulting id.
    /// </summary>
    public void weponChange(int idsrc)
    {
        // WEAPONNUM starts as the TUJI count; m_currentWeaponType 1 switches it to the SNIPER
        // count and 2 to the MACHINE count, while 0 and 3 keep the TUJI count.
        WEAPONNUM = WEAPON_TUJI_NUM.Count;
        switch (m_currentWeaponType)
        {
            case 1:
                WEAPONNUM = WEAPON_SNIPER_NUM.Count;
                break;
            case 2:
                WEAPONNUM = WEAPON_MACHINE_NUM.Count;
                break;
            case 3:
                break;
        }
        //武器切换数据
        int temp = m_currentUiWeapon + idsrc;
        if (temp >= WEAPONNUM)
        {
            temp = WEAPONNUM - 1;
            if (m_showAllWeapon == true)
            {
                // In show-all mode a step past the end moves to the next type's first gun, up to
                // type 2, and a step before the start moves back only down to 0.
                if (m_currentWeaponType < 2)
                {
                    m_currentWeaponType++;
                    temp = 0;
                }
                else
                {
                    temp = WEAPONNUM - 1;
                }
            }
        }
        else if (temp < 0)
        {
            temp = 0;
            if (m_showAllWeapon == true)
            {
                if (m_currentWeaponType > 0)
                {
                    m_currentWeaponType--;
                }
                else
                {
                    temp = 0;
                }
            }
        }
        m_currentUiWeapon = temp;
        // E.g. type 1, WEAPONNUM 5 and index 2 give data index 7.
        m_currentDataIndex = m_currentWeaponType * WEAPONNUM + m_currentUiWeapon;

        // The id is rebuilt from type and index, so the SortedDictionary indexer throws
        // KeyNotFoundException if that id was not loaded; types outside 0-2 leave m_curUiWeapon
        // unchanged.
        int id = getWeaponId();
        switch (m_currentWeaponType)
        {
            case 0:
                m_curUiWeapon = m_dicWeaponTuji[id];
                break;
            case 1:
                m_curUiWeapon = m_dicWeaponSniper[id];
                break;
            case 2:
                m_curUiWeapon = m_dicWeaponMachine[id];
                break;

        }
    }

    /// <summary>
    /// Jumps to the first weapon of type id and raises the type-change event; the data index uses
    /// the current WEAPONNUM as stride.
    /// </summary>
    public void weponChangeType(int id)
    {
        //武器切换类型
        m_currentWeaponType = id;
        m_currentUiWeapon = 0;
        m_currentDataIndex = m_currentWeaponType * WEAPONNUM + m_currentUiWeapon;

        // E.g. id 1 gives 1000 + 200 + 1 = 1201.
        int weaponId = 1000 + (id + 1) * 100 + 1;

        switch (m_currentWeaponType)
        {
            case 0:
                m_curUiWeapon = m_dicWeaponTuji[weaponId];
                break;
            case 1:
                m_curUiWeapon = m_dicWeaponSniper[weaponId];
                break;
            case 2:
                m_curUiWeapon = m_dicWeaponMachine[weaponId];
                break;

        }
        vp_GlobalEvent.Send(EventName.WEAPONTYPECHANGE);
    }

    public void weaponGotoIndex(int index)
    {
        m_currentUiWeapon = index;
        m_currentDataIndex = m_currentWeaponType * WEAPONNUM + m_currentUiWeapon;

        // E.g. type 2 and index 3 give 1000 + 300 + 3 + 1 = 1304.
        int goWepaonId = 1000 + (m_currentWeaponType + 1) * 100 + index + 1;

        switch (m_currentWeaponType)
        {
            case 0:
                m_curUiWeapon = m_dicWeaponTuji[goWepaonId];
                break;
            case 1:
                m_curUiWeapon = m_dicWeaponSniper[goWepaonId];
                break;
            case 2:
                m_curUiWeapon = m_dicWeaponMachine[goWepaonId];
                break;
        }

        vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
    }

    public bool weaponIsLocked()
    {
        //查看武器是否解锁
        return m_curUiWeapon.m_isLock;
    }

    /// <summary>
    /// Adds the gun to GunDataManager at its configured highest_star and equips it at once if the
    /// package slot for its type holds no gun.
    /// </summary>
    public void weaponUnLock(int id)
    {
        //解锁武器
        int star = wpnConfig.Instance().getIntById(id.ToString(), "highest_star");
        GunData gun = GunDataManager.Instance.AddGun(id, star);
        // WeaponType is 1-based here, so type 1 reads P_weaponData[0]; a unique id of 0 or below
        // counts as an empty slot.
        if ((int)PlayerDataManager.GetInstance().P_weaponData[(int)gun.WeaponType - 1].m_UniqueID <= 0)
        {
            GunDataManager.Instance.UseGun(gun);
        }
    }
    
    public int getWeaponId()
    {
        // Id layout: 1000, then type + 1 in the hundreds, then the 1-based index; e.g. type 0 and
        // index 0 give 1101.
        int weaponId = 1000 + (m_currentWeaponType + 1) * 100 + m_currentUiWeapon + 1;
        return weaponId; 
    }
    public int getCurrentWeaponLevel()
    {
        // Constant 1, so every level id ends in 001.
        return 1;
    }
    public int getCurrentWeaponWithLevelId()
    {
        return getWeaponId() * 1000 + getCurrentWeaponLevel(); 
    }

	public int getWeaponHaveNum()
	{
		return GunDataManager.Instance.GetTotalGun();
	}

	/// <summary>
	/// True when GunDataManager has no GunData for this weapon id.
	/// </summary>
	public bool IsNoHaveGunById(int weaponID)
	{
		GunData data = GunDataManager.Instance.GetGunDataByWeaponID (weaponID);
		if (data != null)
			return false;

		return true;
	}

    /// <summary>
    /// Returns the configured highest_star column, not the owned gun's star; GetWeaponStar reads
    /// that.
    /// </summary>
    public int getWeaponStarLevel(int id)
    {
        return wpnConfig.Instance().getIntById(id.ToString(), "highest_star");
    }

    public void weaponChangeCompareMode(int model)
    {
        // The UI refresh is raised only when the mode changes.
        if (m_compareModel != model)
        {
            m_compareModel = model;
            vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
        }
    }

    /// <summary>
    /// Linear search by m_weaponUniteID; with no match it returns default(ST_SAVEPARTS), whose
    /// m_level array is null.
    /// </summary>
    public ST_SAVEPARTS GetParts(int weaponID)
    {
        for (int i = 0; i < m_parts.Length; i++)
        {
            if (m_parts[i].m_weaponUniteID == weaponID)
                return m_parts[i];
        }

        return default(ST_SAVEPARTS);
    }

    /// <summary>
    /// Type 1 picks the SNIPER list, 2 the MACHINE list and any other value the TUJI list; returns
    /// true if any owned gun in it can be upgraded at its current star, checked with an id like
    /// "1203_2".
    /// </summary>
    public bool IsWeaponTypeUp(int type)
    {
        bool value = false;
        int ID = 0;
        List<int> testtemp = instance.WEAPON_TUJI_NUM;
        switch (type)
        {
            case 1:
                testtemp = instance.WEAPON_SNIPER_NUM;
                break;
            case 2:
                testtemp = instance.WEAPON_MACHINE_NUM;
                break;
        }

        for (int i = 0; i < testtemp.Count; i++)
        {
            ID = testtemp[i];
            if (!IsNoHaveGunById(ID))
            {
                int star = (int)GunDataManager.Instance.GetGunDataByWeaponID(ID).WeaponStar;
                if(IsWeaponUp(ID + "_" + star))
                {
                    value = true;
                    continue;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Reads each dictionary by consecutive ids from x101, e.g. TUJI with 4 entries is read at
    /// 1101-1104, so a gap throws KeyNotFoundException; returns true at the first weapon in
    /// FirstGet state.
    /// </summary>
    public bool IsHaveNewWeaponByType(int type)
    {
        switch (type)
        {
            case 0:
                for (int i = 0; i < m_dicWeaponTuji.Count; i++)
                {
                    if (m_dicWeaponTuji[1101 + i].m_obtainState == (int)GunObtain.FirstGet)
                        return true;
                }
                return false;
            case 1:
                for (int j = 0; j < m_dicWeaponSniper.Count; j++)
                {
                    if (m_dicWeaponSniper[1201 + j].m_obtainState == (int)GunObtain.FirstGet)
                        return true;
                }
                return false;
            case 2:
                for (int k = 0; k < m_dicWeaponMachine.Count; k++)
                {
                    if (m_dicWeaponMachine[1301 + k].m_obtainState == (int)GunObtain.FirstGet)
                        return true;
                }
                return false;
        }
        return false;

    }

    public void saveWeaponData()
    {
        // Each list count from the config sizes the arrays for that type.
        saveDiction(m_dicWeaponTuji, KeyTujiGun, WEAPON_TUJI_NUM.Count);
        saveDiction(m_dicWeaponSniper, KeySniperGun, WEAPON_SNIPER_NUM.Count);
        saveDiction(m_dicWeaponMachine, KeyMachineGun, WEAPON_MACHINE_NUM.Count);
    }

    /// <summary>
    /// Copies records in ascending id order into parallel id, lock and star arrays and stores each
    /// obtain state as "obtainState" plus the id in PlayerPrefs; num must be at least the
    /// dictionary's count, or the array writes throw IndexOutOfRangeException.
    /// </summary>
    public void saveDiction(SortedDictionary<int, CL_WEAPONINFO> m_dic, string key, int num)
    {
        int[] ids = new int[num];
        bool[] booleans = new bool[num];
        int[] stars = new int[num];

        int i = 0;
        foreach (var gun in m_dic)
        {
            ids[i] = gun.Value.m_id;
            booleans[i] = gun.Value.m_isLock;
            stars[i] = gun.Value.m_star;
            int star = wpnConfig.Instance().getIntById(gun.Value.m_id.ToString(), "highest_star");
            if (star == 5 && gun.Value.m_isLock == false)
                m_haveFiveStarGun = true;
            i++;

            PlayerPrefs.SetInt("obtainState" + gun.Value.m_id.ToString(), gun.Value.m_obtainState);
        }
        // Each array is saved under the key plus a suffix, e.g. "sniperGunId", "sniperGunlock" and
        // "sniperGunStar", which loadDiction reads back.
        SaveUtilty.SetIntArray(key + "Id", ids);
        SaveUtilty.SetBoolArray(key + "lock", booleans);
        SaveUtilty.SetIntArray(key + "Star", stars);

    }

    public void loadWeaponData()
    {
        // Nothing is loaded unless GunDataManager reports IsNeedTurnSave; the dictionaries must be
        // empty, since Add throws ArgumentException on a duplicate id.
        if (GunDataManager.Instance.IsNeedTurnSave())
        {
            loadDiction(m_dicWeaponTuji, KeyTujiGun, WEAPON_TUJI_NUM.Count);
            loadDiction(m_dicWeaponSniper, KeySniperGun, WEAPON_SNIPER_NUM.Count);
            loadDiction(m_dicWeaponMachine, KeyMachineGun, WEAPON_MACHINE_NUM.Count);
            // Defaults the shown weapon to 1101 before the records are copied into GunDataManager.
            if (m_curUiWeapon == null)
                m_curUiWeapon = m_dicWeaponTuji[1101];
            TurnSaveData();
        }
    }

    /// <summary>
    /// Builds num records for one type; 11, 12 or 13 is the id prefix used for a slot with no saved
    /// data, e.g. sniper slot 2 gets 12 * 100 + 2 + 1 = 1203.
    /// </summary>
    void loadDiction(SortedDictionary<int, CL_WEAPONINFO> m_dic, string key, int num)
    {
        int[] ids = SaveUtilty.GetIntArray(key + "Id");
        bool[] booleans = SaveUtilty.GetBoolArray(key + "lock");
        int[] stars = SaveUtilty.GetIntArray(key + "Star");
        int type = 11;
        if (key.Equals(KeySniperGun))
        {
            type = 12;
        }
        else if (key.Equals(KeyMachineGun))
        {
            type = 13;
        }

        for (int i = 0; i < num; i++)
        {
            CL_WEAPONINFO data = new CL_WEAPONINFO();
            // A slot counts as unsaved when the lock array is shorter than i + 1 or the saved id
            // is 0; such slots start locked, except 1101, which starts unlocked.
            if (i >= booleans.Length || ids[i] == 0)
            {
                data.m_id = type * 100 + i + 1;
                data.m_isLock = true;
                if (data.m_id == 1101)
                    data.m_isLock = false;
            }
            else
            {
                data.m_id = ids[i];
                data.m_isLock = booleans[i];
            }

            // Default obtain state is Used for 1101 and NonPossession for others; the PlayerPrefs
            // read below replaces it with any saved value.
            if (data.m_id == 1101)
            {
                data.m_obtainState = (int)GunObtain.Used;
            }
            else
            {
                data.m_obtainState = (int)GunObtain.NonPossession;
            }

            // A missing or zero saved star falls back to the configured highest_star.
            if (i >= stars.Length || stars[i] == 0)
            {
                ObscuredInt star = wpnConfig.Instance().getIntById(data.m_id.ToString(), "highest_star");
                data.m_star = star;
            }
            else
            {
                data.m_star = stars[i];
            }
            data.m_obtainState = PlayerPrefs.GetInt("obtainState" + data.m_id.ToString(), data.m_obtainState);
            m_dic.Add(data.m_id, data);
        }
    }

    /// <summary>
    /// 转换旧数据
    /// </summary>
    void TurnSaveData()
    {
        // Registers every unlocked record of the three types with GunDataManager at its saved
        // star; locked records are skipped.
        foreach (var gun in m_dicWeaponTuji)
        {
            if (!gun.Value.m_isLock)
            {
                GunDataManager.Instance.AddGun(gun.Value.m_id, gun.Value.m_star);
            }
        }
        foreach (var gun in m_dicWeaponSniper)
        {
            if (!gun.Value.m_isLock)
            {
                GunDataManager.Instance.AddGun(gun.Value.m_id, gun.Value.m_star);
            }
        }
        foreach (var gun in m_dicWeaponMachine)
        {
            if (!gun.Value.m_isLock)
            {
                GunDataManager.Instance.AddGun(gun.Value.m_id, gun.Value.m_star);
            }
        }
    }

    /// <summary>
    /// Finds the owned gun by unique id and returns its combined stats at its current star, e.g.
    /// weapon 1101 at star 3 uses "1101_3".
    /// </summary>
    public ST_WEAPON GetWeaponDataByUniqueID(int uniqueID)
    {
        GunData gunData = GunDataManager.Instance.QueryGun(uniqueID);
        string wpnStarID = gunData.WeaponID + "_" + (gunData.WeaponStar);
        ST_WEAPON data = GetWeaponData(wpnStarID);
        return data;
    }

    public ST_WEAPON GetWeaponData(string wpnStarID)
    {
        // Star-table stats and part/level stats for the same star id are added by StWeaponAdd.
        ST_WEAPON stData = WeaponStarManager.Instance.GetWeaponData(wpnStarID);
        ST_WEAPON stPartData = GunLevelManager.Instance.GetWeaponData(wpnStarID);
        ST_WEAPON data = StWeaponAdd(ref stData, ref stPartData);
        return data;
    }

    /// <summary>
    /// Field-wise sum of the two structs; Star comes from st only, and fields not set keep
    /// ST_WEAPON defaults; neither ref argument is modified.
    /// </summary>
    ST_WEAPON StWeaponAdd(ref ST_WEAPON st, ref ST_WEAPON part)
    {
        ST_WEAPON value = new ST_WEAPON();
        value.Star = st.Star;
        value.CE = st.CE + part.CE;
        value.Attack = st.Attack + part.Attack;
        value.Penetrate = st.Penetrate + part.Penetrate;
        value.MagazineSize = st.MagazineSize + part.MagazineSize;
        value.Crit = st.Crit + part.Crit;
        value.Recoil = st.Recoil + part.Recoil;
        value.Accuracy = st.Accuracy + part.Accuracy;
        value.FireRate = st.FireRate + part.FireRate;
        value.ReloadSpeed = st.ReloadSpeed + part.ReloadSpeed;
        return value;
    }

    /// <summary>
    /// Like GetWeaponData, but with GunLevelManager's maximum part stats for this star, the value
    /// the stat bars divide by.
    /// </summary>
    public ST_WEAPON GetCurStarWeaponMaxData(string wpnStarID)
    {
        ST_WEAPON stData = WeaponStarManager.Instance.GetWeaponData(wpnStarID);
        ST_WEAPON stPartData = GunLevelManager.Instance.GetMaxWeaponData(wpnStarID);
        ST_WEAPON data = StWeaponAdd(ref stData, ref stPartData);
        return data;
    }

    /// <summary>
    /// 获得满星枪的最大数值
    /// </summary>
    /// <param name="wpnStarID"></param>
    /// <returns></returns>
    public ST_WEAPON GetMaxStarWeaponMaxData(string wpnStarID)
    {
        int weaponID = WeaponStarManager.Instance.GetWeaponID(wpnStarID);
        // Star stats come from the weapon id followed by a bare underscore, e.g. "1101_", while
        // part stats still use the given wpnStarID.
        ST_WEAPON stData = WeaponStarManager.Instance.GetWeaponData(weaponID + "_");
        ST_WEAPON stPartData = GunLevelManager.Instance.GetMaxWeaponData(wpnStarID);
        ST_WEAPON data = StWeaponAdd(ref stData, ref stPartData);
        return data;
    }

    public ST_WEAPON GetAssignWeaponData(string wpnStarID,ObscuredInt level)
    {
        ST_WEAPON stData = WeaponStarManager.Instance.GetWeaponData(wpnStarID);
        // Part stats are taken at the given level instead of the gun's own.
        ST_WEAPON stPartData = GunLevelManager.Instance.GetWeaponData(wpnStarID, level);
        ST_WEAPON data = StWeaponAdd(ref stData, ref stPartData);
        return data;
    }

    /// <summary>
    /// id is a weapon id (e.g. 1101); returns 0 when no such gun is owned.
    /// </summary>
    public int GetWeaponStar(int id)
    {
        GunData gunData = GunDataManager.Instance.GetGunDataByWeaponID(id);
        if (gunData != null)
        {
            return (int)gunData.WeaponStar;
        }
        return 0;
    }

    public void SetWeaponStar(GunData data, int star)
    {
        // The star is changed by the gun's unique id through GunDataManager.
        GunDataManager.Instance.SetGunStar((int)data.UniqueID, star);
    }

    /// <summary>
    /// Sums possible upgrades over every config weapon id up to 9999; an unowned gun uses star 0,
    /// e.g. "1302_0".
    /// </summary>
    public int GetAllWeaponUpCount()
    {
        int upCount = 0;

        for (int i = 0; i < wpnConfig.Instance().num(); i++)
        {
            int id = wpnConfig.Instance().getInt(i, "wpn_ID");
            if (id <= 9999)
            {
                string wpnID = id + "_" + GetWeaponStar(id);
                upCount += GunLevelManager.Instance.GetWeaponCanUpCountByWeapon(wpnID);
            }
        }
        return upCount;
    }

    public bool IsWeaponUp(string wpnStarID)
    {
        return GunLevelManager.Instance.CanUpgradeByWeaponStarID(wpnStarID);
    }

    /// <summary>
    /// True only when no owned gun and no record in the three dictionaries has a star above its
    /// configured highest_star.
    /// </summary>
    public bool IsFirstStarAdvance()
    {
        List<GunData> gunList = GunDataManager.Instance.GetTotalGunData();
        for (int i = 0; i < gunList.Count; i++)
        {
            int star = wpnConfig.Instance().getIntById(gunList[i].WeaponID.ToString(), "highest_star");
            if (gunList[i].WeaponStar > star)
                return false;
        }
        if (IsInitStar(instance.m_dicWeaponTuji) && IsInitStar(instance.m_dicWeaponSniper) && IsInitStar(instance.m_dicWeaponMachine))
            return true;
        return false;
    }

    bool IsInitStar(SortedDictionary<int, CL_WEAPONINFO> m_dic)
    {
        foreach (var gun in m_dic)
        {
            int star = wpnConfig.Instance().getIntById(gun.Value.m_id.ToString(), "highest_star");
            if (gun.Value.m_star > star)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the lease item with the highest max-star CE, or null when the list is empty or no CE
    /// is above 0; on a tie the earlier item is kept.
    /// </summary>
    public LeaseWeaponData GetMaxCeWithLeaseWeapon()
    {
        List<LeaseWeaponData> leaseWeaponData = ItemManager.instance.GetDataID(ItemManager.TYPE_ITEM.LEASEWEAPON);

        int maxCe = 0;
        LeaseWeaponData maxLeaseWeaponData = null;
        for (int i = 0; i < leaseWeaponData.Count;++i)
        {
            ST_WEAPON data = GetMaxStarWeaponMaxData(leaseWeaponData[i].wpnStarID);
            if(maxCe<data.CE)
            {
                maxCe = data.CE;
                maxLeaseWeaponData = leaseWeaponData[i];
            }
        }
        return maxLeaseWeaponData;
    }
}
