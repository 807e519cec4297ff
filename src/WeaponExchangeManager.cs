/// <summary>
/// Weapon exchange: an equipped gun of up to six stars is traded for another gun at the same
/// star; the price is the exchange pack of that star.
/// </summary>
public class WeaponExchangeManager
{
    private static WeaponExchangeManager m_instance;

    public static WeaponExchangeManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new WeaponExchangeManager();
            }
            return m_instance;
        }
    }

    public BuyManager.EN_KindType GetPayIDByStar(int star)
    {
        switch (star)
        {
            case 4:
                return BuyManager.EN_KindType.e_FourStarExchange;
            case 5:
                return BuyManager.EN_KindType.e_FiveStarExchange;
            case 6:
                return BuyManager.EN_KindType.e_SixStarExchange;
            default:
                return BuyManager.EN_KindType.e_ThreeStarExchange;
        }
    }

    /// <summary>
    /// Replaces the owned gun oldWeaponId by newWeaponId with the same star and equips it.
    /// </summary>
    public void ExchangeNewGun(int oldWeaponId, int newWeaponId)
    {
        GunData oldGun = GunDataManager.Instance.GetGunDataByWeaponID(oldWeaponId);
        if (oldGun == null)
        {
            return;
        }
        int star = oldGun.WeaponStar;
        GunDataManager.Instance.DelGun(oldGun);
        GunData newGun = GunDataManager.Instance.AddGun(newWeaponId, star);
        GunDataManager.Instance.UseGun(newGun);
        PushManager.PushWeaponTip(new int[] { newWeaponId }, EN_WEAPONTIPTYPE.e_GetSuccess);
    }
}
