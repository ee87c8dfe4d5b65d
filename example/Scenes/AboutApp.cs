// The host's part: stands in for the editor's saved AboutApp scene (objects and the field values that their components read).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Veltevia.Activities;
using Veltevia.UI;

namespace Scenes
{
    /// <summary>
    /// About the app: the UI root (AspectController) over a scroll view panel (with a SpringPanel)
    /// holding AboutAppController, its titles and section prefabs, mask material, both hill
    /// backgrounds, the rotation button, and a top menu whose back command returns to the menu.
    /// </summary>
    public static class AboutAppScene
    {
        /// <summary>
        /// Each entry pairs a section title with its height. For ("For parents", 900), the
        /// section's collider is 1200 by 900 and its arrow sits at (600, -900).
        /// </summary>
        private static readonly (string title, int height)[] Titles = { ("About the app", 600), ("For parents", 900), ("Privacy", 400) };

        /// <summary>
        /// RegisterResources fills this list and Create reads it, so RegisterResources has to run
        /// before Create. Registry.RegisterAll calls every scene's RegisterResources before it
        /// registers any Create.
        /// </summary>
        private static readonly List<GameObject> sections = new List<GameObject>();

        public static void RegisterResources()
        {
            // The arrow sprite is added to the main menu's atlas, so the section prefabs draw it
            // from there.
            Build.Atlas(MainMenuScene.Atlas, ("arrow", 120, 80));
            var font = Build.Font("Fonts/Billy Bold");
            for (var i = 0; i < Titles.Length; i++)
            {
                var (title, height) = Titles[i];
                // The prefabs are named AboutSection0 to AboutSection2, in the order of Titles.
                sections.Add(Build.Prefab("AboutSection" + i, go =>
                {
                    Build.Collider(go, 1200, height);
                    Build.Label(go.transform, "Text", font, title + ": made-up text of this section.", 50);
                    // The arrow hangs at the bottom edge of its section, at the y given by the
                    // section height. It gets its own collider and an EventButton, so it can be
                    // clicked apart from the section.
                    var arrow = Build.Sprite(Build.Object("Bottom", go, new Vector3(600f, -height, 0f)).transform, "arrow", Build.Atlas(MainMenuScene.Atlas), "arrow", 120, 80).gameObject;
                    Build.Collider(arrow, 120, 80);
                    arrow.AddComponent<EventButton>();
                }, "AboutSection" + i));
            }
        }

        public static void Create()
        {
            var root = Build.UiRoot().transform;
            var panel = Build.Object("ScrollView", root).AddComponent<UIPanel>();
            var scroll = Build.Add<UIScrollView>(panel.gameObject);
            // The SpringPanel is added but starts disabled.
            panel.gameObject.AddComponent<SpringPanel>().enabled = false;
            var about = Build.Object("About", panel.transform);
            var hills = Build.Atlas(Prefabs.HillsAtlas);
            // Two hill backgrounds of different heights are built, and both start inactive. The
            // controller is handed both through its hills_3_4 and hills_9_16 fields.
            var hills34 = Build.Sprite(root, "Hills_3_4", hills, "hills2", 1536, 700, new Vector3(0f, -674f, 0f), 1).gameObject;
            var hills916 = Build.Sprite(root, "Hills_9_16", hills, "hills2", 1536, 900, new Vector3(0f, -915f, 0f), 1).gameObject;
            hills34.SetActive(false);
            hills916.SetActive(false);
            var rotation = Build.Label(Build.Object("RotationButton", root).transform, "Rotation", Build.Font("Fonts/Billy Bold"), "Rotate", 50);
            // The titles and the section prefabs are passed in the same order, so title i pairs
            // with AboutSection i. The mask material is built on a null shader.
            Build.Add<AboutAppController>(about, ("panel", panel), ("scrollView", scroll), ("maskMaterial", new Material((Shader)null)),
                ("aboutCommand", MoreVelteviaersScene.Command(root, "MainMenu")), ("titles", Titles.Select(t => t.title)),
                ("prefabs", sections.Select(p => new GetPathToPrefab(p, null))), ("hills_3_4", hills34), ("hills_9_16", hills916), ("Rotation", rotation));
            // The back command sends OnClickBtnBack to the About object, which holds
            // AboutAppController.
            var back = Build.Add<DelegateCommand>(Build.Object("BackCommand", root), ("target", about), ("methodName", "OnClickBtnBack"));
            // TopBar gives back the bar and one item for each named command, so items[0] is the
            // Back button.
            var (bar, items) = MoreVelteviaersScene.TopBar(root, ("Back", back));
            Build.Object("Background", bar.transform).SetActive(false);
            // One empty MenuItem is shared by the home, play again, save and new slots. Only back
            // is bound to a real button.
            var none = Build.New<MenuItem>();
            Build.Add<ActivitiesTopMenuBarController>(bar.gameObject, ("topMenuBar", bar), ("homeBtn", none), ("playAgainBtn", none), ("saveBtn", none), ("newBtn", none), ("backBtn", items[0]));
        }
    }
}
