// Left by an L or T match (or made by a ghost): its burst bursts the boards around it (AbilityManager.Ability_Bomb).
public class BombItem : Item
{
    /// <summary>
    /// A plain burst uses radius 1, and a bomb combined with a bomb uses radius 2.
    /// </summary>
    const int Range = 1;
    const int BombBombRange = 2;

    public override void Brust(System.Action Complete)
    {
        // The base burst runs first, then the ability, which is handed Complete.
        base.Brust(Complete);

        m_AbilityMgr.Ability_Bomb(m_Board, Range, Complete);
    }

    public override void CombineBrust(ItemType combinetype, System.Action Complete)
    {
        base.CombineBrust(combinetype, Complete);

        // Line_X and Line_Y give the same line ability, Line_C gives a cross, and another bomb
        // gives the wider bomb. Any other type calls Complete at once.
        switch (combinetype)
        {
            case ItemType.Line_X:
            case ItemType.Line_Y: m_AbilityMgr.Ability_BombLine(m_Color, Complete); break;
            case ItemType.Line_C: m_AbilityMgr.Ability_BombCross(m_Color, Complete); break;
            case ItemType.Bomb: m_AbilityMgr.Ability_BombBomb(m_Board, BombBombRange, Complete); break;
            default: Complete(); break;
        }
    }

    public override bool CheckCombine(ItemType combinetype)
    {
        // Any type whose enum value lies from Line_X through Bomb counts as combinable.
        return combinetype >= ItemType.Line_X && combinetype <= ItemType.Bomb;
    }

    public override void MissionApply()
    {
        // Every burst counts as Bomb, and a combined burst also counts its combination kind, read
        // from m_Conbinetype.
        MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Bomb);

        switch (m_Conbinetype)
        {
            case ItemType.Line_X:
            case ItemType.Line_Y: MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Bomb_Line); break;
            case ItemType.Line_C: MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Bomb_Cross); break;
            case ItemType.Bomb: MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Bomb_Bomb); break;
        }
    }
}
