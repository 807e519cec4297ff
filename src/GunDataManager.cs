/*
 * Keeps the player's owned guns as a list of GunData records loaded from SaveManager, gives out
 * increasing unique IDs, and looks guns up by unique ID, weapon ID or type. InitData must run
 * before anything reads the list. Equipping a gun writes it into the player's weapon slot for its
 * type and broadcasts change events. Compatible turns old-save slot entries that lack unique IDs
 * into list records.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Values use the anti-cheat library's ObscuredInt except WeaponType, which the WeaponID setter
/// fills from the weapon config table, so WeaponID must be set before WeaponType is read.
/// </summary>
public class GunData{
	private ObscuredInt m_WeaponID;
	public ObscuredInt UniqueID;
	public ObscuredInt WeaponStar;//武器星级
	public ObscuredInt Status;//是否解锁，0为普通，1为解锁，可以使用和升级
	public ObscuredInt WeaponBreak;//是否突破
	public int WeaponType;//武器类型
	public ObscuredInt SkillUniqueID;//技能编号
	public ObscuredInt WeaponID{
		get
		{
			return m_WeaponID;
		}
		set
		{
			m_WeaponID=value;
			WeaponType=wpnConfig.Instance().getIntById(m_WeaponID.ToString(),"wpn_type");
		}
	}
	
}

public class GunDataManager{
	
	static GunDataManager m_instance;
	
	private List<GunData> dataList;
	
	private ObscuredInt indexID;
	private static readonly object lockHelper = new object ();
	/// <summary>
	/// Lazily created singleton; the second null check inside the lock keeps two threads from each
	/// building an instance.
	/// </summary>
	public static GunDataManager Instance{
		get{
			if(m_instance==null)
			{
				lock(lockHelper)
				{
					if(m_instance==null)
					{
						m_instance=new GunDataManager();
					}
				}
			}
			return m_instance;
		}
	}

	public void InitData()
	{
		dataList=SaveManager.Instance.LoadGunData();
		indexID=SaveManager.Instance.LoadGunDataIndex();
	}
	
	/// <summary>
	/// The counter is saved at once, so IDs keep increasing across sessions.
	/// </summary>
	public void AddID()
	{
		indexID+=1;
		SaveManager.Instance.SaveGunDataIndex(indexID);
	}
	
	public GunData AddGun(int weaponID,int star)
	{
		AddID();
		GunData data=new GunData();
		data.UniqueID=indexID;
		data.WeaponID=weaponID;
		data.WeaponStar=star;
		data.Status=1;
		data.WeaponBreak=0;
		data.SkillUniqueID=SkillDataManager.Instance.GetSkillUniqueID(data.WeaponID);
		dataList.Add(data);
		SaveManager.Instance.SaveGunData(data);
		return data;
	}

	/// <summary>
	/// Unlike AddGun, neither the record nor the counter is persisted, and the gun starts with
	/// WeaponBreak set to 1.
	/// </summary>
	public GunData AddGunNoSave(int weaponID,int star)
	{
		indexID+=1;
		GunData data=new GunData();
		data.UniqueID=indexID;
		data.WeaponID=weaponID;
		data.WeaponStar=star;
		data.Status=1;
		data.WeaponBreak=1;
		data.SkillUniqueID=SkillDataManager.Instance.GetSkillUniqueIDNoSave(data.WeaponID);
		dataList.Add(data);
		return data;
	}

	
	/// <summary>
	/// WeaponType counts from 1, so a type 1 gun goes into slot 0 of P_weaponData.
	/// </summary>
	public void UseGun(GunData data)
	{	
		PlayerDataManager.GetInstance().P_weaponData[data.WeaponType-1].m_UniqueID=data.UniqueID;
		PlayerDataManager.GetInstance().ChangeWeaponInPackage(data.WeaponType - 1, data.WeaponID, data.WeaponStar);	
		vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
		vp_GlobalEvent.Send(EventName.WEAPONUIREFRESH);
		vp_GlobalEvent.Send(EventName.WEAPONEQUIPCHANGE);
		vp_GlobalEvent.Send(EventName.FIGHTNUMCHANGE);
	}
	
	/// <summary>
	/// Equips the first record with this weapon ID and does nothing if none is owned.
	/// </summary>
	public void UseGun(int weaponID)
	{
		GunData data=null;

		for (int i = 0; i < dataList.Count; i++) {
			if(dataList[i].WeaponID==weaponID){
				data=dataList[i];
				break;
			}
		}
		if(data==null){
			return;
		}
		UseGun (data);
	}
	
	public GunData QueryGun(int uniqueID)
	{
		for(int i=0,count=dataList.Count;i<count;i++)
		{
			if(dataList[i].UniqueID==uniqueID)
			{
				return dataList[i];
			}
		}
		return null;
	}
	
	public GunData GetGunDataByWeaponID(int weaponID)
	{
		for(int i=0,count=dataList.Count;i<count;i++)
		{
			if(dataList[i].WeaponID==weaponID)
			{
				return dataList[i];
			}
		}
		return null;
	}
	
	public void SetGunStar(int id, int star)
	{
		GunData data=QueryGun(id);
		data.WeaponStar=star;
		SaveManager.Instance.SaveGunData(data);
	}
	
	public void DelGun(int uniqueID)
	{
		GunData data=QueryGun(uniqueID);
		if(data==null){
			Debugger.Log("ID:"+uniqueID+" 找不到");
			return;
		}
		DelGun(data);
	}
	
	public void DelGun(GunData data)
	{
		dataList.Remove(data);
		SaveManager.Instance.DelGunData(data);
	}

	
	public int GetTotalGun()
	{
		return dataList.Count;
	}
	
	/// <summary>
	/// Returns the live list, so callers that change it change the manager's data without saving
	/// it.
	/// </summary>
	public List<GunData> GetTotalGunData()
	{
		return dataList;
	}
	public bool IsHaveGun(GunData data)
	{
		return dataList.Contains(data);
	}
	
	public int GetSameGun(int weaponID)
	{
		int count=0;
		for(int i=0,length=dataList.Count;i<length;i++)
		{
			if(dataList[i].WeaponID==weaponID)
			{
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// 查询是否拥有某类型的枪
	/// </summary>
	/// <returns><c>true</c>, if have gun was ised, <c>false</c> otherwise.</returns>
	/// <param name="type">Type.</param>
	public bool IsHaveGunByType(int type)
	{
		for(int i=0,length=dataList.Count;i<length;i++)
		{
			if(dataList[i].WeaponType==type){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// 兼容旧存档兼容方案
	/// </summary>
	/// <returns>The proccess.</returns>
	/// <param name="weaponID">Weapon I.</param>
	private GunData CompatibleProccess(int weaponID)
	{
		// Keeps scanning, so the last matching record is returned, while GetGunDataByWeaponID
		// returns the first.
		GunData returnData = null;
		
		for(int i=0,length=dataList.Count;i<length;i++)
		{
			if(dataList[i].WeaponID==weaponID)
			{
				returnData=dataList[i];
			}
		}
		
		return returnData;
	}
	
	/// <summary>
	/// 旧存档武器兼容方案
	/// </summary>
	public void Compatible(){
		
		// Only the three slots that still have no unique ID are converted. IDs above 10000 are
		// divided by 1000, so 12003 becomes 12. A record for that weapon is reused or created, and
		// its ID, weapon and star are then copied back into the slot.
		for (int i=0;i<3;i++)
		{
			if(PlayerDataManager.GetInstance().P_weaponData[i].m_UniqueID==0)
			{
				int weaponID=0;
				
				if(PlayerDataManager.GetInstance().P_weaponData[i].m_weaponID>10000)
				{
					weaponID=PlayerDataManager.GetInstance().P_weaponData[i].m_weaponID/1000;
				}
				else
				{
					weaponID=PlayerDataManager.GetInstance().P_weaponData[i].m_weaponID;
				}
				
				if(weaponID>0)//正式数据过滤
				{
					GunData data=CompatibleProccess(weaponID);
					
					if(data==null)
					{
						data=AddGun(weaponID,PlayerDataManager.GetInstance().P_weaponData[i].m_weaponStar);
					}
					
					PlayerDataManager.GetInstance().P_weaponData[i].m_UniqueID=data.UniqueID;
					PlayerDataManager.GetInstance().P_weaponData[i].m_weaponID=data.WeaponID;
					PlayerDataManager.GetInstance().P_weaponData[i].m_weaponStar=data.WeaponStar;
				}
			}
		}
	}


	public bool IsNeedTurnSave()
	{
		// An empty list means the save holds no gun records yet.
		return dataList.Count==0;
	}
	
	public uint GetMglibValue()
	{
		// Returns the CRC that MgLib reports for classes.dex inside the app package, or 0 if the
		// call throws.
		uint mglibValue = 0;
		
		try{
			mglibValue = MgLib.CheckCrcInAPK(Application.dataPath, "classes.dex");
			
			return mglibValue;
		}catch(Exception){
			
			return mglibValue;}
		
	}
}
