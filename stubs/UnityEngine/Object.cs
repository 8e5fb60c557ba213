// Stand-in for UnityEngine.Object: names, Unity's null rule, Instantiate (a deep copy of the hierarchy done the
// way Unity serializes fields, with references into the copy remapped), Destroy, FindObjectOfType, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public partial class Object
    {
        /// <summary>
        /// Plain struct types count as serializable here, while Unity serializes a custom struct
        /// field only when the struct carries [Serializable], so this stub copies struct fields
        /// that Unity would leave at their defaults.
        /// </summary>
        string m_Name = "";
        internal bool m_Destroyed;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.m_Destroyed, bn = (object)b == null || b.m_Destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o == null ? m_Destroyed : o is Object u && this == u; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { if (obj != null) EngineLoop.s_ToDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { if (obj != null) obj.DestroyNow(); }
        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            var t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (t != null && t.m_Parent != null) t = t.m_Parent;
            if (t != null) t.m_GameObject.m_KeepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (var g in EngineLoop.s_Objects)
                if (g.Live)
                    foreach (var c in g.m_Components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, false, default, default); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clone(original, parent, false, default, default); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, true, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return Clone(original, parent, true, position, rotation);
        }

        static T Clone<T>(T original, Transform parent, bool placed, Vector3 pos, Quaternion rot) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            var root = CopyTree(src, null, map, pairs);
            for (int i = 0; i < pairs.Count; i += 2) Serializer.CopyFields(pairs[i], pairs[i + 1], map, 0);
            root.name = src.name + "(Clone)";
            var rt = root.transform;
            if (!placed && parent == null && src.transform.m_Parent != null)
            {
                placed = true;
                pos = src.transform.position;
                rot = src.transform.rotation;
            }
            rt.RawSetParent(parent);
            if (placed)
            {
                rt.position = pos;
                rt.rotation = rot;
            }
            root.m_Prefab = false;
            root.RefreshTree();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            var g = new GameObject(src.name) { m_Prefab = parent == null, m_ActiveSelf = src.m_ActiveSelf };
            g.transform.RawSetParent(parent);
            map[src] = g;
            foreach (var c in src.m_Components)
            {
                var st = c as Transform;
                if (st != null)
                {
                    var t = g.transform;
                    t.m_LocalPosition = st.m_LocalPosition;
                    t.m_LocalRotation = st.m_LocalRotation;
                    t.m_LocalScale = st.m_LocalScale;
                    map[c] = t;
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = g;
                g.m_Components.Add(copy);
                map[c] = copy;
                pairs.Add(c);
                pairs.Add(copy);
            }
            foreach (var child in src.transform.m_Children) CopyTree(child.m_GameObject, g.transform, map, pairs);
            return g;
        }
    }

    // Field copying by Unity's serialization rules: public or [SerializeField] instance fields of serializable types
    // (for the stand-ins' own components every field, as Unity keeps all state of its built-in components).
    static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();
        static readonly object Skip = new object();

        static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType))
                        list.Add(f);
            }
            return s_Fields[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (s_Serializable.TryGetValue(t, out var r)) return r;
            s_Serializable[t] = false;
            // Any value type passes this check, unlike Unity, which needs [Serializable] on custom
            // structs before it serializes them.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) r = true;
            else if (t.IsArray) r = t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) r = IsSerializable(t.GetGenericArguments()[0]);
            else r = t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                     && t.Assembly != typeof(object).Assembly;
            return s_Serializable[t] = r;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Fields(src.GetType()))
            {
                var v = Copy(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
            if (src is Behaviour b) ((Behaviour)dst).m_Enabled = b.m_Enabled;
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object u) return map.TryGetValue(u, out var m) ? m : u;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), map, depth), i);
                return r;
            }
            if (v is IList l)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in l) r.Add(Copy(e, map, depth));
                return r;
            }
            if (depth > 10) return null;
            // The copy takes the value's runtime type, so a derived instance stays derived;
            // Unity's ordinary field serialization (without [SerializeReference]) rebuilds the
            // value as the field's declared type.
            var o = New(t);
            CopyFields(v, o, map, depth + 1);
            return o;
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Unity never leaves a serialized string, list, array or serializable class field null on a new component.
        internal static void FillDefaults(object o, int depth)
        {
            if (o.GetType().Assembly == typeof(Object).Assembly || depth > 10) return;
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                var v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t);
                f.SetValue(o, v);
                if (!(v is string) && !(v is IEnumerable)) FillDefaults(v, depth + 1);
            }
        }
    }
}
