/*
 * Shows one required material slot with its background board, item icon, required count, optional
 * name, and an effect object that appears when the player owns fewer than required. Awake finds
 * child components by the fixed names "background", "foreground", "count", "name" and "effect".
 * Either Init method fills the slot and rebinds the button. A click opens the item-get popup, then
 * sends POPUPWINDOWMATERIAL with the item id and board type 0, which ItemBoard.setData draws as
 * its get view.
 */
using UnityEngine;
using UnityEngine.UI;


public class EquipMaterItem : MonoBehaviour
{
    private Button m_fromBtn;
    private Image m_bgImg;
    private Image m_iconImg;
    private Text m_countTxt;
    private Text m_nameTxt;
    /// <summary>
    /// Active only when the owned count is below the required count. For example, owning 2 of 5
    /// required shows it, and owning 3 of 3 hides it.
    /// </summary>
    private GameObject m_effectGo;

    #region unity function
    void Awake() 
    {
        m_fromBtn = GetComponent<Button>();
        m_bgImg = transform.Find("background").gameObject.GetComponent<Image>();
        m_iconImg = transform.Find("foreground").gameObject.GetComponent<Image>();
        m_countTxt = transform.Find("count").gameObject.GetComponent<Text>();
        m_nameTxt = transform.Find("name").gameObject.GetComponent<Text>();
        m_effectGo = transform.Find("effect").gameObject;
    }
    void OnEnable() {

    }
    /// <summary>
    /// Listeners are cleared at the start of each Init call and here.
    /// </summary>
    void OnDisable() {
        m_fromBtn.onClick.RemoveAllListeners();
    }
    #endregion
    /// 设置UI
    public void InitUIByEquipData(EquipUIData.ST_EQUIPREQUESTINFO data)
    {
        gameObject.SetActive(true);
        m_bgImg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, data.m_id);
        m_iconImg.sprite = IconManager.Instance.GetSpriteOfItemByItemId(data.m_id);
        // Only this method resizes the icon to its sprite; InitUIByPartDAta keeps the image's
        // current size.
        m_iconImg.SetNativeSize();
        int count = ItemManager.instance.getItemNumById(data.m_id);
        if (count < data.m_count)
        {
            m_effectGo.SetActive(true);
        }
        else
        {
            m_effectGo.SetActive(false);
        }

        // Shows only the required count, e.g. "x 5", never the owned amount.
        m_countTxt.text = "x " + data.m_count;
        // Clearing first keeps exactly one handler when the same slot is reused for another
        // material.
        m_fromBtn.onClick.RemoveAllListeners();
        m_fromBtn.onClick.AddListener(() =>
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ItemGet, true);
            // The captured data.m_id is an ObscuredInt, so it is cast to a plain int for the event
            // payload.
            vp_GlobalEvent<int, int>.Send(EventName.POPUPWINDOWMATERIAL, (int)data.m_id, 0);
        });
    }
    /// 设置UI
    public void InitUIByPartDAta(ST_MATERS data)
    {
        gameObject.SetActive(true);
        m_bgImg.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, data.m_id);
        m_iconImg.sprite = IconManager.Instance.GetSpriteOfItemByItemId(data.m_id);
        int count = ItemManager.instance.getItemNumById(data.m_id);
        if (count < data.m_count)
        {
            m_effectGo.SetActive(true);
        }
        else
        {
            m_effectGo.SetActive(false);
        }
        m_countTxt.text = "x " + data.m_count;
        // Unlike the equip version, this one also fills the name from the items table's
        // "items_name" column, keyed by the id as a string.
        m_nameTxt.text = items.Instance().getById(data.m_id.ToString(), "items_name");
        m_fromBtn.onClick.RemoveAllListeners();
        m_fromBtn.onClick.AddListener(() =>
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ItemGet, true);
            vp_GlobalEvent<int, int>.Send(EventName.POPUPWINDOWMATERIAL, (int)data.m_id, 0);
        });
    }
}
