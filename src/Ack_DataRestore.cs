/// <summary>
/// Plain data holder: a success flag with a detail string alongside.
/// </summary>
public class Ack_DataRestore
{
    public bool success;
    public string detail;
}
