/// <summary>
/// Plain data holder: an integer detail and an item string.
/// </summary>
public class Ack_Coupon
{
    public int detail;
    public string item;
}
