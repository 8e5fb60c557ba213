/*
 * A tutorial order that fades a sprite, and any child TextMeshPro text, from StartAlpha to
 * EndAlpha percent of the sprite's original alpha over GetTime using DOTween. The two percentages
 * are saved to and read from TutorialOrderInfo.addData as JSON by GetOrderInfo and Init. Awake
 * captures the original color, which Actor scales and ResetOrder puts back, so it must run first.
 */
using DG.Tweening;
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class TutorialAlphaInfo
{
	public int EndAlpha;

	public int StartAlpha = 100;

	public TutorialAlphaInfo()
	{
	}
}
public class TutorialAlpha : TutorialOrder
{
	private SpriteRenderer SpriteRenderer;

	[Range(0f, 100f)]
	public int EndAlpha;

	[Range(0f, 100f)]
	public int StartAlpha = 100;

	private Color StartColor = default(Color);

	public TutorialAlpha()
	{
	}

	private void Awake()
	{
		this.SpriteRenderer = base.GetComponent<SpriteRenderer>();
		this.StartColor = this.SpriteRenderer.color;
	}

	public override IEnumerator Actor()
	{
		Color color = this.StartColor;
		// The percent becomes a factor: StartAlpha 50 on an opaque sprite gives alpha 1 × 0.5 =
		// 0.5, and EndAlpha 0 fades it fully out.
		color.a = color.a * ((float)this.StartAlpha * 0.01f);
		this.SpriteRenderer.color = color;
		Color endColor = this.StartColor;
		endColor.a = endColor.a * ((float)this.EndAlpha * 0.01f);
		this.SpriteRenderer.DOColor(endColor, this.GetTime());
		// The text is given the sprite's full colors, RGB included, so it takes the sprite's tint
		// and fades in step with it.
		this.TimeBomb(color, endColor);
		base.StartCoroutine(base.Actor());
		yield break;
	}

	public override TutorialOrderInfo GetOrderInfo()
	{
		TutorialOrderInfo orderInfo = base.GetOrderInfo();
		TutorialAlphaInfo tutorialAlphaInfo = new TutorialAlphaInfo();
		tutorialAlphaInfo.StartAlpha = this.StartAlpha;
		tutorialAlphaInfo.EndAlpha = this.EndAlpha;
		orderInfo.addData = JsonFx.Json.JsonWriter.Serialize(tutorialAlphaInfo);
		return orderInfo;
	}

	public override void Init(TutorialOrderInfo info)
	{
		base.Init(info);
		TutorialAlphaInfo tutorialAlphaInfo = JsonFx.Json.JsonReader.Deserialize<TutorialAlphaInfo>(info.addData);
		this.StartAlpha = tutorialAlphaInfo.StartAlpha;
		this.EndAlpha = tutorialAlphaInfo.EndAlpha;
	}

	public override void Play()
	{
		base.StartCoroutine(this.Actor());
	}

	public override void ResetOrder()
	{
		// Without a renderer from Awake, nothing is restored and the base reset is not run either.
		if (this.SpriteRenderer != null)
		{
			this.SpriteRenderer.color = this.StartColor;
			this.TimeBomb(this.StartColor);
			base.ResetOrder();
		}
	}

	private void TimeBomb(Color setcolor)
	{
		TextMeshPro bombText = base.GetComponentInChildren<TextMeshPro>();
		if (bombText != null)
		{
			bombText.color = setcolor;
		}
	}

	private void TimeBomb(Color start_a, Color end_a)
	{
		TextMeshPro bombText = base.GetComponentInChildren<TextMeshPro>();
		if (bombText != null)
		{
			bombText.color = start_a;
			bombText.DOColor(end_a, this.GetTime());
		}
	}
}
