/*
 * Hides this object's sprite and any TextMeshPro text under it when the order plays, and shows
 * them again on reset, around the shared TutorialOrder base behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;


public class TutorialDelete : TutorialOrder
{
    public override void Play()
    {
        StartCoroutine(Actor());
    }

    public override IEnumerator Actor()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        TimeBomb(false);
        StartCoroutine(base.Actor());
        yield return null;
    }

    public override void ResetOrder()
    {
        // Skipped when a TutorialProduce is on the same object, because that component keeps the
        // sprite and text hidden at rest.
        if (GetComponent<TutorialProduce>() == null)
        {
            GetComponent<SpriteRenderer>().enabled = true;
            TimeBomb(true);
        }

        base.ResetOrder();
    }

    void TimeBomb(bool enabled)
    {
        TextMeshPro a_Text = GetComponentInChildren<TextMeshPro>();

        if (a_Text != null)
        {
            a_Text.enabled = enabled;
        }
    }

    public override TutorialOrderInfo GetOrderInfo()
    {
        return base.GetOrderInfo();
    }
}
