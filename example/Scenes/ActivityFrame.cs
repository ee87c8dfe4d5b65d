// The host's part: the pieces that every activity scene shares (main camera, top bar, commands, letter picker).
using System;
using UnityEngine;
using Veltevia.UI;

namespace Scenes
{
    /// <summary>
    /// The activity frame: the main camera with Drawing, ActivityController and BackCommand; the top
    /// bar (Background and a PanelPositioner of buttons) with home, leave, back, play again and help;
    /// commands that load a scene or send a message; the ActivitySelection letter picker.
    /// </summary>
    public static class ActivityFrame
    {
        public const string Atlas = "Textures/Atlases/Activities";

        public static AudioClip Click;

        public static void RegisterResources()
        {
            Build.Atlas(Atlas, ("topbar", 1536, 200), ("buttonhome", 160, 160), ("buttonleave", 160, 160), ("buttonback", 160, 160),
                ("buttonplayagain", 160, 160), ("buttonhelp", 160, 160), ("buttonletter", 300, 300));
            Click = Click ?? Build.Clip("ButtonClick", 0.5f);
        }

        /// <summary>
        /// The root's camera made the main activity camera; its Drawing paints into a full-screen UITexture.
        /// </summary>
        public static ActivityController MainCamera(UIRoot root)
        {
            var camera = Build.UiCamera(root).gameObject;
            var texture = Build.Object("DrawingTexture", root.transform).AddComponent<UITexture>();
            Build.Set(texture, ("width", 1536), ("height", 2048), ("depth", 50));
            Build.Add<Drawing>(camera, ("brushMat", new Material(Shader.Find("Brush"))), ("root", root), ("uirenderText", texture), ("panel", root.GetComponent<UIPanel>()));
            camera.AddComponent<BackCommand>();
            return Build.Add<ActivityController>(camera, ("BackBtnSound", Click));
        }

        /// <summary>
        /// A command object that loads the scene (LoadSceneOnClick's OnClick through a DelegateCommand).
        /// </summary>
        public static Command LoadCommand(Transform parent, string scene)
        {
            var go = Build.Object("Load" + scene, parent);
            Build.Add<LoadSceneOnClick>(go, ("sceneName", scene), ("audioClip", Click));
            return Call(go, "OnClick");
        }

        /// <summary>
        /// A DelegateCommand on target sending it that message.
        /// </summary>
        public static Command Call(GameObject target, string method)
        {
            return Build.Set(target.AddComponent<DelegateCommand>(), ("target", target), ("methodName", method));
        }

        /// <summary>
        /// The top bar at the top of the screen: TopMenuBar with Background and Buttons.
        /// </summary>
        public static TopMenuBar TopBar(Transform parent)
        {
            var bar = Build.Object("TopMenuBar", parent, new Vector3(0f, 924f, 0f));
            Build.Sprite(bar.transform, "Background", Build.Atlas(Atlas), "topbar", 1536, 200, null, 60);
            var buttons = Build.Object("Buttons", bar);
            Build.Add<PanelPositioner>(buttons, ("size", new Vector2(1536, 200)), ("padding", 40));
            return Build.Add<TopMenuBar>(bar, ("positioner", buttons.GetComponent<PanelPositioner>()));
        }

        /// <summary>
        /// A bar button (sprite, collider, EventButton) bound to the command (or to none).
        /// </summary>
        public static MenuItem Item(TopMenuBar bar, string name, Command command)
        {
            var sprite = Build.Sprite(bar.transform.Find("Buttons"), name, Build.Atlas(Atlas), name.ToLowerInvariant(), 160, 160, null, 61);
            Build.Collider(sprite.gameObject, 160, 160);
            var button = sprite.gameObject.AddComponent<EventButton>();
            return Build.New<MenuItem>(("button", button), ("command", command));
        }

        /// <summary>
        /// The picker: ActivitySelection with a "ThreeLetters" row of count ActivityButtons named
        /// Letter0.., each labelled with its letter and given fields(i) (letter i by default).
        /// </summary>
        public static ActivitySelection Picker(Transform parent, string resourcesPath, int count, Func<int, (string, object)[]> fields)
        {
            var go = Build.Object("ActivitySelection", parent);
            var three = Build.Object("ThreeLetters", go);
            three.SetActive(false);
            for (var i = 0; i < count; i++)
            {
                var sprite = Build.Sprite(three.transform, "Letter" + i, Build.Atlas(Atlas), "buttonletter", 300, 300, new Vector3((i - (count - 1) * 0.5f) * 400f, 0f, 0f), 20);
                Build.Label(sprite.transform, "Label", Build.Font("Fonts/Billy Bold"), "BDF".Substring(i % 3, 1), 150, null, 21);
                Build.Collider(sprite.gameObject, 300, 300);
                Build.Add<ActivityButton>(sprite.gameObject, ("letter", i), ("textures", new TextureChange[0]));
                Build.Set(sprite.GetComponent<ActivityButton>(), fields(i));
            }

            return Build.Add<ActivitySelection>(go, ("threeLetter", three), ("resourcesPath", resourcesPath));
        }

        /// <summary>
        /// The top bar for the controller: home (MainMenu), leave (ActivitiesSelectMenu), back
        /// (the camera's BackCommand), play again (the activity's Reset) and help (that command, or none).
        /// </summary>
        public static TopMenuBar Bar(ActivityController controller, Activity activity, ActivitySelection picker, Command help)
        {
            var bar = TopBar(controller.transform.parent);
            var commands = Build.Object("Commands", bar.transform);
            Build.Set(controller,
                ("topMenuBar", bar), ("selector", picker), ("activity", activity),
                ("homeBtn", Item(bar, "ButtonHome", LoadCommand(commands.transform, "MainMenu"))),
                ("backScene", Item(bar, "ButtonLeave", LoadCommand(commands.transform, "ActivitiesSelectMenu"))),
                ("backBtn", Item(bar, "ButtonBack", controller.GetComponent<BackCommand>())),
                ("playAgainBtn", Item(bar, "ButtonPlayAgain", Call(activity.gameObject, "Reset"))),
                ("helpButton", Item(bar, "ButtonHelp", help)),
                ("AdditButton", new MenuItem()));
            return bar;
        }
    }
}
