/// <summary>
/// Weapon values by star. A weapon-star id is "weaponID_star" (e.g. "1101_3"), the key of the
/// wpn_star table; "weaponID_" with no star stands for the weapon's highest star.
/// </summary>
public class WeaponStarManager
{
    private static WeaponStarManager m_instance;

    public static WeaponStarManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new WeaponStarManager();
            }
            return m_instance;
        }
    }

    public int GetWeaponID(string wpnStarID)
    {
        int weaponID;
        int.TryParse(wpnStarID.Split('_')[0], out weaponID);
        return weaponID;
    }

    public int GetWeaponStar(string wpnStarID)
    {
        string[] parts = wpnStarID.Split('_');
        int star;
        if (parts.Length > 1 && int.TryParse(parts[1], out star))
        {
            return star;
        }
        return wpnConfig.Instance().getIntById(GetWeaponID(wpnStarID).ToString(), "highest_star");
    }

    /// <summary>
    /// The base values of the weapon at that star (wpn_star row).
    /// </summary>
    public ST_WEAPON GetWeaponData(string wpnStarID)
    {
        int star = GetWeaponStar(wpnStarID);
        string id = GetWeaponID(wpnStarID) + "_" + star;
        ST_WEAPON data = ST_WEAPON.FromRow(wpn_star.Instance(), id);
        data.Star = star;
        return data;
    }
}
