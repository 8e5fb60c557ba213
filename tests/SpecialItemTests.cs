/*
 * Exercises the match board's special items, their pairwise combinations, the cash items, the
 * jelly monster and the effect pool on a 9 by 9 board whose cells are numbered row by row from 0
 * to 80. Each test builds a stage with Make, starts it with Play, takes a Snapshot of every cell's
 * item, then bursts, swaps, taps or uses a cash item. It compares the cells whose items were
 * destroyed against a Shape centred on the trigger cell. GoneWhenStill stops stepping the engine
 * before anything falls, so matches made by falling items cannot enter the comparison. Most tests
 * then run on to check the mission count, move count or stage state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpecialItemTests : MatchTest
{
    /// <summary>
    /// Path prefix of the three-match UI objects that Find looks up for the cash item covers and
    /// the jelly select panel.
    /// </summary>
    const string UI = "UIRoot/UICamera/ThreeMatch/";

    // Four colours, no line, no swap making one but the rainbow's at 74, no refill; "cell:Kind" puts a special item
    // there (in the pattern's colour; Rainbow, Ghost and Spiral colourless).
    static Stage Make(MissionKind goal, params string[] specials)
    {
        Stage s = PatternStage();
        // Later entries overwrite earlier ones at the same cell, so the rainbow prepended at 74
        // can be replaced, as the ghost test does by filling every cell with spirals.
        foreach (string sp in specials.Prepend("74:Rainbow"))
        {
            // Each entry splits on ':' into a row-major cell index and an ItemType name; a name
            // that is not an ItemType member makes Enum.Parse throw.
            int i = int.Parse(sp.Split(':')[0]);
            s.items[i] = (ItemType)Enum.Parse(typeof(ItemType), sp.Split(':')[1]);
            if (s.items[i] == ItemType.Rainbow || s.items[i] == ItemType.Ghost || s.items[i] == ItemType.Spiral)
                s.colors[i] = ColorType.None;
        }
        // Only colour slots 1 to 4 are switched on here, which gives the four colours; index 0 is
        // not touched.
        for (int i = 1; i < 5; i++)
            s.appearColor[i] = true;
        // A single goal of count 1, so one fulfilment is enough for the tests to expect a count of
        // 0 or GameClear.
        s.missionInfo.Add(new MissionInfo { kind = goal, count = 1 });
        return s;
    }

    void Play(Stage stage)
    {
        StartStage(9, stage);
        EngineLoop.Step();
        EngineLoop.Step();
    }

    static void Tap(int i)
    {
        // A press and release on the same item with no drag between them is how the tests touch
        // one cell without swapping.
        B(i).m_Item.OnMouseDown();
        B(i).m_Item.OnMouseUp();
    }

    /// <summary>
    /// Keeps item references rather than cell contents, so Gone can tell later which of these exact
    /// items were destroyed even if other items have taken their cells.
    /// </summary>
    static Item[] Snapshot() { return Match.m_ListBoard.Select(b => b.m_Item).ToArray(); }

    // The cells whose item was destroyed since the snapshot.
    static HashSet<int> Gone(Item[] before)
    {
        // ReferenceEquals drops cells that held no item at all, while Unity's overloaded ==
        // reports a destroyed object as null; together they count only items that existed and have
        // since been destroyed, so an empty S_Tree cell is never counted.
        return new HashSet<int>(Enumerable.Range(0, 81).Where(i => !ReferenceEquals(before[i], null) && before[i] == null));
    }

    // Runs until nothing has gone for 0.15 s and nothing swaps, acts or waits to burst (so before anything falls and
    // matches): the cells whose item went meanwhile.
    static HashSet<int> GoneWhenStill(Item[] before)
    {
        int count = 0;
        // still is the time since the destroyed count last changed and resets to zero on each
        // change, so the loop needs 0.15 s with no new destruction and also waits out any swap,
        // special effect, burst or burst wait.
        for (float still = 0f; still < 0.15f || Match.isSwitching || Match.SpecialEffect
            || Match.m_ListBoard.Exists(b => b.m_ItemBrusting || b.m_BrustWait > 0); still += EngineLoop.FrameTime)
        {
            EngineLoop.Step();
            // Comparing counts is enough because a destroyed item stays destroyed, so the set can
            // only grow.
            if (Gone(before).Count != count)
            {
                count = Gone(before).Count;
                still = 0f;
            }
        }
        return Gone(before);
    }

    // The cells around c: "." c, "-" its row, "|" its column, "/" its diagonals, "+" row and column, "*" all four, "#" three
    // rows and three columns, "x" three diagonals each way, "1"/"2" the square of that range, "all".
    static HashSet<int> Shape(string shape, int c)
    {
        return new HashSet<int>(Enumerable.Range(0, 81).Where(i =>
        {
            // dx and dy are the column and row offsets from c, and ax and ay their sizes. Example
            // with c = 40 at column 4, row 4: cell 50 gives dx = 1 and dy = 1, so it is in "/",
            // "*", "#", "x" and "1" but not in "-", "|" or "+".
            int dx = i % 9 - c % 9, dy = i / 9 - c / 9, ax = Math.Abs(dx), ay = Math.Abs(dy);
            switch (shape)
            {
                case ".": return i == c;
                case "-": return dy == 0;
                case "|": return dx == 0;
                case "/": return ax == ay;
                case "+": return dx == 0 || dy == 0;
                case "*": return dx == 0 || dy == 0 || ax == ay;
                // Example for "#" at 40: columns 3 to 5 give 27 cells, rows 3 to 5 another 27, and
                // the 9 shared cells are counted once, for 45.
                case "#": return ax <= 1 || ay <= 1;
                // dx - dy within 1 covers the main diagonal and its two neighbours, and dx + dy
                // within 1 covers the other diagonal and its neighbours.
                case "x": return Math.Abs(dx - dy) <= 1 || Math.Abs(dx + dy) <= 1;
                case "all": return true;
                // Any other shape is a number n that selects the square of side 2n + 1, so at 40
                // "1" gives 9 cells and "2" gives 25; text that is not a number makes int.Parse
                // throw.
                default: return Math.Max(ax, ay) <= int.Parse(shape);
            }
        }));
    }

    [Theory]
    [InlineData("40:Line_X", MissionKind.Line, "-")]
    [InlineData("40:Line_Y", MissionKind.Line, "|")]
    [InlineData("40:Line_C", MissionKind.Cross, "/")]
    [InlineData("40:Bomb", MissionKind.Bomb, "1")]
    [InlineData("40:Spiral", MissionKind.Spiral, ".")]
    [InlineData("40:TimeBomb", MissionKind.TimeBomb, ".")]
    [InlineData("40:Rainbow", MissionKind.Rainbow, "colour")]
    public void BurstingASpecialRunsItsAbilityOnTheBoardsItNames(string special, MissionKind kind, string shape)
    {
        Play(Make(kind, special));
        Item[] before = Snapshot();
        B(40).Brust();
        HashSet<int> gone = GoneWhenStill(before);
        // The rainbow's colour is not known in advance, so it is read from any destroyed cell
        // other than 40, and cell 40 is added to that colour's cells.
        HashSet<int> expected = shape != "colour" ? Shape(shape, 40)
            : new HashSet<int>(Enumerable.Range(0, 81).Where(i => i == 40 || before[i].m_Color == before[gone.First(g => g != 40)].m_Color));
        // xUnit's Assert.Subset takes the superset first, so the colour case only requires every
        // expected cell to be gone and lets further cells go; every other shape must match
        // exactly.
        if (shape == "colour")
            Assert.Subset(gone, expected);
        else
            Assert.Equal(expected.OrderBy(i => i), gone.OrderBy(i => i));
        EngineLoop.Run(3f);
        Assert.Equal(MatchState.GameClear, Match.m_MatchState);
        NoExceptions();
    }

    // a is dragged onto b; the combination centres where a stood. "colour": the items of the rainbow's partner's colour
    // go, "colour+": and what they were turned into bursts.
    [Theory]
    [InlineData("40:Line_X", "41:Line_Y", MissionKind.Line_Line, "+")]
    [InlineData("40:Line_Y", "41:Line_C", MissionKind.Cross_Line, "*")]
    [InlineData("40:Line_C", "41:Line_C", MissionKind.Cross_Cross, "*")]
    [InlineData("40:Line_X", "41:Bomb", MissionKind.Bomb_Line, "#")]
    [InlineData("40:Bomb", "41:Line_C", MissionKind.Bomb_Cross, "x")]
    [InlineData("40:Bomb", "41:Bomb", MissionKind.Bomb_Bomb, "2")]
    [InlineData("40:Rainbow", "41:Normal", MissionKind.Rainbow, "colour")]
    [InlineData("40:Rainbow", "41:Line_Y", MissionKind.Rainbow_Line, "colour+")]
    [InlineData("40:Line_C", "41:Rainbow", MissionKind.Rainbow_Cross, "colour+")]
    [InlineData("40:Rainbow", "41:Bomb", MissionKind.Rainbow_Bomb, "colour+")]
    [InlineData("40:Rainbow", "41:Rainbow", MissionKind.Rainbow_Rainbow, "all")]
    public void SwappingTwoItemsRunsTheirCombination(string a, string b, MissionKind kind, string shape)
    {
        Play(Make(kind, a, b));
        Item[] before = Snapshot();
        // The colour comes from the rainbow's partner: cell 41 when a is the rainbow, otherwise
        // cell 40, as in the Line_C case where the rainbow is dragged in from 41.
        ColorType colour = before[a.Contains("Rainbow") ? 41 : 40].m_Color;
        Swap(40, 41);
        HashSet<int> gone = GoneWhenStill(before);
        // Cell 40 is added only for the rainbow and normal pair, where the rainbow itself must be
        // destroyed; "all" makes Shape return all 81 cells.
        HashSet<int> expected = shape.StartsWith("colour") ? new HashSet<int>(Enumerable.Range(0, 81).Where(i => before[i].m_Color == colour
            || i == 40 && shape == "colour")) : Shape(shape, 40);
        // With "colour+" the turned items burst further cells as well, so only containment is
        // checked.
        if (shape == "colour+")
            Assert.Subset(gone, expected);
        else
            Assert.Equal(expected.OrderBy(i => i), gone.OrderBy(i => i));
        EngineLoop.Run(1f);
        // One less than the 20 the cash item test finds when no swap is made, so the swap used
        // exactly one move.
        Assert.Equal(19, Match.m_MoveCount);
        Assert.Equal(0, MissionManager.Instance.m_ListMission[0].count);
        NoExceptions();
    }

    // Burst or swapped, the ghost turns three normal items (never the spiral, time bomb or rainbow) into bombs.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GhostTurnsThreeNormalItemsIntoBombs(bool combine)
    {
        // Every cell becomes a spiral first, including 74 over the prepended rainbow, and the
        // listed cells are overwritten afterwards, so 0, 8 and 80 are the only normal items apart
        // from 41 in the swap case.
        IEnumerable<string> cells = Enumerable.Range(0, 81).Select(i => i + ":Spiral");
        Play(Make(MissionKind.Bomb, cells.Concat(new[] { "40:Ghost", "0:Normal", "8:Normal", "80:Normal", "72:TimeBomb", "44:Rainbow",
            combine ? "41:Normal" : "41:Spiral" }).ToArray()));
        // Swapping makes 41's normal item the ghost's partner; bursting leaves 41 a spiral, so the
        // three bombs can only land on 0, 8 and 80.
        if (combine)
            Swap(40, 41);
        else
            B(40).Brust();
        // The bombs are counted after this short run and before they go off; the swap path is
        // given 0.2 s more than the burst path.
        EngineLoop.Run(combine ? 0.8f : 0.6f);
        Assert.Equal(new[] { 0, 8, 80 }, Enumerable.Range(0, 81).Where(i => B(i).m_Item is BombItem));
        Assert.True(B(72).m_Item is TimeBombItem && B(44).m_Item is RainbowItem);
        // Three seconds later the bombs have burst, which meets the single Bomb goal and leaves
        // neither a ghost nor a bomb.
        EngineLoop.Run(3f);
        Assert.Equal(0, MissionManager.Instance.m_ListMission[0].count);
        Assert.DoesNotContain(Match.m_ListBoard, x => x.m_Item is GhostItem || x.m_Item is BombItem);
        NoExceptions();
    }

    // The shot right from 37 bursts 38 to 41 and stops at the spiral at 41, or stops at the tree at 41 that holds no item.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void LineShotStopsAtASpiralOrAnSTree(bool spiral)
    {
        // Cell 37 is column 1 of row 4, so the shot also runs left to 36 at the edge, while 42 to
        // 44 lie past the stopper and must stay.
        Stage s = Make(MissionKind.Line, "37:Line_X", "41:Spiral");
        if (!spiral)
        {
            // An S_Tree of defence 5 in the first panel layer, with the item removed, makes 41 a
            // stopper that Gone can never count, hence one cell fewer.
            s.panels[41].listinfo[0] = new PanelData { paneltype = PanelType.S_Tree, defence = 5 };
            s.items[41] = ItemType.None;
        }
        Play(s);
        Item[] before = Snapshot();
        B(37).Brust();
        EngineLoop.Run(2f);
        Assert.Equal(Enumerable.Range(36, spiral ? 6 : 5), Gone(before).OrderBy(i => i));
        NoExceptions();
    }

    [Theory]
    [InlineData(0, 1, 3)]
    [InlineData(0, 2, 5)]
    [InlineData(4, 1, 5)]
    [InlineData(40, 1, 8)]
    [InlineData(40, 4, 32)]
    [InlineData(80, 8, 17)]
    [InlineData(40, 5, 0)]
    public void BoardAroundIsTheRingAtThatRangeCutAtTheEdges(int cell, int range, int count)
    {
        Play(Make(MissionKind.Red));
        // Only cells at exactly range steps, by the larger of column and row distance, are
        // returned. Examples: 40 with range 4 is the board's outer ring of 32 cells, 80 with range
        // 8 is row 0 plus column 0 for 9 + 9 - 1 = 17, cell 4 with range 1 loses the row above and
        // keeps 5, and 40 with range 5 falls off every side and gives 0.
        List<Board> ring = B(cell).GetBoardAround(range);
        Assert.Equal(count, ring.Count);
        // b.X is the column and b.Y the row, matching cell % 9 and cell / 9.
        Assert.All(ring, b => Assert.Equal(range, Math.Max(Math.Abs(b.X - cell % 9), Math.Abs(b.Y - cell / 9))));
        NoExceptions();
    }

    // The hammer takes the touched item, the cross bomb its row and column, the thunder all of its colour; an item under
    // its cover cannot be picked, a second pick puts it back.
    [Theory]
    [InlineData(eActivateItem.Hammer, ".")]
    [InlineData(eActivateItem.Bomb, "+")]
    [InlineData(eActivateItem.Thunder, "colour")]
    public void CashItemIsUsedOnTheNextTouchedBoard(eActivateItem cash, string shape)
    {
        Play(Make(MissionKind.Red));
        UI_ThreeMatch ui = UI_ThreeMatch.Instance;
        // This first pick happens before the cover flag is set, and the touch state stays
        // Switching.
        ui.CashItemSelect(cash);
        Assert.Equal(TouchState.Switching, Match.m_TouchState);
        // A true CashItemCover entry makes the item pickable, as the tutorial test shows with the
        // hammer's flag true and its cover hidden. After this, the next pick activates the item,
        // the one after puts it back, and the fourth activates it again.
        GameManager.Instance.m_GameData.CashItemCover[(int)cash] = true;
        ui.CashItemSelect(cash);
        ui.CashItemSelect(cash);
        Assert.Equal(TouchState.Switching, Match.m_TouchState);
        ui.CashItemSelect(cash);
        Assert.Equal(TouchState.CashItemUse, Match.m_TouchState);
        Item[] before = Snapshot();
        // While a cash item is active, the touch on 40 is spent on the item: no swap starts, the
        // state returns to Switching and the selection clears.
        Swap(40, 41);
        Assert.False(Match.isSwitching);
        Assert.Equal(TouchState.Switching, Match.m_TouchState);
        Assert.Equal(eActivateItem.None, ui.m_ActivateItem);
        HashSet<int> gone = GoneWhenStill(before);
        HashSet<int> expected = shape == "colour" ? new HashSet<int>(Enumerable.Range(0, 81).Where(i => before[i].m_Color == before[40].m_Color))
            : Shape(shape, 40);
        Assert.Equal(expected.OrderBy(i => i), gone.OrderBy(i => i));
        // Using a cash item costs no move.
        Assert.Equal(20, Match.m_MoveCount);
        NoExceptions();
    }

    [Fact]
    public void StageTutorialActivatesItsCashItemAndTakesTheCoverOff()
    {
        Load("Main");
        EngineLoop.Run(1f);
        GameManager.Instance.GameStart(10);
        EngineLoop.Run(0.5f);
        // Stage 10 leaves only the hammer's flag true, so after the play button only the hammer's
        // cover is off.
        Assert.Equal(new[] { true, false, false }, GameManager.Instance.m_GameData.CashItemCover);
        TutorialManager.Instance.OnPlayButton();
        Assert.False(Find(UI + "Hammer/Cover").activeSelf);
        Assert.True(Find(UI + "Bomb/Cover").activeSelf);
        // The bomb is still covered, so picking it leaves the state at Switching.
        UI_ThreeMatch.Instance.CashItemSelect(eActivateItem.Bomb);
        Assert.Equal(TouchState.Switching, Match.m_TouchState);
        UI_ThreeMatch.Instance.CashItemSelect(eActivateItem.Hammer);
        // The item is kept before the tap because the cell's reference changes once it is
        // destroyed; Unity's == then reports the kept object as null.
        Item spiral = B(79).m_Item;
        Tap(79);
        EngineLoop.Run(1f);
        Assert.True(spiral == null);
        Assert.Equal(0, MissionManager.Instance.m_ListMission[3].count);
        NoExceptions();
    }

    [Fact]
    public void JellyMonEatsEachHitIsFullAfterElevenAndDropsOnATouchedBoard()
    {
        Play(Make(MissionKind.Red, "76:JellyMon"));
        JellyMon jelly = (JellyMon)B(76).m_Item;
        // Each of the eleven bursts leaves the jelly in place and the step back at Wait; after the
        // eleventh the jelly is full.
        for (int i = 0; i < 11; i++)
        {
            B(76).Brust();
            EngineLoop.Run(0.5f);
            Assert.Equal(StepType.Wait, Match.m_StepType);
        }
        Assert.Same(jelly, B(76).m_Item);
        Assert.True(jelly.m_IsFull);
        // The full jelly's sprite sits in List_Sprite at its colour's index plus 5.
        Assert.Equal(jelly.List_Sprite[(int)jelly.m_Color + 5], jelly.m_SpriteRender.sprite);
        Assert.True(jelly.transform.Find("TouchEffect").gameObject.activeSelf);
        // A tap on a full jelly enters the drop state and shows the select panel; the next tap
        // chooses the target cell.
        Tap(76);
        Assert.Equal(TouchState.JellyMonDrop, Match.m_TouchState);
        Assert.True(Find(UI + "JellyMonSelect").activeSelf);
        Item[] before = Snapshot();
        Tap(40);
        EngineLoop.Run(3f);
        // The full jelly is destroyed, exactly one jelly that is not full is left on the board,
        // and the 3 by 3 around 40 must be among the gone cells.
        Assert.True(jelly == null);
        Assert.False(((JellyMon)Match.m_ListBoard.Single(x => x.m_Item is JellyMon).m_Item).m_IsFull);
        Assert.Subset(Gone(before), Shape("1", 40));
        Assert.Equal(TouchState.Switching, Match.m_TouchState);
        Assert.False(Find(UI + "JellyMonSelect").activeSelf);
        NoExceptions();
    }

    [Fact]
    public void PooledEffectsGoBackWhenTheirTimeIsUpAndAreHandedOutAgain()
    {
        Play(Make(MissionKind.Red));
        EffectManager fx = EffectManager.Instance;
        Transform field = Match.GameField.transform, pool = ObjectPool.Instance.transform;
        // Two requests made while the first object is still out must return two different objects.
        ParticleManager first = ObjectPool.Instance.GetObject<ParticleManager>(fx.PF_BombEffect, field);
        ParticleManager second = ObjectPool.Instance.GetObject<ParticleManager>(fx.PF_BombEffect, field);
        Assert.NotSame(first, second);
        fx.SignEffect(B(0).m_Item.m_SpriteRender, 0.3f);
        fx.ItemChangeEffect(B(0).transform.position);
        // At 0.5 s the sign effect given 0.3 s is gone while the bomb effect still runs. By 1.1 s
        // both bomb effects are inactive under the pool's transform, and the next request hands
        // back the first object and parents it to the field again.
        EngineLoop.Run(0.5f);
        Assert.DoesNotContain(field.GetComponentsInChildren<SignEffect>(), e => e.gameObject.activeSelf);
        Assert.True(first.gameObject.activeSelf);
        EngineLoop.Run(0.6f);
        Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);
        Assert.Same(pool, first.transform.parent);
        Assert.Empty(field.GetComponentsInChildren<ParticleManager>());
        Assert.Same(first, ObjectPool.Instance.GetObject<ParticleManager>(fx.PF_BombEffect, field));
        Assert.Same(field, first.transform.parent);
        NoExceptions();
    }
}
