using UnityEngine;

// base of the popups
public class Parent_Pop : MonoBehaviour
{
    public void MoveToBottom()
    {
        gameObject.SetActive(false);
    }

    public void ComeBackGame() { }
}
