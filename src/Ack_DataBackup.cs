/// <summary>
/// Plain data holder with a single success flag and nothing else.
/// </summary>
public class Ack_DataBackup
{
    public bool success;
}
