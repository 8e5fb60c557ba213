public class GhostItem : Item
{
    public void SetBrustSprite()
    {
    }

    public void Animation_play()
    {
    }
}
