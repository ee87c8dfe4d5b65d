// The host's part: stands in for the editor's saved MainMenu scene (objects and the field values that their components read).
using UnityEngine;
using UnityLibrary.Debugging;
using UnityLibrary.Debuging;

namespace Scenes
{
    /// <summary>
    /// The main menu: the UI root (with AspectController and AutoOrientation) and its camera, the
    /// bottom hills with their About and More buttons, the Stories and Activities buttons (scaling in,
    /// placed by screen share), the rate prompt and its view, the parental gate, the version limiter,
    /// and the version and console overlays.
    /// </summary>
    public static class MainMenuScene
    {
        public const string Atlas = "Textures/Atlases/MainMenu";

        /// <summary>
        /// The store page that the rate prompt loads and opens: a file shipped beside the host.
        /// </summary>
        public static readonly string StoreUrl = "file://" + System.IO.Path.Combine(System.AppContext.BaseDirectory, "StorePage.html");

        /// <summary>
        /// These clips are set in RegisterResources. Create and Gate hand them to components, so
        /// both of those need registration to have run first.
        /// </summary>
        private static AudioClip click, wrong;

        public static void RegisterResources()
        {
            // The popup sprite is registered at 1200 by 1400. The rate view draws it at 1200 by
            // 900, and the parental gate draws it at full size.
            Build.Atlas(Atlas, ("buttonstories", 900, 380), ("buttonactivities", 900, 380), ("popup", 1200, 1400));
            click = Build.Clip("ButtonClick", 0.5f);
            wrong = Build.Clip("WrongAnswer", 0.5f);
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            root.gameObject.AddComponent<AutoOrientation>();
            var atlas = Build.Atlas(Atlas);
            var font = Build.Font("Fonts/Billy Bold");

            var hills = Build.Object("BottomHills", root.transform);
            Build.Add<BottomHills>(hills, ("showAboutAndModeButtons", true), ("depth", 10), ("audioClip", click));

            // Both menu buttons are 900 by 380 and placed 250 above and 250 below the centre.
            // Their pivots, up and down, are handed to PositionateInPercentage in Button.
            Button(root.transform, "Stories", atlas, "buttonstories", font, new Vector3(0f, 250f, 0f), "StorySelect", YPivot.CenterUp);
            Button(root.transform, "Activities", atlas, "buttonactivities", font, new Vector3(0f, -250f, 0f), "ActivitiesSelectMenu", YPivot.CenterDown);

            var rate = Build.Object("RateMyApp", root.transform);
            var view = Build.Sprite(rate.transform, "RateView", atlas, "popup", 1200, 900, null, 50).gameObject;
            Build.Label(view.transform, "Text", font, "Do you like the app? Rate it!", 80, new Vector3(0f, 200f, 0f), 51);
            // The rate view scales in from zero over 0.3 seconds. The default URL is the local
            // store page.
            var prompt = Build.Add<RateMyApp>(rate, ("view", view), ("tweener", Build.Add<TweenScale>(view, ("from", Vector3.zero), ("duration", 0.3f))), ("defUniversalUrl", StoreUrl));
            // One letterProperties entry, keyed "BDF", points its store URL at the same local page
            // as the default.
            Build.Item(prompt, "letterProperties", ("key", "BDF"), ("value", Build.New<RateMyApp.LettersData>(("googlePlayUrl", StoreUrl))));
            // The three rate buttons start at x -400 and step 400, so Rate sits at -400, Later at
            // 0 and No at 400. Each calls the method of the same line on the prompt.
            var x = -400f;
            foreach (var (name, method) in new[] { ("Rate", "Rate"), ("Later", "RateLater"), ("No", "RejectRate") })
            {
                TextButton(view.transform, name, font, new Vector3(x, -250f, 0f), 52, prompt, method);
                x += 400f;
            }

            // The gate is built under the root here; its return value is not needed in this scene.
            Gate(root.transform);

            var limiter = Build.Object("VersionLimiter", root.transform);
            // The limiter gets two labels, the limited one and the full one, in its enabledOnLimit
            // and disabledOnLimit fields.
            Build.Add<VersionLimiter>(limiter, ("enabledOnLimit", Build.Label(limiter.transform, "Limited", font, "Limited version", 50).transform),
                ("disabledOnLimit", Build.Label(limiter.transform, "Full", font, "Full version", 50).transform));

            var overlays = Build.Object("DebugOverlays");
            Build.Add<VersionIndicator>(overlays, ("file", Resources.Load<TextAsset>("Version")));
            // The overlay object holds the VersionIndicator, fed the "Version" text asset from
            // Resources, and a ConsoleGui limited to 10 messages.
            Build.Add<ConsoleGui>(overlays, ("maxMessageCount", 10));
        }

        /// <summary>
        /// The parental gate prefab: a panel with the sum, the typed answer, digit buttons 0..9 and the wrong-answer sound.
        /// </summary>
        public static ParentalGate Gate(Transform parent)
        {
            // The gate panel draws at depth 60, above the rate view at 50, and its labels and
            // digits draw above it at 61 and 62.
            var panel = Build.Sprite(parent, "ParentalGate", Build.Atlas(Atlas), "popup", 1200, 1400, null, 60);
            var go = panel.gameObject;
            var font = Build.Font("Fonts/Billy Bold");
            // The wrong-answer sound sits on an AudioSource that does not play on awake.
            Build.Add<AudioSource>(go, ("clip", wrong), ("playOnAwake", false));
            // The question and answer labels start empty. The gate scales in from zero over 0.3
            // seconds.
            var gate = Build.Add<ParentalGate>(go,
                ("question", Build.Label(go.transform, "Question", font, string.Empty, 100, new Vector3(0f, 500f, 0f), 61)),
                ("answer", Build.Label(go.transform, "Answer", font, string.Empty, 100, new Vector3(0f, 350f, 0f), 61)),
                ("tweener", Build.Add<TweenScale>(go, ("from", Vector3.zero), ("duration", 0.3f))));
            for (var i = 0; i < 10; i++)
            {
                // Digit 0 sits alone at (0, -450). Digits 1 to 9 form a 3x3 grid, with the column
                // (i-1)%3 giving x -300, 0 or 300 and the row (i-1)/3 giving y 150, -50 or -250.
                // For example, 5 lands at (0, -50).
                var key = i == 0 ? new Vector3(0f, -450f, 0f) : new Vector3((i - 1) % 3 * 300f - 300f, 150f - (i - 1) / 3 * 200f, 0f);
                // TextButton removes "Digit" from the name, so button "Digit5" shows "5".
                var button = TextButton(go.transform, "Digit" + i, font, key, 62, gate, "OnDigitClick");
                // The button's own GameObject is passed to OnDigitClick. The button is then added
                // to the gate's digits list, so the list receives the buttons in order from 0 to
                // 9.
                button.onClick[0].parameters = new[] { new EventDelegate.Parameter(button.gameObject, null) };
                ((System.Collections.Generic.List<GameObject>)Build.Get(gate, "digits")).Add(button.gameObject);
            }

            return gate;
        }

        /// <summary>
        /// A clickable text label: a 250 by 150 collider plus a UIButton whose first onClick entry
        /// calls the given method on the target. It returns the button so callers can set
        /// parameters on onClick[0].
        /// </summary>
        private static UIButton TextButton(Transform parent, string name, UIFont font, Vector3 position, int depth, MonoBehaviour target, string method)
        {
            // Names without "Digit", such as "Rate" or "No", are shown unchanged.
            var label = Build.Label(parent, name, font, name.Replace("Digit", string.Empty), 90, position, depth);
            Build.Collider(label.gameObject, 250f, 150f);
            var button = Build.Add<UIButton>(label.gameObject);
            button.onClick.Add(new EventDelegate(target, method));
            return button;
        }

        /// <summary>
        /// A menu button: a 900 by 380 sprite with its name as label. A click loads the scene with
        /// the click sound, the button scales from 0.5 to 1 over 0.5 seconds, and it is placed by
        /// PositionateInPercentage at 0.12 with the given pivot.
        /// </summary>
        private static void Button(Transform parent, string name, UIAtlas atlas, string spriteName, UIFont font, Vector3 position, string scene, YPivot pivot)
        {
            var sprite = Build.Sprite(parent, name, atlas, spriteName, 900, 380, position, 20);
            Build.Label(sprite.transform, "Label", font, name, 90, null, 21);
            Build.Collider(sprite.gameObject, 900, 380);
            Build.Add<LoadSceneOnClick>(sprite.gameObject, ("sceneName", scene), ("audioClip", click));
            Build.Add<ScaleIn>(sprite.gameObject, ("firstScale", 0.5f), ("lastScale", 1f), ("duration", 0.5f));
            Build.Add<PositionateInPercentage>(sprite.gameObject, ("pivot", pivot), ("percentage", 0.12f));
        }
    }
}
