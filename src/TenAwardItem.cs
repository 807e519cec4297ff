/*
 * Fills one reward slot: Awake finds the frame, icon and count children once, and each Refresh
 * shows the slot and draws a reward into those children.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the multi-draw board (TenAwardUI): the reward's frame, icon and amount. A final
/// reward may be drawn with its own frame picture.
/// </summary>
public class TenAwardItem : MonoBehaviour
{
    Image m_iconImage;
    Image m_boardImage;
    Text m_numtext;

    void Awake()
    {
        m_boardImage = transform.Find("board").GetComponent<Image>();
        m_iconImage = transform.Find("iconImage").GetComponent<Image>();
        m_numtext = transform.Find("numText").GetComponent<Text>();
    }

    public void Refresh(GameDefine.ObjectInfo info)
    {
        // Passing no frame picture makes the frame follow the reward's type and id.
        Refresh(info, null);
    }

    public void Refresh(GameDefine.ObjectInfo info, string boardPic)
    {
        gameObject.SetActive(true);
        // A null or empty name picks the frame from the reward's type and id; any other name loads
        // that picture.
        if (string.IsNullOrEmpty(boardPic))
        {
            m_boardImage.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(info.objectType, info.objectId);
        }
        else
        {
            m_boardImage.sprite = IconManager.Instance.GetSpriteByImgName(boardPic);
        }
        // Weapons take their icon by weapon id, every other type by item id.
        if (info.objectType == GameDefine.EN_ObjectType.ObjectWeapen)
        {
            m_iconImage.sprite = IconManager.Instance.GetSpriteOfWeaponByWeaponID((int)info.objectId);
        }
        else
        {
            m_iconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId((int)info.objectId);
        }
        // An objectNum of 5 shows "X5".
        m_numtext.text = string.Format("X{0}", info.objectNum);
    }
}
