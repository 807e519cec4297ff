using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// A weapon as its wpnConfig row describes it (the weapons of enemies and cannons, and of the
/// player's package slots, where gunData is the player's own gun). wpn_ID is -1 when the row is
/// missing.
/// </summary>
public class WeaponData
{
    public int wpn_ID = 0;
    public ObscuredFloat wpn_type = 0f;
    public string wpn_model = string.Empty;
    public ObscuredFloat Weapon_fire_power = 0f;
    public float Weapon_fire_rate = 1f;
    public ObscuredFloat Weapon_magazine_size = 0f;
    public float Weapon_all_combat = 0f;
    public GunData gunData;

    public void LoadDataById(string id)
    {
        CSVReader table = wpnConfig.Instance();
        int parsed;
        wpn_ID = table.getById(id, "wpn_type") != "-1" && int.TryParse(id, out parsed) ? parsed : -1;
        wpn_type = table.getIntById(id, "wpn_type");
        wpn_model = table.getById(id, "wpn_model");
        Weapon_fire_power = table.getFloatById(id, "fire_power");
        Weapon_fire_rate = table.getFloatById(id, "fire_rate");
        Weapon_magazine_size = table.getFloatById(id, "magazine_size");
        Weapon_all_combat = table.getFloatById(id, "wpn_combat");
    }

    /// <summary>
    /// Puts the aiming laser of this weapon (the long one for a sniper rifle) under laserParent.
    /// </summary>
    public void CreateLaser(GameObject owner, Transform laserParent)
    {
        string key = (int)(float)wpn_type == (int)PlayerData.E_WEAPONTYPE.SNIPER ? ResoucesLoading.LASER2 : ResoucesLoading.LASER1;
        GameObject laser = ResoucesLoading.Instance.Instantiate(key);
        if (laser == null || laserParent == null)
        {
            return;
        }
        laser.transform.SetParent(laserParent, false);
        laser.transform.localPosition = Vector3.zero;
        laser.transform.localRotation = Quaternion.identity;
    }
}
