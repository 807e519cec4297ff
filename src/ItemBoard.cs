/*
 * Item popup with two views, get (type 0) and sell (type 1), chosen by the POPUPWINDOWMATERIAL
 * event (itemId, type). The handler is registered only while the popup is enabled. Awake caches
 * children by fixed paths and hides both views, and setData stores the id and type and redraws.
 * The get view fills up to three ItemSingleGet slots from ItemManager's get-level list, or shows
 * description text when the list starts with -1. The sell view keeps a quantity between 1 and
 * ItemManager's current item count and prices it from "items_sell".
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemBoard : MonoBehaviour
{
    //board界面
    GameObject m_sell;
    GameObject m_get;
    GameObject m_get_scrool;
    Text m_get_Name;
    Text m_get_Nume;
    Text m_get_Describe;
    Text m_sell_Name;
    Text m_sell_ownNume;
    Text m_sell_sellNume;
    Text m_sell_sellValue;
    Button m_sell_add;
    Button m_sell_dec;
    Button m_sell_max;
    Button m_sell_sell;
    Button m_close;
    Image m_get_ImageItemGet;
    Image m_get_imgQuality;
    Image m_sell_ImageSellItem;
    Image m_sell_imgQuality;

    /// <summary>
    /// Fixed slots found in Awake under the scroll as ItemSingleGet1 to ItemSingleGet3.
    /// </summary>
    ItemSingleGet[] m_get_ItemSingleGet = new ItemSingleGet[3];

    int m_itemId;
    //0:get,1:sell
    int m_BoardType;
    /// <summary>
    /// Quantity to sell; it is reset to 1 in Awake and on every OnEnable.
    /// </summary>
    ObscuredInt m_sellNum;

    // Use this for initialization
    void Awake()
    {

        m_sell = this.transform.Find("content/sell").gameObject;
        m_get = this.transform.Find("content/get").gameObject;

        m_get_scrool = this.transform.Find("content/get/Panel2/ScrollGet").gameObject;

        m_get_Name = this.transform.Find("content/get/Panel1/TextItemNameGet").GetComponent<Text>();
        m_get_Nume = this.transform.Find("content/get/Panel1/TextItemNumGet").GetComponent<Text>();
        m_get_Describe = this.transform.Find("content/get/Panel2/TextItemGetDescribe").GetComponent<Text>();

        m_sell_Name = this.transform.Find("content/sell/Panel1/TextSellName").GetComponent<Text>();
        m_sell_ownNume = this.transform.Find("content/sell/Panel1/TextItemNum").GetComponent<Text>();
        m_sell_sellNume = this.transform.Find("content/sell/Panel2/quantity/TextSellNum").GetComponent<Text>();
        m_sell_sellValue = this.transform.Find("content/sell/Panel2/value/TextItemPrice").GetComponent<Text>();

        m_sell_add = this.transform.Find("content/sell/Panel2/quantity/ButtonSellAdd").GetComponent<Button>();
        m_sell_dec = this.transform.Find("content/sell/Panel2/quantity/ButtonSellDec").GetComponent<Button>();
        m_sell_max = this.transform.Find("content/sell/Panel2/ButtonSellMax").GetComponent<Button>();
        m_sell_sell = this.transform.Find("content/sell/ButtonSell").GetComponent<Button>();

        m_close = this.transform.Find("content/TitleBg/Close").GetComponent<Button>();


        m_get_imgQuality = this.transform.Find("content/get/Panel1/ImageItemColorGet").GetComponent<Image>();
        m_get_ImageItemGet = this.transform.Find("content/get/Panel1/ImageItemColorGet/ImageItemGet").GetComponent<Image>();

        m_sell_ImageSellItem = this.transform.Find("content/sell/Panel1/ImageSellQuality/ImageSellItem").GetComponent<Image>();
        m_sell_imgQuality = this.transform.Find("content/sell/Panel1/ImageSellQuality").GetComponent<Image>();

        for (int i = 0; i < 3; i++)
        {
            m_get_ItemSingleGet[i] = m_get_scrool.transform.Find("ItemSingleGet" + (i + 1)).GetComponent<ItemSingleGet>();
        }

        m_sell.SetActive(false);
        m_get.SetActive(false);
        m_get_scrool.SetActive(false);

        m_sellNum = 1;
    }

    void OnEnable()
    {

        m_sell_add.onClick.AddListener(SellAdd);
        m_sell_dec.onClick.AddListener(SellDec);
        m_sell_max.onClick.AddListener(SellMax);
        m_sell_sell.onClick.AddListener(SellButton);
        m_close.onClick.AddListener(Close);
        // Paired with Unregister in OnDisable, so only an enabled board reacts to the event.
        vp_GlobalEvent<int, int>.Register(EventName.POPUPWINDOWMATERIAL, setData);
        m_sellNum = 1;
    }
    void OnDisable()
    {
        m_sell_add.onClick.RemoveAllListeners();
        m_sell_add.onClick.RemoveAllListeners();
        m_sell_dec.onClick.RemoveAllListeners();
        m_sell_max.onClick.RemoveAllListeners();
        m_sell_sell.onClick.RemoveAllListeners();
        m_close.onClick.RemoveAllListeners();
        vp_GlobalEvent<int, int>.Unregister(EventName.POPUPWINDOWMATERIAL, setData);
    }



    void setData(int itemId, int _typr)
    {
        m_itemId = itemId;
        m_BoardType = _typr;
        UpdateUi();
    }

    void UpdateUi()
    {
        int i;
        switch (m_BoardType)
        {
            case 0:
                m_get.SetActive(true);
                m_get_scrool.SetActive(true);
                m_get_Describe.gameObject.SetActive(false);
                m_get_Describe.text = string.Empty;
                m_get_imgQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, m_itemId);
                m_get_ImageItemGet.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_itemId);
                m_get_Nume.text = ItemManager.instance.getItemNumById(m_itemId) + "";
                m_get_Name.text = items.Instance().getById(m_itemId + "", "items_name");
                int[] getLevel = ItemManager.instance.getItemGetLevels(m_itemId);

                // Reads at most three entries and stops at the first -1, so a list with fewer than
                // three entries must contain a -1 before its end.
                for (i = 0; i < 3; i++)
                {
                    if (getLevel[i] == -1)
                    {
                        break;
                    }
                    m_get_ItemSingleGet[i].setlevelId(getLevel[i]);
                }
                // With no source levels, the scroll is replaced by the item's "items_get_word"
                // text.
                if (getLevel[0] == -1)
                {
                    m_get_scrool.SetActive(false);
                    m_get_Describe.gameObject.SetActive(true);
                    m_get_Describe.text = items.Instance().getById(m_itemId + "", "items_get_word");
                }
                break;
            case 1:

                // An item id of zero or below leaves the sell view hidden.
                if (m_itemId <= 0)
                {
                    return;
                }

                m_sell.SetActive(true);

                // Example: selling 3 at an "items_sell" price of 20 shows 60.
                int price =(int) m_sellNum * items.Instance().getIntById(m_itemId + "", "items_sell");
                m_sell_sellValue.text = price + "";
                m_sell_Name.text = items.Instance().getById(m_itemId + "", "items_name");
                // The owned count comes from ItemManager's current item, not from a lookup by
                // m_itemId.
                m_sell_ownNume.text = ItemManager.instance.getCurrentItemNum().ToString();
                m_sell_sellNume.text = m_sellNum + "";
                m_sell_imgQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, m_itemId);
                m_sell_ImageSellItem.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_itemId);
                break;
            default:
                break;

        }

    }

    void SellAdd()
    {

        // The quantity can't go above the owned count; if you own 4 and 4 are already selected, it
        // stays at 4.
        if (m_sellNum < ItemManager.instance.getCurrentItemNum())
        {
            m_sellNum++;
        }
        updateSell();
    }
    void SellDec()
    {
        if (m_sellNum > 1)
        {
            m_sellNum--;
        }
        updateSell();
    }
    void SellMax()
    {
        // Jumps straight to the owned count, so owning 0 sets the quantity to 0.
        m_sellNum = ItemManager.instance.getCurrentItemNum();
        updateSell();
    }
    void updateSell()
    {
        m_sell_sellNume.text = m_sellNum + "";
        int price =(int) m_sellNum * items.Instance().getIntById(m_itemId + "", "items_sell");
        m_sell_sellValue.text = price + "";
    }
    void SellButton()
    {
        // Only the quantity is passed; ItemManager sells from its own current item.
        ItemManager.instance.sell(m_sellNum);

        Close();
    }

    void Close()
    {

        // Destroys the whole root hierarchy at once. Destroying the active board also runs
        // OnDisable, which removes the listeners and unregisters the event.
        DestroyImmediate(this.transform.root.gameObject);

    }
}
