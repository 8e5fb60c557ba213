using System.Collections;

// It goes a frame after its hit, so a line shot that hit it still finds it on its board and stops there (AbilityManager.Shot_Dir).
public class SpiralItem : Item
{
    public override void Brust(System.Action Complete)
    {
        base.Brust(Complete);

        StartCoroutine(CoroutineBrust(Complete));
    }

    IEnumerator CoroutineBrust(System.Action Complete)
    {
        EffectManager.Instance.SpiralEffect(m_Board.transform.position);
        yield return null;
        BrustComplete(Complete);
    }

    public override void MissionApply()
    {
        MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Spiral);
    }
}
