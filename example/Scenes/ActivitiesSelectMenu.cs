// The host's part: stands in for the editor's saved ActivitiesSelectMenu scene.
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The activities menu: ActivitiesSelectMenu (the fill behind the camera view), the top bar with
    /// ActivitiesTopMenuBarController (home loads MainMenu; the other buttons have no command) and
    /// one LoadSceneOnClick button a scene.
    /// </summary>
    public static class ActivitiesSelectMenuScene
    {
        private static readonly string[] scenes = { "Spots", "WordSearch", "CardGame", "SongsAndVideo", "Writing", "Drawing" };

        public static void RegisterResources()
        {
            ActivityFrame.RegisterResources();
            Build.Atlas("Textures/Atlases/fill", ("fill", 4, 4));
            Build.Atlas(ActivityFrame.Atlas, ("buttonactivity", 600, 400));
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            root.gameObject.AddComponent<ActivitiesSelectMenu>();

            ActivityFrame.MenuBar(root.transform, false);

            for (var i = 0; i < scenes.Length; i++)
            {
                var sprite = Build.Sprite(root.transform, scenes[i], Build.Atlas(ActivityFrame.Atlas), "buttonactivity", 600, 400, new Vector3(i % 2 * 700f - 350f, 500f - i / 2 * 500f, 0f), 20);
                Build.Label(sprite.transform, "Label", Build.Font("Fonts/Billy Bold"), scenes[i], 70, null, 21);
                Build.Collider(sprite.gameObject, 600, 400);
                Build.Add<LoadSceneOnClick>(sprite.gameObject, ("sceneName", scenes[i]), ("audioClip", ActivityFrame.Click));
            }
        }
    }
}
