// The host's part: stands in for the Unity player's frame loop and NGUI's input, driven by typed commands (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Loads a scene and runs the commands of README's "The host": each command runs at least one
/// frame and returns the text that it shows (log lines are printed by the engine as they come).
/// </summary>
public static class Host
{
    /// <summary>
    /// Guards Registry.RegisterAll so that it runs once per process, even when Init is called again
    /// to start another run.
    /// </summary>
    private static bool registered;

    /// <summary>
    /// The object that the last "press" sent OnPress(true). "drag" passes it to OnDragOver, and
    /// "release" sends it OnPress(false) and clears it. Init also resets it to null.
    /// </summary>
    private static GameObject pressed;

    /// <summary>
    /// Set by "quit" and cleared by Init. The caller reads it to stop feeding commands.
    /// </summary>
    public static bool Quitting { get; private set; }

    /// <summary>
    /// Screen size and build type, and (once a process) every scene and resource of the Registry.
    /// </summary>
    public static void Init(int width, int height, bool release)
    {
        EngineHost.SetScreen(width, height);
        // A release build is the only case in which DebugBuild is false.
        EngineHost.DebugBuild = release == false;
        if (registered == false)
        {
            registered = true;
            Registry.RegisterAll();
        }

        // Resets the per-run state, so a new Init does not inherit a pending quit or a held press
        // from an earlier run.
        Quitting = false;
        pressed = null;
    }

    /// <summary>
    /// Opens the first scene as the player does and runs its first frame.
    /// </summary>
    public static string Start(string scene)
    {
        EngineHost.LoadScene(scene);
        // Running one frame straight after loading lets the scene's objects get their first frame
        // before any command reaches them.
        EngineHost.Frame();
        return string.Empty;
    }

    public static string Run(string command)
    {
        // A null command counts as empty. Blank lines and lines starting with '#' are comments, so
        // they run no frame and return nothing.
        var line = (command ?? string.Empty).Trim();
        if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
        {
            return string.Empty;
        }

        // Only the first space splits the line, so names may contain spaces. For example, "Click
        // Play Button" gives verb "click" and arg "Play Button".
        var space = line.IndexOf(' ');
        var verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
        var arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();

        switch (verb)
        {
            case "click":
                // Tap makes the checks and runs the frame. The lambda says only what to send once
                // the object qualifies.
                return Tap(arg, "click", go => go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver));
            case "press":
                return Tap(arg, "press", go =>
                {
                    // The object is recorded before OnPress is sent, so a later "drag" or
                    // "release" command refers to it.
                    pressed = go;
                    go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                });
            case "drag":
                // If nothing is pressed, OnDragOver receives null.
                return Tap(arg, "drag", go => go.SendMessage("OnDragOver", pressed, SendMessageOptions.DontRequireReceiver));
            case "release":
                // A release with nothing pressed still runs one frame, so timing matches a real
                // release.
                if (pressed != null)
                {
                    pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                }

                pressed = null;
                return Frames(1);
            case "touch":
                {
                    // Exactly two numbers are required. They are parsed with the invariant
                    // culture, so "1,5" is rejected and "1.5" is accepted.
                    var parts = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    float x, y;
                    if (parts.Length != 2 || TryFloat(parts[0], out x) == false || TryFloat(parts[1], out y) == false)
                    {
                        return "touch wants X Y (screen pixels)";
                    }

                    EngineHost.SetTouch(new Vector2(x, y));
                    return Frames(1);
                }
            case "lift":
                EngineHost.Lift();
                return Frames(1);
            case "key":
                {
                    KeyCode key;
                    // The parse ignores case. Enum.TryParse also accepts numeric strings, so "27"
                    // parses too.
                    if (Enum.TryParse(arg, true, out key) == false)
                    {
                        return string.Format("no key '{0}' (e.g. Escape, LeftArrow, RightArrow)", arg);
                    }

                    EngineHost.PressKey(key);
                    return Frames(1);
                }
            case "wheel":
                {
                    float delta;
                    if (TryFloat(arg, out delta) == false)
                    {
                        return "wheel wants a number";
                    }

                    EngineHost.SetWheel(delta);
                    return Frames(1);
                }
            case "focus":
            case "pause":
                {
                    // The comparison is case-sensitive, so only lowercase "on" or "off" is
                    // accepted.
                    if (arg != "on" && arg != "off")
                    {
                        return verb + " wants on or off";
                    }

                    // The message goes to every object with a bool argument: true for "on", false
                    // for "off".
                    EngineHost.SendToAll(verb == "focus" ? "OnApplicationFocus" : "OnApplicationPause", arg == "on");
                    return Frames(1);
                }
            case "wait":
                {
                    float seconds;
                    if (TryFloat(arg, out seconds) == false || seconds < 0)
                    {
                        return "wait wants seconds";
                    }

                    // Seconds are turned into whole frames, rounding up, with at least one frame.
                    // With a frame time of 0.02 s, "wait 0.1" gives ceil(5 − 0.001) = 5. The 0.001
                    // keeps a float error such as 5.0000001 from becoming 6. "wait 0" gives max(1,
                    // 0) = 1.
                    return Frames(Math.Max(1, (int)Math.Ceiling(seconds / EngineHost.FrameTime - 0.001f)));
                }
            case "gui":
                {
                    // The frame runs first, so GuiText holds what that frame drew. Each entry is
                    // prefixed "gui: ".
                    EngineHost.Frame();
                    var text = EngineHost.GuiText;
                    return text.Count == 0 ? "gui: nothing drawn" : string.Join("\n", text.Select(t => "gui: " + t));
                }
            case "show":
                {
                    // A frame runs before the hierarchy is read. An empty arg shows every root.
                    EngineHost.Frame();
                    return Show(arg.Length == 0 ? null : arg);
                }
            case "quit":
                // Quit runs no frame and only raises the flag.
                Quitting = true;
                return string.Empty;
            default:
                // An unknown verb runs no frame.
                return string.Format("unknown command '{0}' (click, press, drag, release, touch, lift, key, wheel, focus, pause, wait, gui, show, quit)", verb);
        }
    }

    /// <summary>
    /// Runs frames; several commands end in one.
    /// </summary>
    public static string Frames(int count)
    {
        // A count of zero or less runs no frame. Run's callers always pass at least one.
        for (var i = 0; i < count; i++)
        {
            EngineHost.Frame();
        }

        return string.Empty;
    }

    /// <summary>
    /// NGUI reaches only objects that have an enabled collider; anything else is told why not.
    /// </summary>
    private static string Tap(string name, string verb, Action<GameObject> send)
    {
        // An empty name or an object that is not found returns at once with no frame. A found
        // object without a usable collider still uses up one frame, as a tap that hits nothing
        // would.
        if (name.Length == 0)
        {
            return verb + " wants an object's name";
        }

        var go = Find(name);
        if (go == null)
        {
            return string.Format("{0}: no active object '{1}'", verb, name);
        }

        // GetComponent returns the first Collider on the object. Only that collider's enabled flag
        // is checked.
        var collider = go.GetComponent<Collider>();
        if (collider == null)
        {
            EngineHost.Frame();
            return string.Format("{0}: '{1}' has no collider, NGUI sends it nothing", verb, name);
        }

        if (collider.enabled == false)
        {
            EngineHost.Frame();
            return string.Format("{0}: '{1}' has its collider off, NGUI sends it nothing", verb, name);
        }

        // The send is passed to EngineHost.Frame as a callback, so it happens as part of that
        // frame and not before it.
        EngineHost.Frame(() => send(go));
        return string.Empty;
    }

    #region Finding

    /// <summary>
    /// An active object by name, by "name#k" (the k-th active one of that name from 0, in
    /// hierarchy order) or by path "a/b/c" (the end of its path from the root); null if none.
    /// </summary>
    public static GameObject Find(string name)
    {
        var index = 0;
        var hash = name.LastIndexOf('#');
        // "hash > 0" keeps a name that starts with '#' whole. A suffix that is not an integer, as
        // in "Item#a", leaves the full string as the name with index 0. "Button#1" gives the
        // second active "Button".
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
        {
            name = name.Substring(0, hash);
        }
        else
        {
            index = 0;
        }

        var found = FindAll(name);
        // A negative suffix such as "#-1" parses but fails the range check, so the result is null.
        return index >= 0 && index < found.Count ? found[index] : null;
    }

    /// <summary>
    /// Every active object that the name or path names, in hierarchy order.
    /// </summary>
    public static List<GameObject> FindAll(string name)
    {
        // Any '/' switches to path matching. Otherwise the object's name must match exactly. The
        // results keep the order of EngineHost.AllObjects.
        var path = name.Contains('/');
        return EngineHost.AllObjects
            .Where(go => go != null && go.activeInHierarchy)
            .Where(go => path ? PathMatches(go, name) : go.name == name)
            .ToList();
    }

    public static string PathOf(GameObject go)
    {
        // Walks up the parents, prepending each name, so a leaf under Root/Panel gives
        // "Root/Panel/Leaf".
        var path = go.name;
        for (var t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }

        return path;
    }

    private static bool PathMatches(GameObject go, string path)
    {
        var full = PathOf(go);
        // The leading "/" anchors the match at a name boundary. "Panel/OK" and "Root/Panel/OK"
        // both match "Root/Panel/OK", but "anel/OK" does not.
        return full == path || full.EndsWith("/" + path, StringComparison.Ordinal);
    }

    #endregion

    #region Show

    /// <summary>
    /// The active hierarchy under that object (every root if none), one object a line.
    /// </summary>
    public static string Show(string name = null)
    {
        var text = new StringBuilder();
        if (name == null)
        {
            // The roots are copied to a list before iterating.
            foreach (var root in EngineHost.RootObjects.ToList())
            {
                ShowObject(text, root, 0);
            }

            // The screen sleep setting is reported only in the whole-scene view. The two special
            // constants get words, and any other value is shown as seconds.
            var sleep = Screen.sleepTimeout;
            text.Append("screen sleep: ").Append(sleep == SleepTimeout.NeverSleep ? "never" : sleep == SleepTimeout.SystemSetting ? "system setting" : sleep + " s").Append('\n');
        }
        else
        {
            var go = Find(name);
            if (go == null)
            {
                return string.Format("show: no active object '{0}'", name);
            }

            ShowObject(text, go, 0);
        }

        // Drops the newline after the last object line.
        return text.ToString().TrimEnd('\n');
    }

    private static void ShowObject(StringBuilder text, GameObject go, int depth)
    {
        // An inactive object is skipped along with its whole subtree, including the starting
        // object itself.
        if (go == null || go.activeInHierarchy == false)
        {
            return;
        }

        // Each level of depth indents the line by two spaces.
        text.Append(' ', depth * 2).Append(Describe(go)).Append('\n');
        for (var i = 0; i < go.transform.childCount; i++)
        {
            ShowObject(text, go.transform.GetChild(i).gameObject, depth + 1);
        }
    }

    /// <summary>
    /// One line: name, screen position and what the object shows.
    /// </summary>
    public static string Describe(GameObject go)
    {
        var parts = new List<string> { go.name };

        // The position is reported only when some camera is found, as rounded screen pixels.
        var camera = RenderingCamera(go);
        if (camera != null)
        {
            var p = camera.WorldToScreenPoint(go.transform.position);
            parts.Add(string.Format(CultureInfo.InvariantCulture, "@({0},{1})", Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y)));
        }

        var label = go.GetComponent<UILabel>();
        if (label != null)
        {
            // Newlines are escaped so that the label stays on its object's single line.
            parts.Add("label \"" + (label.text ?? string.Empty).Replace("\n", "\\n") + "\"");
        }

        var sprite = go.GetComponent<UISprite>();
        if (sprite != null)
        {
            parts.Add("sprite " + (string.IsNullOrEmpty(sprite.spriteName) ? "(none)" : sprite.spriteName));
        }

        var uiTexture = go.GetComponent<UITexture>();
        if (uiTexture != null)
        {
            var texture = uiTexture.mainTexture;
            parts.Add("texture " + (texture != null ? texture.name : "(none)"));
            parts.Add(Pixels(texture));
        }

        var sprite2D = go.GetComponent<UI2DSprite>();
        if (sprite2D != null)
        {
            parts.Add("texture " + (sprite2D.sprite2D != null ? sprite2D.sprite2D.name : "(none)"));
        }

        var widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "{0}x{1}", widget.width, widget.height));
            parts.Add("depth " + widget.depth);
            var color = widget.color;
            // The colour is listed only when some channel is below white, and alpha only when it
            // is below 1. The hex here never carries alpha.
            if (color.r < 1f || color.g < 1f || color.b < 1f)
            {
                parts.Add("colour " + Hex(color, false));
            }

            if (color.a < 1f)
            {
                parts.Add(string.Format(CultureInfo.InvariantCulture, "alpha {0:0.##}", color.a));
            }
        }

        var collider = go.GetComponent<Collider>();
        if (collider != null)
        {
            parts.Add(collider.enabled ? "collider on" : "collider off");
        }

        var source = go.GetComponent<AudioSource>();
        // With a clip, the line shows its name, time, length and volume. A source that is playing
        // with no clip set is reported as a one-shot.
        if (source != null && source.isPlaying && source.clip != null)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "plays {0} {1:0.0}s/{2:0.0}s volume {3:0.##}", source.clip.name, source.time, source.clip.length, source.volume));
        }
        else if (source != null && source.isPlaying)
        {
            parts.Add("plays a one-shot");
        }

        var animation = go.GetComponent<Animation>();
        // Only the state of the animation's default clip is shown.
        var state = animation != null && animation.clip != null ? animation[animation.clip.name] : null;
        if (state != null)
        {
            parts.Add(string.Format(CultureInfo.InvariantCulture, "animation {0} {1:0.0}s/{2:0.0}s", state.name, state.time, state.length));
        }

        var cam = go.GetComponent<Camera>();
        if (cam != null)
        {
            parts.Add(cam.orthographic ? string.Format(CultureInfo.InvariantCulture, "camera ortho {0:0.###}", cam.orthographicSize) : "camera");
            if (cam.targetTexture != null)
            {
                parts.Add("renders to " + cam.targetTexture.name);
                parts.Add(Pixels(cam.targetTexture));
            }
        }

        // Empty parts are dropped, for example when Pixels cannot read a texture.
        return string.Join(" ", parts.Where(p => string.IsNullOrEmpty(p) == false));
    }

    /// <summary>
    /// The camera that draws the object: the NGUI camera of its UI root, else Camera.main.
    /// </summary>
    public static Camera RenderingCamera(GameObject go)
    {
        // Walks up from the object itself to the first UIRoot ancestor that holds a camera. A
        // camera on a UICamera object is preferred to any other child camera. A UIRoot with no
        // camera is passed over for higher ancestors, and Camera.main is the last resort.
        for (var t = go.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<UIRoot>() != null)
            {
                var uiCamera = t.GetComponentInChildren<UICamera>();
                if (uiCamera != null && uiCamera.GetComponent<Camera>() != null)
                {
                    return uiCamera.GetComponent<Camera>();
                }

                var camera = t.GetComponentInChildren<Camera>();
                if (camera != null)
                {
                    return camera;
                }
            }
        }

        return Camera.main;
    }

    /// <summary>
    /// The pixels that are neither clear nor white, by colour, most first.
    /// </summary>
    public static string Pixels(Texture texture)
    {
        Color[] pixels = null;
        var texture2D = texture as Texture2D;
        var renderTexture = texture as RenderTexture;
        // Only Texture2D and RenderTexture are read. Any other texture, or null, yields an empty
        // string.
        if (texture2D != null)
        {
            pixels = texture2D.GetPixels();
        }
        else if (renderTexture != null)
        {
            pixels = renderTexture.GetPixels();
        }

        if (pixels == null)
        {
            return string.Empty;
        }

        var counts = new Dictionary<string, int>();
        var painted = 0;
        foreach (var c in pixels)
        {
            // Fully transparent pixels are skipped, and so are pixels whose three colour channels
            // are all at least 1.
            if (c.a <= 0f || (c.r >= 1f && c.g >= 1f && c.b >= 1f))
            {
                continue;
            }

            painted++;
            // Alpha is part of the key when the pixel is not opaque, so one RGB at two alphas
            // counts as two colours.
            var hex = Hex(c, true);
            int n;
            counts.TryGetValue(hex, out n);
            counts[hex] = n + 1;
        }

        var text = string.Format(CultureInfo.InvariantCulture, "pixels {0}x{1} painted {2}", texture.width, texture.height, painted);
        if (painted > 0)
        {
            // Sorting by count, then by key in ordinal order, keeps the output stable. With 8
            // colours, six are listed followed by ", 2 more colours".
            var top = counts.OrderByDescending(p => p.Value).ThenBy(p => p.Key, StringComparer.Ordinal).ToList();
            text += ": " + string.Join(", ", top.Take(6).Select(p => p.Key + " x" + p.Value));
            if (top.Count > 6)
            {
                text += string.Format(CultureInfo.InvariantCulture, ", {0} more colours", top.Count - 6);
            }
        }

        return text;
    }

    public static string Hex(Color c, bool alphaWhenNotOpaque)
    {
        // Each channel is scaled to 0–255, rounded and clamped. Color(1, 0.5, 0, 0.5) gives
        // "#FF8000", and with alpha requested, "#FF800080".
        Func<float, int> b = v => Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255);
        var hex = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", b(c.r), b(c.g), b(c.b));
        if (alphaWhenNotOpaque && b(c.a) < 255)
        {
            hex += b(c.a).ToString("X2", CultureInfo.InvariantCulture);
        }

        return hex;
    }

    #endregion

    private static bool TryFloat(string text, out float value)
    {
        // The invariant culture makes "0.5" parse in any locale. NumberStyles.Float also allows a
        // sign and an exponent.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
