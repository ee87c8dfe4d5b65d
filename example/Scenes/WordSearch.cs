// The host's part: stands in for the editor's saved WordSearch scene and the assets that it loads.
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Word search: the activity frame with a letter picker whose buttons give the letter as
    /// GameData, GameWordSearch with its activity root and settings (src/Resources/WordSearch.txt);
    /// the "Shapes" and fill atlases, the "WordSearchEffect" and congratulation prefabs.
    /// </summary>
    public static class WordSearchScene
    {
        public static void RegisterResources()
        {
            ActivityFrame.RegisterResources();
            ActivityFrame.Art("WordSearch", "Icon");
            Build.Atlas("Shapes", ("shape1", 200, 200), ("shape3", 200, 200));
            var fill = Build.Atlas("Textures/Atlases/fill", ("fill", 4, 4), ("congratulation", 1000, 500));
            Build.Prefab("WordSearchEffect", go =>
            {
                Build.Add<AudioSource>(go, ("clip", Build.Clip("WordFound", 1f)), ("playOnAwake", false));
                go.AddComponent<UnityLibrary.Effects.Effect>();
            }, "WordSearchEffect");
            Build.Prefab("WordSearchCongratulation", go =>
            {
                Build.Sprite(go.transform, "Back", fill, "congratulation", 1000, 500, null, 30);
                Build.Label(go.transform, "Label", Build.Font("Textures/Atlases/NGUI_BillyBold"), "Well done!", 100, null, 31);
            }, "Prefabs/WordSearch/WordSearchCongratulation");
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            var controller = ActivityFrame.MainCamera(root);
            var view = Build.Object("WordSearch", root.transform);
            var game = Build.Object("Game", view);
            var activity = Build.Add<GameWordSearch>(view, ("settings", Resources.Load<TextAsset>("WordSearch")), ("Activity_GO", game), ("actCon", controller));
            var picker = ActivityFrame.Picker(root.transform, "{0}", 3, i => "Icon", i => new (string, object)[] { ("path", "WordSearch"), ("addPathandAdition", false), ("addition", string.Empty) });
            ActivityFrame.Bar(controller, activity, picker, null);
        }
    }
}
