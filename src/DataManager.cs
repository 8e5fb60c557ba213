using System.IO;
using JsonFx.Json;
using UnityEngine;

// Stages, the world and tutorials are JSON text assets under Resources/ (read with Resources.Load,
// written beside the program to <Application.dataPath>/Resources/<path>.txt so they load at once).
public static class DataManager
{
    static T Load<T>(string path)
    {
        TextAsset file = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        return file == null ? default(T) : Deserialize<T>(file.text);
    }

    static void Save(string path, object data)
    {
        string file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, JsonWriter.Serialize(data));
    }

    // A slot with no file yet gives an empty stage.
    public static Stage LoadStage(int stage, int set)
    {
        return Load<Stage>("Stage/" + set + "/" + stage) ?? new Stage();
    }

    public static void SaveStage(int stage, Stage data, int set)
    {
        Save("Stage/" + set + "/" + stage, data);
    }

    public static WorldData LoadWorld(int world)
    {
        return Load<WorldData>("World/" + world) ?? new WorldData();
    }

    public static TutorialSaveInfo LoadTutorial(int stage)
    {
        return Load<TutorialSaveInfo>("Tutorial/" + stage);
    }

    public static void SaveTutorial(int stage, TutorialSaveInfo info)
    {
        Save("Tutorial/" + stage, info);
    }

    public static void SaveToPlayerPrefs<T>(string key, T value)
    {
        SecurityPlayerPrefs.SetString(key, JsonWriter.Serialize(value));
    }

    public static T Deserialize<T>(string json)
    {
        return JsonReader.Deserialize<T>(json);
    }
}
