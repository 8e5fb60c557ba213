using System.Collections.Generic;

[System.Serializable]
public class WorldData
{
    // Keyed by the 1-based stage number as a string.
    public Dictionary<string, MissionType> m_DicMissionType = new Dictionary<string, MissionType>();
}
