using UnityEngine;

// Its burst, or a swap with any item (which it bursts), turns three normal items into bombs (AbilityManager.Ability_Ghost).
public class GhostItem : Item
{
    public Sprite m_BrustSprite;

    public override void Brust(System.Action Complete)
    {
        base.Brust(Complete);

        m_AbilityMgr.Ability_Ghost(m_Board, Complete, false);
    }

    public override void CombineBrust(ItemType combinetype, System.Action Complete)
    {
        base.CombineBrust(combinetype, Complete);

        m_AbilityMgr.Ability_Ghost(m_Board, Complete, true);
    }

    public override bool CheckCombine(ItemType combinetype)
    {
        return combinetype != ItemType.None;
    }

    public void SetBrustSprite()
    {
        m_SpriteRender.sprite = m_BrustSprite;
    }

    public void Animation_play()
    {
        GetComponentInChildren<Animation>().Play();
    }
}
