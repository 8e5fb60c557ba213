/*
 * Lays out the world map and its stage items. Each part's path runs through its own stages and
 * ends on the next part's first stage, so the parts' paths join into one route. The
 * StageItemManager receives the paths and parts in part order, together with the StageItem prefab
 * that StageItemPrefab assembles. UI_WorldMap is linked to the car port screen at m_UIRootInfo[3].
 * GoldBoxOpenClip runs on each stage item's gold box and calls the box swap once its animator's
 * BOX_OPEN flag has been set for a second.
 */
using System.Collections.Generic;
using UnityEngine;

// The Main scene's world map. Under game.m_WorldMap: three parts 1200 apart, each with BG/BG1, a cloud and a motion
// path through three stages (z == 0) and the next part's first stage, bends between them (z == 1); the truck, the
// arrival particle, and a bird on a path of its own (FollowMotionPath). Under the WorldMap screen: StageItemManager
// with the StageItem prefab (icon, number, stars, gate, gold boxes) and WorldMapUI with its icons and labels.
public static partial class Scenes
{
    const int MapParts = 3, PartStages = 3;
    const float PartHeight = 1200f;

    static partial void BuildMap(GameManager game)
    {
        GameObject map = game.m_WorldMap, screen = game.m_UIRootInfo[1].gameObject;
        StageItemManager stages = Add<StageItemManager>("StageItemManager", screen);
        stages.motionPath = new MotionPath[MapParts];
        stages.part = new GameObject[MapParts];
        for (int p = 0; p < MapParts; p++)
        {
            GameObject part = Obj("Part" + p, map);
            // Part p starts at y = p * 1200, giving 0, 1200 and 2400.
            part.transform.localPosition = new Vector3(0f, p * PartHeight, 0f);
            UISprite bg = Add<UISprite>("BG1", Obj("BG", part));
            bg.height = (int)PartHeight;
            // The 1200-high background is centred at y 600, so it covers the part from 0 to 1200.
            bg.transform.localPosition = new Vector3(0f, PartHeight / 2, 0f);
            MotionPath path = Add<MotionPath>("Path", part);
            var points = new List<Vector3>();
            for (int k = 0; k <= PartStages; k++)
            {
                // A stage point's side alternates with its index over the whole map, p * 3 + k,
                // and its y is 200, 600, 1000 or 1400. The bend points between stages sit at x 0
                // and y 400, 800 and 1200. The last point of part p (k = 3) lands at world y p *
                // 1200 + 1400, exactly where part p + 1's first point sits. Its index, p * 3 + 3,
                // also puts it on the same side, so consecutive paths meet.
                points.Add(new Vector3((p * PartStages + k) % 2 == 0 ? -150f : 150f, 200f + 400f * k, 0f));
                if (k < PartStages) points.Add(new Vector3(0f, 400f + 400f * k, 1f));
            }
            // Each path has seven points: four stages and three bends, in order along the path.
            path.controlPoints = points.ToArray();
            Cloud cloud = Add<Cloud>("Cloud", part);
            for (int i = 0; i < 3; i++) cloud.cloudlist.Add(Add<UISprite>("Cloud" + i, cloud.gameObject));
            stages.motionPath[p] = path;
            stages.part[p] = part;
        }
        MotionPath birdPath = Add<MotionPath>("BirdPath", stages.part[0]);
        // The first and last points are equal, so the looping bird comes back to where it started;
        // every point is a bend (z = 1).
        birdPath.controlPoints = new[] { new Vector3(-300f, 900f, 1f), new Vector3(0f, 1000f, 1f), new Vector3(300f, 900f, 1f), new Vector3(0f, 800f, 1f), new Vector3(-300f, 900f, 1f) };
        FollowMotionPath bird = Add<FollowMotionPath>("Bird", stages.part[0]);
        bird.motionPath = birdPath;
        bird.speed = 60f;
        bird.loop = true;

        stages.Character = Obj("Truck", map, typeof(Animator));
        stages.Character.AddComponent<CarPortTruck>().m_sprIcon = Add<UISprite>("Icon", stages.Character);
        stages.arrivedeffect = Add<ParticleSystem>("ArriveEffect", map);
        stages.panel = stages.gameObject.AddComponent<UIPanel>();
        stages.StageItem = StageItemPrefab();

        WorldMapUI ui = Add<WorldMapUI>("WorldMapUI", screen);
        ui.mytruckpostion = Obj("MyTruckPosition", ui.gameObject).transform;
        ui.Share_icon = Add<UISprite>("Share", ui.gameObject);
        ui.supersaleicon = Add<UISprite>("SuperSale", ui.gameObject);
        ui.supersaleAnimation = ui.supersaleicon.gameObject.AddComponent<SpecialAni>();
        ui.missionicon = Add<UISprite>("Mission", ui.gameObject);
        ui.package1 = Add<UISprite>("Package1", ui.gameObject);
        ui.package2 = Add<UISprite>("Package2", ui.gameObject);
        ui.freecoinicon = Add<UISprite>("FreeCoin", ui.gameObject);
        ui.MyGold = Add<UILabel>("Gold", ui.gameObject);
        ui.MyStar = Add<UILabel>("Star", ui.gameObject);
        UI_WorldMap worldMap = (UI_WorldMap)game.m_UIRootInfo[1];
        worldMap.ui_carport = (UI_CarPort)game.m_UIRootInfo[3];
        worldMap.notice = Add<UISprite>("Notice", screen);
        worldMap.notice.gameObject.SetActive(false);
        worldMap.carporticon = Add<UISprite>("CarPortIcon", screen);
        worldMap.carporticon.gameObject.AddComponent<Animator>();
    }

    static StageItem StageItemPrefab()
    {
        GameObject prefab = EngineLoop.NewPrefab("StageItem");
        UISprite bg = Add<UISprite>("BG", prefab);
        UILabel number = Add<UILabel>("Number", prefab);
        var stars = new UISprite[6];
        for (int i = 0; i < 6; i++)
        {
            // Entries 0 to 2 are named StarBG0 to StarBG2 and entries 3 to 5 are named Star0 to
            // Star2, since % binds tighter than +.
            stars[i] = Add<UISprite>((i < 3 ? "StarBG" : "Star") + i % 3, prefab);
            stars[i].gameObject.SetActive(false);
        }
        GameObject gate = Obj("GateWay", prefab, typeof(UISprite), typeof(gateway));
        Add<UILabel>("NeedStar", gate);
        GameObject box = Obj("GoldBox", prefab, typeof(UISprite), typeof(Animator), typeof(GoldBoxOpenClip));
        UISprite open = Add<UISprite>("GoldBoxOpen", prefab);
        // The gate, the closed box and the open box all start hidden.
        foreach (GameObject go in new[] { gate, box, open.gameObject }) go.SetActive(false);

        StageItem item = prefab.AddComponent<StageItem>();
        item.BG = bg;
        item.stageNumberLabel = number;
        item.starbg = new[] { stars[0], stars[1], stars[2] };
        item.star = new[] { stars[3], stars[4], stars[5] };
        item.GateWay = gate;
        item.closeGoldBox = box.AddComponent<GoldBox>();
        // GoldBox and StageItem both point at this one open-box sprite.
        item.closeGoldBox.OpenGoldBox = open;
        item.openGoldBox = open;
        return item;
    }
}

// The gold box's open clip: a second after BOX_OPEN is set, its event calls GoldBox.ChangeGoldBox.
public class GoldBoxOpenClip : MonoBehaviour
{
    /// <summary>
    /// Frame time summed while BOX_OPEN is set; nothing here resets it.
    /// </summary>
    float m_Time;

    void Update()
    {
        // This needs an Animator and a GoldBox on the same object, which the gold box built in
        // StageItemPrefab has.
        if (!GetComponent<Animator>().GetBool("BOX_OPEN"))
            return;
        m_Time += Time.deltaTime;
        // Once a second has built up, the call repeats on every frame for as long as the flag
        // stays set.
        if (m_Time >= 1f)
            GetComponent<GoldBox>().ChangeGoldBox();
    }
}
