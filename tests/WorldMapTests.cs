/*
 * Drives the real Main scene through the world map the way a player would. Each test loads the
 * scene, runs the engine loop for set amounts of time, then checks the stage buttons, the truck,
 * the popups and the saved preferences. Enter and PlayAndClear are the shared setup: they reach
 * the map, optionally at a set part and stage, and finish a match at once. Time matters
 * throughout, because star animations, gold boxes and the truck's drive all play out over seconds
 * of engine time. A few tests build a MotionPath or a StageItemManager on an inactive object, so
 * their fields are set before the component starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The world map: stages along the paths, choosing a stage, stars, gold boxes, the truck's drive and saved progress.
public class WorldMapTests : SceneTest
{
    /// <summary>
    /// These are short names for the singletons the scene creates. They are only valid after
    /// Load("Main").
    /// </summary>
    static GameManager Game => GameManager.Instance;
    static StageItemManager Map => StageItemManager.Instance;
    static WorldMapUI MapUI => WorldMapUI.instance;

    // the stage items, in stage order
    static StageItem[] Items => Map.part.SelectMany(p => p.GetComponentsInChildren<StageItem>(true)).ToArray();

    /// <summary>
    /// This checks activeSelf, the object's own flag, so a sprite under a hidden parent still
    /// counts as active.
    /// </summary>
    static bool Active(UISprite s) => s.gameObject.activeSelf;

    /// <summary>
    /// The one-second run lets the scene finish starting up. Only a nonzero part or stage overrides
    /// the saved position, and Map.Init then rebuilds the map from it.
    /// </summary>
    void Enter(int part = 0, int stage = 0)
    {
        Load("Main");
        EngineLoop.Run(1f);
        if (part + stage > 0)
        {
            Game.m_GameData.CurrentPart = part;
            Game.m_GameData.CurrentStage = stage;
            Map.Init();
        }
        // Start moves to the world map. One extra step lets that change take effect.
        UI_Main.Instance.OnClickStart();
        EngineLoop.Step();
    }

    // what the match's result does when its goals are done
    static void PlayAndClear(StageItem item)
    {
        // One frame after selecting the stage, its match is running. GameClear then ends it as a
        // win without playing any moves.
        item.StageSelect();
        EngineLoop.Step();
        MatchManager.Instance.GameClear();
    }

    [Fact]
    public void EnteringTheMapShowsTheStagesAndTheTruck()
    {
        Enter();
        Assert.Equal(GAMESTATE.WorldMap, Game.GetGameState());
        StageItem[] items = Items;
        // The map lists nine stages, labelled 1 to 9 in stage order.
        Assert.Equal(Enumerable.Range(1, 9).Select(n => n.ToString()), items.Select(i => i.stageNumberLabel.text));
        Assert.Equal("button0", items[0].BG.spriteName);
        // The reached first stage shows its empty star backgrounds but no stars.
        Assert.True(items[0].starbg.All(Active));
        Assert.DoesNotContain(items[0].star, Active);
        Assert.Equal(new[] { "g1", "g2", "g3", "g4" }, items.Skip(1).Take(4).Select(i => i.BG.spriteName));
        Assert.False(Active(items[1].starbg[0]));
        // The second stage carries 10 gold and a closed box. The first stage has no box at all.
        Assert.Equal(10, items[1].gold);
        Assert.True(items[1].cgoldbox.gameObject.activeSelf);
        Assert.Null(items[0].cgoldbox);
        Assert.Equal(items[0].transform.position, Map.Character.transform.position);
        Assert.Equal("truck0", Map.Character.GetComponent<CarPortTruck>().m_sprIcon.spriteName);
        Assert.Equal("0", MapUI.MyGold.text);
        Assert.Equal("intro_bgm", Singleton<SoundManager>.Instance.m_BGM);
        // At first only the first two parts are shown.
        Assert.Equal(new[] { true, true, false }, Map.part.Select(p => p.activeSelf));

        EngineLoop.Run(0.3f);
        Assert.False(MapUI.mytruckpostion.gameObject.activeSelf);
        // Lifting the camera to y 1500 shows the truck marker and brings the third part into view.
        Game.WorldCamera.transform.localPosition = new Vector3(0f, 1500f, 0f);
        EngineLoop.Run(0.3f);
        Assert.True(MapUI.mytruckpostion.gameObject.activeSelf);
        Assert.Equal(new[] { true, true, true }, Map.part.Select(p => p.activeSelf));
        NoExceptions();
    }

    [Theory]
    [InlineData("daily", 0)]
    [InlineData("adfree", 31)]
    [InlineData("rate", 32)]
    public void EnteringTheMapPushesTheDuePopup(string due, int popup)
    {
        Load("Main");
        EngineLoop.Run(1f);
        // Each row makes exactly one popup due. Place (1,1) is set only for the rating row.
        Game.dailyrewardchk = due == "daily";
        Game.m_addfreedisplaychk = due == "adfree";
        Game.m_GameData.CurrentPart = due == "rate" ? 1 : 0;
        Game.m_GameData.CurrentStage = due == "rate" ? 1 : 0;
        Map.Init();
        UI_Main.Instance.OnClickStart();
        // Exactly one of the 34 popups is open, and it is the one expected for that row.
        Assert.Equal(new[] { popup }, Enumerable.Range(0, 34).Where(i => Popup_Manager.INSTANCE.popup_list[i].activeSelf));
        Assert.Equal(due == "rate", Game.m_ratepopchk);
        // The ad-free flag is false afterwards in every row.
        Assert.False(Game.m_addfreedisplaychk);
        NoExceptions();
    }

    [Fact]
    public void AwakeCountsTheStagePointsOfEachPath()
    {
        GameObject go = new GameObject("Map");
        // The object starts inactive, so the paths and parts are assigned before the manager
        // starts. Activating it then counts the stages.
        go.SetActive(false);
        var paths = new[] { new Vector3[] { new(0, 0, 0), new(0, 50, 1), new(0, 100, 0), new(0, 200, 0) }, new Vector3[] { new(0, 0, 0), new(0, 50, 2), new(0, 100, 0) } }
            .Select(points => { MotionPath p = go.AddComponent<MotionPath>(); p.controlPoints = points; return p; }).ToArray();
        StageItemManager map = go.AddComponent<StageItemManager>();
        map.motionPath = paths;
        map.part = new GameObject[0];
        go.SetActive(true);
        // In this data each path counts one stage fewer than its control points (4→3 and 3→2).
        // MaxStage is the larger count, 3.
        Assert.Equal(new[] { 3, 2 }, map.StageCount);
        Assert.Equal(3, map.MaxStage);
        Assert.Equal(new[] { 0, 2, 3, 0 }, paths[0].stageindex);
        Assert.Equal(new[] { 0, 2, 0 }, paths[1].stageindex);
    }

    [Fact]
    public void ALockedStageIgnoresTheClickAndTheReachedOneStartsItsMatch()
    {
        Enter();
        // The second stage is not reached yet, so selecting it leaves the game on the map.
        Items[1].StageSelect();
        EngineLoop.Step();
        Assert.Equal(GAMESTATE.WorldMap, Game.GetGameState());

        Items[0].StageSelect();
        EngineLoop.Step();
        Assert.Equal(GAMESTATE.ThreeMatch, Game.GetGameState());
        // Match stage numbers start at 1, so the first item plays stage 1. While the match runs,
        // every part is hidden.
        Assert.Equal(1, MatchManager.Instance.m_StageNumber);
        Assert.True(Map.nextplaychk);
        Assert.DoesNotContain(Map.part, p => p.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void AClearAnimatesTheNewStarsAndTheTruckDrivesToTheNextStageAndStartsIt()
    {
        Enter();
        StageItem first = Items[0], second = Items[1];
        PlayAndClear(first);
        Assert.Equal(GAMESTATE.WorldMap, Game.GetGameState());
        // Right after the clear only the first star is lit. The other two appear during the next
        // 0.7 seconds.
        Assert.Equal(new[] { true, false, false }, first.star.Select(Active));
        EngineLoop.Run(0.7f);
        Assert.True(first.star.All(Active));
        Assert.Equal(3, first.acquiredStar);

        EngineLoop.Run(0.5f);
        Vector3 pos = Map.Character.transform.position;
        // Halfway through the drive the truck is between the two stages in height.
        Assert.True(pos.y > first.transform.position.y && pos.y < second.transform.position.y);
        EngineLoop.Run(2f);
        Assert.Equal(1, Map.TotalnowStage);
        Assert.Equal("button1", second.BG.spriteName);
        // When the truck arrives, the second stage becomes reached and is saved as CurrentStage 1.
        // Its match, stage 2, then starts on its own.
        Assert.True(Vector3.Distance(second.transform.position, Map.Character.transform.position) < 20f);
        Assert.Equal(1, SecurityPlayerPrefs.GetInt("CurrentStage", 0));
        Assert.Equal(GAMESTATE.ThreeMatch, Game.GetGameState());
        Assert.Equal(2, MatchManager.Instance.m_StageNumber);
        Assert.False(Game.newstageclear);
        // the next clear saves the player's data: the reached stage stays saved while the map plays its part
        MatchManager.Instance.GameClear();
        Assert.Equal(1, SecurityPlayerPrefs.GetInt("CurrentStage", 0));
        NoExceptions();
    }

    [Fact]
    public void ClearingAGoldBoxStageOpensTheBoxPaysItsGoldThenDrivesOn()
    {
        // The map starts at part 0, stage 1, which is the second item, the one with the gold box.
        Enter(0, 1);
        StageItem item = Items[1];
        GoldBox box = item.cgoldbox;
        PlayAndClear(item);
        EngineLoop.Run(1f);
        // After one second the box is open and moved under a UI root, but no gold has been paid
        // yet.
        Assert.True(box.GetComponent<Animator>().GetBool("BOX_OPEN"));
        Assert.Same(Game.m_UIRootInfo[1].transform, box.transform.parent);
        Assert.Equal(0, Game.m_GameData.MyGold);

        EngineLoop.Run(1f);
        // The comparison uses Unity's overloaded ==, so a destroyed box compares equal to null.
        Assert.True(box == null);
        Assert.True(item.ogoldbox.gameObject.activeSelf);
        // Once the box is gone, its 10 gold shows up in the game data, the label and the saved
        // preferences.
        Assert.Equal(10, Game.m_GameData.MyGold);
        Assert.Equal("10", MapUI.MyGold.text);
        Assert.Equal(10, SecurityPlayerPrefs.GetInt("MyGold", 0));
        EngineLoop.Run(2.5f);
        // The drive then goes on and stage 3 starts.
        Assert.Equal(3, MatchManager.Instance.m_StageNumber);
        NoExceptions();
    }

    // Stage 5's first clear opens the rating popup; the truck waits until the popup is closed.
    [Fact]
    public void ClosingTheRatingPopupLetsTheTruckDriveOnToTheNextStage()
    {
        // Part 1, stage 1 is the fifth item, stage 5.
        Enter(1, 1);
        PlayAndClear(Items[4]);
        EngineLoop.Run(4f);
        GameObject pop = Popup_Manager.INSTANCE.popup_list[(int)Popup_Manager.Popup_Index.RATECHACHA];
        Assert.True(pop.activeSelf && Game.m_ratepopchk);
        // While the popup is open the truck has not moved on, so the stage number is still the
        // cleared 5.
        Assert.Equal(5, MatchManager.Instance.m_StageNumber);
        // MoveToBottom closes the popup. Both it and the rating flag must be cleared before stage
        // 6 starts.
        pop.GetComponent<Parent_Pop>().MoveToBottom();
        EngineLoop.Run(4f);
        Assert.False(pop.activeSelf || Game.m_ratepopchk);
        Assert.Equal(6, MatchManager.Instance.m_StageNumber);
        NoExceptions();
    }

    [Fact]
    public void ANewRunStartsAtTheReachedStage()
    {
        Enter();
        PlayAndClear(Items[0]);
        // The 3.5 seconds let the truck finish its drive, so the reached stage is saved before
        // Reset.
        EngineLoop.Run(3.5f);
        EngineLoop.Reset();

        Enter();
        // After Reset, Enter rebuilds the map from saved data alone. It shows the reached stage,
        // the truck standing on it and the first stage's stars.
        Assert.Equal(1, Map.TotalnowStage);
        Assert.Equal(Items[1].transform.position, Map.Character.transform.position);
        Assert.True(Items[0].star.All(Active));
        Assert.Equal("button1", Items[1].BG.spriteName);
        Items[1].StageSelect();
        EngineLoop.Step();
        Assert.Equal(2, MatchManager.Instance.m_StageNumber);
        NoExceptions();
    }

    // A cleared last stage of a part opens the next part's first stage with its own icon; not inside a part nor in the
    // last part.
    [Theory]
    [InlineData(0, 2, 1, 0, 3)]
    [InlineData(0, 1, 0, 1, 1)]
    [InlineData(2, 2, 2, 2, 8)]
    public void StageSettingUnlocksTheNextPartAfterItsLastStage(int part, int stage, int newPart, int newStage, int total)
    {
        Load("Main");
        EngineLoop.Run(1f);
        Game.m_GameData.CurrentPart = part;
        Game.m_GameData.CurrentStage = stage;
        // part*3+stage+1 is the stage number, 1-based, three stages per part. For (0,2) that is
        // stage 3.
        Game.m_GameData.SSD_GetData(part * 3 + stage + 1).BestStartCnt = 2;
        Map.Init();
        EngineLoop.Step();
        // (0,2) moves on to part 1, stage 0, total 3. (0,1) stays where it is, with total 1. (2,2)
        // is in the last part, so it stays at total 8.
        Assert.Equal(new[] { newPart, newStage, total }, new[] { Map.CurrentPart, Map.CurrentStage, Map.TotalnowStage });
        // The reached item's sprite comes from the mission type of the next stage, whose key is
        // the 1-based stage number as text.
        Assert.Equal("button" + (int)Game.m_WorldData.m_DicMissionType[(total + 1).ToString()], Items[total].BG.spriteName);
        // The part is saved as 1 only in the row where the part changed.
        Assert.Equal(part != newPart ? 1 : 0, SecurityPlayerPrefs.GetInt("CurrenPart", 0));
        NoExceptions();
    }

    // Parts 1200 apart: the one the camera is in, the next within 1000 above, the one below within 1000 of its top.
    [Theory]
    [InlineData(0, 100f, "TFF")]
    [InlineData(0, 500f, "TTF")]
    [InlineData(0, 2000f, "TTT")]
    [InlineData(0, 2300f, "FTT")]
    [InlineData(0, -50f, "TFF")]
    [InlineData(2, 100f, "FFT")]
    public void PartDisplayShowsThePartsAroundTheCamera(int currentPart, float pos, string shown)
    {
        Load("Main");
        EngineLoop.Run(1f);
        // Every part is hidden first, so only what partdisplay turns on is seen.
        foreach (GameObject p in Map.part) p.SetActive(false);
        Map.CurrentPart = currentPart;
        // At 2000, part 2 (from 2400) is within 1000 above and part 0's top (1200) is 800 below,
        // so all three parts show. At 2300 part 0 is 1100 below and is hidden. With current part 2
        // at 100, only part 2 shows.
        Map.partdisplay(pos);
        Assert.Equal(shown, string.Concat(Map.part.Select(p => p.activeSelf ? "T" : "F")));
    }

    [Fact]
    public void MotionPathIsWalkedByDistance()
    {
        GameObject go = new GameObject("Path");
        go.SetActive(false);
        // The object's position (10,20) is added to every point on the path.
        go.transform.position = new Vector3(10f, 20f, 0f);
        MotionPath path = go.AddComponent<MotionPath>();
        path.controlPoints = new Vector3[] { new(0, 0, 0), new(0, 100, 1), new(0, 400, 0) };
        go.SetActive(true);
        // With points at heights 0, 100 and 400, the half-way point is 200 up, at (10,220). The
        // point at 100 sits at a quarter of the way, UV 0.25, which shows the path is walked by
        // distance and not by point index.
        Assert.Equal(400f, path.length, 2);
        Assert.Equal(new Vector3(10f, 20f, 0f), path.PointOnNormalizedPath(0f));
        Assert.Equal(new Vector3(10f, 220f, 0f), path.PointOnNormalizedPath(0.5f));
        Assert.Equal(new Vector3(10f, 420f, 0f), path.PointOnNormalizedPath(1f));
        Assert.Equal(0.25f, path.GetNormalizedUV(1), 3);
        Assert.Equal(new Vector3(0f, 1f, 0f), path.NormalOnNormalizedPath(0.5f));

        Load("Main");
        MotionPath curve = StageItemManager.Instance.motionPath[1];
        Vector3 stage = curve.controlPoints[2];
        // On the real map, converting a stage's point to its UV and back lands within 0.01 of that
        // point.
        Assert.True(Vector3.Distance(curve.transform.position + stage, curve.PointOnNormalizedPath(curve.GetNormalizedUV(2))) < 0.01f);
    }
}
