using UnityEngine;

/// <summary>
/// The lottery wheels' luck boxes: each box's state (0 locked, 1 ready, 2 taken) is kept in the
/// save under its id.
/// </summary>
public class TurnTableManager
{
    private static TurnTableManager m_instance;

    private const string STATE_KEY = "LuckBoxState_";

    public static TurnTableManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new TurnTableManager();
            }
            return m_instance;
        }
    }

    public void RefreshLuckBoxState(LuckBoxData data, int state)
    {
        data.State = state;
        PlayerPrefs.SetInt(STATE_KEY + data.ID, state);
    }
}
