using UnityEngine;

/// <summary>
/// The failed end of a level whose hostage was killed (save-people and guard levels): SetModel shows why
/// the level failed over the battle, and after m_showTime the game ends without revival
/// (GAMEFAIL_NODEAD, which opens the fail board).
/// </summary>
public class EndModeF1 : MonoBehaviour
{
    private static EndModeF1 m_instance;

    public static EndModeF1 Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("EndModeF1").AddComponent<EndModeF1>();
            }
            return m_instance;
        }
    }

    public float m_showTime = 2f;

    private EnemyModel m_model;

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void SetModel(EnemyModel _model, string _text)
    {
        m_model = _model;
        BattleUIManager.Instance.ShowTips(string.Empty, _text);
        CancelInvoke("EndGame");
        Invoke("EndGame", m_showTime);
    }

    private void EndGame()
    {
        vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
    }
}
