// The host's part: stands in for the editor's saved Drawing scene (objects and the field values that their components read).
using UnityEngine;
using Veltevia.UI;

namespace Scenes
{
    /// <summary>
    /// Free drawing: the main camera's Drawing shows its canvas in a UITexture, DrawingController
    /// paints on it from touches; colour, brush and eraser buttons call the controller; the top
    /// bar has home, save (no command), new and back items laid out by a PanelPositioner.
    /// </summary>
    public static class DrawingScene
    {
        public const string Atlas = "Textures/Atlases/Drawing";

        private static readonly (string name, int rgb)[] Colours = { ("Red", 0xE53935), ("Green", 0x43A047), ("Blue", 0x1E88E5), ("Yellow", 0xFDD835) };

        public static void RegisterResources()
        {
            Build.Atlas(Atlas, ("colour", 140, 140), ("brush", 160, 160), ("eraser", 160, 160), ("home", 160, 160), ("save", 160, 160), ("new", 160, 160), ("back", 160, 160));
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            var atlas = Build.Atlas(Atlas);
            var drawing = Build.Canvas(root);
            var controller = Build.Add<DrawingController>(Build.Object("DrawingController", root.transform),
                ("brushColor", Color.black), ("brushTexture", new Texture2D(32, 32)), ("brushSize", 40), ("maxIndent", 50), ("drawing", drawing));

            for (var i = 0; i < Colours.Length; i++)
            {
                var sprite = Button(root.transform, atlas, Colours[i].name, "colour", new Vector3(-600f + 170f * i, -900f, 0f), controller, "ChangeColor");
                sprite.color = Prefabs.Rgb(Colours[i].rgb);
                sprite.GetComponent<UIButton>().onClick[0].parameters = new[] { new EventDelegate.Parameter(sprite, "color") };
            }

            Button(root.transform, atlas, "Brush", "brush", new Vector3(300f, -900f, 0f), controller, "SetBrush");
            var eraser = Button(root.transform, atlas, "Eraser", "eraser", new Vector3(500f, -900f, 0f), controller, "ChangeColor");
            eraser.GetComponent<UIButton>().onClick[0].parameters = new[] { new EventDelegate.Parameter(eraser, "color") };
            eraser.GetComponent<UIButton>().onClick.Add(new EventDelegate(controller, "SetEraser"));

            var bar = Build.Object("TopBar", root.transform, new Vector3(0f, 920f, 0f));
            bar.SetActive(false);
            var items = Build.Object("Items", bar);
            Build.Add<PanelPositioner>(items, ("size", new Vector2(1536f, 200f)), ("padding", 40));
            Build.Add<TopMenuBar>(bar, ("positioner", items.GetComponent<PanelPositioner>()));
            Build.Add<DrawingTopMenuBarController>(bar,
                ("topMenuBar", bar.GetComponent<TopMenuBar>()),
                ("homeItem", Item(items, atlas, "home", Command("MainMenu", null, null))),
                ("saveItem", Item(items, atlas, "save", null)),
                ("newItem", Item(items, atlas, "new", Command(null, controller.gameObject, "ClearDrawing"))),
                ("backItem", Item(items, atlas, "back", Command("ActivitiesSelectMenu", null, null))));
            bar.SetActive(true);
        }

        private static UISprite Button(Transform parent, UIAtlas atlas, string name, string sprite, Vector3 position, MonoBehaviour target, string method)
        {
            var widget = Build.Sprite(parent, name, atlas, sprite, 140, 140, position, 5);
            Build.Collider(widget.gameObject, 140, 140);
            widget.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
            return widget;
        }

        private static MenuItem Item(GameObject items, UIAtlas atlas, string name, Command command)
        {
            var sprite = Build.Sprite(items.transform, name, atlas, name, 160, 160, null, 6);
            Build.Collider(sprite.gameObject, 160, 160);
            return Build.New<MenuItem>(("button", sprite.gameObject.AddComponent<EventButton>()), ("command", command));
        }

        /// <summary>
        /// A DelegateCommand that loads that scene through LoadSceneOnClick, or sends method to target.
        /// </summary>
        private static Command Command(string scene, GameObject target, string method)
        {
            var go = target == null ? Build.Object(scene + "Command") : Build.Object("NewCommand");
            if (scene != null)
            {
                Build.Add<LoadSceneOnClick>(go, ("sceneName", scene));
                target = go;
                method = "OnClick";
            }

            return Build.Add<DelegateCommand>(go, ("target", target), ("methodName", method));
        }
    }
}
