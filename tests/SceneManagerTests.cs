// The tests' part: SceneManager's letters and scene loading, through the host's prefab and scenes.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the letters SceneManager reads from its text asset and how its letter index is read and
/// clamped.
/// </summary>
public class SceneManagerLetterTests
{
    [Fact]
    public void LettersComeFromTheTextAsset()
    {
        TestHost.Load("MainMenu");

        // The asset yields B, D and F, and CurrentLetters joins them with no failure logged.
        Assert.Equal(new[] { "B", "D", "F" }, SceneManager.Instance.Letters.ToArray());
        Assert.Equal("BDF", SceneManager.Instance.CurrentLetters);
        Assert.DoesNotContain(TestHost.Logs, l => l.Contains("failed"));
    }

    [Fact]
    public void LetterMinusOneJoinsThemPastTheEndIsEmptyAndTheIndexIsClamped()
    {
        TestHost.Load("MainMenu");
        var manager = SceneManager.Instance;

        // Index -1 joins all letters, an index past the end gives an empty string, and the current
        // index starts at -1.
        Assert.Equal("BDF", manager.Letter(-1));
        Assert.Equal("D", manager.Letter(1));
        Assert.Equal(string.Empty, manager.Letter(3));
        Assert.Equal("BDF", manager.CurrentLetter);

        // Setting the index clamps it: 7 becomes 2 (F) and -5 becomes -1.
        manager.CurrentLetterIndex = 7;
        Assert.Equal(2, manager.CurrentLetterIndex);
        Assert.Equal("F", manager.CurrentLetter);
        manager.CurrentLetterIndex = -5;
        Assert.Equal(-1, manager.CurrentLetterIndex);
    }

    [Fact]
    public void LettersMissingFromTheAssetFallBackToB()
    {
        TestHost.Reset();
        // A prefab with no letters asset falls back to B and logs a warning.
        Object.Instantiate(Prefabs.SceneManagerPrefab(null));

        Assert.Equal(new[] { "B" }, SceneManager.Instance.Letters.ToArray());
        Assert.Contains("[Warning] SceneManager failed to init letters", TestHost.Logs);
    }
}

public class SceneManagerLoadingTests
{
    /// <summary>
    /// Registers a scene that builds only an object named "Blank".
    /// </summary>
    private static void RegisterBlank()
    {
        TestHost.RegisterTestScene("TestBlank", () => Build.Object("Blank"));
    }

    [Fact]
    public void ASecondLoadWhileOneRunsDoesNothing()
    {
        RegisterBlank();
        TestHost.Load("MainMenu");
        var manager = SceneManager.Instance;

        // The second LoadAsync, made while the first runs, is ignored: TestBlank loads and
        // MainMenu's UI Root is gone.
        manager.LoadAsync("TestBlank");
        manager.LoadAsync("MainMenu");
        TestHost.Run("wait 1");

        Assert.Equal("TestBlank", Application.loadedLevelName);
        Assert.NotNull(TestHost.Find("Blank"));
        Assert.Null(TestHost.Find("UI Root"));
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void LastSceneNameAndLoadCountsAfterTwoLoads()
    {
        RegisterBlank();
        TestHost.Load("MainMenu");
        var manager = SceneManager.Instance;
        // LastSceneName is empty before any load through the manager.
        Assert.Equal(string.Empty, manager.LastSceneName);

        manager.LoadAsync("TestBlank");
        TestHost.Run("wait 1");
        var blank = Application.loadedLevel;
        manager.LoadAsync("MainMenu");
        TestHost.Run("wait 1");

        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal("TestBlank", manager.LastSceneName);
        Assert.Equal(blank, manager.LastScene);
        // Scene 0 counts twice, its first load and the return, TestBlank once, and the manager
        // survives both loads as the same instance.
        Assert.Equal(2, manager.GetSceneLoadCount(0));
        Assert.Equal(1, manager.GetSceneLoadCount(blank));
        Assert.Same(manager, SceneManager.Instance);
    }

    [Fact]
    public void TheLoadPlaysTheClipAndTheTerminatorShowsOnlyWhileLoading()
    {
        RegisterBlank();
        TestHost.Load("MainMenu");
        var manager = SceneManager.Instance;
        TestHost.Run("wait 0.1");
        Assert.Null(TestHost.Find("Terminator"));

        var clip = Build.Clip("Tap", 2f);
        // A load given a clip plays it and shows Terminator until the load is done.
        manager.LoadAsync("TestBlank", clip);

        Assert.NotNull(TestHost.Find("Terminator"));
        Assert.True(manager.audio.isPlaying);
        Assert.Same(clip, manager.audio.clip);
        TestHost.Run("wait 1");
        Assert.Null(TestHost.Find("Terminator"));
    }
}
