/*
 * Builds the game scene. GameManager and the World, UIRoot and Match roots each come with a
 * camera, the world map sits under the world camera's root, and the four UI screens sit under the
 * UI camera. The part builders run last and read these objects through game, so the cameras and
 * screens must exist before they are called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The game scene (Main, and Threematch with GameManager.isPlayFromEditor set): GameManager, cameras, the four UI roots.
public static partial class Scenes
{
    static void BuildMain(bool fromEditor)
    {
        GameManager game = Root("GameManager").AddComponent<GameManager>();
        game.isPlayFromEditor = fromEditor;
        game.WorldCamera = Add<Camera>("WorldCamera", Root("World"));
        game.UICamera = Add<Camera>("UICamera", Root("UIRoot"));
        game.MatchCamera = Add<Camera>("MatchCamera", Root("Match"));
        game.m_WorldMap = Obj("WorldMap", game.WorldCamera.transform.parent.gameObject);
        GameObject ui = game.UICamera.gameObject;
        // The other builders rely on this order for their indices: 0 Main, 1 WorldMap, 2
        // ThreeMatch, 3 CarPort.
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

    /// <summary>
    /// Adds screen T as a child of parent and tags it with the game state it stands for.
    /// </summary>
    static T UIScreen<T>(string name, GameObject parent, GAMESTATE state) where T : UI_Base
    {
        T screen = Add<T>(name, parent);
        screen.m_GameState = state;
        return screen;
    }
}
