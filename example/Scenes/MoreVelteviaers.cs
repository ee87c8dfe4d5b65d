// The host's part: stands in for the editor's saved MoreVelteviaers scene (objects and the field values that their components read).
using System.Linq;
using UnityEngine;
using Veltevia.UI;

namespace Scenes
{
    /// <summary>
    /// More Velteviaers: LettersView with its store addresses, one LetterData a letter (texts, icon,
    /// clip, collider), the coloured rectangles, labels and title parent, the TitleUp prefabs, the
    /// top bar with home and back, a download button and the parental gate.
    /// </summary>
    public static class MoreVelteviaersScene
    {
        /// <summary>
        /// Resource path of this scene's atlas. RegisterResources registers the sprite list under
        /// it, and Create and TopBar fetch it again by the same path. Every sprite name used below
        /// must therefore be one of those listed in RegisterResources.
        /// </summary>
        public const string Atlas = "Textures/Atlases/MoreVelteviaers";

        /// <summary>
        /// Each entry is a letter and its download URL. The array index also places the letter
        /// buttons in Create. Entry "F" carries an empty URL.
        /// </summary>
        private static readonly (string letter, string url)[] Letters = { ("B", "file:///store/letter-b"), ("D", "file:///store/letter-d"), ("F", "") };

        public static void RegisterResources()
        {
            // "home" and "back" must match the lowercased button names that TopBar looks up.
            // "iconB", "iconD" and "iconF" match the "icon" + letter value given as each
            // LetterData's letterIconTemplate.
            Build.Atlas(Atlas, ("rect", 1536, 600), ("iconB", 300, 300), ("iconD", 320, 300), ("iconF", 280, 300), ("download", 500, 200), ("home", 200, 200), ("back", 200, 200));
            // Only the letter is used here. The URL is discarded.
            foreach (var (letter, _) in Letters)
            {
                // Builds one title prefab per letter under "MoreVelteviaers/Prefabs/TitleUp" +
                // letter. For "D" that is TitleUpD, with a size-120 label reading "Velteviaers D".
                Build.Prefab("TitleUp" + letter, go => Build.Label(go.transform, "Title", Build.Font("Fonts/Billy Bold"), "Velteviaers " + letter, 120), "MoreVelteviaers/Prefabs/TitleUp" + letter);
            }
        }

        public static void Create()
        {
            var root = Build.UiRoot().transform;
            var atlas = Build.Atlas(Atlas);
            var font = Build.Font("Fonts/Billy Bold");
            var view = Build.Object("LettersView", root);
            // Select is lazy. ToList runs it once here, so each button and LetterData is created
            // exactly once. Without it, every enumeration of the list would build a new set.
            var letters = Letters.Select((l, i) =>
            {
                // The x position comes from the index: i = 0, 1, 2 gives x = -400, 0, 400, all at
                // y = -500 and depth 5.
                var button = Build.Label(view.transform, "Letter" + l.letter, font, l.letter, 200, new Vector3(i * 400f - 400f, -500f, 0f), 5).gameObject;
                // Without this 300×300 collider, taps on the letter label would not register.
                Build.Collider(button, 300, 300);
                // The template fields hold "{0}" patterns. Each sits next to the plain field of
                // the same stem: letterDescriptionBottom holds the letter and velteviaStories
                // holds 3.
                return Build.Add<LetterData>(button, ("letterName", l.letter), ("downloadUrl", l.url), ("letterDescriptionUp", "Stories about " + l.letter),
                    ("letterDescriptionBottomTemplate", "Learn the letter {0}"), ("letterDescriptionBottom", l.letter), ("velteviaStoriesTemplate", "{0} stories"),
                    ("velteviaStories", 3), ("letterIconTemplate", "icon" + l.letter), ("audioClip", Build.Clip("Letter" + l.letter, 1f)));
            }).ToList();
            // The description and story labels are created with empty text. The icon starts on
            // "iconB", the first letter's sprite. The TitleUp parent sits at y = 800, above the
            // two coloured rectangles at y = 600 and y = -300.
            var lettersView = Build.Add<LettersView>(view, ("defUniversalUrl", MainMenuScene.StoreUrl), ("letterDataList", letters),
                ("coloredRectUp", Build.Sprite(view.transform, "RectUp", atlas, "rect", 1536, 600, new Vector3(0f, 600f, 0f))),
                ("coloredRectBottom", Build.Sprite(view.transform, "RectBottom", atlas, "rect", 1536, 600, new Vector3(0f, -300f, 0f))),
                ("letterIcon", Build.Sprite(view.transform, "Icon", atlas, "iconB", 300, 300, new Vector3(0f, 300f, 0f), 2)),
                ("letterDescriptionUp", Build.Label(view.transform, "DescriptionUp", font, "", 60, new Vector3(0f, 100f, 0f), 2)),
                ("letterDescriptionBottom", Build.Label(view.transform, "DescriptionBottom", font, "", 60, new Vector3(0f, -100f, 0f), 2)),
                ("velteviaStories", Build.Label(view.transform, "Stories", font, "", 60, new Vector3(0f, -200f, 0f), 2)),
                ("TitleUpParent", Build.Object("TitleUpParent", view, new Vector3(0f, 800f, 0f)).transform));
            var download = Build.Sprite(view.transform, "Download", atlas, "download", 500, 200, new Vector3(0f, -800f, 0f), 3).gameObject;
            Build.Collider(download, 500, 200);
            // EventDelegate finds DownloadSelectedLetter by name on lettersView. Renaming that
            // method breaks the tap only at run time, not at compile time.
            Build.Add<UIButton>(download).onClick.Add(new EventDelegate(lettersView, "DownloadSelectedLetter"));

            // Home and Back each get their own Command object, and both load MainMenu.
            var (bar, items) = TopBar(root, ("Home", Command(root, "MainMenu")), ("Back", Command(root, "MainMenu")));
            // items[0] and items[1] follow the order of the tuples passed to TopBar. Reordering
            // those tuples swaps the two items.
            Build.Add<MoreVelteviaersTopMenuBarController>(bar.gameObject, ("topMenuBar", bar), ("homeItem", items[0]), ("backItem", items[1]));
            MainMenuScene.Gate(root);
        }

        /// <summary>
        /// A DelegateCommand that calls OnClick of a LoadSceneOnClick for that scene.
        /// </summary>
        public static Command Command(Transform parent, string scene)
        {
            // The object is named "Load" + scene. Two calls for the same scene create two separate
            // objects with the same name.
            var go = Build.Object("Load" + scene, parent);
            Build.Add<LoadSceneOnClick>(go, ("sceneName", scene));
            // The DelegateCommand targets its own game object and calls "OnClick". That reaches
            // the LoadSceneOnClick added just above, which loads the scene given in sceneName.
            return Build.Add<DelegateCommand>(go, ("target", go), ("methodName", "OnClick"));
        }

        /// <summary>
        /// A top menu bar (its positioner holding the buttons) and a MenuItem for each button and command.
        /// </summary>
        public static (TopMenuBar, MenuItem[]) TopBar(Transform parent, params (string name, Command command)[] buttons)
        {
            var go = Build.Object("TopMenuBar", parent, new Vector3(0f, 900f, 0f));
            // The buttons are children of the positioner on a 1536×200 panel, so TopMenuBar can
            // lay them out.
            var positioner = Build.Add<PanelPositioner>(Build.Object("Buttons", go), ("size", new Vector2(1536f, 200f)));
            var items = buttons.Select(b =>
            {
                // The sprite name is the lowercased button name: "Home" becomes "home". It has no
                // position of its own (null) and is drawn at depth 30.
                var sprite = Build.Sprite(positioner.transform, b.name, Build.Atlas(Atlas), b.name.ToLowerInvariant(), 200, 200, null, 30);
                Build.Collider(sprite.gameObject, 200, 200);
                // MenuItem is created with Build.New rather than attached to the object. The
                // EventButton on the sprite is its only component.
                return Build.New<MenuItem>(("button", sprite.gameObject.AddComponent<EventButton>()), ("command", b.command));
            }).ToArray();
            // The returned array keeps the order of buttons. Callers index into it by that order.
            return (Build.Add<TopMenuBar>(go, ("positioner", positioner)), items);
        }
    }
}
