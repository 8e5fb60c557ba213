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
    // The covers on the Hammer, Bomb and Thunder buttons, up until a tutorial activates the item (GameData.CashItemCover).
    public List<GameObject> m_ListCashItemCover = new List<GameObject>();
    // The cash item the next touched board takes.
    public eActivateItem m_ActivateItem = eActivateItem.None;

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
        m_ActivateItem = eActivateItem.None;
        for (int i = 0; i < m_ListCashItemCover.Count; i++)
            m_ListCashItemCover[i].SetActive(!GameManager.Instance.m_GameData.CashItemCover[i]);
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

    // A cash item button: picks an activated item for the next touched board, or drops it when picked again.
    public void CashItemSelect(eActivateItem item)
    {
        MatchManager match = MatchManager.Instance;
        if (!GameManager.Instance.m_GameData.CashItemCover[(int)item] || match.m_MatchState != MatchState.Playing
            || match.m_TouchState == TouchState.JellyMonDrop)
            return;
        m_ActivateItem = m_ActivateItem == item ? eActivateItem.None : item;
        match.SetTouchState(m_ActivateItem == eActivateItem.None ? TouchState.Switching : TouchState.CashItemUse);
    }

    // The touched board takes the picked item; touch goes back to switching.
    public void CashItemUse(Board board)
    {
        AbilityManager ability = AbilityManager.Instance;
        Debug.Log("CashItem " + m_ActivateItem + " on " + board.name);
        ability.StartCoroutine(m_ActivateItem == eActivateItem.Hammer ? ability.Hammer(board, null)
            : m_ActivateItem == eActivateItem.Bomb ? ability.CrossBomb(board, null) : ability.ColorThunder(board, null));
        m_ActivateItem = eActivateItem.None;
        MatchManager.Instance.SetTouchState(TouchState.Switching);
        MatchManager.Instance.OnBrust();
    }

    // The tutorial that activates the item takes its cover off.
    public void TutorialCashItemInit(int item)
    {
        m_ListCashItemCover[item].SetActive(false);
    }
}
