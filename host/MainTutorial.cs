/*
 * Builds the tutorial manager, its four hidden roots and the prefabs that tutorials are put
 * together from. TutorialPieces makes the Pase board prefab and appends the pieces in a fixed
 * order: Items Candy, Hand, LineX; AnimationItems Sparkle; Panels Cover, Cell; Particles Burst,
 * Flash. A stored index therefore picks the piece at that position. Piece and Frames supply the
 * blank sprites.
 */
using UnityEngine;

// The Main scene's tutorial: TutorialManager with its roots, the two text popups and the pieces tutorials are made of.
public static partial class Scenes
{
    static partial void BuildTutorial(GameManager game)
    {
        GameObject go = Root("TutorialManager");
        go.AddComponent<TutorialInfo>();
        TutorialManager tm = go.AddComponent<TutorialManager>();
        TutorialPieces(tm);
        tm.BGObj = Obj("BG", go, typeof(SpriteRenderer));
        tm.RootObj = Obj("Root", go);
        // The two text popups sit under the UI camera rather than the tutorial root, and each has
        // its own label.
        tm.UIRootObj = Obj("TutorialPop", game.UICamera.gameObject, typeof(Parent_Pop));
        tm.UIRootObjMini = Obj("TutorialPopMini", game.UICamera.gameObject, typeof(Parent_Pop));
        tm.Text = Add<UILabel>("Text", tm.UIRootObj);
        tm.TextMini = Add<UILabel>("Text", tm.UIRootObjMini);
        foreach (GameObject o in new[] { tm.BGObj, tm.RootObj, tm.UIRootObj, tm.UIRootObjMini }) o.SetActive(false);
    }

    // The pase prefab and the lists a saved tutorial's ItemIndex and ParticleIndex point into (shared with the tutorial editor).
    static void TutorialPieces(TutorialManager tm)
    {
        GameObject pase = EngineLoop.NewPrefab("Pase");
        GameObject[] roots = { Obj("ItemRoot", pase), Obj("PanelRoot", pase), Obj("PanelDefaultRoot", pase) };
        GameObject border = Obj("Border", pase, typeof(MeshFilter));
        border.transform.localScale = new Vector3(1, -1, 1); // cell rows run downwards
        TutorialPase p = pase.AddComponent<TutorialPase>();
        p.ItemRoot = roots[0]; p.PanelRoot = roots[1]; p.PanelDefaultRoot = roots[2];
        // Each of the three roots carries a TutorialParent.
        foreach (GameObject r in roots) r.AddComponent<TutorialParent>();
        p.Border = border.AddComponent<Border>();
        // BlockPixel is set to the board width times 100.
        p.Border.BlockPixel = MatchDefine.BoardWidth * 100;
        tm.PaseObj = pase;

        tm.Items.Add(Piece<TutorialItem>("Candy", 6));
        tm.Items.Add(Piece<TutorialItem>("Hand", 1));
        tm.Items.Add(Piece<TutorialItem>("LineX", 6));
        TutorialAnimation sparkle = Piece<TutorialAnimation>("Sparkle", 6);
        tm.Items[0].transform.localScale = tm.Items[2].transform.localScale = sparkle.transform.localScale = new Vector3(1.39f, 1.39f, 1.39f); // the items' size on the board
        sparkle.gameObject.AddComponent<UI2DSpriteAnimation>();
        // Frames returns a new list on every call, so the six animations never share a list.
        sparkle.List_Animation_1 = Frames(); sparkle.List_Animation_2 = Frames(); sparkle.List_Animation_3 = Frames();
        sparkle.List_Animation_4 = Frames(); sparkle.List_Animation_5 = Frames(); sparkle.List_Animation_6 = Frames();
        tm.AnimationItems.Add(sparkle);
        tm.Panels.Add(Piece<TutorialPanel>("Cover", 1));
        tm.Panels.Add(Piece<TutorialPanel>("Cell", 7));

        GameObject burst = EngineLoop.NewPrefab("Burst");
        burst.AddComponent<ParticleSystem>();
        burst.AddComponent<ParticleManager>();
        tm.Particles.Add(burst);
        GameObject flash = EngineLoop.NewPrefab("Flash");
        flash.AddComponent<SpriteRenderer>();
        UI2DSpriteAnimation anim = flash.AddComponent<UI2DSpriteAnimation>();
        // Flash plays its three frames once; they are copied into an array.
        anim.frames = Frames().ToArray();
        anim.loop = false;
        tm.Particles.Add(flash);
    }

    /// <summary>
    /// Makes a prefab with a SpriteRenderer and T. Its List_KindSprite holds sprites blank sprites
    /// named name plus index, for example Cell0 to Cell6 for the seven cell kinds.
    /// </summary>
    static T Piece<T>(string name, int sprites) where T : TutorialItem
    {
        GameObject go = EngineLoop.NewPrefab(name);
        go.AddComponent<SpriteRenderer>();
        T item = go.AddComponent<T>();
        item.List_KindSprite = new Sprite[sprites];
        for (int i = 0; i < sprites; i++) item.List_KindSprite[i] = Blank(name + i);
        return item;
    }

    static System.Collections.Generic.List<Sprite> Frames()
    {
        return new System.Collections.Generic.List<Sprite> { Blank("frame0"), Blank("frame1"), Blank("frame2") };
    }
}
