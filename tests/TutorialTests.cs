/*
 * Tests the tutorial system: the editor's save and preview, how tutorials start, play and end
 * along with stages, and each kind of tutorial order run on its own. Manager builds an object pool
 * and a bare TutorialManager, Item a sprite object carrying a TutorialItem, and Order attaches an
 * order with a time, a section number and the isNotUseOrder flag. Orders are started with Play and
 * undone with Reset. Most tests step the engine by fixed times and check positions, scales, alphas
 * and sprites partway through and at the end. The last test checks the mesh Border builds around a
 * set of cells.
 */
using System.IO;
using System.Linq;
using DigitalRuby.LightningBolt;
using JsonFx.Json;
using UnityEngine;
using Xunit;

public class TutorialTests : SceneTest
{
    static TutorialManager Manager()
    {
        new GameObject("Pool").AddComponent<ObjectPool>();
        GameObject go = new GameObject("TutorialManager");
        go.AddComponent<TutorialInfo>();
        TutorialManager tm = go.AddComponent<TutorialManager>();
        // Text and TextMini share one UILabel on the manager's own object.
        tm.Text = tm.TextMini = go.AddComponent<UILabel>();
        return tm;
    }

    static TutorialItem Item(string name, float x = 1, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the local position set below relative to the parent;
        // every item sits at y = 1, and x defaults to 1.
        if (parent != null) go.transform.SetParent(parent, false);
        go.AddComponent<SpriteRenderer>();
        go.transform.localPosition = new Vector3(x, 1, 0);
        return go.AddComponent<TutorialItem>();
    }

    // Orders played on their own (isNotUseOrder) leave the manager's sections alone.
    static T Order<T>(Component item, float time = 0.5f, int order = 0, bool free = true) where T : TutorialOrder
    {
        // Defaults are 0.5 s, section 0, and played on its own; free = false enrolls the order in
        // its section's timing.
        T o = item.gameObject.AddComponent<T>();
        o.Time = time;
        o.Order = order;
        o.isNotUseOrder = free;
        return o;
    }

    static void Play(params TutorialOrder[] orders) { foreach (TutorialOrder o in orders) o.Play(); }
    static void Reset(params TutorialOrder[] orders) { foreach (TutorialOrder o in orders) o.ResetOrder(); }

    [Fact]
    public void TutorialEditorPreviewsItsPagesAndSavesThem()
    {
        Load("TutorialEditor");
        // The saved page file is deleted before saving, so the check below depends on this save.
        File.Delete(Path.Combine(Dir, "Resources", "Tutorial", "1.txt"));
        Find("TutorialEditorManager").GetComponent<TutorialEditorManager>().SaveTutorial();
        TutorialSaveInfo saved = DataManager.LoadTutorial(1);
        Assert.Equal(new[] { 300, 301 }, saved.PaseInfos.Select(p => p.TextTableIndex));

        string items = "TutorialEditorManager/Tutorial/Pase0/ItemRoot/";
        Transform red = Find(items + "Candy4").transform, blue = Find(items + "Candy3").transform;
        SpriteRenderer hand = Find(items + "Hand99").GetComponent<SpriteRenderer>();
        // Positions are recorded before any frame runs, so the swap can be checked as an exchange
        // of the two y values.
        float redY = red.position.y, blueY = blue.position.y;
        Assert.True(hand.color.a < 0.1f);
        EngineLoop.Run(0.45f); // the hand fades in, then the two candies swap
        Assert.True(hand.color.a > 0.9f && red.position.y == redY);
        // By 1.1 s the candies have traded y positions to 3 decimals and red's scale is 1.39.
        EngineLoop.Run(0.65f);
        Assert.Equal(blueY, red.position.y, 3);
        Assert.Equal(redY, blue.position.y, 3);
        Assert.Equal(1.39f, red.localScale.x, 3);
        // After 2 s more the preview has moved on to page 1.
        EngineLoop.Run(2f);
        Assert.Equal(1, TutorialManager.Instance.PaseIndex);
        NoExceptions();
    }

    TutorialManager StartStage(int stage)
    {
        // Main is loaded only when no GameManager exists, so a second StartStage in the same test
        // reuses the running game.
        if (GameManager.Instance == null)
        {
            Load("Main");
            EngineLoop.Run(2f);
        }
        GameManager.Instance.GameStart(stage);
        EngineLoop.Run(1.2f);
        return TutorialManager.Instance;
    }

    [Fact]
    public void StageOneShowsItsTutorialAndPlayLeavesTheSeededStage()
    {
        Load("Main");
        EngineLoop.Run(2f);
        TutorialSaveInfo saved = DataManager.LoadTutorial(1);
        // OnItemCover is set to 0 and saved back before the stage starts, and the test then
        // expects CashItemCover[0] to be true.
        saved.OnItemCover = 0; // the hammer's cover goes with the first showing
        DataManager.SaveTutorial(1, saved);
        TutorialManager tm = StartStage(1);
        Assert.True(tm.UIRootObj.activeSelf && tm.RootObj.activeSelf && tm.BGObj.activeSelf);
        Assert.Equal("Swap two foods to match three.", tm.Text.text);
        // The fourth child of page 0's item root is the red candy; its y must match the world y of
        // board 74, where the swap takes it.
        Transform red = tm.CurrentInfo.Pases[0].ItemRoot.transform.GetChild(3); // swapped down onto cell (2,8)
        Assert.Equal(Find("GameField/74").transform.position.y, red.position.y, 3);
        // The tutorial stage's seed colours are fixed; after the real swap from 65 to 74, cells 0
        // to 2 hold them in reverse order.
        Assert.Equal(new[] { ColorType.BLUE, ColorType.PURPLE, ColorType.YELLOW }, Board.List_Seed);
        Assert.True(GameManager.Instance.m_GameData.CashItemCover[0]);
        // Exactly one callback is queued for the play button, and pressing the button consumes it.
        Assert.Single(tm.OnPlayButtonInvocations);

        tm.OnPlayButton();
        Assert.False(tm.UIRootObj.activeSelf || tm.RootObj.activeSelf || tm.BGObj.activeSelf);
        Assert.Empty(tm.OnPlayButtonInvocations);
        Assert.True(MatchManager.Instance.IsTouchable());
        // A press on 65 and an enter on 74 drag an item one row down, which is the swap the
        // tutorial shows.
        Find("GameField/65/Item").GetComponent<Item>().OnMouseDown();
        Find("GameField/74/Item").GetComponent<Item>().OnMouseEnter();
        EngineLoop.Run(3f);
        Assert.Equal(new[] { ColorType.YELLOW, ColorType.PURPLE, ColorType.BLUE }, Enumerable.Range(0, 3).Select(i => Find("GameField/" + i + "/Item").GetComponent<Item>().m_Color));
        NoExceptions();
    }

    [Fact]
    public void StageWithoutTutorialStartsWithoutOneEvenAfterATutorialStage()
    {
        // Stage 1's tutorial is played through first; stage 2 must then hide every root, drop the
        // tutorial seed and be Playing.
        StartStage(1).OnPlayButton();
        TutorialManager tm = StartStage(2);
        Assert.False(tm.UIRootObj.activeSelf || tm.UIRootObjMini.activeSelf || tm.RootObj.activeSelf || tm.BGObj.activeSelf);
        Assert.False(Board.isTutorialSeed);
        Assert.Equal(MatchState.Playing, MatchManager.Instance.m_MatchState);
        NoExceptions();
    }

    [Fact]
    public void StageEndEndsItsTutorialSoTheNextStageShowsItsOwn()
    {
        TutorialManager tm = StartStage(1);
        // Skip, play and a move-limit failure end stage 1; the same manager must then build stage
        // 10's tutorial with one child per saved page.
        tm.OnClick_Skip();
        tm.OnPlayButton();
        MatchManager.Instance.GameFail(FailType.Limit_Move);
        StartStage(10);
        Assert.True(tm.RootObj.activeSelf);
        Assert.Equal(10, tm.CurrentInfo.m_Stage);
        Assert.Equal(DataManager.LoadTutorial(10).PaseInfos.Count, tm.RootObj.transform.childCount);
        NoExceptions();
    }

    [Fact]
    public void OrderKindsComeBackFromTheirSavedInfo()
    {
        // The page is added to the manager's current info, and target is put on it with its own
        // ID, because src's orders refer to target.
        TutorialPase pase = new GameObject("Pase").AddComponent<TutorialPase>();
        Manager().CurrentInfo.Pases.Add(pase);
        TutorialItem target = Item("Target"), src = Item("Source", 2);
        target.ID = 7;
        src.ID = 8;
        pase.Items.Add(target);
        // Every order kind is attached to src with values other than the defaults; only the
        // TutorialAlpha is enrolled in section 2, and it chains to the emphasis order with ID 82.
        TutorialAlpha a = Order<TutorialAlpha>(src, 0.4f, 2, false);
        a.StartAlpha = 30; a.EndAlpha = 70; a.ParticleIndex = 2;
        Order<TutorialAlphaAll>(src).isEnable = false;
        TutorialAnimating an = Order<TutorialAnimating>(src);
        an.isPingPong = an.isBackPlay = an.isLoopPlay = true; an.Speed = 9;
        TutorialBounceAll b = Order<TutorialBounceAll>(src);
        b.StartScale = 1; b.EndScale = 2; b.LoopCount = 5;
        Order<TutorialChangePanel>(src).ChangeColor = ColorType.GREEN;
        Order<TutorialDelete>(src);
        a.NextOrder = Order<TutorialEmphasis>(src);
        a.NextOrder.ID = 82;
        Order<TutorialProduce>(src);
        Order<TutorialMatching>(src).TargetObject.Add(target.gameObject);
        TutorialMove m = Order<TutorialMove>(src);
        m.TargetPos = new Vector3(1, 2, 0); m.UseSmalling = true; m.Target = target.transform;
        TutorialRotation r = Order<TutorialRotation>(src);
        r.RotateZ_Start = 10; r.RotateZ_End = 45; r.isPingPong = true;
        TutorialScale s = Order<TutorialScale>(src);
        s.StartScale = 1; s.EndScale = 3; s.isPingPong = true; s.X = false;
        Order<TutorialSwap>(src).Target = target.transform;
        // A second swap with no target checks that an empty target also survives the round trip.
        Order<TutorialSwap>(src); // no target yet: saved as none
        TutorialTargetParticles t = Order<TutorialTargetParticles>(src);
        t.Type = TargetParticle.Lightning;
        t.TargetObject.Add(target.gameObject);
        pase.Items.Add(src);

        // The info goes out as JSON, comes back through Init on a fresh item and FindNextOrder,
        // and is written out again; any field that is lost or changed on the way shows up as a
        // difference in the text.
        string json = JsonWriter.Serialize(src.GetInfo());
        TutorialItem copy = Item("Copy", 0);
        copy.Init(JsonReader.Deserialize<TutorialItemInfo>(json));
        copy.FindNextOrder();
        Assert.Equal(json, JsonWriter.Serialize(copy.GetInfo()));
        NoExceptions();
    }

    [Fact]
    public void FadingShowingAndRecolouringOrders()
    {
        Manager();
        TutorialItem item = Item("Item"), parent = Item("Parent"), produced = Item("Produced");
        Item("Child", 0, parent.transform);
        TutorialAlpha fade = Order<TutorialAlpha>(item);
        TutorialAlphaAll hide = Order<TutorialAlphaAll>(parent);
        hide.isEnable = false;
        TutorialProduce produce = Order<TutorialProduce>(produced);
        TutorialDelete delete = Order<TutorialDelete>(Item("Deleted"));
        GameObject panel = new GameObject("Panel");
        SpriteRenderer sprite = panel.AddComponent<SpriteRenderer>();
        TutorialPanel p = panel.AddComponent<TutorialPanel>();
        // The panel sprites are named p0 to p6 so the chosen index can be read off the name; here
        // RED shows p1 and GREEN shows p3.
        p.List_KindSprite = Enumerable.Range(0, 7).Select(i => new Sprite { name = "p" + i }).ToArray();
        p.Color = ColorType.RED;
        TutorialChangePanel change = Order<TutorialChangePanel>(p);
        change.ChangeColor = ColorType.GREEN;
        // One frame lets the new components start; TutorialProduce has hidden its item by then,
        // before it is played.
        EngineLoop.Step();
        Assert.False(produced.SpriteRenderer.enabled);

        // At 0.25 s of the default 0.5 s both fades are partway, the produced item shows, the
        // deleted one is hidden and the panel shows GREEN's sprite; by 0.55 s both fades reach 0,
        // the parent's child included.
        Play(fade, hide, produce, delete, change);
        EngineLoop.Run(0.25f);
        Assert.InRange(item.SpriteRenderer.color.a, 0.05f, 0.95f);
        Assert.All(parent.GetComponentsInChildren<SpriteRenderer>(), r => Assert.InRange(r.color.a, 0.05f, 0.95f));
        Assert.True(produced.SpriteRenderer.enabled && !delete.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("p3", sprite.sprite.name);
        EngineLoop.Run(0.3f);
        Assert.Equal(0, item.SpriteRenderer.color.a, 3);
        Assert.All(parent.GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal(0, r.color.a, 3));

        // Reset restores alpha, visibility and the panel sprite; hide is left out and is not
        // checked afterwards.
        Reset(fade, produce, delete, change);
        Assert.Equal(1, item.SpriteRenderer.color.a);
        Assert.True(!produced.SpriteRenderer.enabled && delete.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("p1", sprite.sprite.name);
        NoExceptions();
    }

    [Fact]
    public void MovingScalingAndTurningOrders()
    {
        Manager();
        // Items are lined up at x = 1 to 6 so positions after moving show who went where: a and b
        // trade 2 and 3, and m1 and m2 gather on center at 4.
        TutorialItem mover = Item("Mover", 1), a = Item("A", 2), b = Item("B", 3), center = Item("Center", 4), m1 = Item("M1", 5), m2 = Item("M2", 6);
        TutorialItem grow = Item("Grow"), pulse = Item("Pulse"), turn = Item("Turn"), group = Item("Group");
        Transform child = Item("Child", 0, group.transform).transform;
        TutorialMove move = Order<TutorialMove>(mover);
        move.TargetPos = new Vector3(-1, -2, 0);
        TutorialSwap swap = Order<TutorialSwap>(a);
        swap.Target = b.transform;
        TutorialMatching match = Order<TutorialMatching>(center);
        match.TargetObject.Add(m1.gameObject);
        match.TargetObject.Add(m2.gameObject);
        TutorialScale scale = Order<TutorialScale>(grow, 0.4f), ping = Order<TutorialScale>(pulse, 0.4f), wide = Order<TutorialScale>(Item("Wide"), 0.4f);
        scale.EndScale = wide.EndScale = 2;
        wide.Y = false;
        move.UseSmalling = true;
        ping.isPingPong = true;
        ping.Y = false;
        TutorialRotation rotation = Order<TutorialRotation>(turn, 0.4f);
        // The bounce on group also scales group's child, so group's orders are fetched from the
        // object and played with the rest.
        Order<TutorialBounceAll>(group, 0.4f).LoopCount = 2;
        TutorialOrder[] orders = group.GetComponents<TutorialOrder>().Concat(new TutorialOrder[] { move, swap, match, scale, ping, wide, rotation }).ToArray();
        EngineLoop.Step();
        Play(orders);
        EngineLoop.Run(0.2f);
        Assert.InRange(pulse.transform.localScale.x, 1.65f, 1.7f);
        Assert.Equal(1.39f, pulse.transform.localScale.y, 3);
        Assert.InRange(child.localScale.x, 1.65f, 1.7f);
        // By 0.45 s the 0.4 s orders are done: grow is 2 on every axis, wide only on x, pulse has
        // come back down, and turn stands at 90 degrees with no angle set.
        EngineLoop.Run(0.25f);
        Assert.Equal(new Vector3(2, 2, 2), grow.transform.localScale);
        Assert.Equal(new Vector3(2, 1.39f, 1.39f), wide.transform.localScale);
        Assert.Equal(1.39f, pulse.transform.localScale.x, 2);
        Assert.Equal(90, turn.transform.localEulerAngles.z, 1);
        // By 0.65 s the 0.5 s move is done, the swap and matching positions are reached, and
        // matching has hidden m2.
        EngineLoop.Run(0.2f);
        Assert.Equal(-2, mover.transform.localPosition.y, 3);
        Assert.Equal(new[] { 3f, 2f, 4f, 4f }, new[] { a, b, m1, m2 }.Select(i => Mathf.Round(i.transform.position.x * 1000) / 1000));
        Assert.Equal(1.39f, a.transform.localScale.x, 3);
        Assert.Equal(1.39f, group.transform.localScale.x, 2);
        Assert.False(m2.SpriteRenderer.enabled);

        // Reset returns the positions and the turn and sets the scales checked here to exactly
        // one, with m2 shown again.
        Reset(orders);
        Assert.Equal(new[] { 1f, 2f, 3f, 5f, 6f }, new[] { mover, a, b, m1, m2 }.Select(i => i.transform.position.x));
        Assert.True(m2.SpriteRenderer.enabled && grow.transform.localScale == Vector3.one && child.localScale == Vector3.one && mover.transform.localScale == Vector3.one);
        Assert.Equal(0, turn.transform.localEulerAngles.z, 1);
        NoExceptions();
    }

    [Fact]
    public void ParticleAnimationAndChainedOrders()
    {
        TutorialManager tm = Manager();
        // The burst prefab goes into the manager's particle list for the emphasis order, and the
        // rainbow prefab supplies the RainbowEffect whose bolt the target-particle order aims.
        GameObject burst = EngineLoop.NewPrefab("Burst");
        burst.AddComponent<ParticleSystem>();
        burst.AddComponent<ParticleManager>();
        tm.Particles.Add(burst);
        GameObject rainbow = EngineLoop.NewPrefab("Rainbow");
        RainbowEffect re = rainbow.AddComponent<RainbowEffect>();
        re.m_Point = rainbow.AddComponent<ParticleSystem>();
        re.m_LineRenderer = rainbow.AddComponent<LineRenderer>();
        re.m_LightningBolt = rainbow.AddComponent<LightningBoltScript>();
        EffectManager em = new GameObject("Effects").AddComponent<EffectManager>();
        em.enabled = false;
        em.PF_RainbowEffect = rainbow;

        TutorialItem item = Item("Item", 2), target = Item("Target", 5), anim = Item("Anim");
        TutorialEmphasis wait = Order<TutorialEmphasis>(item);
        wait.ParticleIndex = 1;
        TutorialTargetParticles bolt = Order<TutorialTargetParticles>(item);
        bolt.TargetObject.Add(target.gameObject);
        // The emphasis chains to the bolt, so the bolt appears only after the emphasis ends:
        // absent at 0.1 s, and present at 0.6 s with the target as its end object.
        wait.NextOrder = bolt;
        UI2DSpriteAnimation sa = anim.gameObject.AddComponent<UI2DSpriteAnimation>();
        sa.frames = Enumerable.Range(0, 4).Select(i => new Sprite { name = "f" + i }).ToArray();
        TutorialAnimating animating = Order<TutorialAnimating>(anim, 1f);
        // Back play runs the animation at -20 frames per second without looping, so at 0.6 s it is
        // back on f0.
        animating.isBackPlay = true;
        TutorialItem pingAnim = Item("PingPong");
        pingAnim.gameObject.AddComponent<UI2DSpriteAnimation>().frames = sa.frames;
        TutorialAnimating pingPong = Order<TutorialAnimating>(pingAnim, 1f);
        pingPong.isPingPong = true;
        EngineLoop.Step();
        Play(wait, animating, pingPong);
        EngineLoop.Run(0.1f);
        ParticleManager particle = item.GetComponentInChildren<ParticleManager>();
        Assert.Equal(item.transform.position, particle.transform.position);
        Assert.True(particle.GetComponent<ParticleSystem>().isPlaying);
        Assert.Null(item.GetComponentInChildren<RainbowEffect>());
        Assert.True(sa.framesPerSecond == -20 && !sa.loop);
        EngineLoop.Run(0.5f);
        Assert.False(particle.gameObject.activeSelf);
        Assert.Equal(target.gameObject, item.GetComponentInChildren<RainbowEffect>().m_LightningBolt.EndObject);
        Assert.Equal("f0", anim.SpriteRenderer.sprite.name);
        Assert.Equal("f0", pingAnim.SpriteRenderer.sprite.name); // forwards to the last frame, then back
        NoExceptions();
    }

    [Fact]
    public void SectionsWaitForAllTheirOrdersThenPagesFollowAndLoop()
    {
        TutorialManager tm = Manager();
        TutorialItem[] items = new TutorialItem[4];
        // Item i is timed times[i] and placed in section orders[i]; the inner loop gives page 0
        // items 0 to 2 and page 1 item 3.
        float[] times = { 0.2f, 0.5f, 0.2f, 0.2f };
        int[] orders = { 0, 0, 2, 0 }; // page 0: two orders in section 0, none in 1, one in 2; page 1: one
        for (int p = 0; p < 2; p++)
        {
            TutorialPase pase = new GameObject("Pase" + p).AddComponent<TutorialPase>();
            tm.CurrentInfo.Pases.Add(pase);
            for (int s = 0; s < 3; s++) pase.SectionrList.Add(new TutorialSection());
            for (int i = p * 3; i < 3 + p; i++)
            {
                items[i] = Item("Item" + i, 0, pase.transform);
                // free = false enrolls each delete in its section, so a section starts only after
                // the previous section's orders end, and empty section 1 passes at once.
                pase.SectionrList[orders[i]].OrderList.Add(Order<TutorialDelete>(items[i], times[i], orders[i], false));
            }
            pase.gameObject.SetActive(false);
        }
        // Timeline: items 0 and 1 hide at the start; section 0 ends at 0.5 s with item 1's order,
        // so item 2 is hidden by 0.6 s; page 0 ends by 0.85 s and page 1 hides item 3; by 1.1 s
        // play has looped to page 0 with items 2 and 3 showing again.
        tm.Actor();
        System.Func<string> shown = () => string.Concat(items.Select(i => i.SpriteRenderer.enabled ? "1" : "0"));
        EngineLoop.Run(0.3f);
        Assert.Equal("0011", shown());
        EngineLoop.Run(0.3f);
        Assert.Equal("0001", shown());
        EngineLoop.Run(0.25f);
        Assert.True(tm.PaseIndex == 1 && !tm.CurrentInfo.Pases[0].gameObject.activeSelf);
        Assert.Equal("0000", shown());
        EngineLoop.Run(0.25f);
        Assert.True(tm.PaseIndex == 0 && tm.CurrentInfo.Pases[0].gameObject.activeSelf);
        Assert.Equal("0011", shown());
        NoExceptions();
    }

    // Cells as "x,y" pairs; one closed line per edge (outer and holes), two vertices per rounded point.
    [Theory]
    [InlineData("2,3 2,4 2,5 3,5", 46, false)]
    [InlineData("0,0 1,0 2,0 0,1 2,1 0,2 1,2 2,2", 68, true)]
    [InlineData("0,0 1,0 2,0 0,1 1,1 2,1 0,2 1,2 2,2", 42, false)]
    [InlineData("-2,3 -2,4 -2,5 -1,5", 46, false)]
    public void BorderOutlinesThePoints(string cells, int vertices, bool hole)
    {
        // Each "x,y" entry becomes a Point; the cases are an L of four cells, a 3 by 3 ring around
        // an empty centre, a full 3 by 3, and the same L moved to negative x.
        var points = cells.Split(' ').Select(c => c.Split(',')).Select(c => new Point { x = int.Parse(c[0]), y = int.Parse(c[1]) }).ToList();
        GameObject go = new GameObject("Border");
        go.AddComponent<MeshFilter>();
        Border border = go.AddComponent<Border>();
        // The vertex checks below read positions in cell units, with the ring's empty centre cell
        // lying around point (1, 1).
        border.BlockPixel = 100;
        border.SetBorderMesh(points);
        Mesh mesh = go.GetComponent<MeshFilter>().sharedMesh;
        Assert.True(mesh.vertices.Length == vertices && mesh.uv.Length == vertices);
        if (cells.StartsWith("2,3")) // nothing inside the notch of the L
            Assert.DoesNotContain(mesh.vertices, p => p.x > 2.75f && p.y < 4.25f);
        // Only the ring has vertices within 0.8 of (1, 1), from the closed line around its empty
        // centre; the full square has none there.
        Assert.Equal(hole, mesh.vertices.Any(p => Vector3.Distance(p, new Vector3(1, 1, 0)) < 0.8f));
    }
}
