// Stand-in for NGUI's NGUITools and NGUIMath helpers (plug-in stand-in; see README).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// The volume of NGUI's UI sounds, kept in PlayerPrefs under "Sound" (1 when unset).
    /// </summary>
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
    }

    /// <summary>
    /// Plays the clip once, at the UI sound volume, through the AudioSource of the main camera (or
    /// of the first camera), adding one there when it has none.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip)
    {
        float volume = soundVolume;
        if (clip == null || volume <= 0.01f)
        {
            return null;
        }
        Camera cam = Camera.main;
        if (cam == null)
        {
            cam = Object.FindObjectOfType(typeof(Camera)) as Camera;
        }
        if (cam == null || !cam.gameObject.activeInHierarchy)
        {
            return null;
        }
        AudioSource source = cam.GetComponent<AudioSource>();
        if (source == null)
        {
            source = cam.gameObject.AddComponent<AudioSource>();
        }
        source.PlayOneShot(clip, volume);
        return source;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// The component T on the object or the nearest of its parents.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? FindInParents<T>(go.transform) : null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        while (trans != null)
        {
            T comp = trans.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
            trans = trans.parent;
        }
        return null;
    }
}

public static class NGUIMath
{
    /// <summary>
    /// Where the pivot lies in a rectangle: (0, 0) bottom-left, (1, 1) top-right.
    /// </summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom)
        {
            v.x = 0.5f;
        }
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
        {
            v.x = 1f;
        }
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right)
        {
            v.y = 0.5f;
        }
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
        {
            v.y = 1f;
        }
        return v;
    }

    /// <summary>
    /// The share of the way a spring of that strength covers in deltaTime (NGUI's millisecond
    /// steps).
    /// </summary>
    public static float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f)
        {
            deltaTime = 1f;
        }
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float step = 0.001f * strength;
        float cumulative = 0f;
        for (int i = 0; i < ms; ++i)
        {
            cumulative = Mathf.Lerp(cumulative, 1f, step);
        }
        return cumulative;
    }

    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    /// <summary>
    /// The box around the active widgets under content, in relativeTo's local space.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
    {
        List<UIWidget> widgets = new List<UIWidget>();
        Collect(content, widgets);
        bool any = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget w in widgets)
        {
            foreach (Vector3 wc in w.worldCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(wc);
                if (!any)
                {
                    min = p;
                    max = p;
                    any = true;
                }
                else
                {
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
            }
        }
        if (!any)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        Bounds b = new Bounds(min, Vector3.zero);
        b.Encapsulate(max);
        return b;
    }

    private static void Collect(Transform t, List<UIWidget> widgets)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        foreach (UIWidget w in t.GetComponents<UIWidget>())
        {
            if (w.enabled)
            {
                widgets.Add(w);
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Collect(t.GetChild(i), widgets);
        }
    }
}
