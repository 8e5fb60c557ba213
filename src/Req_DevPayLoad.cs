/// <summary>
/// Carries a string user id plus integer item id and price.
/// </summary>
public class Req_DevPayLoad
{
    public string userId;
    public int itemId;
    public int price;
}
