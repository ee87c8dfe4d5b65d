// The host's part: stands in for the editor's saved CardGame scene and its card prefab.
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The card memory game: the activity frame with a two-button picker (lower case pairs, and
    /// "Mixed" lower and upper case pairs), CardGameController with its card prefab, cards root,
    /// eight stars, pairs label, help and well-done views, letter atlases, match effects and clips.
    /// </summary>
    public static class CardGameScene
    {
        public const string Atlas = "Textures/Atlases/CardGame";

        /// <summary>
        /// Card is built in RegisterResources and handed to CardGameController in Create, so
        /// resource registration has to come first or the controller gets null.
        /// </summary>
        private static GameObject card;

        /// <summary>
        /// These fields keep the two letter atlases so that Create can pass them to the controller.
        /// </summary>
        private static UIAtlas lower, upper;

        public static void RegisterResources()
        {
            ActivityFrame.RegisterResources();
            // Blank Icon and IconMixed textures are registered for each picker letter. They match
            // the two art names that the picker asks for below.
            ActivityFrame.Art("CardGame", "Icon", "IconMixed");
            var atlas = Build.Atlas(Atlas, ("cardfront", 300, 320), ("cardback", 300, 320), ("star", 100, 100), ("help", 1200, 600), ("welldone", 1000, 600));
            lower = Build.Atlas("Textures/Atlases/LowerLetters");
            upper = Build.Atlas("Textures/Atlases/UpperLetters");
            // The loop adds one sprite for each letter from a to z, 26 in each atlas. Lower-case
            // sprites are 120 wide and upper-case ones are 140 wide, both 160 high.
            for (var c = 'a'; c <= 'z'; c++)
            {
                Build.Atlas("Textures/Atlases/LowerLetters", (c.ToString(), 120, 160));
                Build.Atlas("Textures/Atlases/UpperLetters", (c.ToString(), 140, 160));
            }

            // Each card carries a front face, a back face under BackSide, and a letter sprite that
            // starts as the lower-case "a". Its CardRotator turns these over 0.6 seconds.
            card = Build.Prefab("Card", go =>
            {
                var front = Build.Sprite(go.transform, "Front", atlas, "cardfront", 300, 320, null, 20);
                var side = Build.Object("BackSide", go);
                var back = Build.Sprite(side.transform, "Back", atlas, "cardback", 300, 320, null, 20);
                var letter = Build.Sprite(go.transform, "Letter", lower, "a", 120, 160, null, 21);
                Build.Collider(go, 300, 320);
                var rotator = Build.Add<CardRotator>(go, ("front", front.transform), ("back", back.transform), ("letter", letter.transform), ("duration", 0.6f));
                // Clicking the card's collider calls Rotate on its CardRotator through the
                // UIButton.
                Build.Add<UIButton>(go).onClick.Add(new EventDelegate(rotator, "Rotate"));
            });
        }

        public static void Create()
        {
            var root = Build.UiRoot();
            var controller = ActivityFrame.MainCamera(root);
            var atlas = Build.Atlas(Atlas);
            var font = Build.Font("Fonts/Billy Bold");

            var view = Build.Object("CardGame", root.transform);
            var game = Build.Object("Game", view);
            var cards = Build.Object("Cards", game);
            var starsContainer = Build.Object("Stars", game);
            // The eight stars sit 120 apart at x = i*120 - 420, centred on zero. The first is at
            // -420 and the last at 420.
            var stars = new GameObject[8];
            for (var i = 0; i < stars.Length; i++)
            {
                stars[i] = Build.Sprite(starsContainer.transform, "Star", atlas, "star", 100, 100, new Vector3(i * 120f - 420f, 0f, 0f), 30).gameObject;
            }

            // The pairs label starts empty and sits near the top, at y 780.
            var label = Build.Label(game.transform, "Pairs", font, string.Empty, 70, new Vector3(0f, 780f, 0f), 40);
            // The help view draws at depth 70 with its label at 71, above the cards. Its collider
            // lets a click on it reach CloseAnimation, which is wired below.
            var help = Build.Sprite(game.transform, "Help", atlas, "help", 1200, 600, null, 70).gameObject;
            Build.Label(help.transform, "Label", font, "Find the pairs!", 80, null, 71);
            Build.Collider(help, 1200, 600);
            var wellDone = Build.Sprite(game.transform, "WellDone", atlas, "welldone", 1000, 600, null, 70).gameObject;
            // The two match effects are named MatchEffect1 and MatchEffect2. Each one holds a
            // 0.5-second "Match" clip that does not play on its own.
            var effects = new GameObject[2];
            for (var i = 0; i < 2; i++)
            {
                effects[i] = Build.Object("MatchEffect" + (i + 1), game);
                Build.Add<Animation>(effects[i], ("clip", new AnimationClip { name = "Match", length = 0.5f }), ("playAutomatically", false));
            }

            // The card cell is given as 320 by 340, 20 larger each way than the 300 by 320 card
            // sprites. The three angles are -4, 0 and 4. Activity_GO is the Game object, and
            // actCon is the camera's ActivityController.
            var activity = Build.Add<CardGameController>(view, ("card", card), ("cardsRoot", cards), ("starsContainer", starsContainer),
                ("angles", new[] { -4f, 0f, 4f }), ("cardWidth", 320f), ("cardHeight", 340f), ("countMatched", label), ("stars", stars),
                ("playView", help), ("wellDone", wellDone), ("clipRotation", Build.Clip("CardTurn", 0.5f)), ("StarClip", Build.Clip("Star", 0.5f)),
                ("lower", lower), ("upper", upper), ("effect1", effects[0]), ("effect2", effects[1]), ("Activity_GO", game), ("actCon", controller));
            Build.Add<UIButton>(help).onClick.Add(new EventDelegate(activity, "CloseAnimation"));

            // The picker builds two buttons at x -200 and 200. Button 0 shows Icon and reads
            // GameData; button 1 shows IconMixed and reads GameDataMixed. Both set letter to 0,
            // which overrides the default of letter i.
            var picker = ActivityFrame.Picker(root.transform, "Letters/{0}/CardGame/GameData", 2, i => i == 0 ? "Icon" : "IconMixed",
                i => new (string, object)[] { ("letter", 0), ("path", "CardGame"), ("addition", i == 0 ? "GameData" : "GameDataMixed") });
            // The help button's command is an ActivateCommand on the help view itself. Play again
            // calls Reset on the CardGame object, which holds the controller.
            ActivityFrame.Bar(controller, activity, picker, help.AddComponent<ActivateCommand>());
        }
    }
}
