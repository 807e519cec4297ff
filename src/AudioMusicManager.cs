/*
 * Plays sound effects by string ID from a static clip and volume table, filled once from the
 * allAudio config rows. It also tracks looping and long effects so they can be stopped, paused and
 * resumed. Awake publishes the component's AudioSource as the shared default emitter and loads the
 * table if it is empty. Start copies the player's music and effect switches into the static flags
 * that the play methods check. Timed effects go into playingOnSpecifyTime, whose countdowns Update
 * advances each frame; looping effects and longer 3D one-shots go into playingEffectPool. All of
 * this state is static, so every instance shares it and it outlives the component.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class AudioMusicManager : MonoBehaviour
{

    /// <summary>
    /// Static mute switches copied from player data in Start; IsEffectClose blocks every effect
    /// play path, while IsMusicClose is only assigned within this class.
    /// </summary>
    public static bool IsMusicClose;
    public static bool IsEffectClose;

    /// <summary>
    /// When true, the normal play paths skip playback; PlayEffectByID can override it through
    /// playForce, and RecoverAllEffect does nothing while it is set.
    /// </summary>
    public static bool isPause = false;

    public AudioSource audiosourceObj;
    /// <summary>
    /// Static copy of the component's AudioSource, used as the fallback emitter when a caller
    /// passes null or uses the single-argument overloads.
    /// </summary>
    public static AudioSource m_audiosourceObj;
    public static GameObject m_GameObject;
    /// <summary>
    /// Clip and volume tables keyed by sound name; because they are static and filled only when
    /// audioList is empty, they load once per run, and a duplicate name in the config makes
    /// Dictionary.Add throw.
    /// </summary>
    private static Dictionary<string, AudioClip> audioList = new Dictionary<string, AudioClip>();
    private static Dictionary<string, float> audioVolumeList = new Dictionary<string, float>();

    /// <summary>
    /// Sources tracked so they can be stopped or resumed by clip name; AddEffefctToPlayingPool adds
    /// no second source while one with the same clip name is present.
    /// </summary>
    public static List<AudioSource> playingEffectPool = new List<AudioSource>();
    /// <summary>
    /// 指定时间播放的音效
    /// </summary>
    public static List<CountEffect> playingOnSpecifyTime = new List<CountEffect>();
    /// <summary>
    /// Scratch copy used by Update; CountEffect is a struct, so each edited copy must be written
    /// back into the list or the countdown would not persist.
    /// </summary>
    public CountEffect m_playingEffect;
    /// <summary>
    /// Pairs an emitter with its sound ID and the seconds left before Update stops it.
    /// </summary>
    public struct CountEffect
    {
        public AudioSource m_audio;
        public string m_nameID;
        public float m_time;
    }

    public List<AudioClip> Ls_musicclips = new List<AudioClip>();

    private void Awake()
    {
        m_GameObject = gameObject;
        audiosourceObj = GetComponent<AudioSource>();
        m_audiosourceObj = audiosourceObj;
        m_playingEffect=new CountEffect();
        // The emptiness check stops later instances, such as those in later scenes, from reloading
        // the static tables and hitting duplicate keys.
        if (audioList.Count == 0)
        {
            LoadAudio();
        }
    }


    /// <summary>
    /// Reads each row's name, resource path and volume; a path that fails to load still adds an
    /// entry with a null clip, which the play methods then log as not added.
    /// </summary>
    private void LoadAudio()
    {
        for (int i = 0; i < allAudio.Instance().num(); i++)
        {
            string name = allAudio.Instance().get(i, "name");
            string path = allAudio.Instance().get(i, "path");
            float volume = allAudio.Instance().getFloat(i, "volume");
            AudioClip audio = Resources.Load<AudioClip>(path);
            audioList.Add(name, audio);
            audioVolumeList.Add(name, volume);
        }
    }

    private void Start()
    {
        // Refreshes the static mute flags from the current player info before any later effect
        // call reads them.
        LocalSoundSet();
        foreach (GameObject obj in FindObjectsOfType(typeof(GameObject)))
        {
            if (obj.name.CompareTo(FunctionSwitch.AUDIOMGR) == 0)
            {
            }
        }
    }

    private static void LocalSoundSet()
    {

        IsEffectClose = PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose;
        IsMusicClose = PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose;
    }

    /// <summary>
    /// Stops and removes every tracked source from both lists, walking backwards so RemoveAt never
    /// shifts an entry that has not been visited yet; destroyed sources skip Stop but are still
    /// removed.
    /// </summary>
    public static void ClearPool()
    {
        for (int i = playingEffectPool.Count - 1; i >= 0; i--)
        {
            if (playingEffectPool[i])
            {
                playingEffectPool[i].Stop();
            }
            playingEffectPool.RemoveAt(i);
        }
        for (int i = playingOnSpecifyTime.Count - 1; i >= 0; i--)
        {
            CountEffect playeffect = playingOnSpecifyTime[i];
            if (playeffect.m_audio)
            {
                playingOnSpecifyTime[i].m_audio.Stop();
            }
            playingOnSpecifyTime.RemoveAt(i);
        }
    }

    /// <summary>
    /// Each frame subtracts deltaTime times timeScale from every countdown, so timers freeze at
    /// timeScale 0 and run twice as fast at 2; an entry is stopped and removed once its time drops
    /// below minus the current frame's deltaTime, roughly one frame after reaching zero.
    /// </summary>
    public void Update()
    {
        if (playingOnSpecifyTime.Count > 0)
        {
            for (int i = 0; i < playingOnSpecifyTime.Count; i++)
            {//倒计时播放停止
                m_playingEffect = playingOnSpecifyTime[i];
                m_playingEffect.m_time -= Time.deltaTime * Time.timeScale;
                playingOnSpecifyTime[i] = m_playingEffect;
                if (m_playingEffect.m_time < -Time.deltaTime && m_playingEffect.m_audio)
                {
                    m_playingEffect.m_audio.Stop();
                    playingOnSpecifyTime.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Turns a repeat count into seconds as clip length × looptimes × 2, e.g. a 1.5 s clip with
    /// looptimes 3 gives 9 s, then delegates to the timed looping play; the clip is resolved here
    /// only to read its length.
    /// </summary>
    public static void PlayEffectByIDSpecityTimes(AudioSource _audio, string soundID, int looptimes, float delay)
    {
        if (audioList.ContainsKey(soundID))
        {
            _audio.clip = audioList[soundID];
            if (audioVolumeList.ContainsKey(soundID))
            {
                _audio.volume = audioVolumeList[soundID];
            }
        }

        if (_audio.clip == null)
        {
            Debugger.LogWarning("sound not Add to AudioMgr:" + soundID);
        }
        float _playtime = _audio.clip.length * looptimes * 2f;
        PlayEffectByIDSpecityTime(_audio, soundID, _playtime, delay);
    }
    /// <summary>
    /// 倒计时循环播放特效
    /// </summary>
    /// <param name="_audio"></param>
    /// <param name="soundID"></param>
    /// <param name="_playtime"></param>
    /// <param name="delay"></param>
    public static void PlayEffectByIDSpecityTime(AudioSource _audio, string soundID, float _playtime, float delay)
    {
        // The source is checked first; with effects muted or the game paused, nothing is played or
        // recorded.
        if (_audio == null)
        {
            Debugger.LogWarning("_audio is null!!");
            return;
        }
        if (IsEffectClose)
        {
            return;
        }
        if (!isPause)
        {
            if (audioList.ContainsKey(soundID))
            {
                _audio.clip = audioList[soundID];
                if (audioVolumeList.ContainsKey(soundID))
                {
                    _audio.volume = audioVolumeList[soundID];
                }
            }

            if (_audio.clip == null)
            {
                Debugger.LogWarning("sound not Add to AudioMgr:" + soundID);
            }
            // Pitch follows timeScale so the sound speeds up or slows down with the game; loop is
            // forced on because Update's countdown, not the clip, decides when it ends.
            _audio.pitch =Time.timeScale;
            _audio.loop = true;
            if (delay > 0f)
            {
                _audio.PlayDelayed(delay);
            }
            else
            {
                _audio.Play();
            }
            //记录正在播放的游戏音效
            if (!CheckIsPlayingSpecifyEffect(_audio))
            {
                // A source that already has a countdown is not recorded again, so replaying on it
                // keeps the existing remaining time instead of resetting it.
                CountEffect playeffect;
                playeffect = new CountEffect();
                playeffect.m_audio = _audio;
                playeffect.m_nameID = soundID;
                playeffect.m_time = _playtime;
                playingOnSpecifyTime.Add(playeffect);
            }
        }
    }

    /// <summary>
    /// 播放声音方法
    /// </summary>
    /// <param name="soundID">声音名称</param>
    public static void PlayEffectByID(string soundID)
    {
        // Null or empty IDs are rejected only in this overload; the others pass the ID straight to
        // the dictionary lookups.
        if (string.IsNullOrEmpty(soundID))
        {
            Debug.Log("soundID is null !");
            return;
        }
        PlayEffectByID(soundID, m_audiosourceObj);
    }

    public static void PlayEffectForceByID(string soundID, AudioSource emitter)
    {
        // Plays once with no delay and playForce set, which ignores isPause but still respects
        // IsEffectClose and inactive emitters.
        PlayEffectByID(soundID, emitter, 0, false, true);
    }

    public static void PlayEffectByID(string soundID, AudioSource emitter , float delay = 0, bool loop = false,bool playForce=false)
    {
        // playForce can only switch playback on: when it is true the pause flag is ignored, and
        // when it is false isPlayAudio stays !isPause.
        bool isPlayAudio = !isPause;
        if (playForce) isPlayAudio = playForce;
        // A null emitter falls back to the shared default source; if that is also missing, the
        // call is dropped with a warning.
        if (emitter == null)
        {
            if (m_audiosourceObj != null)
                emitter = m_audiosourceObj;
            else
            {
                Debugger.LogWarning("m_audiosourceObj is null");
                return;
            }
        }
        {
            // Sounds never start on an inactive object, and returning here also skips the pool
            // registration at the end.
            if (!emitter.gameObject.activeSelf || !emitter.gameObject.activeInHierarchy)
            {
                return;
            }
            if (audioList.ContainsKey(soundID))
            {
                emitter.clip = audioList[soundID];
                if (audioVolumeList.ContainsKey(soundID))
                {
                    emitter.volume = audioVolumeList[soundID];
                }
            }
            if (emitter.clip == null)
            {
                Debugger.LogWarning("sound not Add to AudioMgr:" + soundID);
            }

            // Clip, volume, pitch and loop are written to the emitter even when muted or paused,
            // so a later Play on this source uses them.
            emitter.pitch = 1f;
            emitter.loop = loop;
            // Delay takes precedence. A looping clip needs Play because PlayOneShot does not loop.
            // Other sounds use PlayOneShot so that overlapping calls on one source do not cut each
            // other off.
            if (isPlayAudio && !IsEffectClose)
            {
                if (delay > 0)
                {
                    emitter.PlayDelayed(delay);
                }
                else if (emitter.loop)
                {
                    emitter.Play();
                }
                else
                    emitter.PlayOneShot(emitter.clip);
            }
        }

        // Looping emitters are registered even when pause or mute suppressed playback, so
        // RecoverAllEffect can start them later.
        if (emitter.loop)
            AddEffefctToPlayingPool(emitter);
    }

    public static void Play3DEffectByID(string soundID)
    {
        Play3DEffectByID(soundID, m_audiosourceObj);
    }

    /// <summary>
    /// Resolves the clip without applying the stored volume; an unknown ID logs a warning here and
    /// then an error in the clip overload, which returns without playing.
    /// </summary>
    public static void Play3DEffectByID(string soundID, AudioSource emitter, bool _addpool = false)
    {
        if (IsEffectClose)
        {
            return;
        }
        if (!isPause)
        {
            AudioClip _clip = null;
            if (audioList.ContainsKey(soundID))
            {
                _clip = audioList[soundID];
            }
            if (_clip == null)
            {
                Debugger.LogWarning("sound not Add to AudioMgr:" + soundID);
            }
            Play3DEffectByID(_clip, emitter, false);
        }
    }

    /// <summary>
    /// The 3D path leaves the emitter's loop and volume as they are and sets pitch to timeScale
    /// before playing the clip as a one-shot.
    /// </summary>
    private static void Play3DEffectByID(AudioClip clip, AudioSource emitter, bool _addpool = false)
    {
        if (IsEffectClose)
        {
            return;
        }
        if (!isPause)
        {
            if (emitter == null)
            {
                emitter = m_audiosourceObj;
            }
            if (emitter == null)
            {
                Debugger.LogError("source is null !!!");
                return;
            }
            if (!emitter.gameObject.activeSelf || !emitter.gameObject.activeInHierarchy)
            {
                return;
            }
            if (clip == null)
            {
                Debugger.LogError("clip is null !!!");
                return;
            }

            emitter.clip = clip;
            emitter.pitch = Time.timeScale;

            // Clips longer than 2 seconds are tracked even as one-shots, e.g. a 3 s clip is added
            // so PauseAllEffect can stop it, while a 0.5 s clip is not.
            if (clip.length > 2 || _addpool)
            {
                AddEffefctToPlayingPool(emitter);
            }
            emitter.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// 添加到游戏音效池
    /// </summary>
    /// <param name="_audio"></param>
    private static void AddEffefctToPlayingPool(AudioSource _audio)
    {
        // Duplicates are judged by clip name, not by source, so a second emitter playing the same
        // clip stays outside the pool and outside the reach of StopEffectByID and PauseAllEffect.
        if (!CheckIsPlayingEffect(_audio.clip.name))
        {
            playingEffectPool.Add(_audio);
        }
    }

    /// <summary>
    /// Linear scan of the pool; destroyed sources are skipped through Unity's overloaded bool
    /// conversion.
    /// </summary>
    public static bool CheckIsPlayingEffect(string soundID)
    {
        for (int i = 0; i < playingEffectPool.Count; i++)
        {
            if (playingEffectPool[i])
            {
                if (playingEffectPool[i].clip.name == soundID)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 指定时间的游戏音效
    /// </summary>
    /// <param name="_audio"></param>
    /// <returns></returns>
    public static bool CheckIsPlayingSpecifyEffect(AudioSource _audio)
    {
        // Matches by AudioSource instance rather than by sound ID, so one source holds at most one
        // countdown.
        for (int i = 0; i < playingOnSpecifyTime.Count; i++)
        {
            if (playingOnSpecifyTime[i].m_audio.GetInstanceID() == _audio.GetInstanceID())
            {
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static void StopEffectByID(string soundID)
    {
        // Stops and removes only the first pooled source whose clip name matches; the break also
        // keeps the forward loop from skipping an element after RemoveAt.
        for (int i = 0; i < playingEffectPool.Count; i++)
        {
            if (playingEffectPool[i] != null && playingEffectPool[i].clip.name == soundID)
            {
                playingEffectPool[i].Stop();
                playingEffectPool.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// 暂停所有
    /// </summary>
    public static void PauseAllEffect()
    {
        // Stops rather than pauses and leaves both lists intact; RecoverAllEffect restarts pooled
        // sources from their beginning but never restarts timed ones, whose countdowns keep
        // running in Update.
        for (int i = 0; i < playingEffectPool.Count; i++)
        {
            if (playingEffectPool[i] != null)
            {
                playingEffectPool[i].Stop();
            }
        }
        for (int i = 0; i < playingOnSpecifyTime.Count; i++)
        {
            CountEffect playEffect = playingOnSpecifyTime[i];
            if (playEffect.m_audio != null)
            {
                playingOnSpecifyTime[i].m_audio.Stop();
            }
        }
    }
    /// <summary>
    /// 恢复播放
    /// </summary>
    public static void RecoverAllEffect()
    {
        // Does nothing while effects are muted or paused, so isPause must be cleared before this
        // call.
        if (!IsEffectClose && !isPause)
            for (int i = 0; i < playingEffectPool.Count; i++)
            {
                if (playingEffectPool[i] != null)
                {
                    playingEffectPool[i].Play();
                }
            }
    }

    public static void RecoverEffectByID(string soundID)
    {
        // Restarts only the first matching pooled source and checks neither the mute flag nor the
        // pause flag.
        for (int i = 0; i < playingEffectPool.Count; i++)
        {
            if (playingEffectPool[i] != null && playingEffectPool[i].clip.name == soundID)
            {
                playingEffectPool[i].Play();
                break;
            }
        }
    }

    public static void Mute(bool isMute)
    {
        // Mutes the AudioSource on the camera tagged MainCamera, which is separate from this
        // manager's sources and from the static mute flags.
        AudioSource _audio = Camera.main.gameObject.GetComponent<AudioSource>();
        _audio.mute = isMute;
    }
}
