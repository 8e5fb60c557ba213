using System.Collections.Generic;
using UnityEngine;

public class UI_ThreeMatch : UI_Base
{
    public static UI_ThreeMatch Instance;

    public List<GoalItem> m_ListGoalItem = new List<GoalItem>();
    public UILabel m_MoveLabel;
    public UILabel m_ScoreLabel;
    // Shown while a full jelly-mon waits for the board to drop on.
    public GameObject m_JellyMonSelect;

    void Awake()
    {
        Instance = this;
        m_GameState = GAMESTATE.ThreeMatch;
    }

    // From the Threematch scene the stage the editor handed over is played.
    public override void StartUI()
    {
        if (GameManager.Instance.isPlayFromEditor && PlayerPrefs.GetInt(EditorManager.EditorToPlayKey, 0) == 1)
            MatchManager.Instance.StartGame(PlayerPrefs.GetInt(EditorManager.SaveStageKey, 0), PlayerPrefs.GetInt(EditorManager.DataSetKey, 0));
    }

    public override void EndUI()
    {
    }

    // The goals of a new game, its labels, and the covers above and below the board placed anew.
    public void GameInfoSetting(List<MissionInfo> missions)
    {
        for (int i = 0; i < m_ListGoalItem.Count; i++)
        {
            m_ListGoalItem[i].gameObject.SetActive(i < missions.Count);
            if (i < missions.Count)
                m_ListGoalItem[i].SetInfo(missions[i], i, missions.Count);
        }
        InfoUpdate();
        GameObject block = GetComponentInChildren<UIBlock>(true).gameObject;
        block.SetActive(false);
        block.SetActive(true);
    }

    public void InfoUpdate()
    {
        m_MoveLabel.text = MatchManager.Instance.m_MoveCount.ToString();
        m_ScoreLabel.text = MatchManager.Instance.m_Score.ToString();
    }

    public void JellyMon_Select(bool select)
    {
        m_JellyMonSelect.SetActive(select);
    }

    public void TutorialCashItemInit(int item)
    {
    }
}
