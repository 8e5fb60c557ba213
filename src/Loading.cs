using UnityEngine;

public class Loading : MonoBehaviour
{
    public static Loading Instance;

    void Awake()
    {
        Instance = this;
    }

    public void SetShow(bool show, LoadingType type)
    {
        gameObject.SetActive(show);
    }
}
