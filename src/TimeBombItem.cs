// Its count goes down by one each move (MatchManager); one at 0 ends the game (TimeBombStep).
public class TimeBombItem : Item
{
    public static int m_Count;

    // Moves left before the bomb goes off.
    public int m_TimeBombCnt;

    public override void Brust(System.Action Complete)
    {
        base.Brust(Complete);

        EffectManager.Instance.TimeBombEffect(m_Board.transform.position, (int)m_Color - 1);
        BrustComplete(Complete);
    }

    public override void MissionApply()
    {
        MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.TimeBomb);
    }

    private void OnEnable()
    {
        m_Count++;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        m_Count--;
    }
}
