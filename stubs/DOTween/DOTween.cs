// Stand-in for DOTween's DOTween class: keeps the running tweens and advances them each frame from a hidden DontDestroyOnLoad object.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static List<Tween> m_tweens = new List<Tween>();
        private static DOTweenComponent m_component;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Kills every tween without calling their callbacks.
        public static void Clear()
        {
            List<Tween> all = new List<Tween>(m_tweens);
            m_tweens.Clear();
            for (int i = 0; i < all.Count; i++)
            {
                all[i].m_killed = true;
                all[i].m_playing = false;
            }
        }

        internal static void Track(Tween t)
        {
            if (t.m_parent != null || m_tweens.Contains(t))
            {
                return;
            }
            m_tweens.Add(t);
            if (m_component == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                m_component = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static void Untrack(Tween t)
        {
            m_tweens.Remove(t);
        }

        internal static int Pause(Object target)
        {
            int count = 0;
            for (int i = 0; i < m_tweens.Count; i++)
            {
                Tween t = m_tweens[i];
                if ((object)t.m_target == (object)target && t.m_playing)
                {
                    t.m_playing = false;
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Every tween advances here by the scaled Time.deltaTime, whereas DOTween itself can also
        /// run tweens in LateUpdate or FixedUpdate, or on unscaled time, and applies
        /// DOTween.timeScale.
        /// </summary>
        internal static void Update(float deltaTime)
        {
            Tween[] now = m_tweens.ToArray();
            for (int i = 0; i < now.Length; i++)
            {
                Tween t = now[i];
                if (t.m_playing && !t.m_complete && !t.m_killed)
                {
                    t.Goto(t.m_elapsed + deltaTime);
                }
            }
        }
    }

    // The hidden object that drives the tweens.
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
