/*
 * Rainbow behaviour is handed to the AbilityManager in m_AbilityMgr: a lone burst or a combine
 * with Normal or Rainbow passes Complete on, while line, cross and bomb combines return and this
 * item calls Complete itself. MissionApply counts a Rainbow mission, then a second one for a line,
 * cross, bomb or rainbow combination.
 */
using UnityEngine;

// Colourless: its burst bursts every item of a random appear colour; swapped with a normal or a special item it combines.
public class RainbowItem : Item
{
    public GameObject Aura_Light;

    public override void Brust(System.Action Complete)
    {
        base.Brust(Complete);

        m_AbilityMgr.Ability_Rainbow(m_Board, Complete);
    }

    public override void CombineBrust(ItemType combinetype, System.Action Complete)
    {
        base.CombineBrust(combinetype, Complete);

        switch (combinetype)
        {
            // These two pass Complete to the ability, which then decides when the burst ends.
            case ItemType.Normal: m_AbilityMgr.Ability_RainbowNormal(m_Board, Complete); return;
            case ItemType.Rainbow: m_AbilityMgr.Ability_RainbowRainbow(m_Board, Complete); return;
            case ItemType.Line_X:
            case ItemType.Line_Y: m_AbilityMgr.Ability_RainbowLine(m_Board); break;
            case ItemType.Line_C: m_AbilityMgr.Ability_RainbowCross(m_Board); break;
            case ItemType.Bomb: m_AbilityMgr.Ability_RainbowBomb(m_Board); break;
        }
        // Reached by the line, cross and bomb combines and by any type the switch does not list.
        Complete();
    }

    public override bool CheckCombine(ItemType combinetype)
    {
        // Relies on ItemType order: accepts every value from Normal through Rainbow.
        return combinetype >= ItemType.Normal && combinetype <= ItemType.Rainbow;
    }

    public override void MissionApply()
    {
        MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Rainbow);

        switch (m_Conbinetype)
        {
            case ItemType.Line_X:
            case ItemType.Line_Y: MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Rainbow_Line); break;
            case ItemType.Line_C: MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Rainbow_Cross); break;
            case ItemType.Bomb: MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Rainbow_Bomb); break;
            case ItemType.Rainbow: MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Rainbow_Rainbow); break;
        }
    }
}
