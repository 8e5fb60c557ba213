using System.Collections;
using UnityEngine;

// A plain coloured item; the kinds with no class of their own keep these rules.
public class NormalItem : Item
{
    public override void Brust(System.Action Complete)
    {
        base.Brust(Complete);

        StartCoroutine(CoroutineBrust(Complete));
    }

    public IEnumerator CoroutineBrust(System.Action Complete)
    {
        if (m_BrustEffect)
            EffectManager.Instance.GetDefaultEffect().DefaultBrustEffect(m_Board.transform.position, m_Color);

        if (m_BrustSound)
            SoundManager.Instance.PlayEffect("combo1", false);

        Complete();

        yield return null;
    }

    public override void CombineBrust(ItemType combinetype, System.Action Complete)
    {
        base.CombineBrust(combinetype, Complete);

        Complete();
    }

    public override void MissionApply()
    {
        if (m_Color >= ColorType.RED && m_Color <= ColorType.ORANGE)
            MissionManager.Instance.MissionApply(gameObject, MissionType.OrderN, (MissionKind)((int)m_Color - 1));
    }
}
