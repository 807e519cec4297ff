using UnityEngine;

/// <summary>
/// What the failed ends of a level (EndModeF1, EndModeF2) share: one object each, made on first
/// use; SetModel shows why the level failed over the battle, and after m_showTime the game ends
/// without revival (GAMEFAIL_NODEAD, which opens the fail board).
/// </summary>
public class EndModeFail<T> : MonoBehaviour where T : EndModeFail<T>
{
    private static T m_instance;

    public static T Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return m_instance;
        }
    }

    public float m_showTime = 2f;

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void SetModel(EnemyModel _model, string _text)
    {
        BattleUIManager.Instance.ShowTips(string.Empty, _text);
        CancelInvoke("EndGame");
        Invoke("EndGame", m_showTime);
    }

    private void EndGame()
    {
        vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
    }
}
