/*
 * Drives the item bag screen: a grid of item cells with four category tabs and a detail panel with
 * buy, use, get and sell buttons. Enabling the object clears the detail panel and selects tab 0.
 * changeShowType calls showByType, which destroys every cell, builds a cell for each ItemMember in
 * the chosen ItemManager dictionaries, makes the first entry the current item, and pads the grid
 * with empty cells. Each real cell is stored back on its ItemMember through setControl so UpdateUi
 * can mark it selected. Global events registered in Awake let other code rebuild the grid, refresh
 * the detail panel or open the get/sell popup.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ItemUiControl : MonoBehaviour
{

    private GameObject m_itemGetUi;

    private GameObject m_itemSellUi;

    /// <summary>
    /// Cell prefab; it must carry an ItemSingleControl, which showItem and UpdateUi read from every
    /// real cell.
    /// </summary>
    public GameObject m_itemPrefab;

    /// <summary>
    /// Number of columns in the grid; it is also the row count used for the default minimum grid of
    /// 6 × 6 cells.
    /// </summary>
    private int m_numc = 6;

    private GameObject[] m_typeText;

    private Text m_txtItemName;

    private Text m_txtItemNum;

    private Text m_txtItemDes;

    private Text m_txtItemPrice;

    private Image m_imgItemQuality;

    private Image m_imgItem;

    private Image m_imgTypeSelected;

    private Button m_btnBuy;

    private Button m_btnUse;

    private Button m_btnGet;

    private Button m_btnSell;


    private int m_curShowType;

    private Button[] m_objTypeBtn;


    private RectTransform m_panelItems;

    /// <summary>
    /// Every cell created by CreateOne, real or empty, so destoryAll can remove them all in one
    /// pass.
    /// </summary>
    private List<GameObject> m_SingleItems = new List<GameObject>();

    private int m_quility;

    void Awake()
    {
        // These four registrations last from Awake to OnDestroy, so events are handled even while
        // the object is disabled.
        vp_GlobalEvent.Register(EventName.ITEMSHOWGET, showGet);
        vp_GlobalEvent.Register(EventName.ITEMSHOWSELL, showSell);
        vp_GlobalEvent.Register(EventName.ITEMUPDATEUI, UpdateUi);
        vp_GlobalEvent.Register(EventName.ITEMSELLUPDATE, showByType);

        Transform m_trans = transform;
        m_btnBuy = m_trans.Find("Panel/Panel/ButtonItemBuy").GetComponent<Button>();
        m_btnUse = m_trans.Find("Panel/Panel/ButtonItemUse").GetComponent<Button>();
        m_btnSell = m_trans.Find("Panel/Panel/ButtonSellShow").GetComponent<Button>();
        m_btnGet = m_trans.Find("Panel/Panel/ButtonItemGet").GetComponent<Button>();

        m_txtItemName = m_trans.Find("Panel/Panel/PanelItemDes/TextItemName1").GetComponent<Text>();
        m_txtItemDes = m_trans.Find("Panel/Panel/PanelItemDes/TextItemDes1").GetComponent<Text>();
        m_txtItemPrice = m_trans.Find("Panel/Panel/PanelPrice/TextItemPrice1").GetComponent<Text>();
        m_txtItemNum = m_trans.Find("Panel/Panel/PanelItemDes/TextItemNum1").GetComponent<Text>();
        m_imgItem = m_trans.Find("Panel/Panel/PanelItemDes/ImageItemQuality1/ImageItem1").GetComponent<Image>();
        // Alpha 0 hides the item icon until UpdateUi shows an item and raises the alpha.
        m_imgItem.color = new Color(255, 255, 255, 0);
        m_imgItemQuality = m_trans.Find("Panel/Panel/PanelItemDes/ImageItemQuality1").GetComponent<Image>();

        m_imgTypeSelected = m_trans.Find("Panel/PanelItemBtm/itemTypeSelected").GetComponent<Image>();
        m_objTypeBtn = new Button[4];
        m_typeText = new GameObject[4];
        // Expects four tab buttons named itemBtn1..itemBtn4, each with a "Text" child; index i
        // maps to show type i.
        for (int i = 0; i < 4; i++)
        {
            m_objTypeBtn[i] = m_trans.Find("Panel/PanelItemBtm/itemBtn" + (i + 1)).gameObject.GetComponent<Button>();
            m_typeText[i] = m_objTypeBtn[i].transform.Find("Text").gameObject;
        }
        m_objTypeBtn[0].onClick.AddListener(delegate { changeShowType(0); });
        m_objTypeBtn[1].onClick.AddListener(delegate { changeShowType(1); });
        m_objTypeBtn[2].onClick.AddListener(delegate { changeShowType(2); });
        m_objTypeBtn[3].onClick.AddListener(delegate { changeShowType(3); });

        m_panelItems = m_trans.Find("Panel/Panel/ScrollItems/PanelEmpty") as RectTransform;
        // The content panel is sized for m_numc rows of 100 units: 550 × 600, and moved to y =
        // -600.
        m_panelItems.sizeDelta = new Vector2(550, 100 * m_numc);
        m_panelItems.anchoredPosition = new Vector3(0, -100 * m_numc);
    }
    private void showAllItem()
    {
        // Categories are laid out back to back: each call starts at the running cell count, so a
        // second category continues in the row where the first one ended.
        showItem(ItemManager.instance.m_dicTacticItems, 0, false);
        int start_x = ItemManager.instance.m_dicTacticItems.Count;
        showItem(ItemManager.instance.m_dicWeaponItems, start_x, false);
        start_x += ItemManager.instance.m_dicWeaponItems.Count;
        showItem(ItemManager.instance.m_dicWarMedal, start_x, false);
        start_x += ItemManager.instance.m_dicWarMedal.Count;
        showItem(ItemManager.instance.m_dicLeaseWeapon, start_x, true);
        start_x += ItemManager.instance.m_dicLeaseWeapon.Count;
        showItem(ItemManager.instance.m_dicOther, start_x, true);
    }

    private GameObject CreateOne(int index_x, int index_y)
    {
        float width = 90f;
        float height = -100f;
        // Cells are placed by column index_x % 6 and row index_y, 90 units across and 100 down:
        // cell 7 goes to column 1, row 1, at (90, -100).
        GameObject one = Instantiate(m_itemPrefab, new Vector3(width * (index_x % m_numc), height * (index_y), 0), Quaternion.identity) as GameObject;
        one.transform.SetParent(m_panelItems.transform, false);
        m_SingleItems.Add(one);
        return one;
    }

    /// <summary>
    /// index_x advances per cell and index_y follows it, so each cell gets its own grid slot.
    /// isShowEmpty is not read here.
    /// </summary>
    private void showItem(SortedDictionary<int, ItemMember> mDic, int start_x = 0, bool isShowEmpty = false)
    {
        // Row index is derived from the running cell index, so a start_x of 8 begins at row 1,
        // column 2.
        int index_x = start_x;
        int index_y = start_x / m_numc;
        foreach (KeyValuePair<int, ItemMember> kvp in mDic)
        {
            GameObject one = CreateOne(index_x, index_y);
            one.GetComponent<ItemSingleControl>().setItemId(kvp.Value.getId());
            // Storing the cell on the ItemMember lets destoryItems and UpdateUi reach the cell for
            // an item.
            kvp.Value.setControl(one);
            index_x++;
            index_y = index_x / m_numc;
        }
    }

    private void AddEmptyItems()
    {
        // Pads the current category's grid: under 36 items it fills up to 36 cells. Otherwise it
        // fills to the end of the row after j full rows: 40 items give j = 6, then 6 × 7 - 40 = 2
        // empty cells, 42 in all. Exactly 42 items give j = 7 and add a full row of 6 empty cells.
        int my_m_curShowType = getCount(m_curShowType);
        int i = my_m_curShowType;
        int j = my_m_curShowType / m_numc;
        if (my_m_curShowType < m_numc * m_numc)
        {
            for (int k = 0; k < (m_numc * m_numc - my_m_curShowType); k++)
            {
                CreateOne(i + k, (i + k) / m_numc);
            }
        }
        else
        {
            for (int k = 0; k < (m_numc * (j + 1) - my_m_curShowType); k++)
            {
                CreateOne(i + k, (i + k) / m_numc);
            }
        }
    }

    /// <summary>
    /// First clears the cell references held by the three dictionaries, then destroys every cell
    /// listed in m_SingleItems and empties the list, so a rebuild starts from no cells.
    /// </summary>
    private void destoryAll()
    {
        destoryItems(ItemManager.instance.m_dicTacticItems);
        destoryItems(ItemManager.instance.m_dicWeaponItems);
        destoryItems(ItemManager.instance.m_dicWarMedal);
        foreach (GameObject obj in m_SingleItems)
        {
            Destroy(obj);
        }
        m_SingleItems.Clear();
    }

    private void destoryItems(SortedDictionary<int, ItemMember> mDic)
    {
        foreach (KeyValuePair<int, ItemMember> kvp in mDic)
        {
            Destroy(kvp.Value.getConrtol());
            kvp.Value.setControl(null);
        }
    }

    void OnEnable()
    {
        uiInit();
        vp_TargetEvent.Register(this.transform, EventName.MAINMENUBACK, backFromItem);
        changeShowType(0);
        // These listeners are added on each enable and removed in OnDisable, so a button does not
        // gain a second handler after the panel is reopened.
        m_btnSell.onClick.AddListener(delegate
        {
            // Sell and get open the same popup; the last argument tells it which mode to use: 1
            // for sell, 0 for get.
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ItemGet, true);
            vp_GlobalEvent<int, int>.Send(EventName.POPUPWINDOWMATERIAL, ItemManager.instance.getCurrentItemId(), 1);
        });
        m_btnGet.onClick.AddListener(delegate
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ItemGet, true);
            vp_GlobalEvent<int, int>.Send(EventName.POPUPWINDOWMATERIAL, ItemManager.instance.getCurrentItemId(), 0);
        });
    }

    public void showGet()
    {
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ItemGet, true);
        vp_GlobalEvent<int, int>.Send(EventName.POPUPWINDOWMATERIAL, ItemManager.instance.getCurrentItemId(), 0);
    }

    void showSell()
    {
        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ItemGet, true);
        vp_GlobalEvent<int, int>.Send(EventName.POPUPWINDOWMATERIAL, ItemManager.instance.getCurrentItemId(), 1);
    }

    public void changeShowType(int type)
    {
        m_curShowType = type;
        // Moves the selection highlight under the chosen tab button and centres it horizontally.
        // The tab's text takes the highlight's sibling index so the highlight ends up right after
        // the text.
        m_imgTypeSelected.transform.SetParent(m_objTypeBtn[type].transform);
        m_typeText[type].transform.SetSiblingIndex(m_imgTypeSelected.transform.GetSiblingIndex());
        Vector3 temp_pos = m_imgTypeSelected.transform.localPosition;
        temp_pos.x = 0;
        m_imgTypeSelected.transform.localPosition = temp_pos;
        showByType();
    }

    private void showByType()
    {
        // Every switch of tab rebuilds the grid from nothing.
        destoryAll();
        SortedDictionary<int, ItemMember> temp_m_itemList = null;
        switch (m_curShowType)
        {
            case 0:
                showAllItem();
                // For tab 0 the default item comes from the first non-empty category, in the same
                // order showAllItem lays them out.
                temp_m_itemList = getItemType();
                break;

            case 1:
                showItem(ItemManager.instance.m_dicTacticItems, 0, true);
                temp_m_itemList = ItemManager.instance.m_dicTacticItems;
                break;

            case 2:
                showItem(ItemManager.instance.m_dicWeaponItems, 0, true);
                temp_m_itemList = ItemManager.instance.m_dicWeaponItems;
                break;

            case 3:
                showItem(ItemManager.instance.m_dicWarMedal, 0, true);
                temp_m_itemList = ItemManager.instance.m_dicWarMedal;
                break;
        }
        if (temp_m_itemList != null)
        {
            // A SortedDictionary enumerates in key order, so the entry with the lowest key becomes
            // the current item. The loop stops after the first entry.
            foreach (KeyValuePair<int, ItemMember> kvp in temp_m_itemList)
            {
                ItemManager.instance.setCurrentItemId(kvp.Value.getId());
                break;
            }
            if (temp_m_itemList.Count == 0)
            {
                // An empty category sets the current id to 0, which UpdateUi treats as no
                // selection.
                ItemManager.instance.setCurrentItemId(0);
            }
        }
        // Padding runs after the real cells so empty cells continue from the last real cell's
        // index.
        AddEmptyItems();
    }

    public void buyGoto()
    {
        string temp_id = ItemManager.instance.getCurrentItemId().ToString();

        // A negative "items_buy" value in the items table means the item has no buy target, and
        // nothing happens.
        int goId = items.Instance().getIntById(temp_id, "items_buy");
        if (goId < 0)
        {
            return;
        }
        itemGo(goId);
    }


    //计算用完道具后转到什么页面
    public void useGoto()
    {
        string temp_id = ItemManager.instance.getCurrentItemId().ToString();

        int gotoId = items.Instance().getIntById(temp_id, "items_use");
        if (gotoId < 0)
        {
            return;
        }
        // The "items_use" value packs two digits: 23 gives toTAB 2 and toGroup 3, opening weapon
        // page 1. A tens digit of 0 opens nothing.
        int toTAB = gotoId / 10;
        int toGroup = gotoId % 10;
        if (toTAB >= 1)
        {
            MainFunc.gotoWeapon(toTAB - 1);
        }
    }

    public void itemGo(int goId)
    {
        // The shop table row for goId supplies both the good type and its goods id, cast to their
        // enums before opening the shop page.
        GameDefine.EN_GoodType type = (GameDefine.EN_GoodType)shop.Instance().getIntById(goId.ToString(), "type");
        BuyManager.EN_KindType id = (BuyManager.EN_KindType)shop.Instance().getIntById(goId.ToString(), "goods_ID");
        MainFunc.GotoShopGood(type, id);
    }

    void OnDisable()
    {
        // RemoveAllListeners also removes any listener added to these buttons elsewhere, including
        // in the editor.
        m_btnSell.onClick.RemoveAllListeners();
        m_btnGet.onClick.RemoveAllListeners();
        vp_TargetEvent.Unregister(this.transform, EventName.MAINMENUBACK, backFromItem);
    }

    /// <summary>
    /// Clears the detail panel to its no-item state: empty texts, hidden icon, default board sprite
    /// and all four buttons disabled.
    /// </summary>
    private void uiInit()
    {
        m_txtItemDes.text = string.Empty;
        m_txtItemName.text = string.Empty;
        m_txtItemNum.text = string.Empty;
        m_txtItemPrice.text = string.Empty;
        m_imgItem.color = new Color(255, 255, 255, 0);
        m_imgItemQuality.sprite = IconManager.Instance.GetSpriteByImgName("contianer_bag_normal");
        m_btnBuy.interactable = false;
        m_btnUse.interactable = false;
        m_btnSell.interactable = false;
        m_btnGet.interactable = false;
    }

    private void UpdateUi()
    {
        // An id of 0 or less means nothing is selected, so the panel is cleared instead of filled.
        if (ItemManager.instance.getCurrentItemId() <= 0)
        {
            uiInit();
            return;
        }
        // All four buttons are enabled first; the table lookups below then switch off any action
        // whose value is negative.
        m_btnBuy.interactable = true;
        m_btnUse.interactable = true;
        m_btnSell.interactable = true;
        m_btnGet.interactable = true;

        string temp_id = ItemManager.instance.getCurrentItemId().ToString();
        m_quility = items.Instance().getIntById(temp_id, "items_value");
        m_txtItemDes.text = "物品说明:" + items.Instance().getById(temp_id, "items_describe");
        m_txtItemName.text = items.Instance().getById(temp_id, "items_name");
        m_txtItemName.color = GetColor(m_quility);
        m_txtItemNum.text = ItemManager.instance.getCurrentItemNum().ToString();
        m_txtItemNum.color = GetColor(m_quility);

        int sellGold = items.Instance().getIntById(temp_id, "items_sell");
        if (sellGold >= 0)
        {
            m_txtItemPrice.text = items.Instance().getById(temp_id, "items_sell");
        }
        else
        {
            m_btnSell.interactable = false;
        }

        m_imgItem.sprite = IconManager.Instance.GetSpriteOfItemByItemId(ItemManager.instance.getCurrentItemId());
        m_imgItem.color = new Color(255, 255, 255, 255);
        m_imgItemQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, ItemManager.instance.getCurrentItemId());
        // Marks the current item's grid cell as selected; this reads the cell stored on
        // ItemManager's m_curItem by setControl.
        ItemManager.instance.m_curItem.getConrtol().GetComponent<ItemSingleControl>().setSelected(true);
        int useId = items.Instance().getIntById(temp_id, "items_use");
        int buyId = items.Instance().getIntById(temp_id, "items_buy");
        if (useId < 0)
        {
            m_btnUse.interactable = false;
        }
        if (buyId < 0)
        {
            m_btnBuy.interactable = false;
        }
    }

    /// <summary>
    /// Quality 1, 2 and 3 map to green, blue and Color(255, 0, 255, 255). Every other value,
    /// including -1 and 0, gets Color(255, 255, 255, 255).
    /// </summary>
    public Color GetColor(int _qulity)
    {
        // 0:白1:绿2:蓝3:紫
        Color qualityColor;
        switch (_qulity)
        {
            case -1:
                qualityColor = new Color(255, 255, 255, 255);
                break;
            case 1:
                qualityColor = Color.green;
                break;
            case 2:
                qualityColor = Color.blue;
                break;
            case 3:
                qualityColor = new Color(255, 0, 255, 255);
                break;
            default:
                qualityColor = new Color(255, 255, 255, 255);
                break;
        }
        return qualityColor;
    }

    void OnDestroy()
    {
        // Undoes the four Awake registrations.
        vp_GlobalEvent.Unregister(EventName.ITEMSHOWGET, showGet);
        vp_GlobalEvent.Unregister(EventName.ITEMSHOWSELL, showSell);
        vp_GlobalEvent.Unregister(EventName.ITEMUPDATEUI, UpdateUi);
        vp_GlobalEvent.Unregister(EventName.ITEMSELLUPDATE, showByType);
    }

    private void backFromItem()
    {
        MainFunc.back();
    }

    /// <summary>
    /// Returns the same number of cells showByType builds for the tab, so AddEmptyItems pads from
    /// right after the last real cell. Unknown tabs give 0.
    /// </summary>
    private int getCount(int _curShowType)
    {
        int count = 0;
        switch (_curShowType)
        {
            case 0:
                count = ItemManager.instance.m_dicTacticItems.Count
                      + ItemManager.instance.m_dicWeaponItems.Count
                      + ItemManager.instance.m_dicWarMedal.Count
                      + ItemManager.instance.m_dicLeaseWeapon.Count
                      + ItemManager.instance.m_dicOther.Count;
                break;

            case 1:
                count = ItemManager.instance.m_dicTacticItems.Count;
                break;

            case 2:
                count = ItemManager.instance.m_dicWeaponItems.Count;
                break;

            case 3:
                count = ItemManager.instance.m_dicWarMedal.Count;
                break;
        }
        return count;
    }

    /// <summary>
    /// Returns the first non-empty category in showAllItem's order, or null when every category is
    /// empty.
    /// </summary>
    private SortedDictionary<int, ItemMember> getItemType()
    {
        SortedDictionary<int, ItemMember> temp_m_itemList = null;
        if (ItemManager.instance.m_dicTacticItems.Count > 0)
        {
            temp_m_itemList = ItemManager.instance.m_dicTacticItems;
        }
        else if (ItemManager.instance.m_dicWeaponItems.Count > 0)
        {
            temp_m_itemList = ItemManager.instance.m_dicWeaponItems;
        }
        else if (ItemManager.instance.m_dicWarMedal.Count > 0)
        {
            temp_m_itemList = ItemManager.instance.m_dicWarMedal;
        }
        else if (ItemManager.instance.m_dicLeaseWeapon.Count > 0)
        {
            temp_m_itemList = ItemManager.instance.m_dicLeaseWeapon;
        }
        else if (ItemManager.instance.m_dicOther.Count > 0)
        {
            temp_m_itemList = ItemManager.instance.m_dicOther;
        }
        return temp_m_itemList;
    }
}
