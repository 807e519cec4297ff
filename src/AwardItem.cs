/*
 * Shows one reward entry: Awake caches the board, icon and count children found by name, and
 * UpdateUI fills them from an ObjectInfo, choosing the icon lookup by object type.
 */
using UnityEngine;
using UnityEngine.UI;

public class AwardItem : MonoBehaviour
{
    Image m_iconImage;
    Image m_boardImage;
    Text m_numtext;
    Transform m_trans;

    Text m_name ;

    void Awake()
    {
        m_trans = transform;
        m_boardImage = m_trans.Find("board").GetComponent<Image>();
        m_iconImage = m_trans.Find("iconImage").GetComponent<Image>();
        m_numtext = m_trans.Find("numText").GetComponent<Text>();
    }

    public void UpdateUI(GameDefine.ObjectInfo info)
    {
        // Both children are switched on each time, so an entry that was hidden earlier shows again
        // when it is refilled.
        m_boardImage.gameObject.SetActive(true);
        m_numtext.gameObject.SetActive(true);

        m_boardImage.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(info.objectType, info.objectId);
        
        if (info.objectType == GameDefine.EN_ObjectType.ObjectWeapen)
        {
            m_iconImage.sprite = IconManager.Instance.GetSpriteOfWeaponByWeaponID((int)info.objectId);

        }
        else
        {
            m_iconImage.sprite = IconManager.Instance.GetSpriteOfItemByItemId((int)info.objectId);
        }

        // A count of 3 displays as "X3".
        m_numtext.text = string.Format("X{0}", info.objectNum);
    }
}
