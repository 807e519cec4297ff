/*
 * Drives one stat row of a weapon detail UI: a bar, a base value text and a max value text plus a
 * compare icon, each found as a named child. m_dataId selects which ST_WEAPON stat the row shows,
 * and the names in m_useField follow the same order as the switch cases. Awake caches the child
 * components and hides the compare icon; updateUi looks up any that are still null and fills the
 * row from a WeaponInif's current and max stats.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponDataSingle: MonoBehaviour
{
    public static string[] m_useField = { "fire_power", "penetrate", "crit", "fire_rate", "magazine_size", "reload_speed", "accuracy", "recoil" };

    Image m_barUp;
    Image m_bar;
    Text m_textBase;
    Text m_textUp;
    Image m_imgCompare;
    /// <summary>
    /// Stat selector 0-7; other values leave the texts and bar as they were.
    /// </summary>
    public int m_dataId = 0;

    void Awake()
    {
        if (m_bar == null)
        {
            // Transform.Find searches direct children by name and returns null when none matches,
            // so GetComponent would then throw NullReferenceException.
            m_bar = transform.Find("barPower").GetComponent<Image>();
        }
        if (m_barUp == null)
        {
            m_barUp = transform.Find("barPowerUp").GetComponent<Image>();
        }
        if (m_textBase == null)
        {
            m_textBase = transform.Find("Text").GetComponent<Text>();
        }
        if (m_textUp == null)
        {
            m_textUp = transform.Find("TextSpeedUp").GetComponent<Text>();
        }
        if (m_imgCompare == null)
        {
            m_imgCompare = transform.Find("ImageUpOrDown").GetComponent<Image>();
        }
        m_imgCompare.gameObject.SetActive(false);
    }

    public void updateUi(WeaponInif _WeaponInif)
    {
        string _WpnStarID = _WeaponInif.curWpnStarID;
        // updateUi can be called before Awake has run, e.g. on an object that has never been
        // active, so the lookups are repeated here.
        if (m_bar == null)
        {
            m_bar = transform.Find("barPower").GetComponent<Image>();
        }
        if (m_barUp == null)
        {
            m_barUp = transform.Find("barPowerUp").GetComponent<Image>();
        }
        if (m_textBase == null)
        {
            m_textBase = transform.Find("Text").GetComponent<Text>();
        }
        if (m_textUp == null)
        {
            m_textUp = transform.Find("TextSpeedUp").GetComponent<Text>();
        }
        if (m_imgCompare == null)
        {
            m_imgCompare = transform.Find("ImageUpOrDown").GetComponent<Image>();
        }
        // This enables the Image component only; the icon's GameObject, deactivated in Awake,
        // stays inactive here.
        m_imgCompare.enabled = true;
        m_textUp.enabled = true;

        ST_WEAPON curData = _WeaponInif.m_curdata;
        ST_WEAPON maxData = _WeaponInif.m_maxData;

        switch (m_dataId)
        {
            case 0:

                m_textBase.text = curData.Attack.ToString();
                m_textUp.text = maxData.Attack.ToString();
                // fillAmount is current over max, e.g. Attack 120 with max 200 gives 0.6; Image
                // clamps fillAmount to 0-1.
                m_bar.fillAmount = (float)curData.Attack / (float)maxData.Attack;

                break;

            case 1:

                // Penetrate and Crit are shown as percentages with two decimals, e.g. 0.125
                // becomes "12.50%".
                m_textBase.text = ((float)curData.Penetrate * 100).ToString("F2") + "%";
                m_textUp.text = ((float)maxData.Penetrate * 100).ToString("F2") + "%";
                m_bar.fillAmount = (float)curData.Penetrate / (float)maxData.Penetrate;

                break;

            case 2:

                m_textBase.text = ((float)curData.Crit * 100).ToString("F2") + "%";
                m_textUp.text = ((float)maxData.Crit * 100).ToString("F2") + "%";
                m_bar.fillAmount = (float)curData.Crit / (float)maxData.Crit;
                break;

            case 3:

                m_textBase.text = curData.FireRate.ToString();
                m_textUp.text = maxData.FireRate.ToString();
                m_bar.fillAmount = (float)curData.FireRate / (float)maxData.FireRate;
                break;

            case 4:
                m_textBase.text = curData.MagazineSize.ToString();
                m_textUp.text = maxData.MagazineSize.ToString();
                m_bar.fillAmount = (float)curData.MagazineSize / (float)maxData.MagazineSize;
                break;

            case 5:
                m_textBase.text = curData.ReloadSpeed.ToString();
                m_textUp.text = maxData.ReloadSpeed.ToString();
                m_bar.fillAmount = (float)curData.ReloadSpeed / (float)maxData.ReloadSpeed;
                break;

            case 6:
                m_textBase.text = curData.Accuracy.ToString();
                m_textUp.text = maxData.Accuracy.ToString();
                m_bar.fillAmount = (float)curData.Accuracy / (float)maxData.Accuracy;
                break;

            case 7:
                m_textBase.text = curData.Recoil.ToString();
                m_textUp.text = maxData.Recoil.ToString();
                m_bar.fillAmount = (float)curData.Recoil / (float)maxData.Recoil;
                break;
        }
    }
}
