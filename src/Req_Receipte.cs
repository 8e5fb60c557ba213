/// <summary>
/// Wraps one string Payload field and has no methods at all.
/// </summary>
public class Req_Receipte
{
    public string Payload;
}
