/*
 * Runs a Unity stage editor that builds a grid of MaxX by MaxY editor cells, loads stage m_Stage
 * of set m_Set through DataManager and writes it back. Awake registers the static Instance and
 * collects the spawn-line toggles, and Start then creates the cells before LoadStage fills them.
 * LoadStage pushes each cell's panel layers, item, color and focus marker into its EBoard and each
 * spawn flag into its toggle. SaveStage copies the toggles back into the loaded Stage held in CSD,
 * so a load must come first. A side text panel counts item and panel types over all cells, and
 * PlayGame hands the stage and set to the play scene through PlayerPrefs.
 */
using JsonFx.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EditorManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. TextInfoUpdate and DrawTextInfo read fields through this static reference
    /// rather than through the current object.
    /// </summary>
    public static EditorManager Instance = null;

    public GameObject EBoard_Prefab;                        // EditorBoardPrefab

    public Text TextInfo;
    public Transform EditorField;

    /// <summary>
    /// Awake appends toggles in hierarchy order without clearing, so toggle i stands for entry i of
    /// the matching spawn-line array in Stage.
    /// </summary>
    public List<Toggle> List_Toggle_Default;
    public List<Toggle> List_Toggle_Food;
    public List<Toggle> List_Toggle_Spiral;
    public List<Toggle> List_Toggle_Donut;
    public List<Toggle> List_Toggle_TimeBomb;
    public List<Toggle> List_Toggle_Mystery;
    public List<Toggle> List_Toggle_Chameleon;
    public List<Toggle> List_Toggle_Key;

    /// <summary>
    /// Cells are stored row by row, so index = y * MaxX + x; in a 9-wide grid, cell x 3, y 2 is
    /// index 21. CreateCells clears this list, so it must not be null.
    /// </summary>
    public List<EBoard> m_ListEBoard = null;


    /// <summary>
    /// PlayerPrefs keys that PlayGame writes before it switches scenes.
    /// </summary>
    public static string DataSetKey = "SelectDataSet";
    public static string SaveStageKey = "EditingStage";
    public static string EditorToPlayKey = "EditorToPlay";

    /// <summary>
    /// Spacing between cells in EditorField's local units.
    /// </summary>
    float CellWidth = 80f;
    float CellHight = 80f;

    /// <summary>
    /// Null until LoadStage runs; SaveStage writes the toggle states into this object before saving
    /// it.
    /// </summary>
    public Stage CSD = null;


    public Comp SelectComp;

    public int m_Set = 0;       // 포탈의 SceneKey 
    public int m_Stage = 0;     // 포탈의 StageKey

    /// <summary>
    /// Refreshed every frame and true only while the left Control key is held.
    /// </summary>
    public bool isControl = false;

    /// <summary>
    /// Maps each type to its count over the board; an entry is removed once its count reaches zero.
    /// </summary>
    public Dictionary<ItemType, int> Dic_TextInfo_Item = new Dictionary<ItemType, int>();
    public Dictionary<PanelType, int> Dic_TextInfo_Panel = new Dictionary<PanelType, int>();

    void Awake()
    {
        Instance = this;

        TextInfo = transform.FindChild("TextInfo").GetComponent<Text>();
        EditorField = transform.FindChild("EditorField");

        // Spawn Toggle
        Transform Tran_Default = transform.FindChild("CheckGroups");
        // Transform.FindChild returns null for a missing name, so a missing group makes the
        // childCount access below fail.
        Transform Tran_DefaultDropSpawn = Tran_Default.FindChild("DefaultDropSpawn");
        int count = Tran_DefaultDropSpawn.childCount;

        for (int i = 0; i < count; i++)
            List_Toggle_Default.Add(Tran_DefaultDropSpawn.GetChild(i).GetComponent<Toggle>());

        Transform Tran_FoodDropSpawn = Tran_Default.FindChild("FoodDropSpawn");
        int foodCount = Tran_FoodDropSpawn.childCount;
        for (int i = 0; i < foodCount; i++)
            List_Toggle_Food.Add(Tran_FoodDropSpawn.GetChild(i).GetComponent<Toggle>());

        Transform Tran_SpiralDropSpawn = Tran_Default.FindChild("SpiralDropSpawn");
        int spiralCount = Tran_SpiralDropSpawn.childCount;
        for (int i = 0; i < spiralCount; i++)
            List_Toggle_Spiral.Add(Tran_SpiralDropSpawn.GetChild(i).GetComponent<Toggle>());

        Transform Tran_DountDropSpawn = Tran_Default.FindChild("DonutDropSpawn");
        int donutCount = Tran_DountDropSpawn.childCount;
        for (int i = 0; i < donutCount; i++)
            List_Toggle_Donut.Add(Tran_DountDropSpawn.GetChild(i).GetComponent<Toggle>());

        Transform Tran_TimeBombDroppawn = Tran_Default.FindChild("TimeBombDropSpawn");
        int timeBombCount = Tran_TimeBombDroppawn.childCount;
        for (int i = 0; i < timeBombCount; i++)
            List_Toggle_TimeBomb.Add(Tran_TimeBombDroppawn.GetChild(i).GetComponent<Toggle>());

        // The child name must match this exact string.
        Transform Tran_MysteryDropdpawn = Tran_Default.FindChild("MysterytDropSpawn");
        int mysteryCount = Tran_MysteryDropdpawn.childCount;
        for (int i = 0; i < mysteryCount; i++)
            List_Toggle_Mystery.Add(Tran_MysteryDropdpawn.GetChild(i).GetComponent<Toggle>());

        Transform Tran_ChameleonDropSpawn = Tran_Default.FindChild("ChameleonDropSpawn");
        int chameleonCount = Tran_ChameleonDropSpawn.childCount;
        for (int i = 0; i < chameleonCount; i++)
            List_Toggle_Chameleon.Add(Tran_ChameleonDropSpawn.GetChild(i).GetComponent<Toggle>());

        Transform Tran_KeyDropSpawn = Tran_Default.FindChild("KeyDropSpawn");
        int keyCount = Tran_KeyDropSpawn.childCount;
        for (int i = 0; i < keyCount; i++)
            List_Toggle_Key.Add(Tran_KeyDropSpawn.GetChild(i).GetComponent<Toggle>());

    }

    // Use this for initialization
    void Start()
    {
        // The cells must exist before LoadStage walks m_ListEBoard.
        CreateCells();

        LoadStage();
    }

    public void YellowPoint()
    {

    }

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftControl))
        {
            isControl = true;
        }
        else
        {
            isControl = false;
        }
    }

    void CreateCells()
    {
        m_ListEBoard.Clear();

        // 9 x 9
        for (int i = 0; i < MatchDefine.MaxY; i++)
        {
            for (int j = 0; j < MatchDefine.MaxX; j++)
            {
                GameObject go = Instantiate<GameObject>(EBoard_Prefab);
                // Assigning parent keeps the world transform, so local position and scale are set
                // again right after.
                go.transform.parent = EditorField;

                // Column j moves right and row i moves down; with 80-unit cells, j 2, i 1 lands at
                // (160, -80).
                go.transform.localPosition = new Vector2(j * CellWidth, -i * CellHight);   // 왼쪽위가 원점
                go.transform.localScale = Vector3.one;

                EBoard ebrd = go.GetComponent<EBoard>();

                ebrd.Init(j, i);     // 순서대로(왼쪽위가 원점)

                m_ListEBoard.Add(ebrd);
            }
        }
    }

    /// <summary>
    /// Out-of-range indexes give null instead of throwing; valid ones rely on CreateCells having
    /// filled the whole grid.
    /// </summary>
    public EBoard GetEBoard(int index)
    {
        if (index < 0 || index >= MatchDefine.MaxX * MatchDefine.MaxY)
            return null;

        return m_ListEBoard[index];
    }

    public void SelectDataSet()
    {
    }

    public void LoadStage()
    {
        CSD = DataManager.LoadStage(m_Stage, m_Set);

        // Every cell is reset before any data is applied, so nothing from the previous stage is
        // left behind.
        foreach (EBoard ebrd in m_ListEBoard)
        {
            ebrd.Reset();
        }

        int index = 0;

        foreach (EBoard ebrd in m_ListEBoard)
        {
            // A cell can hold several panel entries, and each one is applied in turn.
            foreach (PanelData info in CSD.panels[index].listinfo)
            {
                ebrd.SetPanel(CompManager.GetPanelComp(info.paneltype, info.defence, info.value), false);

                // Only ConveyerBelt panels read their JSON addData; any other type with addData
                // ignores it.
                if (info.addData != null && info.addData.Length > 0)
                {
                    switch (info.paneltype)
                    {
                        case PanelType.ConveyerBelt:
                            ebrd.m_ConveyerBeltInfo = JsonReader.Deserialize<ConveyerBeltInfo>(info.addData);
                            ebrd.ConveyerBeltUpdate(false);
                            break;
                    }
                }

            }

            ebrd.m_ItemComp = null;
            ebrd.Item_Img.enabled = false;
            ebrd.SetItem(CompManager.GetItemComp(CSD.items[index], CSD.colors[index]), false);

            // The focus marker is shown only for indexes listed in CSD.focus.
            ebrd.Etc_Img.enabled = false;
            if (CSD.focus.Contains(index))
                ebrd.SetEtc(CompManager.GetEtcComp(EtcType.Focus));

            index++;
        }

        // Spawn 세팅 로드
        for (int i = 0; i < CSD.defaultSpawnLine.Length; i++)
            List_Toggle_Default[i].isOn = CSD.defaultSpawnLine[i];

        for (int i = 0; i < CSD.foodSpawnLine.Length; i++)
            List_Toggle_Food[i].isOn = CSD.foodSpawnLine[i];

        for (int i = 0; i < CSD.SpiralSpawnLine.Length; i++)
            List_Toggle_Spiral[i].isOn = CSD.SpiralSpawnLine[i];

        for (int i = 0; i < CSD.DonutSpawnLine.Length; i++)
            List_Toggle_Donut[i].isOn = CSD.DonutSpawnLine[i];

        for (int i = 0; i < CSD.TimeBombSpawnLine.Length; i++)
            List_Toggle_TimeBomb[i].isOn = CSD.TimeBombSpawnLine[i];

        for (int i = 0; i < CSD.MysterySpawnLine.Length; i++)
            List_Toggle_Mystery[i].isOn = CSD.MysterySpawnLine[i];

        for (int i = 0; i < CSD.ChameleonSpawnLine.Length; i++)
            List_Toggle_Chameleon[i].isOn = CSD.ChameleonSpawnLine[i];

        for (int i = 0; i < CSD.KeySpawnLine.Length; i++)
            List_Toggle_Key[i].isOn = CSD.KeySpawnLine[i];

        // Counts are rebuilt from the newly loaded cells.
        TextInfoUpdate();
    }

    public void SaveStage()
    {

        // Runs over the toggle count, so each stage array must be at least as long as its list.
        // Unchecked toggles write false, so cleared lines are saved as well.
        for (int i = 0, count = List_Toggle_Default.Count; i < count; i++)
        {
            if (List_Toggle_Default[i].isOn)
                CSD.defaultSpawnLine[i] = true;
            else
                CSD.defaultSpawnLine[i] = false;
        }
        for (int i = 0, count = List_Toggle_Food.Count; i < count; i++)
        {
            if (List_Toggle_Food[i].isOn)
                CSD.foodSpawnLine[i] = true;
            else
                CSD.foodSpawnLine[i] = false;
        }
        for (int i = 0, count = List_Toggle_Spiral.Count; i < count; i++)
        {
            if (List_Toggle_Spiral[i].isOn)
                CSD.SpiralSpawnLine[i] = true;
            else
                CSD.SpiralSpawnLine[i] = false;
        }
        for (int i = 0, count = List_Toggle_Donut.Count; i < count; i++)
        {
            if (List_Toggle_Donut[i].isOn)
                CSD.DonutSpawnLine[i] = true;
            else
                CSD.DonutSpawnLine[i] = false;
        }

        for (int i = 0, count = List_Toggle_TimeBomb.Count; i < count; i++)
        {
            if (List_Toggle_TimeBomb[i].isOn)
                CSD.TimeBombSpawnLine[i] = true;
            else
                CSD.TimeBombSpawnLine[i] = false;
        }

        for (int i = 0, count = List_Toggle_Mystery.Count; i < count; i++)
        {
            if (List_Toggle_Mystery[i].isOn)
                CSD.MysterySpawnLine[i] = true;
            else
                CSD.MysterySpawnLine[i] = false;
        }

        for (int i = 0, count = List_Toggle_Chameleon.Count; i < count; i++)
        {
            if (List_Toggle_Chameleon[i].isOn)
                CSD.ChameleonSpawnLine[i] = true;
            else
                CSD.ChameleonSpawnLine[i] = false;
        }

        for (int i = 0, count = List_Toggle_Key.Count; i < count; i++)
        {
            if (List_Toggle_Key[i].isOn)
                CSD.KeySpawnLine[i] = true;
            else
                CSD.KeySpawnLine[i] = false;
        }

        // Writes to the same stage and set slot that LoadStage read.
        DataManager.SaveStage(m_Stage, CSD, m_Set);
    }

    /// <summary>
    /// Overwrites slot m_Stage of set m_Set with a blank stage but leaves the editor view alone;
    /// LoadStage must be called to show it.
    /// </summary>
    public void NewStage()
    {
        Stage newstg = new Stage();

        // Each cell gets one Default_Full panel with defence -1. This relies on Stage having
        // already created panels[i].listinfo.
        for (int i = 0; i < newstg.panels.Length; i++)
        {
            PanelData panelInfo = new PanelData();
            panelInfo.paneltype = PanelType.Default_Full;
            panelInfo.defence = -1;

            newstg.panels[i].listinfo.Add(panelInfo);
        }

        for (int i = 0; i < newstg.items.Length; i++)
            newstg.items[i] = ItemType.Normal;

        for (int i = 0; i < newstg.colors.Length; i++)
            newstg.colors[i] = ColorType.Rnd;

        // Only five spawn-line groups and appearColor are switched on; Mystery, Chameleon and Key
        // lines keep the values Stage gives them.
        for (int i = 0; i < newstg.defaultSpawnLine.Length; i++)
            newstg.defaultSpawnLine[i] = true;
        for (int i = 0; i < newstg.foodSpawnLine.Length; i++)
            newstg.foodSpawnLine[i] = true;
        for (int i = 0; i < newstg.SpiralSpawnLine.Length; i++)
            newstg.SpiralSpawnLine[i] = true;
        for (int i = 0; i < newstg.DonutSpawnLine.Length; i++)
            newstg.DonutSpawnLine[i] = true;
        for (int i = 0; i < newstg.TimeBombSpawnLine.Length; i++)
            newstg.TimeBombSpawnLine[i] = true;
        for (int i = 0; i < newstg.appearColor.Length; i++)
            newstg.appearColor[i] = true;

        newstg.missionInfo = new List<MissionInfo>();

        DataManager.SaveStage(m_Stage, newstg, m_Set);
    }

    // GoToPlay Button Event
    public void PlayGame()
    {
        // Saving first lets the play scene read the current edits. EditorToPlayKey = 1 marks that
        // play was started from the editor.
        SaveStage();

        Destory_Scene();

        PlayerPrefs.SetInt(SaveStageKey, m_Stage);
        PlayerPrefs.SetInt(DataSetKey, m_Set);
        PlayerPrefs.SetInt(EditorToPlayKey, 1);
        SceneManager.LoadScene("Threematch");
    }

    public void Destory_Scene()
    {
        CompManager.Destory_Comp();
    }

    public void TextInfoInit()
    {
        Dic_TextInfo_Item.Clear();
        Dic_TextInfo_Panel.Clear();
    }

    /// <summary>
    /// Default items are never counted. Adding to an existing entry may drop it; a count of 1 plus
    /// -1 gives 0, which removes it. A missing type gets an entry only when Plus is positive, so -2
    /// on a missing key does nothing.
    /// </summary>
    public void SetTextInfo(ItemType type, int Plus)
    {
        if (type == ItemType.Default)
            return;

        if (Dic_TextInfo_Item.ContainsKey(type))
        {
            Dic_TextInfo_Item[type] += Plus;



            if (Dic_TextInfo_Item[type] <= 0)
            {
                Dic_TextInfo_Item.Remove(type);
            }
        }
        else
        {
            if (Plus > 0)
                Dic_TextInfo_Item[type] = Plus;
        }
    }

    public void SetTextInfo(PanelType type, int Plus)
    {
        // Default_Full is skipped, so plain cells never show up in the panel counts.
        if (type == PanelType.Default_Full)
            return;

        if (Dic_TextInfo_Panel.ContainsKey(type))
        {
            Dic_TextInfo_Panel[type] += Plus;

            if (Dic_TextInfo_Panel[type] <= 0)
            {
                Dic_TextInfo_Panel.Remove(type);
            }
        }
        else
        {
            if (Plus > 0)
                Dic_TextInfo_Panel[type] = Plus;
        }
    }

    /// <summary>
    /// Counts are rebuilt from scratch: each cell adds its item plus up to four panel layers (M, B,
    /// F and W).
    /// </summary>
    public void TextInfoUpdate()
    {
        TextInfoInit();

        for (int i = 0; i < Instance.m_ListEBoard.Count; i++)
        {
            if (Instance.m_ListEBoard[i].m_ItemComp != null)
                SetTextInfo(Instance.m_ListEBoard[i].m_ItemComp.m_ItemType, 1);

            if (Instance.m_ListEBoard[i].m_MPanelComp != null)
                SetTextInfo(Instance.m_ListEBoard[i].m_MPanelComp.m_PanelType, 1);

            if (Instance.m_ListEBoard[i].m_BPanelComp != null)
                SetTextInfo(Instance.m_ListEBoard[i].m_BPanelComp.m_PanelType, 1);

            if (Instance.m_ListEBoard[i].m_FPanelComp != null)
                SetTextInfo(Instance.m_ListEBoard[i].m_FPanelComp.m_PanelType, 1);

            if (Instance.m_ListEBoard[i].m_WPanelComp != null)
                SetTextInfo(Instance.m_ListEBoard[i].m_WPanelComp.m_PanelType, 1);
        }

        DrawTextInfo();
    }

    /// <summary>
    /// Each type adds its name line and then its count wrapped in a yellow color tag, items before
    /// panels. With two Normal items the text gets "Normal", then
    /// "&lt;color=yellow&gt;2&lt;/color&gt;".
    /// </summary>
    public void DrawTextInfo()
    {
        Instance.TextInfo.text = string.Empty;
        string beforetext;
        foreach (KeyValuePair<ItemType, int> item in Dic_TextInfo_Item)
        {
            beforetext = Instance.TextInfo.text;
            Instance.TextInfo.text = beforetext + item.Key.ToString() + Environment.NewLine + "<color=yellow>" + item.Value + "</color>" + Environment.NewLine;
        }

        foreach (KeyValuePair<PanelType, int> item in Dic_TextInfo_Panel)
        {
            beforetext = Instance.TextInfo.text;
            Instance.TextInfo.text = beforetext + item.Key.ToString() + Environment.NewLine + "<color=yellow>" + item.Value + "</color>" + Environment.NewLine;
        }
    }

}
