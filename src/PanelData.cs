/// <summary>
/// Serializable record of one panel: kind, defence, value and extra string.
/// </summary>
[System.Serializable]
public class PanelData
{
    public PanelType paneltype;
    public int defence;
    public int value;
    public string addData;
}
