/*
 * Holds an item's type and color on top of the shared Comp base.
 */
using UnityEngine;

public class ItemComp : Comp
{
    public ItemType m_ItemType;
    public ColorType m_ColorType;
}
