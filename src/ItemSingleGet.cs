using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of an item's "where to get it" list: the adventure level that drops the item.
/// </summary>
public class ItemSingleGet : MonoBehaviour
{
    private int m_levelId;

    public void setlevelId(int _levelId)
    {
        m_levelId = _levelId;
        Text text = transform.Find("levelText").GetComponent<Text>();
        text.text = "第" + m_levelId + "关";
    }
}
