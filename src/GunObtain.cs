/// <summary>
/// Whether the player has a gun: not at all, newly got and not yet looked at, or had for a while.
/// </summary>
public enum GunObtain
{
    NonPossession = 0,
    FirstGet = 1,
    Used = 2,
}
