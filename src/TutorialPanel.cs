/*
 * A tutorial panel that uses its colour value directly as the sprite index, with no offset, and is
 * saved with the Panel type.
 */
using UnityEngine;

public class TutorialPanel : TutorialItem
{
    public override ColorType Color
    {
        get
        {
            return m_Color;
        }
        set
        {
            SetColor(value);
            m_Color = value;
        }
    }

    public override void SetColor(ColorType color)
    {
        SetSprite((int)color);
    }

    public override TutorialItemInfo GetInfo()
    {
        TutorialItemInfo info = base.GetInfo();
        info.Type = TutorialItemType.Panel;
        return info;
    }
}
