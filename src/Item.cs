using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    // The two items of the last swap (the abilities of a combination read them).
    public static Item Swap_A;
    public static Item Swap_B;
    // The current touch has turned into a swap, so it is no tap.
    public static bool SwitchingTouch;
    static Item m_Touch;

    public SpriteRenderer m_SpriteRender;
    // One sprite per colour, RED first.
    public List<Sprite> List_Sprite = new List<Sprite>();

    [HideInInspector] public Board m_Board;
    [HideInInspector] public ItemType m_ItemType;
    [HideInInspector] public ColorType m_Color;
    [HideInInspector] public int m_Value;
    [HideInInspector] public ItemType m_Conbinetype;
    [HideInInspector] public bool m_BrustEffect = true;
    [HideInInspector] public bool m_BrustSound = true;

    protected MatchManager m_MatchMgr { get { return MatchManager.Instance; } }
    protected UI_ThreeMatch m_UIMgr { get { return UI_ThreeMatch.Instance; } }
    protected AbilityManager m_AbilityMgr { get { return AbilityManager.Instance; } }

    public virtual void Awake()
    {
        if (m_SpriteRender == null)
            m_SpriteRender = GetComponentInChildren<SpriteRenderer>();
    }

    public virtual void Init(Board board, ItemType type, ColorType color, int val = 0, bool copy = false)
    {
        m_Board = board;
        m_ItemType = type;
        m_Value = val;
        m_Conbinetype = ItemType.None;
        SetColor(color);
    }

    public void SetColor(ColorType color)
    {
        m_Color = color;
        SetSprite((int)color - 1);
    }

    public virtual void SetSprite(int index)
    {
        if (m_SpriteRender != null && index >= 0 && index < List_Sprite.Count)
            m_SpriteRender.sprite = List_Sprite[index];
    }

    public ColorType GetColorRandom()
    {
        List<ColorType> colors = MatchManager.Instance.m_AppearColor;
        return colors[Random.Range(0, colors.Count)];
    }

    // The kind's own burst; it calls Complete when the item may go.
    public virtual void Brust(System.Action Complete)
    {
    }

    // The burst the plain kinds share: the colour's burst effect and the sound (as m_BrustEffect/m_BrustSound allow), then Complete.
    protected void BrustComplete(System.Action Complete)
    {
        if (m_BrustEffect)
            EffectManager.Instance.GetDefaultEffect().DefaultBrustEffect(m_Board.transform.position, m_Color);
        if (m_BrustSound)
            SoundManager.Instance.PlayEffect("combo1", false);
        Complete();
    }

    public virtual void CombineBrust(ItemType combinetype, System.Action Complete)
    {
        m_Conbinetype = combinetype;
    }

    // True when swapping this item with one of combinetype runs a combination.
    public virtual bool CheckCombine(ItemType combinetype)
    {
        return false;
    }

    public virtual void MissionApply()
    {
    }

    public void OnMouseDown()
    {
        SwitchingTouch = false;
        m_Touch = m_MatchMgr.IsTouchable() ? this : null;
    }

    // Dragging from the pressed item onto a neighbour swaps the two.
    public void OnMouseEnter()
    {
        if (m_Touch == null || m_Touch == this || SwitchingTouch || !m_MatchMgr.IsTouchable())
            return;
        if (System.Math.Abs(m_Touch.m_Board.X - m_Board.X) + System.Math.Abs(m_Touch.m_Board.Y - m_Board.Y) != 1)
            return;
        SwitchingTouch = true;
        Swap_A = m_Touch;
        Swap_B = this;
        m_Touch = null;
        m_MatchMgr.Switching(Swap_A, Swap_B);
    }

    public virtual void OnMouseUp()
    {
        m_Touch = null;
        if (m_MatchMgr.m_MatchState == MatchState.Playing && m_MatchMgr.m_StepType == StepType.Wait)
            m_MatchMgr.BoardTouch(m_Board);
    }

    protected virtual void OnDisable()
    {
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
