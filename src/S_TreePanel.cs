// A standing block: it stops line shots (AbilityManager.Shot_Dir finds it with GetPanel) and no hit wears it down.
public class S_TreePanel : Panel
{
    public override void Brust(Board arroundRoot, System.Action<bool, Panel> Complete)
    {
        EffectManager.Instance.S_TreeEffect(m_Board.transform.position);
        Complete(false, this);
    }
}
