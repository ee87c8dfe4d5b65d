// The tests' part: the Writing scene's tabs, demo and tracing, driven through the host.
using UnityEngine;
using Xunit;

public class WritingTests
{
    private static string Touch(Vector3 world)
    {
        // The main camera turns the world point into a screen point. The invariant culture keeps
        // "." as the decimal sign in the command, whatever the machine's locale.
        var p = Camera.main.WorldToScreenPoint(world);
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "touch {0} {1}", p.x, p.y);
    }

    private static void Trace(string stroke)
    {
        var curve = TestHost.Find<Curve>(stroke);
        // Touches the curve at t = 0.2, 0.4, 0.6, 0.8 and about 1.0; the float sum after five
        // steps stays under 1.1, so the end of the stroke is reached. The dot already rests at t =
        // 0, and each touch gets 0.3 s to be taken up.
        for (var t = 0.2f; t < 1.1f; t += 0.2f)
        {
            TestHost.Run(Touch(curve.EvaluatePoint(t)), "wait 0.3");
        }
    }

    [Fact]
    public void ATabLoadsItsLetterAndCaseInItsColour()
    {
        // The tab checks run at a 384 by 512 screen.
        TestHost.Load("Writing", 384, 512);

        Assert.Null(TestHost.Find("Tab6"));
        Assert.Equal(Prefabs.Rgb(0x3C8D2F), TestHost.Find<UI2DSprite>("Tab0/Sprite").color);
        // Switching tabs swaps B lowercase for D uppercase, moves the colour from tab 0 to tab 3,
        // and logs the old stage as abandoned and the new one as playing.
        TestHost.Run("click Tab3", "wait 0.1");

        Assert.NotNull(TestHost.Find("DUpper(Clone)"));
        Assert.Null(TestHost.Find("BLower(Clone)"));
        Assert.Equal(Color.white, TestHost.Find<UI2DSprite>("Tab0/Sprite").color);
        Assert.Equal(Prefabs.Rgb(0xD9731A), TestHost.Find<UI2DSprite>("Tab3/Sprite").color);
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Log] Analytics: stage 'B Writing' abandoned"));
        Assert.Contains("[Log] Analytics: stage 'D Writing' playing", TestHost.Logs);
        Assert.Empty(TestHost.Errors);

        TestHost.Run("click ButtonBack", "wait 1");
        Assert.Equal("ActivitiesSelectMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheDemoInksTheStrokesWithTheClipThenHandsOverToTracing()
    {
        TestHost.Load("Writing", 384, 512);
        var letter = TestHost.Find("BLower(Clone)");
        TestHost.Run("wait 1.2");

        // At 1.2 s the demo is playing the letter's clip and has painted into the canvas.
        Assert.True(letter.audio.isPlaying);
        Assert.Contains("painted", Host.Describe(TestHost.Find("Canvas")));
        Assert.DoesNotContain("painted 0", Host.Describe(TestHost.Find("Canvas")));
        TestHost.Run("wait 6");

        // Once the demo ends, Skip is gone, the front is clear, the dot waits at the start of
        // stroke 0 and the canvas reads "painted 0".
        Assert.Null(TestHost.Find("Skip"));
        Assert.Equal(0f, TestHost.Find<UISprite>("Front").alpha);
        Assert.Equal(TestHost.Find<Curve>("Stroke0").EvaluatePoint(0f), TestHost.Find("Dot").transform.position);
        Assert.Contains("painted 0", Host.Describe(TestHost.Find("Canvas")));
    }

    [Fact]
    public void TracingEveryStrokeWinsAndPlayAgainRestarts()
    {
        TestHost.Load("Writing", 384, 512);
        // A touch far from the letter leaves the dot at the start of stroke 0.
        TestHost.Run("click Skip", "touch 10 10", "wait 0.3");
        var dot = TestHost.Find("Dot").transform;
        Assert.Equal(TestHost.Find<Curve>("Stroke0").EvaluatePoint(0f), dot.position);

        // Lifts that stray touch before tracing begins.
        TestHost.Run("lift");
        Trace("Stroke0");
        Assert.Equal(TestHost.Find<Curve>("Stroke1").EvaluatePoint(0f), dot.position);
        Trace("Stroke1");

        // Tracing the last stroke removes the letter, shows Congrats and logs the stage as
        // completed.
        Assert.Null(TestHost.Find("BLower(Clone)"));
        Assert.NotNull(TestHost.Find("Congrats"));
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Log] Analytics: stage 'B Writing' completed"));
        TestHost.Run("lift", "wait 0.5");
        Assert.Equal(Vector3.one, TestHost.Find("Congrats").transform.localScale);
        TestHost.Run("click PlayAgain");
        Assert.Null(TestHost.Find("Congrats"));
        Assert.NotNull(TestHost.Find("BLower(Clone)"));
        Assert.Empty(TestHost.Errors);
    }
}
