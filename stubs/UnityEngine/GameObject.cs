// Stand-in for UnityEngine.GameObject: components, active state and the lifecycle calls that follow from them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true, m_Prefab, m_Dying, m_KeepOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { m_GameObject = this };
            m_Components.Add(transform);
            EngineLoop.s_Objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return m_ActiveSelf && ((object)transform.m_Parent == null || transform.m_Parent.m_GameObject.activeInHierarchy); } }

        // Active in a scene (not under a prefab root, not being destroyed): only such objects get lifecycle calls.
        internal bool Live
        {
            get
            {
                for (var g = this; ;)
                {
                    if (g.m_Dying || g.m_Destroyed || !g.m_ActiveSelf) return false;
                    var p = g.transform.m_Parent;
                    if ((object)p == null) return !g.m_Prefab;
                    g = p.m_GameObject;
                }
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            RefreshTree();
        }

        internal void RefreshTree()
        {
            foreach (var c in m_Components.ToArray()) (c as MonoBehaviour)?.Refresh();
            foreach (var t in transform.m_Children.ToArray()) t.m_GameObject.RefreshTree();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        /// <summary>
        /// Each call here adds a new component, even when its type is marked
        /// DisallowMultipleComponent and the object already has one. Unity refuses that case: it
        /// logs an error and returns null.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (!r.m_Type.IsAbstract && GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
            var c = (Component)Activator.CreateInstance(componentType);
            c.m_GameObject = this;
            Serializer.FillDefaults(c, 0);
            m_Components.Add(c);
            (c as MonoBehaviour)?.Refresh();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in m_Components) if (c is T t) r.Add(t);
            return r.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var r = GetComponent<T>();
            if (r != null) return r;
            foreach (var t in transform.m_Children)
            {
                r = t.m_GameObject.GetComponentInChildren<T>(includeInactive);
                if (r != null) return r;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var r = new List<T>();
            Collect(r, includeInactive);
            return r.ToArray();
        }
        void Collect<T>(List<T> r, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in m_Components) if (c is T t) r.Add(t);
            foreach (var t in transform.m_Children) t.m_GameObject.Collect(r, includeInactive);
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed || m_Dying) return;
            m_Dying = true;
            RefreshTree();
            var all = new List<GameObject>();
            CollectTree(all);
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour b && b.m_Awoken && !b.m_Destroyed) b.Call(MonoBehaviour.OnDestroyIdx);
            transform.RawSetParent(null);
            foreach (var g in all)
            {
                g.m_Destroyed = true;
                foreach (var c in g.m_Components) c.Forget();
            }
        }
        void CollectTree(List<GameObject> all)
        {
            all.Add(this);
            foreach (var t in transform.m_Children) t.m_GameObject.CollectTree(all);
        }
    }
}
