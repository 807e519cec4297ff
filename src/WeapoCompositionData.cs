/*
 * Keeps an in-memory table of weapon-debris counts keyed by debris ID and mirrors changes to
 * SaveManager. The table is built lazily on first access to DebrisDict from wpnConfig rows and
 * saved counts. save applies a signed change with clamping and persists it, while AddDebris hands
 * additions to AddObjectManager and leaves the table alone. A debris ID is a weapon ID with a
 * leading 5.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class WeapoCompositionData  {
	
	private static WeapoCompositionData m_instance;
	
	public static WeapoCompositionData Instance
	{
		get{
			// Double-checked locking: the inner test stops two threads that both saw null from
			// each creating an instance.
			if(null == m_instance)
			{
				lock (lockHelper)
				{
					if(null == m_instance)
						m_instance = new WeapoCompositionData();
				}
			}			
			return m_instance;	
		}
	}
	private static readonly object lockHelper = new object();

	private Dictionary<ObscuredInt,ObscuredInt> m_DebrisDict;

	public Dictionary<ObscuredInt,ObscuredInt> DebrisDict{
		get{
			if (m_DebrisDict==null)
			{
				// The field is set before init runs, so init's own reads of DebrisDict see a
				// non-null dictionary and do not recurse.
				m_DebrisDict = new Dictionary<ObscuredInt, ObscuredInt>();
				init();
			}
			return m_DebrisDict;
			
		}
		set{
			m_DebrisDict=value;
		}
	}

	public void init()
	{
		for (int i=0;i<wpnConfig.Instance().num();i++)
		{
			string wpn_ID = wpnConfig.Instance().get(i,"wpn_ID");
			int wpn_type =  wpnConfig.Instance().getInt(i,"wpn_type");
			// Only primary and secondary weapons with IDs of at most four characters get an entry.
			// Add throws ArgumentException on an existing key, so init must not run twice on the
			// same dictionary.
			if(wpn_ID.Length<=4 && (wpn_type == (int)WeaponType.PrimaryWeapon || wpn_type == (int)WeaponType.SecondaryWeapon))
			{
				ObscuredInt debrisID = GetDebrisID(wpn_ID);
				ObscuredInt debrisValue = SaveManager.Instance.GetDebris(debrisID);
				DebrisDict.Add(debrisID,debrisValue);
			}
		}
	}

	/// <summary>
	/// 得到 武器碎片id
	/// </summary>
	/// <returns>武器碎片对应ID.</returns>
	/// <param name="weaponid">Weaponid.</param>
	public ObscuredInt GetDebrisID(ObscuredInt weaponid)
	{
		// Prepends 5 to the decimal ID, so 1001 becomes 51001.
		return int.Parse(string.Format("{0}{1}", 5, (int)weaponid));
	}

	/// <summary>
	/// 得到碎片ID
	/// </summary>
	/// <returns>碎片ID.</returns>
	/// <param name="weaponid">Weaponid.</param>
	public ObscuredInt GetDebrisID(string weaponid)
	{
		return int.Parse(string.Format("{0}{1}", 5, weaponid));
	}
	
	/// <summary>
	/// 添加碎片
	/// </summary>
	/// <returns><c>true</c>, if debris was added, <c>false</c> otherwise.</returns>
	/// <param name="weaponid">碎片对应的武器ID.</param>
	/// <param name="value">添加碎片值</param>
	public bool AddDebris(ObscuredInt weaponid, ObscuredInt value,int source)
	{
		// The key set holds debris IDs from GetDebrisID, so the argument must already be in that
		// form.
		if (!DebrisDict.ContainsKey((int)weaponid))
		{
			Debug.Log("The wrong gun ID :" + weaponid);
			return false;
		}
        GameDefine.ObjectInfo objectInfo = new GameDefine.ObjectInfo();
        objectInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
        objectInfo.objectId = weaponid;
        objectInfo.objectNum = value;
        // The count is added through AddObjectManager; this method does not change DebrisDict
        // itself.
        AddObjectManager.Instance.AddObjectByObjectInfo(objectInfo, source);
		return true;
	}
	
	/// <summary>
	/// Save the specified weaponid and value.
	/// </summary>
	/// <param name="weaponid">碎片对应的武器ID.</param>
	/// <param name="value">数量，正增负减.</param>
	public void save(ObscuredInt weaponid, ObscuredInt value)
	{
		// The indexer throws KeyNotFoundException for an unknown ID. The result is clamped to
		// 0..99999, so 3 + (-5) stores 0 and 99990 + 20 stores 99999.
		ObscuredInt num = (int)DebrisDict [weaponid] + (int)value;
		if ((int)num < 0)
		{
			num = 0;
		}
		else if ((int)num > 99999)
		{
			num = 99999;
		}
		DebrisDict[weaponid] = num;

		SaveManager.Instance.SaveDebris(weaponid,num);

	}
	
	/// <summary>
	/// 获取碎片
	/// </summary>
	/// <returns>如果武器存在返回碎片数量.</returns>
	public ObscuredInt GetDebris(ObscuredInt weaponid)
	{
		if (!DebrisDict.ContainsKey(weaponid))
		{
			Debug.Log("The wrong gun ID :" + weaponid);
			return 0;
		}
		return DebrisDict [weaponid];
	}

	public GameDefine.ObjectInfo WeaponsToDebris(int weaponid)
	{
        // An owned weapon converts to total_num debris whose ID is 5 followed by the weapon ID; an
        // unowned one is returned as the weapon itself with a count of 1.
        GameDefine.ObjectInfo objectInfo = new GameDefine.ObjectInfo();
        //看是否有此武器
        if (GunDataManager.Instance.GetSameGun(weaponid) != 0)
        {
            //有此武器，碎片为总数
            int numByConfig = wpnConfig.Instance().getIntById(weaponid.ToString(), "total_num");
            objectInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
            objectInfo.objectId = int.Parse(string.Format("5{0}", weaponid));
            objectInfo.objectNum = numByConfig; 
        }
        else
        {
            objectInfo.objectType = GameDefine.EN_ObjectType.ObjectWeapen;
            objectInfo.objectId = weaponid;
            objectInfo.objectNum = 1; 
        }
		return objectInfo;
	}

    public GameDefine.ObjectInfo WeaponsToDebris(GameDefine.ObjectInfo info)
    {
        return WeaponsToDebris(info.objectId);
    }
}
