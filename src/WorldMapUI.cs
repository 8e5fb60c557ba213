using UnityEngine;

public class WorldMapUI : MonoBehaviour
{
    public static WorldMapUI instance;

    public Transform mytruckpostion;
    public UISprite Share_icon;
    public UISprite supersaleicon;
    public SpecialAni supersaleAnimation;
    public UISprite missionicon;
    public UISprite package1;
    public UISprite package2;
    public UILabel MyGold;
    public UILabel MyStar;

    void Awake()
    {
        instance = this;
    }

    public void FreeCoinSetting() { }
    public void WorldmapStart() { }
}
