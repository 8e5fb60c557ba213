// Stand-in for UnityEngine.MonoBehaviour and its coroutine types: lifecycle methods found by name through
// reflection, coroutines (yield null, WaitForSeconds, WaitUntil, nested IEnumerator, Coroutine) and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal const int AwakeIdx = 0, OnEnableIdx = 1, StartIdx = 2, FixedUpdateIdx = 3, UpdateIdx = 4, LateUpdateIdx = 5,
            OnDisableIdx = 6, OnDestroyIdx = 7;
        static readonly string[] s_Names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        static readonly Dictionary<Type, MethodInfo[]> s_Lifecycle = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool m_Awoken, m_On, m_Started, m_Dying;
        MethodInfo[] m_Life;

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            return s_Methods[(type, name)] = m;
        }

        MethodInfo[] Life
        {
            get
            {
                if (m_Life != null) return m_Life;
                if (!s_Lifecycle.TryGetValue(GetType(), out m_Life))
                    s_Lifecycle[GetType()] = m_Life = Array.ConvertAll(s_Names, n => FindMethod(GetType(), n));
                return m_Life;
            }
        }

        internal void Call(int which) { Run(Life[which]); }
        internal void Run(MethodInfo m)
        {
            if (m == null) return;
            try
            {
                // Any lifecycle or invoked method that returns an IEnumerator is started as a
                // coroutine here, while Unity allows this for Start but not for Awake, Update or
                // LateUpdate.
                if (m.Invoke(this, null) is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        // Brings the lifecycle state in line with the object: Awake once when first live, OnEnable/OnDisable on change,
        // coroutines stopped when the object is no longer active.
        internal void Refresh()
        {
            if (m_Destroyed) return;
            if (!m_Awoken && !m_Dying && gameObject.Live)
            {
                m_Awoken = true;
                EngineLoop.s_Behaviours.Add(this);
                Call(AwakeIdx);
            }
            bool live = !m_Dying && !m_Destroyed && gameObject.Live, on = live && m_Awoken && m_Enabled;
            if (on != m_On)
            {
                m_On = on;
                Call(on ? OnEnableIdx : OnDisableIdx);
            }
            if (!live) EngineLoop.StopCoroutines(this);
        }

        internal override void Forget()
        {
            base.Forget();
            EngineLoop.StopCoroutines(this);
            CancelInvoke();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = this };
            c.m_Stack.Push(routine);
            EngineLoop.s_Coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null && ReferenceEquals(routine.m_Owner, this)) routine.m_Done = true; }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this); }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.s_Invokes.Add(new EngineLoop.Invocation { Owner = this, Name = methodName, Due = EngineLoop.Now + time });
        }
        public void CancelInvoke() { EngineLoop.s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, this)); }
        public void CancelInvoke(string methodName) { EngineLoop.s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, this) && i.Name == methodName); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        object m_Wait;
        int m_Frame;
        double m_Until;

        internal bool Ready
        {
            get { return m_Wait is Coroutine c ? c.m_Done : Time.frameCount > m_Frame && EngineLoop.Now >= m_Until - 1e-6; }
        }

        // Runs the routine up to its next yield; a yielded IEnumerator (WaitUntil included) runs nested first.
        internal void Advance()
        {
            while (!m_Done)
            {
                var e = m_Stack.Peek();
                try
                {
                    if (!e.MoveNext())
                    {
                        m_Stack.Pop();
                        if (m_Stack.Count == 0) Finish();
                        continue;
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    m_Done = true;
                    return;
                }
                var cur = e.Current;
                if (cur is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Wait = cur;
                m_Frame = Time.frameCount;
                m_Until = EngineLoop.Now + (cur is WaitForSeconds w ? w.m_Seconds : 0);
                return;
            }
        }

        // Like Unity, a routine waiting on this one goes on in the same frame this one ends.
        void Finish()
        {
            m_Done = true;
            foreach (var c in EngineLoop.s_Coroutines.ToArray())
                if (!c.m_Done && c.m_Wait == this) c.Advance();
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitUntil : IEnumerator
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public object Current { get { return null; } }
        public bool MoveNext() { return !m_Predicate(); }
        public void Reset() { }
    }
}
