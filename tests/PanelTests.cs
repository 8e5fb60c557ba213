/*
 * Checks the panel kinds of the match board: cages, crackers, empty cells, jam, creators, cakes,
 * belts, trees, warps and floors. Stages 20 to 22 come from their files; other panels come from
 * Make and are played as stage 30. Make lays each listed panel over PatternStage's floor (a
 * Creator_Empty replaces it) and removes the item wherever PanelManager's Dic_PanelInfo says the
 * kind holds none. Tests swap or call Brust on a board directly, then run the engine so bursts and
 * falls settle; Mission reads what is left of a goal kind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PanelTests : MatchTest
{
    /// <summary>
    /// Remaining count of the first mission of that kind.
    /// </summary>
    static int Mission(MissionKind kind) { return MissionManager.Instance.m_ListMission.Find(m => m.kind == kind).count; }

    // Stages 20-22 hold the panels; a made stage is four colours with no line and no refill, one orange move (17 to 8),
    // and the listed panels.
    void Play(int number, Stage stage = null)
    {
        StartStage(number, stage);
        EngineLoop.Run(0.1f);
    }

    static Stage Make(params (int cell, PanelType type, int def, string add)[] panels)
    {
        Stage s = PatternStage();
        foreach (var p in panels)
        {
            if (p.type == PanelType.Creator_Empty)
                s.panels[p.cell].listinfo.Clear();
            s.panels[p.cell].listinfo.Add(new PanelData { paneltype = p.type, defence = p.def, addData = p.add });
            if (!PanelManager.Instance.Dic_PanelInfo[p.type].ItemExist)
                s.items[p.cell] = ItemType.None;
        }
        // With 6, 7 and 17 orange, swapping 17 with 8 puts orange at 8 beside 6 and 7, making the
        // top row a line.
        s.colors[6] = s.colors[7] = s.colors[17] = ColorType.ORANGE;
        s.appearColor[0] = true;
        // A Red goal of 10, the only goal of every made stage.
        s.missionInfo.Add(new MissionInfo { kind = MissionKind.Red, count = 10 });
        return s;
    }

    static ColorType[] Colors(params int[] cells) { return cells.Select(c => B(c).m_Item.m_Color).ToArray(); }

    [Fact]
    public void LinesThroughAnIceCageWearItDownAndFreeTheItemAtZero()
    {
        Play(20);
        Item caged = B(4).m_Item;
        // The first line lowers the ice cage at 4 to Defence 1 and the caged item cannot be
        // swapped; the second line removes the cage, the freed item falls to 22 and the IceCage
        // goal reaches 0.
        Swap(15, 6, 3f);
        Assert.Equal(1, B(4).GetPanel<IceCagePanel>().Defence);
        Assert.Same(caged, B(4).m_Item);
        Assert.False(B(4).IsSwappable);
        Swap(21, 22, 3f);
        Assert.Null(B(4).GetPanel<IceCagePanel>());
        Assert.Same(caged, B(22).m_Item);
        Assert.Equal(0, Mission(MissionKind.IceCage));
        NoExceptions();
    }

    [Fact]
    public void ACrackerBreaksOnlyForAnItemOfItsColourBesideIt()
    {
        Play(20);
        // The first swap leaves the cracker at 55 standing; only the second breaks it, after which
        // 55 holds an item and the Cracker goal is 0.
        Swap(38, 47, 3f);
        Assert.NotNull(B(55).GetPanel<CrackerPanel>());
        Swap(74, 65, 3f);
        Assert.Null(B(55).GetPanel<CrackerPanel>());
        Assert.True(B(55).IsItemHold);
        Assert.Equal(0, Mission(MissionKind.Cracker));
        NoExceptions();
    }

    [Fact]
    public void AnEmptyCellStaysEmptyAndItemsFallPastIt()
    {
        Play(20);
        Item above = B(19).m_Item;
        // The item at 19 falls past the empty cell 28 to 37 in the same column, and 28 keeps only
        // its EmptyPanel.
        Swap(38, 47, 3f);
        Assert.Null(B(28).m_Item);
        Assert.IsType<EmptyPanel>(B(28).m_ListPanel.Single());
        Assert.Same(above, B(37).m_Item);
        NoExceptions();
    }

    [Fact]
    public void ALineStartedOnJamSpreadsJamToTheBoardsItClears()
    {
        Play(20);
        // A line started on jam marks 42, 43 and 44 as jam boards, and 43 gains a single JamPanel;
        // the third goal reads 2%.
        Swap(53, 44, 3f);
        Assert.True(B(42).m_IsJamBoard && B(43).m_IsJamBoard && B(44).m_IsJamBoard);
        Assert.Single(B(43).m_ListPanel.OfType<JamPanel>());
        Assert.Equal("2%", Find("UIRoot/UICamera/ThreeMatch/Goal2/Count").GetComponent<UILabel>().text);
        NoExceptions();
    }

    [Fact]
    public void OnlyAKeysBurstOpensABottleCage()
    {
        Play(21);
        Item caged = B(10).m_Item;
        // A direct burst at 10 leaves the bottle cage and its item; only the swap of 50 and 41
        // opens it, after which 10 can be swapped and no bottle panel is left.
        B(10).Brust();
        EngineLoop.Run(1f);
        Assert.NotNull(B(10).GetPanel<BottleCagePanel>());
        Assert.Same(caged, B(10).m_Item);
        Swap(50, 41, 3f);
        Assert.Null(B(10).GetPanel<BottleCagePanel>());
        Assert.True(B(10).IsSwappable);
        Assert.Empty(Board.m_ListBottlePanel);
        Assert.Equal(0, Mission(MissionKind.Bottle));
        NoExceptions();
    }

    [Fact]
    public void ACreatorFeedsTheBoardBelowItWithItsItem()
    {
        Play(21);
        Assert.Equal(1, IceCreamCreatorPanel.m_Count);
        // After two swaps the creator has fed a KeyItem down to 16, and cell 7 holds no item.
        Swap(50, 41, 3f);
        Swap(26, 17, 3f);
        Assert.IsType<KeyItem>(B(16).m_Item);
        Assert.Null(B(7).m_Item);
        NoExceptions();
    }

    [Fact]
    public void ABrokenCakeGoesOffAroundItself()
    {
        Play(21);
        // 0.3 s after the swap the cake boards 57, 58, 66 and 67 are already clear, but 0 still
        // has its item; 1.5 s later the cake's effect is over, 0 and 80 are empty and the S tree
        // at 36 stands.
        Swap(77, 76, 0.3f);
        foreach (int i in new[] { 57, 58, 66, 67 })
            Assert.False(B(i).m_IsCakeBoard);
        Assert.NotNull(B(0).m_Item);
        EngineLoop.Run(1.5f);
        Assert.False(CakePanel.IsCakeAbility);
        Assert.Null(B(0).m_Item);
        Assert.Null(B(80).m_Item);
        Assert.NotNull(B(36).GetPanel<S_TreePanel>());
        NoExceptions();
    }

    [Fact]
    public void ABeltCarriesItsItemsOneCellPerMoveAndTheEndsComeBackAtTheStart()
    {
        Play(22);
        // Each move shifts the colours at 75 to 77 one cell right and the item leaving 77 comes
        // back at 75, so after three moves the order is back and stage 22 is cleared.
        Assert.Equal(new[] { ColorType.ORANGE, ColorType.YELLOW, ColorType.GREEN }, Colors(75, 76, 77));
        Swap(11, 2, 3f);
        Assert.Equal(new[] { ColorType.GREEN, ColorType.ORANGE, ColorType.YELLOW }, Colors(75, 76, 77));
        Swap(14, 5, 3f);
        Assert.Equal(new[] { ColorType.YELLOW, ColorType.GREEN, ColorType.ORANGE }, Colors(75, 76, 77));
        Swap(17, 8, 3f);
        Assert.Equal(new[] { ColorType.ORANGE, ColorType.YELLOW, ColorType.GREEN }, Colors(75, 76, 77));
        Assert.Equal(MatchState.GameClear, Match.m_MatchState);
        Assert.Equal(3, B(76).transform.childCount);
        NoExceptions();
    }

    // The belt moves once per move, after the line the move made; what it brings is matched, without a second carry.
    [Fact]
    public void TheBeltMovesOnceAfterTheMoveAndMatchesWhatArrives()
    {
        // Belt cells 72 to 74 carry types 0, 1 and 2, with WaropIndex 72 naming the first cell.
        string Belt(int type) { return "{\"Type\":" + type + ",\"Dir_In\":0,\"Dir_Out\":2,\"WaropIndex\":72}"; }
        Stage s = Make((72, PanelType.ConveyerBelt, 1, Belt(0)), (73, PanelType.ConveyerBelt, 1, Belt(1)), (74, PanelType.ConveyerBelt, 1, Belt(2)));
        // After one carry the red from 72 sits at 73 under the reds at 64 and 55, making a column
        // of three: the Red goal drops from 10 to 7.
        s.colors[72] = s.colors[64] = s.colors[55] = ColorType.RED;
        Play(30, s);
        Item mid = B(73).m_Item, fifth = B(46).m_Item;
        EngineLoop.Run(1f);
        Assert.Equal(ColorType.RED, B(72).m_Item.m_Color);
        Swap(17, 8, 3f);
        Assert.Equal(ColorType.BLUE, B(72).m_Item.m_Color);
        // The middle item moves on to 74, 73 is refilled by the item from 46 falling three rows,
        // and 72 gets the BLUE item, all within one move.
        Assert.Same(mid, B(74).m_Item);
        Assert.Same(fifth, B(73).m_Item);
        Assert.Equal(7, Mission(MissionKind.Red));
        Assert.Equal(StepType.Wait, Match.m_StepType);
        Assert.Equal(19, Match.m_MoveCount);
        NoExceptions();
    }

    // Blocks and cages take the hit before the item, one Defence a hit; markers above take none; floors under a
    // bursting item are hit, but spread jam stays.
    [Fact]
    public void HitsWalkDownAPanelsDefence()
    {
        // Lolly_Cage at Defence 2, a Warp_In marker, a Wafer_floor and Jam, each under an item.
        Play(30, Make((40, PanelType.Lolly_Cage, 2, null), (50, PanelType.Warp_In, 1, null), (60, PanelType.Wafer_floor, 1, null), (70, PanelType.Jam, 1, null)));
        Panel cage = B(40).m_ListPanel.Last();
        Item item = B(40).m_Item;
        // The first hit lowers the cage to 1 and shows its first sprite, the second removes it,
        // only the third reaches the item.
        B(40).Brust();
        Assert.Equal(1, cage.Defence);
        Assert.Same(cage.List_Sprite[0], cage.m_SpriteRender.sprite);
        Assert.Same(item, B(40).m_Item);
        B(40).Brust();
        Assert.DoesNotContain(cage, B(40).m_ListPanel);
        Assert.Same(item, B(40).m_Item);
        B(40).Brust();
        Assert.Null(B(40).m_Item);
        foreach (int i in new[] { 50, 60, 70 })
            B(i).Brust();
        Assert.True(B(50).m_Item == null && B(60).m_Item == null && B(70).m_Item == null);
        // The warp marker stays, the wafer floor is gone leaving a single panel, and jam keeps its
        // board marked.
        Assert.Equal(PanelType.Warp_In, B(50).m_ListPanel.Last().m_PanelType);
        Assert.Single(B(60).m_ListPanel);
        Assert.True(B(70).m_IsJamBoard);
        EngineLoop.Run(1f);
        NoExceptions();
    }

    [Fact]
    public void CakePiecesShareTheirDefenceAndCakesTakeNoHitsWhileACakeGoesOff()
    {
        Play(30, Make((10, PanelType.Cake_A, 1, null), (11, PanelType.Cake_B, 1, null), (19, PanelType.Cake_C, 1, null), (20, PanelType.Cake_D, 1, null),
            (50, PanelType.Cake_A, 3, null), (51, PanelType.Cake_B, 3, null), (59, PanelType.Cake_C, 3, null), (60, PanelType.Cake_D, 3, null)));
        // A hit on one piece lowers all four pieces of the Defence 3 cake to 2.
        B(60).Brust();
        Assert.True(new[] { 50, 51, 59, 60 }.All(i => B(i).GetPanel<CakePanel>().Defence == 2));
        // The Defence 1 cake at 10 to 20 breaks and goes off; while it does, the other cake takes
        // no hit and stays at 2.
        B(20).Brust();
        EngineLoop.Run(2f);
        Assert.False(B(10).m_IsCakeBoard || B(20).m_IsCakeBoard);
        Assert.True(new[] { 50, 51, 59, 60 }.All(i => B(i).GetPanel<CakePanel>().Defence == 2));
        NoExceptions();
    }

    [Theory]
    [InlineData(PanelType.Creator_Key, ItemType.Key, ItemType.Normal)]
    [InlineData(PanelType.Creator_Sprial_TimeBomb, ItemType.Spiral, ItemType.TimeBomb)]
    [InlineData(PanelType.Creator_Food, ItemType.Normal, ItemType.Normal)]
    [InlineData(PanelType.Creator_Empty, ItemType.Normal, ItemType.Normal)]
    public void ACreatorGivesTheKindsItsNameNamesOneAtATime(PanelType type, ItemType first, ItemType second)
    {
        Play(30, Make((4, type, 1, null)));
        // The first burst at 13 is refilled from the creator at 4 with the first kind; the second
        // burst at 22 pulls that item down to 22 and 13 gets the second kind, while 4 holds no
        // item.
        B(13).Brust();
        EngineLoop.Run(1f);
        Assert.Equal(first, B(13).m_Item.m_ItemType);
        B(22).Brust();
        EngineLoop.Run(1f);
        Assert.Equal(first, B(22).m_Item.m_ItemType);
        Assert.Equal(second, B(13).m_Item.m_ItemType);
        Assert.Null(B(4).m_Item);
        NoExceptions();
    }

    [Fact]
    public void AnSTreeStopsALineShotAndStands()
    {
        Stage s = Make((40, PanelType.S_Tree, 1, null));
        s.items[37] = ItemType.Line_X;
        Play(30, s);
        Item before = B(39).m_Item, beyond = B(41).m_Item;
        // The Line_X at 37 clears 39 before the S tree at 40, which stands, and 41 beyond it keeps
        // its item.
        B(37).Brust();
        EngineLoop.Run(1f);
        Assert.NotNull(B(40).GetPanel<S_TreePanel>());
        Assert.True(before == null);
        Assert.Same(beyond, B(41).m_Item);
        NoExceptions();
    }
}
