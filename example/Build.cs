// The host's part: stands in for the Unity editor: builds objects and sets serialized fields as a saved scene or prefab holds them, with blank placeholder art.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Helpers for example/Scenes: objects, components with their serialized fields (set by name,
/// private ones too), NGUI widgets, a UI root with its camera, silent clips and placeholder
/// atlases and fonts registered under the Resources paths that the code loads.
/// </summary>
public static class Build
{
    /// <summary>
    /// The layer that NGUI's objects are on (Unity's built-in "UI" layer).
    /// </summary>
    public const int UiLayer = 5;

    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    private static readonly Dictionary<string, UIAtlas> atlases = new Dictionary<string, UIAtlas>();

    private static readonly Dictionary<string, UIFont> fonts = new Dictionary<string, UIFont>();

    #region Objects and fields

    /// <summary>
    /// A new object under parent (its layer taken from the parent, as the editor does), at that local position.
    /// </summary>
    public static GameObject Object(string name, Transform parent = null, Vector3? localPos = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.layer = parent.gameObject.layer;
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
        }

        if (localPos.HasValue)
        {
            go.transform.localPosition = localPos.Value;
        }

        return go;
    }

    public static GameObject Object(string name, GameObject parent, Vector3? localPos = null)
    {
        return Object(name, parent != null ? parent.transform : null, localPos);
    }

    /// <summary>
    /// Adds T (or takes the T that the object has, e.g. one that [RequireComponent] added) and
    /// sets its fields. For a second component of one type call go.AddComponent and Set.
    /// </summary>
    public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
    {
        var component = go.GetComponent<T>();
        if (component == null || component.GetType() != typeof(T))
        {
            component = go.AddComponent<T>();
        }

        return Set(component, fields);
    }

    /// <summary>
    /// Sets fields by name as the inspector does: a field of the type or its bases (private ones
    /// too), else a settable property, else a field whose name differs only in case.
    /// </summary>
    public static T Set<T>(T target, params (string field, object value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            SetMember(target, field, value);
        }

        return target;
    }

    public static T Set<T>(T target, string field, object value)
    {
        SetMember(target, field, value);
        return target;
    }

    public static object Get(object target, string field)
    {
        var info = FindField(target.GetType(), field);
        if (info != null)
        {
            return info.GetValue(target);
        }

        var property = target.GetType().GetProperty(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (property == null)
        {
            throw new ArgumentException(string.Format("{0} has no field '{1}'", target.GetType().Name, field));
        }

        return property.GetValue(target);
    }

    /// <summary>
    /// A new instance of a (possibly private, [Serializable]) class with those fields set.
    /// </summary>
    public static object New(Type type, params (string field, object value)[] fields)
    {
        var value = Activator.CreateInstance(type, true);
        return Set(value, fields);
    }

    public static T New<T>(params (string field, object value)[] fields)
    {
        return (T)New(typeof(T), fields);
    }

    /// <summary>
    /// Appends a new element, of the list field's element type, with those fields set.
    /// </summary>
    public static object Item(object target, string listField, params (string field, object value)[] fields)
    {
        var info = FindField(target.GetType(), listField);
        if (info == null)
        {
            throw new ArgumentException(string.Format("{0} has no field '{1}'", target.GetType().Name, listField));
        }

        var list = (IList)info.GetValue(target);
        if (list == null)
        {
            list = (IList)Activator.CreateInstance(info.FieldType);
            info.SetValue(target, list);
        }

        var item = New(ElementType(info.FieldType), fields);
        list.Add(item);
        return item;
    }

    private static void SetMember(object target, string name, object value)
    {
        var type = target.GetType();
        var field = FindField(type, name);
        if (field != null)
        {
            field.SetValue(target, Convert(value, field.FieldType));
            return;
        }

        var property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (property != null && property.CanWrite)
        {
            property.SetValue(target, Convert(value, property.PropertyType));
            return;
        }

        for (var t = type; t != null; t = t.BaseType)
        {
            field = t.GetFields(Members).FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            if (field != null)
            {
                field.SetValue(target, Convert(value, field.FieldType));
                return;
            }
        }

        throw new ArgumentException(string.Format("{0} has no field '{1}'", type.Name, name));
    }

    private static FieldInfo FindField(Type type, string name)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var field = t.GetField(name, Members);
            if (field != null)
            {
                return field;
            }
        }

        return null;
    }

    private static Type ElementType(Type listType)
    {
        return listType.IsArray ? listType.GetElementType() : listType.GetGenericArguments()[0];
    }

    /// <summary>
    /// Numbers to the field's number type, names to enums, sequences to the field's list or array.
    /// </summary>
    private static object Convert(object value, Type type)
    {
        if (value == null || type.IsInstanceOfType(value))
        {
            return value;
        }

        if (type.IsEnum)
        {
            return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
        }

        if ((type.IsArray || typeof(IList).IsAssignableFrom(type) && type.IsGenericType) && value is IEnumerable && value is string == false)
        {
            var element = ElementType(type);
            var items = ((IEnumerable)value).Cast<object>().Select(v => Convert(v, element)).ToList();
            if (type.IsArray)
            {
                var array = Array.CreateInstance(element, items.Count);
                for (var i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }

                return array;
            }

            var list = (IList)Activator.CreateInstance(type);
            foreach (var item in items)
            {
                list.Add(item);
            }

            return list;
        }

        if (value is GameObject && typeof(Component).IsAssignableFrom(type))
        {
            return ((GameObject)value).GetComponent(type);
        }

        if (value is Component && type == typeof(GameObject))
        {
            return ((Component)value).gameObject;
        }

        return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    #endregion

    #region Prefabs and resources

    /// <summary>
    /// A prefab (an asset: no messages, not in the scene), registered under that Resources path
    /// when one is given.
    /// </summary>
    public static GameObject Prefab(string name, Action<GameObject> build, string resourcePath = null)
    {
        var prefab = EngineHost.CreatePrefab(name, build);
        if (resourcePath != null)
        {
            EngineHost.RegisterResource(resourcePath, prefab);
        }

        return prefab;
    }

    /// <summary>
    /// A silent clip of that length, as a placeholder for a sound.
    /// </summary>
    public static AudioClip Clip(string name, float seconds)
    {
        const int frequency = 44100;
        var clip = AudioClip.Create(name, Mathf.Max(1, Mathf.RoundToInt(seconds * frequency)), 1, frequency, false, false);
        clip.name = name;
        return clip;
    }

    /// <summary>
    /// The placeholder atlas at that Resources path (a UIAtlas prefab): blank sprites of those
    /// names and sizes. Called again for the same path it adds the sprites that it lacks, so each
    /// scene can ask for the sprites that its code names.
    /// </summary>
    public static UIAtlas Atlas(string path, params (string name, int width, int height)[] sprites)
    {
        UIAtlas atlas;
        if (atlases.TryGetValue(path, out atlas) == false)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            var prefab = Prefab(name, go => go.AddComponent<UIAtlas>(), path);
            atlas = prefab.GetComponent<UIAtlas>();
            atlases.Add(path, atlas);
        }

        foreach (var (spriteName, width, height) in sprites)
        {
            if (atlas.GetSprite(spriteName) == null)
            {
                atlas.AddSprite(spriteName, width, height);
            }
        }

        return atlas;
    }

    /// <summary>
    /// The placeholder bitmap font at that Resources path (a UIFont prefab).
    /// </summary>
    public static UIFont Font(string path)
    {
        UIFont font;
        if (fonts.TryGetValue(path, out font) == false)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            font = Prefab(name, go => go.AddComponent<UIFont>(), path).GetComponent<UIFont>();
            fonts.Add(path, font);
        }

        return font;
    }

    #endregion

    #region NGUI

    /// <summary>
    /// A UI root as NGUI makes it: "UI Root" (UIRoot of fixed height, UIPanel, and the project's
    /// AspectController when the scene has it) holding "Camera" (orthographic size 1, UICamera,
    /// tagged MainCamera when mainCamera). Widgets go under the root, in virtual pixels.
    /// </summary>
    public static UIRoot UiRoot(string name = "UI Root", bool aspectController = true, int manualHeight = 2048, bool mainCamera = true)
    {
        var go = Object(name);
        go.layer = UiLayer;
        var root = go.AddComponent<UIRoot>();
        root.scalingStyle = UIRoot.Scaling.FixedSize;
        root.manualHeight = manualHeight;
        go.AddComponent<UIPanel>();
        if (aspectController)
        {
            go.AddComponent<Veltevia.UI.AspectController>();
        }

        var cameraObject = Object("Camera", go.transform);
        if (mainCamera)
        {
            cameraObject.tag = "MainCamera";
        }

        var camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 1f;
        camera.nearClipPlane = -10f;
        camera.farClipPlane = 10f;
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = Color.white;
        camera.cullingMask = 1 << UiLayer;
        cameraObject.AddComponent<UICamera>();
        return root;
    }

    /// <summary>
    /// The camera of a UI root made by UiRoot.
    /// </summary>
    public static Camera UiCamera(UIRoot root)
    {
        return root.GetComponentInChildren<Camera>();
    }

    public static UISprite Sprite(Transform parent, string name, UIAtlas atlas, string spriteName, int width, int height, Vector3? localPos = null, int depth = 0)
    {
        var sprite = Object(name, parent, localPos).AddComponent<UISprite>();
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        sprite.width = width;
        sprite.height = height;
        sprite.depth = depth;
        return sprite;
    }

    public static UILabel Label(Transform parent, string name, UIFont font, string text, int size, Vector3? localPos = null, int depth = 0)
    {
        var label = Object(name, parent, localPos).AddComponent<UILabel>();
        label.bitmapFont = font;
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        label.fontSize = size;
        label.text = text;
        label.depth = depth;
        return label;
    }

    /// <summary>
    /// The main camera's Drawing with its canvas: a UITexture of the screen's width in a "Paint" panel.
    /// </summary>
    public static Drawing Canvas(UIRoot root, int depth = 0)
    {
        var panel = Object("Paint", root.transform).AddComponent<UIPanel>();
        var canvas = Object("Canvas", panel.transform).AddComponent<UITexture>();
        canvas.width = 1536;
        canvas.depth = depth;
        return Add<Drawing>(UiCamera(root).gameObject,
            ("brushMat", new Material(Shader.Find("Brush"))), ("root", root), ("clearTexture", new Texture2D(4, 4)), ("uirenderText", canvas), ("panel", panel));
    }

    /// <summary>
    /// A box collider of that size, centred on the object (as NGUI's "Add Collider" for a centred widget).
    /// </summary>
    public static BoxCollider Collider(GameObject go, float width, float height, Vector3? center = null)
    {
        var collider = go.AddComponent<BoxCollider>();
        collider.size = new Vector3(width, height, 0f);
        collider.center = center ?? Vector3.zero;
        return collider;
    }

    #endregion
}
