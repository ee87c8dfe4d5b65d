// The tests' part: the word search as the host builds it, and WordSearchSelectSlot as a caller builds it.
using System.Linq;
using UnityEngine;
using UnityLibrary.Additions;
using Xunit;

public class WordSearchTests
{
    /// <summary>
    /// Loads a fresh WordSearch scene and, when settings text is given, swaps it into the game's
    /// "settings" field before the letter is clicked, so the grid is built from that text. The
    /// short waits before and after the click let the scene start and then build.
    /// </summary>
    private static void Play(int letter, string settings = null)
    {
        TestHost.Load("WordSearch");
        if (settings != null)
        {
            Build.Set(TestHost.Find<GameWordSearch>("WordSearch"), "settings", new TextAsset(settings));
        }

        TestHost.Run("wait 0.1", "click Letter" + letter, "wait 0.1");
    }

    /// <summary>
    /// Turns a cell list into one gesture: Drag(0, 7, 14) runs "press cell#0", "drag cell#7", "drag
    /// cell#14", then "release".
    /// </summary>
    private static void Drag(params int[] cells)
    {
        TestHost.Run(cells.Select((c, i) => (i == 0 ? "press cell#" : "drag cell#") + c).Concat(new[] { "release" }).ToArray());
    }

    /// <summary>
    /// Takes the first label under "bottom" whose text equals the word; First throws if none
    /// matches, which fails the test.
    /// </summary>
    private static UILabel Word(string word)
    {
        return TestHost.Find("bottom").GetComponentsInChildren<UILabel>().First(l => l.text == word);
    }

    /// <summary>
    /// Reads the alpha of the cell's "tile" sprite. The tests below use it to tell a run being
    /// dragged (0.4), a found word (1) and a cleared run (0) apart.
    /// </summary>
    private static float Alpha(int cell)
    {
        return TestHost.Find("cell#" + cell).transform.Find("tile").GetComponent<UISprite>().alpha;
    }

    [Fact]
    public void PickingALetterBuildsItsGridCaptionAndWords()
    {
        Play(0);

        // One child under "Cells" for each cell of the 7 by 5 grid.
        Assert.Equal(35, TestHost.Find("Cells").transform.childCount);
        Assert.Contains("label \"T\"", TestHost.Run("show cell#2"));
        Assert.Equal(8 + 6, TestHost.Find("Temp/back").transform.childCount);
        Assert.Equal("Can you find these words?", TestHost.Find<UILabel>("bottom/label").text);
        Assert.NotEqual(-300f, Word("BAT").transform.localPosition.x);
        // BAT and BOX are listed in one column, so their labels share an x.
        Assert.Equal(Word("BAT").transform.localPosition.x, Word("BOX").transform.localPosition.x);
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void BadSettingsBuildNothing()
    {
        // The text has a line for only one letter, so picking letter 1 builds no "Temp" and logs
        // no error.
        Play(1, "B\t7\t5\t0\t0\tBAT\t3\tBAT\n");
        Assert.Null(TestHost.Find("Temp"));
        Assert.Empty(TestHost.Errors);

        // The second line is one field short, so the menu logs its format message and the
        // "WordSearch" object is gone.
        Play(0, "B\t7\t5\t0\t0\tBAT\t3\tBAT\nD\t7\t5\t0\t0\tDOG\t3\n");
        Assert.Contains("[Log] wrong settings format in WordSearchSelectMenu", TestHost.Logs);
        Assert.Null(TestHost.Find("WordSearch"));

        // A well-formed line without the letter setup only warns: "Temp" is built, but no grid.
        Play(0, "B\t7\t5\t0\t0\tBAT\t3\tBAT\n");
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Warning] Please specify Letters"));
        Assert.NotNull(TestHost.Find("Temp"));
        Assert.Null(TestHost.Find("Cells"));
    }

    [Fact]
    public void WordsLineUpInColumnsOnEveryLineAndALoneWordStaysOnScreen()
    {
        // The 35 letters fill the grid row by row, 7 to a row, so BAT sits at cells 0–2, BUS at 0,
        // 7 and 14, BED at 9–11 and BOX at 22–24.
        const string grid = "B\t7\t5\tD1E8B2\t2A9FD6\tBATQWERUXBEDZKSLOPMNHYBOXCVJGFIRTUQ\t3\t";
        Play(0, grid + "BAT BUS BED BOX BIG BEE BUG BAG\n");
        // The extra wait lets the word labels settle into their columns before their positions are
        // read.
        TestHost.Run("wait 0.1");

        Assert.Equal(Word("BUS").transform.localPosition.x, Word("BAG").transform.localPosition.x);
        Assert.Equal(Word("BUG").transform.localPosition.y, Word("BAG").transform.localPosition.y);

        Play(0, grid + "BAT\n");
        TestHost.Run("wait 0.1");
        // A single word must land inside the 1536-wide screen that Reset sets by default.
        Assert.InRange(Word("BAT").transform.localPosition.x, 0f, 1536f);
    }

    [Fact]
    public void DraggingRightOrDownOverAWordMarksItAndOtherRunsClear()
    {
        Play(0);

        TestHost.Run("press cell#0", "drag cell#1", "drag cell#2");
        // Mid-drag, the cells in the run are lit at 0.4; the release then marks them.
        Assert.Equal(0.4f, Alpha(2));
        TestHost.Run("release");
        Assert.Equal(1f, Alpha(0));
        Assert.Equal(1f, Alpha(2));
        Assert.Equal((Color)Utils.ClrHex(0x2A9FD6), Word("BAT").color);
        Assert.Equal((Color)Utils.ClrHex(0xD1E8B2), TestHost.Find("cell#2").transform.Find("tile").GetComponent<UISprite>().color);
        Assert.True(TestHost.Find<AudioSource>("WordSearchEffect(Clone)").isPlaying);

        Drag(0, 7, 14);
        Assert.NotEqual(Color.black, Word("BUS").color);

        // Re-dragging the found BAT leaves it found. 15–17 spells no word, 24–22 runs BOX
        // leftwards, and 22 to 15 goes up, so those three tiles go back to alpha 0 while cell 1
        // keeps BAT's 1.
        Drag(0, 1, 2);
        Drag(15, 16, 17);
        Drag(24, 23, 22);
        Drag(22, 15);
        Assert.Equal(0f, Alpha(16));
        Assert.Equal(0f, Alpha(23));
        Assert.Equal(0f, Alpha(15));
        Assert.Equal(1f, Alpha(1));
        // BOX, dragged only leftwards, stays unmarked.
        Assert.Equal(Color.white, Word("BOX").color);
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void TheLastWordWinsAndPlayAgainResets()
    {
        Play(0);

        // The four drags find BAT, BUS, BED and BOX, which completes the grid.
        Drag(0, 1, 2);
        Drag(0, 7, 14);
        Drag(9, 10, 11);
        Drag(22, 23, 24);
        TestHost.Run("wait 0.1");
        Assert.Equal("You found all these words", TestHost.Find<UILabel>("bottom/label").text);
        // A scale below 1 shows the congratulation is still growing; after the second wait it has
        // reached 1 to three decimals.
        Assert.True(TestHost.Find("WordSearchCongratulation(Clone)").transform.localScale.x < 1f);
        Assert.Contains(TestHost.Logs, l => l.StartsWith("[Log] Analytics: stage 'B WordSearch' completed"));
        TestHost.Run("wait 1");
        Assert.Equal(1f, TestHost.Find("WordSearchCongratulation(Clone)").transform.localScale.x, 3);
        // On winning, both the cell tiles and their letters fade out to 0.
        Assert.Equal(0f, Alpha(0));
        Assert.Equal(0f, TestHost.Find("cell#0").GetComponentInChildren<UILabel>().alpha);

        // Play again removes the congratulation and restores the caption, the letters and the word
        // colours.
        TestHost.Run("click ButtonPlayAgain", "wait 1");
        Assert.Null(TestHost.Find("WordSearchCongratulation(Clone)"));
        Assert.Equal("Can you find these words?", TestHost.Find<UILabel>("bottom/label").text);
        Assert.Equal(1f, TestHost.Find("cell#0").GetComponentInChildren<UILabel>().alpha);
        Assert.Equal(Color.black, Word("BAT").color);
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void ASelectSlotBuildsItsTileAndCallsBack()
    {
        Play(0);
        // Registers small prefabs under the names the slot loads: the monster name passed to Init
        // and the letter prefab path.
        Build.Prefab("Monster", go => Build.Sprite(go.transform, "Body", GameWordSearch.Atlas2, "shape1", 100, 100, null, 1), "TestMonster");
        Build.Prefab("Letters", go => Build.Sprite(go.transform, "B", GameWordSearch.Atlas2, "shape1", 100, 100, null, 2), "Prefabs/WordSearch/WordSearchSlotLetters1");
        // LetterGroup names the "Letters" prefab registered just above.
        var data = new WordSearchSettings(new Vector2(7, 5), Color.white, Color.red, 3, "BAT", new[] { "BAT" }) { LetterGroup = "Letters" };

        var big = Build.Object("Big", TestHost.Find("UI Root")).AddComponent<WordSearchSelectSlot>();
        big.Init(10, WordSearchSelectSlotType.BigRightEar, "TestMonster", "3 words", data);
        GameObject clicked = null;
        big.AddCallback(go => clicked = go);
        var small = Build.Object("Small", TestHost.Find("UI Root")).AddComponent<WordSearchSelectSlot>();
        small.Init(10, WordSearchSelectSlotType.Small, "TestMonster", "", data);

        // The depths asserted below are offsets from the 10 passed to Init.
        Assert.Equal(730, big.SlotHeight);
        Assert.Equal(13, big.transform.Find("back").GetComponent<UISprite>().depth);
        Assert.Equal(new[] { "Word search", "3 words" }, big.transform.Find("back0").GetComponentsInChildren<UILabel>().Select(l => l.text));
        Assert.Equal(13, big.transform.Find("back0/Letters(Clone)/B").GetComponent<UISprite>().depth);
        Assert.Equal(15, big.transform.Find("back/Monster(Clone)/Body").GetComponent<UISprite>().depth);
        Assert.Equal(new Vector3(380f, 0f, 0f), big.GetComponent<BoxCollider>().center);
        Assert.Equal(575, small.SlotHeight);
        // The Small type builds no "back0" panel with the title and the count text.
        Assert.Null(small.transform.Find("back0"));
        Assert.Equal(new Vector3(500f, 600f, 0f), small.GetComponent<BoxCollider>().size);

        TestHost.Run("click Big");
        Assert.Same(big.gameObject, clicked);
    }
}
