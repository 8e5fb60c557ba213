/*
 * Runs one match-three stage. StartGame builds the grid of boards, panels and starting items from
 * the stage data and enters the Wait step. From then on Update drives a small state machine:
 * SetStep picks a BaseStep from m_DicStep, the next frame calls its Step_Play once, and each later
 * frame calls Step_Process until the step calls SetStep again. A player swap (Co_Switching) costs
 * a move only when it makes a line or a combination, and then hands over to the Matching step;
 * MatchCheck, Gravity and IsSettled are the public pieces for bursting lines, refilling and
 * telling when the field is still. Shuffling, hints, the focus marks, scoring and the end of a
 * stage share the same board list and flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MatchManager : MonoBehaviour
{
    public static MatchManager Instance;

    /// <summary>
    /// Seconds that a swap, a swap back or a shuffle move takes; Co_Switching waits this long
    /// before it tests the swap.
    /// </summary>
    const float SwapTime = 0.2f;
    /// <summary>
    /// Seconds for one item, new ones included, to drop into place during a Gravity call.
    /// </summary>
    const float FallTime = 0.1f;
    // Time with no burst before the field counts as still (line shots burst a cell every 0.08 s).
    const float QuietTime = 0.2f;

    public GameObject GameField;
    // Prefabs by ItemType and PanelType; a kind with no prefab of its own takes the Normal item's.
    public List<GameObject> List_ItemPrefab = new List<GameObject>();
    public List<GameObject> List_PanelPrefab = new List<GameObject>();
    public GameObject PF_Focus;

    /// <summary>
    /// Every cell in row-major order (index = X + Y * MaxX), so m_ListBoard[i] lines up with the
    /// stage arrays and the focus indices.
    /// </summary>
    public List<Board> m_ListBoard = new List<Board>();
    /// <summary>
    /// Colours that may appear, taken from the stage's appearColor flags; flag i stands for
    /// ColorType i + 1.
    /// </summary>
    public List<ColorType> m_AppearColor = new List<ColorType>();

    public Stage m_Stage;
    public int m_StageNumber;
    public MatchState m_MatchState;
    public StepType m_StepType;
    public TouchState m_TouchState;
    public FailType m_FailType;

    /// <summary>
    /// Moves left: set to the stage's move count, then lowered by one for each accepted swap.
    /// </summary>
    public int m_MoveCount;
    public int m_Score;
    public int m_Combo;
    public int m_MaxCombo;
    public int m_Star;

    public bool m_IsFocus;
    public bool isSwitching;
    public bool SpecialEffect;
    /// <summary>
    /// Rows, counted in from the top edge (and from the bottom edge for BottomEmptyCnt), in which
    /// no board has a Default_Full panel; StartGame computes both.
    /// </summary>
    public int TopEmptyCnt;
    public int BottomEmptyCnt;
    // The swap the last hint showed.
    public List<Board> m_ListHint = new List<Board>();

    /// <summary>
    /// One step object per StepType, made once in Awake and reused for every game.
    /// </summary>
    Dictionary<StepType, BaseStep> m_DicStep = new Dictionary<StepType, BaseStep>();
    BaseStep m_Step;
    /// <summary>
    /// Set by SetStep so that Update calls Step_Play once, on the next frame, before any
    /// Step_Process.
    /// </summary>
    bool m_StepPlay;
    /// <summary>
    /// Once the focus marks have been removed, FocusShow never shows them again in this game.
    /// </summary>
    bool m_FocusDone;
    /// <summary>
    /// The Time.time until which items are still tweening; MoveWait only ever pushes it later.
    /// </summary>
    float m_MoveEnd;
    /// <summary>
    /// Time of the last burst; it starts at -1 so a fresh game already counts as quiet.
    /// </summary>
    float m_LastBrust = -1f;
    List<GameObject> m_ListFocusObj = new List<GameObject>();

    void Awake()
    {
        Instance = this;

        m_DicStep[StepType.Wait] = new WaitStep();
        m_DicStep[StepType.Shuffling] = new ShufflingStep();
        m_DicStep[StepType.Matching] = new MatchingStep();
        m_DicStep[StepType.TimeBomb] = new TimeBombStep();
        // Covers each StepType value from IceCream up to, but not including, Mission, and gives
        // each step the StepType after it; the range depends on the enum's order, and the
        // ConveyerBelt entry set next replaces any PassStep made for it here.
        for (StepType s = StepType.IceCream; s < StepType.Mission; s++)
            m_DicStep[s] = new PassStep(s + 1);
        m_DicStep[StepType.ConveyerBelt] = new ConveyerBeltStep();
        m_DicStep[StepType.Mission] = new MissionStep();
        m_DicStep[StepType.Clear] = new BaseStep();
        m_DicStep[StepType.Fail] = new BaseStep();
    }

    void Update()
    {
        // There is no step until StartGame reaches SetStep.
        if (m_Step == null)
            return;
        if (m_StepPlay)
        {
            m_StepPlay = false;
            // m_StepPlay is cleared before Step_Play, so a SetStep made inside Step_Play schedules
            // the new step's Step_Play for the next frame.
            m_Step.Step_Play();
        }
        else
            m_Step.Step_Process();
    }

    public void StartGame(int stage, int set = 0)
    {
        // Stops any swap or shuffle coroutine from the previous game before that game's boards are
        // destroyed.
        StopAllCoroutines();
        foreach (Board b in m_ListBoard)
            Destroy(b.gameObject);
        m_ListBoard.Clear();
        m_ListFocusObj.Clear();
        // With no step, Update does nothing while the field is rebuilt; SetStep at the end starts
        // it again.
        m_Step = null;

        m_Stage = DataManager.LoadStage(stage, set);
        m_StageNumber = stage;
        m_MatchState = MatchState.PrepareGame;
        m_TouchState = TouchState.Switching;
        m_AppearColor.Clear();
        // For example, the flags {true, false, true} give RED and GREEN.
        for (int i = 0; i < m_Stage.appearColor.Length; i++)
            if (m_Stage.appearColor[i])
                m_AppearColor.Add((ColorType)(i + 1));
        m_MoveCount = m_Stage.move;
        m_Score = m_Combo = m_MaxCombo = m_Star = 0;
        m_FailType = FailType.None;
        m_IsFocus = m_FocusDone = isSwitching = SpecialEffect = false;
        m_ListHint.Clear();
        Item.Swap_A = Item.Swap_B = null;

        // Cleared first, so seed colours from an earlier stage never reach StartColor.
        Board.isTutorialSeed = false;
        Board.List_Seed.Clear();
        TutorialManager.Instance.Tutorial_Start(stage);

        // One board per cell in row-major order; for example, if MaxX were 9, i = 20 would give X
        // 2, Y 2.
        for (int i = 0; i < MatchDefine.MaxX * MatchDefine.MaxY; i++)
        {
            GameObject go = new GameObject(i.ToString());
            go.transform.SetParent(GameField.transform, false);
            Board board = go.AddComponent<Board>();
            board.X = i % MatchDefine.MaxX;
            board.Y = i / MatchDefine.MaxX;
            // Columns are centred using integer division, so column MaxX / 2 sits at x 0, and rows
            // run downward from y 0.
            go.transform.localPosition = new Vector3((board.X - MatchDefine.MaxX / 2) * MatchDefine.BoardWidth, -board.Y * MatchDefine.BoardHeight, 0f);
            m_ListBoard.Add(board);
        }
        foreach (Board b in m_ListBoard)
            foreach (PanelData pd in m_Stage.panels[b.X + b.Y * MatchDefine.MaxX].listinfo)
                b.AddPanel(pd.paneltype, pd.defence, pd.value, pd.addData);
        // Items are placed in row-major order, so the left and top neighbours that StartColor
        // checks already hold their items.
        foreach (Board b in m_ListBoard)
        {
            int i = b.X + b.Y * MatchDefine.MaxX;
            // A cell gets no item when the stage lists none for it or when the board cannot hold
            // one.
            if (m_Stage.items[i] != ItemType.None && b.IsItemHold)
                b.GenItem(m_Stage.items[i], m_Stage.colors[i] == ColorType.Rnd ? StartColor(b) : m_Stage.colors[i], 0, false, false, true);
        }

        TopEmptyCnt = BottomEmptyCnt = 0;
        // For example, if rows 0 and 1 have no Default_Full panel and row 2 has one, TopEmptyCnt
        // becomes 2.
        while (TopEmptyCnt < MatchDefine.MaxY && EmptyRow(TopEmptyCnt))
            TopEmptyCnt++;
        // The limit MaxY - TopEmptyCnt keeps the bottom count from counting again any rows already
        // counted from the top.
        while (BottomEmptyCnt < MatchDefine.MaxY - TopEmptyCnt && EmptyRow(MatchDefine.MaxY - 1 - BottomEmptyCnt))
            BottomEmptyCnt++;

        MissionManager.Instance.Init(m_Stage.missionInfo);
        UI_ThreeMatch.Instance.GameInfoSetting(MissionManager.Instance.m_ListMission);
        GameManager.Instance.playstatechk = true;
        GameManager.Instance.gameresultchk = false;
        Debug.Log("StartGame stage " + stage + " moves " + m_MoveCount);

        m_MatchState = MatchState.Playing;
        SetStep(StepType.Wait);
    }

    bool EmptyRow(int y)
    {
        // True when no board in row y has a Default_Full panel.
        return m_ListBoard.FindAll(b => b.Y == y).TrueForAll(b => !b.m_ListPanel.Exists(p => p.m_PanelType == PanelType.Default_Full));
    }

    // A random colour for the starting board that makes no line of three.
    ColorType StartColor(Board b)
    {
        // In a seeded tutorial the seed decides every starting colour.
        if (Board.isTutorialSeed && Board.List_Seed.Count > 0)
            return b.GetSeedColor();
        List<ColorType> colors = m_AppearColor.FindAll(c => !MakesLine(b, c));
        // Falls back to the seed colour when every colour that may appear would make a line.
        return colors.Count > 0 ? colors[Random.Range(0, colors.Count)] : b.GetSeedColor();
    }

    // c at b makes a line of three with the two items left of it or the two above it.
    static bool MakesLine(Board b, ColorType c)
    {
        // Only the left and top neighbours are checked, because callers fill cells in row-major
        // order; && binds tighter than ||, so this reads as (two to the left) or (two above).
        return Same(b[SQR_DIR.LEFT], c) && Same(b[SQR_DIR.LEFT][SQR_DIR.LEFT], c) || Same(b[SQR_DIR.TOP], c) && Same(b[SQR_DIR.TOP][SQR_DIR.TOP], c);
    }

    static bool Same(Board b, ColorType c)
    {
        // A missing board, an empty board or an item of another colour never counts as the same.
        return b != null && b.m_Item != null && b.m_Item.m_Color == c;
    }

    public GameObject GetItemPrefab(ItemType type)
    {
        // The ItemType is cast to an index, so the list needs an entry up to the type asked for; a
        // null entry falls back to the Normal prefab.
        GameObject prefab = List_ItemPrefab[(int)type];
        return prefab != null ? prefab : List_ItemPrefab[(int)ItemType.Normal];
    }

    public void SetStep(StepType step)
    {
        m_StepType = step;
        // Step_Init runs at once, while Step_Play waits for the next Update.
        m_Step = m_DicStep[step];
        m_Step.Step_Init();
        m_StepPlay = true;
    }

    public void SetMatchState(MatchState state)
    {
        m_MatchState = state;
        // Only the Shuffling state starts any work; every other state is simply stored.
        if (state == MatchState.Shuffling)
            StartCoroutine(Co_Shuffling());
    }

    public void SetTouchState(TouchState state)
    {
        m_TouchState = state;
    }

    public bool IsTouchable()
    {
        // A swap needs play in progress, the Wait step, switching mode, no swap already running
        // and no special effect running.
        return m_MatchState == MatchState.Playing && m_StepType == StepType.Wait && m_TouchState == TouchState.Switching && !isSwitching && !SpecialEffect;
    }

    // A touch on a board outside switching: where the selected jelly-mon drops, or where the picked cash item is used.
    public void BoardTouch(Board board)
    {
        if (m_TouchState == TouchState.JellyMonDrop)
            JellyMon.JellyMonDrop(board);
        else if (m_TouchState == TouchState.CashItemUse)
            UI_ThreeMatch.Instance.CashItemUse(board);
    }

    // Nothing bursts, falls, swaps or acts any more.
    public bool IsSettled()
    {
        // All must hold: the tweens have finished, QuietTime has passed since the last burst, no
        // effect or swap is running, and no board is bursting or waiting to burst.
        return Time.time >= m_MoveEnd && Time.time - m_LastBrust >= QuietTime && !SpecialEffect && !isSwitching
            && m_ListBoard.TrueForAll(b => !b.m_ItemBrusting && b.m_BrustWait == 0);
    }

    public void MoveWait(float time)
    {
        // Max keeps the longest pending wait; for example, at time 5, a call with 0.1 followed by
        // one with 0.05 leaves 5.1.
        m_MoveEnd = System.Math.Max(m_MoveEnd, Time.time + time);
    }

    // A burst out of the matching flow (an ability, a jelly-mon) brings the flow back to matching.
    public void OnBrust()
    {
        m_LastBrust = Time.time;
        // During Matching only the time is recorded; after a clear or a fail the step is left
        // alone.
        if (m_MatchState == MatchState.Playing && m_StepType != StepType.Matching)
            SetStep(StepType.Matching);
    }

    public void AddScore()
    {
        // A combo of 0 scores like a combo of 1: each call adds 10 at combo 0 or 1, and 30 at
        // combo 3.
        m_Score += 10 * System.Math.Max(1, m_Combo);
        UI_ThreeMatch.Instance.InfoUpdate();
    }

    public void ComboPlus()
    {
        m_Combo++;
        m_MaxCombo = System.Math.Max(m_MaxCombo, m_Combo);
    }

    public void Switching(Item a, Item b)
    {
        StartCoroutine(Co_Switching(a, b));
    }

    IEnumerator Co_Switching(Item a, Item b)
    {
        isSwitching = true;
        m_ListHint.Clear();
        // The two boards are kept so that the swap back works on the same cells.
        Board ba = a.m_Board, bb = b.m_Board;
        SwapItem(ba, bb);
        yield return new WaitForSeconds(SwapTime);
        // combineB is tested only when a does not combine, so at most one combination runs and a
        // takes precedence.
        bool combineA = a.CheckCombine(b.m_ItemType), combineB = !combineA && b.CheckCombine(a.m_ItemType);
        // The swap stands when it combines, or when either swapped cell now lies in a line of
        // three.
        if (combineA || combineB || HasMatch(ba) || HasMatch(bb))
        {
            // An accepted swap costs one move, restarts the combo count and brings every time bomb
            // one count nearer.
            m_MoveCount--;
            m_Combo = 0;
            foreach (Board board in m_ListBoard)
                if (board.m_Item is TimeBombItem)
                    ((TimeBombItem)board.m_Item).m_TimeBombCnt--;
            // The first accepted move removes the focus marks for the rest of the game.
            FocusInit();
            UI_ThreeMatch.Instance.InfoUpdate();
            isSwitching = false;
            // Matching is set before the combination starts, so if its bursts call OnBrust, the
            // step is already Matching and is not set again.
            SetStep(StepType.Matching);
            if (combineA)
                a.m_Board.CombineBrust(b.m_ItemType);
            else if (combineB)
                b.m_Board.CombineBrust(a.m_ItemType);
        }
        else
        {
            // With no line and no combination the items swap back, and touch opens again only
            // after that tween.
            SwapItem(ba, bb);
            yield return new WaitForSeconds(SwapTime);
            isSwitching = false;
        }
    }

    void SwapItem(Board a, Board b)
    {
        Item item = a.m_Item;
        a.SetItem(b.m_Item, SwapTime);
        b.SetItem(item, SwapTime);
    }

    static ColorType MatchColor(Board b)
    {
        // An empty or bursting cell, or a position off the grid, has no colour, so it breaks any
        // line.
        return b == null || b.m_Item == null || b.m_ItemBrusting ? ColorType.None : b.m_Item.m_Color;
    }

    // The length of the line of one colour through the board, along its row or its column.
    int MatchRun(Board b, bool row)
    {
        // Counts the board plus the same-colour neighbours on both sides; for example, R R [R] G
        // along a row gives 3.
        ColorType c = MatchColor(b);
        if (c == ColorType.None)
            return 0;
        int n = 1;
        for (Board o = b[row ? SQR_DIR.LEFT : SQR_DIR.TOP]; MatchColor(o) == c; o = o[row ? SQR_DIR.LEFT : SQR_DIR.TOP]) n++;
        for (Board o = b[row ? SQR_DIR.RIGHT : SQR_DIR.BOTTOM]; MatchColor(o) == c; o = o[row ? SQR_DIR.RIGHT : SQR_DIR.BOTTOM]) n++;
        return n;
    }

    bool HasMatch(Board b)
    {
        return MatchRun(b, true) >= 3 || MatchRun(b, false) >= 3;
    }

    // The lines of three or more of one colour: first those in rows (rows of them), then those in columns.
    List<List<Board>> FindRuns(out int rows)
    {
        List<List<Board>> runs = new List<List<Board>>();
        rows = 0;
        foreach (SQR_DIR dir in new[] { SQR_DIR.RIGHT, SQR_DIR.BOTTOM })
        {
            // A board whose back neighbour has the same colour is skipped, so each line is listed
            // once, from its first board.
            SQR_DIR back = dir == SQR_DIR.RIGHT ? SQR_DIR.LEFT : SQR_DIR.TOP;
            foreach (Board b in m_ListBoard)
            {
                ColorType c = MatchColor(b);
                if (c == ColorType.None || MatchColor(b[back]) == c)
                    continue;
                List<Board> run = b.GetBoardDir(dir);
                // The run is cut at the first board of another colour.
                int n = run.FindIndex(o => MatchColor(o) != c);
                if (n >= 0)
                    run.RemoveRange(n, run.Count - n);
                if (run.Count >= 3)
                    runs.Add(run);
            }
            // rows marks where the row lines end: indices below it are rows, the rest are columns.
            if (dir == SQR_DIR.RIGHT)
                rows = runs.Count;
        }
        return runs;
    }

    // Bursts every line of three or more. Lines sharing a board burst together and leave a special item:
    // five in a line a Rainbow, a row and a column crossing (L or T) a Bomb, four in a line a Line_X or Line_Y.
    public bool MatchCheck()
    {
        int rows;
        List<List<Board>> runs = FindRuns(out rows);
        if (runs.Count == 0)
            return false;
        // One combo step per call that finds any line, however many lines burst.
        ComboPlus();
        // used marks each line already placed in a group.
        bool[] used = new bool[runs.Count];
        for (int i = 0; i < runs.Count; i++)
        {
            if (used[i])
                continue;
            used[i] = true;
            List<int> group = new List<int> { i };
            // Grows the group breadth-first: a line joins when it shares a board with any line
            // already in the group, so a chain of crossing lines becomes one group.
            for (int g = 0; g < group.Count; g++)
                for (int j = 0; j < runs.Count; j++)
                    if (!used[j] && runs[j].Exists(runs[group[g]].Contains))
                    {
                        used[j] = true;
                        group.Add(j);
                    }
            List<Board> boards = new List<Board>();
            int longest = 0;
            foreach (int g in group)
            {
                longest = System.Math.Max(longest, runs[g].Count);
                foreach (Board b in runs[g])
                    if (!boards.Contains(b))
                        boards.Add(b);
            }
            // A group counts as crossing when it holds both a row line and a column line.
            bool cross = group.Exists(g => g < rows) && group.Exists(g => g >= rows);
            // For example, a row of 3 crossing a column of 3 (an L) gives a Bomb, a lone row of 4
            // gives Line_X, and any line of 5 gives a Rainbow even inside a cross; for a line of 4
            // the direction comes from i, the group's first line.
            ItemType special = longest >= 5 ? ItemType.Rainbow : cross ? ItemType.Bomb : longest == 4 ? (i < rows ? ItemType.Line_X : ItemType.Line_Y) : ItemType.None;
            if (special != ItemType.None)
            {
                // where the swapped item stands, else where the lines cross, else the first that bursts
                Board spot = boards.Find(b => b.IsNowItemBrust && (b.m_Item == Item.Swap_A || b.m_Item == Item.Swap_B));
                if (spot == null && cross)
                    spot = boards.Find(b => b.IsNowItemBrust && group.FindAll(g => runs[g].Contains(b)).Count > 1);
                if (spot == null)
                    spot = boards.Find(b => b.IsNowItemBrust);
                // When no board of the group is still about to burst, no special item is made.
                if (spot != null)
                    spot.m_NextItemType = special;
            }
            // If any board of the group is a jam board, JamPanelCreate runs on every board of the
            // group.
            if (boards.Exists(b => b.m_IsJamBoard))
                foreach (Board b in boards)
                    b.JamPanelCreate();
            foreach (Board b in boards)
                b.Brust();
        }
        return true;
    }

    // One step of falling: each empty item cell takes the item of the next item cell above it, or a new item
    // when there is none above and its column is a spawn line, or from a creator met first above it. True when anything moved.
    public bool Gravity()
    {
        bool moved = false;
        // Walks from the last board backwards, bottom row first, so a lower cell is filled before
        // the cells above it are examined, and each item moves at most once per call.
        for (int i = m_ListBoard.Count - 1; i >= 0; i--)
        {
            Board b = m_ListBoard[i];
            // Only empty cells that can hold an item and are not mid-burst are filled.
            if (b.m_Item != null || !b.IsItemHold || b.m_ItemBrusting)
                continue;
            Board up = b[SQR_DIR.TOP];
            // Skips cells that cannot hold an item and stops at an item cell, at a creator, or
            // past the top edge.
            while (up != null && !up.IsItemHold && up.GetPanel<CreatorPanel>() == null)
                up = up[SQR_DIR.TOP];
            CreatorPanel creator = up == null ? null : up.GetPanel<CreatorPanel>();
            // A creator above always spawns an item; with nothing above, only a column marked as a
            // spawn line does.
            if (creator != null || up == null && m_Stage.defaultSpawnLine[b.X])
            {
                b.GenItem(creator == null ? ItemType.Normal : creator.NextItem(), ColorType.Rnd, 0, false, false, true);
                if (creator != null)
                    creator.AddAction();
                // The new item starts one cell above its board and falls into place over FallTime.
                b.m_Item.transform.localPosition = new Vector3(0f, MatchDefine.BoardHeight, Board.ItemZ);
                b.SetItem(b.m_Item, FallTime);
                moved = true;
            }
            else if (up != null && up.IsSwappable)
            {
                Item item = up.m_Item;
                up.m_Item = null;
                b.SetItem(item, FallTime);
                moved = true;
            }
        }
        return moved;
    }

    // A swap that makes a line or a combination, or null.
    List<Board> FindMove()
    {
        // Each board is paired with its right and lower neighbours, so every adjacent pair is
        // tried once.
        foreach (Board b in m_ListBoard)
            foreach (SQR_DIR dir in new[] { SQR_DIR.RIGHT, SQR_DIR.BOTTOM })
            {
                Board n = b[dir];
                if (!b.IsSwappable || n == null || !n.IsSwappable)
                    continue;
                // Only the boards' m_Item fields are exchanged, with no SetItem tween, and they
                // are restored before the result is used.
                bool ok = b.m_Item.CheckCombine(n.m_Item.m_ItemType) || n.m_Item.CheckCombine(b.m_Item.m_ItemType);
                Item item = b.m_Item;
                b.m_Item = n.m_Item;
                n.m_Item = item;
                ok = ok || HasMatch(b) || HasMatch(n);
                n.m_Item = b.m_Item;
                b.m_Item = item;
                if (ok)
                    return new List<Board> { b, n };
            }
        return null;
    }

    // No swap left: the board must be shuffled.
    public bool ShufflingCheck()
    {
        return FindMove() == null;
    }

    // Moves the swappable items among their cells until no line stands and a swap is possible.
    IEnumerator Co_Shuffling()
    {
        Debug.Log("Shuffling");
        List<Board> boards = m_ListBoard.FindAll(b => b.IsSwappable);
        List<Item> items = boards.ConvertAll(b => b.m_Item);
        List<Item> placed = items;
        bool ok = false;
        int rows;
        // Up to 100 tries, each dealing the items out again in board order.
        for (int t = 0; t < 100 && !ok; t++)
        {
            List<Item> left = new List<Item>(items);
            placed = new List<Item>();
            // All the cells are emptied first, so MakesLine only sees items already dealt and any
            // cells that are not swappable.
            foreach (Board b in boards)
                b.m_Item = null;
            foreach (Board b in boards)
            {
                // Only items whose colour makes no line with the two cells to the left or the two
                // above may go here; if none fits, the try ends early.
                List<Item> fit = left.FindAll(it => !MakesLine(b, it.m_Color));
                if (fit.Count == 0)
                    break;
                placed.Add(fit[Random.Range(0, fit.Count)]);
                // Puts the chosen item on the board and removes it from the items still to deal.
                left.Remove(b.m_Item = placed[placed.Count - 1]);
            }
            // A try succeeds only when every item was placed, no line stands anywhere and some
            // swap exists.
            ok = left.Count == 0 && FindRuns(out rows).Count == 0 && FindMove() != null;
        }
        // After 100 failed tries the items return to their old boards, and the game fails once the
        // tween ends.
        if (!ok)
            placed = items;
        for (int i = 0; i < boards.Count; i++)
            boards[i].SetItem(placed[i], SwapTime);
        yield return new WaitForSeconds(SwapTime);
        if (!ok)
        {
            GameFail(FailType.ShufflingOver);
            yield break;
        }
        m_MatchState = MatchState.Playing;
        SetStep(StepType.Wait);
    }

    public void HintOffer()
    {
        // The first move found in board order, so the same hint comes back while the field is
        // unchanged.
        m_ListHint = FindMove() ?? new List<Board>();
        foreach (Board b in m_ListHint)
        {
            Sequence seq = DOTween.Sequence();
            // Each board of the pair pulses up to 1.2 scale and back, over half a second in all.
            seq.Append(b.m_Item.transform.DOScale(1.2f, 0.25f));
            seq.Append(b.m_Item.transform.DOScale(1f, 0.25f));
        }
        if (m_ListHint.Count > 0)
            Debug.Log("Hint " + m_ListHint[0].name + " <-> " + m_ListHint[1].name);
    }

    // The stage's focus cells are marked until the first move (or until what they hold is used).
    public void FocusShow()
    {
        // Shown at most once per game, and only when the stage lists focus cells.
        if (m_FocusDone || m_IsFocus || m_Stage.focus.Count == 0)
            return;
        m_IsFocus = true;
        foreach (int i in m_Stage.focus)
        {
            // Focus entries are board indices into m_ListBoard, in row-major order.
            GameObject go = Instantiate(PF_Focus, m_ListBoard[i].transform);
            go.name = "Focus";
            m_ListFocusObj.Add(go);
        }
    }

    public void FocusInit()
    {
        foreach (GameObject go in m_ListFocusObj)
            Destroy(go);
        m_ListFocusObj.Clear();
        m_IsFocus = false;
        m_FocusDone = true;
    }

    public bool FocusContainsItem<T>() where T : Item
    {
        // True only while the marks are shown and a focus cell holds an item of type T.
        return m_IsFocus && m_Stage.focus.Exists(i => m_ListBoard[i].m_Item is T);
    }

    // Stars by the moves left: one, two with a third of them left, three with two thirds.
    public void GameClear()
    {
        SetStep(StepType.Clear);
        m_MatchState = MatchState.GameClear;
        // For example, with 30 moves and 12 left: 36 >= 30 adds one and 36 >= 60 does not, giving
        // 2 stars; with 20 left, 60 >= 60 also holds, giving 3.
        m_Star = 1 + (m_MoveCount * 3 >= m_Stage.move ? 1 : 0) + (m_MoveCount * 3 >= m_Stage.move * 2 ? 1 : 0);
        GameManager game = GameManager.Instance;
        game.playstatechk = false;
        game.gameresultchk = true;
        Debug.Log("GameClear stage " + m_StageNumber + " stars " + m_Star + " score " + m_Score);
        EndTutorial();
        // A game started from the editor stops here, before anything is saved or reported.
        if (game.isPlayFromEditor)
            return;

        GameData data = game.m_GameData;
        StageSaveData ssd = data.SSD_GetData(m_StageNumber);
        // A stage whose best star count is still 0 counts as newly cleared.
        game.newstageclear = ssd.BestStartCnt == 0;
        // Only a better result adds stars to MyStar; for example, a best of 1 and a new result of
        // 3 adds 2.
        if (m_Star > ssd.BestStartCnt)
        {
            data.MyStar += m_Star - ssd.BestStartCnt;
            ssd.BestStartCnt = m_Star;
        }
        data.SaveData_PlayerPrefs();
        // MyBestScore is only compared here and is not updated by this method.
        if (m_Score > data.MyBestScore)
            game.GPGS_LeaderBoardUpdate(0, m_Score);
        game.GPGS_LeaderBoardUpdate(2, data.MyStar);
        game.GPGS_LeaderBoardUpdate(3, m_MaxCombo);
        game.GPGS_AchivenmentCompare(0, m_StageNumber);
        game.GPGS_AchivenmentCompare(2, data.MyStar);
        game.GPGS_AchivenmentCompare(3, m_MaxCombo);
        game.GPGS_AchivenmentCompare(4, m_Score);
        // back on the world map, which marks the stage picked on it
        StageItemManager map = StageItemManager.Instance;
        if (map != null && (map.stageclickchk || map.nextplaychk))
        {
            game.SetGameState(GAMESTATE.WorldMap);
            map.StageSartSetting(m_Star);
        }
    }

    public void GameFail(FailType type)
    {
        // The Fail step and state are set before the tutorial ends.
        SetStep(StepType.Fail);
        m_MatchState = MatchState.GameFail;
        m_FailType = type;
        GameManager.Instance.playstatechk = false;
        GameManager.Instance.gameresultchk = true;
        Debug.Log("GameFail stage " + m_StageNumber + " " + type);
        EndTutorial();
    }

    // The stage's tutorial ends with the stage, however it ended (a skip has already cleared isTutorial), so its pages
    // go and the next stage loads its own.
    void EndTutorial()
    {
        TutorialManager.Instance.Tutorial_End();
    }
}
