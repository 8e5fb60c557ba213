/*
 * A tutorial order that recolors the TutorialItem on the same object to ChangeColor when it acts
 * and puts back the color captured in Start on reset. ChangeColor is saved to and read from
 * addData as JSON in its int enum form.
 */
using System.Collections;
using UnityEngine;

public class TutorialChangePanelInfo
{
	public int ColorType;

	public TutorialChangePanelInfo()
	{
	}
}
public class TutorialChangePanel : TutorialOrder
{
	public ColorType ChangeColor;

	private TutorialItem m_TargetItem;

	/// <summary>
	/// Rnd means no start color is known. While it holds, ResetOrder does nothing, including the
	/// base reset, and an item whose own color is Rnd is never restored.
	/// </summary>
	private ColorType StartColor = ColorType.Rnd;

	public TutorialChangePanel()
	{
	}

	private void Start()
	{
		this.m_TargetItem = base.GetComponent<TutorialItem>();
		this.StartColor = this.m_TargetItem.Color;
	}

	public override IEnumerator Actor()
	{
		this.m_TargetItem.Color = this.ChangeColor;
		base.StartCoroutine(base.Actor());
		yield break;
	}

	public override TutorialOrderInfo GetOrderInfo()
	{
		TutorialOrderInfo orderInfo = base.GetOrderInfo();
		TutorialChangePanelInfo tutorialChangePanelInfo = new TutorialChangePanelInfo();
		// Stored as an int, so saved data relies on ColorType's numeric values staying the same.
		tutorialChangePanelInfo.ColorType = (int)this.ChangeColor;
		orderInfo.addData = JsonFx.Json.JsonWriter.Serialize(tutorialChangePanelInfo);
		return orderInfo;
	}

	public override void Init(TutorialOrderInfo info)
	{
		base.Init(info);
		TutorialChangePanelInfo tutorialChangePanelInfo = JsonFx.Json.JsonReader.Deserialize<TutorialChangePanelInfo>(info.addData);
		this.ChangeColor = (ColorType)tutorialChangePanelInfo.ColorType;
	}

	public override void Play()
	{
		base.StartCoroutine(this.Actor());
	}

	public override void ResetOrder()
	{
		if (this.StartColor != ColorType.Rnd)
		{
			this.m_TargetItem.Color = this.StartColor;
			base.ResetOrder();
		}
	}
}
