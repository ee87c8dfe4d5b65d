// The tests' part: the main menu's jobs (parental gate, rate prompt, SceneManager's own jobs, overlays) through the host.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the parental gate on MainMenu; Sum and Solve are public because RateMyAppTests passes the
/// gate the same way.
/// </summary>
public class ParentalGateTests
{
    /// <summary>
    /// The answer to the shown sum.
    /// </summary>
    public static int Sum()
    {
        // The question must read "a op b" with op "+", "-" or "X", e.g. "7 X 6" gives 42; any
        // other format fails the match and int.Parse throws.
        var m = Regex.Match(TestHost.Find<UILabel>("ParentalGate/Question").text, @"^(\d+) ([-+X]) (\d+)$");
        int a = int.Parse(m.Groups[1].Value), b = int.Parse(m.Groups[3].Value);
        return m.Groups[2].Value == "+" ? a + b : m.Groups[2].Value == "-" ? a - b : a * b;
    }

    /// <summary>
    /// Types the answer, or (wrong) a number of the same length that is not it.
    /// </summary>
    public static void Solve(bool wrong = false)
    {
        // XOR with 1 flips the lowest bit, e.g. 47 gives 46 and 10 gives 11; powers of ten are
        // even, so the count of digits never changes and the result is never the answer.
        foreach (var digit in (wrong ? Sum() ^ 1 : Sum()).ToString())
        {
            TestHost.Run("click Digit" + digit);
        }
    }

    [Fact]
    public void AWrongAnswerAsksAgainAndARightOneCallsBackAndHides()
    {
        TestHost.Load("MainMenu");
        var calls = 0;
        do
        {
            // Show is called again until the answer is 10 or more, so it has at least two digits;
            // only one callback call is expected after solving, however many Shows ran.
            ParentalGate.Instance.Show(() => calls++);
        }
        while (Sum() < 10);

        // Two zeros leave "0" in the field: a second leading zero is not added.
        TestHost.Run("click Digit0", "click Digit0");
        Assert.Equal("0", TestHost.Find<UILabel>("ParentalGate/Answer").text);
        // A wrong answer of full length calls nothing, plays WrongAnswer and empties the field.
        Solve(wrong: true);
        Assert.Equal(0, calls);
        Assert.Contains("plays WrongAnswer", TestHost.Run("show ParentalGate"));
        Assert.Equal(string.Empty, TestHost.Find<UILabel>("ParentalGate/Answer").text);

        // The right answer calls back once, removes the gate and logs WinParentalGate.
        Solve();
        Assert.Equal(1, calls);
        Assert.Null(TestHost.Find("ParentalGate"));
        Assert.Contains("[Log] WinParentalGate", TestHost.Logs);
    }

    [Fact]
    public void SumsAreTwoDigitPlusMinusWithTheLargerFirstOrTimesOfFourToNine()
    {
        TestHost.Load("MainMenu");
        var seen = "";
        // Sixty questions are checked: "+" and "-" use 1 to 99 with the first no smaller for "-",
        // "X" uses 4 to 9, and all three operators must turn up.
        for (var i = 0; i < 60; i++)
        {
            ParentalGate.Instance.Show(null);
            var m = Regex.Match(TestHost.Find<UILabel>("ParentalGate/Question").text, @"^(\d+) ([-+X]) (\d+)$");
            int a = int.Parse(m.Groups[1].Value), b = int.Parse(m.Groups[3].Value), min = m.Groups[2].Value == "X" ? 4 : 1;
            Assert.InRange(a, min, min == 4 ? 9 : 99);
            Assert.InRange(b, min, min == 4 ? 9 : 99);
            Assert.True(m.Groups[2].Value != "-" || a >= b);
            seen += m.Groups[2].Value;
        }

        Assert.True(seen.Contains('+') && seen.Contains('-') && seen.Contains('X'));
    }
}

/// <summary>
/// The rate prompt is driven by two PlayerPrefs counters; after No or Rate both are -1 and the
/// prompt stays away.
/// </summary>
public class RateMyAppTests
{
    /// <summary>
    /// The counters are set after Reset and before the scene starts, so MainMenu reads them at
    /// start; the wait gives the prompt time to appear.
    /// </summary>
    private static void LoadWithCounters(int story, int activities = 0)
    {
        TestHost.Reset();
        PlayerPrefs.SetInt("LaunchStoryCount", story);
        PlayerPrefs.SetInt("LaunchActivitiesCount", activities);
        Host.Start("MainMenu");
        TestHost.Run("wait 0.1");
    }

    /// <summary>
    /// Unknown names get a scene that builds only "Blank", so any name can be loaded through
    /// SceneManager and counted; the wait lets each load end.
    /// </summary>
    private static void Load(string scene)
    {
        if (Registry.HasScene(scene) == false)
        {
            TestHost.RegisterTestScene(scene, () => Build.Object("Blank"));
        }

        SceneManager.Instance.LoadAsync(scene);
        TestHost.Run("wait 1");
    }

    [Fact]
    public void StoryLoadsCountAndTheSecondShowsThePromptBackInTheMenu()
    {
        TestHost.Load("MainMenu");

        // The first Story load brings no prompt; the second brings it on return and resets the
        // story count to 0; an activities load then counts 1.
        Load("Story");
        Load("MainMenu");
        Assert.Null(TestHost.Find("RateView"));
        Load("Story");
        Load("MainMenu");

        Assert.NotNull(TestHost.Find("RateView"));
        Assert.Equal(0, PlayerPrefs.GetInt("LaunchStoryCount"));
        Load("ActivitiesSelectMenu");
        Assert.Equal(1, PlayerPrefs.GetInt("LaunchActivitiesCount"));
    }

    [Fact]
    public void LaterHidesOnlyAfterTheFirstFifthOfASecond()
    {
        LoadWithCounters(10);

        // A click on Later within the first 0.2 s is ignored.
        TestHost.Run("click Later");
        Assert.NotNull(TestHost.Find("RateView"));
        TestHost.Run("wait 0.2", "click Later");
        Assert.Null(TestHost.Find("RateView"));
        Assert.Equal(0, PlayerPrefs.GetInt("LaunchStoryCount"));
    }

    [Fact]
    public void NoStopsThePromptForGood()
    {
        // No sets both counters to -1.
        LoadWithCounters(8, 20);

        Assert.NotNull(TestHost.Find("RateView"));
        TestHost.Run("wait 0.2", "click No");
        Assert.Null(TestHost.Find("RateView"));
        Assert.Equal(-1, PlayerPrefs.GetInt("LaunchStoryCount"));
        Assert.Equal(-1, PlayerPrefs.GetInt("LaunchActivitiesCount"));
    }

    [Fact]
    public void RateAsksTheGateThenOpensTheStorePageAndStopsThePrompt()
    {
        LoadWithCounters(10);
        // The console is captured to read the OpenURL line and put back in finally, so later tests
        // keep it even when an assertion throws.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            // Rate hides the prompt at once; the store page opens only after the gate is solved.
            TestHost.Run("wait 0.2", "click Rate");
            Assert.Null(TestHost.Find("RateView"));
            ParentalGateTests.Solve();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Contains("OpenURL: " + Scenes.MainMenuScene.StoreUrl, output.ToString());
        Assert.Equal(-1, PlayerPrefs.GetInt("LaunchStoryCount"));
        // With the story count at -1 a fresh MainMenu shows no prompt.
        Application.LoadLevel("MainMenu");
        TestHost.Run("wait 0.5");
        Assert.Null(TestHost.Find("RateView"));
    }
}

public class SceneManagerJobTests
{
    [Fact]
    public void TheScreenStaysAwakeForTheDelayAfterTheLastTouch()
    {
        TestHost.Load("MainMenu");

        // 599 s after the lift the screen is still kept awake, by 601 s the system setting is
        // back, and a new touch keeps it awake again.
        TestHost.Run("wait 300", "touch 5 5", "lift", "wait 599");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.EndsWith("screen sleep: system setting", TestHost.Run("wait 2", "show"));
        TestHost.Run("touch 5 5");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void ScreenSleepOffKeepsTheScreenAwake()
    {
        TestHost.Load("MainMenu");

        // With ScreenSleep off even 700 s idle leaves NeverSleep.
        SceneManager.Instance.ScreenSleep = false;
        TestHost.Run("touch 5 5", "lift", "wait 700");
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void StagesAreLoggedWithHowTheyEndedAndHowLongTheyRan()
    {
        TestHost.Load("MainMenu");
        var manager = SceneManager.Instance;

        // Index 0 names letter B and 2 names F; StartNewStage() with no arguments uses MainMenu, a
        // new stage abandons a playing one, and a second end logs nothing.
        manager.StartNewStage(0, "Spots");
        TestHost.Run("wait 2");
        manager.CompleteCurrentStage();
        manager.StartNewStage();
        manager.StartNewStage(2, "Writing");
        manager.EndCurrentStage();
        manager.EndCurrentStage();

        Assert.Equal(new[]
        {
            "[Log] Analytics: stage 'B Spots' playing",
            "[Log] Analytics: stage 'B Spots' completed after 2.0 s",
            "[Log] Analytics: stage 'B MainMenu' playing",
            "[Log] Analytics: stage 'B MainMenu' abandoned after 0.0 s",
            "[Log] Analytics: stage 'F Writing' playing",
            "[Log] Analytics: stage 'F Writing' abandoned after 0.0 s",
        }, TestHost.Logs.Where(l => l.Contains("Analytics")));
        // After the stages end the letter index is back at -1.
        Assert.Equal(-1, manager.CurrentLetterIndex);
    }

    [Fact]
    public void AppDataIsTheDevEntryInDebugBuildsAndTheLettersEntryInRelease()
    {
        TestHost.Load("MainMenu");
        // A debug load picks the dev entry; a release load picks the "bdf" entry, "BD" resolves to
        // the base entry, and a warning about app data is logged.
        Assert.Equal("com.example.veltevia.dev", SceneManager.Instance.CurrentAppData.AndroidBundleId);

        TestHost.Load("MainMenu", release: true);
        Assert.Equal("com.example.veltevia.bdf", SceneManager.Instance.CurrentAppData.AndroidBundleId);
        Assert.Equal("com.example.veltevia", SceneManager.Instance.GetAppData("BD").AndroidBundleId);
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Warning] SceneManager failed to get correct app data"));
    }
}

public class MainMenuOverlayTests
{
    [Fact]
    public void TheVersionAndTheConsoleWithItsLastTenLinesAreDrawn()
    {
        TestHost.Load("MainMenu");

        for (var i = 10; i < 22; i++)
        {
            Debug.Log("line " + i);
        }

        var text = TestHost.Run("gui");
        Assert.StartsWith("gui: Version 1.0.0\n", text);
        Assert.Contains("gui: Console[10/12]:", text);
        Assert.Contains("gui: Log[10/12]", text);
        Assert.Contains("Log: line 12", text);
        Assert.DoesNotContain("Log: line 11", text);
        Assert.NotNull(TestHost.Find("Full"));
        Assert.Null(TestHost.Find("Limited"));
    }

    [Fact]
    public void TheConsoleKeepsNothingLoggedWhileItWasDisabled()
    {
        TestHost.Load("MainMenu");
        var console = TestHost.Find<UnityLibrary.Debuging.ConsoleGui>("DebugOverlays");

        // A line logged while the console is disabled is dropped, not kept for later.
        console.enabled = false;
        Debug.Log("line off");
        console.enabled = true;
        Debug.Log("line on");

        var text = TestHost.Run("gui");
        Assert.Contains("Log: line on", text);
        Assert.DoesNotContain("line off", text);
    }

    [Fact]
    public void ReleaseBuildsDrawNoVersion()
    {
        TestHost.Load("MainMenu", release: true);

        // A release build draws nothing and disables the version indicator.
        Assert.Equal("gui: nothing drawn", TestHost.Run("gui"));
        Assert.False(TestHost.Find<UnityLibrary.Debugging.VersionIndicator>("DebugOverlays").enabled);
    }

    [Fact]
    public void MenuButtonsScaleInAndSitAtTheirShareOfTheScreen()
    {
        TestHost.Load("MainMenu");
        var stories = TestHost.Find("Stories").transform;

        // Stories starts scaled between 0.5 and 0.9 and reaches 1 within a second; both buttons
        // sit at x 768.
        Assert.InRange(stories.localScale.x, 0.5f, 0.9f);
        TestHost.Run("wait 1");
        Assert.Equal(1f, stories.localScale.x, 1);
        Assert.Contains("Stories @(768,1270)", TestHost.Run("show Stories"));
        Assert.Contains("Activities @(768,778)", TestHost.Run("show Activities"));
    }
}
