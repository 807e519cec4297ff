/*
 * One backpack cell. setItemId fills its frame, icon and count from the managers. A click moves
 * the bag's current item to this cell's id after unmarking the cell that held it, then asks the
 * item panel to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// One cell of the backpack grid (ItemUiControl): the item's frame, icon and count. A click makes
/// it the bag's current item (the previous cell loses its mark) and refreshes the item panel
/// (ITEMUPDATEUI).
/// </summary>
public class ItemSingleControl : MonoBehaviour, IPointerClickHandler
{
    private int m_itemId;
    private Image m_boardImage;
    private Image m_iconImage;
    private Text m_numText;
    private GameObject m_selectImage;

    void Awake()
    {
        // Expects children named board, iconImage, numText and select; if one is missing, this
        // throws.
        m_boardImage = transform.Find("board").GetComponent<Image>();
        m_iconImage = transform.Find("iconImage").GetComponent<Image>();
        m_numText = transform.Find("numText").GetComponent<Text>();
        m_selectImage = transform.Find("select").gameObject;
        m_selectImage.SetActive(false);
    }

    public void setItemId(int _itemId)
    {
        m_itemId = _itemId;
        m_boardImage.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, _itemId);
        m_iconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId(_itemId);
        // The count is read once here and does not follow later changes until setItemId runs
        // again.
        m_numText.text = ItemManager.instance.getItemNumById(_itemId).ToString();
    }

    public void setSelected(bool _isSelected)
    {
        m_selectImage.SetActive(_isSelected);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // An unset cell keeps id 0 and ignores clicks.
        if (m_itemId <= 0)
        {
            return;
        }
        AudioMusicManager.PlayEffectByID("UI_button");
        if (ItemManager.instance.m_curItem != null && ItemManager.instance.m_curItem.getConrtol() != null)
        {
            // The previous current item's control is checked for a cell, and that cell loses its
            // select mark.
            ItemSingleControl last = ItemManager.instance.m_curItem.getConrtol().GetComponent<ItemSingleControl>();
            if (last != null)
            {
                last.setSelected(false);
            }
        }
        ItemManager.instance.setCurrentItemId(m_itemId);
        vp_GlobalEvent.Send(EventName.ITEMUPDATEUI);
    }
}
