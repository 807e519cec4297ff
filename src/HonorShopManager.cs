/*
 * Loads the honor shop table once into a dictionary of goods lists keyed by goods type, and hands
 * those lists to the shop UI. The singleton's constructor fills the dictionary, so the table must
 * be readable the first time Instance is accessed.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class HonorGoods
{
    public string ID;
    public int GoodsType;            //商品分类
    public string Name;              //商品名称
    public string MaxFire;           //最大火力值
    public string FrameName;         //背景框名称
    public string GoodsIcon;         //商品图标
    public string DataID;            // 武器ID
    public int Price;               //价格
    public int GrantType;            //载体类型
    public int GrantID;              //载体ID
    public int GrantNum;             //数量
    /// <summary>
    /// This is the 1-based position of the row within its type's list, in table order.
    /// </summary>
    public int SortID;               //排序数值
}

public class HonorShopManager
{
    static HonorShopManager m_instance;

    //荣誉商店的道具
    public Dictionary<int, List<HonorGoods>> GoodsDict;
    private static readonly object lockHelper = new System.Object();
    public static HonorShopManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                // The outer test skips locking once the instance exists, and the inner test stops
                // two threads from each building one.
                lock (lockHelper)
                {
                    if (m_instance == null)
                    {
                        m_instance = new HonorShopManager();
                    }
                }
               
            }
            return m_instance;
        }
    }

    public HonorShopManager()
    {
        GoodsDict = new Dictionary<int, List<HonorGoods>>();
        GetGoodsConfig();
    }

    /// <summary>
    /// 获得荣誉商店表里的数据
    /// </summary>
    private void GetGoodsConfig()
    {
        int num = honorshop.Instance().num();
        int curType=0;
        // A new list is created only when the type differs from the previous row, so rows of one
        // type must be contiguous. A type that appears again later makes Dictionary.Add throw.
        // Example: rows with types 1,1,2,2 give keys 1 and 2.
        for (int i = 0; i < num;i++)
        {
            int Type=honorshop.Instance().getInt(i,"type");
            if(Type!=curType)
            {
                List<HonorGoods> list = new List<HonorGoods>();
                curType=Type;
                GoodsDict.Add(Type,list);
            }
        }

       
        for (int i = 0; i < num; i++)
        {
            HonorGoods honorGoods = new HonorGoods();
            honorGoods.ID = honorshop.Instance().get(i, "ID");
            honorGoods.GoodsType = honorshop.Instance().getInt(i, "type");
            honorGoods.Name = honorshop.Instance().get(i, "name");
            honorGoods.MaxFire = honorshop.Instance().get(i, "manjihuoli");
            honorGoods.FrameName = honorshop.Instance().get(i, "object_frame");
            honorGoods.GoodsIcon = honorshop.Instance().get(i, "pic");
            honorGoods.DataID = honorshop.Instance().get(i, "data_ID");
            honorGoods.Price = honorshop.Instance().getInt(i, "price");
            honorGoods.GrantType = honorshop.Instance().getInt(i, "object_type");
            honorGoods.GrantID = honorshop.Instance().getInt(i, "object_ID");
            honorGoods.GrantNum = honorshop.Instance().getInt(i, "object_num");


            // Adding before reading Count makes SortID match the new position, so the third row of
            // type 2 gets 3.
            GoodsDict[honorGoods.GoodsType].Add(honorGoods);
            honorGoods.SortID = GoodsDict[honorGoods.GoodsType].Count;
        }
    }

    public List<HonorGoods> GetGoddsList(int type)
    {
        List<HonorGoods> honorGooddsList = null;
        // Returns the dictionary's own list, not a copy, or null when no row has that type.
        if (GoodsDict.TryGetValue(type, out honorGooddsList))
        {
            return honorGooddsList;
        }
        else
        {
            return null;
        }
    }

    public void SortList(int type)
    {   
    }
}
