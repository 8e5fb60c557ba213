/*
 * Pulls a list of target objects onto this object's position, then hides their sprites. Targets
 * are saved as item IDs in addData and rebuilt through TutorialManager lookups, so Init must run
 * before FindNextOrder. Start records the targets' starting positions so ResetOrder can put them
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using JsonFx.Json;


public class TutorialMatchingInfo
{
    List<int> TargetObjectIDs = new List<int>();
}


public class TutorialMatching : TutorialOrder
{
    private List<int> TargetObjectIDs = new List<int>();
    public List<GameObject> TargetObject = new List<GameObject>();
    private List<Vector3> StartPos = new List<Vector3>();

    void Start()
    {
        // StartPos lines up with TargetObject by index, so ResetOrder can pair them.
        StartPos.Clear();
        for (int i = 0; i < TargetObject.Count; i++)
        {
            StartPos.Add(TargetObject[i].transform.position);
        }
    }

    public override void Play()
    {
        StartCoroutine(Actor());
    }

    public override IEnumerator Actor()
    {
        // Every target starts its tween together, and all of them last GetTime().
        for (int i = 0; i < TargetObject.Count; i++)
        {
            TargetObject[i].transform.DOMove(transform.position, GetTime());
        }
        // Waits for the base coroutine to finish before hiding the targets, unlike the sibling
        // orders, which start it and move on.
        yield return StartCoroutine(base.Actor());
        for (int i = 0; i < TargetObject.Count; i++)
        {
            TargetObject[i].GetComponent<SpriteRenderer>().enabled = false;
        }
        yield return null;
    }

    public override void ResetOrder()
    {
        for (int i = 0; i < StartPos.Count; i++)
        {
            // Targets that carry TutorialProduce stay hidden, matching that component's rest
            // state.
            if (TargetObject[i].GetComponent<TutorialProduce>() == null)
            {
                TargetObject[i].GetComponent<SpriteRenderer>().enabled = true;
            }
            TargetObject[i].transform.position = StartPos[i];
        }
        base.ResetOrder();
    }

    public override TutorialOrderInfo GetOrderInfo()
    {
        TutorialOrderInfo tInfo = base.GetOrderInfo();

        // IDs are written through TutorialTargetParticlesInfo, and Init reads them back with the
        // same type.
        TutorialTargetParticlesInfo tmpInfo = new TutorialTargetParticlesInfo();
        tmpInfo.TargetObjectIDs.Clear();
        for (int i = 0; i < TargetObject.Count; i++)
        {
            // Throws if a target has no TutorialItem component.
            tmpInfo.TargetObjectIDs.Add(TargetObject[i].GetComponent<TutorialItem>().ID);
        }
        tInfo.addData = JsonWriter.Serialize(tmpInfo);
        return tInfo;
    }

    public override void Init(TutorialOrderInfo info)
    {
        base.Init(info);

        TutorialTargetParticlesInfo tmpInfo = JsonFx.Json.JsonReader.Deserialize<TutorialTargetParticlesInfo>(info.addData);

        TargetObjectIDs.Clear();
        // IDs are only stored here. FindNextOrder turns them into objects later.
        for (int i = 0; i < tmpInfo.TargetObjectIDs.Count; i++)
        {
            TargetObjectIDs.Add(tmpInfo.TargetObjectIDs[i]);
        }
    }

    public override void FindNextOrder()
    {
        base.FindNextOrder();
        TargetObject.Clear();
        for (int i = 0; i < TargetObjectIDs.Count; i++)
        {
            // An ID of -1 is skipped, so TargetObject can end up shorter than the ID list.
            if (TargetObjectIDs[i] != -1)
            {
                TargetObject.Add(TutorialManager.Instance.FindIDToItem(TargetObjectIDs[i]).gameObject);
            }
        }
    }
}
