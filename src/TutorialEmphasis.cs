/*
 * Adds no behaviour of its own: playing, resetting and saving are all passed straight to the
 * TutorialOrder base.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using JsonFx.Json;


public class TutorialEmphasis : TutorialOrder
{
    public override void Play()
    {
        StartCoroutine(Actor());
    }

    public override IEnumerator Actor()
    {
        StartCoroutine(base.Actor());

        yield return null;
    }

    public override void ResetOrder()
    {
        base.ResetOrder();
    }

    public override TutorialOrderInfo GetOrderInfo()
    {
        return base.GetOrderInfo();
    }
}
