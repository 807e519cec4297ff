using System.Collections.Generic;

/// <summary>
/// The skills of the owned guns (one record per gun: level, weapon, skill from wpnConfig
/// skill_ID), kept by SaveManager's gun skill data.
/// </summary>
public class SkillDataManager
{
    private static SkillDataManager m_instance;

    private List<SkillData> m_dataList;
    private int m_indexID;

    public static SkillDataManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new SkillDataManager();
            }
            return m_instance;
        }
    }

    private SkillDataManager()
    {
        m_dataList = SaveManager.Instance.LoadGunSkillData();
        m_indexID = SaveManager.Instance.LoadGunSkillDataIndex();
    }

    /// <summary>
    /// The skill record of the weapon, made (and saved) at level 1 if there is none yet.
    /// </summary>
    public int GetSkillUniqueID(int weaponID)
    {
        SkillData data = FindByWeapon(weaponID);
        if (data == null)
        {
            data = Create(weaponID);
            SaveManager.Instance.SaveGunSkillDataIndex(m_indexID);
            SaveManager.Instance.SaveGunSkillData(data);
        }
        return data.UniqueID;
    }

    /// <summary>
    /// As GetSkillUniqueID, but a new record stays in memory only.
    /// </summary>
    public int GetSkillUniqueIDNoSave(int weaponID)
    {
        SkillData data = FindByWeapon(weaponID);
        if (data == null)
        {
            data = Create(weaponID);
        }
        return data.UniqueID;
    }

    /// <summary>
    /// Skill level of the gun with that unique id (0 when unknown).
    /// </summary>
    public int GetSKillLevel(int gunUniqueID)
    {
        GunData gun = GunDataManager.Instance.QueryGun(gunUniqueID);
        if (gun == null)
        {
            return 0;
        }
        for (int i = 0; i < m_dataList.Count; i++)
        {
            if (m_dataList[i].UniqueID == gun.SkillUniqueID)
            {
                return m_dataList[i].SkillLevel;
            }
        }
        return 0;
    }

    private SkillData FindByWeapon(int weaponID)
    {
        for (int i = 0; i < m_dataList.Count; i++)
        {
            if (m_dataList[i].WeaponID == weaponID)
            {
                return m_dataList[i];
            }
        }
        return null;
    }

    private SkillData Create(int weaponID)
    {
        m_indexID++;
        SkillData data = new SkillData();
        data.UniqueID = m_indexID;
        data.SkillLevel = 1;
        data.WeaponID = weaponID;
        data.SkillID = wpnConfig.Instance().getIntById(weaponID.ToString(), "skill_ID");
        m_dataList.Add(data);
        return data;
    }
}
