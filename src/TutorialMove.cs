/*
 * Moves this object to a target position, either fixed or taken from another item's local
 * position, and can shrink it on the way. The target is stored as an item ID and resolved through
 * TutorialManager, either lazily in the Target getter or in FindNextOrder. Start captures position
 * and scale for ResetOrder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using JsonFx.Json;


public class TutorialMoveInfo
{
    public float X;
    public float Y;
    public bool UseSmalling;
    public int TargetID = -1;
}

public class TutorialMove : TutorialOrder
{
    [SerializeField]
    private Transform m_Target;

    public Transform Target
    {
        // Looks the item up only when no transform is set and TargetID is not -1. Once found, it
        // is cached.
        get
        {
            if (m_Target == null)
            {
                if (TargetID != -1)
                {
                    m_Target = TutorialManager.Instance.FindIDToItem(TargetID).transform;
                }
            }
            return m_Target;
        }

        set
        {
            m_Target = value;
        }
    }

    public bool UseSmalling = false;
    Vector3 StartPos = Vector3.zero;
    Vector3 StartScale = Vector3.zero;

    [HideInInspector]
    public int TargetID = -1;

    public Vector3 TargetPos = Vector3.zero;

    void Start()
    {
        StartPos = transform.position;
        StartScale = transform.localScale;
    }

    public override void Play()
    {
        StartCoroutine(Actor());
    }

    public override IEnumerator Actor()
    {
        if (Target != null)
        {
            // A live target overrides any saved TargetPos. Its local position is used because the
            // move below is a local move.
            TargetPos = Target.localPosition;
        }
        if(UseSmalling)
        {
            // Scale shrinks to 80% of its current value, for example 1.39 to 1.112, over the same
            // time as the move.
            transform.DOScale(transform.localScale * 0.8f, GetTime());
        }
        transform.DOLocalMove(TargetPos, GetTime());
        StartCoroutine(base.Actor());
        yield return null;
    }

    public override void ResetOrder()
    {
        // A zero StartScale means Start has not run yet, so nothing is restored and the base reset
        // is skipped.
        if (StartScale != Vector3.zero)
        {
            transform.position = StartPos;
            transform.localScale = StartScale;
            base.ResetOrder();
        }
    }

    public override TutorialOrderInfo GetOrderInfo()
    {
        TutorialOrderInfo tInfo = base.GetOrderInfo();

        TutorialMoveInfo tmpInfo = new TutorialMoveInfo();
        // Only x and y are saved, so after Init the z of TargetPos stays at its earlier value.
        tmpInfo.X = TargetPos.x;
        tmpInfo.Y = TargetPos.y;
        tmpInfo.UseSmalling = UseSmalling;
        if (Target != null)
        {
            // TargetID stays -1 when there is no target. Throws if the target lacks a
            // TutorialItem.
            tmpInfo.TargetID = Target.GetComponent<TutorialItem>().ID;
        }
        tInfo.addData = JsonWriter.Serialize(tmpInfo);
        return tInfo;
    }

    public override void Init(TutorialOrderInfo info)
    {
        base.Init(info);

        TutorialMoveInfo tmpInfo = JsonReader.Deserialize<TutorialMoveInfo>(info.addData);

        TargetPos.x = tmpInfo.X;
        TargetPos.y = tmpInfo.Y;
        TargetID = tmpInfo.TargetID;
        UseSmalling = tmpInfo.UseSmalling;
    }

    public override void FindNextOrder()
    {
        base.FindNextOrder();

        if (TargetID != -1)
        {
            m_Target = TutorialManager.Instance.FindIDToItem(TargetID).transform;
        }
    }
}
