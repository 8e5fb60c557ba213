using UnityEngine;

public class MissionManager : MonoBehaviour
{
    public static MissionManager Instance;

    public int Jam_RemainCnt;
    public bool IsTimeBombOver;
    public Item TimeBombOver;

    void Awake()
    {
        Instance = this;
    }

    public void MissionApply(GameObject obj, MissionType type, MissionKind kind)
    {
    }
}
