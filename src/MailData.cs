// one mail of Rev_mailList.result
public class MailData
{
    public string mailId;
    public string item;
}
