/*
 * Collects what a weapon detail or shop view shows for one star id into plain fields.
 * initWeaponInif derives the weapon id from the star id, then reads config columns, owned-gun
 * data, shop kind info, debris counts and current and max stats, so it must run before the fields
 * are read. setWeaponNextStarData later replaces only the max stats with those of another star id.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class WeaponInif 
{
    public string curWpnStarID;
    public int m_ID;
    public int m_Type;                            //类型
    public string m_Name;
    public string m_Introduce;
    public int m_Love;
    public bool m_IsHold;
    public int m_KindID;

    public int m_StarNum;                         //星级

    public ST_WEAPON m_curdata;                   //当前数据
    public ST_WEAPON m_maxData;                   //最大数据

    public ObscuredFloat m_Price;
    public BuyManager.KindsInfo m_KindInfo;
    public ObscuredInt m_curDebNum;
    public ObscuredInt m_NeedDebNum;
    public WeaponInif()
	{

	}


    public void initWeaponInif(string _WpnStarID)
    {
        curWpnStarID = _WpnStarID;
        m_ID = WeaponStarManager.Instance.GetWeaponID(curWpnStarID);
        m_Type = wpnConfig.Instance().getIntById(m_ID.ToString(), "wpn_type");
        m_Name = wpnConfig.Instance().getById(m_ID.ToString(), "wpn_name");
        m_Introduce = wpnConfig.Instance().getById(m_ID.ToString(), "wpn_introduce");
        // Reads m_gunLevel of the parts record; with no record GetParts returns a default struct.
        m_Love = (int)WeaponDataManager.instance.GetParts(m_ID).m_gunLevel;
        // True when GetSameGun returns 0 for this id; that case takes the needed debris from
        // config total_num, any other from the wpn_star row's wpn_rising.
        m_IsHold = GunDataManager.Instance.GetSameGun(m_ID) == 0;
        m_KindID = wpnConfig.Instance().getIntById(m_ID.ToString(), "wpn_shop_ID");
        m_KindInfo = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)m_KindID);
        m_StarNum = WeaponStarManager.Instance.GetWeaponStar(curWpnStarID);
        m_curdata = WeaponDataManager.instance.GetWeaponData(curWpnStarID);
        m_maxData = WeaponDataManager.instance.GetCurStarWeaponMaxData(curWpnStarID);
        m_Price = m_KindInfo.goodPrice;
        m_curDebNum = WeapoCompositionData.Instance.GetDebris(WeapoCompositionData.Instance.GetDebrisID(m_ID));

        if (m_IsHold)
        {
            m_NeedDebNum = wpnConfig.Instance().getIntById(m_ID.ToString(), "total_num");
        }
        else
        {
            m_NeedDebNum = wpn_star.Instance().getIntById(_WpnStarID.ToString(), "wpn_rising");
        }
    }

    public void setWeaponNextStarData(string _WpnStarID)
    {
        m_maxData = WeaponDataManager.instance.GetCurStarWeaponMaxData(_WpnStarID);
    }
}
