/*
 * Drives one music AudioSource from the player's music switch. It registers for the global
 * MUSICSTOP bool event in Awake and unregisters in OnDestroy. In Start it applies looping and,
 * when isPlayOnAwake is set, plays or stops according to the saved switch.
 */
using UnityEngine;

public class SingleAudioSource : MonoBehaviour
{
    public bool isLoop = true;
    public bool isPlayOnece;
    public bool isPlayOnAwake;
    public bool isMusicClose;

    private AudioSource m_audio;
    private void Awake()
    {
        RegisterAllEvent();
        m_audio = GetComponent<AudioSource>();
    }

    void Start()
    {
        isMusicClose = PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose;
        if (isLoop)
        {
            m_audio.loop = isLoop;
        }
        if (isPlayOnAwake)
        {
            // A true switch means music is closed, so true stops the source and false plays it.
            SwitchMusic(PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose);
        }
    }

    private void RegisterAllEvent()
    {
        vp_GlobalEvent<bool>.Register(EventName.MUSICSTOP, this.StopMusic);
    }

    private void UnRegisterAllEvent()
    {
        vp_GlobalEvent<bool>.Unregister(EventName.MUSICSTOP, this.StopMusic);
    }

    private void SwitchMusic(bool _value)
    {
        if (m_audio == null)
        {
            return;
        }
        if (_value)
        {
            m_audio.Stop();
        }
        else
        {
            m_audio.Play();
        }
    }

    /// <summary>
    /// Stops when the event carries true or the saved switch marks music closed, so an event value
    /// of false cannot start music the player turned off.
    /// </summary>
    private void StopMusic(bool _value)
    {
        if (m_audio == null)
        {
            return;
        }
        if (_value || PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose)
        {
            m_audio.Stop();
        }
        else
        {
            m_audio.Play();
        }
    }

    private void ChangeVolume(float _value)
    {
        if (m_audio == null)
        {
            return;
        }
        this.audio.volume = _value;
    }

    void OnDestroy()
    {
        UnRegisterAllEvent();
        if (this.audio != null)
        {
            m_audio.Stop();
        }
    }
}
