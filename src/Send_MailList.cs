/// <summary>
/// Four string fields: sender name, receiver id, message and item.
/// </summary>
public class Send_MailList
{
    public string senderName;
    public string reciverId;
    public string message;
    public string item;
}
