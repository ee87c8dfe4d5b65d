// The tests' part: the SongsAndVideo scene's songs, video and top bar, driven through the host.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the SongsAndVideo scene: the song player, a missing file, a video and the top bar.
/// </summary>
public class SongsAndVideoTests
{
    private static string Text(string label)
    {
        return TestHost.Find<UILabel>(label).text;
    }

    [Fact]
    public void ASongPlaysPausesSeeksAndClosingEndsTheStage()
    {
        TestHost.Load("SongsAndVideo");
        // No player exists 0.4 s after the click; by 1.6 s a 4 s song is 1 s in and the slider
        // shows time / 4.
        TestHost.Run("click Letter0", "wait 0.4");
        Assert.Null(TestHost.Find("Player(Clone)"));
        TestHost.Run("wait 1.2");

        Assert.Equal("00:04", Text("Length"));
        Assert.Equal("00:01", Text("Time"));
        Assert.Equal(TestHost.Find("Sound").audio.time / 4f, TestHost.Find<UISlider>("Slider").value, 0.01f);
        // Pause swaps its button for Play and stops the clock.
        TestHost.Run("click Pause", "wait 1");
        Assert.Null(TestHost.Find("Pause"));
        Assert.Equal("00:01", Text("Time"));
        // Pressing the slider at that touch seeks to between 3 and 3.2 s.
        TestHost.Run("click Play", "touch 1018 1124", "press Slider", "release", "lift");
        Assert.Null(TestHost.Find("Play"));
        Assert.InRange(TestHost.Find("Sound").audio.time, 3f, 3.2f);

        // Escape closes the player and logs stage B as abandoned.
        TestHost.Run("key Escape", "wait 0.1");
        Assert.Null(TestHost.Find("Player(Clone)"));
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Log] Analytics: stage 'B SongsAndVideo' abandoned"));
        // With letter D the player is gone 4 s later and the stage is logged abandoned after about
        // 3 s.
        TestHost.Run("click ButtonBack", "click Letter1", "wait 4");
        Assert.Null(TestHost.Find("Player(Clone)"));
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Log] Analytics: stage 'D SongsAndVideo' abandoned after 3."));
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void AFileThatIsNotThereRemovesThePlayer()
    {
        TestHost.Load("SongsAndVideo");
        // A file that does not exist gives a player that is removed within 0.1 s.
        AudioPlayer.Play("None.wav");
        Assert.NotNull(TestHost.Find("Player(Clone)"));
        TestHost.Run("wait 0.1");
        Assert.Null(TestHost.Find("Player(Clone)"));
    }

    [Fact]
    public void AVideoPausesTheAppUntilItEndsThenASongPlays()
    {
        // The console is captured for the movie line; the video logs one abandoned stage, then a
        // song plays normally.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            TestHost.Load("SongsAndVideo");
            TestHost.Run("wait 0.1", "click Letter3", "wait 0.6");
            Assert.Equal("PlayFullScreenMovie: B_video.mp4" + Environment.NewLine, output.ToString());
            Assert.Single(TestHost.Logs.FindAll(l => l.StartsWith("[Log] Analytics: stage 'B SongsAndVideo' abandoned")));
            TestHost.Run("click ButtonBack", "click Letter0", "wait 1.6");
            Assert.True(TestHost.Find("Sound").audio.isPlaying);
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void TheTopBarShowsHomeWhichLoadsTheMainMenu()
    {
        TestHost.Load("SongsAndVideo");

        // The bar holds a Home button that loads MainMenu.
        Assert.NotNull(TestHost.Find("TopMenuBar/Buttons/ButtonHome"));
        TestHost.Run("click ButtonHome", "wait 1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
