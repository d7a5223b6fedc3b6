using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the player as a user would, on a fresh data path, and keeps what it prints.</summary>
public class Game
{
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    public readonly List<string> Lines = new List<string>();

    static Game()
    {
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("UNITY_WWW_HOST", ClosedHost); // no request leaves this machine
    }
    public const string ClosedHost = "http://127.0.0.1:9";

    public Game(string scene = "Login", string config = null)
    {
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        Directory.CreateDirectory(DataPath);
        if (config != null) File.WriteAllText(Path.Combine(DataPath, "config.txt"), config);
        Configure._dict = null; // a fresh start, as a new process has
        SoundBase._soundlist.Clear();
        Engine.Output = Lines.Add;
        Engine.quit = false;
        Player.Load(scene);
    }

    public Game Do(params string[] commands) { foreach (var c in commands) Player.Do(c); return this; }
    public Game Wait(float seconds) { Player.Wait(seconds); return this; }
    public GameObject Find(string path) { return Player.Find(path); }
    public T Get<T>(string path) { return Find(path).GetComponent<T>(); }
    public bool Printed(string start) { return Lines.Any(l => l.StartsWith(start)); }

    /// <summary>The level jump panel, and the time the level takes to come in.</summary>
    public Game Jump(int level) { return Wait(2).Do("type UI Root/btn/GuanKaPass/lab " + level, "click UI Root/btn/GuanKaPass/btn").Wait(10); }

    /// <summary>The digits of the level's score box, e.g. "100".</summary>
    public string Digits(int level)
    {
        return string.Concat(Find("UI Root/Mgr/" + level + "/object/Score(Clone)/grid").GetComponentsInChildren<UISprite>().Select(s => s.spriteName));
    }
}
