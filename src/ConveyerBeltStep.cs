using System.Collections.Generic;

// Once after each move every belt carries its items one cell on: each lifts its item first (ConveyerBeltInItSetting),
// then the start takes a copy of what leaves its end (EndBoard), mids and ends the item of the cell before them. When
// all are over the belts stop and what arrived (m_MatchingCheck) is matched; with nothing carried the flow goes on.
public class ConveyerBeltStep : BaseStep
{
    List<ConveyerBeltPanel> m_ListBelt = new List<ConveyerBeltPanel>();
    Stage m_Stage;
    int m_MovedAt;
    int m_Running;

    public override void Step_Play()
    {
        if (m_Stage != MatchMgr.m_Stage)
        {
            m_Stage = MatchMgr.m_Stage;
            m_MovedAt = m_Stage.move;
        }
        m_ListBelt.Clear();
        foreach (Board b in MatchMgr.m_ListBoard)
            if (b.GetPanel<ConveyerBeltPanel>() != null)
                m_ListBelt.Add(b.GetPanel<ConveyerBeltPanel>());
        if (m_ListBelt.Count == 0 || m_MovedAt == MatchMgr.m_MoveCount)
        {
            MatchMgr.SetStep(StepType.Chameleon);
            return;
        }
        m_MovedAt = MatchMgr.m_MoveCount;
        foreach (ConveyerBeltPanel p in m_ListBelt)
        {
            p.ConveyerBeltInItSetting();
            if (p.m_ConveyerBeltInfo.Type == ConveyerBeltType.Start)
                p.EndBoard = m_ListBelt.Find(e => e.m_ConveyerBeltInfo.Type == ConveyerBeltType.End && e.m_ConveyerBeltInfo.WaropIndex == p.m_ConveyerBeltInfo.WaropIndex).m_Board;
        }
        m_Running = m_ListBelt.Count;
        foreach (ConveyerBeltPanel p in m_ListBelt)
            p.ConveyerBeltMove(() => m_Running--);
    }

    public override void Step_Process()
    {
        if (m_Running > 0)
            return;
        bool arrived = false;
        foreach (ConveyerBeltPanel p in m_ListBelt)
        {
            Board b = p.m_Board;
            p.ConveyerBeltStop();
            b.CoveyerItem = null;
            if (b.m_Item != null)
            {
                b.m_Item.transform.SetParent(b.transform);
                b.m_Item.transform.localPosition = new UnityEngine.Vector3(0f, 0f, Board.ItemZ);
            }
            arrived |= b.m_MatchingCheck;
            b.m_MatchingCheck = false;
        }
        MatchMgr.SetStep(arrived ? StepType.Matching : StepType.Chameleon);
    }
}
