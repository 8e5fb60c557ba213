/*
 * Builds the stage editor scene in code. It makes an EBoard cell prefab whose image layers are
 * child objects of the cell. It makes an EditorManager root with a TextInfo label, an EditorField
 * and eight spawn groups of toggles. It makes a Palette root of paint buttons. The manager
 * receives the cell prefab and freshly made lists. Each palette button is an Image object that
 * carries an ItemComp, PanelComp or EtcComp set to what it paints, and PaletteComp builds every
 * button the same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The stage editor scene: EditorManager over its cells, the spawn toggle groups and the cell prefab.
public static partial class Scenes
{
    static void BuildEditor()
    {
        GameObject cell = EngineLoop.NewPrefab("EBoard");
        EBoard board = cell.AddComponent<EBoard>();
        board.DPanel_Img = Add<Image>("DPanel", cell);
        board.MPanel_Img = Add<Image>("MPanel", cell);
        board.BPanel_Img = Add<Image>("BPanel", cell);
        board.BPanel_Img_Sub = Add<Image>("BPanel_Sub", cell);
        board.Item_Img = Add<Image>("Item", cell);
        board.FPanel_Img = Add<Image>("FPanel", cell);
        board.WPanel_Img = Add<Image>("WPanel", cell);
        // The wall text is parented to the wall image rather than to the cell, so it moves with
        // that image and is deactivated with it.
        board.WPanel_Text = Add<Text>("WPanel_Text", board.WPanel_Img.gameObject);
        board.Etc_Img = Add<Image>("Etc", cell);
        // These five fields get blank sprites looked up by name, not child objects.
        board.D_Panel1 = Blank("D_Panel1");
        board.D_Panel2 = Blank("D_Panel2");
        board.ConveyerBelt1 = Blank("ConveyerBelt1");
        board.ConveyerBelt2 = Blank("ConveyerBelt2");
        board.ConveyerBelt3 = Blank("ConveyerBelt3");

        GameObject root = Root("EditorManager");
        Add<Text>("TextInfo", root);
        Obj("EditorField", root);
        GameObject groups = Obj("CheckGroups", root);
        foreach (string group in new[] { "DefaultDropSpawn", "FoodDropSpawn", "SpiralDropSpawn", "DonutDropSpawn", "TimeBombDropSpawn", "MysterytDropSpawn", "ChameleonDropSpawn", "KeyDropSpawn" })
        {
            GameObject g = Obj(group, groups);
            // One toggle per column: each group gets MatchDefine.MaxX toggles, named Toggle0
            // upwards.
            for (int i = 0; i < MatchDefine.MaxX; i++) Add<Toggle>("Toggle" + i, g);
        }
        EditorManager mgr = root.AddComponent<EditorManager>();
        mgr.EBoard_Prefab = cell;
        mgr.List_Toggle_Default = new List<Toggle>();
        mgr.List_Toggle_Food = new List<Toggle>();
        mgr.List_Toggle_Spiral = new List<Toggle>();
        mgr.List_Toggle_Donut = new List<Toggle>();
        mgr.List_Toggle_TimeBomb = new List<Toggle>();
        mgr.List_Toggle_Mystery = new List<Toggle>();
        mgr.List_Toggle_Chameleon = new List<Toggle>();
        mgr.List_Toggle_Key = new List<Toggle>();
        mgr.m_ListEBoard = new List<EBoard>();

        // The palette: a button per comp; its click (Comp.Select) picks the comp to paint with.
        GameObject palette = Root("Palette");
        GameObject items = Obj("Items", palette), panels = Obj("Panels", palette);
        // Every item type except None and Default is paired with every colour except None. Only
        // types ordered up to Bomb keep all their colours; a type ordered after Bomb gets a single
        // button, named like Type_Rnd.
        foreach (ItemType t in Enum.GetValues(typeof(ItemType)))
            foreach (ColorType c in Enum.GetValues(typeof(ColorType)))
                if (t != ItemType.None && t != ItemType.Default && c != ColorType.None && (t <= ItemType.Bomb || c == ColorType.Rnd))
                {
                    ItemComp item = PaletteComp<ItemComp>(t + "_" + c, items);
                    item.m_ItemType = t;
                    item.m_ColorType = c;
                }
        foreach (PanelType t in Enum.GetValues(typeof(PanelType)))
        {
            PanelComp panel = PaletteComp<PanelComp>(t.ToString(), panels);
            panel.m_PanelType = t;
            // Default_Full gets a Defence of -1; every other panel type gets 1.
            panel.Defence = t == PanelType.Default_Full ? -1 : 1;
        }
        PaletteComp<EtcComp>("Focus", palette).m_EtcType = EtcType.Focus;
    }

    /// <summary>
    /// Makes one palette button: an Image child called name that shows the blank sprite of the same
    /// name. T is added to that image's own object and returned.
    /// </summary>
    static T PaletteComp<T>(string name, GameObject parent) where T : Comp
    {
        Image image = Add<Image>(name, parent);
        image.sprite = Blank(name);
        return image.gameObject.AddComponent<T>();
    }
}
