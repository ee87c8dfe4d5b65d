// The host's part: stands in for the editor's saved Drawing scene (objects and the field values that their components read).
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Free drawing: the main camera's Drawing shows its canvas in a UITexture, DrawingController
    /// paints on it from touches; colour, brush and eraser buttons call the controller; the
    /// activities' top bar shows home, new (the controller's ClearDrawing) and back.
    /// </summary>
    public static class DrawingScene
    {
        public const string Atlas = "Textures/Atlases/Drawing";

        private static readonly (string name, int rgb)[] Colours = { ("Red", 0xE53935), ("Green", 0x43A047), ("Blue", 0x1E88E5), ("Yellow", 0xFDD835) };

        public static void RegisterResources()
        {
            ActivityFrame.RegisterResources();
            Build.Atlas(Atlas, ("colour", 140, 140), ("brush", 160, 160), ("eraser", 160, 160));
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

            ActivityFrame.MenuBar(root.transform, true, ActivityFrame.Call(controller.gameObject, "ClearDrawing"));
        }

        private static UISprite Button(Transform parent, UIAtlas atlas, string name, string sprite, Vector3 position, MonoBehaviour target, string method)
        {
            var widget = Build.Sprite(parent, name, atlas, sprite, 140, 140, position, 5);
            Build.Collider(widget.gameObject, 140, 140);
            widget.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
            return widget;
        }
    }
}
