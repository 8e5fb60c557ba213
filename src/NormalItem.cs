// A plain coloured item; the kinds with no class of their own keep these rules.
public class NormalItem : Item
{
    public override void Brust(System.Action Complete)
    {
        base.Brust(Complete);

        BrustComplete(Complete);
    }

    public override void CombineBrust(ItemType combinetype, System.Action Complete)
    {
        base.CombineBrust(combinetype, Complete);

        Complete();
    }

    public override void MissionApply()
    {
        if (m_Color >= ColorType.RED && m_Color <= ColorType.ORANGE)
            MissionManager.Instance.MissionApply(gameObject, MissionType.OrderN, (MissionKind)((int)m_Color - 1));
    }
}
