using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    public static Item Swap_A;
    public static Item Swap_B;
    public static bool SwitchingTouch;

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

    public virtual void Brust(System.Action Complete)
    {
    }

    public virtual void CombineBrust(ItemType combinetype, System.Action Complete)
    {
        m_Conbinetype = combinetype;
    }

    public virtual bool CheckCombine(ItemType combinetype)
    {
        return false;
    }

    public virtual void MissionApply()
    {
    }

    public virtual void OnMouseUp()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
