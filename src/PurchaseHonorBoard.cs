/*
 * Confirms a shop purchase of one goods kind. initStart fills the description texts and reward
 * cells from BuyManager's kind info. The confirm button records where the purchase came from
 * before asking BuyManager to buy. A weapon entry replaces the reward grid with one large weapon
 * icon. Both buttons destroy the board once pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseHonorBoard : MonoBehaviour
{
    #region UI 引用
    private Text m_text;
    private Text m_tag;
    private Image m_ico;
    private Button m_confirmButton;
    private Button m_cancelButton;
    private Transform m_grid;
    private Transform m_preset;
    #endregion

    #region  记录
    private BuyManager.EN_KindType m_type;
    private DataReportManager.EN_ITEMSOURCE m_item;
    #endregion

    void Awake()
    {
        m_ico = transform.Find("CurUi/PanelBg/shopSuccess/ico").GetComponent<Image>();
        m_text = transform.Find("CurUi/PanelBg/shopSuccess/buySuccessText").GetComponent<Text>();
        m_tag = transform.Find("CurUi/PanelBg/shopSuccess/tagText").GetComponent<Text>();
        m_confirmButton = transform.Find("CurUi/PanelBg/shopSuccess/Comfrim").GetComponent<Button>();
        m_cancelButton = transform.Find("CurUi/PanelBg/shopSuccess/Cancel").GetComponent<Button>();

        m_grid = transform.Find("CurUi/PanelBg/shopSuccess/AwardPanel/grid");
        // Template cell inside the grid; every reward entry is cloned from it.
        m_preset = transform.Find("CurUi/PanelBg/shopSuccess/AwardPanel/grid/Award");
    }

    /// <summary>
    /// Must run after Awake, since it uses the texts, grid and template looked up there.
    /// </summary>
    public void initStart(BuyManager.EN_KindType type, DataReportManager.EN_ITEMSOURCE item)
    {
        m_type = type;
        m_item = item;

        BuyManager.KindsInfo info = BuyManager.GetInstance().GetKindsById(type);
        m_tag.text = info.decribe;
        m_text.text = info.goodDes;
        // Cells are created in list order until Create returns false at the first weapon. For
        // example, [item, weapon, item] builds a cell for the first item, then switches to the
        // weapon icon, hides the grid and never reaches the third entry.
        for (int i = 0; i < info.objList.Count; i++)
        {
            if (Create(info.objList[i]))
            {
                continue;
            }
            break;
        }
    }

    private bool Create(GameDefine.ObjectInfo info)
    {
        Transform cell = Instantiate(m_preset) as Transform;
        cell.gameObject.SetActive(true);
        // Passing false keeps local layout values instead of preserving world position; scale and
        // anchored position are then reset.
        cell.transform.SetParent(m_grid, false);
        cell.transform.localScale = Vector3.one;
        RectTransform rectCell = cell.transform as RectTransform;
        rectCell.anchoredPosition3D = Vector3.zero;
        rectCell.anchoredPosition = new Vector2(0, 0);
        Image icon = cell.Find("Icon").GetComponent<Image>();
        Text num = cell.Find("Num").GetComponent<Text>();
        Text dsc = cell.Find("Name").GetComponent<Text>();
        // A weapon cell is still cloned, but it stays in the now hidden grid and only the large
        // icon shows.
        if (info.objectType == GameDefine.EN_ObjectType.ObjectWeapen)
        {
            m_ico.gameObject.SetActive(true);
            m_ico.sprite = IconManager.Instance.GetSpriteOfWeaponByWeaponID(info.objectId);
            m_ico.SetNativeSize();
            m_grid.gameObject.SetActive(false);
            return false;
        }
        else
        {
            icon.sprite = IconManager.Instance.GetSpriteOfItemByItemId(info.objectId);
            // The count is shown with an x prefix, so 5 becomes "x5".
            num.text = "x" + info.objectNum;
            dsc.text = items.Instance().getById(info.objectId.ToString(), "items_name");
        }
        return true;
    }

    void OnEnable()
    {
        m_confirmButton.onClick.AddListener(Determine);
        m_cancelButton.onClick.AddListener(Cancel);
    }

    void OnDisable()
    {
        m_confirmButton.onClick.RemoveAllListeners();
        m_cancelButton.onClick.RemoveAllListeners();
    }

    private void Determine()
    {
        // POP_PLACE is set before ShopBuy runs, so it already holds this board's source during the
        // purchase.
        DataReportManager.instance.POP_PLACE = m_item;
        BuyManager.GetInstance().ShopBuy(m_type);
        DestroyImmediate(gameObject);
    }

    private void Cancel()
    {
        DestroyImmediate(gameObject);
    }
}
