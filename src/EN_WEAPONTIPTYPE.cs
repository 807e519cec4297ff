// Kind of the weapon tip that PushManager.PushWeaponTip shows.
public enum EN_WEAPONTIPTYPE
{
    e_GetSuccess,
    e_BuySuccess,
}
