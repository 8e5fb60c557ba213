/// <summary>
/// A popup that holds a label for its input field text.
/// </summary>
public class OptionPop : Parent_Pop
{
    public UILabel lb_InputField;
}
