using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The weapon choice panel of the weapon page ("weaponInfoPanel/PanelChangeWep"): the rifle and
/// sniper lists, one item per weapon, named after the weapon id. An item shows "lock" while the
/// player owns no such gun and "select" while it is the weapon shown.
/// </summary>
public class PanelChangeWep : MonoBehaviour
{
    private List<Transform> m_items = new List<Transform>();
    private int m_selected = -1;

    /// <summary>
    /// The items, collected on first use: the weapon page asks for them from its own OnEnable,
    /// before this panel's Awake.
    /// </summary>
    private void CollectItems()
    {
        if (m_items.Count > 0)
        {
            return;
        }
        string[] lists = { "RifleScroll", "SniperScroll" };
        for (int l = 0; l < lists.Length; l++)
        {
            ScrollRect scroll = transform.Find(lists[l]).GetComponent<ScrollRect>();
            if (scroll == null || scroll.content == null)
            {
                continue;
            }
            for (int i = 0; i < scroll.content.childCount; i++)
            {
                m_items.Add(scroll.content.GetChild(i));
            }
        }
    }

    /// <summary>
    /// The item index of a weapon, or -1 when no item shows it.
    /// </summary>
    public int getWeaponsItemID(int _weaponID)
    {
        CollectItems();
        string name = _weaponID.ToString();
        for (int i = 0; i < m_items.Count; i++)
        {
            if (m_items[i].name == name)
            {
                return i;
            }
        }
        return -1;
    }

    public void setSelected(int _index)
    {
        m_selected = _index;
        for (int i = 0; i < m_items.Count; i++)
        {
            Transform select = m_items[i].Find("select");
            if (select != null)
            {
                select.gameObject.SetActive(i == m_selected);
            }
        }
    }

    /// <summary>
    /// Re-reads which guns the player owns.
    /// </summary>
    public void UpdatePanel()
    {
        CollectItems();
        for (int i = 0; i < m_items.Count; i++)
        {
            int weaponID;
            if (!int.TryParse(m_items[i].name, out weaponID))
            {
                continue;
            }
            Transform lockMark = m_items[i].Find("lock");
            if (lockMark != null)
            {
                lockMark.gameObject.SetActive(GunDataManager.Instance.GetGunDataByWeaponID(weaponID) == null);
            }
        }
        setSelected(m_selected);
    }
}
