/*
 * Saved data for one tutorial phase: its parent items, points, position, text-table index and the
 * records of the items placed in it.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialPaseInfo
{
    public int PaseIndex;
    public TutorialItemInfo ItemParent;
    public TutorialItemInfo PanelParent;
    public TutorialItemInfo PanelDefaultParent;

    public List<Point> Points = new List<Point>();

    public float X;
    public float Y;
    public int PanelY;
    public int TextTableIndex;

    public List<TutorialItemInfo> ItemInfos = new List<TutorialItemInfo>();
}
