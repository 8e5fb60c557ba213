using System.Collections.Generic;

public class UI_ThreeMatch : UI_Base
{
    public static UI_ThreeMatch Instance;

    public List<GoalItem> m_ListGoalItem = new List<GoalItem>();

    void Awake()
    {
        Instance = this;
        m_GameState = GAMESTATE.ThreeMatch;
    }

    public override void StartUI()
    {
    }

    public override void EndUI()
    {
    }

    public void JellyMon_Select(bool select)
    {
    }

    public void TutorialCashItemInit(int item)
    {
    }
}
