/*
 * A key piece that, when burst, plays the optional default effect and sound, then passes itself to
 * every bottle cage panel before completing. A static count tracks how many keys are enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeyItem : Item
{
	public override void Brust(System.Action Complete)
	{
        base.Brust(Complete);

		StartCoroutine(CoroutineBrust(Complete));
	}

    public static int m_Count;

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

        BottleBrust();

        Complete();

        yield return null;

        yield return null;
	}

    public void BottleBrust()
    {
        List<BottleCagePanel> BPList = Board.m_ListBottlePanel;

        // Walks backwards so that a panel leaving the list during BottleBrust does not shift the
        // entries not yet visited.
        for (int i = BPList.Count - 1; i >= 0; --i)
        {
            BPList[i].BottleBrust(this);
        }
    }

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
