/*
 * Holds the player's progress and settings and moves them to and from SecurityPlayerPrefs. Keys
 * pairs each field with its stored key, and both load and save walk it by reflection, choosing the
 * int or bool accessor by the field's type. The truck data and the stage list are stored as JSON
 * strings. SSD_GetData returns a stage's record and adds an empty one when there is none, so the
 * new record is written by the next SaveData_PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

[Serializable]
public class GameData
{
    public bool GamePlayFirst = true;
    public int CurrentPart;
    public int CurrentStage;
    public int MyGold;
    public int MyStar;
    public int MyBestScore;
    public int HotTimeDay;
    public bool HotTimeHour1;
    public bool HotTimeHour2;
    public bool HotTimeHour3;
    public bool BeforeSuperSale;
    public int NowMissionLevel;
    public int NowClearStageIndex;
    public int NowMyBestTruckIndex;
    public int NowMyStarIndex;
    public int NowComboIndex;
    public int NowClearPointIndex;
    public int RateStageIndex = 4;
    public bool RateRecodeChk;
    public int AdsFreeDisplayCnt;
    public bool AdsFreeChk;
    public bool LoginChk;
    public bool sharechk;
    public bool Packageitem1buychk;
    public bool Packageitem2buychk;
    public bool Packageitem3buychk;
    public bool Packageitem4buychk;
    public bool[] CashItemCover = new bool[3];
    public myfoodtruckdata MyFoodTruckData;
    /// <summary>
    /// One record per stage number; SSD_GetData adds a record the first time a stage is asked for.
    /// </summary>
    public List<StageSaveData> m_ListSSD = new List<StageSaveData>();

    // field name, PlayerPrefs key; bools are kept as 1/0
    static readonly string[] Keys = {
        "GamePlayFirst", "GamePalyFirst", "CurrentPart", "CurrenPart", "CurrentStage", "CurrentStage",
        "MyGold", "MyGold", "MyStar", "MyStar", "MyBestScore", "GPGSmybestscore",
        "HotTimeDay", "HotTimeDay", "HotTimeHour1", "HotTimeHour1", "HotTimeHour2", "HotTimeHour2", "HotTimeHour3", "HotTimeHour3",
        "BeforeSuperSale", "beforesupersale", "NowMissionLevel", "nowmissionlevel",
        "NowClearStageIndex", "GPGSclearstageindex", "NowMyBestTruckIndex", "GPGSmybesttruckindex",
        "NowMyStarIndex", "GPGSmystarindex", "NowComboIndex", "GPGScomboindex", "NowClearPointIndex", "GPGSclearpoint",
        "RateStageIndex", "ratestageindex", "RateRecodeChk", "RateRecodeChk", "AdsFreeDisplayCnt", "Addfreepopupcnt",
        "AdsFreeChk", "AdsFreeChk", "LoginChk", "LoginChk", "sharechk", "sharechk",
        "Packageitem1buychk", "Packageitem1buychk", "Packageitem2buychk", "Packageitem2buychk",
        "Packageitem3buychk", "Packageitem3buychk", "Packageitem4buychk", "Packageitem4buychk",
    };

    // reset: take the new-player values instead of the saved ones
    public void LoadData_PlayerPrefs(bool reset)
    {
        // A fresh GameData supplies each field's default, for example RateStageIndex 4 and
        // GamePlayFirst true, both on reset and when a key is missing.
        GameData def = new GameData();
        for (int i = 0; i < Keys.Length; i += 2)
        {
            // Every even entry in Keys must be the exact name of a public int or bool field of
            // this class.
            FieldInfo f = typeof(GameData).GetField(Keys[i]);
            object d = f.GetValue(def);
            // Only bool fields take the bool path; any other field is read as an int.
            if (f.FieldType == typeof(bool))
                f.SetValue(this, reset ? d : SecurityPlayerPrefs.GetBool(Keys[i + 1], (bool)d));
            else
                f.SetValue(this, reset ? d : SecurityPlayerPrefs.GetInt(Keys[i + 1], (int)d));
        }
        for (int i = 0; i < CashItemCover.Length; i++)
            CashItemCover[i] = !reset && !SecurityPlayerPrefs.GetBool("ItemCovers" + i, true);
        string json = reset ? "" : SecurityPlayerPrefs.GetString("myfoodtruckdata", "");
        // Empty or missing JSON leaves no truck data (null); the stage list below becomes an empty
        // list in the same case.
        MyFoodTruckData = json == "" ? null : DataManager.Deserialize<myfoodtruckdata>(json);
        json = reset ? "" : SecurityPlayerPrefs.GetString("stagesavedata", "");
        m_ListSSD = json == "" ? new List<StageSaveData>() : DataManager.Deserialize<List<StageSaveData>>(json);
    }

    public void SaveData_PlayerPrefs()
    {
        for (int i = 0; i < Keys.Length; i += 2)
        {
            // GameManager writes these two keys itself and leaves the fields as loaded
            if (Keys[i + 1] == "GamePalyFirst" || Keys[i + 1] == "beforesupersale") continue;
            // The boxed value's type picks SetBool or SetInt for each field.
            object v = typeof(GameData).GetField(Keys[i]).GetValue(this);
            if (v is bool) SecurityPlayerPrefs.SetBool(Keys[i + 1], (bool)v);
            else SecurityPlayerPrefs.SetInt(Keys[i + 1], (int)v);
        }
        for (int i = 0; i < CashItemCover.Length; i++)
            SecurityPlayerPrefs.SetBool("ItemCovers" + i, !CashItemCover[i]);
        // With no truck data nothing is written, so any JSON stored earlier stays in place.
        if (MyFoodTruckData != null)
            DataManager.SaveToPlayerPrefs<myfoodtruckdata>("myfoodtruckdata", MyFoodTruckData);
        DataManager.SaveToPlayerPrefs<List<StageSaveData>>("stagesavedata", m_ListSSD);
    }

    /// <summary>
    /// Looks the record up by stage number; the caller may change the returned object in place, and
    /// it is saved with the list.
    /// </summary>
    public StageSaveData SSD_GetData(int stage)
    {
        StageSaveData data = m_ListSSD.Find(r => r.stage == stage);
        if (data == null)
        {
            data = new StageSaveData();
            data.stage = stage;
            m_ListSSD.Add(data);
        }
        return data;
    }
}
