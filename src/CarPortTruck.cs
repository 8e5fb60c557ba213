using UnityEngine;

// A food truck's picture by its grade; on the map it starts off (MoveTruck) and rolls along (IdleTruck).
public class CarPortTruck : MonoBehaviour
{
    public UISprite m_sprIcon;

    public void SetInfo(FoodTruckinfo info)
    {
        m_sprIcon.spriteName = "truck" + info.grade;
    }

    public void MoveTruck()
    {
        GetComponent<Animator>().SetBool("MOVE", true);
    }

    public void IdleTruck()
    {
        GetComponent<Animator>().SetBool("MOVE", false);
    }
}
