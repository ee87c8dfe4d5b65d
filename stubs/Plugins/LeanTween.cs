// Stand-in for LeanTween: LeanTween, LTDescr, LeanTweenType and the hidden object that runs the tweens (plug-in stand-in; see README).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    notUsed,
    linear,
    easeOutQuad,
    easeInQuad,
    easeInOutQuad,
    easeInCubic,
    easeOutCubic,
    easeInOutCubic,
    easeInQuart,
    easeOutQuart,
    easeInOutQuart,
    easeInQuint,
    easeOutQuint,
    easeInOutQuint,
    easeInSine,
    easeOutSine,
    easeInOutSine,
    easeInExpo,
    easeOutExpo,
    easeInOutExpo,
    easeInCirc,
    easeOutCirc,
    easeInOutCirc,
    easeInBounce,
    easeOutBounce,
    easeInOutBounce,
    easeInBack,
    easeOutBack,
    easeInOutBack,
    easeInElastic,
    easeOutElastic,
    easeInOutElastic,
    punch,
    once,
    clamp,
    pingPong,
}

/// <summary>
/// One running tween: what it moves, from and to, over how long, with which ease and callbacks.
/// </summary>
public class LTDescr
{
    public enum Action
    {
        Value,
        MoveLocalX,
        MoveLocalY,
        MoveLocalZ,
        MoveLocal,
        Move,
        Scale,
        RotateLocal,
    }

    private static int nextId;

    public readonly int id;
    public GameObject gameObject;
    public Transform trans;
    public Action type;
    public float time;
    public float delay;
    public float passed;
    public LeanTweenType tweenType = LeanTweenType.linear;
    public bool hasInitiliazed;
    public bool toggle = true;

    public Vector3 from;
    public Vector3 to;

    /// <summary>
    /// Called each frame with the tweened value (for moves along one axis and value tweens, the
    /// value itself; for vector tweens, the eased ratio).
    /// </summary>
    public System.Action<float> onUpdateFloat;
    public System.Action<Vector3> onUpdateVector3;
    public System.Action onComplete;
    public System.Action<object> onCompleteObject;
    public object onCompleteParam;

    internal bool fromSet;

    public LTDescr(GameObject go, Action type, Vector3 to, float time)
    {
        id = ++nextId;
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

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setTime(float time)
    {
        this.time = time;
        return this;
    }

    public LTDescr setFrom(Vector3 from)
    {
        this.from = from;
        fromSet = true;
        return this;
    }

    public LTDescr setFrom(float from)
    {
        return setFrom(new Vector3(from, 0f, 0f));
    }

    public LTDescr setOnComplete(System.Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(System.Action<object> onComplete)
    {
        onCompleteObject = onComplete;
        return this;
    }

    public LTDescr setOnComplete(System.Action<object> onComplete, object onCompleteParam)
    {
        onCompleteObject = onComplete;
        this.onCompleteParam = onCompleteParam;
        return this;
    }

    public LTDescr setOnCompleteParam(object onCompleteParam)
    {
        this.onCompleteParam = onCompleteParam;
        return this;
    }

    public LTDescr setOnUpdate(System.Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(System.Action<Vector3> onUpdate)
    {
        onUpdateVector3 = onUpdate;
        return this;
    }

    /// <summary>
    /// Reads the start value from the object when the tween starts (after its delay).
    /// </summary>
    internal void Init()
    {
        hasInitiliazed = true;
        if (fromSet || trans == null)
        {
            return;
        }
        switch (type)
        {
            case Action.MoveLocalX:
                from = new Vector3(trans.localPosition.x, 0f, 0f);
                break;
            case Action.MoveLocalY:
                from = new Vector3(trans.localPosition.y, 0f, 0f);
                break;
            case Action.MoveLocalZ:
                from = new Vector3(trans.localPosition.z, 0f, 0f);
                break;
            case Action.MoveLocal:
                from = trans.localPosition;
                break;
            case Action.Move:
                from = trans.position;
                break;
            case Action.Scale:
                from = trans.localScale;
                break;
            case Action.RotateLocal:
                from = trans.localEulerAngles;
                break;
        }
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
            switch (type)
            {
                case Action.MoveLocalX:
                    trans.localPosition = new Vector3(val, p.y, p.z);
                    break;
                case Action.MoveLocalY:
                    trans.localPosition = new Vector3(p.x, val, p.z);
                    break;
                case Action.MoveLocalZ:
                    trans.localPosition = new Vector3(p.x, p.y, val);
                    break;
                case Action.MoveLocal:
                    trans.localPosition = vec;
                    break;
                case Action.Move:
                    trans.position = vec;
                    break;
                case Action.Scale:
                    trans.localScale = vec;
                    break;
                case Action.RotateLocal:
                    trans.localEulerAngles = vec;
                    break;
            }
        }
        bool isFloat = type == Action.Value || type == Action.MoveLocalX || type == Action.MoveLocalY || type == Action.MoveLocalZ;
        if (onUpdateFloat != null)
        {
            onUpdateFloat(isFloat ? val : eased);
        }
        if (onUpdateVector3 != null)
        {
            onUpdateVector3(vec);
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

    /// <summary>
    /// The tweens under way.
    /// </summary>
    public static int tweensRunning
    {
        get { return tweens.Count; }
    }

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

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Action.MoveLocal, to, time));
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Action.Move, to, time));
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Action.MoveLocalX, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Action.MoveLocalY, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveLocalZ(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Action.MoveLocalZ, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Action.RotateLocal, to, time));
    }

    /// <summary>
    /// A number from `from` to `to`, handed to callOnUpdate each frame.
    /// </summary>
    public static LTDescr value(GameObject gameObject, System.Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = new LTDescr(gameObject, LTDescr.Action.Value, new Vector3(to, 0f, 0f), time);
        d.setFrom(from);
        d.onUpdateFloat = callOnUpdate;
        return Push(d);
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = new LTDescr(gameObject, LTDescr.Action.Value, new Vector3(to, 0f, 0f), time);
        d.setFrom(from);
        return Push(d);
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(d => d.gameObject == gameObject);
    }

    public static void cancel(int id)
    {
        tweens.RemoveAll(d => d.id == id);
    }

    public static void cancelAll()
    {
        tweens.Clear();
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(d => d.gameObject == gameObject);
    }

    /// <summary>
    /// Advances every tween by dt: waits out its delay, takes its start value, applies the eased
    /// value, and at the end removes it and calls its completion callbacks.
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
            if (d.passed < d.delay)
            {
                continue;
            }
            if (!d.hasInitiliazed)
            {
                d.Init();
            }
            float ratio = d.time > 0f ? Mathf.Clamp01((d.passed - d.delay) / d.time) : 1f;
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
                    if (d.onCompleteObject != null)
                    {
                        d.onCompleteObject(d.onCompleteParam);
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
        switch (type)
        {
            case LeanTweenType.easeInQuad: return t * t;
            case LeanTweenType.easeOutQuad: return -t * (t - 2f);
            case LeanTweenType.easeInOutQuad: return InOut(t, 2f);
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
            case LeanTweenType.easeInOutCubic: return InOut(t, 3f);
            case LeanTweenType.easeInQuart: return Mathf.Pow(t, 4f);
            case LeanTweenType.easeOutQuart: return 1f - Mathf.Pow(1f - t, 4f);
            case LeanTweenType.easeInOutQuart: return InOut(t, 4f);
            case LeanTweenType.easeInQuint: return Mathf.Pow(t, 5f);
            case LeanTweenType.easeOutQuint: return 1f - Mathf.Pow(1f - t, 5f);
            case LeanTweenType.easeInOutQuint: return InOut(t, 5f);
            case LeanTweenType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
            case LeanTweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
            case LeanTweenType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case LeanTweenType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case LeanTweenType.easeInOutExpo:
                if (t <= 0f || t >= 1f)
                {
                    return t;
                }
                return t < 0.5f ? 0.5f * Mathf.Pow(2f, 10f * (2f * t - 1f)) : 0.5f * (2f - Mathf.Pow(2f, -10f * (2f * t - 1f)));
            case LeanTweenType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case LeanTweenType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            case LeanTweenType.easeInOutCirc:
                return t < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * t * t)) : 0.5f * (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
            case LeanTweenType.easeInBounce: return 1f - BounceOut(1f - t);
            case LeanTweenType.easeOutBounce: return BounceOut(t);
            case LeanTweenType.easeInOutBounce: return t < 0.5f ? 0.5f * (1f - BounceOut(1f - 2f * t)) : 0.5f * BounceOut(2f * t - 1f) + 0.5f;
            case LeanTweenType.easeInBack:
                {
                    const float s = 1.70158f;
                    return t * t * ((s + 1f) * t - s);
                }
            case LeanTweenType.easeOutBack:
                {
                    const float s = 1.70158f;
                    float u = t - 1f;
                    return u * u * ((s + 1f) * u + s) + 1f;
                }
            case LeanTweenType.easeInOutBack:
                {
                    const float s = 1.70158f * 1.525f;
                    float u = 2f * t;
                    if (u < 1f)
                    {
                        return 0.5f * (u * u * ((s + 1f) * u - s));
                    }
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
            case LeanTweenType.easeInElastic:
                if (t <= 0f || t >= 1f)
                {
                    return t;
                }
                return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * Mathf.PI) / 0.3f);
            case LeanTweenType.easeOutElastic:
                if (t <= 0f || t >= 1f)
                {
                    return t;
                }
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
            case LeanTweenType.easeInOutElastic:
                if (t <= 0f || t >= 1f)
                {
                    return t;
                }
                return t < 0.5f ? 0.5f * Ease(LeanTweenType.easeInElastic, 2f * t) : 0.5f * Ease(LeanTweenType.easeOutElastic, 2f * t - 1f) + 0.5f;
            case LeanTweenType.punch:
                return Mathf.Sin(t * Mathf.PI * 2f) * (1f - t);
            default:
                return t;
        }
    }

    private static float InOut(float t, float power)
    {
        return t < 0.5f ? 0.5f * Mathf.Pow(2f * t, power) : 1f - 0.5f * Mathf.Pow(2f - 2f * t, power);
    }

    private static float BounceOut(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        if (t < 2f / 2.75f)
        {
            t -= 1.5f / 2.75f;
            return 7.5625f * t * t + 0.75f;
        }
        if (t < 2.5f / 2.75f)
        {
            t -= 2.25f / 2.75f;
            return 7.5625f * t * t + 0.9375f;
        }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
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
