// Stand-in for DOTween's shortcut extension methods (DOMove, DOLocalMoveX, DOScale, DOBlendableMoveBy, DOPath, DOPause, DOAnchorPos, DOAnchorPos3D, DOFade, DOText) used by the game.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored, so positions are never rounded to whole numbers as
        /// DOTween does when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.position,
                (s, e, p) => target.position = Vector3.Lerp((Vector3)s, (Vector3)e, p), endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localPosition.x,
                (s, e, p) =>
                {
                    Vector3 v = target.localPosition;
                    v.x = Mathf.Lerp((float)s, (float)e, p);
                    target.localPosition = v;
                }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale,
                (s, e, p) => target.localScale = Vector3.Lerp((Vector3)s, (Vector3)e, p), endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        // Moves by a relative amount, adding only each step's change so other moves on the same object still apply.
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here as well.
            Vector3 applied = Vector3.zero;
            return new Tweener(target, () =>
                {
                    applied = Vector3.zero;
                    return Vector3.zero;
                },
                (s, e, p) =>
                {
                    Vector3 now = (Vector3)e * p;
                    target.position = target.position + (now - applied);
                    applied = now;
                }, byValue, duration);
        }

        // Moves through the waypoints at an even speed along the straight segments between them.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            // The pathType and pathMode arguments are ignored, so a CatmullRom path still runs
            // along straight lines instead of the curve DOTween draws through the waypoints.
            return new Tweener(target, () => target.position,
                (s, e, p) => target.position = PathPoint((Vector3)s, (Vector3[])e, p), path, duration);
        }

        private static Vector3 PathPoint(Vector3 start, Vector3[] path, float p)
        {
            if (path == null || path.Length == 0)
            {
                return start;
            }
            Vector3[] points = new Vector3[path.Length + 1];
            points[0] = start;
            System.Array.Copy(path, 0, points, 1, path.Length);
            float total = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                total += Vector3.Distance(points[i - 1], points[i]);
            }
            if (total <= 0f || p >= 1f)
            {
                return points[points.Length - 1];
            }
            float left = total * p;
            for (int i = 1; i < points.Length; i++)
            {
                float length = Vector3.Distance(points[i - 1], points[i]);
                if (left <= length && length > 0f)
                {
                    return Vector3.Lerp(points[i - 1], points[i], left / length);
                }
                left -= length;
            }
            return points[points.Length - 1];
        }

        // Pauses the tweens running on this target; returns how many.
        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, () => target.anchoredPosition,
                (s, e, p) => target.anchoredPosition = Vector2.Lerp((Vector2)s, (Vector2)e, p), endValue, duration);
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.anchoredPosition3D,
                (s, e, p) => target.anchoredPosition3D = Vector3.Lerp((Vector3)s, (Vector3)e, p), endValue, duration);
        }

        // The game fades Images and Texts; both are Graphics.
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, () => target.color.a,
                (s, e, p) =>
                {
                    Color c = target.color;
                    c.a = Mathf.Lerp((float)s, (float)e, p);
                    target.color = c;
                }, endValue, duration);
        }

        // Writes the end text in, one more character as the tween advances.
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return new Tweener(target, () => target.text,
                (s, e, p) =>
                {
                    string end = (string)e ?? string.Empty;
                    // Markup characters are counted too, so a rich-text tag can show half written,
                    // whereas DOTween's DOText skips over tags by default; the starting text is
                    // dropped, so the text starts empty.
                    int count = Mathf.RoundToInt(end.Length * p);
                    target.text = end.Substring(0, Mathf.Clamp(count, 0, end.Length));
                }, endValue, duration);
        }
    }
}
