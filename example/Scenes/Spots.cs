// The host's part: stands in for the editor's saved Spots scene and each letter's level prefab.
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Spot the difference: the activity frame, a help view, SpotControllerView with its game view
    /// (SpotController, stars, progress label, hooray, effect), SpotTopMenuBarController; each
    /// letter's level (Resources "Letters/{L}/Spots/GameData"): two pictures, three spot pairs.
    /// </summary>
    public static class SpotsScene
    {
        public const string Atlas = "Textures/Atlases/Spots";

        /// <summary>
        /// RegisterResources assigns this prefab and Create passes it as starPrefab. If Create runs
        /// without RegisterResources, the field stays null.
        /// </summary>
        private static GameObject star;

        public static void RegisterResources()
        {
            ActivityFrame.RegisterResources();
            ActivityFrame.Art("Spots", "Icon");
            var atlas = Build.Atlas(Atlas, ("picture", 1300, 700), ("star", 100, 100), ("starempty", 100, 100), ("hooray", 800, 600), ("help", 1200, 600));
            // The empty star is drawn at depth 30 and the filled one above it at depth 31.
            // SpotStar receives the filled sprite as its star field.
            star = Build.Prefab("Star", go =>
            {
                Build.Sprite(go.transform, "Empty", atlas, "starempty", 100, 100, null, 30);
                var check = Build.Sprite(go.transform, "Check", atlas, "star", 100, 100, null, 31).gameObject;
                Build.Add<SpotStar>(go, ("star", check));
            });

            // Counts the letters so each level's spots move by 60 per letter: shift = 0 for B, 60
            // for D, 120 for F.
            var letter = 0;
            foreach (var name in new[] { "B", "D", "F" })
            {
                var shift = 60f * letter++;
                // All three prefabs share the name "GameData". Only the Resources path
                // "Letters/{L}/Spots/GameData" tells them apart, and the picker in Create builds
                // that same pattern.
                Build.Prefab("GameData", go =>
                {
                    var level = go.AddComponent<SpotLevelData>();
                    var pictures = new Transform[2];
                    for (var p = 0; p < 2; p++)
                    {
                        // Picture 1 sits at y = 400 and picture 2 at y = 400 − 800 = -400. Their
                        // widgets go to widget1 and widget2.
                        pictures[p] = Build.Sprite(go.transform, "Picture" + (p + 1), atlas, "picture", 1300, 700, new Vector3(0f, 400f - 800f * p, 0f), 10).transform;
                        Build.Set(level, "widget" + (p + 1), pictures[p].GetComponent<UIWidget>());
                    }

                    // For D (shift 60) the three offsets are (-340, 150), (300, -90) and (-10,
                    // 200). Each letter therefore hides its spots in different places.
                    var offsets = new[] { new Vector3(-400f + shift, 150f, 0f), new Vector3(300f, -150f + shift, 0f), new Vector3(50f - shift, 200f, 0f) };
                    for (var k = 0; k < offsets.Length; k++)
                    {
                        // Both spots of a pair use the same offset under their own picture, so
                        // they match in place. Three offsets give three entries in spotPairs.
                        Build.Item(level, "spotPairs", ("spot1", Spot(pictures[0], k, offsets[k])), ("spot2", Spot(pictures[1], k, offsets[k])));
                    }
                }, "Letters/" + name + "/Spots/GameData");
            }
        }

        /// <summary>
        /// The spot is named after its picture and index, for example "Picture1Spot0". Its 160×160
        /// collider matches the size given to Spot.
        /// </summary>
        private static Spot Spot(Transform picture, int k, Vector3 position)
        {
            var go = Build.Object(picture.name + "Spot" + k, picture, position);
            Build.Collider(go, 160, 160);
            go.AddComponent<AnimatedElement>();
            return Build.Add<Spot>(go, ("size", new Vector2(160, 160)), ("color", Color.red));
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            var controller = ActivityFrame.MainCamera(root);
            var atlas = Build.Atlas(Atlas);

            var view = Build.Object("Spots", root.transform);
            var game = Build.Object("Game", view);
            var help = Build.Sprite(game.transform, "Help", atlas, "help", 1200, 600, null, 70).gameObject;
            Build.Label(help.transform, "Label", Build.Font("Fonts/Billy Bold"), "Find the differences!", 80, null, 71);
            Build.Collider(help, 1200, 600);
            // Tapping the help sprite runs Execute on a DeactivateCommand on the help object
            // itself. The ActivateCommand kept in show is passed to the bar later, so the frame
            // can open the help again.
            Build.Add<UIButton>(help).onClick.Add(new EventDelegate(help.AddComponent<DeactivateCommand>(), "Execute"));
            var show = help.AddComponent<ActivateCommand>();
            // The help view starts hidden and appears only when show runs.
            help.SetActive(false);

            var spots = Build.Object("SpotController", game);
            var effect = Build.Object("SpotEffect", game);
            // With playOnAwake off, the clip on the effect object plays only when SpotController's
            // selectedEffect is triggered.
            Build.Add<AudioSource>(effect, ("clip", Build.Clip("Found", 1f)), ("playOnAwake", false));
            effect.AddComponent<UnityLibrary.Effects.Effect>();
            Build.Add<SpotController>(spots, ("selectedEffect", effect));
            // Stars line up at y = -880 in a 600×100 grid, with columnCount 0 passed to
            // GridPositioner.
            var stars = Build.Object("Stars", game, new Vector3(0f, -880f, 0f));
            Build.Add<Veltevia.UI.GridPositioner>(stars, ("size", new Vector2(600, 100)), ("columnCount", 0));
            var hooray = Build.Sprite(game.transform, "Hooray", atlas, "hooray", 800, 600, null, 40).gameObject;
            // The progress label starts empty near the top, at y = 790.
            var label = Build.Label(game.transform, "Progress", Build.Font("Fonts/Billy Bold"), string.Empty, 70, new Vector3(0f, 790f, 0f), 40);
            var activity = Build.Add<SpotControllerView>(view, ("spotController", spots), ("starPrefab", star), ("positioner", stars),
                ("hooray", hooray), ("progressLabel", label), ("Activity_GO", game), ("actCon", controller));

            // Three picker buttons, all with the "Icon" art. Each yields a path in the same
            // pattern the level prefabs were registered under.
            var picker = ActivityFrame.Picker(root.transform, "Letters/{0}/Spots/GameData", 3, i => "Icon", i => new (string, object)[] { ("path", "Spots") });
            // Passing show lets the activity frame open the help view.
            var bar = ActivityFrame.Bar(controller, activity, picker, show);
            Build.Add<Veltevia.Maze.SpotTopMenuBarController>(bar.gameObject, ("topMenuBar", bar),
                ("homeItem", Copy(controller, "homeBtn")), ("backItem", Copy(controller, "backBtn")), ("playAgainItem", Copy(controller, "playAgainBtn")));
        }

        // The same button with no command: ActivityController already runs the command, and a second item would run it twice.
        private static Veltevia.UI.MenuItem Copy(ActivityController controller, string item)
        {
            // The item is read by field name and cast to MenuItem. Only its Button is copied into
            // a new item, so the copy has no command.
            return Build.New<Veltevia.UI.MenuItem>(("button", ((Veltevia.UI.MenuItem)Build.Get(controller, item)).Button));
        }
    }
}
