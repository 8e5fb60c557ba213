/// <summary>
/// Carries one mail's id as a string and nothing else.
/// </summary>
public class Del_Mail
{
    public string mailId;
}
