using System.Collections.Generic;
using UnityEngine;

// The stage's missions: each MissionInfo's count is what is still to do, shown by the GoalItem of the same index.
public class MissionManager : MonoBehaviour
{
    public static MissionManager Instance;

    public List<MissionInfo> m_ListMission = new List<MissionInfo>();
    // Item cells without jam at the start; a Jam mission counts them down and shows the share done.
    public int Jam_RemainCnt;
    public bool IsTimeBombOver;
    public Item TimeBombOver;

    void Awake()
    {
        Instance = this;
    }

    public void Init(List<MissionInfo> missions)
    {
        IsTimeBombOver = false;
        TimeBombOver = null;
        Jam_RemainCnt = MatchManager.Instance.m_ListBoard.FindAll(b => b.IsItemHold && !b.m_IsJamBoard).Count;
        m_ListMission.Clear();
        foreach (MissionInfo info in missions)
            m_ListMission.Add(new MissionInfo { kind = info.kind, count = info.kind == MissionKind.Jam ? Jam_RemainCnt : info.count });
    }

    public void MissionApply(GameObject obj, MissionType type, MissionKind kind)
    {
        int index = m_ListMission.FindIndex(m => m.kind == kind && m.count > 0);
        if (index < 0)
            return;
        MissionInfo info = m_ListMission[index];
        info.count--;
        if (kind == MissionKind.Jam)
            UI_ThreeMatch.Instance.m_ListGoalItem[index].SetLabel((Jam_RemainCnt - info.count) * 100 / Jam_RemainCnt, true);
        else
            UI_ThreeMatch.Instance.m_ListGoalItem[index].SetLabel(info.count, false);
    }

    public bool IsClear()
    {
        return m_ListMission.TrueForAll(m => m.count <= 0);
    }
}
