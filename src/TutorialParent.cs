/// <summary>
/// A tutorial item that is saved with the Parent type.
/// </summary>
public class TutorialParent : TutorialItem
{
    public override TutorialItemInfo GetInfo()
    {
        TutorialItemInfo info = base.GetInfo();
        info.Type = TutorialItemType.Parent;
        return info;
    }
}
