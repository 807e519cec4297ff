using UnityEngine;

/// <summary>
/// Stops and restarts the game clock for pop-up boards and guide steps. A pause keeps the time
/// scale that was running and a resume puts it back; a second pause while paused changes nothing.
/// </summary>
public class PauseGameManager
{
    private static PauseGameManager m_instance;

    private bool m_isPaused = false;
    private float m_timeScale = 1f;

    public static PauseGameManager Instance()
    {
        if (m_instance == null)
        {
            m_instance = new PauseGameManager();
        }
        return m_instance;
    }

    public void PauseGame()
    {
        if (!m_isPaused)
        {
            m_timeScale = Time.timeScale > 0f ? Time.timeScale : 1f;
            m_isPaused = true;
        }
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        Time.timeScale = m_isPaused ? m_timeScale : 1f;
        m_isPaused = false;
    }
}
