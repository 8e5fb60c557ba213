/*
 * A plain piece with no ability: a burst only plays the optional default effect and combo sound
 * before completing, and a combine completes at once. Whether it can combine is left to the base
 * check. A static count tracks how many of these pieces are enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MysteryItem : Item
{
    public override void Brust(System.Action Complete)
    {
        base.Brust(Complete);

        StartCoroutine(CoroutineBrust(Complete));
    }

    public IEnumerator CoroutineBrust(System.Action Complete)
    {
        if (m_BrustEffect)
        {
            ItemEffect Effect = EffectManager.Instance.GetDefaultEffect();
            Effect.DefaultBrustEffect(m_Board.transform.position, m_Color);
        }

        if (m_BrustSound)
        {
            SoundManager.Instance.PlayEffect("combo1", false);
        }

        Complete();

        yield return null;
    }

    public override void CombineBrust(ItemType combinetype, System.Action Complete)
    {
        base.CombineBrust(combinetype, Complete);

        StartCoroutine(CoroutineCombineBrust(combinetype, Complete));
    }

    public IEnumerator CoroutineCombineBrust(ItemType combinetype, System.Action Complete)
    {
        Complete();

        yield return null;
    }

    public override bool CheckCombine(ItemType combinetype)
    {
        return base.CheckCombine(combinetype);
    }

    public static int m_Count;

    /// <summary>
    /// OnEnable and OnDisable pair up, so m_Count rises and falls with each instance's enable and
    /// disable.
    /// </summary>
    private void OnEnable()
    {
        m_Count++;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        m_Count--;
    }
}
