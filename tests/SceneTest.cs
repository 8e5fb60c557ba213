using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: a fresh engine with its own data and save folders, and the scene built as the host builds it.
public abstract class SceneTest : IDisposable
{
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        EngineLoop.Reset();
        CopyDir(Path.Combine(AppContext.BaseDirectory, "Resources"), Path.Combine(Dir, "Resources"));
        EngineLoop.DataPath = Dir;
        EngineLoop.PersistentDataPath = Path.Combine(Dir, "persistent");
        Debug.LoggedExceptions.Clear();
        EngineLoop.SceneBuilder = Scenes.Build;
        // No test asks the internet's time server: with no responder the local host refuses at once.
        Environment.SetEnvironmentVariable("NTP_SERVER", "127.0.0.1");
    }

    protected void Load(string scene)
    {
        Scenes.Build(scene);
        EngineLoop.Step();
    }

    protected static GameObject Find(string path) => Program.Find(path);

    protected static void NoExceptions() => Assert.Empty(Debug.LoggedExceptions.Select(e => e.ToString()));

    static void CopyDir(string from, string to)
    {
        Directory.CreateDirectory(to);
        if (!Directory.Exists(from)) return;
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) CopyDir(d, Path.Combine(to, Path.GetFileName(d)));
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(Dir, true); } catch (IOException) { }
    }
}
