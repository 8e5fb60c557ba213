/*
 * Drives the Editor scene through the same pointer and wheel calls its cells receive. It then
 * checks the stage data in Editor.CSD, the cell components, the palette toggles, the count text,
 * and what is saved to and read back from a stage slot. Painting means selecting a palette entry
 * by path, then pressing, dragging and releasing over cell indices of the 9 by 9 board. Each wheel
 * turn is a pointer enter, one frame with the scroll axis set, one frame with it cleared, and an
 * exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class EditorTests : SceneTest
{
    [Fact]
    public void EditorSceneStartsWith81Cells()
    {
        Load("Editor");
        Assert.Equal(81, Find("EditorManager/EditorField").transform.childCount);
        Assert.Equal(81, EditorManager.Instance.m_ListEBoard.Count);
        NoExceptions();
    }

    /// <summary>
    /// Matches the line breaks the editor puts in its count text.
    /// </summary>
    static readonly string NL = Environment.NewLine;
    static EditorManager Editor => EditorManager.Instance;
    static EBoard Cell(int i) => Editor.m_ListEBoard[i];
    static void Select(string path) => Find("Palette/" + path).GetComponent<Comp>().Select();
    /// <summary>
    /// Expected text block for one kind: its name, a newline, the count inside a yellow color tag,
    /// and a newline. For example, Count("Normal", 81) gives "Normal" + NL +
    /// "&lt;color=yellow&gt;81&lt;/color&gt;" + NL.
    /// </summary>
    static string Count(object kind, int n) => kind + NL + "<color=yellow>" + n + "</color>" + NL;
    /// <summary>
    /// Formats a cell's belt as "Type Dir_In Dir_Out", for example "Start Left Right".
    /// </summary>
    static string Belt(int i) { ConveyerBeltInfo b = Cell(i).m_ConveyerBeltInfo; return b.Type + " " + b.Dir_In + " " + b.Dir_Out; }

    static BaseEventData Pointer(int cell, bool right)
    {
        // pointerPress is set to the cell's object so the handler can tell which cell the event is
        // for.
        return new PointerEventData { button = right ? PointerEventData.InputButton.Right : PointerEventData.InputButton.Left, pointerPress = Cell(cell).gameObject };
    }

    // Pressed on the first cell, dragged over the others, released on the last; the pointer then leaves them.
    static void Drag(bool right, params int[] cells)
    {
        Cell(cells[0]).EventPointerDown(Pointer(cells[0], right));
        foreach (int i in cells.Skip(1)) Cell(i).EventPointerEnter(Pointer(i, right));
        Cell(cells.Last()).EventPointerUp(Pointer(cells.Last(), right));
        foreach (int i in cells) Cell(i).EventPointerExit(null);
        // One frame runs after the gesture so that anything handled in a frame update takes effect
        // before the asserts.
        EngineLoop.Step();
    }

    static void Wheel(int cell, float value)
    {
        Cell(cell).EventPointerEnter(Pointer(cell, false));
        EngineLoop.SetAxis("Mouse ScrollWheel", value);
        EngineLoop.Step();
        // The axis is cleared and another frame run, so one call is exactly one notch and later
        // frames do not keep scrolling.
        EngineLoop.SetAxis("Mouse ScrollWheel", 0);
        EngineLoop.Step();
        Cell(cell).EventPointerExit(null);
    }

    [Fact]
    public void StartLoadsStage0IntoCellsTogglesAndCounts()
    {
        Load("Editor");
        var groups = new[] { Editor.List_Toggle_Default, Editor.List_Toggle_Food, Editor.List_Toggle_Spiral, Editor.List_Toggle_Donut,
            Editor.List_Toggle_TimeBomb, Editor.List_Toggle_Mystery, Editor.List_Toggle_Chameleon, Editor.List_Toggle_Key };
        // Each of the eight spawn groups has 9 toggles. Only the first five groups start fully on.
        Assert.All(groups, g => Assert.Equal(9, g.Count));
        Assert.Equal(new[] { 9, 9, 9, 9, 9, 0, 0, 0 }, groups.Select(g => g.Count(t => t.isOn)));
        Assert.All(Editor.m_ListEBoard, c => Assert.Equal(PanelType.Default_Full, c.m_DpanelComp.m_PanelType));
        Assert.Equal(ItemType.Normal, Cell(80).m_ItemComp.m_ItemType);
        // Only the Normal count appears, for all 81 cells.
        Assert.Equal(Count("Normal", 81), Editor.TextInfo.text);
        NoExceptions();
    }

    [Fact]
    public void PaintPlacesByClickAndDragAndTheRightButtonRemoves()
    {
        Load("Editor");
        Select("Items/Line_X_RED");
        Drag(false, 0);
        // A single click on cell 0 plus a drag over 10 to 12 paints Line_X_RED on four cells.
        Drag(false, 10, 11, 12);
        Select("Panels/Jam");
        Drag(false, 20, 21);
        // Right-dragging cell 21 removes its Jam, leaving only the base floor entry checked below.
        Drag(true, 21);
        Select("Panels/Cake_A");
        // Cake_A on cell 60 covers a 2 by 2 block: 60, 61 (one to the right) and 69, 70 (one row
        // down, at +9 and +10).
        Drag(false, 60);
        Select("Focus");
        Drag(false, 5, 6, 7);
        // The right drag over 7 and 6 removes those focus marks, leaving only cell 5.
        Drag(true, 7, 6);

        Stage s = Editor.CSD;
        Assert.Equal(new[] { 0, 10, 11, 12 }, Enumerable.Range(0, 81).Where(i => s.items[i] == ItemType.Line_X && s.colors[i] == ColorType.RED));
        Assert.Equal(new[] { PanelType.Default_Full, PanelType.Jam }, s.panels[20].listinfo.Select(p => p.paneltype));
        Assert.Single(s.panels[21].listinfo);
        Assert.False(Cell(21).MPanel_Img.enabled);
        Assert.Equal(new[] { PanelType.Cake_A, PanelType.Cake_B, PanelType.Cake_C, PanelType.Cake_D }, new[] { 60, 61, 69, 70 }.Select(i => s.panels[i].listinfo[1].paneltype));
        Assert.Equal(ItemType.None, s.items[70]);
        Assert.Equal(new List<int> { 5 }, s.focus);
        Assert.True(Cell(5).Etc_Img.enabled && !Cell(6).Etc_Img.enabled);
        // 73 is 81 less the four Line_X cells and the four cells under the cake. Jam counts 1
        // because the Jam on 21 was removed.
        Assert.Equal(Count("Line_X", 4) + Count("Normal", 73) + Count("Jam", 1) + Count("Cake_A", 1) + Count("Cake_B", 1) + Count("Cake_C", 1) + Count("Cake_D", 1), Editor.TextInfo.text);
        NoExceptions();
    }

    [Fact]
    public void ConveyerBeltDragSetsItsCellsAndTheWheelTurnsEndsAndWarpNumbers()
    {
        Load("Editor");
        Select("Panels/ConveyerBelt");
        // 30, 31 and 32 run rightwards, and 41 (32 + 9) is the cell below 32, so the belt turns
        // down at 32.
        Drag(false, 30, 31, 32, 41);
        Assert.Equal(new[] { "Start Left Right", "Mid Left Right", "Mid Left Bottom", "End Top Right" }, new[] { 30, 31, 32, 41 }.Select(Belt));
        // Turning forward on the Start moves its in side from Left to Bottom. Turning back on the
        // End moves its out side from Right to Bottom.
        Wheel(30, 1);
        Wheel(41, -1);
        Assert.Equal("Start Bottom Right", Belt(30));
        Assert.Equal("End Top Bottom", Belt(41));
        // The change is also written into the stage data, as JSON in the cell's second panel
        // entry.
        Assert.Equal(ConveyerBeltDir.Bottom, JsonReader.Deserialize<ConveyerBeltInfo>(Editor.CSD.panels[41].listinfo[1].addData).Dir_Out);

        Select("Panels/Warp_In");
        Drag(false, 50);
        EngineLoop.SetKey(KeyCode.LeftControl, true);
        // A frame runs with Control held before the turns, so the key is seen as down.
        EngineLoop.Step();
        Wheel(50, -1);
        Wheel(50, 1);
        Wheel(50, 1);
        Wheel(30, 1);
        EngineLoop.SetKey(KeyCode.LeftControl, false);
        EngineLoop.Step();
        Wheel(50, 1);
        Assert.Equal("2", Cell(50).WPanel_Text.text);
        Assert.Equal(2, Editor.CSD.panels[50].listinfo[1].value);
        // The forward turn on cell 30 made while Control was held leaves that belt as it was.
        Assert.Equal("Start Bottom Right", Belt(30));
        NoExceptions();
    }

    // A belt drawn round a square closes into a loop once the Start's in side and the End's out side face each other.
    [Theory]
    [InlineData(1, 1, true)]
    [InlineData(1, 0, false)]
    [InlineData(-1, 1, false)]
    public void ConveyerBeltStartAndEndMergeWhenTheyFaceEachOther(int startWheel, int endWheel, bool merged)
    {
        Load("Editor");
        Select("Panels/ConveyerBelt");
        // Cells 10, 11, 20 and 19 go right, down, then left, drawing three sides of a square whose
        // fourth side joins 19 back to 10.
        Drag(false, 10, 11, 20, 19);
        if (startWheel != 0) Wheel(10, startWheel);
        if (endWheel != 0) Wheel(19, endWheel);
        // Only turning both ends one notch forward merges them. Leaving the End as drawn, or
        // turning the Start backwards, keeps a separate Start and End.
        Assert.Equal(merged ? "Mid" : "Start", Cell(10).m_ConveyerBeltInfo.Type.ToString());
        Assert.Equal(merged ? "Mid" : "End", Cell(19).m_ConveyerBeltInfo.Type.ToString());
        Assert.Equal(merged, JsonReader.Deserialize<ConveyerBeltInfo>(Editor.CSD.panels[10].listinfo[1].addData).Type == ConveyerBeltType.Mid);
        NoExceptions();
    }

    [Fact]
    public void SaveStageThenANewRunLoadsEveryChange()
    {
        Load("Editor");
        Select("Items/Bomb_BLUE");
        Drag(false, 3);
        Select("Panels/ConveyerBelt");
        Drag(false, 30, 31, 32);
        Select("Panels/Warp_Out");
        Drag(false, 50);
        EngineLoop.SetKey(KeyCode.LeftControl, true);
        // Wheel runs its own frames, so Control is already seen as held during this turn.
        Wheel(50, 1);
        Select("Panels/Default_Full");
        // A right drag with Default_Full selected empties cell 80's floor and removes its item.
        Drag(true, 80);
        Editor.List_Toggle_Key[4].isOn = true;
        Editor.SaveStage();
        string text = Editor.TextInfo.text;
        NoExceptions();

        // Reset followed by a new Load makes the editor read back only what was saved.
        EngineLoop.Reset();
        Load("Editor");
        Assert.Equal(text, Editor.TextInfo.text);
        Assert.Equal(ItemType.Bomb, Cell(3).m_ItemComp.m_ItemType);
        Assert.Equal(ColorType.BLUE, Cell(3).m_ItemComp.m_ColorType);
        Assert.Equal(new[] { "Start Left Right", "Mid Left Right", "End Left Right" }, new[] { 30, 31, 32 }.Select(Belt));
        Assert.Equal("1", Cell(50).WPanel_Text.text);
        Assert.Equal(PanelType.Default_Empty, Cell(80).m_DpanelComp.m_PanelType);
        Assert.Null(Cell(80).m_ItemComp);
        Assert.True(Editor.List_Toggle_Key[4].isOn);
        // Only toggle 4 of the Key group was changed, so toggle 3 must still be off.
        Assert.False(Editor.List_Toggle_Key[3].isOn);
        NoExceptions();
    }

    [Fact]
    public void NewStageWritesAFullDefaultStageToTheSlot()
    {
        Load("Editor");
        Select("Panels/Jam");
        Drag(false, 0);
        Editor.SaveStage();
        Editor.NewStage();
        Stage s = DataManager.LoadStage(0, 0);
        // Each panel's entries, joined, must be exactly "Default_Full -1", meaning a single full
        // floor with defence -1.
        Assert.All(s.panels, p => Assert.Equal("Default_Full -1", string.Join(",", p.listinfo.Select(d => d.paneltype + " " + d.defence))));
        Assert.All(s.items, i => Assert.Equal(ItemType.Normal, i));
        Assert.All(s.colors, c => Assert.Equal(ColorType.Rnd, c));
        Assert.All(new[] { s.defaultSpawnLine, s.foodSpawnLine, s.SpiralSpawnLine, s.DonutSpawnLine, s.TimeBombSpawnLine, s.appearColor }, a => Assert.All(a, Assert.True));
        Assert.All(new[] { s.MysterySpawnLine, s.ChameleonSpawnLine, s.KeySpawnLine }, a => Assert.All(a, Assert.False));
        Assert.Empty(s.missionInfo);
        // After NewStage the cell still shows the painted Jam's component. It is gone only once
        // LoadStage reloads the cells.
        Assert.NotNull(Cell(0).m_MPanelComp);
        Editor.LoadStage();
        Assert.Null(Cell(0).m_MPanelComp);
        NoExceptions();
    }

    [Fact]
    public void PlayGameSavesHandsTheStageOverAndLoadsThreematch()
    {
        Load("Editor");
        Editor.m_Stage = 3;
        Select("Items/Key_Rnd");
        Drag(false, 7);
        string built = null;
        int editorExceptions = -1;
        // The scene builder is replaced to record which scene is built and how many exceptions
        // were logged at that moment, and it then builds the scene as usual.
        EngineLoop.SceneBuilder = name => { built = name; editorExceptions = Debug.LoggedExceptions.Count; Scenes.Build(name); };
        Editor.PlayGame();
        // The frame lets the scene switch run.
        EngineLoop.Step();

        Assert.Equal("Threematch", built);
        Assert.Equal(0, editorExceptions);
        Assert.Equal(ItemType.Key, DataManager.LoadStage(3, 0).items[7]);
        // The play hand-over writes the stage number, data set 0, and an editor-to-play flag of 1
        // into PlayerPrefs.
        Assert.Equal(3, PlayerPrefs.GetInt(EditorManager.SaveStageKey, -1));
        Assert.Equal(0, PlayerPrefs.GetInt(EditorManager.DataSetKey, -1));
        Assert.Equal(1, PlayerPrefs.GetInt(EditorManager.EditorToPlayKey));
        Assert.Null(UnityEngine.Object.FindObjectOfType<EditorManager>());
        Assert.True(UnityEngine.Object.FindObjectOfType<GameManager>().isPlayFromEditor);
    }

    // Each row paints Jam, then the panel, then a Bomb, then Jam again onto one cell; Jam on an empty cell lays a full floor first.
    [Theory]
    [InlineData(PanelType.Ice_Cage, true, true, true)]
    [InlineData(PanelType.Warp_In, true, true, true)]
    [InlineData(PanelType.ConveyerBelt, true, false, false)]
    [InlineData(PanelType.Bread_Block, false, false, false)]
    [InlineData(PanelType.Default_Empty, false, false, true)]
    public void CheckPossbleItemAndCheckBoardMissionFollowThePanelsOnTheCell(PanelType panel, bool item, bool mission, bool jamAgain)
    {
        Load("Editor");
        Select("Panels/Jam");
        Drag(false, 40);
        Select("Panels/" + panel);
        Drag(false, 40);
        // item tells whether the cell still accepts an item on top of the panel. mission tells
        // whether it takes a board mission, which must match whether a mission component exists.
        Assert.Equal(item, Cell(40).CheckPossbleItem());
        Assert.Equal(mission, Cell(40).CheckBoardMission());
        Assert.Equal(mission, Cell(40).m_MPanelComp != null);
        Select("Items/Bomb_RED");
        Drag(false, 40);
        // The Bomb lands only where the panel allows an item.
        Assert.Equal(item, Editor.CSD.items[40] == ItemType.Bomb);
        Select("Panels/Jam");
        Drag(false, 40);
        Assert.Equal(jamAgain, Editor.CSD.panels[40].listinfo.Any(p => p.paneltype == PanelType.Jam));

        // After Reset the cell accepts neither an item nor a board mission.
        Cell(40).Reset();
        Assert.False(Cell(40).CheckPossbleItem());
        Assert.False(Cell(40).CheckBoardMission());
        NoExceptions();
    }

    [Fact]
    public void SetTextInfoCountsKindsInUseAndSkipsTheDefaults()
    {
        Load("Editor");
        Editor.TextInfoInit();
        // Both default kinds are skipped, even with a positive count.
        Editor.SetTextInfo(ItemType.Default, 2);
        Editor.SetTextInfo(PanelType.Default_Full, 2);
        Editor.SetTextInfo(ItemType.Bomb, -1);
        Editor.SetTextInfo(PanelType.Jam, 1);
        Editor.SetTextInfo(ItemType.Spiral, 2);
        Editor.SetTextInfo(ItemType.Donut, 1);
        Editor.SetTextInfo(PanelType.Jam, 2);
        Editor.SetTextInfo(ItemType.Spiral, -1);
        Editor.SetTextInfo(ItemType.Donut, -1);
        Editor.DrawTextInfo();
        // Net counts are Jam 1 + 2 = 3, Spiral 2 - 1 = 1, Donut 1 - 1 = 0 and Bomb -1. Only the
        // kinds above zero appear, with Spiral listed before Jam.
        Assert.Equal(Count("Spiral", 1) + Count("Jam", 3), Editor.TextInfo.text);
        NoExceptions();
    }
}
