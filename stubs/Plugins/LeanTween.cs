// Stand-in for LeanTween: LeanTween, LTDescr, LeanTweenType and the hidden object that runs the tweens (plug-in stand-in; see README).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    easeInOutSine,
    easeOutBack,
}

/// <summary>
/// One running tween: what it moves, from and to, over how long, with which ease and callbacks.
/// </summary>
public class LTDescr
{
    public enum Action
    {
        MoveLocalY,
        Scale,
    }

    public GameObject gameObject;
    public Transform trans;
    public Action type;
    public float time;
    public float passed;
    /// <summary>
    /// Every tween of the app sets its ease.
    /// </summary>
    public LeanTweenType tweenType;
    public bool hasInitiliazed;

    public Vector3 from;
    public Vector3 to;

    /// <summary>
    /// Called each frame with the tweened value (for moves along one axis, the value itself; for
    /// vector tweens, the eased ratio).
    /// </summary>
    public System.Action<float> onUpdateFloat;
    public System.Action onComplete;

    public LTDescr(GameObject go, Action type, Vector3 to, float time)
    {
        gameObject = go;
        trans = go != null ? go.transform : null;
        this.type = type;
        this.to = to;
        this.time = time;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        tweenType = easeType;
        return this;
    }

    /// <summary>
    /// Reads the start value from the object when the tween starts.
    /// </summary>
    internal void Init()
    {
        hasInitiliazed = true;
        if (trans == null)
        {
            return;
        }
        from = type == Action.MoveLocalY ? new Vector3(trans.localPosition.y, 0f, 0f) : trans.localScale;
    }

    /// <summary>
    /// Applies the tween at ratio (0..1 of its time) and calls onUpdate.
    /// </summary>
    internal void Apply(float ratio)
    {
        float eased = LeanTween.Ease(tweenType, ratio);
        float val = from.x + (to.x - from.x) * eased;
        Vector3 vec = from + (to - from) * eased;
        if (trans != null)
        {
            Vector3 p = trans.localPosition;
            if (type == Action.MoveLocalY)
            {
                trans.localPosition = new Vector3(p.x, val, p.z);
            }
            else
            {
                trans.localScale = vec;
            }
        }
        if (onUpdateFloat != null)
        {
            onUpdateFloat(type == Action.MoveLocalY ? val : eased);
        }
    }
}

/// <summary>
/// Tweens that a hidden object (made on first use, kept across scene loads) runs every frame.
/// </summary>
public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static LeanTweenRunner runner;

    private static LTDescr Push(LTDescr d)
    {
        if (runner == null)
        {
            // A new world (the old runner destroyed) starts with no tweens.
            tweens.Clear();
            GameObject go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTweenRunner>();
        }
        tweens.Add(d);
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Action.Scale, to, time));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Action.MoveLocalY, new Vector3(to, 0f, 0f), time));
    }

    /// <summary>
    /// Advances every tween by dt: takes its start value, applies the eased value, and at the end
    /// removes it and calls its completion callback.
    /// </summary>
    internal static void Update(float dt)
    {
        LTDescr[] current = tweens.ToArray();
        foreach (LTDescr d in current)
        {
            if (!tweens.Contains(d))
            {
                continue;
            }
            if (d.gameObject == null)
            {
                // Its object was destroyed: the tween ends without callbacks.
                tweens.Remove(d);
                continue;
            }
            d.passed += dt;
            if (!d.hasInitiliazed)
            {
                d.Init();
            }
            float ratio = d.time > 0f ? Mathf.Clamp01(d.passed / d.time) : 1f;
            try
            {
                d.Apply(ratio);
                if (ratio >= 1f)
                {
                    tweens.Remove(d);
                    if (d.onComplete != null)
                    {
                        d.onComplete();
                    }
                }
            }
            catch (Exception ex)
            {
                tweens.Remove(d);
                Debug.LogException(ex);
            }
        }
    }

    /// <summary>
    /// Robert Penner's easing equations, t from 0 to 1.
    /// </summary>
    public static float Ease(LeanTweenType type, float t)
    {
        if (type == LeanTweenType.easeInOutSine)
        {
            return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
        }
        const float s = 1.70158f;
        float u = t - 1f;
        return u * u * ((s + 1f) * u + s) + 1f;
    }
}

/// <summary>
/// The hidden engine-driven object that advances LeanTween's tweens every frame.
/// </summary>
public class LeanTweenRunner : MonoBehaviour
{
    void Update()
    {
        LeanTween.Update(Time.deltaTime);
    }
}
