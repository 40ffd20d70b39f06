/*
 * Base of the tests: each test gets a fresh scene from the start's own Scene.Build, a data folder of
 * its own, a fixed random seed and the game's log; helpers click, wait and read texts by `show` path.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    private readonly StringWriter _log = new StringWriter();
    private readonly TextWriter _console = Console.Out;
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Console.SetOut(_log);
    }

    /// <summary>Starts the game as the start does; prepare may write a saved game first.</summary>
    protected void Launch(int p_seed = 1)
    {
        EngineHost.Reset();
        // Each launch loads the tables into fresh managers, as a new process of the game does.
        foreach (FieldInfo f in typeof(WelneLor.ConfigLoadManager).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            f.SetValue(null, Activator.CreateInstance(f.FieldType));
        }
        EngineHost.DataPath = dataPath;
        UnityEngine.Random.InitState(p_seed);
        Scene.Build();
        EngineHost.Step(4);
    }

    protected string Log { get { return _log.ToString(); } }

    protected GameObject Find(string p_path)
    {
        return Scene.Find(p_path);
    }

    protected void Click(string p_path)
    {
        GameObject go = Scene.Find(p_path);
        Assert.True(go != null, "no active object " + p_path);
        EngineHost.Click(go);
        EngineHost.Step();
    }

    protected void Wait(float p_seconds)
    {
        EngineHost.Step((int)Math.Round(p_seconds * 30));
    }

    protected string Text(string p_path)
    {
        GameObject go = Scene.Find(p_path);
        Assert.True(go != null, "no active object " + p_path);
        return go.GetComponent<Text>().text;
    }

    protected GameData Data { get { return GameDataManager.Instance.gameData; } }

    /// <summary>The saved game as the file holds it.</summary>
    protected string SavedGame { get { return File.ReadAllText(Path.Combine(dataPath, "PlaneData8.dat")); } }

    public void Dispose()
    {
        Console.SetOut(_console);
        Time.timeScale = 1;
        if (Directory.Exists(dataPath))
        {
            Directory.Delete(dataPath, true);
        }
    }
}
