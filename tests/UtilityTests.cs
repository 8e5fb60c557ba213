/*
 * Checks shared helpers, one behaviour per test. The deep copier is checked on a game stage and on
 * a class with base-class private state and arrays of several shapes. Further tests cover the CSV
 * line splitter, the rule that turns a response status into success, the test script's counters
 * and log, and the constructor of the live-ops popup plugin. The plugin test uses reflection on a
 * private field.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using IgaworksUnityAOS;
using UnityEngine;
using Xunit;

public class UtilityTests : SceneTest
{
    [Fact]
    public void DeepCopiedStageChangesWithoutTouchingTheOriginal()
    {
        // The stage is filled at several depths: a panel list entry, a mission entry, a focus list
        // and an item slot. An item shared between the copy and the original would show up in the
        // later asserts.
        Stage stage = new Stage();
        stage.panels[4].listinfo.Add(new PanelData { paneltype = (PanelType)1, defence = 2, addData = "a" });
        stage.missionInfo.Add(new MissionInfo { kind = (MissionKind)1, count = 30 });
        stage.focus.Add(7);
        stage.items[3] = (ItemType)1;

        // Each value is first read back from the copy, so a copy that simply came back empty
        // cannot pass the later checks.
        Stage copy = Cloner.DeepCopy(stage);
        Assert.Equal(2, copy.panels[4].listinfo[0].defence);
        Assert.Equal(30, copy.missionInfo[0].count);
        Assert.Equal(new[] { 7 }, copy.focus);
        Assert.Equal((ItemType)1, copy.items[3]);

        copy.panels[4].listinfo[0].defence = 5;
        // An entry is added to a list the original left empty. Afterwards the original must still
        // be empty, which shows the two stages hold separate lists.
        copy.panels[0].listinfo.Add(new PanelData());
        copy.missionInfo[0].count = 1;
        copy.focus.Add(8);
        copy.items[3] = (ItemType)2;
        // The colour flags are an array rather than a list, so this checks that arrays are
        // duplicated too.
        copy.appearColor[0] = true;

        Assert.Equal(2, stage.panels[4].listinfo[0].defence);
        Assert.Empty(stage.panels[0].listinfo);
        Assert.Equal(30, stage.missionInfo[0].count);
        Assert.Equal(new[] { 7 }, stage.focus);
        Assert.Equal((ItemType)1, stage.items[3]);
        Assert.False(stage.appearColor[0]);
    }

    [Fact]
    public void DeepCopyOfNullThrows()
    {
        // A null source must fail at once with ArgumentNullException instead of returning a null
        // copy.
        Assert.Throws<ArgumentNullException>(() => Cloner.DeepCopy<Stage>(null));
    }

    [Fact]
    public void CsvLineSplitsAtCommasOutsideQuotes()
    {
        // The CsvParser is compared to an array, so it enumerates its fields. Commas inside quotes
        // stay in the field, and a doubled quote inside a quoted field becomes one quote: "say
        // ""hi""" yields say "hi".
        Assert.Equal(new[] { "7", "b,c", "say \"hi\"", "d" }, new CsvParser("7,\"b,c\",\"say \"\"hi\"\"\",d"));
    }

    [Theory]
    [InlineData("\"\",x", new[] { "", "x" })]
    [InlineData("\"\"\"\"", new[] { "\"" })]
    [InlineData("\"a\"\"\",\"\"\"b\"", new[] { "a\"", "\"b" })]
    [InlineData("\",\",,1", new[] { ",", "", "1" })]
    public void CsvQuotedFields(string line, string[] fields)
    {
        Assert.Equal(fields, new CsvParser(line));
    }

    [Theory]
    [InlineData("a,b\nc,d", new[] { "a", "b", "c", "d" })]
    [InlineData("\"x\ny\",z", new[] { "x\ny", "z" })]
    [InlineData("it's,x", new[] { "it's", "x" })]
    public void CsvLineBreaksEndAFieldAndApostrophesAreText(string data, string[] fields)
    {
        Assert.Equal(fields, new CsvParser(data));
    }

    /// <summary>
    /// The field hidden is private to the base class, so a copier that read only the derived type's
    /// own fields would lose it.
    /// </summary>
    class Secret { int hidden; public int Hidden { get { return hidden; } set { hidden = value; } } }
    /// <summary>
    /// These are three array shapes: an array of structs, an array of arrays and a two-dimensional
    /// array.
    /// </summary>
    class Shapes : Secret { public Vector3[] points; public int[][] jagged; public int[,] grid; }

    [Fact]
    public void DeepCopyKeepsBaseClassPrivateFieldsAndArraysOfEveryShape()
    {
        Shapes shapes = new Shapes { Hidden = 7, points = new[] { new Vector3(1, 2, 3) }, jagged = new[] { new[] { 1, 2 }, new[] { 3 } }, grid = new int[,] { { 1, 2, 3 }, { 4, 5, 6 } } };
        Shapes copy = Cloner.DeepCopy(shapes);
        Assert.Equal(7, copy.Hidden);
        // Vector3 arrays compare element by element, so this checks the values, not that the same
        // array is used.
        Assert.Equal(shapes.points, copy.points);
        Assert.Equal(shapes.grid, copy.grid);
        // This reads the last cell of the 2×3 grid to show both dimensions survived the copy.
        Assert.Equal(6, copy.grid[1, 2]);
        // Changing an inner array of the copy must leave the original's inner array as it was, so
        // inner arrays are copied too.
        copy.jagged[0][0] = 9;
        Assert.Equal(new[] { 1, 2 }, shapes.jagged[0]);
        Assert.Equal(new[] { 3 }, copy.jagged[1]);
    }

    [Theory]
    [InlineData(ResponseStatus.Success, true)]
    [InlineData(ResponseStatus.SuccessWithStale, true)]
    [InlineData((ResponseStatus)0, false)]
    [InlineData(ResponseStatus.InternalError, false)]
    public void StatusIsSuccessOnlyWhenPositive(ResponseStatus status, bool success)
    {
        Assert.Equal(success, CommonTypesUtil.StatusIsSuccess(status));
    }

    [Fact]
    public void TestScriptInitClearsCountsThatShowTestLogPrints()
    {
        List<string> lines = new List<string>();
        // The log output is captured in a list, and the old output is put back in the finally
        // block, so a failing assert cannot leave other tests writing into this list.
        Action<string> output = Debug.Output;
        Debug.Output = lines.Add;
        try
        {
            TestScript.LoopCnt = 99;
            TestScript.SetColorCnt = 99;
            // Both counters are set to 99 first, so a zero afterwards shows that Init reset them.
            TestScript.Init();
            Assert.Equal(0, TestScript.SetColorCnt);
            TestScript.LoopCnt = 25000;
            TestScript.ShowTestLog();
        }
        finally { Debug.Output = output; }
        // ShowTestLog writes six lines. The loop count set after Init shows up, and the colour
        // count shows the zero left by Init.
        Assert.Equal(6, lines.Count);
        Assert.Contains("총루프반복횟수 : 25000", lines);
        Assert.Contains("총타입바꾼횟수 : 0", lines);
        // The expected text is built by concatenating 2.5f, so it uses the same float-to-text
        // conversion as any string built from that float.
        Assert.Equal("1회당루프횟수 : " + 2.5f, lines[5]);
        NoExceptions();
    }

    [Fact]
    public void LiveOpsPluginBuildsJavaManagerWithActivityAndListener()
    {
        // The plugin type is found by its full name in the game's assembly. That name is used
        // exactly as it stands.
        Type type = typeof(Stage).Assembly.GetType("IgaworksUnityAOS.IgaworksUnityAOS.IgawLiveOpsPopupEventManager.LiveOpsPopupEventManagerPlugin");
        IgawLiveOpsPopupUnityEventListener listener = new IgawLiveOpsPopupUnityEventListener();
        object plugin = Activator.CreateInstance(type, listener);

        // The Java manager lives in a non-public instance field, so it is read through reflection.
        AndroidJavaObject manager = (AndroidJavaObject)type.GetField("popupEventMgrAndroidObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(plugin);
        Assert.Equal("com.igaworks.unity.plugin.IgawLiveOpsPopupEventManager", manager.ClassName);
        // The manager is built with two arguments: a Java object named currentActivity, and a
        // wrapper that holds the very listener passed to the plugin.
        Assert.Equal("currentActivity", Assert.IsType<AndroidJavaObject>(manager.Args[0]).ClassName);
        Assert.Same(listener, Assert.IsType<AJPLiveOpsPopupUnityEventListener>(manager.Args[1]).Listener);
    }
}
