/*
 * Runs an on-screen countdown started by the COUNTDOWNSTR event, which is listened for only while
 * the object is enabled. StartPlaying arms the countdown and Update ticks it every frame. Over
 * then restores the joystick and sends COUNTDOWNEND.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownManager : MonoBehaviour
{
    private GameObject m_joyStickControl;
    private Text m_DigitaFontsText;
    private Text m_instructionsText;

    private bool isStr;

    private float m_time;

    private float m_waitTime;
    private bool m_isInstructions;
    private string m_instructions;
    private void Awake()
    {
        m_DigitaFontsText = transform.Find("DigitaFonts").GetComponent<Text>();
        m_instructionsText = transform.Find("instructions").GetComponent<Text>();
        m_joyStickControl = transform.parent.Find("joyStickControl").gameObject;
    }
	
    private void OnEnable()
    {
        m_instructionsText.gameObject.SetActive(false);
        m_DigitaFontsText.gameObject.SetActive(false);
        vp_GlobalEvent<float, bool, string>.Register(EventName.COUNTDOWNSTR, StartPlaying);
    }
    private void OnDisable()
    {
        vp_GlobalEvent<float, bool, string>.Unregister(EventName.COUNTDOWNSTR, StartPlaying);
    }


    /// <summary>
    /// Both counters start at the given time. isInstructions hides the joystick, and a non-empty
    /// instruction string is shown beside the digits.
    /// </summary>
    private void StartPlaying(float time, bool isInstructions, string instructions)
    {
        isStr = true;
        m_waitTime = time;
        m_time = time;
        m_isInstructions = isInstructions;
        m_instructions = instructions;
        if (isInstructions)
        {
            m_joyStickControl.gameObject.SetActive(false);
        }
        if (instructions != null && instructions.Length > 0)
        {
            m_instructionsText.gameObject.SetActive(true);
            m_instructionsText.text = instructions;
        }
        m_DigitaFontsText.gameObject.SetActive(true);
    }

    /// <summary>
    /// m_waitTime falls with real frame time, while m_time steps down by one each time m_waitTime
    /// passes it. Example with 3: the label shows 3, then 2 once m_waitTime drops below 2, then 1.
    /// When m_waitTime goes below 0 the label is set to 0, but Over hides it in the same frame.
    /// </summary>
    private void Update()
    {
        if (isStr)
        {
            m_waitTime -= Time.deltaTime;
            if (m_waitTime  < m_time)
            {
                m_DigitaFontsText.text = m_time.ToString();
                m_time -= 1.0f;
            }
            if (m_waitTime < 0)
            {
                Over();
            }
        }
    }


    private void Over()
    {
        m_DigitaFontsText.gameObject.SetActive(false);
        m_instructionsText.gameObject.SetActive(false);
        m_joyStickControl.gameObject.SetActive(true);
        isStr = false;
        vp_GlobalEvent.Send(EventName.COUNTDOWNEND);
    }
}
