using System.Collections.Generic;

// One stage as the editor saves it: per-cell arrays indexed by X + Y * 9, spawn lines per column.
[System.Serializable]
public class Stage
{
    const int Cells = MatchDefine.MaxX * MatchDefine.MaxY;

    public StagePanel[] panels = new StagePanel[Cells];
    public ItemType[] items = new ItemType[Cells];
    public ColorType[] colors = new ColorType[Cells];
    public List<int> focus = new List<int>();

    public bool[] defaultSpawnLine = new bool[MatchDefine.MaxX];
    public bool[] foodSpawnLine = new bool[MatchDefine.MaxX];
    public bool[] SpiralSpawnLine = new bool[MatchDefine.MaxX];
    public bool[] DonutSpawnLine = new bool[MatchDefine.MaxX];
    public bool[] TimeBombSpawnLine = new bool[MatchDefine.MaxX];
    public bool[] MysterySpawnLine = new bool[MatchDefine.MaxX];
    public bool[] ChameleonSpawnLine = new bool[MatchDefine.MaxX];
    public bool[] KeySpawnLine = new bool[MatchDefine.MaxX];

    // appearColor[i] is ColorType i + 1.
    public bool[] appearColor = new bool[MatchDefine.MaxColor];

    public List<MissionInfo> missionInfo = new List<MissionInfo>();

    // The moves the player has.
    public int move = 20;

    public Stage()
    {
        for (int i = 0; i < Cells; i++)
            panels[i] = new StagePanel();
    }
}
