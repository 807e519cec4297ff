using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the level fade image ("fadeCanvas/fadeImage"): once the screen has faded, shows the level's
/// text in its child Text a few characters at a time.
/// </summary>
public class TextPopEffect : MonoBehaviour
{
    public float m_charTime = 0.05f;

    private Text m_text;
    private string m_content = string.Empty;
    private int m_shown;
    private float m_time;

    public void ShowTextContent(string _content)
    {
        m_text = GetComponentInChildren<Text>();
        m_content = _content == null ? string.Empty : _content;
        m_shown = 0;
        m_time = 0f;
        if (m_text != null)
        {
            m_text.text = string.Empty;
        }
    }

    void Update()
    {
        if (m_text == null || m_shown >= m_content.Length)
        {
            return;
        }
        m_time += Time.deltaTime;
        while (m_time >= m_charTime && m_shown < m_content.Length)
        {
            m_time -= m_charTime;
            m_shown++;
        }
        m_text.text = m_content.Substring(0, m_shown);
    }
}
