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

    public void BottleBrust(KeyItem key)
    {
    }
}
