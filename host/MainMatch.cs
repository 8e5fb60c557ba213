using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The Main scene's match field: MatchManager with the missions, abilities, effects and their pool; GameField, under
// which the boards are made (named by index, items as their "Item" child); the item, panel and effect prefabs (blank
// sprites); the match screen's goals and labels.
public static partial class Scenes
{
    static readonly Dictionary<ItemType, Type> ItemClasses = new Dictionary<ItemType, Type> {
        { ItemType.Normal, typeof(NormalItem) }, { ItemType.Line_X, typeof(LineXItem) }, { ItemType.Line_Y, typeof(LineYItem) },
        { ItemType.Line_C, typeof(LineCItem) }, { ItemType.Rainbow, typeof(RainbowItem) }, { ItemType.Spiral, typeof(SpiralItem) },
        { ItemType.TimeBomb, typeof(TimeBombItem) }, { ItemType.Mystery, typeof(MysteryItem) }, { ItemType.JellyMon, typeof(JellyMon) },
        { ItemType.Ghost, typeof(GhostItem) }, { ItemType.Key, typeof(KeyItem) } };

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
        match.GameField.transform.position = new Vector3(0f, 4 * MatchDefine.BoardHeight, 0f);
        match.PF_Focus = Sprites(EngineLoop.NewPrefab("Focus"), 1);

        foreach (ItemType type in Enum.GetValues(typeof(ItemType)))
        {
            GameObject item = null;
            if (ItemClasses.ContainsKey(type))
            {
                item = EngineLoop.NewPrefab(type.ToString());
                GameObject sprite = Sprites(Obj("Sprite", item), 0);
                if (type == ItemType.JellyMon)
                {
                    sprite.AddComponent<UI2DSpriteAnimation>();
                    Obj("TouchEffect", item, typeof(ParticleSystem));
                }
                Item it = (Item)item.AddComponent(ItemClasses[type]);
                it.m_SpriteRender = sprite.GetComponent<SpriteRenderer>();
                for (int i = 0; i < (type == ItemType.JellyMon ? 12 : 6); i++)
                    it.List_Sprite.Add(Blank(type + "_" + i));
                if (it is RainbowItem)
                    ((RainbowItem)it).Aura_Light = Sprites(Obj("Aura", item), 1);
                if (it is TimeBombItem)
                    ((TimeBombItem)it).m_TimeBombCnt = 5;
            }
            match.List_ItemPrefab.Add(item);
        }

        foreach (PanelType type in Enum.GetValues(typeof(PanelType)))
        {
            GameObject panel = EngineLoop.NewPrefab(type.ToString());
            GameObject sprite = Sprites(Obj("Sprite", panel), 0);
            if (type == PanelType.Default_Empty)
                Obj("Mask", panel, typeof(UIMask));
            Panel p = (Panel)panel.AddComponent(PanelClass(type));
            p.m_SpriteRender = sprite.GetComponent<SpriteRenderer>();
            for (int i = 0; i < 8; i++)
                p.List_Sprite.Add(Blank(type + "_" + i));
            match.List_PanelPrefab.Add(panel);
        }

        foreach (FieldInfo f in typeof(EffectManager).GetFields())
        {
            if (!f.Name.StartsWith("PF_"))
                continue;
            GameObject fx = EngineLoop.NewPrefab(f.Name.Substring(3));
            fx.AddComponent(f.Name == "PF_DefaultEffect" ? typeof(ItemEffect) : f.Name == "PF_LineEffect" ? typeof(LineEffect)
                : f.Name == "PF_SignEffect" ? typeof(SignEffect) : f.Name == "PF_RainbowEffect" ? typeof(RainbowEffect)
                : f.Name == "PF_GhostEffect" ? typeof(GhostEffect) : typeof(ParticleManager));
            fx.AddComponent<EffectRestore>();
            f.SetValue(effects, fx);
        }

        UI_ThreeMatch ui = (UI_ThreeMatch)game.m_UIRootInfo[2];
        for (int i = 0; i < 4; i++)
        {
            GoalItem goal = Add<GoalItem>("Goal" + i, ui.gameObject);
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
    }

    static GameObject Sprites(GameObject go, int sprites)
    {
        SpriteRenderer r = go.AddComponent<SpriteRenderer>();
        if (sprites > 0)
            r.sprite = Blank(go.name);
        return go;
    }
}
