public class GhostItem : NormalItem
{
    public void SetBrustSprite()
    {
    }

    public void Animation_play()
    {
    }
}
