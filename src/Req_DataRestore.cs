/// <summary>
/// Holds a single string uid field and nothing else, no methods.
/// </summary>
public class Req_DataRestore
{
    public string uid;
}
