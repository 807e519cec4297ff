/*
 * Persists guide progress in Unity PlayerPrefs. saveStateData and loadStateData copy three integer
 * flags between GuideStateManager and fixed PlayerPrefs keys, while saveStep and loadSetp do the
 * same for GuideSystem's step number. A lazily created singleton holds the key names.
 */
using UnityEngine;

public class GuideSaveManager
{
    protected static GuideSaveManager m_Instance=null;
    private string m_isLevelUpWpn = "weaponUpgrade";
    private string m_yetSendDiamond1 = "yetSendDiamond1";
    private string m_step = "step";
    private string m_levelUpEquip = "equipUpgrade";

    public static GuideSaveManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new GuideSaveManager();
        }
        return m_Instance;
    }
    public void saveStateData()
    {
        PlayerPrefs.SetInt( m_isLevelUpWpn, GuideStateManager.Instance().isLevelUpWpn);
        PlayerPrefs.SetInt(m_yetSendDiamond1, GuideStateManager.Instance().isYetSendDiamond1);
        PlayerPrefs.SetInt(m_levelUpEquip, GuideStateManager.Instance().isLevelUpEquip);
    }
    public void loadStateData()
    {
        // Keys absent from PlayerPrefs read as 0, which equals state_false, so flags default to
        // off on a fresh install.
        GuideStateManager.Instance().isLevelUpWpn = PlayerPrefs.GetInt(m_isLevelUpWpn);
        GuideStateManager.Instance().isYetSendDiamond1 = PlayerPrefs.GetInt(m_yetSendDiamond1);
        GuideStateManager.Instance().isLevelUpEquip = PlayerPrefs.GetInt(m_levelUpEquip);
    }
    public void saveStep()
    {
        PlayerPrefs.SetInt(m_step, GuideSystem.Instance().getStep());
    }
    public void loadSetp()
    {
        int retStep = PlayerPrefs.GetInt(m_step);
        // A key never written reads as 0, so the first run starts at step 1. For example, a stored
        // 0 or -3 becomes 1, and a stored 4 stays 4.
        if (retStep < 1)
            retStep = 1;
        GuideSystem.Instance().setStep(retStep);
    }
}
