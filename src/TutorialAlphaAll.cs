/*
 * A tutorial order that fades every SpriteRenderer under the object, collected once in Awake, in
 * or out over GetTime with DOTween. isEnable picks the direction and is saved to and read from
 * addData as JSON through GetOrderInfo and Init. ResetOrder sets each renderer straight to the
 * fade's end alpha, without a tween.
 */
using DG.Tweening;
using JsonFx.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialAlphaAllInfo
{
	public bool isEnable = true;

	public TutorialAlphaAllInfo()
	{
	}
}
public class TutorialAlphaAll : TutorialOrder
{
	private List<SpriteRenderer> SpriteRenderers = new List<SpriteRenderer>();

	public bool isEnable = true;

	public TutorialAlphaAll()
	{
	}

	private void Awake()
	{
		// GetComponentsInChildren without includeInactive skips renderers inactive at Awake, and
		// renderers added later are never collected.
		this.SpriteRenderers.AddRange(base.GetComponentsInChildren<SpriteRenderer>());
	}

	/// <summary>
	/// Every collected renderer fades to alpha 1 when isEnable is set and to 0 otherwise; RGB is kept.
	/// </summary>
	public override IEnumerator Actor()
	{
		// The explicit enumerator and finally block dispose the enumerator even if setting a color
		// throws midway.
		List<SpriteRenderer>.Enumerator enumerator = this.SpriteRenderers.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				SpriteRenderer spriteRenderer = enumerator.Current;
				Color color = spriteRenderer.color;
				color.a = ((!this.isEnable) ? 1f : 0f);
				spriteRenderer.color = color;
				Color endValue = spriteRenderer.color;
				endValue.a = ((!this.isEnable) ? 0f : 1f);
				// The fade starts from the other alpha, so it runs to the one isEnable asks for.
				spriteRenderer.DOColor(endValue, this.GetTime());
			}
		}
		finally
		{
			enumerator.Dispose();
		}
		// base.Actor starts at once, so it runs alongside the fades rather than after they finish.
		base.StartCoroutine(base.Actor());
		yield break;
	}

	public override TutorialOrderInfo GetOrderInfo()
	{
		TutorialOrderInfo orderInfo = base.GetOrderInfo();
		TutorialAlphaAllInfo tutorialAlphaAllInfo = new TutorialAlphaAllInfo();
		tutorialAlphaAllInfo.isEnable = this.isEnable;
		orderInfo.addData = JsonWriter.Serialize(tutorialAlphaAllInfo);
		return orderInfo;
	}

	public override void Init(TutorialOrderInfo info)
	{
		base.Init(info);
		TutorialAlphaAllInfo tutorialAlphaAllInfo = JsonReader.Deserialize<TutorialAlphaAllInfo>(info.addData);
		this.isEnable = tutorialAlphaAllInfo.isEnable;
	}

	public override void Play()
	{
		base.StartCoroutine(this.Actor());
	}

	public override void ResetOrder()
	{
		foreach (SpriteRenderer spriteRender in this.SpriteRenderers)
		{
			Color color = spriteRender.color;
			color.a = ((!this.isEnable) ? 0f : 1f);
			spriteRender.color = color;
		}
		base.ResetOrder();
	}
}
