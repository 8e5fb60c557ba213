using UnityEngine;

public class CarPortTruck : MonoBehaviour
{
    public UISprite m_sprIcon;

    public void SetInfo(FoodTruckinfo info) { }
    public void MoveTruck() { }
    public void IdleTruck() { }
}
