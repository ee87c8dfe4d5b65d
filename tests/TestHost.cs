// The tests' part: drives the host (example/) as the player would, with the engine's log captured.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine for each test, the host's scenes and resources, its commands, and the log lines
/// ("[Log] text", "[Warning] text", "[Error] text", "[Exception] text") since the last reset.
/// </summary>
public static class TestHost
{
    public static readonly List<string> Logs = new List<string>();

    static TestHost()
    {
        // The app's scenes first, so that test scenes never take their build indices.
        Host.Init(1536, 2048, false);
    }

    /// <summary>
    /// Destroys everything, clears the logs and sets the screen; scenes and resources stay registered.
    /// </summary>
    public static void Reset(int width = 1536, int height = 2048, bool release = false)
    {
        EngineHost.Reset();
        EngineHost.PrintLogs = false;
        EngineHost.Log -= OnLog;
        EngineHost.Log += OnLog;
        Logs.Clear();
        Host.Init(width, height, release);
    }

    /// <summary>
    /// Reset, then the scene opened as the host opens it (with its first frame).
    /// </summary>
    public static void Load(string scene, int width = 1536, int height = 2048, bool release = false)
    {
        Reset(width, height, release);
        Host.Start(scene);
    }

    /// <summary>
    /// Runs host commands ("click X", "wait 1", "show", ...) and returns what they printed.
    /// </summary>
    public static string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(Host.Run).Where(t => t.Length > 0));
    }

    public static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    public static T Find<T>(string name) where T : Component
    {
        var go = Host.Find(name);
        return go != null ? go.GetComponent<T>() : null;
    }

    /// <summary>
    /// The error and exception lines, which a working scene should not have.
    /// </summary>
    public static IEnumerable<string> Errors
    {
        get
        {
            return Logs.Where(l => l.StartsWith("[Error]") || l.StartsWith("[Exception]"));
        }
    }

    /// <summary>
    /// An extra scene for tests only, registered after the app's scenes (so their build indices stay).
    /// </summary>
    public static void RegisterTestScene(string name, System.Action build)
    {
        if (registeredTestScenes.Add(name))
        {
            EngineHost.RegisterScene(name, build);
        }
    }

    private static readonly HashSet<string> registeredTestScenes = new HashSet<string>();

    private static void OnLog(string message, string stackTrace, LogType type)
    {
        var prefix = type == LogType.Log ? "[Log] " : type == LogType.Warning ? "[Warning] " : type == LogType.Exception ? "[Exception] " : "[Error] ";
        Logs.Add(prefix + message);
    }
}
