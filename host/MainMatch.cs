/*
 * Builds the match field's prefabs and wires them up. One root holds the pool, MatchManager,
 * MissionManager, AbilityManager and EffectManager. MatchManager's item and panel prefab lists are
 * filled in enum order, taking each item's class from ItemClasses and each panel's class from
 * PanelClass. Every public PF_ field of EffectManager is then filled with a prefab named after
 * that field. Last, the UI_ThreeMatch screen (m_UIRootInfo[2]) gets its goal slots, labels and
 * cash item covers. Sprites attaches a SpriteRenderer and returns the same object, so its calls
 * can nest around Obj.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using DigitalRuby.LightningBolt;

// The Main scene's match field: MatchManager with the missions, abilities, effects and their pool; GameField, under
// which the boards are made (named by index, items as their "Item" child); the item, panel and effect prefabs (blank
// sprites); the match screen's goals and labels.
public static partial class Scenes
{
    /// <summary>
    /// Item types with no entry here get no prefab, and their slot in the list is null.
    /// </summary>
    static readonly Dictionary<ItemType, Type> ItemClasses = new Dictionary<ItemType, Type> {
        { ItemType.Normal, typeof(NormalItem) }, { ItemType.Line_X, typeof(LineXItem) }, { ItemType.Line_Y, typeof(LineYItem) },
        { ItemType.Line_C, typeof(LineCItem) }, { ItemType.Bomb, typeof(BombItem) }, { ItemType.Rainbow, typeof(RainbowItem) },
        { ItemType.Spiral, typeof(SpiralItem) }, { ItemType.TimeBomb, typeof(TimeBombItem) }, { ItemType.Mystery, typeof(MysteryItem) },
        { ItemType.JellyMon, typeof(JellyMon) }, { ItemType.Ghost, typeof(GhostItem) }, { ItemType.Key, typeof(KeyItem) } };

    /// <summary>
    /// Cake_A to Cake_D share CakePanel. Any other type whose name starts with Creator gets
    /// CreatorPanel, and everything else gets the base Panel.
    /// </summary>
    static Type PanelClass(PanelType type)
    {
        switch (type)
        {
            case PanelType.Default_Full: return typeof(DefaultPanel);
            case PanelType.Default_Empty: return typeof(EmptyPanel);
            case PanelType.Jam: return typeof(JamPanel);
            case PanelType.Cracker: return typeof(CrackerPanel);
            case PanelType.Ice_Cage: return typeof(IceCagePanel);
            case PanelType.IceCream_Creator: return typeof(IceCreamCreatorPanel);
            case PanelType.Bottle_Cage: return typeof(BottleCagePanel);
            case PanelType.S_Tree: return typeof(S_TreePanel);
            case PanelType.ConveyerBelt: return typeof(ConveyerBeltPanel);
            case PanelType.Cake_A: case PanelType.Cake_B: case PanelType.Cake_C: case PanelType.Cake_D: return typeof(CakePanel);
        }
        return type.ToString().StartsWith("Creator") ? typeof(CreatorPanel) : typeof(Panel);
    }

    static partial void BuildMatch(GameManager game)
    {
        GameObject root = Root("MatchManager");
        root.AddComponent<ObjectPool>();
        MatchManager match = root.AddComponent<MatchManager>();
        root.AddComponent<MissionManager>();
        root.AddComponent<AbilityManager>();
        EffectManager effects = root.AddComponent<EffectManager>();
        match.GameField = Root("GameField");
        // Lifts the field four board heights above the origin.
        match.GameField.transform.position = new Vector3(0f, 4 * MatchDefine.BoardHeight, 0f);
        // The focus prefab carries a SpriteRenderer showing a blank sprite named Focus.
        match.PF_Focus = Sprites(EngineLoop.NewPrefab("Focus"), 1);

        foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
        {
            GameObject item = null;
            // Every enum value adds exactly one entry below, either null or a prefab, so
            // List_ItemPrefab has one slot per value in Enum.GetValues order.
            if (ItemClasses.ContainsKey(type))
            {
                item = EngineLoop.NewPrefab(type.ToString());
                // The Sprite child starts with no sprite; the item's List_Sprite holds the sprites
                // it can show.
                GameObject sprite = Sprites(Obj("Sprite", item), 0);
                if (type == ItemType.JellyMon)
                {
                    sprite.AddComponent<UI2DSpriteAnimation>().loop = false;
                    Obj("TouchEffect", item, typeof(ParticleSystem));
                }
                if (type == ItemType.Ghost)
                    item.AddComponent<Animation>();
                Item it = (Item)item.AddComponent(ItemClasses[type]);
                it.m_SpriteRender = sprite.GetComponent<SpriteRenderer>();
                // JellyMon gets twelve sprites and every other type six, named like Normal_0 to
                // Normal_5.
                for (int i = 0; i < (type == ItemType.JellyMon ? 12 : 6); i++)
                    it.List_Sprite.Add(Blank(type + "_" + i));
                if (it is RainbowItem)
                    ((RainbowItem)it).Aura_Light = Sprites(Obj("Aura", item), 1);
                if (it is TimeBombItem)
                    ((TimeBombItem)it).m_TimeBombCnt = 5;
                if (it is GhostItem)
                    ((GhostItem)it).m_BrustSprite = Blank("Ghost_Brust");
                JellyMon jelly = it as JellyMon;
                // Each of JellyMon's six eat animations gets the same three frame names,
                // JellyMon_Eat_0 to JellyMon_Eat_2.
                if (jelly != null)
                    foreach (List<Sprite> frames in new[] { jelly.List_AnimSprite_1, jelly.List_AnimSprite_2, jelly.List_AnimSprite_3,
                        jelly.List_AnimSprite_4, jelly.List_AnimSprite_5, jelly.List_AnimSprite_6 })
                        for (int i = 0; i < 3; i++)
                            frames.Add(Blank("JellyMon_Eat_" + i));
            }
            match.List_ItemPrefab.Add(item);
        }

        foreach (PanelType type in Enum.GetValues(typeof(PanelType)))
        {
            GameObject panel = EngineLoop.NewPrefab(type.ToString());
            GameObject sprite = Sprites(Obj("Sprite", panel), 0);
            if (type == PanelType.Default_Empty)
                Obj("Mask", panel, typeof(UIMask));
            // a belt's end mask, arrows and particle; a creator's turning handle
            GameObject[] parts = type == PanelType.ConveyerBelt ? new[] { Obj("Mask", panel), Sprites(Obj("Active_1_1", panel), 1),
                Sprites(Obj("Active_1_2", panel), 1), Sprites(Obj("Active_2_1", panel), 1), Obj("Particle", panel) }
                : PanelClass(type) == typeof(CreatorPanel) ? new[] { Sprites(Obj("Handle", panel), 1) } : null;
            Panel p = (Panel)panel.AddComponent(PanelClass(type));
            p.m_SpriteRender = sprite.GetComponent<SpriteRenderer>();
            // The index reads below depend on the order parts was built in. For a conveyor belt, 0
            // is the mask, 1 to 3 are the arrows Active_1_1, Active_1_2 and Active_2_1, and 4 is
            // the particle. For a creator, 0 is the handle.
            if (p is CreatorPanel)
                ((CreatorPanel)p).sr_handle = parts[0].GetComponent<SpriteRenderer>();
            if (p is ConveyerBeltPanel)
            {
                ConveyerBeltPanel belt = (ConveyerBeltPanel)p;
                belt.m_Mask = parts[0];
                belt.m_Active_1_1 = parts[1].GetComponent<SpriteRenderer>();
                belt.m_Active_1_2 = parts[2].GetComponent<SpriteRenderer>();
                belt.m_Active_2_1 = parts[3].GetComponent<SpriteRenderer>();
                belt.m_Particle = parts[4];
            }
            // Eight blank sprites per panel type, for example Jam_0 to Jam_7 for Jam.
            for (int i = 0; i < 8; i++)
                p.List_Sprite.Add(Blank(type + "_" + i));
            match.List_PanelPrefab.Add(panel);
        }

        // GetFields with no flags returns only public fields, instance and static, and each of
        // them whose name starts with PF_ gets a prefab.
        foreach (FieldInfo f in typeof(EffectManager).GetFields())
        {
            if (!f.Name.StartsWith("PF_"))
                continue;
            // Particles go back to the pool after a second, the line shots after two, the sign when its time is up,
            // the change effect when its animation ends, the bolts by themselves.
            GameObject fx = EngineLoop.NewPrefab(f.Name.Substring(3));
            // fx takes the field's name without PF_, so PF_LineEffect gives LineEffect. The
            // rainbow and ghost effects both get a Bolt child with the lightning script and a
            // Point particle child. Only the rainbow effect also gets a LineRenderer on its root.
            if (f.Name == "PF_RainbowEffect" || f.Name == "PF_GhostEffect")
            {
                GameObject bolt = Obj("Bolt", fx, typeof(LightningBoltScript)), point = Obj("Point", fx, typeof(ParticleSystem));
                if (f.Name == "PF_RainbowEffect")
                {
                    RainbowEffect re = fx.AddComponent<RainbowEffect>();
                    re.m_LightningBolt = bolt.GetComponent<LightningBoltScript>();
                    re.m_Point = point.GetComponent<ParticleSystem>();
                    re.m_LineRenderer = fx.AddComponent<LineRenderer>();
                }
                else
                {
                    GhostEffect ge = fx.AddComponent<GhostEffect>();
                    ge.m_LightningBolt = bolt.GetComponent<LightningBoltScript>();
                    ge.m_Point = point.GetComponent<ParticleSystem>();
                }
            }
            else if (f.Name == "PF_SignEffect")
                fx.AddComponent<SignEffect>().gameObject.AddComponent<BaseRestore>();
            else if (f.Name == "PF_ItemChangeEffect")
            {
                fx.AddComponent<Animator>();
                fx.AddComponent<ParticleManager>().gameObject.AddComponent<AnimatorRestore>();
            }
            else
            {
                fx.AddComponent<ParticleSystem>();
                // The default and line effects get their own classes; every other PF_ field falls
                // back to ParticleManager.
                fx.AddComponent(f.Name == "PF_DefaultEffect" ? typeof(ItemEffect) : f.Name == "PF_LineEffect" ? typeof(LineEffect)
                    : typeof(ParticleManager));
                // The restore time is chosen by checking for the LineEffect component that was
                // just added.
                fx.AddComponent<EffectRestore>().RestoreTime = fx.GetComponent<LineEffect>() != null ? 2f : 1f;
            }
            // The field's type must accept a GameObject, or SetValue throws.
            f.SetValue(effects, fx);
        }

        UI_ThreeMatch ui = (UI_ThreeMatch)game.m_UIRootInfo[2];
        for (int i = 0; i < 4; i++)
        {
            GoalItem goal = Add<GoalItem>("Goal" + i, ui.gameObject);
            // The goals form a two-by-two grid. Goals 0 and 1 sit on the upper row at y 30 and
            // goals 2 and 3 on the lower row at y -22; even indices are at x -60 and odd ones at x
            // 60.
            goal.m_LocalPos = new Vector3(i % 2 == 0 ? -60f : 60f, i < 2 ? 30f : -22f, 0f);
            goal.m_Sprite = Add<UISprite>("Icon", goal.gameObject);
            goal.m_Label = Add<UILabel>("Count", goal.gameObject);
            goal.m_Check = Add<UISprite>("Check", goal.gameObject);
            ui.m_ListGoalItem.Add(goal);
        }
        ui.m_MoveLabel = Add<UILabel>("Moves", ui.gameObject);
        ui.m_ScoreLabel = Add<UILabel>("Score", ui.gameObject);
        ui.m_JellyMonSelect = Obj("JellyMonSelect", ui.gameObject);
        ui.m_JellyMonSelect.SetActive(false);
        foreach (eActivateItem cash in new[] { eActivateItem.Hammer, eActivateItem.Bomb, eActivateItem.Thunder })
        {
            GameObject button = Obj(cash.ToString(), ui.gameObject, typeof(UISprite));
            // The buttons step 80 apart by the enum's numeric value on the row at y -300. Their
            // covers go into m_ListCashItemCover in Hammer, Bomb, Thunder order.
            button.transform.localPosition = new Vector3(-80f + 80f * (int)cash, -300f, 0f);
            ui.m_ListCashItemCover.Add(Obj("Cover", button, typeof(UISprite)));
        }
    }

    /// <summary>
    /// sprites only switches the blank sprite on or off; it is not used as a count.
    /// </summary>
    static GameObject Sprites(GameObject go, int sprites)
    {
        SpriteRenderer r = go.AddComponent<SpriteRenderer>();
        if (sprites > 0)
            r.sprite = Blank(go.name);
        return go;
    }
}
