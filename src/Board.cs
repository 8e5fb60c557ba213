using System.Collections.Generic;
using UnityEngine;

// One cell of the match field at column X, row Y (row 0 on top).
public class Board : MonoBehaviour
{
    public static bool isTutorialSeed = false;
    public static List<ColorType> List_Seed = new List<ColorType>();
    public static List<BottleCagePanel> m_ListBottlePanel = new List<BottleCagePanel>();

    // Offsets by SQR_DIR: NONE, TOP, BOTTOM, LEFT, RIGHT, TOPRIGHT, TOPLEFT, BOTTOMLEFT, BOTTOMRIGHT.
    static readonly int[] DirX = { 0, 0, 0, -1, 1, 1, -1, -1, 1 };
    static readonly int[] DirY = { 0, -1, 1, 0, 0, -1, -1, 1, 1 };

    public int X;
    public int Y;

    [HideInInspector] public Item m_Item;
    [HideInInspector] public Item CoveyerItem;
    [HideInInspector] public List<Panel> m_ListPanel = new List<Panel>();
    [HideInInspector] public ItemType m_NextItemType;
    [HideInInspector] public bool m_ItemBrusting;
    [HideInInspector] public bool m_MatchingCheck;
    [HideInInspector] public bool m_IsJamBoard;
    [HideInInspector] public bool m_IsCakeBoard;
    [HideInInspector] public bool IsNowItemBrust;
    [HideInInspector] public bool IsItemHaveNextItem;

    public bool IsItemExist { get { return m_Item != null; } }

    public Board this[SQR_DIR dir]
    {
        get
        {
            int x = X + DirX[(int)dir], y = Y + DirY[(int)dir];
            return MatchManager.Instance.m_ListBoard.Find(b => b.X == x && b.Y == y);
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
        return MatchManager.Instance.m_ListBoard.FindAll(b => System.Math.Max(System.Math.Abs(b.X - X), System.Math.Abs(b.Y - Y)) == range);
    }

    // The ring of boards range cells away from the 2x2 block whose top left is this board.
    public List<Board> GetBoardAround2X2(int range)
    {
        return MatchManager.Instance.m_ListBoard.FindAll(b => System.Math.Max(Gap(b.X, X), Gap(b.Y, Y)) == range);
    }

    static int Gap(int v, int lo)
    {
        return v < lo ? lo - v : v > lo + 1 ? v - lo - 1 : 0;
    }

    public void Brust(bool effect = true, float delay = 0f, bool combine = false, bool force = false)
    {
    }

    public void CombineBrust(ItemType type)
    {
    }

    public void GenItem(ItemType type, ColorType color, int val = 0, bool copy = false, bool effect = false, bool instant = false)
    {
    }

    public void ItemDestroy()
    {
        if (m_Item != null)
            m_Item.Destroy();
        m_Item = null;
    }

    public void JamPanelCreate(float delay = 0f)
    {
    }

    public bool JamPanelCreateCountinue(bool jam)
    {
        return jam;
    }
}
