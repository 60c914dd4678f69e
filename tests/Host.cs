using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, the game's statics at their start, its own saved data
/// and a fresh log, with the example's scenes installed.
/// </summary>
public abstract class Host : IDisposable
{
    protected const float Step = 1f / 30f;
    protected readonly List<string> Log = new List<string>();
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());

    protected Host()
    {
        Engine.Reset();
        Scenes.Install();
        Application.persistentDataPath = Data;
        Application.systemLanguage = SystemLanguage.English;
        Application.logMessageReceived += Record;
        Resources.path = Path.Combine(AppContext.BaseDirectory, "Resources");
        Microphone.devices = new[] { "Stand-in microphone" };
        PlayerInfo.Name = string.Empty;
        PlayerInfo.TotalScore = 0;
        PlayerInfo.ProgressTrack = new int[9];
        SaveLoadSystem.CurTrack = 0;
        PointsSystem.Score = 0;
        PointsSystem.PointsBonus = 1;
        MenuButtons.FromLevelComplete = false;
    }

    void Record(string message, string stackTrace, LogType type) { Log.Add(type == LogType.Log ? message : type + ": " + message); }

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }

    protected static void Load(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Frame(Step);
    }

    protected static void Click(string name, string row = null)
    {
        Scenes.Click(name, row);
        Engine.Frame(Step);
    }

    protected static T Canvas<T>() { return GameObject.FindGameObjectWithTag("Canvas").GetComponent<T>(); }

    protected static string TextOf(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    protected static int Page { get { return Canvas<Animator>().GetInteger("Page"); } }

    /// <summary>Writes the language configs (comma-separated; a null list is left out) where Resources reads.</summary>
    protected void Configs(string available, string build)
    {
        string folder = Directory.CreateDirectory(Path.Combine(Data, "AMConfigs")).FullName;
        if (available != null) File.WriteAllText(Path.Combine(folder, "AMProjectInfo.json"), "{\"availableLanguages\":[\"" + available.Replace(",", "\",\"") + "\"]}");
        File.WriteAllText(Path.Combine(folder, "AMBuildParams.json"), "{\"language\":[\"" + build.Replace(",", "\",\"") + "\"]}");
        Resources.path = Data;
    }

    /// <summary>Types the name into the new-profile field and presses OK.</summary>
    protected static void NewProfile(string name)
    {
        Canvas<StaticObjects>().InputPlayerName.text = name;
        Click("BtnOk");
    }
}
