// A step of the match flow (MatchManager.SetStep picks one); steps are plain objects made with new.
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

    // True when a special item still has to act before the step goes on.
    public bool SpecialItmeStep_Before()
    {
        return false;
    }
}
