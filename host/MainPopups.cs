/*
 * Builds the popup root with one inactive child for each Popup_Index value from 0 through NOTICE.
 * It also builds the loading spinner, the car port manager with its truck and icon, and the
 * network manager.
 */
using UnityEngine;

// The Main scene's popups (Popup_Manager's list: OptionPop at 1, RatePop at 32, NoticePop at 33), the loading spinner, the car port
// manager and the network manager.
public static partial class Scenes
{
    static partial void BuildPopups(GameManager game)
    {
        GameObject popups = Root("Popups");
        Popup_Manager manager = popups.AddComponent<Popup_Manager>();
        // Each pass appends to popup_list, so the popup built on pass i follows the i popups
        // before it. Indices 1, 32 and 33 get their own popup classes; every other index gets a
        // plain Parent_Pop named Pop plus its index.
        for (int i = 0; i <= (int)Popup_Manager.Popup_Index.NOTICE; i++)
        {
            string name = i == 1 ? "OptionPop" : i == 32 ? "RatePop" : i == 33 ? "NoticePop" : "Pop" + i;
            GameObject pop = Obj(name, popups);
            pop.SetActive(false);
            if (i == 1) pop.AddComponent<OptionPop>().lb_InputField = Add<UILabel>("InputField", pop);
            else if (i == 32) pop.AddComponent<RatePop>();
            else if (i == 33) pop.AddComponent<NoticePop>().lb_Notice = Add<UILabel>("Text", pop);
            else pop.AddComponent<Parent_Pop>();
            manager.popup_list.Add(pop);
        }

        Loading loading = Root("Loading").AddComponent<Loading>();
        loading.m_Circle = Obj("Circle", loading.gameObject);
        loading.m_Icon = Obj("Icon", loading.gameObject);
        // Both spinner parts start hidden.
        loading.m_Circle.SetActive(false);
        loading.m_Icon.SetActive(false);

        CarPortManager carport = Root("CarPortManager").AddComponent<CarPortManager>();
        carport.m_MyTruck = Add<CarPortTruck>("Truck", carport.gameObject);
        carport.m_MyTruck.m_sprIcon = Add<UISprite>("Icon", carport.m_MyTruck.gameObject);

        Root("NetWorkManager").AddComponent<NetWorkManager>();
    }
}
