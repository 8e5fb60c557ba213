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

    // The layer the editor puts the kind on (EBoard): floor, mission floor, block, front (cages, creators), warp.
    public PanelSort m_Sort
    {
        get
        {
            switch (m_PanelType)
            {
                case PanelType.Default_Full: case PanelType.Default_Empty: case PanelType.Creator_Empty: return PanelSort.B_Default;
                case PanelType.Jam: case PanelType.Wafer_floor: return PanelSort.B_Bottom;
                case PanelType.Bottle_Cage: case PanelType.Ice_Cage: case PanelType.Lolly_Cage: return PanelSort.I_Front;
                case PanelType.JellyBearStart: case PanelType.FoodArrive: case PanelType.Warp_Out: case PanelType.Warp_In: return PanelSort.B_Upper;
            }
            return m_PanelType >= PanelType.Creator_Key_TimeBomb && m_PanelType <= PanelType.Creator_Food ? PanelSort.I_Front : PanelSort.I_Back;
        }
    }

    // Whether an item can stand on the cell with this panel (PanelManager's table, as in the editor).
    public bool ItemExist { get { return PanelManager.Instance.Dic_PanelInfo[m_PanelType].ItemExist; } }

    public virtual void Init(Board board, PanelType type, int def, int val, string addInfo)
    {
        m_Board = board;
        m_PanelType = type;
        Defence = def;
        Value = val;
        transform.localPosition = new Vector3(0f, 0f, -0.1f * (int)m_Sort);
        if (!board.m_ListPanel.Contains(this))
            board.m_ListPanel.Add(this);
    }

    // Complete(hit, panel): hit when the panel took the blow; the board takes it away once its Defence is spent.
    // arroundRoot: the board whose bursting item hit it from beside, or null for a hit on its own board.
    public virtual void Brust(Board arroundRoot, System.Action<bool, Panel> Complete)
    {
        Defence--;
        SetSprite(Defence);
        Complete(true, this);
    }

    public virtual void MissionApply()
    {
    }

    // One sprite per defence left, the first for the last one.
    public virtual void SetSprite(int def)
    {
        if (m_SpriteRender != null && def > 0 && def <= List_Sprite.Count)
            m_SpriteRender.sprite = List_Sprite[def - 1];
    }

    public virtual void AddAction()
    {
    }

    public virtual void Create()
    {
    }
}
