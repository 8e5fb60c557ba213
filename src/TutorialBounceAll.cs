/*
 * A tutorial order that pulses every TutorialItem under the object. Each pass snaps them to
 * StartScale and tweens them up to EndScale over half of GetTime, then PingPong tweens them back
 * down over the other half. PingPong counts passes in Count and restarts Actor until LoopCount
 * passes have run, so base.Actor is started again on each pass. Start records each item's original
 * scale at the matching index for ResetOrder. The three settings are saved to and read from
 * addData as JSON.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialBounceAllInfo
{
	public float StartScale = 1.39f;

	public float EndScale = 1.7f;

	public int LoopCount = 3;

	public TutorialBounceAllInfo()
	{
	}
}
public class TutorialBounceAll : TutorialOrder
{
	public float StartScale = 1.39f;

	public float EndScale = 1.7f;

	public int LoopCount = 3;

	private int Count;

	private List<Transform> transforms = new List<Transform>();

	private List<Vector3> ResetScales = new List<Vector3>();

	public TutorialBounceAll()
	{
	}

	private void Start()
	{
		TutorialItem[] componentsInChildren = base.GetComponentsInChildren<TutorialItem>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			this.transforms.Add(componentsInChildren[i].transform);
			this.ResetScales.Add(componentsInChildren[i].transform.localScale);
		}
	}

	public override IEnumerator Actor()
	{
		for (int i = 0; i < this.transforms.Count; i++)
		{
			this.transforms[i].localScale = new Vector3(this.StartScale, this.StartScale, this.StartScale);
			this.transforms[i].DOScale(this.EndScale, this.GetTime() * 0.5f);
		}
		// Invoke finds PingPong by name, so the method name must stay in step with this string.
		this.Invoke("PingPong", this.GetTime() * 0.5f);
		base.StartCoroutine(base.Actor());
		yield break;
	}

	public override TutorialOrderInfo GetOrderInfo()
	{
		TutorialOrderInfo orderInfo = base.GetOrderInfo();
		TutorialBounceAllInfo tutorialBounceAllInfo = new TutorialBounceAllInfo();
		tutorialBounceAllInfo.StartScale = this.StartScale;
		tutorialBounceAllInfo.EndScale = this.EndScale;
		tutorialBounceAllInfo.LoopCount = this.LoopCount;
		orderInfo.addData = JsonFx.Json.JsonWriter.Serialize(tutorialBounceAllInfo);
		return orderInfo;
	}

	public override void Init(TutorialOrderInfo info)
	{
		base.Init(info);
		TutorialBounceAllInfo tutorialBounceAllInfo = JsonFx.Json.JsonReader.Deserialize<TutorialBounceAllInfo>(info.addData);
		this.StartScale = tutorialBounceAllInfo.StartScale;
		this.EndScale = tutorialBounceAllInfo.EndScale;
		this.LoopCount = tutorialBounceAllInfo.LoopCount;
	}

	public override void Play()
	{
		base.StartCoroutine(this.Actor());
	}

	private void PingPong()
	{
		for (int i = 0; i < this.transforms.Count; i++)
		{
			this.transforms[i].DOScale(this.StartScale, this.GetTime() * 0.5f);
		}
		this.Count++;
		// With LoopCount 3, Count reaches 1 and 2 and restarts Actor, then stops at 3, giving
		// three up-and-down passes. LoopCount 0 or 1 still gives one pass.
		if (this.LoopCount > this.Count)
		{
			base.StartCoroutine(this.Actor());
		}
	}

	public override void ResetOrder()
	{
		// Nothing is restored until PingPong has run at least once. Zeroing Count lets the next
		// Play run the full LoopCount again.
		if (this.Count != 0)
		{
			this.Count = 0;
			for (int i = 0; i < this.transforms.Count; i++)
			{
				this.transforms[i].localScale = this.ResetScales[i];
			}
			base.ResetOrder();
		}
	}
}
