/*
 * Singleton that tallies drops for the current run in two dictionaries. One holds summary counters
 * keyed by the EN_DropItemType value. The other holds DropItem records keyed by item ID. The add
 * methods create an entry with count 0 on first use and then add to it. The get methods return 0
 * for absent keys. ClearItemNum, also run by the constructor, empties both dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class DropItemDataManger  {
    /// <summary>
    /// Created eagerly in the static initializer. The private constructor stops other instances
    /// being made.
    /// </summary>
    private static DropItemDataManger m_instance = new DropItemDataManger();
    public enum EN_DropItemType{
         e_null = 0,
         e_diamond = 8888,               //钻石
         e_equip = 2,                    //装备
         e_kill = 5001,                  //击杀
         e_head = 5002,                  //爆头
         e_goldenGold = 99999,           //黄金台金币
    }
    public class DropItemStru
    {
        public EN_DropItemType type;
        public ObscuredInt num;
    }
    private Dictionary<int, DropItemStru> m_dropItemList = new Dictionary<int, DropItemStru>();

    private Dictionary<int, DropItem> m_dropRealItemDic = new Dictionary<int, DropItem>(); 
    private DropItemDataManger()
    {
        ClearItemNum();
    }

    public static DropItemDataManger Instance
    {
        get
        {
            return m_instance;
        }
    }

    public void ClearItemNum()
    {
        m_dropItemList.Clear();
        m_dropRealItemDic.Clear();
    }

    /// <summary>
    /// 更新掉落物品数量
    /// </summary>
    /// <param name="type"></param>
    public void AddDropItemNumByType(EN_DropItemType type , int num)
    {
        DropItemStru temp;
        // temp stays null when the key is absent, which triggers creation of a zero entry.
        m_dropItemList.TryGetValue((int)type, out temp);
        if (temp == null)
        {
            temp = new DropItemStru();
            temp.type = type;
            temp.num = 0;
            m_dropItemList.Add((int)type, temp);
        }
        if (type == temp.type)
        {
            // Counts accumulate: calls with 3 and then 5 give 8, and a negative num lowers the
            // total.
            temp.num += num;             
        }
    }

    public ObscuredInt GetDropItemNumByType(EN_DropItemType type)
    {
        DropItemStru temp;
        m_dropItemList.TryGetValue((int)type, out temp);
        if (temp == null)
        {
            return 0;
        }
        else
        {
            return temp.num;
        }
    }


    /// <summary>
    /// 更新所有掉落物品数量
    /// </summary>
    /// <param name="type"></param>
    public void AddDropRealItemNumByType(int type, int num)
    {
        DropItem temp;
        m_dropRealItemDic.TryGetValue(type, out temp);
        if (temp == null)
        {
            temp = new DropItem();
            temp.itemId = type;
            temp.itemCount = 0;
            m_dropRealItemDic.Add(type, temp);
        }
        // Adds to the stored count with no upper bound. Repeated IDs merge into one entry.
        temp.itemCount = (num + temp.itemCount);
    }

    public ObscuredInt GetDropRealItemNumByType(int type)
    {
        DropItem temp;
        m_dropRealItemDic.TryGetValue(type, out temp);
        if (temp == null)
        {
            return 0;
        }
        else
        {
            return temp.itemCount;
        }
    }

    /// <summary>
    /// Returns the dictionary itself rather than a copy, so callers see later additions and
    /// ClearItemNum.
    /// </summary>
    public Dictionary<int, DropItem> GetItems()
    {
        return m_dropRealItemDic;
    }

}
