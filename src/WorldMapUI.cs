using UnityEngine;

// The map's own overlay: gold and stars, the icons, the marker that leads back to the truck.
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
    public UISprite freecoinicon;
    public UILabel MyGold;
    public UILabel MyStar;

    void Awake()
    {
        instance = this;
    }

    // An opened gold box (StageItemManager.GoldBoxAchive) pays out once its open animation has ended and handed the
    // touch back (GoldBox.ChangeGoldBox); the map then goes on as after a stage with no box.
    void Update()
    {
        StageItemManager map = StageItemManager.Instance;
        if (!map.goldboxchk || !GameManager.Instance.m_isTouch)
            return;
        map.goldboxchk = false;
        GameData data = GameManager.Instance.m_GameData;
        data.MyGold += map.Gold;
        SecurityPlayerPrefs.SetInt("MyGold", data.MyGold);
        MyGold.text = data.MyGold.ToString("N0");
        Debug.Log("Gold box: +" + map.Gold + " gold, " + data.MyGold + " in all");
        map.GoldBoxAchive();
    }

    // the free-coin button, while Table/11_freecoin has a reward to give
    public void FreeCoinSetting()
    {
        freecoinicon.gameObject.SetActive(Singleton<TableDataManager>.Instance.m_FreeRewardlist.Count > 0);
    }

    public void WorldmapStart()
    {
        GameManager.Instance.m_isTouch = true;
        Debug.Log("World map: stage " + (StageItemManager.Instance.TotalnowStage + 1) + " reached");
    }
}
