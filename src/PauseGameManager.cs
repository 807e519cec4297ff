using UnityEngine;

/// <summary>
/// Stops and restarts the game clock for pop-up boards and guide steps. A resume runs the game at
/// full speed again, which also ends a slow motion begun before the pause (the guide close-up).
/// </summary>
public class PauseGameManager
{
    private static PauseGameManager m_instance;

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
        Time.timeScale = 0f;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
    }
}
