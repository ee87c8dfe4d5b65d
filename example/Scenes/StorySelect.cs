// The host's part: stands in for the editor's saved StorySelect scene (objects and the field values that their components read).
using System.Collections.Generic;
using UnityEngine;
using Veltevia.Story;
using Veltevia.UI;

namespace Scenes
{
    /// <summary>
    /// The story choice: a cover a letter (StoryLetterData: colours, picture, title sprite) that
    /// loads Story on a tap, and the top bar whose home item loads MainMenu.
    /// </summary>
    public static class StorySelectScene
    {
        public const string Atlas = "Textures/Atlases/Story";

        private static AudioClip click;

        public static void RegisterResources()
        {
            // Title sprites of other shapes than their box, so that fitting shows.
            Build.Atlas(Atlas, ("cover", 560, 560), ("buttonhome", 150, 150), ("titulb 1", 800, 200), ("tituld 1", 300, 300), ("titulf 1", 400, 100));
            foreach (var letter in "BDF")
            {
                EngineHost.RegisterResource("Letters/" + letter + "/Attributes/Image", new Texture2D(360, 300) { name = "Image" + letter });
            }

            click = Build.Clip("ButtonClick", 0.5f);
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            var atlas = Build.Atlas(Atlas);
            for (var i = 0; i < 3; i++)
            {
                var border = Build.Sprite(root.transform, "Cover" + i, atlas, "cover", 560, 560, new Vector3(0f, 500f - 620f * i, 0f));
                var rect = Build.Sprite(border.transform, "Rect", atlas, "cover", 520, 520, null, 1);
                var animal = Build.Object("Animal", border.transform, new Vector3(0f, 60f, 0f)).AddComponent<UI2DSprite>();
                animal.depth = 2;
                var title = Build.Sprite(border.transform, "Title", atlas, null, 500, 150, new Vector3(0f, -180f, 0f), 3);
                Build.Collider(border.gameObject, 560, 560);
                var data = Build.Add<StoryLetterData>(border.gameObject, ("letterAnimal", animal), ("letterText", title),
                    ("coloredRect", rect), ("coloredBorder", border), ("audioClip", click), ("letter", i));
                Build.Add<UIButton>(border.gameObject).onClick.Add(new EventDelegate(data, "LoadStory"));
            }

            var home = Build.Object("HomeCommand", root.transform);
            Build.Add<LoadSceneOnClick>(home, ("sceneName", "MainMenu"), ("audioClip", click));
            var items = TopBar(root.transform, atlas, out var bar, ("Home", Command(home, "OnClick")));
            Build.Add<StorySelectTopMenuBarController>(bar.gameObject, ("topMenuBar", bar), ("homeItem", items[0]));
        }

        /// <summary>
        /// A DelegateCommand that sends that message to target.
        /// </summary>
        public static Command Command(GameObject target, string method)
        {
            return Build.Add<DelegateCommand>(Build.Object(method + "Command", target.transform), ("target", target), ("methodName", method));
        }

        /// <summary>
        /// The top bar: a TopMenuBar whose PanelPositioner lays out one button (EventButton) an item.
        /// </summary>
        public static List<MenuItem> TopBar(Transform parent, UIAtlas atlas, out TopMenuBar bar, params (string name, Command command)[] items)
        {
            var go = Build.Object("TopMenuBar", parent, new Vector3(0f, 930f, 0f));
            var positioner = Build.Add<PanelPositioner>(Build.Object("Positioner", go.transform), ("size", new Vector2(1536f, 150f)));
            bar = Build.Add<TopMenuBar>(go, ("positioner", positioner));
            var list = new List<MenuItem>();
            foreach (var (name, command) in items)
            {
                var button = Build.Sprite(positioner.transform, name, atlas, "buttonhome", 150, 150, null, 30);
                Build.Collider(button.gameObject, 150, 150);
                list.Add(Build.New<MenuItem>(("button", Build.Add<EventButton>(button.gameObject)), ("command", command)));
            }

            return list;
        }
    }
}
