/*
 * Scales this object from StartScale to EndScale on X, Y or both, and can optionally scale back.
 * The settings round-trip through addData as JSON. Start captures the scale that ResetOrder
 * restores, and ResetOrder also cancels pending tweens and the ping-pong callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using JsonFx.Json;

public class TutorialScaleInfo
{
    /// <summary>
    /// Defaults match the component fields, so missing JSON keys fall back to 1.39 and 1.7.
    /// </summary>
    public float StartScale = 1.39f;
    public float EndScale = 1.7f;
    public bool isPingPong;
    public bool X = true;
    public bool Y = true;
}

public class TutorialScale : TutorialOrder
{
    public float StartScale = 1.39f;
    public float EndScale = 1.7f;

    public bool isPingPong = false;
    public bool X = true;
    public bool Y = true;
    Vector3 ResetScale = Vector3.zero;

    void Start()
    {
        ResetScale = transform.localScale;
    }

    public override void Play()
    {
        StartCoroutine(Actor());
    }

    public override IEnumerator Actor()
    {
        // Z is set as well, so every play starts from a uniform StartScale.
        transform.localScale = new Vector3(StartScale, StartScale, StartScale);
        if (isPingPong)
        {
            if (X)
            {
                transform.DOScaleX(EndScale, GetTime() * 0.5f);
            }

            if (Y)
            {
                transform.DOScaleY(EndScale, GetTime() * 0.5f);
            }
            // The return leg to StartScale starts after half of GetTime(), so the whole cycle
            // still lasts GetTime().
            Invoke("PingPong", GetTime() * 0.5f);
        }
        else
        {
            if (X)
            {
                transform.DOScaleX(EndScale, GetTime());
            }

            if (Y)
            {
                transform.DOScaleY(EndScale, GetTime());
            }

            // When both axes are on, this whole-vector tween to EndScale also scales Z, alongside
            // the per-axis tweens.
            if (X && Y)
                transform.DOScale(EndScale, GetTime());
        }
        StartCoroutine(base.Actor());
        yield return null;
    }

    void PingPong()
    {
        if (X)
        {
            transform.DOScaleX(StartScale, GetTime() * 0.5f);
        }

        if (Y)
        {
            transform.DOScaleY(StartScale, GetTime() * 0.5f);    
        }
    }
    public override void ResetOrder()
    {
        // Stops a pending return leg and any running tweens, so they cannot overwrite the restored
        // scale.
        CancelInvoke("PingPong");
        transform.DOKill();
        // A zero ResetScale means Start has not run yet, so the restore and the base reset are
        // skipped.
        if (ResetScale != Vector3.zero)
        {
            transform.localScale = ResetScale;
            base.ResetOrder();
        }
    }

    public override TutorialOrderInfo GetOrderInfo()
    {
        TutorialOrderInfo tInfo = base.GetOrderInfo();

        TutorialScaleInfo tmpInfo = new TutorialScaleInfo();
        tmpInfo.StartScale = StartScale;
        tmpInfo.EndScale = EndScale;
        tmpInfo.isPingPong = isPingPong;
        tmpInfo.X = X;
        tmpInfo.Y = Y;
        tInfo.addData = JsonWriter.Serialize(tmpInfo);
        return tInfo;
    }

    public override void Init(TutorialOrderInfo info)
    {
        base.Init(info);

        TutorialScaleInfo tmpInfo = JsonReader.Deserialize<TutorialScaleInfo>(info.addData);

        // Unlike TutorialRotation, there is no null check on the parsed data.
        StartScale = tmpInfo.StartScale;
        EndScale = tmpInfo.EndScale;
        isPingPong = tmpInfo.isPingPong;
        X = tmpInfo.X;
        Y = tmpInfo.Y;
    }

}
