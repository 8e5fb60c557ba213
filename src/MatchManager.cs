using System.Collections.Generic;
using UnityEngine;

public class MatchManager : MonoBehaviour
{
    public static MatchManager Instance;

    public GameObject GameField;
    public List<Board> m_ListBoard = new List<Board>();
    public List<ColorType> m_AppearColor = new List<ColorType>();

    public MatchState m_MatchState;
    public StepType m_StepType;
    public TouchState m_TouchState;

    public bool m_IsFocus;
    public bool isSwitching;
    public bool SpecialEffect;
    public int TopEmptyCnt;
    public int BottomEmptyCnt;

    void Awake()
    {
        Instance = this;
    }

    public void StartGame(int stage)
    {
    }

    public void SetStep(StepType step)
    {
        m_StepType = step;
    }

    public void SetMatchState(MatchState state)
    {
        m_MatchState = state;
    }

    public void SetTouchState(TouchState state)
    {
        m_TouchState = state;
    }

    public bool ShufflingCheck()
    {
        return false;
    }

    public void FocusShow()
    {
    }

    public void FocusInit()
    {
    }

    public bool FocusContainsItem<T>() where T : Item
    {
        return false;
    }

    public void HintOffer()
    {
    }

    public void ComboPlus()
    {
    }
}
