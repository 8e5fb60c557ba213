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
}
