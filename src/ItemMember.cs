using UnityEngine;

/// <summary>
/// An item of the backpack: its id and the grid cell that shows it (null while not shown).
/// </summary>
public class ItemMember
{
    private int m_id;
    private GameObject m_control;

    public ItemMember(int id)
    {
        m_id = id;
    }

    public int getId()
    {
        return m_id;
    }

    public void setControl(GameObject control)
    {
        m_control = control;
    }

    public GameObject getConrtol()
    {
        return m_control;
    }
}
