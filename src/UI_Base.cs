/*
 * Base for UI screens: subclasses implement StartUI and EndUI, and destroying the object calls
 * EndUI.
 */
using UnityEngine;

public abstract class UI_Base : MonoBehaviour
{
  
    public GAMESTATE m_GameState;

    public abstract void StartUI();  // 초기화
    public abstract void EndUI();    // 종료
    public virtual void OnDestroy()
    {
        EndUI();
    }
}
