using System.Collections.Generic;
using UnityEngine;

public class Panel : MonoBehaviour
{
    public SpriteRenderer m_SpriteRender;
    public List<Sprite> List_Sprite = new List<Sprite>();

    [HideInInspector] public Board m_Board;
    [HideInInspector] public PanelType m_PanelType;
    [HideInInspector] public int Defence;
    [HideInInspector] public int Value;

    public virtual void Init(Board board, PanelType type, int def, int val, string addInfo)
    {
        m_Board = board;
        m_PanelType = type;
        Defence = def;
        Value = val;
        if (board != null && !board.m_ListPanel.Contains(this))
            board.m_ListPanel.Add(this);
    }

    // Complete(broken, panel); a panel with no rule of its own is not broken.
    public virtual void Brust(Board arroundRoot, System.Action<bool, Panel> Complete)
    {
        Complete(false, this);
    }

    public virtual void MissionApply()
    {
    }

    public virtual void SetSprite(int def)
    {
    }

    public virtual void AddAction()
    {
    }

    public virtual void Create()
    {
    }
}
