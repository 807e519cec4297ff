using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Combat energy (action points) and the three daily energy windows of the mission page
/// (12-14, 18-20, 21-23): m_timeOverArray holds each window's state, 1 claimable today and
/// 2 claimed; a new day makes all three claimable again.
/// </summary>
public class EnergyMgr
{
    private static EnergyMgr m_instance;

    public int[] m_timeOverArray = new int[3];

    private const string ENERGY_KEY = "Energy_num";
    private const string TASK_KEY = "Energy_task";
    private const string TASK_DAY_KEY = "Energy_task_day";

    public static EnergyMgr Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new EnergyMgr();
            }
            return m_instance;
        }
    }

    public void Init()
    {
        int today = DateTime.Now.DayOfYear + DateTime.Now.Year * 1000;
        for (int i = 0; i < m_timeOverArray.Length; i++)
        {
            m_timeOverArray[i] = PlayerPrefs.GetInt(TASK_KEY + i, 1);
        }
        if (PlayerPrefs.GetInt(TASK_DAY_KEY, 0) != today)
        {
            for (int i = 0; i < m_timeOverArray.Length; i++)
            {
                m_timeOverArray[i] = 1;
            }
            SaveEnergyTask();
        }
    }

    public void SaveEnergyTask()
    {
        for (int i = 0; i < m_timeOverArray.Length; i++)
        {
            PlayerPrefs.SetInt(TASK_KEY + i, m_timeOverArray[i]);
        }
        PlayerPrefs.SetInt(TASK_DAY_KEY, DateTime.Now.DayOfYear + DateTime.Now.Year * 1000);
    }

    public void AddEnergy(int num)
    {
        PlayerPrefs.SetInt(ENERGY_KEY, Math.Max(0, PlayerPrefs.GetInt(ENERGY_KEY, 0) + num));
    }

    /// <summary>
    /// Opens the purchase board of the energy pack, with the given title.
    /// </summary>
    public void ShowBuyBoard(string title)
    {
        GameObject board = PopUiManager.GetInstance().CreatePurchaseBoard(BuyManager.EN_KindType.e_DiamondEnergy, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
        board.transform.Find("CurUi/PanelBg/shopSuccess/tagText").GetComponent<Text>().text = title;
    }
}
