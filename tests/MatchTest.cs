using UnityEngine;

// Base of the match tests: a stage started on the match screen of the Main scene, its boards, and a finger's swap.
public abstract class MatchTest : SceneTest
{
    protected static MatchManager Match { get { return MatchManager.Instance; } }

    protected static Board B(int index) { return Match.m_ListBoard[index]; }

    // The default floor and normal items in four colours (YELLOW to PURPLE) in a pattern with no line and no swap making one.
    protected static Stage PatternStage()
    {
        Stage s = new Stage();
        for (int i = 0; i < 81; i++)
        {
            s.panels[i].listinfo.Add(new PanelData { paneltype = PanelType.Default_Full, defence = -1 });
            s.items[i] = ItemType.Normal;
            s.colors[i] = (ColorType)(2 + (i % 9 + 2 * (i / 9)) % 4);
        }
        return s;
    }

    // Loads Main, saves the stage (if one is given) as that number of set 0, seeds Random and starts it on the match screen.
    protected void StartStage(int number, Stage stage = null)
    {
        Load("Main");
        EngineLoop.Run(1f);
        if (stage != null)
            DataManager.SaveStage(number, stage, 0);
        Random.InitState(1);
        GameManager.Instance.SetGameState(GAMESTATE.ThreeMatch);
        GameManager.Instance.GameStart(number);
    }

    protected static void Swap(int a, int b, float run = 0f)
    {
        Item from = B(a).m_Item;
        from.OnMouseDown();
        B(b).m_Item.OnMouseEnter();
        from.OnMouseUp();
        EngineLoop.Run(run);
    }
}
