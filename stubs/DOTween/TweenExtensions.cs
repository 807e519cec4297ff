// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: the settings and controls the game calls.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_ease = ease;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.m_autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.m_delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t, s.m_duration);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (!t.m_killed)
            {
                t.m_playing = true;
                DOTween.Track(t);
            }
            return t;
        }

        /// <summary>
        /// With no backward play in this stub, PlayForward only does what Play does, while
        /// DOTween's also turns a backward tween forward.
        /// </summary>
        public static void PlayForward(this Tween t)
        {
            t.Play();
        }
    }
}
