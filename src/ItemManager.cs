using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's item bag: count of each item (kept in the save), the items grouped by kind for
/// the bag page (items table column items_type), and the item the bag page has selected.
/// </summary>
public class ItemManager
{
    public static readonly ItemManager instance = new ItemManager();

    public enum TYPE_ITEM
    {
        TACTIC = 1,
        WEAPON = 2,
        WARMEDAL = 3,
        OTHER = 4,
        LEASEWEAPON = 5,
    }

    public SortedDictionary<int, ItemMember> m_dicTacticItems = new SortedDictionary<int, ItemMember>();
    public SortedDictionary<int, ItemMember> m_dicWeaponItems = new SortedDictionary<int, ItemMember>();
    public SortedDictionary<int, ItemMember> m_dicWarMedal = new SortedDictionary<int, ItemMember>();
    public SortedDictionary<int, ItemMember> m_dicLeaseWeapon = new SortedDictionary<int, ItemMember>();
    public SortedDictionary<int, ItemMember> m_dicOther = new SortedDictionary<int, ItemMember>();
    public ItemMember m_curItem;

    private int m_curItemId;
    private const string SAVE_KEY = "ItemNum_";

    /// <summary>
    /// Sorts every held item of the items table into its kind.
    /// </summary>
    public void initItems()
    {
        m_dicTacticItems.Clear();
        m_dicWeaponItems.Clear();
        m_dicWarMedal.Clear();
        m_dicLeaseWeapon.Clear();
        m_dicOther.Clear();
        CSVReader table = items.Instance();
        foreach (string key in table.Datadic.Keys)
        {
            int id;
            if (int.TryParse(key, out id) && getItemNumById(id) > 0)
            {
                GetDic(table.getIntById(key, "items_type"))[id] = new ItemMember(id);
            }
        }
        setCurrentItemId(m_curItemId);
    }

    private SortedDictionary<int, ItemMember> GetDic(int type)
    {
        switch ((TYPE_ITEM)type)
        {
            case TYPE_ITEM.TACTIC:
                return m_dicTacticItems;
            case TYPE_ITEM.WEAPON:
                return m_dicWeaponItems;
            case TYPE_ITEM.WARMEDAL:
                return m_dicWarMedal;
            case TYPE_ITEM.LEASEWEAPON:
                return m_dicLeaseWeapon;
            default:
                return m_dicOther;
        }
    }

    public int getItemNumById(int id)
    {
        return ObscuredPrefs.GetInt(SAVE_KEY + id, 0);
    }

    /// <summary>
    /// Adds (negative: removes) items; the count never goes below 0.
    /// </summary>
    public void AddItem(int id, int count)
    {
        int num = getItemNumById(id) + count;
        if (num < 0)
        {
            num = 0;
        }
        ObscuredPrefs.SetInt(SAVE_KEY + id, num);
        SortedDictionary<int, ItemMember> dic = GetDic(items.Instance().getIntById(id.ToString(), "items_type"));
        if (num > 0 && !dic.ContainsKey(id))
        {
            dic[id] = new ItemMember(id);
        }
        else if (num == 0)
        {
            dic.Remove(id);
        }
    }

    public int getCurrentItemId()
    {
        return m_curItemId;
    }

    public void setCurrentItemId(int id)
    {
        m_curItemId = id;
        m_curItem = null;
        foreach (SortedDictionary<int, ItemMember> dic in new SortedDictionary<int, ItemMember>[] { m_dicTacticItems, m_dicWeaponItems, m_dicWarMedal, m_dicLeaseWeapon, m_dicOther })
        {
            if (dic.TryGetValue(id, out m_curItem))
            {
                break;
            }
        }
    }

    public int getCurrentItemNum()
    {
        return getItemNumById(m_curItemId);
    }

    /// <summary>
    /// Levels where the item drops, from the '|' list in items_get_level; -1 ends the list.
    /// </summary>
    public int[] getItemGetLevels(int id)
    {
        string[] levels = items.Instance().getArrayById(id.ToString(), "items_get_level");
        List<int> result = new List<int>();
        for (int i = 0; i < levels.Length; i++)
        {
            int level;
            if (int.TryParse(levels[i], out level) && level > 0)
            {
                result.Add(level);
            }
        }
        result.Add(-1);
        return result.ToArray();
    }

    /// <summary>
    /// Sells count of the current item for its items_sell gold each; the bag page lists its items
    /// again (ITEMSELLUPDATE).
    /// </summary>
    public void sell(int count)
    {
        int price = items.Instance().getIntById(m_curItemId.ToString(), "items_sell");
        if (count <= 0 || price < 0 || count > getCurrentItemNum())
        {
            return;
        }
        AddItem(m_curItemId, -count);
        PlayerDataManager.GetInstance().MoneyChange(price * count);
        setCurrentItemId(m_curItemId);
        vp_GlobalEvent.Send(EventName.ITEMSELLUPDATE);
    }

    /// <summary>
    /// Using an item opens the page where it is used (items_use), as the bag page does.
    /// </summary>
    public void use()
    {
        ItemUiControl ui = UnityEngine.Object.FindObjectOfType<ItemUiControl>();
        if (ui != null)
        {
            ui.useGoto();
        }
    }

    /// <summary>
    /// Buying an item opens its shop page (items_buy), as the bag page does.
    /// </summary>
    public void buy()
    {
        ItemUiControl ui = UnityEngine.Object.FindObjectOfType<ItemUiControl>();
        if (ui != null)
        {
            ui.buyGoto();
        }
    }

    /// <summary>
    /// The held items of a kind; for lease weapons each with the weapon-star id it lends
    /// (items_wpn).
    /// </summary>
    public List<LeaseWeaponData> GetDataID(TYPE_ITEM type)
    {
        List<LeaseWeaponData> list = new List<LeaseWeaponData>();
        foreach (int id in GetDic((int)type).Keys)
        {
            LeaseWeaponData data = new LeaseWeaponData();
            data.ItemID = id;
            data.wpnStarID = items.Instance().getById(id.ToString(), "items_wpn");
            list.Add(data);
        }
        return list;
    }
}
