/*
 * Shows a text hint that fades out and then hides its own GameObject. Callers pass the message and
 * a duration to init, which restores the starting colour and restarts the timer. Update then
 * lowers alpha each frame and deactivates the object once the timer passes the duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHintUI : MonoBehaviour
{
    private Text m_Hint;
    private bool m_isHint;
    private float m_time;
    private Color m_HintColor;
    private float m_maxtime = 1f;

    private void Awake()
    {
        m_Hint = this.transform.GetComponent<Text>();
        // The starting colour is kept so that each init can undo the fade left by the previous
        // hint.
        m_HintColor = m_Hint.color;
    }

    public void init(string _content, float _maxtime)
    {
        if (!m_isHint)
        {
            this.gameObject.SetActive(true);
        }

        m_Hint.text = _content;
        m_isHint = true;
        m_time = 0f;
        m_maxtime = _maxtime;
        m_Hint.color = m_HintColor;
    }

    private void Update()
    {
        if (m_isHint)
        {
            Color color = m_Hint.color;
            // Alpha drops so the text is fully transparent after m_maxtime seconds.
            color.a-=Time.deltaTime / m_maxtime;
            m_Hint.color=color;

            // The hide check uses m_maxtime.
            if (m_time > m_maxtime)
            {
                m_time = 0;
                m_isHint = false;
                this.gameObject.SetActive(false);
            }
            m_time += UnityEngine.Time.deltaTime;
        }
    }
}
