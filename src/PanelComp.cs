/*
 * Holds a panel's type, sort and defence, plus a Value hidden from the Inspector.
 */
using UnityEngine;

public class PanelComp : Comp
{
    public PanelType m_PanelType;
    public PanelSort m_PanelSort;
    public int Defence;

    [HideInInspector]
    public int Value;
}
