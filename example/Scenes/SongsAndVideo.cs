// The host's part: stands in for the editor's saved SongsAndVideo scene and the audio player prefab.
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// Songs and videos: the activity frame with SongAndVideo as its activity, a picker of each
    /// letter's song (src/StreamingAssets/{L}_song.wav) and a video, SongsAndVideoTmbController;
    /// the player prefab (Resources "AndroidPlayer/Player") with its slider, labels and buttons.
    /// </summary>
    public static class SongsAndVideoScene
    {
        /// <summary>
        /// Resource path of the player's atlas, used only by the Player prefab below.
        /// </summary>
        public const string Atlas = "Textures/Atlases/Player";

        public static void RegisterResources()
        {
            // The shared frame resources come first. "Song" and "Video" are the two icon names the
            // picker in Create chooses between.
            ActivityFrame.RegisterResources();
            ActivityFrame.Art("SongsAndVideo", "Song", "Video");
            var atlas = Build.Atlas(Atlas, ("player", 1200, 500), ("bar", 1000, 40), ("thumb", 60, 60), ("play", 160, 160), ("pause", 160, 160));
            // The prefab is registered at the Resources path "AndroidPlayer/Player".
            Build.Prefab("Player", go =>
            {
                // With playOnAwake off, the Sound child stays silent until something plays it.
                Build.Add<AudioSource>(Build.Object("Sound", go), ("playOnAwake", false));
                Build.Sprite(go.transform, "Background", atlas, "player", 1200, 500, null, 80);
                var bar = Build.Sprite(go.transform, "Slider", atlas, "bar", 1000, 40, new Vector3(0f, 100f, 0f), 81);
                // The collider is 80 high on a 40-high bar, so the slider can be grabbed a little
                // above and below the visible bar.
                Build.Collider(bar.gameObject, 1000, 80);
                var thumb = Build.Sprite(go.transform, "Thumb", atlas, "thumb", 60, 60, null, 82).transform;
                var slider = Build.Add<UISlider>(bar.gameObject, ("mFG", bar), ("thumb", thumb));
                var font = Build.Font("Fonts/Billy Bold");
                var player = Build.Add<AudioPlayer>(go, ("slider", slider), ("thumb", thumb.gameObject),
                    ("timeGone", Build.Label(go.transform, "Time", font, "00:00", 60, new Vector3(-450f, 20f, 0f), 83)),
                    ("Length", Build.Label(go.transform, "Length", font, "00:00", 60, new Vector3(450f, 20f, 0f), 83)));
                // Play and Pause sit at the same position and size. The Play button calls the
                // player's Resume, not a method named Play. Each button object is stored in playb
                // or pauseb.
                foreach (var name in new[] { "Play", "Pause" })
                {
                    var button = Build.Sprite(go.transform, name, atlas, name.ToLowerInvariant(), 160, 160, new Vector3(0f, -120f, 0f), 84).gameObject;
                    Build.Collider(button, 160, 160);
                    button.AddComponent<UIButton>().onClick.Add(new EventDelegate(player, name == "Play" ? "Resume" : "Pause"));
                    Build.Set(player, name == "Play" ? "playb" : "pauseb", button);
                }
            }, "AndroidPlayer/Player");
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            var controller = ActivityFrame.MainCamera(root);
            var activity = Build.Add<SongAndVideo>(Build.Object("SongAndVideo", root.transform), ("actCon", controller));
            // Four picker buttons. For i = 0 to 2: Song icon, letter i, addition "_song.wav". For
            // i = 3: Video icon, 3 % 3 = 0 (the first letter again), addition "_video.mp4".
            var picker = ActivityFrame.Picker(root.transform, "{0}_song.wav", 4, i => i < 3 ? "Song" : "Video", i => new (string, object)[]
            {
                ("letter", i % 3), ("path", "SongsAndVideo"), ("addPathandAdition", false), ("addition", i < 3 ? "_song.wav" : "_video.mp4"),
            });
            // The last argument is null here, where Spots passes the ActivateCommand that opens
            // its help view.
            var bar = ActivityFrame.Bar(controller, activity, picker, null);
            // Unity runs Awake and OnEnable of components on an inactive object only when it
            // becomes active. The controller added next therefore starts with its fields already
            // set and the home item already moved.
            bar.gameObject.SetActive(false);
            // The home item is the top bar controller's, not the activity controller's.
            Build.Add<Veltevia.Maze.SongsAndVideoTmbController>(bar.gameObject, ("topMenuBar", bar), ("homeItem", Build.Get(controller, "homeBtn")));
            // homeBtn is read on the line above before being replaced with an empty MenuItem.
            // Swapping these two lines would hand the empty item to SongsAndVideoTmbController.
            Build.Set(controller, "homeBtn", new Veltevia.UI.MenuItem());
            bar.gameObject.SetActive(true);
        }
    }
}
