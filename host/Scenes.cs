using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The scene files' part: creates the GameObjects of a scene, adds the components and sets their inspector fields.
// Each scene is built under inactive roots that are switched on at the end, so Awake sees the fields set, as in Unity.
public static partial class Scenes
{
    static readonly List<GameObject> roots = new List<GameObject>();

    public static void Build(string name)
    {
        roots.Clear();
        switch (name)
        {
            case "Editor": BuildEditor(); break;
            case "TutorialEditor": BuildTutorialEditor(); break;
            case "Main": BuildMain(false); break;
            case "Threematch": BuildMain(true); break;
            default: throw new ArgumentException("unknown scene " + name);
        }
        foreach (GameObject root in roots) root.SetActive(true);
    }

    public static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static Sprite Blank(string name = "blank")
    {
        return new Sprite { name = name };
    }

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
        board.WPanel_Text = Add<Text>("WPanel_Text", board.WPanel_Img.gameObject);
        board.Etc_Img = Add<Image>("Etc", cell);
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
            for (int i = 0; i < 9; i++) Add<Toggle>("Toggle" + i, g);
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
    }

    static void BuildTutorialEditor()
    {
        GameObject root = Root("TutorialEditorManager");
        root.AddComponent<TutorialEditorManager>();
    }

    static void BuildMain(bool fromEditor)
    {
        GameObject gm = Root("GameManager");
        GameManager game = gm.AddComponent<GameManager>();
        game.isPlayFromEditor = fromEditor;
        game.WorldCamera = Add<Camera>("WorldCamera", Root("World"));
        game.UICamera = Add<Camera>("UICamera", Root("UI Root"));
        game.MatchCamera = Add<Camera>("MatchCamera", Root("Match"));
        game.m_WorldMap = Obj("WorldMap", game.WorldCamera.transform.parent.gameObject);
        GameObject ui = game.UICamera.gameObject;
        game.m_UIRootInfo = new List<UI_Base> { UIScreen<UI_Main>("Main", ui, GAMESTATE.Main), UIScreen<UI_WorldMap>("WorldMap", ui, GAMESTATE.WorldMap),
            UIScreen<UI_ThreeMatch>("ThreeMatch", ui, GAMESTATE.ThreeMatch), UIScreen<UI_CarPort>("CarPort", ui, GAMESTATE.CarPort) };
        BuildManagers(game);
        BuildMatch(game);
        BuildMap(game);
        BuildPopups(game);
        BuildTutorial(game);
        BuildDecorations(game);
    }

    // Each part of the Main scene lives in a file of its own (host/Main*.cs).
    static partial void BuildManagers(GameManager game);
    static partial void BuildMatch(GameManager game);
    static partial void BuildMap(GameManager game);
    static partial void BuildPopups(GameManager game);
    static partial void BuildTutorial(GameManager game);
    static partial void BuildDecorations(GameManager game);

    static T UIScreen<T>(string name, GameObject parent, GAMESTATE state) where T : UI_Base
    {
        T screen = Add<T>(name, parent);
        screen.m_GameState = state;
        return screen;
    }
}
