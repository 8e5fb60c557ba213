/*
 * Idle match step: on play it may request shuffling and shows focus once per init, and while no
 * focus or switch is active it offers a hint after each five seconds of waiting.
 */
using UnityEngine;

public class WaitStep : BaseStep
{
	private bool focuscheck;

	private float hinttime;

	public WaitStep()
	{
	}

	public override void Step_Init()
	{
		base.Step_Init();
		this.focuscheck = true;
	}

	public override void Step_Play()
	{
		base.Step_Play();
		if (MatchMgr.ShufflingCheck())
		{
			// No return follows, so the focus and timer reset below still run after shuffling is
			// requested.
			MatchMgr.SetStep(StepType.Shuffling);
		}
		if (this.focuscheck)
		{
			this.focuscheck = false;
			MatchMgr.FocusShow();
		}
		this.hinttime = 0f;
	}

	public override void Step_Process()
	{
		base.Step_Process();
		if (!MatchMgr.m_IsFocus && !MatchManager.Instance.isSwitching)
		{
			this.hinttime += Time.deltaTime;
			if (this.hinttime > 5f)
			{
				this.hinttime = 0f;
				MatchMgr.HintOffer();
			}
		}
	}
}
