/*
 * Dresses the Main scene once its screens exist. It first scales the UI root to the camera, then
 * adds animated props to the home screen (m_UIRootInfo[0]), the world map and the match screen
 * (m_UIRootInfo[2]). Part places each prop as a sprite object. Deco gives the prop its behaviour
 * and writes that behaviour's tuning fields by name through reflection, so each call carries its
 * own values. World map props are made with ui set to false, so they get a SpriteRenderer instead
 * of a UISprite.
 */
using System.Reflection;
using UnityEngine;

// The Main scene's decorations: the home screen's and the world map's ambient animations, the match screen's covers
// above and below the board, and the UI root's fit to the screen.
public static partial class Scenes
{
    static partial void BuildDecorations(GameManager game)
    {
        // UI Root as NGUI leaves it for a 1280 high screen: one unit a pixel, seen by an orthographic camera of size 1.
        GameObject uiRoot = game.UICamera.transform.parent.gameObject;
        // With an orthographic size of 1 the camera sees 2 world units from top to bottom. 1280 UI
        // units times 2/1280 is exactly 2, so a 1280-unit-high layout fills the view.
        uiRoot.transform.localScale = Vector3.one * (2f / 1280f);
        game.UICamera.orthographicSize = 1f;
        // Gives the fit controller three aspect ratios: 3:4, 2:3 and 10:16.
        uiRoot.AddComponent<FitController>().m_ListPPI_Ratio.AddRange(new[] { new Vector2(3, 4), new Vector2(2, 3), new Vector2(10, 16) });

        GameObject home = game.m_UIRootInfo[0].gameObject;
        Deco<Rotate>(Part("SunRays", home, 0, 380), "speed", -20f);
        Deco<UI_WindMill>(Part("WindMill", home, -250, 200), "Speed", -2f);
        Deco<UI_Flicker>(Part("SignLight", home, 0, 470), "startDelay", 1f, "minDeley", 2f, "maxDelay", 4f, "FlickCount", 3, "FlickDeley", 0.08f);
        Deco<UI_Scalebounce>(Part("StartButton", home, 0, -480), "minDelay", 0.6f, "maxDelay", 1f, "minValue", 1.05f, "maxValue", 1.15f);

        // The chimney's two puffs start inactive and at a fifth of their size. UI_HomeSmoke
        // receives them as its SmokeImages, together with the drift offset and the time.
        GameObject smoke = Part("Chimney", home, 150, 260);
        GameObject[] puffs = { Part("Smoke0", smoke, 0, 0), Part("Smoke1", smoke, 0, 0) };
        foreach (GameObject p in puffs)
        {
            p.transform.localScale = Vector3.one * 0.2f;
            p.SetActive(false);
        }
        Deco<UI_HomeSmoke>(smoke, "movePosition", new Vector3(20, 120, 0), "DefaultTime", 1.5f, "SmokeImages", puffs);

        // The rod pivot sits under the fishing prop, and the rope pivot sits 150 right and 100 up
        // from the rod pivot, so turning the rod carries the rope. The float is a direct child of
        // the fishing prop at (230, -120).
        GameObject fishing = Part("Fishing", home, 180, -300), rod = Part("RodPivot", fishing, 0, 0), rope = Part("RopePivot", rod, 150, 100);
        Part("Rope", rope, 0, 0);
        Deco<UI_Fishing>(fishing, "minDelay", 1f, "maxDelay", 3f, "minRunTime", 0.8f, "maxRunTime", 1.5f, "RodPivot", rod,
            "RopePivotTransform", rope.transform, "RopeLookTransform", Part("Float", fishing, 230, -120).transform,
            "RodStartZAixs", 0f, "minRotateZAixs", 8f, "maxRotateZAixs", 20f);
        GameObject glint = Obj("TipGlint", home, typeof(ParticleSystem));
        Deco<UI_PlayParticle>(glint, "minDelay", 0.5f, "maxDelay", 2f);
        // The glint is a child of the home screen, not of the rope; FollowEffect makes it track
        // the rope pivot.
        glint.AddComponent<FollowEffect>().m_Target = rope;

        // The tween crosses from x -500 to 500 while rising from y 400 to 440 over 6 seconds. When
        // it finishes, UI_RandomDelay's OnFinish runs.
        TweenPosition fly = Part("Bird", home, -500, 400).AddComponent<TweenPosition>();
        fly.from = new Vector3(-500, 400, 0);
        fly.to = new Vector3(500, 440, 0);
        fly.duration = 6f;
        fly.AddOnFinished(Deco<UI_RandomDelay>(fly.gameObject, "MinDelay", 1f, "MaxDelay", 4f, "MinDuration", 5f, "MaxDuration", 8f).OnFinish);

        GameObject menu = Obj("Menu", home);
        ObjectControl control = menu.AddComponent<ObjectControl>();
        // Four buttons 180 apart on the row at y -600, at x -270, -90, 90 and 270.
        for (int i = 0; i < 4; i++) control.m_ListObj.Add(Part("Button" + i, menu, -270 + 180 * i, -600));

        UITextList list = Obj("Notice", home).AddComponent<UITextList>();
        (list.textLabel = Add<UILabel>("Label", list.gameObject)).text = "New stages are open on the world map!";
        list.scrollBar = Add<UIProgressBar>("ScrollBar", list.gameObject);
        list.gameObject.AddComponent<AddUITextList>();

        GameObject map = game.m_WorldMap;
        Deco<UI_Lotus>(Part("Lotus", map, 120, 900, false), "delay", 0.5f, "minMoveRange", 10f, "maxMoveRange", 30f, "minTime", 1.5f, "maxTime", 2.5f);
        Deco<UI_IglooLight>(Part("IglooLight", map, -200, 2600, false), "delay", 1f, "startAlpha", 0.3f, "minEndAlpha", 0.7f, "maxEndAlpha", 1f,
            "minTime", 1f, "maxTime", 2f);
        GameObject lava = Part("Lava", map, 150, 4200, false);
        GameObject[] ups = new GameObject[3], bubbles = new GameObject[3];
        // Three lava columns at x -60, 0 and 60, each with a rise sprite at y 0 and a bubble 20
        // above it.
        for (int i = 0; i < 3; i++)
        {
            ups[i] = Part("LavaUp" + i, lava, -60 + 60 * i, 0, false);
            bubbles[i] = Part("Bubble" + i, lava, -60 + 60 * i, 20, false);
        }
        Deco<UI_Lava>(lava, "minDelay", 0.3f, "minSize", 0.6f, "maxSize", 1f, "bubbleScale", 1.4f, "minTime", 0.8f, "maxTime", 1.4f,
            "LavaUps", ups, "LavaBubbles", bubbles);

        GameObject match = game.m_UIRootInfo[2].gameObject;
        UIBlock block = Obj("UIBlock", match).AddComponent<UIBlock>();
        block.Top_spr = Add<UISprite>("Top", block.gameObject);
        block.Bottom_spr = Add<UISprite>("Bottom", block.gameObject);
        // Both covers are 720 wide and 640 high.
        block.Top_spr.width = block.Bottom_spr.width = 720;
        block.Top_spr.height = block.Bottom_spr.height = 640;
        block.gameObject.SetActive(false);  // saved off: UI_ThreeMatch switches it on once a stage's rows are known
        Part("ComboText", match, 0, 200).AddComponent<Animation>().gameObject.AddComponent<Anim_Text>();
    }

    /// <summary>
    /// Places a new child at (x, y, 0) in its parent's space. ui chooses a UISprite for UI screens
    /// and a SpriteRenderer otherwise.
    /// </summary>
    static GameObject Part(string name, GameObject parent, float x, float y, bool ui = true)
    {
        GameObject go = Obj(name, parent, ui ? typeof(UISprite) : typeof(SpriteRenderer));
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    // Adds T and sets its inspector fields, given as name, value pairs.
    static T Deco<T>(GameObject go, params object[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        // Reads the arguments two at a time: even slots are field names, public or not, and odd
        // slots are their values. A name not found on T makes GetField return null and SetValue
        // throw. An odd argument count reads past the end of the array.
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
        return c;
    }
}
