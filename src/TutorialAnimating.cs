/*
 * A tutorial order that plays a UI2DSpriteAnimation with a frame rate derived from the frame count
 * over GetTime, multiplied by Speed. The rate's sign is flipped for back play. The animation can
 * loop or run as a ping-pong, where Invoke schedules PingPong to reverse the rate halfway through
 * GetTime. Start saves the animation's own loop flag so ResetOrder can rewind the frames and
 * restore it. The four settings are saved to and read from addData as JSON.
 */
using DG.Tweening;
using JsonFx.Json;
using System.Collections;
using UnityEngine;

public class TutorialAnimatingInfo
{
	public bool isPingPong;

	public bool isBackPlay;

	public bool isLoopPlay;

	public int Speed = 5;

	public TutorialAnimatingInfo()
	{
	}
}
public class TutorialAnimating : TutorialOrder
{
	private UI2DSpriteAnimation m_UI2DSpriteAnimation;

	public bool isPingPong;

	public bool isBackPlay;

	public bool isLoopPlay;

	private bool m_Loop;

	public int Speed = 5;

	/// <summary>
	/// m_UI2DSpriteAnimation is not assigned in this class, so each access in practice runs
	/// GetComponent.
	/// </summary>
	private UI2DSpriteAnimation UI2DSpriteAnimation
	{
		get
		{
			if (this.m_UI2DSpriteAnimation != null)
			{
				return this.m_UI2DSpriteAnimation;
			}
			return base.GetComponent<UI2DSpriteAnimation>();
		}
	}

	private int Back
	{
		get
		{
			// Signed rate multiplier: Speed 5 gives 5 for forward play and -5 when isBackPlay is
			// set.
			return (!this.isBackPlay) ? this.Speed : -this.Speed;
		}
	}

	private void Start()
	{
		// Saved before Actor overwrites loop with isLoopPlay, so ResetOrder can put the authored
		// value back.
		this.m_Loop = this.UI2DSpriteAnimation.loop;
	}

	public override IEnumerator Actor()
	{
		if (this.UI2DSpriteAnimation != null)
		{
			this.UI2DSpriteAnimation.loop = this.isLoopPlay;
			if (this.isPingPong)
			{
				// Example: 10 frames and GetTime 2 give (int)(0.5 × 10 × 2) = 10, times Back 5 for
				// 50 fps. The doubling makes the first half fit into half the time; truncation
				// happens before Speed is applied.
				this.UI2DSpriteAnimation.framesPerSecond = (int)(1f / this.GetTime() * (float)this.UI2DSpriteAnimation.frames.Length * 2f) * this.Back;
				this.UI2DSpriteAnimation.Play();
				// PingPong plays the frames back the other way at half of GetTime.
				this.Invoke("PingPong", this.GetTime() * 0.5f);
			}
			else
			{
				this.UI2DSpriteAnimation.framesPerSecond = (int)(1f / this.GetTime() * (float)this.UI2DSpriteAnimation.frames.Length) * this.Back;
				if (this.isBackPlay)
				{
					// For back play the sequence begins at the final frame rather than wherever
					// the animation currently is.
					this.UI2DSpriteAnimation.frameIndex = this.UI2DSpriteAnimation.frames.Length - 1;
				}
				this.UI2DSpriteAnimation.Play();
			}
		}
		base.StartCoroutine(base.Actor());
		yield break;
	}

	public override TutorialOrderInfo GetOrderInfo()
	{
		TutorialOrderInfo orderInfo = base.GetOrderInfo();
		TutorialAnimatingInfo tutorialAnimatingInfo = new TutorialAnimatingInfo();
		tutorialAnimatingInfo.isPingPong = this.isPingPong;
		tutorialAnimatingInfo.isBackPlay = this.isBackPlay;
		tutorialAnimatingInfo.isLoopPlay = this.isLoopPlay;
		tutorialAnimatingInfo.Speed = this.Speed;
		orderInfo.addData = JsonWriter.Serialize(tutorialAnimatingInfo);
		return orderInfo;
	}

	public override void Init(TutorialOrderInfo info)
	{
		base.Init(info);
		TutorialAnimatingInfo tutorialAnimatingInfo = JsonReader.Deserialize<TutorialAnimatingInfo>(info.addData);
		this.isPingPong = tutorialAnimatingInfo.isPingPong;
		this.isBackPlay = tutorialAnimatingInfo.isBackPlay;
		this.isLoopPlay = tutorialAnimatingInfo.isLoopPlay;
		this.Speed = tutorialAnimatingInfo.Speed;
	}

	public override void Play()
	{
		base.StartCoroutine(this.Actor());
	}

	private void PingPong()
	{
		// Same magnitude as the first half, with Back's sign inverted, so a forward ping-pong
		// returns backward and a back one returns forward.
		this.UI2DSpriteAnimation.framesPerSecond = (int)(1f / this.GetTime() * (float)this.UI2DSpriteAnimation.frames.Length * 2f) * -this.Back;
		this.UI2DSpriteAnimation.Play();
	}

	public override void ResetOrder()
	{
		this.UI2DSpriteAnimation.frameIndex = 0;
		this.UI2DSpriteAnimation.ResetToBeginning();
		this.UI2DSpriteAnimation.loop = this.m_Loop;
		base.ResetOrder();
	}
}
