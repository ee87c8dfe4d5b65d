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
                ("buttonplayagain", 160, 160), ("buttonhelp", 160, 160), ("buttonletter", 300, 300), ("buttonsave", 160, 160), ("buttonnew", 160, 160));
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
        /// The activities' top bar with ActivitiesTopMenuBarController: home loads MainMenu, back
        /// loads ActivitiesSelectMenu where back is set, new runs that command; the other items have none.
        /// </summary>
        public static TopMenuBar MenuBar(Transform parent, bool back, Command newCommand = null)
        {
            var bar = TopBar(parent);
            Build.Add<Veltevia.Activities.ActivitiesTopMenuBarController>(bar.gameObject, ("topMenuBar", bar), ("showBack", true),
                ("homeBtn", Item(bar, "ButtonHome", LoadCommand(bar.transform, "MainMenu"))), ("playAgainBtn", Item(bar, "ButtonPlayAgain", null)),
                ("saveBtn", Item(bar, "ButtonSave", null)), ("newBtn", Item(bar, "ButtonNew", newCommand)),
                ("backBtn", Item(bar, "ButtonBack", back ? LoadCommand(bar.transform, "ActivitiesSelectMenu") : null)));
            return bar;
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
        /// Blank placeholder art for the picker buttons: Letters/{letter}/{path}/{name} for each letter.
        /// </summary>
        public static void Art(string path, params string[] names)
        {
            foreach (var letter in "BDF")
            {
                foreach (var name in names)
                {
                    EngineHost.RegisterResource(string.Format("Letters/{0}/{1}/{2}", letter, path, name), new Texture2D(240, 240) { name = letter + path + name });
                }
            }
        }

        /// <summary>
        /// The picker: ActivitySelection with a "ThreeLetters" row of count ActivityButtons named
        /// Letter0.., each with one TextureChange (an "Art" UI2DSprite and the name art(i)) and given
        /// fields(i) (letter i by default).
        /// </summary>
        public static ActivitySelection Picker(Transform parent, string resourcesPath, int count, Func<int, string> art, Func<int, (string, object)[]> fields)
        {
            var go = Build.Object("ActivitySelection", parent);
            var three = Build.Object("ThreeLetters", go);
            three.SetActive(false);
            for (var i = 0; i < count; i++)
            {
                var sprite = Build.Sprite(three.transform, "Letter" + i, Build.Atlas(Atlas), "buttonletter", 300, 300, new Vector3((i - (count - 1) * 0.5f) * 400f, 0f, 0f), 20);
                var texture = Build.Object("Art", sprite.transform).AddComponent<UI2DSprite>();
                texture.depth = 21;
                Build.Collider(sprite.gameObject, 300, 300);
                Build.Add<ActivityButton>(sprite.gameObject, ("letter", i), ("textures", new[] { new TextureChange { texture = texture, name = art(i) } }));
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
