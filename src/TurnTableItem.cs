/*
 * Shows one turntable tab with a selected child and an unselected child, each holding an icon
 * image and a text image. UpdateItem picks the sprites by currency type and leaves the tab
 * unselected. Select and CancelSelect each show exactly one of the two children.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnTableItem : MonoBehaviour
{
    public TurnTableData Data;
    private Transform m_CancelSelect;
    private Transform m_Select;
    private Image m_SelectIocI;
    private Image m_SelectIextI;
    private Image m_CancelTextI;
    private Image m_CancelIocI;
    // Use this for initialization
    void Awake()
    {
        // Needs children CancelSelect and Select, each with text and ioc Image children; if one is
        // missing, Awake throws.
        m_CancelSelect = transform.Find("CancelSelect");
        m_Select = transform.Find("Select");
        m_SelectIextI = transform.Find("Select/text").GetComponent(typeof(Image)) as Image;
        m_SelectIocI = transform.Find("Select/ioc").GetComponent(typeof(Image)) as Image;
        m_CancelTextI = transform.Find("CancelSelect/text").GetComponent(typeof(Image)) as Image;
        m_CancelIocI = transform.Find("CancelSelect/ioc").GetComponent(typeof(Image)) as Image;
    }

    public void UpdateItem(TurnTableData data)
    {
        Data = data;

        string path = "TurnUI/TAB_";
        // Type 1 selects the diamond sprites and any other value selects the gold ones. For Type 1
        // this yields names such as TurnUI/TAB_diamond1 and TurnUI/TAB_diamondText2.
        string moneyType = data.Type == 1 ? "diamond" : "gold";
        m_SelectIocI.sprite = IconManager.Instance.GetSpriteByImgName(string.Format("{0}{1}1", path, moneyType));
        m_SelectIextI.sprite = IconManager.Instance.GetSpriteByImgName(string.Format("{0}{1}Text1", path, moneyType));
        m_CancelIocI.sprite = IconManager.Instance.GetSpriteByImgName(string.Format("{0}{1}2", path, moneyType));
        m_CancelTextI.sprite = IconManager.Instance.GetSpriteByImgName(string.Format("{0}{1}Text2", path, moneyType));
        CancelSelect();

    }

    public void Select()
    {
        m_Select.gameObject.SetActive(true);
        m_CancelSelect.gameObject.SetActive(false);
    }

    public void CancelSelect()
    {
        m_Select.gameObject.SetActive(false);
        m_CancelSelect.gameObject.SetActive(true);
    }
}
