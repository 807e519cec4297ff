using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One fragment row of the weapon crafting board (WeaponCompositionBoard): the fragment's icon and
/// count, highlighted while it is the selected row.
/// </summary>
public class WeaponCompositionItem : MonoBehaviour
{
    public pvp.Debris curData;

    private Image m_icon;
    private Text m_numText;
    private GameObject m_selectImage;

    void Awake()
    {
        m_icon = transform.Find("icon").GetComponent<Image>();
        m_numText = transform.Find("numText").GetComponent<Text>();
        m_selectImage = transform.Find("selectImage").gameObject;
        m_selectImage.SetActive(false);
    }

    public void RefreshData(pvp.Debris _data)
    {
        curData = _data;
        m_icon.sprite = IconManager.Instance.GetSpriteOfItemByItemId(_data.id);
        m_numText.text = _data.num.ToString();
    }

    public void SelectItem()
    {
        m_selectImage.SetActive(true);
    }

    public void CacelSelect()
    {
        m_selectImage.SetActive(false);
    }
}
