/*
 * A cross piece: a plain burst fires the cross ability on its own board and completes at once.
 * Combined with any line or cross piece, it fires the colour-wide cross-line ability instead and
 * completes a frame later. Mission reporting adds a combo kind to the base Cross kind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineCItem : Item
{
    public override void Brust(System.Action Complete)
	{
        base.Brust(Complete);

        StartCoroutine(CoroutineBrust(Complete));
	}

    public IEnumerator CoroutineBrust(System.Action Complete)
    {
        m_AbilityMgr.Ability_Cross(m_Board);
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
        switch (combinetype)
        {
            case ItemType.Line_X:
            case ItemType.Line_Y:
                {
                    m_AbilityMgr.Ability_CrossLine(m_Color);
                    // A zero-second wait still resumes on a later frame, so Complete is deferred
                    // by at least one frame.
                    yield return new WaitForSeconds(0.0f);
                }
                break;

            case ItemType.Line_C:
                {
                    m_AbilityMgr.Ability_CrossLine(m_Color);
                    yield return new WaitForSeconds(0.0f);
                }
                break;
        }

        Complete();

        yield return null;
    }

    public override bool CheckCombine(ItemType combinetype)
    {
        // The base result is discarded; only Line_X, Line_Y and Line_C partners combine.
        base.CheckCombine(combinetype);

        bool _result = true;

        switch (combinetype)
        {
            case ItemType.Line_X:
            case ItemType.Line_Y:
            case ItemType.Line_C:   _result = true;  break;

            default: _result = false; break;
        }

        return _result;
    }

    public override void MissionApply()
    {
        MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Cross);

        // Combined with Line_Y it reports Cross then Cross_Line, and with Line_C it reports Cross
        // then Cross_Cross; any other type reports only Cross.
        switch (m_Conbinetype)
        {
            case ItemType.Line_Y:
            case ItemType.Line_X: MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Cross_Line); break; 
            case ItemType.Line_C: MissionManager.Instance.MissionApply(gameObject, MissionType.OrderS, MissionKind.Cross_Cross); break;
        }
    }
}
