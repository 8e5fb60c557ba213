/*
 * An order that, when played, sends a rainbow or lightning effect from its own object to each
 * target object, then runs the base order step alongside. Targets are saved as item IDs in JSON
 * inside addData. Init reads the IDs back, and FindNextOrder turns them into scene objects through
 * TutorialManager, so it must run after Init and after the target items exist.
 */
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using DG.Tweening;




public class TutorialTargetParticlesInfo
{
    public TargetParticle Type;
    public List<int> TargetObjectIDs = new List<int>();
}

public class TutorialTargetParticles : TutorialOrder
{
    public TargetParticle Type;

    ParticleManager paticle;
    List<int> TargetObjectIDs = new List<int>();
    public List<GameObject> TargetObject = new List<GameObject>();

    public override void Play()
    {
        StartCoroutine(Actor());
    }

    public override IEnumerator Actor()
    {
        switch (Type)
        {
            case TargetParticle.Rainbow:
                for (int i = 0; i < TargetObject.Count; i++)
                {
                    // Each rainbow lasts GetTime seconds, which is the order's time scaled by the
                    // playback speed.
                    ObjectPool.Instance.GetObject<RainbowEffect>(EffectManager.Instance.PF_RainbowEffect, transform).SetInfo(gameObject, TargetObject[i], GetTime());
                }

                break;
            case TargetParticle.Lightning:
                for (int i = 0; i < TargetObject.Count; i++)
                {
                    GhostEffect ghost = ObjectPool.Instance.GetObject<GhostEffect>(EffectManager.Instance.PF_GhostEffect, transform);
                    // Lightning passes the distance to the target and a fixed 0.5 instead of the
                    // order's time.
                    ghost.SetInfo(gameObject, TargetObject[i], Vector3.Distance(transform.position, TargetObject[i].transform.position), 0.5f);
                }
                break;
        }


        

        // Started as its own coroutine, so the base wait and next-order chain begin without
        // waiting on the effects.
        StartCoroutine(base.Actor());
        yield return null;
    }

    public override void ResetOrder()
    {
        for (int i = 0; i < TargetObject.Count; i++)
        {
            // Resetting the order sets every target's scale back to 1.39 on x and y.
            TargetObject[i].transform.localScale = new Vector3(1.39f, 1.39f);
        }

        if (paticle != null)
            ObjectPool.Instance.Restore(paticle.gameObject);

        base.ResetOrder();
    }

    public override TutorialOrderInfo GetOrderInfo()
    {
        var info = base.GetOrderInfo();
        TutorialTargetParticlesInfo particlesInfo = new TutorialTargetParticlesInfo();
        particlesInfo.Type = Type;

        particlesInfo.TargetObjectIDs.Clear();
        for (int i = 0; i < TargetObject.Count; i++)
        {
            // Each target must carry a TutorialItem, whose ID is the value that gets saved.
            particlesInfo.TargetObjectIDs.Add(TargetObject[i].GetComponent<TutorialItem>().ID);
        }

        info.addData = JsonWriter.Serialize(particlesInfo);
        return info;
    }

    public override void Init(TutorialOrderInfo info)
    {
        base.Init(info);
        TutorialTargetParticlesInfo particlesInfo = JsonReader.Deserialize<TutorialTargetParticlesInfo>(info.addData);
        Type = particlesInfo.Type;

        TargetObjectIDs.Clear();
        for (int i = 0; i < particlesInfo.TargetObjectIDs.Count; i++) 
        {
            TargetObjectIDs.Add(particlesInfo.TargetObjectIDs[i]);
        }
    }

    public override void FindNextOrder()
    {
        base.FindNextOrder();

        TargetObject.Clear();
        for (int i = 0; i < TargetObjectIDs.Count; i++)
        {
            // IDs of -1 are skipped rather than looked up.
            if (TargetObjectIDs[i] != -1)
            {
                TargetObject.Add(TutorialManager.Instance.FindIDToItem(TargetObjectIDs[i]).gameObject);
            }
        }
    }
}
