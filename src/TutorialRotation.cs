/*
 * Rotates this object around Z from RotateZ_Start to RotateZ_End, and can optionally swing back.
 * The three settings round-trip through addData as JSON. Start captures the rotation that
 * ResetOrder restores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Security.Policy;
using JsonFx.Json;

public class TutorialRotationInfo
{
    public int RotateZ_Start;
    public int RotateZ_End = 90;
    public bool isPingPong;
}

public class TutorialRotation : TutorialOrder
{
    public int RotateZ_Start;
    public int RotateZ_End = 90;

    public bool isPingPong = false;
    Quaternion StartRotation = Quaternion.identity;

    void Start()
    {
        StartRotation = transform.rotation;
    }

    public override void Play()
    {
        StartCoroutine(Actor());
    }

    public override IEnumerator Actor()
    {
        // X and Y come from the local rotation but are written back as a world rotation.
        float rotX = transform.localRotation.eulerAngles.x;
        float rotY = transform.localRotation.eulerAngles.y;
        transform.rotation = Quaternion.Euler(rotX, rotY, RotateZ_Start);
        // In ping-pong mode each leg takes half the time: with GetTime() of 2, it spends 1s going
        // to End, then 1s returning to Start.
        if (isPingPong)
        {
            transform.DOLocalRotate(new Vector3(rotX, rotY, RotateZ_End), GetTime() * 0.5f);
            // The Invoke starts the return leg only after the forward tween has had its half of
            // the time.
            Invoke("PingPong", GetTime() * 0.5f);
        }
        else
        {
            transform.DOLocalRotate(new Vector3(rotX, rotY, RotateZ_End), GetTime());
        }
        StartCoroutine(base.Actor());
        yield return null;
    }

    void PingPong()
    {
        float RotX = transform.localRotation.eulerAngles.x;
        float RotY = transform.localRotation.eulerAngles.y;
        // RotateMode.Fast takes the shortest path back, so a swing larger than 180 degrees can
        // return the other way.
        transform.DOLocalRotate(new Vector3(RotX, RotY, RotateZ_Start), GetTime() * 0.5f, RotateMode.Fast);
    }

    public override void ResetOrder()
    {
        transform.rotation = StartRotation;
        base.ResetOrder();
    }

    public override TutorialOrderInfo GetOrderInfo()
    {
        TutorialOrderInfo tInfo = base.GetOrderInfo();

        TutorialRotationInfo tmpInfo = new TutorialRotationInfo();

        tmpInfo.RotateZ_Start = RotateZ_Start;
        tmpInfo.RotateZ_End = RotateZ_End;
        tmpInfo.isPingPong = isPingPong;
        tInfo.addData = JsonWriter.Serialize(tmpInfo);
        return tInfo;
    }

    public override void Init(TutorialOrderInfo info)
    {
        base.Init(info);

        TutorialRotationInfo tmpInfo = JsonReader.Deserialize<TutorialRotationInfo>(info.addData);

        // A null parse leaves the current rotation settings unchanged.
        if (tmpInfo != null)
        {
            RotateZ_Start = tmpInfo.RotateZ_Start;
            RotateZ_End = tmpInfo.RotateZ_End;
            isPingPong = tmpInfo.isPingPong;
        }
    }
}
