// The tests' part: the activities menu, the activity frame and spot the difference, as the host builds them.
using System.Linq;
using UnityEngine;
using Xunit;

public class ActivitiesMenuTests
{
    [Fact]
    public void FillCoversTheScreenOnlyHomeShowsAndButtonsLoadScenes()
    {
        TestHost.Load("ActivitiesSelectMenu");

        // The background sprite is expected at the origin and 1536x2048 in size; the bar shows
        // Home but no Back.
        Assert.Contains("back @(0,0) sprite fill 1536x2048", TestHost.Run("show Camera"));
        var bar = TestHost.Run("show Buttons");
        Assert.Contains("ButtonHome @(120,1948)", bar);
        Assert.DoesNotContain("ButtonBack", bar);
        TestHost.Run("click Spots", "wait 1");
        Assert.Equal("Spots", Application.loadedLevelName);

        TestHost.Load("ActivitiesSelectMenu");
        TestHost.Run("click ButtonHome", "wait 1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(TestHost.Errors);
    }
}

public class ActivityFrameTests
{
    [Fact]
    public void PlayHidesThePickerAndBackShowsItAgainWithTheStageLines()
    {
        TestHost.Load("Spots");
        TestHost.Run("click Letter1");
        // Tapping Letter1 is expected to set letter index 1, remove the picker and swap Leave for
        // Back, Play again and Help.
        Assert.Equal(1, SceneManager.Instance.CurrentLetterIndex);
        Assert.Null(TestHost.Find("ActivitySelection"));
        var bar = TestHost.Run("show Buttons");
        Assert.Contains("ButtonBack", bar);
        Assert.Contains("ButtonPlayAgain", bar);
        Assert.Contains("ButtonHelp", bar);
        Assert.DoesNotContain("ButtonLeave", bar);
        TestHost.Run("click ButtonHelp");
        Assert.NotNull(TestHost.Find("Help"));

        TestHost.Run("click ButtonBack");
        Assert.Contains("texture FSpotsIcon", TestHost.Run("show ActivitySelection"));
        Assert.Null(TestHost.Find("Game"));
        Assert.Contains("ButtonLeave", TestHost.Run("show Buttons"));
        // In the Spots scene Letter1 is D (and Letter0 is B, as in the tests below). Entering the
        // stage logs "playing", and going back logs "abandoned" followed by more text, hence
        // StartsWith.
        Assert.Contains("[Log] Analytics: stage 'D Spots' playing", TestHost.Logs);
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Log] Analytics: stage 'D Spots' abandoned"));
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void WithOneLetterAndNoPickerTheActivityStartsAtOnce()
    {
        TestHost.Reset();
        // A SceneManager made from a TextAsset holding only "D" stands before Spots starts; with
        // one letter, the test expects no ThreeLetters picker and a started game within 0.1 s.
        Object.Instantiate(Prefabs.SceneManagerPrefab(new TextAsset("D")));
        Host.Start("Spots");
        TestHost.Run("wait 0.1");

        Assert.Null(TestHost.Find("ThreeLetters"));
        Assert.Equal("0/3 differences", TestHost.Find<UILabel>("Progress").text);
        Assert.Contains("[Log] Analytics: stage 'D Spots' playing", TestHost.Logs);
    }

    [Fact]
    public void DestroyOnBackStopsTheActivity()
    {
        TestHost.Load("Spots");
        var controller = Camera.main.GetComponent<ActivityController>();
        // Build.Set switches DestroyOnBack on before any letter is played.
        Build.Set(controller, "DestroyOnBack", true);

        TestHost.Run("wait 0.1", "click Letter0", "click ButtonBack");

        // The cast makes the comparison use Unity's overloaded ==, which also counts a destroyed
        // object as null.
        Assert.True((GameObject)Build.Get(TestHost.Find<SpotControllerView>("Spots"), "Activity_GO") == null);
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Log] Analytics: stage 'B Spots' abandoned"));
    }
}

public class SpotsTests
{
    [Fact]
    public void FindingEveryPairMarksCountsAndShowsHoorayThenPlayAgainClears()
    {
        TestHost.Load("Spots");
        TestHost.Run("wait 0.1", "click Letter0");
        Assert.Equal("0/3 differences", TestHost.Find<UILabel>("Progress").text);
        // One star is expected for each of the three differences.
        Assert.Equal(3, TestHost.Find("Stars").transform.childCount);

        // A tap on a spot in the second picture plays the effect at once; only after 1.5 s is the
        // pair counted, the first picture's spot selected, red painted and the check shown.
        TestHost.Run("click Picture2Spot0");
        Assert.True(TestHost.Find<AudioSource>("SpotEffect").isPlaying);
        TestHost.Run("wait 1.5");
        Assert.Equal("1/3 differences", TestHost.Find<UILabel>("Progress").text);
        Assert.True(TestHost.Find<Spot>("Picture1Spot0").IsSelected);
        Assert.Contains("#FF0000", TestHost.Run("show DrawingTexture"));
        Assert.NotNull(TestHost.Find("Check"));

        // A tap on a spot already found plays nothing and leaves the count unchanged.
        TestHost.Run("click Picture1Spot0");
        Assert.False(TestHost.Find<AudioSource>("SpotEffect").isPlaying);
        Assert.Equal("1/3 differences", TestHost.Find<UILabel>("Progress").text);

        // One spot is taken from each picture, so the tests expect pairs to count whichever
        // picture is tapped; after the last pair, Picture1 is removed and Hooray appears.
        TestHost.Run("click Picture1Spot1", "click Picture2Spot2", "wait 1.5");
        Assert.True(TestHost.Find<Spot>("Picture2Spot1").IsSelected);
        Assert.Equal("3/3 differences", TestHost.Find<UILabel>("Progress").text);
        Assert.Null(TestHost.Find("Picture1"));
        Assert.Contains("Hooray @(768,1424)", TestHost.Run("show Game"));
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Log] Analytics: stage 'B Spots' completed"));

        // Play again is expected to clear the count, Hooray, the check and all painted pixels.
        TestHost.Run("click ButtonPlayAgain", "wait 0.1");
        Assert.Equal("0/3 differences", TestHost.Find<UILabel>("Progress").text);
        Assert.Null(TestHost.Find("Hooray"));
        Assert.Null(TestHost.Find("Check"));
        Assert.Contains("painted 0", TestHost.Run("show DrawingTexture"));
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void TwoAtlasPartsBothTakeTheLettersAtlasAndAMissingLevelCountsNoDifferences()
    {
        TestHost.Load("Spots");
        // An extra 300x300 button with a collider, so that it can be clicked, is added to the
        // picker; its ActivityButton gets two textures that point at parts named like entries of
        // an atlas built for letter B.
        var button = Build.Sprite(TestHost.Find("ThreeLetters").transform, "Parts", null, null, 300, 300);
        Build.Collider(button.gameObject, 300, 300);
        var atlas = Build.Atlas("Letters/B/Spots/GameData_B", ("top", 100, 100), ("bottom", 100, 100));
        var parts = new[] { "top", "bottom" }.Select(n => new TextureChange { AtlasPArt = Build.Sprite(button.transform, n, null, null, 100, 100), name = n }).ToArray();
        Build.Add<ActivityButton>(button.gameObject, ("path", "Spots"), ("textures", parts));

        TestHost.Run("wait 0.1", "click Parts");

        // Both parts are expected to get that one atlas, while the level data under the same path
        // fails to load, leaving 0/0 and no errors.
        Assert.All(parts, p => Assert.Same(atlas, p.AtlasPArt.atlas));
        Assert.Contains("[Warning] Failed to load resource 'Letters/B/Spots/GameData_B'", TestHost.Logs);
        Assert.Equal("0/0 differences", TestHost.Find<UILabel>("Progress").text);
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void ALabelMarkedAtOnceIsCircledAroundItsText()
    {
        TestHost.Load("Spots");
        TestHost.Run("wait 0.1", "click Letter0");
        // An AnimatedElement set up directly with a blue 10-wide brush around the Progress label
        // must paint over 5000 blue pixels within 1.5 s.
        var mark = Build.Object("Mark", TestHost.Find("UI Root")).AddComponent<AnimatedElement>();
        mark.BrushSizeEllipse = 10;
        mark.ColorEllipse = Color.blue;
        mark.LabelToAnimate = TestHost.Find<UILabel>("Progress");
        mark.DrawEllipse();

        TestHost.Run("wait 1.5");

        Assert.True(DrawingTests.Painted(Color.blue) > 5000);
    }
}
