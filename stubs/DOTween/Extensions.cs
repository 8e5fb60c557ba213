// Stand-in for DOTween's extension methods (DG.Tweening): Transform/SpriteRenderer/TextMeshPro shortcuts, settings and Kill.
using System;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, float> distance)
        {
            return DOTween.Add(new Tweener(target, duration, tw =>
            {
                T start = get();
                if (distance != null) tw.distance = distance(start, end);
                return f => set(lerp(start, end, f));
            }));
        }

        static Tweener Vec(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return To(t, get, set, end, duration, (a, b, f) => a + (b - a) * f, Vector3.Distance);
        }

        static Tweener Num(Transform t, Func<float> get, Action<float> set, float end, float duration)
        {
            return To(t, get, set, end, duration, (a, b, f) => a + (b - a) * f, (a, b) => Math.Abs(b - a));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Num(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = snapping ? Mathf.Round(x) : x;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, Vector3.one * endValue, duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Num(target, () => target.localScale.x, x =>
            {
                Vector3 s = target.localScale;
                s.x = x;
                target.localScale = s;
            }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Num(target, () => target.localScale.y, y =>
            {
                Vector3 s = target.localScale;
                s.y = y;
                target.localScale = s;
            }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }

        // Fast turns each axis the short way, FastBeyond360 goes from the start angles to the given ones as written,
        // LocalAxisAdd turns by endValue around the object's own axes.
        static Tweener Rotate(Transform t, bool world, Vector3 end, float duration, RotateMode mode)
        {
            return DOTween.Add(new Tweener(t, duration, tw =>
            {
                Quaternion q = world ? t.rotation : t.localRotation;
                Vector3 s = q.eulerAngles, e = end;
                if (mode == RotateMode.Fast) e = s + new Vector3(Turn(s.x, e.x), Turn(s.y, e.y), Turn(s.z, e.z));
                return f =>
                {
                    Quaternion r = mode == RotateMode.LocalAxisAdd ? q * Quaternion.Euler(end * f) : Quaternion.Euler(s + (e - s) * f);
                    if (world) t.rotation = r;
                    else t.localRotation = r;
                };
            }));
        }

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        // Shakes localPosition through vibrato-per-second random points, shrinking to nothing when fadeOut, and ends where
        // it began.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Add(new Tweener(target, duration, tw =>
            {
                Vector3 start = target.localPosition;
                int n = Math.Max(2, (int)(vibrato * duration));
                Vector3[] points = new Vector3[n + 1];
                for (int i = 1; i < n; i++)
                {
                    float m = fadeOut ? strength * (n - i) / n : strength;
                    // The randomness argument is never read: each point is drawn uniformly in a
                    // cube of half-width m, while DOTween uses randomness to vary the shake
                    // direction.
                    points[i] = new Vector3(UnityEngine.Random.Range(-m, m), UnityEngine.Random.Range(-m, m), UnityEngine.Random.Range(-m, m));
                }
                return f =>
                {
                    float p = f * n;
                    int i = Math.Min((int)p, n - 1);
                    Vector3 v = start + points[i] + (points[i + 1] - points[i]) * (p - i);
                    target.localPosition = snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
                };
            })).SetEase(Ease.Linear);
        }

        /// <summary>
        /// DOTween's DOKill returns the number of tweens it killed; this one returns nothing, so
        /// code that reads that count does not compile against the stub.
        /// </summary>
        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }

        internal static Color Lerp(Color a, Color b, float f)
        {
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }
    }

    public static class ShortcutExtensions43
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return ShortcutExtensions.To(target, () => target.color, c => target.color = c, endValue, duration, ShortcutExtensions.Lerp, null);
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOColor(this TextMeshPro target, Color endValue, float duration)
        {
            return ShortcutExtensions.To(target, () => target.color, c => target.color = c, endValue, duration, ShortcutExtensions.Lerp, null);
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.killed) return;
            if (complete) t.Complete();
            t.killed = true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        // -1 loops for ever; Restart is the only loop type the game uses.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (!t.started) t.loops = t.owned && loops < 0 ? 1 : loops;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        // The duration becomes a speed in units per second; the real duration is set from the distance at start.
        public static T SetSpeedBased<T>(this T t) where T : Tween { t.speedBased = true; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { return s.Add(s.duration, t, null); }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s.Add(atPosition, t, null); }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.Add(s.duration, null, callback); }

        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
    }
}
