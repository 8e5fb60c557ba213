// Stand-in for DOTween's core (DG.Tweening): tweens, tweeners and sequences, stepped once a frame from EngineLoop.FrameUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only seven of DOTween's Ease values exist here, so code that names any other ease does not
    /// compile against this stub.
    /// </summary>
    public enum Ease { Linear, InSine, OutQuad, InOutQuad, InCubic, OutCubic, OutQuart }

    /// <summary>
    /// DOTween's WorldAxisAdd mode has no counterpart here; only these three modes can be passed to
    /// DORotate and DOLocalRotate.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public static class DOTween
    {
        static readonly List<Tween> s_Active = new List<Tween>();
        static int s_LastFrame;

        public static Sequence Sequence() { return Add(new Sequence()); }

        // Capacity only sizes DOTween's pools; the list here grows as needed.
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        internal static T Add<T>(T t) where T : Tween
        {
            EngineLoop.FrameUpdate -= Update;
            EngineLoop.FrameUpdate += Update;
            DropOldScene();
            s_Active.Add(t);
            return t;
        }

        internal static void Kill(object target, bool complete)
        {
            foreach (Tween t in s_Active.ToArray())
                if (!t.owned && ReferenceEquals(t.target, target)) t.Kill(complete);
        }

        // EngineLoop.Reset starts the frame count again: tweens of the old scene go with it.
        static void DropOldScene()
        {
            if (Time.frameCount < s_LastFrame) s_Active.Clear();
            s_LastFrame = Time.frameCount;
        }

        static void Update()
        {
            DropOldScene();
            foreach (Tween t in s_Active.ToArray())
            {
                if (t.owned || t.Dead) continue;
                try
                {
                    if (t.Advance(Time.deltaTime)) t.killed = true;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.killed = true;
                }
            }
            s_Active.RemoveAll(t => t.owned || t.Dead);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            float u = 1f - t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - u * u * u;
                case Ease.OutQuart: return 1f - u * u * u * u;
                default: return 1f - u * u;
            }
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, position, waited;
        internal int loops = 1, completedLoops;
        internal Ease ease = Ease.OutQuad;
        internal bool speedBased, started, finished, killed, owned;
        internal TweenCallback onComplete;

        internal bool Dead { get { return killed || target is UnityEngine.Object o && o == null; } }
        internal float FullDuration { get { return delay + duration * Math.Max(loops, 1); } }

        internal abstract void Startup();
        internal abstract void Apply(float time);
        internal virtual void Restart() { }

        // Moves the tween on by dt seconds; true once its last loop has ended and OnComplete was called.
        internal bool Advance(float dt)
        {
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay) return false;
                dt = waited - delay;
                waited = delay;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            position += dt;
            while (duration > 0f && position >= duration && (loops < 0 || completedLoops < loops - 1))
            {
                Apply(duration);
                position -= duration;
                completedLoops++;
                Restart();
            }
            if (loops >= 0 && completedLoops >= loops - 1 && position >= duration)
            {
                Complete();
                return true;
            }
            Apply(position);
            return false;
        }

        internal void Complete()
        {
            if (finished) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            position = duration;
            Apply(duration);
            finished = true;
            DOTween.Call(onComplete);
        }

        internal void Rewind()
        {
            position = waited = 0f;
            completedLoops = 0;
            finished = false;
            Restart();
            if (started) Apply(0f);
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Tweener, Action<float>> m_Setup;
        Action<float> m_Apply;
        internal float distance;

        // setup runs when the tween starts (after its delay): it reads the start value and returns the setter by eased factor.
        internal Tweener(object target, float duration, Func<Tweener, Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            m_Setup = setup;
        }

        internal override void Startup()
        {
            m_Apply = m_Setup(this);
            if (speedBased) duration = duration > 0f ? distance / duration : 0f;
        }

        internal override void Apply(float time)
        {
            m_Apply(duration > 0f ? DOTween.Evaluate(ease, Math.Min(time / duration, 1f)) : 1f);
        }
    }

    public class Sequence : Tween
    {
        class Item
        {
            public float at, fed;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> m_Items = new List<Item>();

        internal Sequence() { }

        internal Sequence Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.owned = true;
                if (tween.loops < 0) tween.loops = 1;
                duration = Math.Max(duration, at + tween.FullDuration);
            }
            m_Items.Add(new Item { at = at, tween = tween, callback = callback });
            return this;
        }

        internal override void Startup() { }

        // Brings every nested tween and callback up to the sequence time; nested tweens read their start values when reached.
        internal override void Apply(float time)
        {
            for (int n = 0; n < m_Items.Count; n++)
            {
                Item i = m_Items[n];
                if (time < i.at) continue;
                if (i.callback != null)
                {
                    if (!i.fired)
                    {
                        i.fired = true;
                        DOTween.Call(i.callback);
                    }
                }
                else if (!i.tween.finished && !i.tween.Dead && time - i.at > i.fed)
                {
                    float dt = time - i.at - i.fed;
                    i.fed += dt;
                    i.tween.Advance(dt);
                }
            }
        }

        internal override void Restart()
        {
            for (int n = m_Items.Count - 1; n >= 0; n--)
            {
                m_Items[n].fed = 0f;
                m_Items[n].fired = false;
                if (m_Items[n].tween != null) m_Items[n].tween.Rewind();
            }
        }
    }
}
