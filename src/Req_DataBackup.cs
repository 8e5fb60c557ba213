/// <summary>
/// Two string fields, a uid and a data payload, without methods.
/// </summary>
public class Req_DataBackup
{
    public string uid;
    public string data;
}
