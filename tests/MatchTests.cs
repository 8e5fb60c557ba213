/*
 * Plays stages on the match screen and checks swaps, line bursts, the special items a line leaves,
 * falls and refills, shuffling, hints, focus marks, the outcome of a move, the editor hand-off and
 * random colour seeding. Stages come from their saved files (1 and 2) or from Make, built on
 * PatternStage and saved by Play as stage 9 of set 0. Each swap is a finger drag through Swap
 * followed by a run of the engine long enough for bursts, falls and refills to settle. Goal reads
 * the first goal's remaining count from its label, so most checks are counts traced from the
 * number of reds burst.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : MatchTest
{
    /// <summary>
    /// Path prefix of the match screen's labels under the UI root.
    /// </summary>
    const string UI = "UIRoot/UICamera/ThreeMatch/";

    // Four colours in a pattern with no line and no swap making one; the listed cells are RED instead.
    // Refills never bring RED, so only the listed cells count for a Red goal.
    static Stage Make(string reds, int move = 20, int goal = 30)
    {
        Stage s = PatternStage();
        s.move = move;
        // Empty entries are skipped, so an empty string leaves the pattern without reds and
        // without any possible swap.
        foreach (string r in reds.Split(',').Where(r => r != ""))
            s.colors[int.Parse(r)] = ColorType.RED;
        for (int i = 0; i < 9; i++)
            s.defaultSpawnLine[i] = true;
        for (int i = 1; i < 5; i++)
            s.appearColor[i] = true;
        // One Red goal, 30 by default, which Goal reports as the first label.
        s.missionInfo.Add(new MissionInfo { kind = MissionKind.Red, count = goal });
        return s;
    }

    /// <summary>
    /// Made stages are saved as number 9, the stage whose save data the outcome test reads; the two
    /// steps let the board be built before a test looks at it.
    /// </summary>
    void Play(Stage stage, int number = 9)
    {
        StartStage(number, stage);
        EngineLoop.Step();
        EngineLoop.Step();
    }

    static string Goal { get { return Find(UI + "Goal0/Count").GetComponent<UILabel>().text; } }

    [Fact]
    public void StartGameBuildsStageOneFromItsFile()
    {
        Play(null, 1);
        Stage file = DataManager.LoadStage(1, 0);
        // Cells are indexed X + 9Y on a 9x9 field, so cell 10 is X 1, Y 1, placed at (-2.16,
        // -0.72).
        Assert.Equal(81, Find("GameField").transform.childCount);
        Assert.True(Vector3.Distance(new Vector3(-2.16f, -0.72f, 0f), Find("GameField/10").transform.localPosition) < 0.001f);
        for (int i = 0; i < 81; i++)
        {
            Assert.Equal(file.colors[i], B(i).m_Item.m_Color);
            Assert.IsType<NormalItem>(B(i).m_Item);
            Assert.IsType<DefaultPanel>(B(i).m_ListPanel.Single());
        }
        // Stage 1 asks for 7 of item_01 in 20 moves, with no second goal.
        Assert.Equal("7", Goal);
        Assert.Equal("item_01", Find(UI + "Goal0/Icon").GetComponent<UISprite>().spriteName);
        Assert.False(Find(UI + "Goal1").activeSelf);
        Assert.Equal("20", Find(UI + "Moves").GetComponent<UILabel>().text);
        Assert.Equal(MatchState.Playing, Match.m_MatchState);
        Assert.Equal(StepType.Wait, Match.m_StepType);
        NoExceptions();
    }

    // Stage 2 asks for its nine reds, which no refill brings: a swap down each step of their staircase, its three moves.
    [Fact]
    public void StageTwoIsClearedByItsThreeMoves()
    {
        Play(null, 2);
        // Each swap moves a red one row down: 65 to 74, 50 to 59, 35 to 44.
        foreach (int red in new[] { 65, 50, 35 })
            Swap(red, red + 9, 3f);
        Assert.Equal(MatchState.GameClear, Match.m_MatchState);
        NoExceptions();
    }

    [Fact]
    public void SwapMakingALineBurstsItAndTheColumnsFallAndRefill()
    {
        Play(null, 1);
        // Swapping 65 and 74 makes a line in the bottom row over columns 0 to 2, which then fall
        // one row: the item at 63 (column 0) lands on 72 and the one at 2 (top of column 2) on 11,
        // the goal drops from 7 to 4, one move is spent and the score reads 30.
        Item above = B(63).m_Item, top = B(2).m_Item;
        Swap(65, 74, 2f);
        Assert.Equal(19, Match.m_MoveCount);
        Assert.Equal("4", Goal);
        Assert.Same(above, B(72).m_Item);
        Assert.Same(top, B(11).m_Item);
        Assert.True(Match.m_ListBoard.All(b => b.m_Item != null));
        Assert.Equal(StepType.Wait, Match.m_StepType);
        Assert.Equal(30, Match.m_Score);
        NoExceptions();
    }

    [Fact]
    public void SwapMakingNoLineSwapsBackAndCostsNoMove()
    {
        Play(null, 1);
        // 60 and 61 make no line, so both items return to their own boards and parents, and
        // neither the move count nor the goal changes.
        Item a = B(60).m_Item, b = B(61).m_Item;
        Swap(60, 61, 2f);
        Assert.Same(a, B(60).m_Item);
        Assert.Same(b, B(61).m_Item);
        Assert.Same(B(60).transform, a.transform.parent);
        Assert.Equal(20, Match.m_MoveCount);
        Assert.Equal("7", Goal);
        NoExceptions();
    }

    /// <summary>
    /// burst is the number of reds taken from the goal of 30, and at is the cell where the special
    /// ends after any fall.
    /// </summary>
    [Theory]
    [InlineData("72,73,65", 65, 74, ItemType.None, 0, 3)]                 // a row of three
    [InlineData("49,58,66", 66, 67, ItemType.None, 0, 3)]                 // a column of three
    [InlineData("77,78,80,70", 70, 79, ItemType.Line_X, 79, 4)]          // four in a row
    [InlineData("44,53,71,61", 61, 62, ItemType.Line_Y, 71, 4)]          // four in a column (the Line_Y falls)
    [InlineData("72,73,65,56,75", 75, 74, ItemType.Bomb, 74, 5)]          // an L
    [InlineData("57,59,67,76,49", 49, 58, ItemType.Bomb, 76, 5)]          // a T (the Bomb falls)
    [InlineData("72,73,75,76,65", 65, 74, ItemType.Rainbow, 74, 5)]       // five in a row
    public void LinesBurstAndLeaveTheirSpecialItem(string reds, int a, int b, ItemType special, int at, int burst)
    {
        Play(Make(reds));
        Swap(a, b, 2f);
        Assert.Equal((30 - burst).ToString(), Goal);
        if (special != ItemType.None)
        {
            Assert.Equal(special, B(at).m_Item.m_ItemType);
            // A Rainbow carries no colour; every other special keeps the RED of its line.
            Assert.Equal(special == ItemType.Rainbow ? ColorType.None : ColorType.RED, B(at).m_Item.m_Color);
        }
        // Apart from the expected special, only normal items are left on the board.
        Assert.DoesNotContain(Match.m_ListBoard, x => x.m_Item.m_ItemType != ItemType.Normal && x.m_Item.m_ItemType != special);
        NoExceptions();
    }

    [Fact]
    public void ItemsFallPastTheEmptyRowsAndRefillBelowThem()
    {
        // The top and bottom rows become empty floors with no items, leaving rows 1 to 7 in play,
        // one empty row above and one below.
        Stage s = Make("54,55,47");
        for (int i = 0; i < 9; i++)
            foreach (int cell in new[] { i, 72 + i })
            {
                s.panels[cell].listinfo[0].paneltype = PanelType.Default_Empty;
                s.items[cell] = ItemType.None;
            }
        Play(s);
        Assert.Equal(1, Match.TopEmptyCnt);
        Assert.Equal(1, Match.BottomEmptyCnt);
        Item fell = B(45).m_Item;
        // Swapping 47 and 56 makes the row 54, 55, 56, so the item at 45 falls one row to 54 and
        // the goal drops from 30 to 27; refills stop above the empty bottom row.
        Swap(47, 56, 2f);
        Assert.Same(fell, B(54).m_Item);
        Assert.True(Match.m_ListBoard.All(b => (b.m_Item != null) == (b.Y > 0 && b.Y < 8)));
        Assert.Equal("27", Goal);
        NoExceptions();
    }

    [Fact]
    public void BoardWithNoSwapIsShuffledKeepingItsItems()
    {
        // With no reds there is no possible swap, so within 0.1 s the board is shuffling and after
        // another second it plays again, holding the same set of items, each reparented to its own
        // board, with no score gained.
        Play(Make(""));
        HashSet<Item> before = new HashSet<Item>(Match.m_ListBoard.Select(b => b.m_Item));
        EngineLoop.Run(0.1f);
        Assert.Equal(MatchState.Shuffling, Match.m_MatchState);
        EngineLoop.Run(1f);
        Assert.Equal(MatchState.Playing, Match.m_MatchState);
        Assert.True(before.SetEquals(Match.m_ListBoard.Select(b => b.m_Item)));
        Assert.True(Match.m_ListBoard.All(b => b.m_Item.m_Board == b && b.m_Item.transform.parent == b.transform));
        Assert.False(Match.ShufflingCheck());
        Assert.Equal(0, Match.m_Score);
        NoExceptions();
    }

    [Fact]
    public void HintShowsAPossibleSwapAfterFiveSeconds()
    {
        // No hint at 4.5 s; at 5.5 s the pair 65 and 74, and following it spends one move.
        Play(null, 1);
        EngineLoop.Run(4.5f);
        Assert.Empty(Match.m_ListHint);
        EngineLoop.Run(1f);
        Assert.Equal(new[] { "65", "74" }, Match.m_ListHint.Select(b => b.name));
        Swap(65, 74, 2f);
        Assert.Equal(19, Match.m_MoveCount);
        NoExceptions();
    }

    [Fact]
    public void FocusCellsAreMarkedInsteadOfAHintUntilTheFirstMove()
    {
        // With focus cells set, after 6 s the board shows a Focus child under 74 and no hint; the
        // first swap clears both the flag and the mark.
        Stage s = Make("72,73,65");
        s.focus.AddRange(new[] { 65, 74 });
        Play(s);
        EngineLoop.Run(6f);
        Assert.True(Match.m_IsFocus);
        Assert.NotNull(B(74).transform.Find("Focus"));
        Assert.Empty(Match.m_ListHint);
        Swap(65, 74, 2f);
        Assert.False(Match.m_IsFocus);
        Assert.Null(B(74).transform.Find("Focus"));
        Assert.Equal("27", Goal);
        NoExceptions();
    }

    /// <summary>
    /// With the swap of 65 and 74 bursting three reds: goal 3 clears; one move with goal 30 fails
    /// on moves; a TimeBomb at 1 reaches 0 and fails; otherwise play goes on with the bomb at 1.
    /// </summary>
    [Theory]
    [InlineData(3, 20, false, MatchState.GameClear, FailType.None)]
    [InlineData(30, 1, false, MatchState.GameFail, FailType.Limit_Move)]
    [InlineData(30, 20, true, MatchState.GameFail, FailType.TimeBombOver)]
    [InlineData(30, 20, false, MatchState.Playing, FailType.None)]
    public void AfterAMoveTheGoalsMovesAndTimeBombsDecide(int goal, int moves, bool bomb, MatchState state, FailType fail)
    {
        Stage s = Make("72,73,65", moves, goal);
        s.items[8] = ItemType.TimeBomb;
        Play(s);
        TimeBombItem timeBomb = (TimeBombItem)B(8).m_Item;
        timeBomb.m_TimeBombCnt = bomb ? 1 : 2;
        Swap(65, 74, 2f);
        Assert.Equal(state, Match.m_MatchState);
        Assert.Equal(fail, Match.m_FailType);
        Assert.Equal(bomb ? 0 : 1, timeBomb.m_TimeBombCnt);
        // The goal count is hidden only when the goal of 3 is met.
        Assert.Equal(goal > 3, Find(UI + "Goal0/Count").activeSelf);
        GameData data = GameManager.Instance.m_GameData;
        // A clear records 3 stars for stage 9, marks newstageclear and adds 3 to MyStar; any other
        // outcome records none.
        Assert.Equal(state == MatchState.GameClear ? 3 : 0, data.SSD_GetData(9).BestStartCnt);
        Assert.Equal(state == MatchState.GameClear, GameManager.Instance.newstageclear);
        Assert.Equal(state == MatchState.GameClear ? 3 : 0, data.MyStar);
        NoExceptions();
    }

    [Fact]
    public void ThreematchScenePlaysTheStageTheEditorHandedOver()
    {
        // Stage 4 of set 2 is saved with 5 moves; the three keys tell the Threematch scene which
        // stage and set to open on load.
        DataManager.SaveStage(4, Make("72,73,65", 5), 2);
        PlayerPrefs.SetInt(EditorManager.SaveStageKey, 4);
        PlayerPrefs.SetInt(EditorManager.DataSetKey, 2);
        PlayerPrefs.SetInt(EditorManager.EditorToPlayKey, 1);
        Load("Threematch");
        Assert.Equal(MatchState.Playing, Match.m_MatchState);
        Assert.Equal(5, Match.m_MoveCount);
        Assert.Equal(ColorType.RED, B(65).m_Item.m_Color);
        NoExceptions();
    }

    [Fact]
    public void RandomColoursTakeTheTutorialSeedsFirstAndTheStartMakesNoLine()
    {
        Stage s = Make("");
        for (int i = 0; i < 81; i++)
            s.colors[i] = ColorType.Rnd;
        Play(s);
        // Random colours give no RED, as Make allows only colours 1 to 4, and no three of a colour
        // in a row or column at the start.
        Assert.DoesNotContain(Match.m_ListBoard, b => b.m_Item.m_Color == ColorType.RED
            || b.X < 7 && B(b.X + 1 + b.Y * 9).m_Item.m_Color == b.m_Item.m_Color && B(b.X + 2 + b.Y * 9).m_Item.m_Color == b.m_Item.m_Color
            || b.Y < 7 && B(b.X + b.Y * 9 + 9).m_Item.m_Color == b.m_Item.m_Color && B(b.X + b.Y * 9 + 18).m_Item.m_Color == b.m_Item.m_Color);
        // With isTutorialSeed on, each Rnd item takes the next seed in order and removes it, even
        // RED, which random colours never give.
        Board.isTutorialSeed = true;
        Board.List_Seed.AddRange(new[] { ColorType.ORANGE, ColorType.RED });
        B(0).GenItem(ItemType.Normal, ColorType.Rnd);
        B(1).GenItem(ItemType.Normal, ColorType.Rnd);
        Assert.Equal(ColorType.ORANGE, B(0).m_Item.m_Color);
        Assert.Equal(ColorType.RED, B(1).m_Item.m_Color);
        Assert.Empty(Board.List_Seed);
        NoExceptions();
    }
}
