using System.Collections.Generic;
using pvp;

/// <summary>
/// The gun fragments the server holds for the player, as last received.
/// </summary>
public class WeaponCompositionManager
{
    private static WeaponCompositionManager m_instance;

    public List<Debris> debrisList = new List<Debris>();

    public static WeaponCompositionManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new WeaponCompositionManager();
            }
            return m_instance;
        }
    }

    public void InitData(GetGunDebrisRes res)
    {
        debrisList = res.debris_list;
    }
}
