// Stand-in for NGUI's layout classes: UIRoot, UIPanel, UIGrid, UIScrollView, SpringPanel, UICenterOnChild, UIDragScrollView (plug-in stand-in; see README).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The top of an NGUI hierarchy: scales itself by 2 / activeHeight so that, under a camera of
/// orthographic size 1, its children's local units are virtual pixels.
/// </summary>
public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        FixedSize,
    }

    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>
    /// Only FixedSize here: the app's roots all use manualHeight.
    /// </summary>
    public Scaling scalingStyle = Scaling.FixedSize;
    public int manualHeight = 720;

    /// <summary>
    /// The virtual height of the screen: manualHeight.
    /// </summary>
    public int activeHeight
    {
        get { return Mathf.Max(2, manualHeight); }
    }

    protected virtual void OnEnable()
    {
        list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    protected virtual void Start()
    {
        UpdateScale();
    }

    void Update()
    {
        UpdateScale();
    }

    public void UpdateScale()
    {
        float size = 2f / activeHeight;
        Vector3 ls = transform.localScale;
        if (Mathf.Abs(ls.x - size) > float.Epsilon || Mathf.Abs(ls.y - size) > float.Epsilon || Mathf.Abs(ls.z - size) > float.Epsilon)
        {
            transform.localScale = new Vector3(size, size, size);
        }
    }
}

/// <summary>
/// A group of widgets with its own alpha and clip rectangle; it does not clip (the app's panels
/// all have clipping None), so its corners are the screen's.
/// </summary>
public class UIPanel : UIRect
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] private Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>
    /// The clip rectangle: centre x, y and width, height, in the panel's local space.
    /// </summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    /// <summary>
    /// Without clipping, the screen in local units: centre x, y and width, height.
    /// </summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector3[] c = localCorners;
            return new Vector4((c[0].x + c[2].x) * 0.5f, (c[0].y + c[2].y) * 0.5f, c[2].x - c[0].x, c[2].y - c[0].y);
        }
    }

    /// <summary>
    /// The screen's corners in local units.
    /// </summary>
    public override Vector3[] localCorners
    {
        get
        {
            Camera cam = UICamera.mainCamera;
            if (cam == null)
            {
                return new Vector3[] { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };
            }
            float z = cam.WorldToScreenPoint(transform.position).z;
            Vector3 bl = transform.InverseTransformPoint(cam.ScreenToWorldPoint(new Vector3(0f, 0f, z)));
            Vector3 tr = transform.InverseTransformPoint(cam.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, z)));
            return new Vector3[]
            {
                new Vector3(bl.x, bl.y, 0f),
                new Vector3(bl.x, tr.y, 0f),
                new Vector3(tr.x, tr.y, 0f),
                new Vector3(tr.x, bl.y, 0f),
            };
        }
    }

    /// <summary>
    /// Sets the clip rectangle to that size centred at (x, y), rounded to even sizes as NGUI does.
    /// </summary>
    public void SetRect(float x, float y, float width, float height)
    {
        int finalWidth = Mathf.FloorToInt(width + 0.5f);
        int finalHeight = Mathf.FloorToInt(height + 0.5f);
        finalWidth = (finalWidth >> 1) << 1;
        finalHeight = (finalHeight >> 1) << 1;
        if (finalWidth < 2)
        {
            finalWidth = 2;
        }
        if (finalHeight < 2)
        {
            finalHeight = 2;
        }
        baseClipRegion = new Vector4(Mathf.Floor(x + 0.5f), Mathf.Floor(y + 0.5f), finalWidth, finalHeight);
    }
}

/// <summary>
/// Lays its active children out in cells, row by row (Horizontal) or column by column (Vertical).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        enabled = false;
    }

    /// <summary>
    /// Places the active children, in hierarchy order, in cells (x, y): x steps by cellWidth to
    /// the right, y by cellHeight downward, starting a new line after maxPerLine (0: one line),
    /// the first cell's top-left at the grid's origin.
    /// </summary>
    public virtual void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t == null || !t.gameObject.activeSelf)
            {
                continue;
            }
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

/// <summary>
/// Moves its panel's content (the panel's transform, with the clip offset moving the other way)
/// horizontally (the app's scroll views all move so); ResetPosition puts the content's left edge
/// at the clip's left edge.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public static UIScrollView current;

    private UIPanel mPanel;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    /// <summary>
    /// The box around the active widgets under the scroll view, in its local space.
    /// </summary>
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
    }

    /// <summary>
    /// Scrolls to the start: the content's left edge at the clip region's left edge.
    /// </summary>
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this) || panel == null)
        {
            return;
        }
        DisableSpring();
        Bounds b = bounds;
        if (b.min.x == b.max.x || b.min.y == b.max.y)
        {
            return;
        }
        Vector4 clip = panel.finalClipRegion;
        float left = b.min.x + clip.z * 0.5f;
        Vector3 pos = transform.localPosition;
        pos.x += clip.x - left;
        transform.localPosition = pos;
        clip.x = left;
        Vector4 cr = panel.baseClipRegion;
        panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
    }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.enabled = false;
        }
    }

    public void Press(bool pressed)
    {
        if (pressed)
        {
            DisableSpring();
            current = this;
        }
        else if (current == this)
        {
            current = null;
        }
    }
}

/// <summary>
/// Springs a panel's local position toward target, moving its clip offset the other way.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    private UIPanel mPanel;

    void Start()
    {
        mPanel = GetComponent<UIPanel>();
    }

    void Update()
    {
        AdvanceTowardsPosition();
    }

    protected virtual void AdvanceTowardsPosition()
    {
        if (mPanel == null)
        {
            mPanel = GetComponent<UIPanel>();
        }
        Vector3 before = transform.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.deltaTime);
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;
        if (mPanel != null)
        {
            Vector3 offset = after - before;
            Vector2 cr = mPanel.clipOffset;
            cr.x -= offset.x;
            cr.y -= offset.y;
            mPanel.clipOffset = cr;
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>
/// Springs the scroll view above it so that a child comes to the centre of its panel.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    /// <summary>
    /// The spring's strength (NGUI's default; the app leaves it).
    /// </summary>
    private const float springStrength = 8f;

    private UIScrollView mScrollView;

    private UIScrollView scrollView
    {
        get
        {
            if (mScrollView == null)
            {
                mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            }
            return mScrollView;
        }
    }

    public void CenterOn(Transform target)
    {
        UIScrollView sv = scrollView;
        if (sv == null || sv.panel == null)
        {
            return;
        }
        Vector3[] corners = sv.panel.worldCorners;
        CenterOn(target, (corners[2] + corners[0]) * 0.5f);
    }

    private void CenterOn(Transform target, Vector3 panelCenter)
    {
        UIScrollView sv = scrollView;
        if (target == null || sv == null || sv.panel == null)
        {
            return;
        }
        Transform panelTrans = sv.panel.transform;
        Vector3 cp = panelTrans.InverseTransformPoint(target.position);
        Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
        // Horizontal scroll views only: the offset along x.
        Vector3 localOffset = new Vector3(cp.x - cc.x, 0f, 0f);
        SpringPanel.Begin(sv.panel.gameObject, panelTrans.localPosition - localOffset, springStrength);
    }
}

/// <summary>
/// Passes presses and drags on its collider to a scroll view (the one above it when not set).
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    private UIScrollView Find()
    {
        if (scrollView == null)
        {
            scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        }
        return scrollView;
    }

    void OnPress(bool pressed)
    {
        UIScrollView sv = Find();
        if (sv != null && enabled && NGUITools.GetActive(gameObject))
        {
            sv.Press(pressed);
        }
    }
}
