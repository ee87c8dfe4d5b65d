// The host's part: stands in for the editor's saved MainMenu scene (objects and the field values that their components read).
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The main menu: the UI root (with AspectController) and its camera, the bottom hills with
    /// their About and More buttons, and the Stories and Activities buttons.
    /// </summary>
    public static class MainMenuScene
    {
        public const string Atlas = "Textures/Atlases/MainMenu";

        private static AudioClip click;

        public static void RegisterResources()
        {
            Build.Atlas(Atlas, ("buttonstories", 900, 380), ("buttonactivities", 900, 380));
            click = Build.Clip("ButtonClick", 0.5f);
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            var atlas = Build.Atlas(Atlas);
            var font = Build.Font("Fonts/Billy Bold");

            var hills = Build.Object("BottomHills", root.transform);
            Build.Add<BottomHills>(hills, ("showAboutAndModeButtons", true), ("depth", 10), ("audioClip", click));

            Button(root.transform, "Stories", atlas, "buttonstories", font, "Stories", new Vector3(0f, 250f, 0f), "StorySelect");
            Button(root.transform, "Activities", atlas, "buttonactivities", font, "Activities", new Vector3(0f, -250f, 0f), "ActivitiesSelectMenu");
        }

        private static void Button(Transform parent, string name, UIAtlas atlas, string spriteName, UIFont font, string text, Vector3 position, string scene)
        {
            var sprite = Build.Sprite(parent, name, atlas, spriteName, 900, 380, position, 20);
            Build.Label(sprite.transform, "Label", font, text, 90, null, 21);
            Build.Collider(sprite.gameObject, 900, 380);
            Build.Add<LoadSceneOnClick>(sprite.gameObject, ("sceneName", scene), ("audioClip", click));
        }
    }
}
