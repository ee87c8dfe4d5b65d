// The host's part: stands in for the editor's saved Story scene and each letter's story page prefabs (objects and the field values that their components read).
using UnityEngine;
using UnityLibrary.Effects;
using Veltevia.Story;
using Veltevia.Story.Comprehension;
using Veltevia.Story.Comprehension.Ui;
using Veltevia.Story.Ui;
using Veltevia.UI;

namespace Scenes
{
    /// <summary>
    /// The story book: the pages (PageController's grid) under the main camera, which carries the
    /// top bar, the thumbnail strip, the tips and the page curl; the Story object with the page,
    /// story and input controllers. Each letter's pages (Resources "Letters/{L}/Story/Pages/Page{i}"):
    /// the title page with its mode buttons, two common pages with a bubble and a narrated text box,
    /// the quiz page (ComprehensionView; the ComprehensionController on the Story object and the
    /// Drawing on the camera paint its marks).
    /// </summary>
    public static class StoryScene
    {
        /// <summary>
        /// Page indices run 0 to 3: 0 is the title page, 1 and 2 are common pages, and 3 is the
        /// quiz. StoryController is given Pages − 1 = 3 as pageCount.
        /// </summary>
        public const int Pages = 4;

        /// <summary>
        /// Thumbnail prefab, set in RegisterResources and handed to PageScrollView in Create.
        /// </summary>
        private static GameObject pageView;

        /// <summary>
        /// Set before the quiz page prefab is requested. That matters because QuizPage's
        /// QuestionView takes it as answerViewPrefab.
        /// </summary>
        private static GameObject answerView;

        public static void RegisterResources()
        {
            // The page sprites are registered under StorySelectScene's atlas path. Create fetches
            // them back from that same path.
            var atlas = Build.Atlas(StorySelectScene.Atlas, ("page", 1536, 2048), ("bubble", 400, 300), ("button", 300, 150), ("thumb", 300, 200));
            var font = Build.Font("Fonts/Billy Bold");
            answerView = Build.Prefab("AnswerView", go =>
            {
                Build.Collider(go, 100, 80);
                Build.Add<QuestionAnswerView>(go, ("label", Build.Label(go.transform, "Answer", font, "", 60, null, 3)),
                    ("animatedElement", go.AddComponent<AnimatedElement>()), ("solvedEffect", Effect(go, "Solved")), ("unsolvedEffect", Effect(go, "Unsolved")));
            });
            // One quiz prefab is built here and registered under every letter's path. All letters
            // share the same "Page3" object.
            var quiz = Build.Prefab("Page" + (Pages - 1), go => QuizPage(go, atlas, font));
            foreach (var l in new[] { "B", "D", "F" })
            {
                // For letter "D" this is "Letters/D/Story/". CommonPage relies on this prefix to
                // find the letter.
                var path = "Letters/" + l + "/Story/";
                EngineHost.RegisterResource(path + "Audio/title", Build.Clip("title" + l, 2f));
                Build.Atlas(path + "Atlases/" + l + "_Story_Thumbnails", ("p1", 300, 200), ("p2", 300, 200), ("p3", 300, 200));
                Build.Prefab("Page0", go => TitlePage(go, atlas, l), path + "Pages/Page0");
                // The shared quiz prefab is registered as this letter's last page, with no new
                // copy.
                EngineHost.RegisterResource(path + "Pages/Page" + (Pages - 1), quiz);
                // Builds pages 1 and 2.
                for (var i = 1; i < Pages - 1; i++)
                {
                    // C# shares one loop variable across all iterations of a for loop. Copying i
                    // into n gives each closure its own page number in case the prefab builder
                    // calls the closure later.
                    var n = i;
                    Build.Prefab("Page" + n, go => CommonPage(go, atlas, font, path, n), path + "Pages/Page" + n);
                }
            }

            // GetChild(0) is the Icon sprite because it is the first child created. The border is
            // 20 units larger than the icon on each axis and sits at depth -1, behind it.
            pageView = Build.Prefab("PageView", go =>
            {
                Build.Sprite(go.transform, "Icon", atlas, "thumb", 300, 200);
                Build.Collider(go, 300, 200);
                Build.Add<PageView>(go, ("label", Build.Label(go.transform, "Label", font, "", 40, new Vector3(0f, -130f, 0f))),
                    ("icon", go.transform.GetChild(0).gameObject), ("border", Build.Sprite(go.transform, "Border", atlas, "thumb", 320, 220, null, -1)));
            });
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            var atlas = Build.Atlas(StorySelectScene.Atlas);
            // The drawing layer, page curl, thumbnails, tips and top bar all hang off this camera.
            var camera = Build.UiCamera(root).gameObject;
            var grid = Build.Add<UIGrid>(Build.Object("Book", root.transform));
            var story = Build.Object("Story");
            // The paint texture is set 1536 wide, the page width used for the cover and picture
            // sprites.
            var paint = Build.Object("Paint", camera.transform).AddComponent<UITexture>();
            paint.width = 1536;
            Build.Add<Drawing>(camera, ("brushMat", new Material(Shader.Find("Brush"))), ("root", root), ("uirenderText", paint));
            Build.Add<ComprehensionController>(story, ("comprehensionDataPath", "Quiz"));

            // The page-turn parts sit at z = -1 under the camera. The curl mesh is scaled 1536
            // wide and the bend 200. Both start inactive.
            var turning = Build.Object("PageTurning", camera.transform, new Vector3(0f, 0f, -1f));
            var curl = Build.Object("Page", turning.transform);
            curl.transform.localScale = new Vector3(1536f, 1f, 1f);
            curl.AddComponent<MeshRenderer>();
            curl.SetActive(false);
            var bend = Build.Object("Bend", turning.transform);
            bend.transform.localScale = new Vector3(200f, 1f, 1f);
            bend.SetActive(false);
            Source(turning, Build.Clip("PageTurn", 0.5f));
            var pageTurning = Build.Add<PageTurning>(turning, ("pageBend", bend.transform), ("page", curl.transform), ("root", root),
                ("pageMaterial", new Material(Shader.Find("PageCurl"))));
            // PageController lays pages out on the Book grid and receives the camera transform and
            // the page-turn component.
            Build.Add<PageController>(story, ("grid", grid), ("cameraTransform", camera.transform), ("pageTurning", pageTurning));

            // The thumbnail strip sits at y = 600 with a 1536×400 collider. Its grid starts at x =
            // -600 with 340-wide cells, so 300-wide thumbnails get a gap.
            var strip = Build.Object("Thumbnails", camera.transform, new Vector3(0f, 600f, 0f));
            Build.Collider(strip, 1536f, 400f);
            var thumbs = Build.Object("Grid", strip.transform, new Vector3(-600f, 0f, 0f));
            var scroll = Build.Add<PageScrollView>(strip, ("pageViewPrefab", pageView), ("grid", Build.Add<UIGrid>(thumbs, ("cellWidth", 340f))),
                ("scrollView", Build.Add<UIScrollView>(strip)), ("centerOnChild", Build.Add<UICenterOnChild>(thumbs)));

            // The tips page is a 1200×1600 sprite at depth 40. A tap calls TipsPage.Hide. It
            // starts inactive, and the Tips button's ActivateCommand on the same object shows it.
            var tips = Build.Sprite(camera.transform, "Tips", atlas, "page", 1200, 1600, null, 40);
            Build.Collider(tips.gameObject, 1200, 1600);
            var tipsPage = Build.Add<TipsPage>(tips.gameObject);
            Build.Add<UIButton>(tips.gameObject).onClick.Add(new EventDelegate(tipsPage, "Hide"));
            tips.gameObject.SetActive(false);

            var input = Build.Add<StoryInputController>(Build.Object("Input", story.transform));
            // Gives the Story object an AudioSource with no clip and playOnAwake off.
            Source(story, null);
            Build.Add<StoryController>(story, ("storyInputController", input), ("pageScrollView", scroll), ("tipsPage", tipsPage), ("pageCount", Pages - 1));

            var hud = Build.Object("Hud", camera.transform);
            // The DelegateCommands send GotoPrevPage, GotoNextPage, GotoHomePage and ShowPages to
            // the Story object. The returned items keep this order, indices 0 to 4, which the
            // controller below relies on.
            var items = StorySelectScene.TopBar(hud.transform, atlas, out var bar,
                ("Previous", StorySelectScene.Command(story, "GotoPrevPage")), ("Next", StorySelectScene.Command(story, "GotoNextPage")),
                ("Home", StorySelectScene.Command(story, "GotoHomePage")), ("Tips", Build.Add<ActivateCommand>(tips.gameObject)),
                ("Pages", StorySelectScene.Command(story, "ShowPages")));
            // At depth 25 the bar background draws beneath the buttons at depth 30.
            var background = Build.Sprite(bar.transform, "Background", atlas, "button", 1536, 180, null, 25).gameObject;
            Build.Add<StoryTopMenuBarController>(hud, ("topMenuBar", bar), ("prevPageItem", items[0]), ("nextPageItem", items[1]),
                ("homeItem", items[2]), ("tipsItem", items[3]), ("pagesItem", items[4]), ("background", background));
        }

        private static AudioSource Source(GameObject go, AudioClip clip)
        {
            // playOnAwake is off, so the source stays silent until played.
            return Build.Add<AudioSource>(go, ("clip", clip), ("playOnAwake", false));
        }

        private static Effect Effect(GameObject parent, string name)
        {
            // Each effect is a child object named after its clip, holding its own source and an
            // Effect component.
            var go = Build.Object(name, parent.transform);
            Source(go, Build.Clip(name, 1f));
            return Build.Add<Effect>(go);
        }

        private static GameObject Button(Transform parent, string name, UIAtlas atlas, Vector3 position)
        {
            // Mode and back buttons are all 300×150 at depth 5, and the collider matches the
            // sprite.
            var button = Build.Sprite(parent, name, atlas, "button", 300, 150, position, 5).gameObject;
            Build.Collider(button, 300, 150);
            return button;
        }

        private static void TitlePage(GameObject go, UIAtlas atlas, string letter)
        {
            Build.Sprite(go.transform, "Cover", atlas, "page", 1536, 2048);
            // The one-second Intro clip uses ClampForever, so it holds its last frame after
            // playing. AnimationPlayOnce receives it as its only entry.
            var intro = Build.Add<Animation>(Build.Object("Intro", go.transform), ("clip", new AnimationClip { name = "Intro", length = 1f, wrapMode = WrapMode.ClampForever }));
            Build.Add<AnimationPlayOnce>(go, ("animations", new[] { intro }));
            Build.Add<TitlePage>(go, ("ambientSound", Build.Clip("Ambient" + letter + "0", 3f)),
                ("readByMyselfButton", Build.Add<EventButton>(Button(go.transform, "ReadByMyself", atlas, new Vector3(-400f, -700f, 0f)))),
                ("readToMeButton", Build.Add<EventButton>(Button(go.transform, "ReadToMe", atlas, new Vector3(0f, -700f, 0f)))),
                ("autoPlayButton", Build.Add<EventButton>(Button(go.transform, "AutoPlay", atlas, new Vector3(400f, -700f, 0f)))));
            // The Back button loads StorySelect through LoadSceneOnClick.
            Build.Add<LoadSceneOnClick>(Button(go.transform, "Back", atlas, new Vector3(-600f, 900f, 0f)), ("sceneName", "StorySelect"));
        }

        private static void CommonPage(GameObject go, UIAtlas atlas, UIFont font, string path, int n)
        {
            Build.Sprite(go.transform, "Picture", atlas, "page", 1536, 2048);
            // "Letters/" is eight characters long, so path[8] is the letter. For
            // "Letters/D/Story/" and n = 1 the clip is "AmbientD1", matching the title page's
            // "AmbientD0". This works only for one-character letters.
            Build.Add<CommonPage>(go, ("ambientSound", Build.Clip("Ambient" + path[8] + n, 3f)), ("delay", 0.5f));

            var bubble = Build.Sprite(go.transform, "Bubble", atlas, "bubble", 400, 300, new Vector3(300f, 500f, 0f), 5).gameObject;
            Build.Collider(bubble, 400, 300);
            // The tween grows the bubble from zero to full scale in 0.3 s. It is disabled so it
            // does not run on its own when the page appears.
            var tween = Build.Add<TweenScale>(bubble, ("from", Vector3.zero), ("to", Vector3.one), ("duration", 0.3f));
            tween.enabled = false;
            Source(bubble, Build.Clip("Bubble" + n, 1f));
            var media = Build.Add<Bubble>(bubble, ("tween", tween));
            Build.Add<UIButton>(bubble).onClick.Add(new EventDelegate(media, "PlayMedia"));

            var label = Build.Label(go.transform, "Text", font, "", 60, new Vector3(0f, -700f, 0f), 6);
            // With ResizeHeight, the label keeps its 1400 width and grows its height to fit the
            // narration text.
            label.overflowMethod = UILabel.Overflow.ResizeHeight;
            label.width = 1400;
            label.color = Color.black;
            Build.Collider(label.gameObject, 1400, 300);
            Source(label.gameObject, Build.Clip("Narration" + n, 3f));
            var text = Build.Add<TextBox>(label.gameObject);
            // The narration labels are loaded from the letter's "Narration/Page{n}" text asset.
            // Resources.Load returns null if that asset is absent.
            Build.Add<AudioNarrator>(label.gameObject, ("label", label), ("labelsFile", Resources.Load<TextAsset>(path + "Narration/Page" + n)));
            Build.Add<UIButton>(label.gameObject).onClick.Add(new EventDelegate(text, "PlayMedia"));
            // After a 0.5 s delay, autoplay uses this order: bubble first, then the text box.
            Build.Add<MediaManager>(go, ("autoplayDelay", 0.5f), ("autoplayMediaList", new Media[] { media, text }));
        }

        private static void QuizPage(GameObject go, UIAtlas atlas, UIFont font)
        {
            var question = Build.Prefab("QuestionView", q =>
            {
                // Each question's answers sit in a 1200×120 grid of four columns, below the
                // question label.
                var answers = Build.Add<GridPositioner>(Build.Object("Answers", q.transform, new Vector3(0f, -80f, 0f)), ("size", new Vector2(1200f, 120f)), ("columnCount", 4));
                Build.Add<QuestionView>(q, ("textLabel", Build.Label(q.transform, "Question", font, "", 60, new Vector3(0f, 80f, 0f), 2)),
                    ("gridPositioner", answers), ("answerViewPrefab", answerView), ("background", Build.Sprite(q.transform, "Background", atlas, "bubble", 1400, 400)),
                    ("crossColors", new[] { Color.red, Color.blue, Prefabs.Rgb(0xFF8800) }));
            });
            var state = Build.Prefab("AnswerState", a =>
            {
                Build.Sprite(a.transform, "Box", atlas, "button", 120, 120);
                Build.Add<AnswerStateView>(a, ("checkmark", Build.Sprite(a.transform, "Checkmark", atlas, "thumb", 100, 100, null, 1).gameObject));
            });

            var view = Build.Object("Quiz", go.transform);
            var result = Build.Object("Result", view.transform);
            // The result grid uses columnCount 0. The question grid uses one column of 1400×1800,
            // so questions stack vertically.
            Build.Add<ComprehensionResultView>(result, ("answerStateViewPrefab", state), ("gridPositioner", Build.Add<GridPositioner>(result, ("size", new Vector2(600f, 150f)), ("columnCount", 0))));
            Build.Add<ComprehensionView>(view, ("questionViewPrefab", question), ("comprehensionResultView", result),
                ("gridPositioner", Build.Add<GridPositioner>(view, ("size", new Vector2(1400f, 1800f)), ("columnCount", 1))));
            view.AddComponent<GridPositionerAspectAdjuster>();
            // ComprehensionPage is pointed at the Quiz child, where ComprehensionView lives.
            Build.Add<ComprehensionPage>(go, ("comprehensionView", view));
        }
    }
}
