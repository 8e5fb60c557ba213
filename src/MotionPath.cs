using System;
using UnityEngine;

// A Catmull-Rom spline through the control points (offsets from the path's position; z only marks a stage: z == 0),
// walked by distance: 0 is the first point, 1 the last, 0.5 halfway along the curve.
public class MotionPath : MonoBehaviour
{
    const int Steps = 16;

    public Vector3[] controlPoints = new Vector3[0];
    public int[] stageindex;
    public float length;
    public bool IsRebuild;

    Vector3[] m_Samples;
    float[] m_Dist;

    void Awake()
    {
        Rebuild();
    }

    public void Rebuild()
    {
        int n = (controlPoints.Length - 1) * Steps + 1;
        m_Samples = new Vector3[n];
        m_Dist = new float[n];
        for (int i = 0; i < n; i++)
        {
            m_Samples[i] = Spline(i / (float)Steps);
            if (i > 0)
                m_Dist[i] = m_Dist[i - 1] + Vector3.Distance(m_Samples[i - 1], m_Samples[i]);
        }
        length = m_Dist[n - 1];
        IsRebuild = true;
    }

    Vector3 Point(int i)
    {
        Vector3 p = controlPoints[Math.Max(0, Math.Min(i, controlPoints.Length - 1))];
        return new Vector3(p.x, p.y, 0f);
    }

    Vector3 Spline(float u)
    {
        int i = Math.Max(0, Math.Min((int)u, controlPoints.Length - 2));
        float t = u - i, t2 = t * t, t3 = t2 * t;
        Vector3 p0 = Point(i - 1), p1 = Point(i), p2 = Point(i + 1), p3 = Point(i + 2);
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }

    public float GetNormalizedUV(int index)
    {
        return length > 0f ? m_Dist[index * Steps] / length : 0f;
    }

    // where the truck stands at a control point: the same place on the path
    public float GetNormalizedUVTruck(int index)
    {
        return GetNormalizedUV(index);
    }

    Vector3 Walk(float pos, out Vector3 dir)
    {
        float d = Math.Max(0f, Math.Min(pos, 1f)) * length;
        int i = Math.Min(1, m_Dist.Length - 1);
        while (i < m_Dist.Length - 1 && m_Dist[i] < d)
            i++;
        Vector3 a = m_Samples[Math.Max(i - 1, 0)], b = m_Samples[i];
        float seg = m_Dist[i] - m_Dist[Math.Max(i - 1, 0)];
        dir = (b - a).normalized;
        return seg > 0f ? a + (b - a) * ((d - m_Dist[i - 1]) / seg) : b;
    }

    public Vector3 PointOnNormalizedPath(float pos)
    {
        Vector3 dir;
        return transform.position + Walk(pos, out dir);
    }

    // the direction of travel at that place
    public Vector3 NormalOnNormalizedPath(float pos)
    {
        Vector3 dir;
        Walk(pos, out dir);
        return dir;
    }
}
