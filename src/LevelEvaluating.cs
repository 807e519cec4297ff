using UnityEngine;

/// <summary>
/// Keeps what the app-rating prompt needs to know about the player: SendPaytoSDK, called after
/// each real-money purchase, counts the player's paid purchases (kept in the save) and tells the
/// SDK (analytics) that this player pays.
/// </summary>
public class LevelEvaluating
{
    private static LevelEvaluating m_instance;

    public static LevelEvaluating Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new LevelEvaluating();
            }
            return m_instance;
        }
    }

    private const string c_payCountKey = "LevelEvaluating_PayCount";

    public void SendPaytoSDK()
    {
        int count = PlayerPrefs.GetInt(c_payCountKey, 0) + 1;
        PlayerPrefs.SetInt(c_payCountKey, count);
        DataReportManager.instance.RecordFightButton("付费用户_" + count);
    }
}
