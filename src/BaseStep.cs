// A step of the match flow (MatchManager.SetStep picks one); steps are plain objects made with new.
// Step_Init and Step_Play run when the step is set, Step_Process each frame after.
public class BaseStep
{
    protected MatchManager MatchMgr { get { return MatchManager.Instance; } }

    public virtual void Step_Init()
    {
    }

    public virtual void Step_Play()
    {
    }

    public virtual void Step_Process()
    {
    }

    // True when items are still bursting, falling or acting: the flow goes back to Matching until all is still.
    public bool SpecialItmeStep_Before()
    {
        if (MatchMgr.IsSettled())
            return false;
        MatchMgr.SetStep(StepType.Matching);
        return true;
    }
}

// A step the files give no rules to: it passes straight on to the next.
public class PassStep : BaseStep
{
    StepType m_Next;

    public PassStep(StepType next)
    {
        m_Next = next;
    }

    public override void Step_Play()
    {
        MatchMgr.SetStep(m_Next);
    }
}

// Waits until all is still, then lets items fall and refill, then bursts the matches, until nothing changes.
public class MatchingStep : BaseStep
{
    public override void Step_Process()
    {
        if (!MatchMgr.IsSettled() || MatchMgr.Gravity() || MatchMgr.MatchCheck())
            return;
        MatchMgr.SetStep(StepType.TimeBomb);
    }
}

// All missions done: clear; else a time bomb over or the moves spent: fail; else back to waiting for a move.
public class MissionStep : BaseStep
{
    public override void Step_Play()
    {
        if (MissionManager.Instance.IsClear())
            MatchMgr.GameClear();
        else if (MissionManager.Instance.IsTimeBombOver)
            MatchMgr.GameFail(FailType.TimeBombOver);
        else if (MatchMgr.m_MoveCount <= 0)
            MatchMgr.GameFail(FailType.Limit_Move);
        else
            MatchMgr.SetStep(StepType.Wait);
    }
}
