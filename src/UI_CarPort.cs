/// <summary>
/// A UI_Base screen whose StartUI and EndUI both do nothing.
/// </summary>
public class UI_CarPort : UI_Base
{
    public override void StartUI() { }
    public override void EndUI() { }
}
