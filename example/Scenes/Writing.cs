// The host's part: stands in for the editor's saved Writing scene and the letters' tracing prefabs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using veltevia.Writing;

namespace Scenes
{
    /// <summary>
    /// Letter tracing: the activities' top bar (home and back), eight tabs (two a letter), the letter parent, skip and play-again buttons,
    /// the congratulation panel, WritingController drawing into the main camera's Drawing; each
    /// letter's Lower and Upper prefab is made by Letter from its strokes' control points.
    /// </summary>
    public static class WritingScene
    {
        /// <summary>
        /// Path of the letter atlas, used both when RegisterResources builds it and when Create
        /// loads it.
        /// </summary>
        public const string Atlas = "Textures/Atlases/Writing";

        /// <summary>
        /// Each row holds a letter, its Lower strokes and its Upper strokes. Strokes are split by
        /// '|', and each stroke is a flat list of x y numbers, so it needs an even count: "100 300
        /// 100 -300" gives P0 (100, 300) and P1 (100, -300).
        /// </summary>
        private static readonly string[,] Strokes =
        {
            { "B", "-100 300 -100 -300|-100 -50 50 0 110 -150 50 -300 -100 -300", "-150 300 -150 -300|-150 300 60 280 110 150 60 20 -150 0 80 -20 140 -150 80 -280 -150 -300" },
            { "D", "100 -50 -50 0 -110 -150 -50 -300 100 -250|100 300 100 -300", "-150 300 -150 -300|-150 300 100 220 150 0 100 -220 -150 -300" },
            { "F", "120 250 20 300 -50 200 -50 -300|-150 100 60 100", "-100 300 -100 -300|-100 300 150 300|-100 0 100 0" },
        };

        /// <summary>
        /// Indexed by the same row as Strokes, so it needs at least as many entries as Strokes has
        /// rows.
        /// </summary>
        private static readonly int[] Colours = { 0x3C8D2F, 0xD9731A, 0x1F78B4 };

        public static void RegisterResources()
        {
            ActivityFrame.RegisterResources();
            // The sprite names listed here are the ones that Letter, Create and Button ask the
            // atlas for later.
            var atlas = Build.Atlas(Atlas, ("trafaret", 600, 700), ("front", 600, 700), ("dot", 60, 60), ("back", 1536, 2048), ("skip", 200, 120), ("again", 300, 160), ("congrats", 900, 600));
            for (var i = 0; i < Strokes.GetLength(0); i++)
            {
                foreach (var tab in new[] { "Tab", "UpperTab" })
                {
                    // Two textures a letter under the same Letters/{letter}/Writting folder that
                    // Letter gives its prefabs.
                    EngineHost.RegisterResource(string.Format("Letters/{0}/Writting/{1}", Strokes[i, 0], tab), new Texture2D(120, 120) { name = Strokes[i, 0] + tab });
                }

                // The Lower and Upper prefabs of a letter share the row's colour.
                Letter(atlas, Strokes[i, 0], "Lower", Strokes[i, 1], Prefabs.Rgb(Colours[i]));
                Letter(atlas, Strokes[i, 0], "Upper", Strokes[i, 2], Prefabs.Rgb(Colours[i]));
            }
        }

        /// <summary>
        /// A letter prefab: WritingData with one WriteData a stroke, each a Curve through its points.
        /// </summary>
        public static GameObject Letter(UIAtlas atlas, string letter, string kind, string strokes, Color colour)
        {
            return Build.Prefab(letter + kind, go =>
            {
                Build.Add<AudioSource>(go, ("playOnAwake", false), ("clip", Build.Clip(letter + kind, 2f)));
                var front = Build.Sprite(go.transform, "Front", atlas, "front", 600, 700, null, 4);
                // FadeOut is added before WritingData is built, so that
                // front.GetComponent<FadeOut>() below finds it.
                front.gameObject.AddComponent<FadeOut>();
                var data = Build.Add<WritingData>(go,
                    ("letterColor", colour), ("Delay", 0.5f), ("drawingSpeed", 1000f),
                    ("Trafaret", Build.Sprite(go.transform, "Trafaret", atlas, "trafaret", 600, 700, null, 3)),
                    ("frontSprite", front.GetComponent<FadeOut>()),
                    ("dotSprite", Build.Sprite(go.transform, "Dot", atlas, "dot", 60, 60, null, 6).transform));
                // Numbers the stroke objects Stroke0, Stroke1, … in the order the strokes appear
                // in the string.
                var k = 0;
                foreach (var stroke in strokes.Split('|'))
                {
                    var curve = Build.Object("Stroke" + k++, go).AddComponent<Curve>();
                    var xy = stroke.Split(' ').Select(float.Parse).ToArray();
                    var points = new List<Transform>();
                    // Steps two numbers at a time, so point i / 2 is (xy[i], xy[i + 1]).
                    for (var i = 0; i < xy.Length; i += 2)
                    {
                        // The points are children of the curve's object, and Curve reads their
                        // world positions at each call.
                        points.Add(Build.Object("P" + i / 2, curve.gameObject, new Vector3(xy[i], xy[i + 1], 0f)).transform);
                    }

                    // The "points" name matches Curve's serialized point list.
                    Build.Set(curve, "points", points);
                    // Strokes are added to Splines in string order, which sets the order they are
                    // drawn in.
                    Build.Item(data, "Splines", ("Delay", 0.2f), ("route", curve), ("StartSize", 20), ("endSize", 30));
                }
            }, string.Format("Letters/{0}/Writting/{1}", letter, kind));
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            var atlas = Build.Atlas(Atlas);
            var drawing = Build.Canvas(root, 2);
            var writing = Build.Add<WritingController>(Build.Object("Writing", root.transform),
                ("brushTexture", new Texture2D(32, 32) { name = "brush" }), ("drawing", drawing),
                ("back", Build.Sprite(root.transform, "Back", atlas, "back", 1536, 2048)));

            var ui = Build.Object("WritingUI", root.transform).AddComponent<WritingUIController>();
            var tabs = new List<GameObject>();
            // Tab x runs from -630 at i = 0 to 630 at i = 7. With 180 spacing and 160-wide
            // colliders, neighbouring tabs are 20 units apart.
            for (var i = 0; i < 8; i++)
            {
                var tab = Build.Object("Tab" + i, root.transform, new Vector3(-630f + 180f * i, 720f, 0f));
                Build.Collider(tab, 160, 160);
                Build.Object("Sprite", tab).AddComponent<UI2DSprite>().depth = 8;
                tabs.Add(tab);
            }

            var congrats = Build.Object("Congrats", root.transform).AddComponent<UIPanel>();
            Build.Sprite(congrats.transform, "Congratulations", atlas, "congrats", 900, 600, null, 10);
            var again = Button(congrats.transform, atlas, "PlayAgain", "again", new Vector3(0f, -200f, 0f), ui, "PlayAgain");
            // Deactivated after it is built, which also hides the play-again button inside it
            // until the panel is shown.
            congrats.gameObject.SetActive(false);

            // The names given here match WritingUIController's fields. The skip button calls
            // AnimationFinished by name.
            Build.Set(ui,
                ("tabs", tabs), ("letterParent", Build.Object("Letter", root.transform).transform), ("writingController", writing),
                ("skipButton", Button(root.transform, atlas, "Skip", "skip", new Vector3(600f, -900f, 0f), ui, "AnimationFinished")),
                ("playAgainButton", again), ("congratsScreen", congrats));
            ActivityFrame.MenuBar(root.transform, true);
        }

        /// <summary>
        /// Makes a clickable 200 by 120 sprite whose collider has the same size. The method is
        /// looked up by name on ui, so it must match a method of WritingUIController.
        /// </summary>
        private static GameObject Button(Transform parent, UIAtlas atlas, string name, string sprite, Vector3 position, WritingUIController ui, string method)
        {
            var go = Build.Sprite(parent, name, atlas, sprite, 200, 120, position, 11).gameObject;
            Build.Collider(go, 200, 120);
            go.AddComponent<UIButton>().onClick.Add(new EventDelegate(ui, method));
            return go;
        }
    }
}
