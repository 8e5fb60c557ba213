// A cage a plain hit does not open: it holds its item until key bursts (KeyItem.BottleBrust) spend its Defence.
public class BottleCagePanel : Panel
{
    void OnEnable()
    {
        Board.m_ListBottlePanel.Add(this);
    }

    void OnDisable()
    {
        Board.m_ListBottlePanel.Remove(this);
    }

    public override void Brust(Board arroundRoot, System.Action<bool, Panel> Complete)
    {
        Complete(true, this);
    }

    public void BottleBrust(KeyItem key)
    {
        Defence--;
        SetSprite(Defence);
        EffectManager.Instance.BottleEffect(m_Board.transform.position, Defence > 0 ? 1 : 0);
        if (Defence > 0)
            return;
        MissionApply();
        m_Board.m_ListPanel.Remove(this);
        Destroy(gameObject);
    }

    public override void MissionApply()
    {
        MissionManager.Instance.MissionApply(gameObject, MissionType.OrderN, MissionKind.Bottle);
    }
}
