// Stand-in for UnityEngine's renderers, sprites, meshes, particles, animators, cameras, the Android Java bridge and
// the inspector attributes: plain state holders that keep what they are given and answer from it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class LineRenderer : Renderer
    {
        public Color startColor { get; set; } = new Color(1f, 1f, 1f, 1f);
        public Color endColor { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    // A blank placeholder image: `new Sprite { name = "..." }`.
    public sealed class Sprite : Object { }

    public sealed class Mesh : Object
    {
        readonly List<int[]> m_SubMeshes = new List<int[]>();

        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];

        /// <summary>
        /// Unity rejects a submesh index at or past the mesh's submesh count; this stub adds empty
        /// submeshes until the index exists.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh)
        {
            while (m_SubMeshes.Count <= submesh) m_SubMeshes.Add(new int[0]);
            m_SubMeshes[submesh] = (int[])triangles.Clone();
        }
        /// <summary>
        /// Empty here; Unity recomputes the mesh's bounding volume from its vertices.
        /// </summary>
        public void RecalculateBounds() { }

        /// <summary>
        /// useMatrices is ignored and CombineInstance carries no transform, so vertices are copied
        /// unchanged. With useMatrices true, Unity moves each instance's vertices by its transform
        /// matrix.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var verts = new List<Vector3>();
            var uvs = new List<Vector2>();
            var subs = new List<int[]>();
            var merged = new List<int>();
            foreach (var ci in combine)
            {
                if (ci.mesh == null) continue;
                int offset = verts.Count;
                verts.AddRange(ci.mesh.vertices);
                uvs.AddRange(ci.mesh.uv);
                var tris = ci.subMeshIndex < ci.mesh.m_SubMeshes.Count ? ci.mesh.m_SubMeshes[ci.subMeshIndex] : new int[0];
                var shifted = Array.ConvertAll(tris, i => i + offset);
                if (mergeSubMeshes) merged.AddRange(shifted);
                else subs.Add(shifted);
            }
            vertices = verts.ToArray();
            uv = uvs.ToArray();
            m_SubMeshes.Clear();
            if (mergeSubMeshes) m_SubMeshes.Add(merged.ToArray());
            else m_SubMeshes.AddRange(subs);
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class ParticleSystem : Component
    {
        float m_Duration = 5f, m_StartLifetime = 5f, m_StartDelay;

        public bool isPlaying { get; private set; }
        public MainModule main { get { return new MainModule(this); } }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }
            public float duration { get { return m_System.m_Duration; } }
            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } }
            public MinMaxCurve startDelay { get { return m_System.m_StartDelay; } set { m_System.m_StartDelay = value.constant; } }
        }

        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve { constant = constant }; }
        }
    }

    // A placeholder state machine: each state lasts one second (there are no clips).
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        int m_State;

        public void Play(int stateNameHash, int layer, float normalizedTime) { m_State = stateNameHash; }
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { return m_Bools.TryGetValue(name, out var v) && v; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(m_State, 1f); }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int shortNameHash, float length)
        {
            this.shortNameHash = shortNameHash;
            this.length = length;
        }
        public int shortNameHash { get; }
        public float length { get; }
    }

    public class Animation : Behaviour
    {
        float m_PlayedAt = float.NegativeInfinity;

        /// <summary>
        /// A new component here already has a one-second clip; in Unity clip is null until one is
        /// assigned.
        /// </summary>
        public AnimationClip clip { get; set; } = new AnimationClip();
        public bool isPlaying { get { return clip != null && Time.time < m_PlayedAt + clip.length; } }
        public void Play() { m_PlayedAt = Time.time; }
    }

    // A placeholder clip; its length (one second unless set) is all the files read.
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    // Orthographic camera centred on its transform's position; screen origin bottom-left, size from Screen.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        Vector3 HalfExtent { get { return new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize, 1f); } }

        /// <summary>
        /// Ignores the camera's rotation and viewport rect, which Unity's camera applies in both
        /// conversions.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            var h = HalfExtent;
            return new Vector3((d.x + h.x) / (2 * h.x) * Screen.width, (d.y + h.y) / (2 * h.y) * Screen.height, d.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var h = HalfExtent;
            return transform.position + new Vector3(position.x / Screen.width * 2 * h.x - h.x, position.y / Screen.height * 2 * h.y - h.y, position.z);
        }
    }

    // The Java bridge does nothing here; it keeps the class name and constructor arguments it was given.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            Args = args ?? new object[0];
        }
        public string ClassName { get; }
        public object[] Args { get; }
        public T GetStatic<T>(string fieldName)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default;
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
