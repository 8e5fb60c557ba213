using UnityEngine;

public class CarPortManager : MonoBehaviour
{
    public static CarPortManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void MyFoodTruckSetting() { }
}
