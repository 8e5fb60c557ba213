/// <summary>
/// Request fields: a user id, how many entries to list, and which page.
/// </summary>
public class MailList
{
    public string userId;
    public int listCount;
    public int page;
}
