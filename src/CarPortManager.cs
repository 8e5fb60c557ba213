/*
 * A scene singleton, set in Awake, that puts the player's truck on display. MyFoodTruckSetting
 * raises the stored grade in game data to the highest grade in gradelist and passes it to
 * m_MyTruck.
 */
using UnityEngine;

public class CarPortManager : MonoBehaviour
{
    public static CarPortManager Instance;

    public CarPortTruck m_MyTruck;

    void Awake()
    {
        Instance = this;
    }

    // shows the best truck the player owns
    public void MyFoodTruckSetting()
    {
        myfoodtruckdata data = GameManager.Instance.m_GameData.MyFoodTruckData;
        // The stored grade is only ever raised, never lowered, and is written back into game data.
        for (int i = 0; i < data.gradelist.Count; i++)
            if (data.gradelist[i].truckgrade > data.m_MyFoodTruckGrade)
                data.m_MyFoodTruckGrade = data.gradelist[i].truckgrade;
        FoodTruckinfo info = new FoodTruckinfo();
        info.grade = data.m_MyFoodTruckGrade;
        m_MyTruck.SetInfo(info);
        Debug.Log("Car port truck grade " + info.grade);
    }
}
