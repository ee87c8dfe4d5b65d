// The tests' part: the StorySelect and Story scenes as the host builds them, driven by the host's commands.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityLibrary.Effects;
using Veltevia.Story;
using Veltevia.Story.Comprehension;
using Veltevia.UI;
using Xunit;

/// <summary>
/// Checks the story covers and the buttons that leave StorySelect.
/// </summary>
public class StorySelectTests
{
    [Fact]
    public void CoversShowTheirLetterAndATapOpensItsStory()
    {
        TestHost.Load("StorySelect");

        // The second cover and its Rect carry their own colours, and each cover's title sprite has
        // its own size.
        Assert.Equal(Prefabs.Rgb(0xD9731A), TestHost.Find<UISprite>("Cover1").color);
        Assert.Equal(Prefabs.Rgb(0xFFB84D), TestHost.Find<UISprite>("Cover1/Rect").color);
        Assert.Contains("sprite titulb 1 500x125", TestHost.Run("show Cover0/Title"));
        Assert.Contains("sprite tituld 1 150x150", TestHost.Run("show Cover1/Title"));
        Assert.Contains("360x300", TestHost.Run("show Cover2/Animal"));

        // Tapping the second cover opens Story with D as the current letter.
        TestHost.Run("click Cover1", "wait 1");
        Assert.Equal("Story", Application.loadedLevelName);
        Assert.Equal("D", SceneManager.Instance.CurrentLetter);
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void HomeGoesBackToTheMainMenu()
    {
        TestHost.Load("StorySelect");

        TestHost.Run("click Home", "wait 1");

        Assert.Equal("MainMenu", Application.loadedLevelName);
    }
}

/// <summary>
/// Open loads a cover's story, optionally chooses a reading mode, and returns the page controller;
/// the tests below check media, page turns, the top bar and sound.
/// </summary>
public class StoryTests
{
    /// <summary>
    /// A second for the scene load and 1.5 s for the mode's page turn.
    /// </summary>
    public static PageController Open(int cover = 0, string mode = null, int width = 1536, int height = 2048)
    {
        TestHost.Load("StorySelect", width, height);
        TestHost.Run("click Cover" + cover, "wait 1");
        if (mode != null)
        {
            TestHost.Run("click " + mode, "wait 1.5");
        }

        return PageController.Instance;
    }

    /// <summary>
    /// False when no source of that name exists, so pages not loaded read as silent.
    /// </summary>
    private static bool Plays(string name)
    {
        var source = TestHost.Find<AudioSource>(name);
        return source != null && source.isPlaying;
    }

    [Fact]
    public void ReadToMePlaysThePageMediaInOrderOnce()
    {
        var pages = Open();
        // The title page plays titleB on the story controller.
        Assert.Equal("titleB", StoryController.Instance.audio.clip.name);
        Assert.True(Plays("Story"));

        // ReadToMe keeps the screen awake while page 1 plays Bubble, then Text, then lets it sleep
        // and stays on page 1.
        TestHost.Run("click ReadToMe", "wait 0.3");
        Assert.False(SceneManager.Instance.ScreenSleep);
        TestHost.Run("wait 1.2");
        Assert.Equal(1, pages.CurrentPageIndex);
        Assert.True(Plays("Bubble"));
        Assert.False(Plays("Text"));

        TestHost.Run("wait 2.5");
        Assert.False(Plays("Bubble"));
        Assert.True(Plays("Text"));

        TestHost.Run("wait 3.5");
        Assert.False(Plays("Text"));
        Assert.True(SceneManager.Instance.ScreenSleep);
        Assert.Equal(1, pages.CurrentPageIndex);

        // Going back to the title does not replay its audio.
        TestHost.Run("click Previous", "wait 1.5");
        Assert.False(Plays("Story"));
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void AutoplayTurnsByItselfUntilAMediumIsTapped()
    {
        // AutoPlay reaches page 2 by 6.5 s; a tap on Text stops Bubble, plays Text and stops any
        // further turn.
        var pages = Open(0, "AutoPlay");
        TestHost.Run("wait 6.5");
        Assert.Equal(2, pages.CurrentPageIndex);

        TestHost.Run("wait 0.6");
        Assert.True(Plays("Bubble"));
        TestHost.Run("click Text", "wait 0.5");
        Assert.False(Plays("Bubble"));
        Assert.True(Plays("Text"));
        TestHost.Run("wait 5");
        Assert.Equal(2, pages.CurrentPageIndex);
        Assert.True(SceneManager.Instance.ScreenSleep);
    }

    [Fact]
    public void AutoplayGoesOnPastATextBoxWithoutNarration()
    {
        var pages = Open();
        // With page 1's Text clip removed, autoplay still turns on.
        TestHost.Find("Book").transform.Find("Page1(Clone)/Text").GetComponent<AudioSource>().clip = null;

        TestHost.Run("click AutoPlay", "wait 6.5");
        Assert.Equal(2, pages.CurrentPageIndex);
    }

    [Fact]
    public void ReadByMyselfAndGoingBackPlayNothing()
    {
        // ReadByMyself plays nothing; after Home, ReadToMe, Next and Previous the return to page 1
        // is silent too.
        var pages = Open(0, "ReadByMyself");
        TestHost.Run("wait 2");
        Assert.False(Plays("Bubble") || Plays("Text"));

        TestHost.Run("click Home", "wait 1.5", "click ReadToMe", "wait 1.5", "click Next", "wait 1.5", "click Previous", "wait 2");
        Assert.Equal(1, pages.CurrentPageIndex);
        Assert.False(Plays("Bubble") || Plays("Text"));
    }

    [Fact]
    public void ATurnIsRefusedWhileTheCurlRunsAndOnlyNeighboursStayLoaded()
    {
        var pages = Open(0, "ReadByMyself");

        // A left key during the right curl is refused, so the book ends on page 2; only pages 1 to
        // 3 stay loaded.
        TestHost.Run("key RightArrow", "wait 0.2");
        Assert.True(TestHost.Find("PageTurning/Page").activeSelf);
        TestHost.Run("key LeftArrow", "wait 1.5");
        Assert.Equal(2, pages.CurrentPageIndex);
        Assert.False(pages.PageTurning.Ended == false);

        Assert.Equal(new[] { "Page1(Clone)", "Page2(Clone)", "Page3(Clone)" }, TestHost.Find("Book").transform.Cast<Transform>().Select(t => t.name));
    }

    [Fact]
    public void KeysWheelAndDragTurnOnePageExceptUnderTipsOrThumbnails()
    {
        var pages = Open(0, "ReadByMyself");

        // Key and wheel each turn one page; open Tips ignores keys and open Pages ignores the
        // wheel.
        TestHost.Run("key RightArrow", "wait 1.5");
        Assert.Equal(2, pages.CurrentPageIndex);
        TestHost.Run("wheel 1", "wait 1.5");
        Assert.Equal(1, pages.CurrentPageIndex);

        TestHost.Run("click Tips", "key RightArrow", "wait 1.5");
        Assert.Equal(1, pages.CurrentPageIndex);
        TestHost.Run("click Tips", "click Pages", "wheel -1", "wait 1.5");
        Assert.Equal(1, pages.CurrentPageIndex);
        TestHost.Run("click Thumbnails");

        // A 200 px drag to the left leaves the page; a 350 px one turns forward.
        TestHost.Run("touch 900 1000", "touch 700 1000", "lift", "wait 1.5");
        Assert.Equal(1, pages.CurrentPageIndex);
        TestHost.Run("touch 900 1000", "touch 550 1000", "lift", "wait 1.5");
        Assert.Equal(2, pages.CurrentPageIndex);
    }

    [Fact]
    public void TheTopBarFollowsThePage()
    {
        // The title page has no bar; page 1 spreads five items across with a background.
        Open();
        Assert.Null(TestHost.Find("TopMenuBar"));

        TestHost.Run("click ReadByMyself", "wait 1.5");
        var shown = TestHost.Run("show Positioner");
        foreach (var item in new[] { "Previous @(85,", "Next @(426,", "Home @(768,", "Tips @(1110,", "Pages @(1451," })
        {
            Assert.Contains(item, shown);
        }

        Assert.NotNull(TestHost.Find("TopMenuBar/Background"));

        // The last page keeps Previous, moves Home to 1451 and drops Tips and the background.
        TestHost.Run("click Next", "wait 1.5", "click Next", "wait 1.5");
        shown = TestHost.Run("show Positioner");
        Assert.Contains("Previous @(85,", shown);
        Assert.Contains("Home @(1451,", shown);
        Assert.DoesNotContain("Tips", shown);
        Assert.Null(TestHost.Find("TopMenuBar/Background"));

        // Home returns to the title and removes the bar.
        TestHost.Run("click Home", "wait 1.5");
        Assert.Equal(0, PageController.Instance.CurrentPageIndex);
        Assert.Null(TestHost.Find("TopMenuBar"));
    }

    [Fact]
    public void ThePagesButtonShowsTheThumbnailsAndATapTurnsThere()
    {
        // Thumbnails are labelled "nn/03", the border marks page 01, and tapping the second opens
        // page 2 and closes them.
        var pages = Open(1, "ReadByMyself");

        TestHost.Run("click Pages", "wait 0.2");
        var shown = TestHost.Run("show Thumbnails");
        Assert.Contains("label \"02/03\"", shown);
        Assert.Contains("label \"03/03\"", shown);
        Assert.Contains("sprite p3", shown);
        var border = Assert.Single(Host.FindAll("PageView(Clone)/Border"));
        Assert.Equal("01/03", border.transform.parent.GetComponentInChildren<UILabel>().text);

        TestHost.Run("click PageView(Clone)#1", "wait 1.5");
        Assert.Null(TestHost.Find("Thumbnails"));
        Assert.Equal(2, pages.CurrentPageIndex);
    }

    [Fact]
    public void TheNarrationHighlightsThePhraseBeingSpoken()
    {
        // The label starts in one colour tag; at 2.5 s the first phrase is wrapped in a second
        // tag, and at 3.7 s the next.
        Open(0, "ReadToMe");
        Assert.DoesNotContain(TestHost.Logs, l => l.Contains("AudioNarrator has unformatted labels"));
        var label = TestHost.Find<UILabel>("Text");
        Assert.Equal("[000000]Bella the bear woke up early.[-]", label.text);

        TestHost.Run("wait 2.5");
        Assert.Equal("[000000][0088B2]Bella the bear [-]woke up early.[-]", label.text);
        TestHost.Run("wait 1.2");
        Assert.Equal("[000000]Bella the bear [0088B2]woke up early[-].[-]", label.text);
    }

    [Fact]
    public void EachPageFadesItsAmbientInAndFocusMutesIt()
    {
        // Each page fades in its own ambient clip at volume 1; losing focus mutes it and regaining
        // focus restores it within 1.1 s.
        Open();
        TestHost.Run("wait 1");
        var sound = TestHost.Find<AudioSource>("SoundController");
        Assert.Equal("AmbientB0", sound.clip.name);

        TestHost.Run("click ReadByMyself", "wait 0.3");
        Assert.Equal("AmbientB0", sound.clip.name);
        TestHost.Run("wait 2.5");
        Assert.Equal("AmbientB1", sound.clip.name);
        Assert.Equal(1f, sound.volume);

        TestHost.Run("focus off");
        Assert.Equal(0f, sound.volume);
        TestHost.Run("focus on", "wait 1.1");
        Assert.Equal(1f, sound.volume);
    }

    [Fact]
    public void ASourceSetBelowFullVolumeComesBackToItsLevelAfterFocusAndFadesUpToIt()
    {
        TestHost.Load("StorySelect");
        // The object stays inactive until the volume is set, since Unity runs the component's
        // Awake only on activation, and it survives the scene load.
        var go = new GameObject("SoundController");
        go.SetActive(false);
        var sound = go.AddComponent<SoundController>().audio;
        sound.volume = 0.8f;
        go.SetActive(true);
        Object.DontDestroyOnLoad(go);

        TestHost.Run("focus off", "focus on", "wait 1.1");
        Assert.Equal(0.8f, sound.volume);
        TestHost.Run("click Cover0", "wait 3");
        Assert.Equal("AmbientB0", sound.clip.name);
        Assert.Equal(0.8f, sound.volume);
    }

    [Fact]
    public void AButtonWhoseColliderIsOffCentreKeepsItsHeightPageAfterPage()
    {
        Open(0, "ReadByMyself");
        // With the collider's centre moved to -40, Home sits at y 40 after every page turn.
        var home = TestHost.Find<BoxCollider>("Home");
        home.center = new Vector3(0f, -40f, 0f);

        TestHost.Run("click Next", "wait 1.5", "click Next", "wait 1.5", "click Previous", "wait 1.5");
        Assert.Equal(40f, home.transform.localPosition.y);
    }

    [Fact]
    public void TheTitleAnimationPlaysOnceThenShowsItsEndPose()
    {
        TestHost.Load("StorySelect");
        // The intro is partway at 0.5 s; back on the title it is the same object at its end pose.
        TestHost.Run("click Cover0", "wait 0.5");
        var intro = TestHost.Find<Animation>("Intro");
        Assert.True(intro["Intro"].normalizedTime < 0.8f);

        TestHost.Run("click ReadByMyself", "wait 1.5", "click Previous", "wait 0.2");
        Assert.Same(intro, TestHost.Find<Animation>("Intro"));
        Assert.Equal(1f, intro["Intro"].normalizedTime);
    }
}

/// <summary>
/// Checks the quiz page: layout, answer marks, checkmarks and which questions return.
/// </summary>
public class ComprehensionTests
{
    /// <summary>
    /// The quiz is the third page, reached by two right turns.
    /// </summary>
    private static void OpenQuiz(int width = 1536, int height = 2048)
    {
        StoryTests.Open(0, "ReadByMyself", width, height);
        TestHost.Run("key RightArrow", "wait 1.5", "key RightArrow", "wait 1.5");
    }

    /// <summary>
    /// Label texts of all matches, in FindAll's order.
    /// </summary>
    private static string[] Texts(string path)
    {
        return Host.FindAll(path).Select(go => go.GetComponent<UILabel>().text).ToArray();
    }

    [Fact]
    public void TheQuizShowsThreeNumberedQuestionsWithoutEmptyOrRepeatedAnswers()
    {
        OpenQuiz();

        // Three numbered questions, and the first answers listed match the sample quiz.
        Assert.Equal(new[] { "1. Who woke up early?", "2. What did she find?", "3. Where was it?" }, Texts("QuestionView(Clone)/Question"));
        Assert.Equal(new[] { "Bella the bear", "a bird", "a big basket of blue berries" }, Texts("QuestionView(Clone)/Answers/AnswerView(Clone)/Answer").Take(3));
        Assert.Empty(TestHost.Errors);
    }

    [Fact]
    public void OnATallScreenTheQuestionsSpreadOverATallerGrid()
    {
        OpenQuiz();
        // Question heights are read on the default screen, then on 1080 x 2340.
        var wide = Host.FindAll("QuestionView(Clone)").Select(q => q.transform.localPosition.y).ToArray();
        OpenQuiz(1080, 2340);
        var tall = Host.FindAll("QuestionView(Clone)").Select(q => q.transform.localPosition.y).ToArray();

        // The root is 1536 * 2340 / 1080 = 3328 units high: 3328 / 2048 of the grid's height.
        Assert.Equal((wide[0] - wide[2]) * 3328f / 2048f, tall[0] - tall[2], 1);
    }

    [Fact]
    public void ARightAnswerIsCircledAndAWrongOneStruckThrough()
    {
        OpenQuiz();
        var first = TestHost.Find("QuestionView(Clone)#0");
        // The first question's answers use four columns, the second's two.
        Assert.Equal(4, first.GetComponentInChildren<GridPositioner>().ColumnCount);
        Assert.Equal(2, TestHost.Find("QuestionView(Clone)#1").GetComponentInChildren<GridPositioner>().ColumnCount);

        // A right answer plays Solved, paints #00FF00, dims the others to 0.2 and turns their
        // colliders off.
        TestHost.Run("click AnswerView(Clone)#0", "wait 0.5");
        Assert.True(Host.FindAll("AnswerView(Clone)/Solved")[0].GetComponent<AudioSource>().isPlaying);
        Assert.Contains("#00FF00", TestHost.Run("show Paint"));
        var other = TestHost.Run("show AnswerView(Clone)#1");
        Assert.Contains("alpha 0.2", other);
        Assert.Contains("collider off", other);

        // A wrong answer plays Unsolved and paints #0000FF; a click on an answer whose collider is
        // off is refused.
        TestHost.Run("click AnswerView(Clone)#3", "wait 0.5");
        Assert.True(Host.FindAll("AnswerView(Clone)/Unsolved")[3].GetComponent<AudioSource>().isPlaying);
        Assert.Contains("#0000FF", TestHost.Run("show Paint"));
        Assert.Contains("collider off", TestHost.Run("show AnswerView(Clone)#2"));
        Assert.Contains("has its collider off", TestHost.Run("click AnswerView(Clone)#2"));
    }

    [Fact]
    public void AnEmptyOrRepeatedAnswerBeforeTheRightOneLeavesItRight()
    {
        var quiz = Build.New<ComprehensionData>();
        // The empty and the repeated answer are dropped, leaving two, so the right one is at index
        // 1; the resource is cleared in finally.
        Build.Item(quiz, "questions", ("question", "Who woke up early?"), ("answers", new List<string> { "a bird", "", "a bird", "Bella the bear" }), ("correctAnswerIndex", 3));
        EngineHost.RegisterResource("Letters/B/Quiz", quiz);
        try
        {
            OpenQuiz();
            TestHost.Run("click AnswerView(Clone)#1", "wait 0.2");
        }
        finally
        {
            EngineHost.RegisterResource("Letters/B/Quiz", null);
        }

        Assert.Equal(new[] { "a bird", "Bella the bear" }, Texts("AnswerView(Clone)/Answer"));
        Assert.Contains("[Log] Analytics: stage completed", TestHost.Logs);
    }

    [Fact]
    public void EachSolvedQuestionFillsACheckmarkAndAllSolvedCompleteTheStage()
    {
        OpenQuiz();

        // The first solved question fills AnswerState #0; three solved complete the stage.
        TestHost.Run("click AnswerView(Clone)#6", "wait 0.2");
        var checks = Host.FindAll("Result/AnswerState(Clone)/Checkmark");
        Assert.Single(checks);
        Assert.Equal("AnswerState(Clone)", checks[0].transform.parent.name);
        Assert.Same(TestHost.Find("AnswerState(Clone)#0"), checks[0].transform.parent.gameObject);

        TestHost.Run("click AnswerView(Clone)#0", "click AnswerView(Clone)#2", "wait 0.2");
        Assert.Equal(3, Host.FindAll("Result/AnswerState(Clone)/Checkmark").Count);
        Assert.Contains("[Log] Analytics: stage completed", TestHost.Logs);
    }

    [Fact]
    public void ComingBackPicksUnseenQuestionsThenUnsolvedOnes()
    {
        OpenQuiz();
        // After leaving and coming back, none of the right-answered questions return, the
        // checkmarks are cleared and the answers are clickable again.
        TestHost.Run("click AnswerView(Clone)#0", "click AnswerView(Clone)#3", "click AnswerView(Clone)#6", "wait 0.2");

        TestHost.Run("key LeftArrow", "wait 1.5", "key RightArrow", "wait 1.5");

        Assert.Equal(new[] { "1. What did she find?", "2. When did she wake up?", "3. Which letter is this book about?" }, Texts("QuestionView(Clone)/Question"));
        Assert.Empty(Host.FindAll("Result/AnswerState(Clone)/Checkmark"));
        Assert.Contains("collider on", TestHost.Run("show AnswerView(Clone)#0"));
    }
}
