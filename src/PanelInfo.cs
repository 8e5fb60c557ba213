/// <summary>
/// Two per-kind flags, filled by PanelManager for every PanelType value.
/// </summary>
[System.Serializable]
public class PanelInfo
{
    public bool TogetherMission;
    public bool ItemExist;
}
