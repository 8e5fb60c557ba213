using UnityEngine;

// The rating popup (Popup_Manager's RATECHACHA), opened on the map by UI_WorldMap.StartUI. The truck waits while it is
// up (StageItemManager.GoldBoxAchive); closing it lets the map go on.
public class RatePop : Parent_Pop
{
    public override void MoveToBottom()
    {
        base.MoveToBottom();
        GameManager.Instance.m_ratepopchk = false;
        if (StageItemManager.Instance.nextplaychk)
            StageItemManager.Instance.NextStageMove();
    }
}
