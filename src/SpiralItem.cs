public class SpiralItem : Item
{
}
