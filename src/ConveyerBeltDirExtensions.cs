/// <summary>
/// Next and Before step through the four directions; Before adds 3 mod 4, so no value goes
/// negative.
/// </summary>
public static class ConveyerBeltDirExtensions
{
    // Left -> Top -> Right -> Bottom -> Left
    public static ConveyerBeltDir Next(this ConveyerBeltDir dir)
    {
        return (ConveyerBeltDir)(((int)dir + 1) % 4);
    }

    public static ConveyerBeltDir Before(this ConveyerBeltDir dir)
    {
        return (ConveyerBeltDir)(((int)dir + 3) % 4);
    }
}
