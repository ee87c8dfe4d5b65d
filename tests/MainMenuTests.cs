// The tests' part: the MainMenu scene as the host builds it, driven by the host's commands.
using UnityEngine;
using Xunit;

/// <summary>
/// Checks what the MainMenu scene builds, where the about button sits and which scene each button
/// loads.
/// </summary>
public class MainMenuTests
{
    [Fact]
    public void ShowListsTheMenuWithItsSprites()
    {
        TestHost.Load("MainMenu");

        var text = TestHost.Run("show");

        Assert.Contains("sprite hills1", text);
        Assert.Contains("sprite hills2", text);
        Assert.Contains("buttonabout", text);
        Assert.Contains("buttonvelteviaers", text);
        Assert.Contains("Stories", text);
        Assert.Contains("label \"Activities\"", text);
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void TheAboutButtonSpansHalfTheScreenAtTheBottomLeft()
    {
        TestHost.Load("MainMenu");

        var about = TestHost.Find<UISprite>("buttonabout");

        // The about button is 768 x 300 at the origin with its collider on.
        Assert.Equal(768, about.width);
        Assert.Equal(300, about.height);
        Assert.Contains("@(0,0)", Host.Describe(about.gameObject));
        Assert.Contains("collider on", Host.Describe(about.gameObject));
    }

    [Theory]
    [InlineData("Stories", "StorySelect")]
    [InlineData("buttonabout", "AboutApp")]
    public void AButtonLoadsItsScene(string button, string scene)
    {
        TestHost.Load("MainMenu");

        // An empty reply means the click went through; it plays ButtonClick on SceneManager's
        // source, and the wait lets the load end.
        Assert.Equal(string.Empty, TestHost.Run("click " + button));
        Assert.Equal("ButtonClick", SceneManager.Instance.audio.clip.name);
        Assert.True(SceneManager.Instance.audio.isPlaying);
        TestHost.Run("wait 1");

        Assert.Equal(scene, Application.loadedLevelName);
    }
}
