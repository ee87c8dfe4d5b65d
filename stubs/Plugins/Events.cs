// Stand-in for NGUI's events: EventDelegate, UIButtonColor, UIButton, UIButtonScale, UIEventListener, UICamera, UIProgressBar, UISlider (plug-in stand-in; see README).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A serializable call: a target MonoBehaviour and a method name (found by reflection, private
/// ones too), or a delegate given in code.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>
    /// An argument of the called method: an object, or a field/property of an object.
    /// </summary>
    [Serializable]
    public class Parameter
    {
        public UnityEngine.Object obj;
        public string field;

        public Parameter()
        {
        }

        public Parameter(UnityEngine.Object obj, string field)
        {
            this.obj = obj;
            this.field = field;
        }

        public object value
        {
            get
            {
                if (obj == null)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(this.field))
                {
                    return obj;
                }
                Type t = obj.GetType();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                PropertyInfo p = t.GetProperty(this.field, flags);
                if (p != null)
                {
                    return p.GetValue(obj, null);
                }
                FieldInfo f = t.GetField(this.field, flags);
                return f != null ? f.GetValue(obj) : null;
            }
        }
    }

    [SerializeField] private MonoBehaviour mTarget;
    [SerializeField] private string mMethodName;
    [SerializeField] private Parameter[] mParameters;

    [NonSerialized] private Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        Set(call);
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        Set(target, methodName);
    }

    public Parameter[] parameters
    {
        set { mParameters = value; }
    }

    /// <summary>
    /// A code delegate, or a live target with a method name.
    /// </summary>
    public bool isValid
    {
        get
        {
            if (mCallback != null)
            {
                UnityEngine.Object o = mCallback.Target as UnityEngine.Object;
                return !(o is UnityEngine.Object) || o != null;
            }
            return mTarget != null && !string.IsNullOrEmpty(mMethodName);
        }
    }

    private void Set(Callback call)
    {
        mCallback = call;
        mTarget = call != null ? call.Target as MonoBehaviour : null;
        mMethodName = call != null ? call.Method.Name : null;
        mParameters = null;
    }

    private void Set(MonoBehaviour target, string methodName)
    {
        mCallback = null;
        mTarget = target;
        mMethodName = methodName;
        mParameters = null;
    }

    private MethodInfo FindMethod(out ParameterInfo[] info)
    {
        info = null;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name == mMethodName)
                {
                    info = m.GetParameters();
                    return m;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Calls the delegate or the named method (its parameters from `parameters`, null where none
    /// is given). Returns whether something was called.
    /// </summary>
    public bool Execute()
    {
        if (mCallback != null)
        {
            if (!isValid)
            {
                return false;
            }
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        ParameterInfo[] info;
        MethodInfo method = FindMethod(out info);
        if (method == null)
        {
            Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
            return false;
        }
        object[] args = new object[info.Length];
        for (int i = 0; i < info.Length; i++)
        {
            object v = mParameters != null && i < mParameters.Length && mParameters[i] != null ? mParameters[i].value : null;
            if (v == null && info[i].ParameterType.IsValueType)
            {
                v = Activator.CreateInstance(info[i].ParameterType);
            }
            args[i] = v;
        }
        try
        {
            method.Invoke(method.IsStatic ? null : mTarget, args);
        }
        catch (TargetInvocationException ex) when (ex.InnerException != null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
        }
        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return !isValid;
        }
        if (obj is Callback)
        {
            Callback cb = (Callback)obj;
            if (cb.Equals(mCallback))
            {
                return true;
            }
            MonoBehaviour mb = cb.Target as MonoBehaviour;
            return mb != null && mTarget == mb && string.Equals(mMethodName, cb.Method.Name);
        }
        EventDelegate del = obj as EventDelegate;
        if (del != null)
        {
            if (ReferenceEquals(del, this))
            {
                return true;
            }
            if (mCallback != null || del.mCallback != null)
            {
                return mCallback != null && mCallback.Equals(del.mCallback);
            }
            return mTarget == del.mTarget && string.Equals(mMethodName, del.mMethodName);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return mMethodName != null ? mMethodName.GetHashCode() : 0;
    }

    /// <summary>
    /// Runs each delegate of the list; an exception is logged and the rest still run, as NGUI
    /// does.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try
                {
                    del.Execute();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
            }
            // Only a delegate that is still at slot i moves the index on; one that removed itself
            // leaves i pointing at the next entry. NGUI's version also removes delegates marked
            // one-shot after they run. This stub has no such flag, so every delegate stays in the
            // list.
            ++i;
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list != null)
        {
            foreach (EventDelegate del in list)
            {
                if (del != null && del.isValid)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev)
    {
        // With a null list this stub returns silently. NGUI logs a warning about adding a callback
        // to a null list.
        if (list == null || ev == null)
        {
            return;
        }
        foreach (EventDelegate d in list)
        {
            if (d != null && d.Equals(ev))
            {
                return;
            }
        }
        list.Add(ev);
    }
}

/// <summary>
/// Tints the tweenTarget's widget with the colour of the button's state (normal, pressed,
/// disabled). The hover colour is taken and unused: nothing hovers here.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Pressed,
        Disabled,
    }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    [NonSerialized] protected Color mDefaultColor;
    [NonSerialized] protected bool mInitDone;
    [NonSerialized] protected State mState = State.Normal;

    public Color defaultColor
    {
        set
        {
            if (!mInitDone)
            {
                OnInit();
            }
            mDefaultColor = value;
            if (mState == State.Normal)
            {
                ApplyColor(value);
            }
        }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        mDefaultColor = w != null ? w.color : Color.white;
    }

    protected virtual void Awake()
    {
        if (!mInitDone)
        {
            OnInit();
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled)
        {
            SetState(isPressed ? State.Pressed : State.Normal, false);
        }
    }

    /// <summary>
    /// The immediate argument is ignored here: the colour is set at once for every state. NGUI's
    /// UIButtonColor tweens to the colour over its duration unless immediate is true.
    /// </summary>
    public virtual void SetState(State state, bool immediate)
    {
        if (!mInitDone)
        {
            OnInit();
        }
        mState = state;
        switch (state)
        {
            case State.Pressed:
                ApplyColor(pressed);
                break;
            case State.Disabled:
                ApplyColor(disabledColor);
                break;
            default:
                ApplyColor(mDefaultColor);
                break;
        }
    }

    private void ApplyColor(Color c)
    {
        if (tweenTarget == null)
        {
            return;
        }
        UIWidget w = tweenTarget.GetComponent<UIWidget>();
        if (w != null)
        {
            w.color = c;
        }
    }
}

/// <summary>
/// Runs its onClick delegates on NGUI's OnClick while enabled (its collider on).
/// </summary>
public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Enabled and with an enabled collider.
    /// </summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            // Only a 3D Collider counts in this stub. NGUI's UIButton also treats an enabled
            // Collider2D as enabling the button.
            Collider col = GetComponent<Collider>();
            return col != null && col.enabled;
        }
    }

    protected virtual void OnEnable()
    {
        if (mInitDone)
        {
            SetState(isEnabled ? State.Normal : State.Disabled, true);
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}

/// <summary>
/// Scales the tweenTarget while pressed.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;

    private Vector3 mScale;
    private bool mStarted;

    void Start()
    {
        if (!mStarted)
        {
            mStarted = true;
            if (tweenTarget == null)
            {
                tweenTarget = transform;
            }
            mScale = tweenTarget.localScale;
        }
    }

    void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            TweenScale tc = tweenTarget.GetComponent<TweenScale>();
            if (tc != null)
            {
                tc.value = mScale;
                tc.enabled = false;
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            Start();
            // On release the scale always returns to mScale, and the hover field is never read.
            // NGUI's UIButtonScale returns to the hover scale when the object is still
            // highlighted, and also scales on hover.
            TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : mScale).method = UITweener.Method.EaseInOut;
        }
    }
}

/// <summary>
/// Delegates for NGUI's messages on one object: UIEventListener.Get(go).onClick += ...
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VoidDelegate onDragOver;

    bool isColliderEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
    }

    void OnClick() { if (isColliderEnabled && onClick != null) onClick(gameObject); }
    void OnPress(bool isPressed) { if (isColliderEnabled && onPress != null) onPress(gameObject, isPressed); }
    void OnDragOver() { if (isColliderEnabled && onDragOver != null) onDragOver(gameObject); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}

/// <summary>
/// Marks a camera as the one that sees (and takes input for) the UI.
/// </summary>
public class UICamera : MonoBehaviour
{
    public static List<UICamera> list = new List<UICamera>();

    /// <summary>
    /// The camera of the first enabled UICamera on an active camera object, else Camera.main.
    /// </summary>
    public static Camera mainCamera
    {
        get
        {
            list.RemoveAll(c => c == null);
            foreach (UICamera uc in list)
            {
                if (uc.enabled && uc.gameObject.activeInHierarchy)
                {
                    Camera cam = uc.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
            }
            // The fallback to Camera.main is this stub's. NGUI's UICamera.mainCamera gives null
            // when no enabled UICamera is found.
            return Camera.main;
        }
    }

    void Awake()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    void OnDestroy()
    {
        list.Remove(this);
    }
}

/// <summary>
/// A value from 0 to 1 shown by a thumb along a foreground widget, filled left to right.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    public Transform thumb;

    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val)
            {
                return;
            }
            mValue = val;
            ForceUpdate();
        }
    }

    protected virtual void Start()
    {
        ForceUpdate();
    }

    /// <summary>
    /// Shows the value: the thumb goes to the matching point along the foreground.
    /// </summary>
    public virtual void ForceUpdate()
    {
        // This stub only moves the thumb. NGUI's progress bar also fills or resizes the foreground
        // widget and runs its onChange delegates when the value changes.
        float v = value;
        if (thumb != null && mFG != null)
        {
            Vector3[] c = mFG.localCorners;
            Vector3 local = new Vector3(Mathf.Lerp(c[0].x, c[2].x, v), (c[0].y + c[1].y) * 0.5f, 0f);
            Vector3 world = mFG.transform.TransformPoint(local);
            Vector3 pos = thumb.position;
            thumb.position = new Vector3(world.x, world.y, pos.z);
        }
    }

    /// <summary>
    /// The value at a screen point along the bar.
    /// </summary>
    public float ScreenToValue(Vector2 screenPos)
    {
        Camera cam = UICamera.mainCamera;
        if (mFG == null || cam == null)
        {
            return value;
        }
        float z = cam.WorldToScreenPoint(mFG.transform.position).z;
        Vector3 local = mFG.transform.InverseTransformPoint(cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, z)));
        Vector3[] c = mFG.localCorners;
        float t = c[2].x != c[0].x ? (local.x - c[0].x) / (c[2].x - c[0].x) : 0f;
        return Mathf.Clamp01(t);
    }
}

/// <summary>
/// A progress bar that the finger sets: pressing on it moves the value to the pointer.
/// </summary>
public class UISlider : UIProgressBar
{
    private void OnPointer()
    {
        // This stub reads Input.mousePosition and acts only on press. NGUI's slider uses the last
        // touch or event position and also follows drags on the bar.
        Vector3 p = Input.mousePosition;
        value = ScreenToValue(new Vector2(p.x, p.y));
    }

    void OnPress(bool isPressed)
    {
        if (isPressed && enabled)
        {
            OnPointer();
        }
    }
}
