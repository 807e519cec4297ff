/*
 * A lazily created singleton that passes player role, weapon and item data on to
 * PlayerDataManager. GetInstance creates the instance inside a lock, so simultaneous first calls
 * share one instance.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameDataHandle
{
    private static GameDataHandle m_GameDataHandle;
	private static readonly System.Object locker = new object();
    #region  实现单件类的方法
    public static GameDataHandle GetInstance()
    {
        lock (locker)
        {
            if (m_GameDataHandle == null)
            {
                m_GameDataHandle = new GameDataHandle();
            }
        }

        return m_GameDataHandle;
    }
    #endregion

    #region 存储数据
    /// <summary>
    /// 设定玩家数据
    /// </summary>
    /// <param name="_data"></param>
    public void SetPlayerData(GameDefine.P_RoleData _data)
    {
        // Role data whose unique ID is 0 is ignored.
        if (_data.m_UniqueID != 0)
        {
            PlayerDataManager.GetInstance().SetPlayerData(_data);
        }

    }

    public void SavePlayerData(GameDefine.P_RoleData _data)
    {

    }

    /// <summary>
    /// 设置玩家武器包
    /// </summary>
    /// <param name="_data"></param>
    public void SetPlayerWeaponPackageData(GameDefine.P_WeaponData[] _data)
    {
        // An empty array leaves the stored package unchanged. A null array throws when Length is
        // read.
        if (_data.Length > 0)
        {
            PlayerDataManager.GetInstance().P_weaponData = _data;
        }
    }
    public void SetPlayerItemData(GameDefine.P_ItemData[] _data)
    {
        if (_data.Length > 0)
        {
            PlayerDataManager.GetInstance().P_itemData = _data;
        }
    }

    #endregion
}
