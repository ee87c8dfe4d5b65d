// The host's part: stands in for the editor's saved Story scene and each letter's story page prefabs (objects and the field values that their components read).
using UnityEngine;
using UnityLibrary.Effects;
using Veltevia.Story;
using Veltevia.Story.Ui;
using Veltevia.UI;

namespace Scenes
{
    /// <summary>
    /// The story book: the pages (PageController's grid) under the main camera, which carries the
    /// top bar, the thumbnail strip, the tips and the page curl; the Story object with the page,
    /// story and input controllers. Each letter's pages (Resources "Letters/{L}/Story/Pages/Page{i}"):
    /// the title page with its mode buttons, two common pages with a bubble and a narrated text box.
    /// </summary>
    public static class StoryScene
    {
        public const int Pages = 3;

        private static GameObject pageView;

        public static void RegisterResources()
        {
            var atlas = Build.Atlas(StorySelectScene.Atlas, ("page", 1536, 2048), ("bubble", 400, 300), ("button", 300, 150), ("thumb", 300, 200));
            var font = Build.Font("Fonts/Billy Bold");
            foreach (var l in new[] { "B", "D", "F" })
            {
                var path = "Letters/" + l + "/Story/";
                EngineHost.RegisterResource(path + "Audio/title", Build.Clip("title" + l, 2f));
                Build.Atlas(path + "Atlases/" + l + "_Story_Thumbnails", ("p1", 300, 200), ("p2", 300, 200));
                Build.Prefab("Page0", go => TitlePage(go, atlas, l), path + "Pages/Page0");
                for (var i = 1; i < Pages; i++)
                {
                    var n = i;
                    Build.Prefab("Page" + n, go => CommonPage(go, atlas, font, path, n), path + "Pages/Page" + n);
                }
            }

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
            var camera = Build.UiCamera(root).gameObject;
            var grid = Build.Add<UIGrid>(Build.Object("Book", root.transform));
            var story = Build.Object("Story");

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
            Build.Add<PageController>(story, ("grid", grid), ("cameraTransform", camera.transform), ("pageTurning", pageTurning));

            var strip = Build.Object("Thumbnails", camera.transform, new Vector3(0f, 600f, 0f));
            Build.Collider(strip, 1536f, 400f);
            var thumbs = Build.Object("Grid", strip.transform, new Vector3(-600f, 0f, 0f));
            var scroll = Build.Add<PageScrollView>(strip, ("pageViewPrefab", pageView), ("grid", Build.Add<UIGrid>(thumbs, ("cellWidth", 340f))),
                ("scrollView", Build.Add<UIScrollView>(strip)), ("centerOnChild", Build.Add<UICenterOnChild>(thumbs)));

            var tips = Build.Sprite(camera.transform, "Tips", atlas, "page", 1200, 1600, null, 40);
            Build.Collider(tips.gameObject, 1200, 1600);
            var tipsPage = Build.Add<TipsPage>(tips.gameObject);
            Build.Add<UIButton>(tips.gameObject).onClick.Add(new EventDelegate(tipsPage, "Hide"));
            tips.gameObject.SetActive(false);

            var input = Build.Add<StoryInputController>(Build.Object("Input", story.transform));
            Source(story, null);
            Build.Add<StoryController>(story, ("storyInputController", input), ("pageScrollView", scroll), ("tipsPage", tipsPage), ("pageCount", Pages - 1));

            var hud = Build.Object("Hud", camera.transform);
            var items = StorySelectScene.TopBar(hud.transform, atlas, out var bar,
                ("Previous", StorySelectScene.Command(story, "GotoPrevPage")), ("Next", StorySelectScene.Command(story, "GotoNextPage")),
                ("Home", StorySelectScene.Command(story, "GotoHomePage")), ("Tips", Build.Add<ActivateCommand>(tips.gameObject)),
                ("Pages", StorySelectScene.Command(story, "ShowPages")));
            var background = Build.Sprite(bar.transform, "Background", atlas, "button", 1536, 180, null, 25).gameObject;
            Build.Add<StoryTopMenuBarController>(hud, ("topMenuBar", bar), ("prevPageItem", items[0]), ("nextPageItem", items[1]),
                ("homeItem", items[2]), ("tipsItem", items[3]), ("pagesItem", items[4]), ("background", background));
        }

        private static AudioSource Source(GameObject go, AudioClip clip)
        {
            return Build.Add<AudioSource>(go, ("clip", clip), ("playOnAwake", false));
        }

        private static GameObject Button(Transform parent, string name, UIAtlas atlas, Vector3 position)
        {
            var button = Build.Sprite(parent, name, atlas, "button", 300, 150, position, 5).gameObject;
            Build.Collider(button, 300, 150);
            return button;
        }

        private static void TitlePage(GameObject go, UIAtlas atlas, string letter)
        {
            Build.Sprite(go.transform, "Cover", atlas, "page", 1536, 2048);
            var intro = Build.Add<Animation>(Build.Object("Intro", go.transform), ("clip", new AnimationClip { name = "Intro", length = 1f, wrapMode = WrapMode.ClampForever }));
            Build.Add<AnimationPlayOnce>(go, ("animations", new[] { intro }));
            Build.Add<TitlePage>(go, ("ambientSound", Build.Clip("Ambient" + letter + "0", 3f)),
                ("readByMyselfButton", Build.Add<EventButton>(Button(go.transform, "ReadByMyself", atlas, new Vector3(-400f, -700f, 0f)))),
                ("readToMeButton", Build.Add<EventButton>(Button(go.transform, "ReadToMe", atlas, new Vector3(0f, -700f, 0f)))),
                ("autoPlayButton", Build.Add<EventButton>(Button(go.transform, "AutoPlay", atlas, new Vector3(400f, -700f, 0f)))));
            Build.Add<LoadSceneOnClick>(Button(go.transform, "Back", atlas, new Vector3(-600f, 900f, 0f)), ("sceneName", "StorySelect"));
        }

        private static void CommonPage(GameObject go, UIAtlas atlas, UIFont font, string path, int n)
        {
            Build.Sprite(go.transform, "Picture", atlas, "page", 1536, 2048);
            Build.Add<CommonPage>(go, ("ambientSound", Build.Clip("Ambient" + path[8] + n, 3f)), ("delay", 0.5f));

            var bubble = Build.Sprite(go.transform, "Bubble", atlas, "bubble", 400, 300, new Vector3(300f, 500f, 0f), 5).gameObject;
            Build.Collider(bubble, 400, 300);
            var tween = Build.Add<TweenScale>(bubble, ("from", Vector3.zero), ("to", Vector3.one), ("duration", 0.3f));
            tween.enabled = false;
            Source(bubble, Build.Clip("Bubble" + n, 1f));
            var media = Build.Add<Bubble>(bubble, ("tween", tween));
            Build.Add<UIButton>(bubble).onClick.Add(new EventDelegate(media, "PlayMedia"));

            var label = Build.Label(go.transform, "Text", font, "", 60, new Vector3(0f, -700f, 0f), 6);
            label.overflowMethod = UILabel.Overflow.ResizeHeight;
            label.width = 1400;
            label.color = Color.black;
            Build.Collider(label.gameObject, 1400, 300);
            Source(label.gameObject, Build.Clip("Narration" + n, 3f));
            var text = Build.Add<TextBox>(label.gameObject);
            Build.Add<AudioNarrator>(label.gameObject, ("label", label), ("labelsFile", Resources.Load<TextAsset>(path + "Narration/Page" + n)));
            Build.Add<UIButton>(label.gameObject).onClick.Add(new EventDelegate(text, "PlayMedia"));
            Build.Add<MediaManager>(go, ("autoplayDelay", 0.5f), ("autoplayMediaList", new Media[] { media, text }));
        }
    }
}
