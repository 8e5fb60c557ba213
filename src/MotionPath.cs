using UnityEngine;

public class MotionPath : MonoBehaviour
{
    public Vector3[] controlPoints = new Vector3[0];
    public int[] stageindex;
    public float length;
    public bool IsRebuild;

    public void Rebuild() { }
    public float GetNormalizedUV(int index) { return 0f; }
    public float GetNormalizedUVTruck(int index) { return 0f; }
    public Vector3 PointOnNormalizedPath(float pos) { return Vector3.zero; }
    public Vector3 NormalOnNormalizedPath(float pos) { return Vector3.zero; }
}
