public class TimeBombItem : NormalItem
{
    public static int m_Count;

    // Moves left before the bomb goes off.
    public int m_TimeBombCnt;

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
