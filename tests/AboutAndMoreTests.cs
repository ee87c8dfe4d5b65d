// The tests' part: the AboutApp and MoreVelteviaers scenes as the host builds them, driven by the host's commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AboutAppTests
{
    /// <summary>
    /// Every row is named "line", so rows are told apart by their UILabel text; First throws when
    /// no row has that title, which fails the test at once.
    /// </summary>
    private static GameObject Row(string title)
    {
        return Host.FindAll("line").First(go => go.GetComponent<UILabel>().text == title);
    }

    private static void Tap(string title)
    {
        // The host's "click line#N" command takes N as the row's index in the FindAll list, which
        // lets a tap reach one row among many of the same name.
        TestHost.Run("click line#" + Host.FindAll("line").IndexOf(Row(title)));
    }

    private static float Y(string title)
    {
        var row = Row(title);
        // The row's position is projected through the camera that renders it, so scrolling and
        // sliding rows show up as changes in this screen height.
        return Host.RenderingCamera(row).WorldToScreenPoint(row.transform.position).y;
    }

    [Fact]
    public void ATitleTapExpandsItsSectionAndSlidesTheLaterTitlesDownThenASecondFoldsIt()
    {
        TestHost.Load("AboutApp");
        var privacy = Y("Privacy");
        // The closed titles are expected 100 units apart, with About the app above For parents and
        // For parents above Privacy.
        Assert.Equal(100f, Y("About the app") - Y("For parents"), 2);
        Assert.Equal(100f, Y("For parents") - privacy, 2);

        Tap("For parents");
        // Right after the tap the section clone is not yet in the scene.
        Assert.Null(TestHost.Find("AboutSection1(Clone)"));
        TestHost.Run("wait 0.5");
        Tap("For parents");
        TestHost.Run("wait 0.25");
        Tap("About the app");
        // Vertex 1 of the mask mesh is read while the animation runs: it is expected between 100
        // and 800 here and at 0 once it has settled.
        var mask = TestHost.Find<MeshFilter>("mask").mesh;
        Assert.InRange(mask.vertices[1].y, 100f, 800f);
        TestHost.Run("wait 0.35");

        Assert.Contains("colour #29ABE3", Host.Describe(Row("For parents")));
        Assert.Contains("colour #666666", Host.Describe(Row("About the app")));
        Assert.NotNull(TestHost.Find("line/AboutSection1(Clone)/Bottom/arrow"));
        // With For parents open, Privacy is expected 900 units lower than in the closed layout.
        Assert.Equal(privacy - 900f, Y("Privacy"), 2);
        Assert.Equal(0f, mask.vertices[1].y, 1);

        // Another tap folds the section: after 0.6 s the clone is gone, Privacy is back where it
        // started and the title is grey again.
        Tap("For parents");
        TestHost.Run("wait 0.6");
        Assert.Null(TestHost.Find("AboutSection1(Clone)"));
        Assert.Equal(privacy, Y("Privacy"), 2);
        Assert.Contains("colour #666666", Host.Describe(Row("For parents")));
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void TheBottomArrowFoldsTheSectionAndScrollsBack()
    {
        TestHost.Load("AboutApp");
        TestHost.Run("wait 0.5");
        var panel = TestHost.Find("ScrollView").transform;
        // The scroll panel is moved to y 1000 before Privacy opens; once the arrow folds the
        // section, the panel is expected at y 600.
        panel.localPosition = new Vector3(0f, 1000f, 0f);
        Tap("Privacy");
        TestHost.Run("wait 0.6", "click arrow", "wait 1");

        Assert.Null(TestHost.Find("AboutSection2(Clone)"));
        Assert.Equal(600f, panel.localPosition.y, 0);
    }

    [Fact]
    public void TheBackgroundFitsTheAspectAndBackReturnsToTheMenu()
    {
        // A 1080x1920 screen has a 9:16 aspect, so only the tall hills are expected and no
        // rotation button; the default load must not show the tall hills.
        TestHost.Load("AboutApp", 1080, 1920);
        Assert.NotNull(TestHost.Find("Hills_9_16"));
        Assert.Null(TestHost.Find("Hills_3_4"));
        Assert.Null(TestHost.Find("RotationButton"));

        TestHost.Load("AboutApp");
        Assert.Null(TestHost.Find("Hills_9_16"));
        TestHost.Run("click Back", "wait 1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void WithoutTheTallBackgroundTheSectionsStillOpen()
    {
        // The test scene is built like AboutApp, but Build.Set clears the controller's hills_9_16
        // field; the host is then reset and started on that scene directly.
        TestHost.RegisterTestScene("AboutAppWithoutTallHills", () =>
        {
            Scenes.AboutAppScene.Create();
            Build.Set(UnityEngine.Object.FindObjectOfType<AboutAppController>(), "hills_9_16", null);
        });
        TestHost.Reset();
        Host.Start("AboutAppWithoutTallHills");

        TestHost.Run("wait 0.5");
        Tap("Privacy");
        TestHost.Run("wait 0.6");
        Assert.NotNull(TestHost.Find("line/AboutSection2(Clone)"));
        Assert.Empty(TestHost.Errors);
    }
}

public class MoreVelteviaersTests
{
    [Fact]
    public void TheFirstLetterShowsAndATapOnAnotherPlaysAndShowsIt()
    {
        TestHost.Load("MoreVelteviaers");
        // "show" returns a text dump of the object tree, and these checks match substrings of it,
        // so they depend on its exact wording and numbers.
        var text = TestHost.Run("show LettersView");
        Assert.Contains("RectUp @(768,1624) sprite rect 1536x600 depth 0 colour #8FD14F", text);
        Assert.Contains("colour #3C8D2F", TestHost.Run("show RectBottom"));
        Assert.Contains("label \"Learn the letter B\"", text);
        Assert.Contains("label \"3 stories\"", text);
        Assert.Contains("label \"Velteviaers B\"", text);

        text = TestHost.Run("click LetterD", "show LettersView");
        // After LetterD is tapped, the view is expected to play it, switch icon, label and bottom
        // colour, and keep exactly one title clone, with B's clone removed.
        Assert.Contains("LettersView @(768,1024) plays LetterD", text);
        Assert.Contains("Icon @(768,1324) sprite iconD 320x300", text);
        Assert.Contains("label \"Stories about D\"", text);
        Assert.Contains("colour #D9731A", TestHost.Run("show RectBottom"));
        Assert.Single(Host.FindAll("TitleUpParent/TitleUpD(Clone)"));
        Assert.Null(TestHost.Find("TitleUpB(Clone)"));
    }

    [Fact]
    public void DownloadAsksTheGateThenOpensTheLettersAddressOrTheDefault()
    {
        TestHost.Load("MoreVelteviaers");
        var output = new StringWriter();
        var console = Console.Out;
        // OpenURL is observed as "OpenURL: …" lines on Console.Out; the finally block puts the old
        // writer back even when an assertion throws.
        Console.SetOut(output);
        try
        {
            TestHost.Run("click LetterD", "click Download");
            // Download alone opens nothing; an address is opened only after
            // ParentalGateTests.Solve answers the gate.
            Assert.DoesNotContain("OpenURL", output.ToString());
            ParentalGateTests.Solve();
            TestHost.Run("click LetterF", "click Download");
            ParentalGateTests.Solve();
        }
        finally
        {
            Console.SetOut(console);
        }

        // D opens its own address, while F has none, so the default store address is opened and a
        // warning is logged.
        Assert.Equal(new[] { "OpenURL: file:///store/letter-d", "OpenURL: " + Scenes.MainMenuScene.StoreUrl },
            output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray());
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Warning] LettersView failed to get correct url for 'F'"));
    }

    [Fact]
    public void HomeAndBackLoadTheMenu()
    {
        // Each button gets a freshly loaded scene, so the second check does not start from the
        // menu that the first one reached.
        foreach (var button in new[] { "Home", "Back" })
        {
            TestHost.Load("MoreVelteviaers");
            TestHost.Run("click " + button, "wait 1");
            Assert.Equal("MainMenu", Application.loadedLevelName);
        }
    }
}
