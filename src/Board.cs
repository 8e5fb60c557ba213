using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

// One cell of the match field at column X, row Y (row 0 on top), named by its index X + Y * 9 under GameField;
// its panels and its item ("Item") are its children.
public class Board : MonoBehaviour
{
    // Tutorial colour seeds: random colours are taken from here first while isTutorialSeed is set.
    public static bool isTutorialSeed = false;
    public static List<ColorType> List_Seed = new List<ColorType>();
    public static List<BottleCagePanel> m_ListBottlePanel = new List<BottleCagePanel>();

    public const float ItemZ = -0.25f;

    // Offsets by SQR_DIR: NONE, TOP, BOTTOM, LEFT, RIGHT, TOPRIGHT, TOPLEFT, BOTTOMLEFT, BOTTOMRIGHT.
    static readonly int[] DirX = { 0, 0, 0, -1, 1, 1, -1, -1, 1 };
    static readonly int[] DirY = { 0, -1, 1, 0, 0, -1, -1, 1, 1 };

    public int X;
    public int Y;

    [HideInInspector] public Item m_Item;
    [HideInInspector] public Item CoveyerItem;
    [HideInInspector] public List<Panel> m_ListPanel = new List<Panel>();
    // The item the board gets once its bursting item has gone.
    [HideInInspector] public ItemType m_NextItemType;
    [HideInInspector] public bool m_ItemBrusting;
    [HideInInspector] public bool m_MatchingCheck;
    // Delayed bursts still to come.
    [HideInInspector] public int m_BrustWait;

    MatchManager m_MatchMgr { get { return MatchManager.Instance; } }

    public bool IsItemExist { get { return m_Item != null; } }
    public bool IsItemHaveNextItem { get { return m_NextItemType != ItemType.None; } }
    public bool m_IsJamBoard { get { return GetPanel<JamPanel>() != null; } }
    public bool m_IsCakeBoard { get { return GetPanel<CakePanel>() != null; } }
    public bool IsItemHold { get { return m_ListPanel.TrueForAll(p => p.ItemExist); } }
    // A front panel (a cage) keeps the item in place and takes the hits meant for it.
    public bool IsItemFixed { get { return m_ListPanel.Exists(p => p.m_Sort == PanelSort.I_Front); } }
    // The item goes with the next hit.
    public bool IsNowItemBrust { get { return m_Item != null && !m_ItemBrusting && !IsItemFixed; } }
    public bool IsSwappable { get { return IsNowItemBrust; } }

    public Board this[SQR_DIR dir]
    {
        get
        {
            int x = X + DirX[(int)dir], y = Y + DirY[(int)dir];
            if (x < 0 || y < 0 || x >= MatchDefine.MaxX || y >= MatchDefine.MaxY)
                return null;
            return m_MatchMgr.m_ListBoard[x + y * MatchDefine.MaxX];
        }
    }

    public Vector3 GetBoardPos()
    {
        return transform.position;
    }

    public T GetPanel<T>() where T : Panel
    {
        return m_ListPanel.Find(p => p is T) as T;
    }

    // This board and the ones after it in that direction, at most count.
    public List<Board> GetBoardDir(SQR_DIR dir, int count = MatchDefine.MaxX)
    {
        List<Board> list = new List<Board>();
        for (Board b = this; b != null && list.Count < count; b = b[dir])
            list.Add(b);
        return list;
    }

    // The ring of boards range cells away.
    public List<Board> GetBoardAround(int range)
    {
        return m_MatchMgr.m_ListBoard.FindAll(b => System.Math.Max(System.Math.Abs(b.X - X), System.Math.Abs(b.Y - Y)) == range);
    }

    // The ring of boards range cells away from the 2x2 block whose top left is this board.
    public List<Board> GetBoardAround2X2(int range)
    {
        return m_MatchMgr.m_ListBoard.FindAll(b => System.Math.Max(Gap(b.X, X), Gap(b.Y, Y)) == range);
    }

    static int Gap(int v, int lo)
    {
        return v < lo ? lo - v : v > lo + 1 ? v - lo - 1 : 0;
    }

    public Panel AddPanel(PanelType type, int def, int val, string addData)
    {
        GameObject go = Instantiate(m_MatchMgr.List_PanelPrefab[(int)type], transform);
        go.name = type.ToString();
        Panel panel = go.GetComponent<Panel>();
        panel.Init(this, type, def, val, addData);
        return panel;
    }

    // A hit: a panel above the item (a block or a cage) takes it first; otherwise the item bursts (after delay),
    // hitting the floor under it (spread jam stays) and the blocks beside it. force: even a caged item goes; combine:
    // the item goes as part of a combination, without hitting its neighbours.
    public void Brust(bool effect = true, float delay = 0f, bool combine = false, bool force = false)
    {
        if (delay > 0f)
        {
            StartCoroutine(Co_Brust(effect, delay, combine, force));
            return;
        }
        m_MatchMgr.OnBrust();
        if (m_ItemBrusting)
            return;
        if (!force)
        {
            for (int i = m_ListPanel.Count - 1; i >= 0; i--)
            {
                if (m_ListPanel[i].m_Sort < PanelSort.I_Back || m_ListPanel[i].m_Sort > PanelSort.I_Front)
                    continue;
                bool hit = false;
                m_ListPanel[i].Brust(null, (h, p) => { hit = h; PanelHit(h, p); });
                if (hit)
                    return;
            }
        }
        if (m_Item == null)
            return;
        Item item = m_Item;
        m_ItemBrusting = true;
        item.m_BrustEffect = effect;
        if (!combine)
        {
            for (SQR_DIR d = SQR_DIR.TOP; d <= SQR_DIR.RIGHT; d++)
                if (this[d] != null)
                    foreach (Panel p in this[d].m_ListPanel.ToArray())
                        if (!p.ItemExist)
                            p.Brust(this, PanelHit);
        }
        foreach (Panel p in m_ListPanel.ToArray())
            if (p.m_Sort <= PanelSort.B_Bottom && !(p is JamPanel))
                p.Brust(null, PanelHit);
        item.Brust(() => ItemBrusted(item));
    }

    IEnumerator Co_Brust(bool effect, float delay, bool combine, bool force)
    {
        m_BrustWait++;
        yield return new WaitForSeconds(delay);
        m_BrustWait--;
        Brust(effect, 0f, combine, force);
    }

    // The item goes by the combination of its kind with combinetype (None: it just goes).
    public void CombineBrust(ItemType type)
    {
        if (m_Item == null || m_ItemBrusting)
            return;
        m_MatchMgr.OnBrust();
        Item item = m_Item;
        m_ItemBrusting = true;
        item.CombineBrust(type, () => ItemBrusted(item));
    }

    void ItemBrusted(Item item)
    {
        m_ItemBrusting = false;
        item.MissionApply();
        m_MatchMgr.AddScore();
        if (m_Item == item)
            m_Item = null;
        item.Destroy();
        if (m_NextItemType != ItemType.None)
        {
            GenItem(m_NextItemType, m_NextItemType == ItemType.Rainbow ? ColorType.None : item.m_Color, 0, false, true, true);
            m_NextItemType = ItemType.None;
        }
    }

    static void PanelHit(bool hit, Panel panel)
    {
        if (!hit || panel.Defence > 0)
            return;
        panel.MissionApply();
        panel.m_Board.m_ListPanel.Remove(panel);
        Destroy(panel.gameObject);
    }

    public ColorType GetSeedColor()
    {
        if (isTutorialSeed && List_Seed.Count > 0)
        {
            ColorType seed = List_Seed[0];
            List_Seed.RemoveAt(0);
            return seed;
        }
        List<ColorType> colors = m_MatchMgr.m_AppearColor;
        return colors[Random.Range(0, colors.Count)];
    }

    // instant: the item is there at full size at once (else it grows in); effect: the change effect plays.
    public void GenItem(ItemType type, ColorType color, int val = 0, bool copy = false, bool effect = false, bool instant = false)
    {
        ItemDestroy();
        if (color == ColorType.Rnd)
            color = GetSeedColor();
        GameObject go = Instantiate(m_MatchMgr.GetItemPrefab(type), transform);
        go.name = "Item";
        go.transform.localPosition = new Vector3(0f, 0f, ItemZ);
        m_Item = go.GetComponent<Item>();
        m_Item.Init(this, type, color, val, copy);
        if (effect)
            EffectManager.Instance.ItemChangeEffect(transform.position);
        if (!instant)
        {
            go.transform.localScale = Vector3.zero;
            go.transform.DOScale(1f, 0.2f);
            m_MatchMgr.MoveWait(0.2f);
        }
    }

    public void ItemDestroy()
    {
        if (m_Item != null)
            m_Item.Destroy();
        m_Item = null;
    }

    // The item comes to this board, moving over in time seconds.
    public void SetItem(Item item, float time)
    {
        m_Item = item;
        item.m_Board = this;
        item.transform.SetParent(transform);
        item.transform.DOLocalMove(new Vector3(0f, 0f, ItemZ), time);
        m_MatchMgr.MoveWait(time);
    }

    public void JamPanelCreate(float delay = 0f)
    {
        if (delay > 0f)
            StartCoroutine(Co_JamPanelCreate(delay));
        else if (!m_IsJamBoard && IsItemHold)
            AddPanel(PanelType.Jam, 1, 0, null).Create();
    }

    IEnumerator Co_JamPanelCreate(float delay)
    {
        yield return new WaitForSeconds(delay);
        JamPanelCreate();
    }

    // Along a shot: a shot carrying jam spreads it here, and a shot crossing jam carries it on.
    public bool JamPanelCreateCountinue(bool jam)
    {
        if (jam)
            JamPanelCreate();
        return jam || m_IsJamBoard;
    }
}
