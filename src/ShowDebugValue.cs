/*
 * Label whose value is a slider value times a default read from DebugUIManager. It writes the
 * product back through SetGameInfo and shows it in its Text. Start picks the slider by the digit
 * in its own name. The two setters change one factor each and reapply.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowDebugValue : MonoBehaviour
{
    private float m_editorVal = 0f;
    /// <summary>
    /// Stays 5 when the name holds none of the digits 1 to 6.
    /// </summary>
    private float m_progressVal = 5f;

    // Use this for initialization
    void Start()
    {
        // Each test is independent, so the last matching digit wins, e.g. "Val_13" reads Slider_3.
        if (gameObject.name.Contains("1"))
        {
            m_progressVal = GameObject.Find("Slider_1").GetComponent<Slider>().value;

        }
        if (gameObject.name.Contains("2"))
        {

            m_progressVal = GameObject.Find("Slider_2").GetComponent<Slider>().value;
        }
        if (gameObject.name.Contains("3"))
        {
            m_progressVal = GameObject.Find("Slider_3").GetComponent<Slider>().value;
        }
        if (gameObject.name.Contains("4"))
        {
            m_progressVal = GameObject.Find("Slider_4").GetComponent<Slider>().value;
        }
        if (gameObject.name.Contains("5"))
        {
            m_progressVal = GameObject.Find("Slider_5").GetComponent<Slider>().value;
        }
        if (gameObject.name.Contains("6"))
        {
            m_progressVal = GameObject.Find("Slider_6").GetComponent<Slider>().value;
        }
        // When the name holds no digit, GetEditorDefaultInfo returns an empty string and
        // float.Parse throws.
        m_editorVal = float.Parse(DebugUIManager.GetEditorDefaultInfo(transform.name));

        UpdateLabel();
    }

    public void setProgressVal(float value)
    {
        m_progressVal = value;
        UpdateLabel();
    }
    public void setEditorVal(string value)
    {
        m_editorVal = float.Parse(value);
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        // For example, a slider at 2 and a default of 30 set the game value to 60 and show "60".
        DebugUIManager.SetGameInfo(transform.name, m_progressVal * m_editorVal);
        Text text = GetComponent<Text>();
        if (text != null)
        {
            text.text = (m_progressVal * m_editorVal).ToString();
        }
     }
}
