using System.Collections.Generic;

// The panels stacked on one cell of a Stage, bottom layer first.
[System.Serializable]
public class StagePanel
{
    public List<PanelData> listinfo = new List<PanelData>();
}
