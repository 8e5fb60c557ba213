// One stage's saved result in GameData (stage is the 1-based stage number).
[System.Serializable]
public class StageSaveData
{
    public int stage;
    public int BestStartCnt;
}
