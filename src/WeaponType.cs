/// <summary>
/// Weapon slot kinds (wpnConfig wpn_type).
/// </summary>
public enum WeaponType
{
    PrimaryWeapon = 1,
    SecondaryWeapon = 2,
}
