// Stand-in for DOTween's Tween, Tweener, Sequence, TweenCallback, Ease, PathType and PathMode: tweens that advance with the frames, written from the game's calls.
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic
    }

    public enum PathType
    {
        Linear
    }

    public enum PathMode
    {
        Full3D
    }

    public abstract class Tween
    {
        internal UnityEngine.Object m_target;
        internal float m_duration;
        internal float m_delay;
        internal float m_elapsed;
        internal Ease m_ease = Ease.OutQuad;
        internal bool m_autoKill = true;
        internal bool m_playing = true;
        internal bool m_started;
        internal bool m_complete;
        internal bool m_killed;
        internal Sequence m_parent;
        internal float m_seqStart;
        internal TweenCallback m_onComplete;

        internal bool TargetGone()
        {
            // A Unity object destroyed under a running tween ends it quietly.
            return (object)m_target != null && m_target == null;
        }

        // Moves the tween to the given time (delay included); calls OnStart and OnComplete as they are reached.
        internal void Goto(float time)
        {
            if (m_killed || m_complete)
            {
                return;
            }
            if (TargetGone())
            {
                Kill(false);
                return;
            }
            m_elapsed = time;
            float t = m_elapsed - m_delay;
            if (t < 0f)
            {
                return;
            }
            if (!m_started)
            {
                m_started = true;
                Startup();
            }
            float p = m_duration <= 0f ? 1f : t / m_duration;
            if (p >= 1f)
            {
                p = 1f;
            }
            Apply(p);
            if (p >= 1f)
            {
                m_complete = true;
                m_playing = false;
                if (m_onComplete != null)
                {
                    m_onComplete();
                }
                if (m_autoKill && m_parent == null)
                {
                    Kill(false);
                }
            }
        }

        internal abstract void Startup();

        internal abstract void Apply(float progress);

        // Puts the target back where it was when the tween started.
        internal abstract void Rewind();

        internal void Restart(bool includeDelay = true)
        {
            if (m_killed)
            {
                return;
            }
            Rewind();
            m_elapsed = includeDelay ? 0f : m_delay;
            m_complete = false;
            m_started = false;
            m_playing = true;
            DOTween.Track(this);
        }

        internal void Kill(bool complete = false)
        {
            if (m_killed)
            {
                return;
            }
            if (complete && !m_complete)
            {
                Goto(m_delay + m_duration);
            }
            m_killed = true;
            m_playing = false;
            DOTween.Untrack(this);
        }

        /// <summary>
        /// DOTween's Ease enum has many more values, and this stub's keeps only three. A value not
        /// matched here would take the OutQuad curve 1 - (1 - p)², so p = 0.5 gives 0.75.
        /// </summary>
        internal static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InCubic:
                    return p * p * p;
                default:
                    return 1f - (1f - p) * (1f - p);
            }
        }
    }

    // A tween of one value of its target from the value it has when the tween starts to the end value.
    public class Tweener : Tween
    {
        internal System.Func<object> m_getter;
        internal System.Action<object, object, float> m_setter;
        internal object m_startValue;
        internal object m_endValue;

        internal Tweener(UnityEngine.Object target, System.Func<object> getter, System.Action<object, object, float> setter, object endValue, float duration)
        {
            m_target = target;
            m_getter = getter;
            m_setter = setter;
            m_endValue = endValue;
            m_duration = duration;
            DOTween.Track(this);
        }

        internal override void Startup()
        {
            m_startValue = m_getter();
        }

        internal override void Apply(float progress)
        {
            m_setter(m_startValue, m_endValue, Evaluate(m_ease, progress));
        }

        internal override void Rewind()
        {
            if (m_started && !TargetGone())
            {
                m_setter(m_startValue, m_endValue, 0f);
            }
        }

        public Tweener ChangeEndValue(object newEndValue, float newDuration = -1f)
        {
            m_endValue = newEndValue;
            if (newDuration > 0f)
            {
                m_duration = newDuration;
            }
            Restart(true);
            return this;
        }
    }

    // Tweens played one after another (or at the given times), as one tween.
    public sealed class Sequence : Tween
    {
        internal List<Tween> m_children = new List<Tween>();
        internal Sequence()
        {
            m_ease = Ease.Linear;
            DOTween.Track(this);
        }

        internal void Add(Tween t, float at)
        {
            if (t == null)
            {
                return;
            }
            DOTween.Untrack(t);
            t.m_parent = this;
            t.m_seqStart = at;
            m_children.Add(t);
            float end = at + t.m_delay + t.m_duration;
            if (end > m_duration)
            {
                m_duration = end;
            }
        }

        internal override void Startup()
        {
        }

        internal override void Apply(float progress)
        {
            float time = progress * m_duration;
            for (int i = 0; i < m_children.Count; i++)
            {
                Tween child = m_children[i];
                if (time >= child.m_seqStart)
                {
                    child.Goto(time - child.m_seqStart);
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = m_children.Count - 1; i >= 0; i--)
            {
                Tween child = m_children[i];
                child.Rewind();
                child.m_elapsed = 0f;
                child.m_started = false;
                child.m_complete = false;
            }
        }
    }
}
