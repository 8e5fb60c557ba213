/*
 * Swaps this object's position with a target item's position, lifting it toward the camera axis
 * and pulsing its scale on the way. The target is kept as an item ID and resolved through
 * TutorialManager. Start captures both positions for ResetOrder, so Target must already be
 * resolvable when Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System.Security.Policy;
using JsonFx.Json;


public class TutorialSwapInfo
{
    public int TargetID = -1;
}

public class TutorialSwap : TutorialOrder
{
    [SerializeField]
    private Transform m_Target;

    public Transform Target
    {
        // The lazy lookup runs only while no transform is cached and TargetID is not -1.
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

    Vector3 StartPos = Vector3.zero;
    Vector3 StartTargetPos = Vector3.zero;

    [HideInInspector]
    public int TargetID = -1;

    void Start()
    {
        // Throws if Target is null at Start.
        StartTargetPos = Target.position;
        StartPos = transform.position;
    }

    public override void Play()
    {
        StartCoroutine(Actor());
    }

    public override IEnumerator Actor()
    {
        // Both tweens start in the same frame, so Target.position below still holds the target's
        // original position.
        Target.DOMove(transform.position, GetTime());
        Vector3 adjustPos = transform.position;
        // This object's z is set one unit below the target's z for the duration of the swap.
        adjustPos.z = Target.position.z - 1.0f;
        transform.position = adjustPos;
        transform.DOMove(Target.position, GetTime());
        // Grows to 1.2 times the current scale over the first half, for example 1.39 to 1.668,
        // then SizeDown takes over.
        transform.DOScale(transform.localScale * 1.2f, GetTime() * 0.5f);
        Invoke("SizeDown", GetTime() * 0.5f);
        StartCoroutine(base.Actor());
        yield return null;
    }

    void SizeDown()
    {
        // Returns to a fixed uniform 1.39 rather than the scale held before the swap.
        transform.DOScale(1.39f, GetTime() * 0.5f);
    }
    public override void ResetOrder()
    {
        // A zero StartPos means Start has not run. Only positions are restored, not scale.
        if (StartPos != Vector3.zero)
        {
            Target.position = StartTargetPos;
            transform.position = StartPos;
            base.ResetOrder();
        }
    }

    public override TutorialOrderInfo GetOrderInfo()
    {
        TutorialOrderInfo tInfo = base.GetOrderInfo();
        TutorialSwapInfo tmpInfo = new TutorialSwapInfo();
        
        if(Target == null)
        {
            // Logs a message with this order's ID and saves TargetID as -1.
            Debug.Log("TutorialSwap에 Swap 오브젝트가 빠져 있습니다. 확인해 주세요. : " + ID);
        }
        else
            tmpInfo.TargetID = Target.GetComponent<TutorialItem>().ID;
        tInfo.addData = JsonWriter.Serialize(tmpInfo);
        return tInfo;
    }

    public override void Init(TutorialOrderInfo info)
    {
        base.Init(info);

        TutorialSwapInfo tmpInfo = JsonFx.Json.JsonReader.Deserialize<TutorialSwapInfo>(info.addData);

        TargetID = tmpInfo.TargetID;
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
