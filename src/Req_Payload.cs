/// <summary>
/// Wraps one string field named json; the class has no behaviour.
/// </summary>
public class Req_Payload
{
    public string json;
}
