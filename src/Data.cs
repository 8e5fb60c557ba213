/// <summary>
/// An empty serializable class that declares no fields, properties or methods.
/// </summary>
[System.Serializable]
public class Data
{
}
