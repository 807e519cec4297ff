/*
 * Copies the two static fields of MoneyActivityChange to and from PlayerPrefs under fixed keys.
 * Both read as 0 when nothing was saved. No method here calls PlayerPrefs.Save.
 */
using UnityEngine;

/// <summary>
/// Keeps the recharge activity state (MoneyActivityChange) in the save.
/// </summary>
public class MoneyActivitySave
{
    private const string RMB_KEY = "MoneyActivity_rmb";
    private const string OPEN_KEY = "MoneyActivity_isOpen";

    public static void LoadActivityRmb()
    {
        MoneyActivityChange.m_rmb = PlayerPrefs.GetInt(RMB_KEY, 0);
    }

    public static void SaveActivityRmb()
    {
        PlayerPrefs.SetInt(RMB_KEY, MoneyActivityChange.m_rmb);
    }

    public static void LoadAll()
    {
        LoadActivityRmb();
        // The open flag is stored as an int, like the amount.
        MoneyActivityChange.m_isOpenMoney = PlayerPrefs.GetInt(OPEN_KEY, 0);
    }

    public static void SaveAll()
    {
        SaveActivityRmb();
        PlayerPrefs.SetInt(OPEN_KEY, MoneyActivityChange.m_isOpenMoney);
    }
}
