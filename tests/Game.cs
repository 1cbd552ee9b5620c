using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.Managers;
using Assets.Scripts.Player;
using Assets.Scripts.Utilities;
using DG.Tweening;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh in a new save folder and drives it with the Player's commands.
/// </summary>
public static class Game
{
    /// <summary>
    /// What the game printed since the last start.
    /// </summary>
    public static readonly StringWriter Log = new StringWriter();

    static Game()
    {
        Scenes.Register();
        Console.SetOut(Log);
    }

    /// <summary>
    /// The save folder of the current start.
    /// </summary>
    public static string Folder { get; private set; }

    /// <summary>
    /// The ball of the loaded level.
    /// </summary>
    public static Ball Ball
    {
        get { return Get<Ball>("Ball"); }
    }

    /// <summary>
    /// A new world whose save folder holds these files (name, text, name, text...), scene 0 queued.
    /// </summary>
    public static void Start(params string[] files)
    {
        PlayerHost.Reset();
        Folder = Path.Combine(Path.GetTempPath(), "ball-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        for (var i = 0; i < files.Length; i += 2)
        {
            File.WriteAllText(Path.Combine(Folder, files[i]), files[i + 1]);
        }

        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Folder);
        SetStatic(typeof(SaveManager), "currentManager", null);
        SetStatic(typeof(Translator), "strings", null);
        SetStatic(typeof(Translator), "loadedLang", null);
        SetStatic(typeof(VotePanel), "loadedLevel", 0);
        SetStatic(typeof(MainMenu), "MenuShowTime", 3f);
        DOTween.defaultTimeScaleIndependent = false;
        Log.GetStringBuilder().Clear();
        PlayerHost.LoadFirstScene();
    }

    /// <summary>
    /// A new world at the main menu, after the splash.
    /// </summary>
    public static void Menu(params string[] files)
    {
        Start(files);
        PlayerHost.Run(4f);
    }

    /// <summary>
    /// A new world in a level, loaded as the level menu loads it.
    /// </summary>
    public static void Level(string name, params string[] files)
    {
        Start(files);
        PlayerHost.RunFrame();
        LevelTransit.Instance.LoadLevel(name, true);
        PlayerHost.Run(0.5f);
    }

    /// <summary>
    /// Runs Player commands.
    /// </summary>
    public static void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Execute(line);
        }
    }

    /// <summary>
    /// A component of the active object at that path.
    /// </summary>
    public static T Get<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// Whether an active object is at that path.
    /// </summary>
    public static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    /// <summary>
    /// The current save, read back from its file.
    /// </summary>
    public static PlayerSave Save
    {
        get { return JsonUtility.FromJson<PlayerSave>(File.ReadAllText(Path.Combine(Folder, "Saves"))); }
    }

    /// <summary>
    /// A save file's text with these open levels (set, level, ...).
    /// </summary>
    public static string SaveWith(int setting, params int[] openLevels)
    {
        var save = new PlayerSave();
        for (var i = 0; i < openLevels.Length; i += 2)
        {
            save.SetLastLevel(openLevels[i], openLevels[i + 1]);
        }

        save.SetSetting(setting);
        return JsonUtility.ToJson(save);
    }

    /// <summary>
    /// Sets a private field of an object.
    /// </summary>
    public static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Sets a private static field of a type.
    /// </summary>
    public static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }
}
