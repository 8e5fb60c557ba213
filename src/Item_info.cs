/// <summary>
/// Plain data holding an item's type, grade and value as ints.
/// </summary>
public class Item_info
{
    public int type;
    public int grade;
    public int value;
}
