/*
 * Counts the steps of a loading run: ProgressLoading clears the count and the end flag, each
 * ProgressState adds one, and ProgressLoadingEnd sets the flag that lets the start button go on to
 * the world map.
 */
using UnityEngine;

public class UI_Main : UI_Base
{
    public static UI_Main Instance;

    public int m_Progress;
    public bool m_LoadingEnd;

    void Awake()
    {
        Instance = this;
    }

    public override void StartUI() { }
    public override void EndUI() { }

    public void ProgressLoading()
    {
        m_Progress = 0;
        m_LoadingEnd = false;
        Debug.Log("Loading start");
    }

    public void ProgressState()
    {
        m_Progress++;
        Debug.Log("Loading step " + m_Progress);
    }

    public void ProgressLoadingEnd()
    {
        m_LoadingEnd = true;
        Debug.Log("Loading end");
    }

    // the start button: to the world map once loading has ended
    public void OnClickStart()
    {
        if (m_LoadingEnd)
            GameManager.Instance.SetGameState(GAMESTATE.WorldMap);
    }
}
