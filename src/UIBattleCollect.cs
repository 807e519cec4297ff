using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The collection-activity panel of the battle HUD ("battleui/CollectPanel"): the ticket icon the
/// collected tickets fly to (GetItemposition) and the count collected in this battle
/// (COLLECTDROPITEM adds to it).
/// </summary>
public class UIBattleCollect : MonoBehaviour
{
    private Image m_itemImage;
    private Text m_numText;
    private int m_count = 0;

    void Awake()
    {
        m_itemImage = transform.Find("itemImage").GetComponent<Image>();
        m_numText = transform.Find("numText").GetComponent<Text>();
        vp_GlobalEvent<ObscuredInt>.Register(EventName.COLLECTDROPITEM, AddItem);
        UpdateUI();
    }

    void OnDestroy()
    {
        vp_GlobalEvent<ObscuredInt>.Unregister(EventName.COLLECTDROPITEM, AddItem);
    }

    private void AddItem(ObscuredInt _num)
    {
        m_count += (int)_num;
        UpdateUI();
    }

    private void UpdateUI()
    {
        m_numText.text = "X" + m_count;
    }

    public Vector3 GetItemposition()
    {
        return m_itemImage.transform.position;
    }
}
