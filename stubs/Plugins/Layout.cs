// Stand-in for NGUI's layout classes: UIRoot, UIPanel, UIDrawCall.Clipping, UIGrid, UIScrollView, SpringPanel, UICenterOnChild, UIDragScrollView (plug-in stand-in; see README).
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
        Flexible,
        Constrained,
        FixedSize = Constrained,
    }

    public static List<UIRoot> list = new List<UIRoot>();

    /// <summary>
    /// FixedSize by default here: the app's roots all use manualHeight.
    /// </summary>
    public Scaling scalingStyle = Scaling.FixedSize;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    /// <summary>
    /// The virtual height of the screen: manualHeight, or the screen's height (clamped to
    /// minimumHeight..maximumHeight) for PixelPerfect.
    /// </summary>
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible)
            {
                int h = Mathf.Max(2, Screen.height);
                if (h < minimumHeight)
                {
                    return minimumHeight;
                }
                if (h > maximumHeight)
                {
                    return maximumHeight;
                }
                return h;
            }
            return Mathf.Max(2, manualHeight);
        }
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

public static class UIDrawCall
{
    public enum Clipping
    {
        None = 0,
        SoftClip = 3,
    }
}

/// <summary>
/// A group of widgets with its own alpha, depth and clipping rectangle.
/// </summary>
public class UIPanel : UIRect
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] private Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] private Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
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

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
    }

    /// <summary>
    /// The clip rectangle moved by clipOffset; without clipping, the screen in local units.
    /// </summary>
    public Vector4 finalClipRegion
    {
        get
        {
            if (mClipping != UIDrawCall.Clipping.None)
            {
                return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
            }
            Vector3[] c = ScreenCornersLocal();
            return new Vector4((c[0].x + c[2].x) * 0.5f, (c[0].y + c[2].y) * 0.5f, c[2].x - c[0].x, c[2].y - c[0].y);
        }
    }

    public override Vector3[] localCorners
    {
        get
        {
            if (mClipping == UIDrawCall.Clipping.None)
            {
                return ScreenCornersLocal();
            }
            Vector4 cr = finalClipRegion;
            float x0 = cr.x - cr.z * 0.5f;
            float y0 = cr.y - cr.w * 0.5f;
            float x1 = x0 + cr.z;
            float y1 = y0 + cr.w;
            return new Vector3[]
            {
                new Vector3(x0, y0, 0f),
                new Vector3(x0, y1, 0f),
                new Vector3(x1, y1, 0f),
                new Vector3(x1, y0, 0f),
            };
        }
    }

    private Vector3[] ScreenCornersLocal()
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

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;

    public delegate void OnReposition();

    public OnReposition onReposition;

    private bool mReposition;

    protected virtual void Start()
    {
        Reposition();
        enabled = false;
    }

    protected virtual void Update()
    {
        if (mReposition)
        {
            Reposition();
        }
        enabled = false;
    }

    /// <summary>
    /// The children that take a cell, in layout order.
    /// </summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || (t != null && t.gameObject.activeSelf))
            {
                list.Add(t);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        else if (sorting == Sorting.Horizontal)
        {
            list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        }
        else if (sorting == Sorting.Vertical)
        {
            list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        }
        return list;
    }

    /// <summary>
    /// Places child i of the list at cell (x, y): x steps by cellWidth to the right, y by
    /// cellHeight downward, starting a new line after maxPerLine (0: one line). The grid's pivot
    /// other than TopLeft shifts the whole block so the pivot point sits at the grid's origin.
    /// </summary>
    public virtual void Reposition()
    {
        mReposition = false;
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        int maxX = 0;
        int maxY = 0;
        foreach (Transform t in list)
        {
            float depth = t.localPosition.z;
            Vector3 pos = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            t.localPosition = pos;
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (pivot != UIWidget.Pivot.TopLeft && list.Count > 0)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float fx;
            float fy;
            if (arrangement == Arrangement.Horizontal)
            {
                fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
                fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
            }
            else
            {
                fx = Mathf.Lerp(0f, maxY * cellWidth, po.x);
                fy = Mathf.Lerp(-maxX * cellHeight, 0f, po.y);
            }
            foreach (Transform t in list)
            {
                Vector3 p = t.localPosition;
                t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
            }
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}

/// <summary>
/// Moves its panel's content (the panel's transform, with the clip offset moving the other way)
/// when dragged; ResetPosition puts the content's top-left at the clip's top-left.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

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

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
    }

    /// <summary>
    /// The box around the active widgets under the scroll view, in its local space.
    /// </summary>
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
    }

    /// <summary>
    /// Puts the content's contentPivot corner at the clip region's same corner.
    /// </summary>
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this))
        {
            return;
        }
        Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(pv.x, 1f - pv.y);
    }

    /// <summary>
    /// Scrolls to x, y in 0..1 of the content's scrollable range (0, 0: top-left).
    /// </summary>
    public void SetDragAmount(float x, float y)
    {
        if (panel == null)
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
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        float left = b.min.x + hx;
        float right = b.max.x - hx;
        float bottom = b.min.y + hy;
        float top = b.max.y - hy;
        if (panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            left -= panel.clipSoftness.x;
            right += panel.clipSoftness.x;
            bottom -= panel.clipSoftness.y;
            top += panel.clipSoftness.y;
        }
        float ox = Mathf.Lerp(left, right, x);
        float oy = Mathf.Lerp(top, bottom, y);
        Vector3 pos = transform.localPosition;
        if (canMoveHorizontally)
        {
            pos.x += clip.x - ox;
        }
        if (canMoveVertically)
        {
            pos.y += clip.y - oy;
        }
        transform.localPosition = pos;
        if (canMoveHorizontally)
        {
            clip.x = ox;
        }
        if (canMoveVertically)
        {
            clip.y = oy;
        }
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
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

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
        bool trigger = false;
        Vector3 before = transform.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.deltaTime);
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            trigger = true;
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
        if (trigger && onFinished != null)
        {
            onFinished();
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
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>
/// Springs the scroll view above it so that a child comes to the centre of its panel.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public SpringPanel.OnFinished onFinished;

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
        Vector3 localOffset = cp - cc;
        if (!sv.canMoveHorizontally)
        {
            localOffset.x = 0f;
        }
        if (!sv.canMoveVertically)
        {
            localOffset.y = 0f;
        }
        localOffset.z = 0f;
        SpringPanel.Begin(sv.panel.gameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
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
