/*
 * Item get-source panel. setData stores the id and redraws the icon, owned count and name. It then
 * rebuilds the list under the scene object "PanelItemGet": it destroys existing ItemSingleGet
 * children and instantiates m_itemGetPrefab for each level id up to the first -1. GameObject.Find
 * only locates active objects, so that panel must be active when UpdateUi runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemGet : MonoBehaviour
{
    

    Image m_imgQuality;
    Image m_imgItem;
    Text m_txtItemName;
    Text m_txtItemNum;
    Text m_txtItemGetDescribe;

    int m_itemId;
    /// <summary>
    /// The prefab must carry an ItemSingleGet component, because
    /// GetComponent&lt;ItemSingleGet&gt;() is called on each new row.
    /// </summary>
    public GameObject m_itemGetPrefab;

    // Use this for initialization
    void Awake()
    {
        m_imgQuality = transform.Find("Panel/ImageItemColorGet").GetComponent<Image>();
        m_imgItem = transform.Find("Panel/ImageItemColorGet/ImageItemGet").GetComponent<Image>();
        m_txtItemName = transform.Find("Panel/TextItemNameGet").GetComponent<Text>();
        m_txtItemNum = transform.Find("Panel/TextItemNumGet").GetComponent<Text>();
        m_txtItemGetDescribe = transform.Find("Panel/Panel/TextItemGetDescribe").GetComponent<Text>();
        m_txtItemGetDescribe.text = string.Empty;
        m_txtItemGetDescribe.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        if (ItemManager.instance.getCurrentItemId() > 0)
        {
        }
    }

    public void setData(int itemId)
    {
        m_itemId = itemId;
        UpdateUi();
    }

    void UpdateUi()
    {
        m_txtItemGetDescribe.gameObject.SetActive(false);
        m_txtItemGetDescribe.text = string.Empty;
        m_imgQuality.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId(GameDefine.EN_ObjectType.ObjectItem, m_itemId);
        m_imgItem.sprite = IconManager.Instance.GetSpriteOfItemByItemId(m_itemId);
        m_txtItemNum.text = ItemManager.instance.getItemNumById(m_itemId) + "";
        m_txtItemName.text = items.Instance().getById(m_itemId + "", "items_name");
        GameObject getScopeView = GameObject.Find("PanelItemGet");
        foreach (Transform child in getScopeView.transform)
        {
            if (child.GetComponent<ItemSingleGet>() != null)
            {
                // Destroy takes effect at the end of the frame, so the old rows still exist while
                // the new ones are added.
                Destroy(child.gameObject);
            }
        }

        int[] getLevel = ItemManager.instance.getItemGetLevels(m_itemId);
        int n = 0;
        for (int i = 0; i < getLevel.Length; i++)
        {
            if (getLevel[i] == -1)
            {
                break;
            }

            // Rows sit 57.7 units apart going down, so the third row (n = 2) is at y -115.4.
            // SetParent with false keeps that as its local position.
            float height = -57.7f;
            GameObject go = Instantiate(m_itemGetPrefab, new Vector3(0, height * n, 0), Quaternion.identity) as GameObject;
            go.GetComponent<ItemSingleGet>().setlevelId(getLevel[i]);

            go.transform.SetParent(getScopeView.transform, false);
            n++;
        }
        // Only more than four rows resize the container. For example, 6 rows give a height of 420
        // and the width stays at 580.
        if (n > 4)
        {
            getScopeView.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(580, n * 70);
        }

        // An item with no source levels shows its "items_get_word" description instead.
        if (getLevel[0] == -1)
        {
            m_txtItemGetDescribe.gameObject.SetActive(true);
            m_txtItemGetDescribe.text = items.Instance().getById(m_itemId + "", "items_get_word");
        }
    }
}
