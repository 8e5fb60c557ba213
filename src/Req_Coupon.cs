/// <summary>
/// Two string fields, a coupon and a user id, with no logic.
/// </summary>
public class Req_Coupon
{
    public string coupon;
    public string userId;
}
