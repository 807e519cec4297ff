using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward slot of the PVP result board (pvp_victory): the item's icon and the amount won.
/// The board uses the ids 9999 for gold and 5555 for honour, and a fragment id for the fragment.
/// </summary>
public class PvpVictoryItem : MonoBehaviour
{
    private Image m_icon;
    private Text m_num;

    void Awake()
    {
        m_icon = transform.Find("icon").GetComponent<Image>();
        m_num = transform.Find("num").GetComponent<Text>();
    }

    public void init(int _itemID, int _num)
    {
        if (m_icon == null)
        {
            Awake();
        }
        gameObject.SetActive(true);
        m_icon.sprite = IconManager.Instance.GetSpriteOfItemByItemId(_itemID);
        m_num.text = "X" + _num;
    }
}
