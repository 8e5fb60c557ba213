using UnityEngine;

// base of the popups
public class Parent_Pop : MonoBehaviour
{
    public virtual void MoveToBottom()
    {
        gameObject.SetActive(false);
    }

    // Hands the touch back to the match the popup covered.
    public void ComeBackGame()
    {
        if (MatchManager.Instance != null)
            MatchManager.Instance.SetTouchState(TouchState.Switching);
    }
}
