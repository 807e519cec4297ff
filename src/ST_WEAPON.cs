/// <summary>
/// The values of a weapon at a star and gun level (a wpn_star row, plus what wpn_up adds).
/// </summary>
public struct ST_WEAPON
{
    public int Star;
    /// <summary>Combat power.</summary>
    public int CE;
    public float Attack;
    public float Penetrate;
    public float MagazineSize;
    public float Crit;
    public float Recoil;
    public float Accuracy;
    public float FireRate;
    public float ReloadSpeed;

    /// <summary>
    /// The values of the row id of wpn_star or wpn_up (the two share these column names).
    /// </summary>
    public static ST_WEAPON FromRow(CSVReader table, string id)
    {
        ST_WEAPON data = new ST_WEAPON();
        data.CE = table.getIntById(id, "wpn_combat");
        data.Attack = table.getFloatById(id, "wpn_attack");
        data.Penetrate = table.getFloatById(id, "wpn_penetrate");
        data.MagazineSize = table.getFloatById(id, "wpn_magazine_size");
        data.Crit = table.getFloatById(id, "wpn_crit");
        data.Recoil = table.getFloatById(id, "wpn_recoil");
        data.Accuracy = table.getFloatById(id, "wpn_accuracy");
        data.FireRate = table.getFloatById(id, "wpn_fire_rate");
        data.ReloadSpeed = table.getFloatById(id, "wpn_reload_speed");
        return data;
    }
}
