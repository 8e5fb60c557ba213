/// <summary>
/// When played, and unless SpecialItmeStep_Before returns true (then it returns with no step
/// change), scans the boards for a TimeBombItem whose m_TimeBombCnt is zero or less. It records the
/// first one found on MissionManager as the expired bomb. The scan is skipped when
/// TimeBombItem.m_Count is not positive, and both paths then set the IceCream step.
/// </summary>
public class TimeBombStep : BaseStep
{
	private Board board;

	public TimeBombStep()
	{
	}

	public override void Step_Init()
	{
		base.Step_Init();
	}

	public override void Step_Play()
	{
		base.Step_Play();
		if (SpecialItmeStep_Before())
		{
			return;
		}
		if (TimeBombItem.m_Count <= 0)
		{
			MatchMgr.SetStep(StepType.IceCream);
			return;
		}
		for (int i = 0; i < MatchMgr.m_ListBoard.Count; i++)
		{
			this.board = MatchMgr.m_ListBoard[i];
			if (!this.board.IsItemExist)
			{
				continue;
			}
			if (!(this.board.m_Item is TimeBombItem))
			{
				continue;
			}
			if (((TimeBombItem)this.board.m_Item).m_TimeBombCnt <= 0)
			{
				MissionManager.Instance.IsTimeBombOver = true;
				MissionManager.Instance.TimeBombOver = this.board.m_Item;
				break;
			}
		}
		MatchMgr.SetStep(StepType.IceCream);
	}

	public override void Step_Process()
	{
		base.Step_Process();
	}
}
