// The tests' part: the Drawing scene's painting, tools and top bar, driven through the host.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Counts painted pixels on the main camera's Drawing texture and reads the controller's working
/// brush width, both after driving touches and buttons through the host.
/// </summary>
public class DrawingTests
{
    /// <summary>
    /// Counts only pixels exactly equal to the colour, so pixels whose colour differs even slightly
    /// are not counted.
    /// </summary>
    internal static int Painted(Color colour)
    {
        return Camera.main.GetComponent<Drawing>().GetTexture().GetPixels().Count(c => c == colour);
    }

    /// <summary>
    /// Reads the private field by its name as spelled, "bushWorkingSize"; renaming the field breaks
    /// this helper.
    /// </summary>
    private static float BrushSize()
    {
        return (float)Build.Get(TestHost.Find<DrawingController>("DrawingController"), "bushWorkingSize");
    }

    [Fact]
    public void AMovingFingerPaintsAWidthThatFollowsItsSpeed()
    {
        // On a 384 x 512 screen the whole texture starts white: 196608 pixels.
        TestHost.Load("Drawing", 384, 512);
        Assert.Equal(384 * 512, Painted(Color.white));

        // One touch alone paints nothing; paint comes only once the finger moves.
        TestHost.Run("touch 100 100");
        Assert.Equal(0, Painted(Color.black));
        // Moves of 4 px set the slow width; moves of 50 px must give a wider brush than that.
        TestHost.Run("touch 104 100", "touch 108 100", "touch 112 100");
        var slow = BrushSize();
        TestHost.Run("touch 150 100", "touch 200 100", "touch 250 100");
        Assert.True(Painted(Color.black) > 0);
        Assert.True(BrushSize() > slow);

        TestHost.Run("lift", "wait 0.1");
        // After lifting, the width settles to (int)(8 * 0.512) = 4.
        Assert.Equal((int)(8f * 0.512f), BrushSize());
        // While paused, a full stroke leaves the black count unchanged.
        TestHost.Find<DrawingController>("DrawingController").Pause(true);
        var before = Painted(Color.black);
        TestHost.Run("touch 100 300", "touch 150 300", "touch 200 300", "touch 250 300");
        Assert.Equal(before, Painted(Color.black));
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void ColourEraserBrushAndNewButtons()
    {
        TestHost.Load("Drawing", 384, 512);
        TestHost.Run("click Red", "touch 100 100", "touch 150 100", "touch 200 100", "touch 250 100", "lift");
        var red = Painted(Prefabs.Rgb(0xE53935));
        Assert.True(red > 0);

        // Eraser chosen mid-touch sets the width to (int)(512 * 0.001 * 40 * 2) = (int)40.96 = 40,
        // and Brush sets it back to (int)20.48 = 20.
        TestHost.Run("touch 100 300", "click Eraser");
        Assert.Equal((int)(512 * 0.001f * 40 * 2), BrushSize());
        TestHost.Run("click Brush");
        Assert.Equal((int)(512 * 0.001f * 40), BrushSize());
        // A stroke over the red line, reaching a little past both of its ends, must leave fewer
        // pixels of that colour than before.
        TestHost.Run("lift", "touch 90 100", "touch 150 100", "touch 200 100", "touch 260 100", "lift");
        Assert.True(Painted(Prefabs.Rgb(0xE53935)) < red);

        TestHost.Run("click Blue", "touch 100 200", "touch 150 200", "touch 200 200", "touch 250 200", "lift");
        Assert.True(Painted(Prefabs.Rgb(0x1E88E5)) > 0);
        // ButtonNew returns every pixel to white.
        TestHost.Run("click ButtonNew");
        Assert.Equal(384 * 512, Painted(Color.white));
    }

    [Fact]
    public void TheTopBarLaysOutItsItemsHomeAndBackLoadTheirScenes()
    {
        TestHost.Load("Drawing");

        // The bar has no save button; Home, New and Back sit 648 units apart at the same height.
        var bar = TestHost.Run("show Buttons");
        Assert.DoesNotContain("ButtonSave", bar);
        Assert.Contains("ButtonHome @(120,1948)", bar);
        Assert.Contains("ButtonNew @(768,1948)", bar);
        Assert.Contains("ButtonBack @(1416,1948)", bar);
        // The wait lets the scene load finish before its name is checked.
        TestHost.Run("click ButtonBack", "wait 1");
        Assert.Equal("ActivitiesSelectMenu", Application.loadedLevelName);

        TestHost.Load("Drawing");
        TestHost.Run("click ButtonHome", "wait 1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}
