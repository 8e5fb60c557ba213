public class SpiralItem : NormalItem
{
}
