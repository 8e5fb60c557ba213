/// <summary>
/// Match step that, when played, sets the match state to Shuffling; init and process only run the
/// base step.
/// </summary>
public class ShufflingStep : BaseStep
{
	public ShufflingStep()
	{
	}

	public override void Step_Init()
	{
		base.Step_Init();
	}

	public override void Step_Play()
	{
		base.Step_Play();
		MatchMgr.SetMatchState(MatchState.Shuffling);
	}

	public override void Step_Process()
	{
		base.Step_Process();
	}
}
