/*
 * Shows or hides one of two loading indicators, the circle or the icon, through the instance set
 * in Awake.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    public static Loading Instance;

    public GameObject m_Circle;
    public GameObject m_Icon;

    void Awake()
    {
        Instance = this;
    }

    public void SetShow(bool show, LoadingType type)
    {
        (type == LoadingType.Circle ? m_Circle : m_Icon).SetActive(show);
    }
}
