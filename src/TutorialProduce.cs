/*
 * Keeps this object's sprite and TextMeshPro text hidden until the order plays, shows them during
 * play, and hides them again on reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class TutorialProduce : TutorialOrder
{
    void Start()
    {
        // Hidden from Start, so the object only appears once Actor runs.
        GetComponent<SpriteRenderer>().enabled = false;
        TimeBomb(false);
    }

    public override void Play()
    {
        StartCoroutine(Actor());
    }

    public override IEnumerator Actor()
    {
        GetComponent<SpriteRenderer>().enabled = true;
        TimeBomb(true);
        StartCoroutine(base.Actor());
        yield return null;
    }

    public override void ResetOrder()
    {
        GetComponent<SpriteRenderer>().enabled = false;
        TimeBomb(false);
        base.ResetOrder();
    }

    /// <summary>
    /// Protected and matches TutorialDelete's private version: it enables or disables the first
    /// TextMeshPro found on this object or its children, if one exists.
    /// </summary>
    protected void TimeBomb(bool enabled)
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
