// The host's part: stands in for the editor's build settings and Resources folder: which scenes and assets the player has.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Registers the prefabs and scenes with the engine. A scene is the static class
/// <c>Scenes.&lt;Name&gt;Scene</c> in example/Scenes/&lt;Name&gt;.cs with <c>public static void Create()</c>
/// (not "Build", which would hide the Build helpers inside the class)
/// and, if it has prefabs or art of its own, <c>public static void RegisterResources()</c>;
/// it is found by its name in SceneOrder, so adding a scene needs no change here.
/// </summary>
public static class Registry
{
    /// <summary>
    /// The build settings' order: the build index of each scene that the host has.
    /// </summary>
    public static readonly string[] SceneOrder =
    {
        "MainMenu", "StorySelect", "Story", "ActivitiesSelectMenu", "Spots", "WordSearch", "CardGame",
        "SongsAndVideo", "Writing", "Drawing", "AboutApp", "MoreVelteviaers",
    };

    public static void RegisterAll()
    {
        Prefabs.RegisterResources();

        foreach (var name in SceneOrder)
        {
            var resources = SceneMethod(name, "RegisterResources");
            if (resources != null)
            {
                resources();
            }
        }

        foreach (var name in SceneOrder)
        {
            var build = SceneMethod(name, "Create");
            if (build != null)
            {
                EngineHost.RegisterScene(name, build);
            }
        }
    }

    /// <summary>
    /// Whether the host has that scene.
    /// </summary>
    public static bool HasScene(string name)
    {
        return SceneMethod(name, "Create") != null;
    }

    private static Action SceneMethod(string scene, string method)
    {
        var type = typeof(Registry).Assembly.GetType("Scenes." + scene + "Scene");
        var info = type == null ? null : type.GetMethod(method, BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null);
        return info == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), info);
    }
}
