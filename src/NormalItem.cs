public class NormalItem : Item
{
}
