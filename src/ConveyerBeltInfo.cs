/// <summary>
/// One belt cell's kind, entry and exit sides, and WaropIndex, which pairs a start with its end.
/// </summary>
[System.Serializable]
public class ConveyerBeltInfo
{
    public ConveyerBeltType Type = ConveyerBeltType.Start;
    public ConveyerBeltDir Dir_In = ConveyerBeltDir.Left;
    public ConveyerBeltDir Dir_Out = ConveyerBeltDir.Right;
    public int WaropIndex;
}
