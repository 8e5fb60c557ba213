/*
 * Plays a tutorial match effect at a position, chosen by the inspector flags: a default burst, a
 * bomb-item particle, or a line effect whose direction comes from Type. Every effect is taken from
 * ObjectPool using an EffectManager prefab and parented to this transform. The big line variant
 * runs as a coroutine: it shows a combine burst, waits, then fires two shots. ResetOrder restores
 * whichever effects are held in fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialExpansionEffect : MonoBehaviour
{
    private LineEffect m_LineEffect;
    private ItemEffect m_ItemEffect;
    private ParticleManager m_ParticleManager;

    public bool isNormal;
    public bool isBombItem;
    public LineType Type;
    public bool isBig = true;

    /// <summary>
    /// isNormal takes precedence over isBombItem, and Type is read only when both are false; the
    /// color int is cast straight to ColorType.
    /// </summary>
    public void Play(Vector3 position, int color)
    {
        if (isNormal)
        {
            BrustEffect(position, (ColorType)color);
        }
        else if (isBombItem)
        {
            BombItem(position);
        }
        else
        {
            m_LineEffect = ObjectPool.Instance.GetObject<LineEffect>(EffectManager.Instance.PF_LineEffect, transform);

            // The object is moved before the switch because the small line calls and BigLineEffect
            // read the position back from transform.position.
            this.transform.position = position;
            switch (Type)
            {
                case LineType.LineX:
                    if (isBig)
                    {
                        StartCoroutine(BigLineEffect((ColorType)color,false));
                    }
                    else
                    {
                        m_LineEffect.LineXEffect(this.transform.position, (ColorType)color);
                    }
                    break;
                case LineType.LineY:
                    if (isBig)
                    {
                        StartCoroutine(BigLineEffect((ColorType)color, false));
                    }
                    else
                    {
                        m_LineEffect.LineYEffect(this.transform.position, (ColorType)color);
                    }
                    break;
                // Both diagonal types share one case: the big version fires both diagonals, the
                // small one calls LineCEffect.
                case LineType.CrossLT:
                case LineType.CrossRT:
                    if (isBig)
                    {
                        StartCoroutine(BigLineEffect((ColorType)color, true));
                    }
                    else
                    {
                        m_LineEffect.LineCEffect(this.transform.position, (ColorType)color);
                    }
                    break;
            }
        }
    }
   
    /// <summary>
    /// After a wait of 0.8 × 1.3 = 1.04 seconds it fires two big shots. A straight line gets LineX
    /// and LineY, and a cross gets CrossLT and CrossRT, so the big effect covers both axes of its
    /// kind whatever Type was.
    /// </summary>
    IEnumerator BigLineEffect(ColorType color, bool cross)
    {
		m_LineEffect.CombineBrust_Sprite(this.transform.position, color, cross);

		yield return new WaitForSeconds(0.8f * 1.3f);

		// m_LineEffect is read after the wait, so the shots go to whatever the field holds at that
		// moment.
		m_LineEffect.LineShotBigEffect(this.transform.position, color, cross ? LineType.CrossLT : LineType.LineX);
		m_LineEffect.LineShotBigEffect(this.transform.position, color, cross ? LineType.CrossRT : LineType.LineY);
	}

    /// <summary>
    /// Only effects held in fields are restored; BrustEffect and BombItem keep their pooled objects
    /// in locals, so those are not touched here.
    /// </summary>
    public void ResetOrder()
    {
        if (m_LineEffect != null)
        {
            m_LineEffect.Restore();
        }
        if (m_ItemEffect != null)
        {
            m_ItemEffect.Restore();
        }
        if (m_ParticleManager != null)
        {
            m_ParticleManager.Restore();
        }
    }

    public void BrustEffect(Vector3 pos, ColorType color)
    {
        ItemEffect item = ObjectPool.Instance.GetObject<ItemEffect>(EffectManager.Instance.PF_DefaultEffect, transform);
        item.DefaultBrustEffect(pos, color);
    }

    public void BombItem(Vector3 pos)
    {
        ParticleManager particle = ObjectPool.Instance.GetObject<ParticleManager>(EffectManager.Instance.PF_CashItemEffect, transform);
        particle.Play(pos);
    }
}
