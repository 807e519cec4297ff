// Stand-in for the Unity engine: AudioSource, AudioClip. No sound plays; a source counts as playing from Play until its clip's length has elapsed (or Stop, when looping).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // A placeholder clip lasts one second.
        internal float m_Length = 1f;

        public float length { get { return m_Length; } }
    }

    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> s_All = new List<AudioSource>();

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;

        [NonSerialized]
        private bool m_Playing;
        [NonSerialized]
        private float m_Delay;
        [NonSerialized]
        private float m_Time;
        private readonly List<float> m_OneShots = new List<float>();

        public AudioSource()
        {
            s_All.Add(this);
        }

        public bool isPlaying
        {
            get { return m_Playing || m_OneShots.Count > 0; }
        }

        public void Play()
        {
            m_Playing = clip != null;
            m_Delay = 0f;
            m_Time = 0f;
        }

        public void PlayDelayed(float delay)
        {
            Play();
            m_Delay = delay > 0f ? delay : 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null)
            {
                m_OneShots.Add(clip.length);
            }
        }

        public void Stop()
        {
            m_Playing = false;
            m_Time = 0f;
            m_OneShots.Clear();
        }

        // Advances the play clock of every live source (called once a frame by WorldTick).
        internal static void TickAll(float dt)
        {
            s_All.RemoveAll(a => a == null);
            foreach (AudioSource a in s_All.ToArray())
            {
                // Only an inactive GameObject stops a source in this stub, because the component's
                // own enabled flag is never checked. In Unity, disabling the AudioSource component
                // also stops its playback.
                if (a.gameObject == null || !a.gameObject.activeInHierarchy)
                {
                    a.m_Playing = false;
                    a.m_OneShots.Clear();
                    continue;
                }
                a.Tick(dt * Math.Abs(a.pitch));
            }
        }

        private void Tick(float dt)
        {
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
            {
                m_OneShots[i] -= dt;
                if (m_OneShots[i] <= 0f)
                {
                    m_OneShots.RemoveAt(i);
                }
            }
            if (!m_Playing)
            {
                return;
            }
            if (m_Delay > 0f)
            {
                m_Delay -= dt;
                return;
            }
            if (clip == null)
            {
                m_Playing = false;
                return;
            }
            m_Time += dt;
            if (m_Time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    m_Time %= clip.length;
                }
                else
                {
                    m_Playing = false;
                    m_Time = 0f;
                }
            }
        }
    }
}
