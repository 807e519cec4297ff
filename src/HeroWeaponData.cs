/// <summary>
/// The weapon in the player's hands: its kind, model, sounds and aiming values from its wpnConfig
/// row, and its fighting values (attack, fire rate, reload time, accuracy, critical chance) from
/// the player's gun of that weapon at its star and level.
/// </summary>
public class HeroWeaponData
{
    public int wpn_ID;
    public int wpn_type;
    public string wpn_model = string.Empty;
    public string sound_fire = string.Empty;
    public string sound_reload = string.Empty;
    public string wpn_trajectoryeffect = "-1";
    public string wpn_Mesh_effect = "-1";
    public float aim_angle;
    public float increase_spped;
    public float decrease_speed;
    public float para_2;
    public int m_Buff_ID;
    public int m_Ballistic_ID;
    public bool m_IsLoadSpecialBullet;

    public float Weapon_fire_power;
    public float Weapon_fire_rate = 1f;
    public float Weapon_reload_speed;
    public float Weapon_accuracy;
    public float Weapon_crit;

    public void LoadDataById(string id)
    {
        int.TryParse(id, out wpn_ID);
        // The sniper rule (RoleController) hands in the gun with its level, as old saves held it
        // (1201001, see GunDataManager.Compatible): the row is the gun's.
        if (wpn_ID > 10000)
        {
            wpn_ID /= 1000;
            id = wpn_ID.ToString();
        }
        CSVReader table = wpnConfig.Instance();
        wpn_type = table.getIntById(id, "wpn_type");
        wpn_model = table.getById(id, "wpn_model");
        sound_fire = table.getById(id, "sound_fire");
        sound_reload = table.getById(id, "sound_reload");
        wpn_trajectoryeffect = table.getById(id, "wpn_trajectoryeffect");
        wpn_Mesh_effect = table.getById(id, "wpn_Mesh_effect");
        aim_angle = table.getFloatById(id, "aim_angle");
        increase_spped = table.getFloatById(id, "increase_spped");
        decrease_speed = table.getFloatById(id, "decrease_speed");
        para_2 = table.getFloatById(id, "para_2");
        m_Buff_ID = table.getIntById(id, "Buff_ID");
        m_Ballistic_ID = table.getIntById(id, "Ballistic_ID");
        m_IsLoadSpecialBullet = false;

        ST_WEAPON values = WeaponDataManager.instance.GetWeaponData(id + "_" + GetStar());
        Weapon_fire_power = values.Attack;
        Weapon_fire_rate = values.FireRate > 0f ? values.FireRate : 1f;
        Weapon_reload_speed = values.ReloadSpeed;
        Weapon_accuracy = values.Accuracy;
        Weapon_crit = values.Crit;
    }

    /// <summary>
    /// Star of the player's gun of this weapon (from the package slots), else the first star.
    /// </summary>
    private int GetStar()
    {
        WeaponData[] slots = PlayerDataManager.GetInstance().m_weaponData;
        for (int i = 0; slots != null && i < slots.Length; i++)
        {
            if (slots[i] != null && slots[i].wpn_ID == wpn_ID && slots[i].gunData != null)
            {
                return (int)slots[i].gunData.WeaponStar;
            }
        }
        return 1;
    }
}
