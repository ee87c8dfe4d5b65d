// The host's part: stands in for the editor's saved prefabs that several scenes share (Resources "SceneManager").
using UnityEngine;

/// <summary>
/// The SceneManager prefab as the editor saved it under Resources: SceneManager with its
/// AudioSource and background camera, the terminator collider that blocks input while a scene
/// loads, the letters text asset (src/Resources/Letters.txt), each letter's colours and the
/// push settings of each build (made-up values).
/// </summary>
public static class Prefabs
{
    public const string LettersPath = "Letters";

    public const string HillsAtlas = "Textures/Atlases/Hills";

    public static void RegisterResources()
    {
        // Shared placeholder art: the sprites that BottomHills names, and the fonts that FontManager's callers load.
        Build.Atlas(HillsAtlas,
            ("hills1", 1600, 420), ("hills2", 1536, 700), ("hills3", 1600, 380),
            ("buttonabout", 768, 300), ("buttonvelteviaers", 920, 300), ("buttonhelp", 120, 120));
        Build.Font("Fonts/Billy Bold");
        Build.Font("Textures/Atlases/NGUI_BillyBold");
        Build.Font("Textures/Atlases/NGUI_ReportSchoolReg");

        EngineHost.RegisterResource("SceneManager", SceneManagerPrefab(Resources.Load<TextAsset>(LettersPath)));
    }

    /// <summary>
    /// A SceneManager prefab whose lettersData is that text asset (tests make one with other letters or none).
    /// </summary>
    public static GameObject SceneManagerPrefab(TextAsset letters)
    {
        return Build.Prefab("SceneManager", go =>
        {
            var terminator = Build.Object("Terminator", go.transform, new Vector3(0f, 0f, -5f));
            terminator.layer = Build.UiLayer;
            Build.Collider(terminator, 100000f, 100000f);
            terminator.SetActive(false);

            // Clears the bars beside the UI on screens wider than 0.76; Awake removes it on narrower ones.
            go.AddComponent<RateMyAppSceneCounter>();
            var camera = go.AddComponent<Camera>();
            camera.clearFlags = CameraClearFlags.SolidColor;
            camera.backgroundColor = Color.black;
            camera.cullingMask = 0;
            camera.depth = -100f;

            var manager = Build.Add<SceneManager>(go,
                ("terminator", terminator.GetComponent<BoxCollider>()),
                ("lettersData", letters),
                ("screenSleepDelay", 600),
                ("defAppData", AppData("com.example.veltevia")),
                ("devAppData", AppData("com.example.veltevia.dev")));

            Build.Item(manager, "appsProperties", ("key", "BDF"), ("value", AppData("com.example.veltevia.bdf")));
            Build.Item(manager, "letterProperties", ("key", "B"), ("value", LetterColours(0x8FD14F, 0x3C8D2F)));
            Build.Item(manager, "letterProperties", ("key", "D"), ("value", LetterColours(0xFFB84D, 0xD9731A)));
            Build.Item(manager, "letterProperties", ("key", "F"), ("value", LetterColours(0x6EC6F0, 0x1F78B4)));
        });
    }

    private static SceneManager.AppData AppData(string bundleId)
    {
        return Build.New<SceneManager.AppData>(
            ("androidBundleId", bundleId),
            ("androidPushSecretKey", bundleId + ".secret"),
            ("androidPushApiKey", bundleId + ".api"));
    }

    private static SceneManager.LetterData LetterColours(int light, int dark)
    {
        return Build.New<SceneManager.LetterData>(("lightColor", Rgb(light)), ("darkColor", Rgb(dark)));
    }

    public static Color Rgb(int rgb)
    {
        return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
    }
}
