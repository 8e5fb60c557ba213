// Stand-in for UnityEngine's Component, Behaviour and Transform: component lookup, enabled state, the hierarchy
// and local/world position, rotation and scale composed through the parents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject?.transform; } }
        public override string name
        {
            get { return (object)m_GameObject != null ? m_GameObject.name : base.name; }
            set { if ((object)m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            if (this is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + name + "'.");
                return;
            }
            if (this is MonoBehaviour b)
            {
                b.m_Dying = true;
                b.Refresh();
                if (b.m_Awoken) b.Call(MonoBehaviour.OnDestroyIdx);
            }
            m_GameObject?.m_Components.RemoveAll(c => ReferenceEquals(c, this));
            Forget();
        }
        internal virtual void Forget() { m_Destroyed = true; }
    }

    public partial class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                (this as MonoBehaviour)?.Refresh();
            }
        }
    }

    public partial class Transform : Component
    {
        internal Vector3 m_LocalPosition, m_LocalScale = Vector3.one;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value, Vector3.up); } }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation, while Unity derives lossyScale
        /// from the world matrix. For a parent scaled (2,1,1) and a child turned 90° about z, Unity
        /// gives about (1,2,1) and this gives (2,1,1).
        /// </summary>
        internal Vector3 lossyScale { get { return m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        internal Vector3 TransformPoint(Vector3 p)
        {
            var l = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent is null ? l : m_Parent.TransformPoint(l);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(m_Parent is null)) p = m_Parent.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
        }
        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (var t = p; !(t is null); t = t.m_Parent)
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot parent '" + name + "' under itself or its own child.");
                    return;
                }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            RawSetParent(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                m_LocalScale = Divide(ws, p is null ? Vector3.one : p.lossyScale);
            }
            m_GameObject.RefreshTree();
        }
        internal void RawSetParent(Transform p)
        {
            m_Parent?.m_Children.RemoveAll(c => ReferenceEquals(c, this));
            m_Parent = p;
            p?.m_Children.Add(this);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_Children.Find(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }

        public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }
        public void Rotate(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis); }
        public void LookAt(Transform target)
        {
            var d = target.position - position;
            if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation(d, Vector3.up);
        }
    }
}
