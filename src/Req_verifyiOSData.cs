/// <summary>
/// Carries a string user id, an integer price and a receipt string.
/// </summary>
public class Req_verifyiOSData
{
    public string userId;
    public int price;
    public string receipt;
}
