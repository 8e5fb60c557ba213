/*
 * Scene tests for the Main screen's decorative and layout behaviour. Each test loads the scene,
 * advances the engine loop frame by frame or by whole seconds, and reads back positions, scales,
 * active flags or counts from objects found by path. Every test ends with NoExceptions. Screen
 * size and the random seed are set before loading where a result depends on them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DecorationTests : SceneTest
{
    /// <summary>
    /// Path prefix for objects under the main screen, joined with child names in the Find calls
    /// below.
    /// </summary>
    const string Home = "UIRoot/UICamera/Main/";

    /// <summary>
    /// The three fit-height cases have width/height ratios of 0.75, about 0.667 and 0.625. The two
    /// fit-width cases have ratios of 0.5625 and about 0.46.
    /// </summary>
    [Theory]
    [InlineData(768, 1024, true)]
    [InlineData(1080, 1620, true)]
    [InlineData(1200, 1920, true)]
    [InlineData(720, 1280, false)]
    [InlineData(1080, 2340, false)]
    public void UIRootFitsHeightOnlyForListedRatios(int width, int height, bool fitHeight)
    {
        // The size is set before Load so that the scene reads it while starting. The finally block
        // puts the screen back to 720x1280 even when Load throws, so the size does not carry into
        // later steps.
        EngineLoop.SetScreen(width, height);
        try { Load("Main"); }
        finally { EngineLoop.SetScreen(720, 1280); }
        UIRoot root = Find("UIRoot").GetComponent<UIRoot>();
        Assert.Equal(fitHeight, root.fitHeight);
        // fitWidth must always be the opposite of fitHeight.
        Assert.Equal(!fitHeight, root.fitWidth);
        NoExceptions();
    }

    [Fact]
    public void MenuButtonsComeOnOneByOneInListOrderAndStartOverWhenShownAgain()
    {
        Load("Main");
        GameObject[] buttons = Find(Home + "Menu").GetComponent<ObjectControl>().m_ListObj.ToArray();
        // Starts at 1, so at least one button must already be on after loading.
        int on = 1;
        for (int frame = 0; frame < 40; frame++)
        {
            int now = buttons.Count(b => b.activeSelf);
            Assert.True(buttons.Take(now).All(b => b.activeSelf), "only a leading part of the list is on");
            // The count never falls and rises by at most one per frame. For example, counts of 1,
            // 1, 2, 3, 3, 4 pass, while a jump from 1 to 3 fails.
            Assert.InRange(now, on, on + 1);
            on = now;
            EngineLoop.Step();
        }
        Assert.Equal(4, on);

        GameObject screen = Find("UIRoot/UICamera/Main");
        // Hiding the screen switches every button off. Showing it again switches on only the
        // first, so the sequence restarts.
        screen.SetActive(false);
        Assert.All(buttons, b => Assert.False(b.activeSelf));
        screen.SetActive(true);
        Assert.Equal(new[] { true, false, false, false }, buttons.Select(b => b.activeSelf));
        NoExceptions();
    }

    [Fact]
    public void SmokePuffRisesToItsPlaceThenIsPutBackAndUsedAgain()
    {
        Load("Main");
        Transform puff = Find(Home + "Chimney/Smoke0").transform;
        Assert.True(puff.gameObject.activeSelf);
        // last and lastScale hold the previous frame's values. The loop ends on the first frame
        // where the puff is off or has dropped below last.y.
        Vector3 last = puff.localPosition, lastScale = puff.localScale;
        bool ended = false;
        for (int frame = 0; frame < 600 && !ended; frame++)
        {
            EngineLoop.Step();
            // the puff is put back when its tween ends; it may be sent up again in the same frame
            ended = !puff.gameObject.activeSelf || puff.localPosition.y < last.y;
            if (!ended)
            {
                // The scale must never shrink while the puff is rising.
                Assert.True(puff.localScale.x >= lastScale.x, "grows");
                last = puff.localPosition;
                lastScale = puff.localScale;
            }
        }
        Assert.True(ended, "the puff ends");
        // The last position before the reset must be within 2 units of (20, 120, 0).
        Assert.True(Vector3.Distance(last, new Vector3(20, 120, 0)) < 2f, "it reached the move position: " + last);
        Assert.Equal(Vector3.zero, puff.localPosition);
        // After the reset the scale x is 0.2, compared to 3 decimal places.
        Assert.Equal(0.2f, puff.localScale.x, 3);

        // Waits up to 600 frames for the puff to be on again and above y = 0.
        for (int frame = 0; frame < 600 && !(puff.gameObject.activeSelf && puff.localPosition.y > 0); frame++) EngineLoop.Step();
        Assert.True(puff.gameObject.activeSelf && puff.localPosition.y > 0, "the puff is sent up again");
        NoExceptions();
    }

    [Fact]
    public void NoticeAddsItsTextOnceEachTimeItIsShown()
    {
        Load("Main");
        GameObject notice = Find(Home + "Notice");
        Assert.Single(notice.GetComponent<UITextList>().paragraphs);
        notice.SetActive(false);
        notice.SetActive(true);
        // Switching the notice off and on adds exactly one more paragraph, taking the count from 1
        // to 2.
        Assert.Equal(2, notice.GetComponent<UITextList>().paragraphs.Count);
        NoExceptions();
    }

    [Fact]
    public void LotusSwingsAroundItsHomeAndNeverDriftsAway()
    {
        // A fixed seed makes the random swings the same on every run.
        UnityEngine.Random.InitState(7);
        Load("Main");
        GameManager.Instance.m_WorldMap.SetActive(true);
        Transform lotus = Find("World/WorldMap/Lotus").transform;
        // Both bounds start at 120, so the observed range always includes x = 120. The assertions
        // then require a swing of 10 to 30 units on each side of it.
        float min = 120, max = 120;
        for (int second = 0; second < 200; second++)
        {
            // One sample per simulated second, 200 samples in all.
            EngineLoop.Run(1f);
            min = System.Math.Min(min, lotus.localPosition.x);
            max = System.Math.Max(max, lotus.localPosition.x);
        }
        Assert.InRange(min, 90f, 110f);
        Assert.InRange(max, 130f, 150f);
        NoExceptions();
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(2, 1)]
    public void MatchCoversEdgeTheBoardsFirstAndLastRows(int topEmpty, int bottomEmpty)
    {
        Load("Main");
        EngineLoop.Run(2f);
        GameManager.Instance.SetGameState(GAMESTATE.ThreeMatch);
        GameManager.Instance.GameStart(1);
        EngineLoop.Run(0.1f);
        MatchManager match = MatchManager.Instance;
        UIBlock block = Find("UIRoot/UICamera/ThreeMatch/UIBlock").GetComponent<UIBlock>();
        Assert.True(block.gameObject.activeInHierarchy);
        // The empty row counts are changed, then the block is switched off and on so it is shown
        // again with them.
        match.TopEmptyCnt = topEmpty;
        match.BottomEmptyCnt = bottomEmpty;
        block.gameObject.SetActive(false);
        block.gameObject.SetActive(true);

        // A 320 unit offset, scaled into world units by the UIRoot's y scale.
        float half = 320 * Find("UIRoot").transform.localScale.y;
        Camera ui = GameManager.Instance.UICamera, cam = GameManager.Instance.MatchCamera;
        // Index row * 9 is the first cell of that row on the 9-wide board. With topEmpty = 2 it is
        // cell 18, and with bottomEmpty = 1 the last row is (8 - 1) * 9 = 63. The 0.36 offsets
        // move to the top and bottom edges of the cell.
        float firstRowTop = match.m_ListBoard[topEmpty * 9].transform.position.y + 0.36f;
        float lastRowBottom = match.m_ListBoard[(8 - bottomEmpty) * 9].transform.position.y - 0.36f;
        // The board edge, seen through the match camera, and the cover sprite's edge, seen through
        // the UI camera, must land on the same screen y to 2 decimal places.
        Assert.Equal(cam.WorldToScreenPoint(new Vector3(0, firstRowTop, 0)).y, ui.WorldToScreenPoint(block.Top_spr.transform.position - new Vector3(0, half, 0)).y, 2);
        Assert.Equal(cam.WorldToScreenPoint(new Vector3(0, lastRowBottom, 0)).y, ui.WorldToScreenPoint(block.Bottom_spr.transform.position + new Vector3(0, half, 0)).y, 2);
        NoExceptions();
    }
}
