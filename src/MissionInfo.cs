/// <summary>
/// A stage mission: its kind and how many remain to clear.
/// </summary>
[System.Serializable]
public class MissionInfo
{
    public MissionKind kind;
    public int count;
}
