/*
 * Displays one countdown as a camera-facing widget. Each frame it advances the shared
 * CountDownData, fills the slider with the remaining fraction, shows the seconds rounded up and
 * turns toward the main camera. It loops a warning clip while enabled and switches to a second
 * clip in the last 5 seconds. It deactivates itself when the data reports time over. Callbacks
 * must be assigned before Start to receive the start event.
 */
using UnityEngine;
using UnityEngine.UI;
public class CountDownView : MonoBehaviour
{
    private GameObject m_timeGo;
    private Image m_timeSliderImage;
    private Text m_timeNumText;
    public AudioClip[] m_warnClips;
    public System.Action m_onTimeStart;
    public System.Action m_onTimeUpdate;
    public System.Action m_onTimeover;
    public System.Action m_onClose;
    AudioSource m_audio;
    
    CountDownData m_data;

    private bool singFast = false;

    public void Init(CountDownData data)
    {
        m_data = data;
        
        transform.LookAt(Camera.main.transform.position);


        transform.Rotate(new Vector3(0.0f, 180.0f, 0.0f));
        float distance = Mathf.Abs(Vector3.Distance(transform.position, Camera.main.transform.position));
        // Scale is proportional to the camera distance; at distance 24 it is 0.01, the value
        // CountDownCtrl.Create sets.
        transform.localScale = new Vector3(distance / 2400.0f , distance / 2400.0f, 1.0f);
    }

    private void Awake()
    {
        m_timeGo = transform.Find("Time").gameObject;
        m_timeSliderImage = m_timeGo.transform.Find("SliderImage").GetComponent<Image>();
        m_timeNumText = m_timeGo.transform.Find("NumText").GetComponent<Text>();
        m_audio = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        PlayAudio();
    }
    private void OnDisable()
    {
        if (m_warnClips != null && m_warnClips[1] != null)
        {
            AudioMusicManager.StopEffectByID(m_warnClips[0].name);
            AudioMusicManager.StopEffectByID(m_warnClips[1].name);
        }
            
    }


    private void Start()
    {
        if (m_onTimeStart != null)
            m_onTimeStart();
    }

    void PlayAudio()
    {
        if(m_warnClips != null && m_warnClips[1] != null)
        {
            if(singFast)
            {
                AudioMusicManager.StopEffectByID(m_warnClips[0].name);
                // Clip 0 is stopped first so the normal and fast warnings do not play together.
                AudioMusicManager.PlayEffectByID(m_warnClips[1].name, m_audio , 0.0f , true , false);
            }
            else
                AudioMusicManager.PlayEffectByID(m_warnClips[0].name, m_audio, 0.0f, true, false);
        }
    }


    void Update()
    {
        if (m_data == null)
            return;

        // Runs before the time-over check and only once, since singFast stays true afterwards.
        if(m_data.m_curTime <= 5.0f && !singFast)
        {
            singFast = true;
            PlayAudio();
        }


        if (m_data.m_timeOver)
        {
            // Fires only when time actually ran out; a timer ended by CountDownCtrl.Close still
            // has curTime above the minimum, so the view only hides.
            if (m_onTimeover != null && m_data.m_curTime <= m_data.m_minTime)
                m_onTimeover();

            gameObject.SetActive(false);
            return;
        }

        if (m_onTimeUpdate != null)
            m_onTimeUpdate();
        m_data.Update(Time.deltaTime);
        m_timeSliderImage.fillAmount = m_data.m_timePercent;
        // Rounded up, so 4.2 seconds left shows 5.
        m_timeNumText.text = Mathf.CeilToInt(m_data.m_curTime).ToString();
        transform.rotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position, Vector3.up);
    }
}
