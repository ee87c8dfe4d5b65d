// Stand-in for NGUI's widgets: UIRect, UIWidget, UIBasicSprite, UISprite, UI2DSprite, UITexture, UILabel, UIAtlas, UIFont (plug-in stand-in; see README).
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Base of widgets and panels: something with an alpha that multiplies down the hierarchy.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>
    /// Corners in local space: bottom-left, top-left, top-right, bottom-right.
    /// </summary>
    public abstract Vector3[] localCorners { get; }

    public Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; i++)
            {
                c[i] = transform.TransformPoint(c[i]);
            }
            return c;
        }
    }
}

/// <summary>
/// A rectangle of a size, depth, pivot and colour.
/// </summary>
public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public enum AspectRatioSource
    {
        Free,
        BasedOnWidth,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    public Color color
    {
        get { return mColor; }
        set
        {
            if (mColor != value)
            {
                mColor = value;
                MarkAsChanged();
            }
        }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            if (mColor.a != value)
            {
                mColor.a = value;
                MarkAsChanged();
            }
        }
    }

    public int depth
    {
        get { return mDepth; }
        set
        {
            if (mDepth != value)
            {
                mDepth = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// Changing the pivot keeps the widget where it is on screen: the transform moves instead.
    /// </summary>
    public Pivot pivot
    {
        set
        {
            if (mPivot == value)
            {
                return;
            }
            Vector3 before = worldCorners[0];
            mPivot = value;
            Vector3 after = worldCorners[0];
            Vector3 pos = transform.position;
            pos.x += before.x - after.x;
            pos.y += before.y - after.y;
            transform.position = pos;
            MarkAsChanged();
        }
    }

    public virtual int minWidth { get { return 2; } }

    public virtual int minHeight { get { return 2; } }

    public int width
    {
        get { return mWidth; }
        set
        {
            if (value < minWidth)
            {
                value = minWidth;
            }
            if (mWidth != value)
            {
                SetDimensions(value, mHeight);
            }
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            if (value < minHeight)
            {
                value = minHeight;
            }
            if (mHeight != value && keepAspectRatio != AspectRatioSource.BasedOnWidth)
            {
                SetDimensions(mWidth, value);
            }
        }
    }

    /// <summary>
    /// Where the pivot lies in the rectangle: (0, 0) bottom-left to (1, 1) top-right.
    /// </summary>
    public Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(mPivot); }
    }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 offset = pivotOffset;
            float x0 = -offset.x * mWidth;
            float y0 = -offset.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new Vector3[]
            {
                new Vector3(x0, y0, 0f),
                new Vector3(x0, y1, 0f),
                new Vector3(x1, y1, 0f),
                new Vector3(x1, y0, 0f),
            };
        }
    }

    public void SetDimensions(int w, int h)
    {
        if (mWidth == w && mHeight == h)
        {
            return;
        }
        mWidth = w;
        mHeight = h;
        if (keepAspectRatio == AspectRatioSource.BasedOnWidth)
        {
            mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
        }
        else
        {
            aspectRatio = mHeight != 0 ? mWidth / (float)mHeight : 1f;
        }
        OnResize();
        MarkAsChanged();
    }

    protected virtual void OnResize()
    {
    }

    /// <summary>
    /// Only a redraw request in NGUI: nothing is drawn here.
    /// </summary>
    public virtual void MarkAsChanged()
    {
    }

    /// <summary>
    /// Rounds the position and the scale to whole units; sized widgets also take their art's size.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
        Vector3 ls = transform.localScale;
        transform.localScale = new Vector3(Mathf.Round(ls.x), Mathf.Round(ls.y), 1f);
    }

    /// <summary>
    /// Sets the size from art of w by h pixels, rounded up to even numbers as NGUI does.
    /// </summary>
    protected void SetPixelSize(float w, float h)
    {
        int x = Mathf.RoundToInt(w);
        int y = Mathf.RoundToInt(h);
        if ((x & 1) == 1)
        {
            ++x;
        }
        if ((y & 1) == 1)
        {
            ++y;
        }
        AspectRatioSource keep = keepAspectRatio;
        keepAspectRatio = AspectRatioSource.Free;
        SetDimensions(Mathf.Max(x, minWidth), Mathf.Max(y, minHeight));
        keepAspectRatio = keep;
    }
}

/// <summary>
/// Base of the sprite widgets. How the art fills the rectangle is taken and ignored: nothing is
/// drawn, and sliced sprites (the only other type the app sets) keep their art's size as simple
/// ones do.
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Sliced,
    }

    public Type type
    {
        set { }
    }
}

/// <summary>
/// One sprite of an atlas: its name and size in pixels.
/// </summary>
[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}

/// <summary>
/// A set of named sprites in one texture. The host builds placeholder atlases with AddSprite.
/// </summary>
public class UIAtlas : MonoBehaviour
{
    [SerializeField] private List<UISpriteData> mSprites = new List<UISpriteData>();

    public List<UISpriteData> spriteList
    {
        get { return mSprites; }
    }

    /// <summary>
    /// Adds (or resizes) a sprite of that name and size; the host's way to make placeholder atlases.
    /// </summary>
    public UISpriteData AddSprite(string name, int width, int height)
    {
        UISpriteData sp = GetSprite(name);
        if (sp == null)
        {
            sp = new UISpriteData();
            sp.name = name;
            spriteList.Add(sp);
        }
        sp.width = width;
        sp.height = height;
        return sp;
    }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        List<UISpriteData> list = spriteList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].name == name)
            {
                return list[i];
            }
        }
        return null;
    }
}

/// <summary>
/// A widget showing one sprite of an atlas.
/// </summary>
public class UISprite : UIBasicSprite
{
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set
        {
            if (mAtlas != value)
            {
                mAtlas = value;
                MarkAsChanged();
            }
        }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set
        {
            if (mSpriteName != value)
            {
                mSpriteName = value;
                MarkAsChanged();
            }
        }
    }

    /// <summary>
    /// The atlas sprite named spriteName; with no name set, the atlas's first sprite (as NGUI).
    /// </summary>
    public UISpriteData GetAtlasSprite()
    {
        if (mAtlas == null)
        {
            return null;
        }
        if (!string.IsNullOrEmpty(mSpriteName))
        {
            return mAtlas.GetSprite(mSpriteName);
        }
        List<UISpriteData> list = mAtlas.spriteList;
        if (list.Count > 0 && list[0] != null)
        {
            mSpriteName = list[0].name;
            return list[0];
        }
        return null;
    }

    /// <summary>
    /// Takes the atlas sprite's size.
    /// </summary>
    public override void MakePixelPerfect()
    {
        UISpriteData sp = GetAtlasSprite();
        if (sp == null)
        {
            return;
        }
        base.MakePixelPerfect();
        SetPixelSize(sp.width, sp.height);
    }
}

/// <summary>
/// A widget showing a Unity Sprite.
/// </summary>
public class UI2DSprite : UIBasicSprite
{
    [SerializeField] private Sprite mSprite;

    public Sprite sprite2D
    {
        get { return mSprite; }
        set
        {
            if (mSprite != value)
            {
                mSprite = value;
                MarkAsChanged();
            }
        }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mSprite == null)
        {
            return;
        }
        Rect r = mSprite.rect;
        SetPixelSize(r.width, r.height);
    }
}

/// <summary>
/// A widget showing a whole texture (or the uvRect part of it).
/// </summary>
public class UITexture : UIBasicSprite
{
    [SerializeField] private Texture mTexture;
    [SerializeField] private Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mTexture; }
        set
        {
            if (mTexture != value)
            {
                mTexture = value;
                MarkAsChanged();
            }
        }
    }

    public Rect uvRect
    {
        set { mRect = value; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture == null)
        {
            return;
        }
        SetPixelSize(mTexture.width * mRect.width, mTexture.height * mRect.height);
    }
}

/// <summary>
/// A bitmap font. The host makes one by adding the component to a prefab; labels take glyph sizes
/// from their font size alone.
/// </summary>
public class UIFont : MonoBehaviour
{
}

/// <summary>
/// NGUI's text helpers: the stripping of its markup tags.
/// </summary>
public static class NGUIText
{
    static readonly Regex encoding = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisu]|/?sub|/?sup|/?url(?:=[^\]]*)?|c|/c)\]");

    /// <summary>
    /// The text without NGUI's colour and style tags ([ff0000], [-], [b], [/b], ...).
    /// </summary>
    public static string StripSymbols(string text)
    {
        return string.IsNullOrEmpty(text) ? string.Empty : encoding.Replace(text, string.Empty);
    }
}

/// <summary>
/// A text widget. Glyphs are taken as half the font size wide and one font size tall.
/// </summary>
public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ResizeFreely,
        ResizeHeight,
    }

    /// <summary>
    /// A glyph's width as a share of the font size.
    /// </summary>
    public const float GlyphWidth = 0.5f;

    [SerializeField] private string mText = string.Empty;
    [SerializeField] private int mFontSize = 16;
    [SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;

    private Vector2 mPrintedSize;

    public string text
    {
        get { return mText; }
        set
        {
            value = value ?? string.Empty;
            if (mText != value)
            {
                mText = value;
                ProcessText();
            }
        }
    }

    public int fontSize
    {
        set
        {
            value = Mathf.Clamp(value, 0, 256);
            if (mFontSize != value)
            {
                mFontSize = value;
                ProcessText();
            }
        }
    }

    /// <summary>
    /// Either font is taken and ignored: the layout depends on fontSize alone.
    /// </summary>
    public UIFont bitmapFont
    {
        set { }
    }

    public Font trueTypeFont
    {
        set { }
    }

    public Overflow overflowMethod
    {
        set
        {
            if (mOverflow != value)
            {
                mOverflow = value;
                ProcessText();
            }
        }
    }

    /// <summary>
    /// Always on (the app only sets it on): NGUI's markup tags are stripped before layout.
    /// </summary>
    public bool supportEncoding
    {
        set { }
    }

    /// <summary>
    /// The size the text takes once laid out, in the label's local units.
    /// </summary>
    public Vector2 printedSize
    {
        get
        {
            ProcessText();
            return mPrintedSize;
        }
    }

    protected override void OnResize()
    {
        ProcessText();
    }

    protected void Awake()
    {
        ProcessText();
    }

    /// <summary>
    /// Lays the text out: each glyph GlyphWidth * size wide and each line size tall; lines wrap at
    /// the widget's width unless the label resizes freely; ResizeFreely and ResizeHeight make the
    /// widget follow the text, ShrinkContent shrinks the text to fit.
    /// </summary>
    public void ProcessText()
    {
        string plain = NGUIText.StripSymbols(mText);
        bool wrap = mOverflow != Overflow.ResizeFreely;
        float scale = 1f;
        List<string> lines;
        Vector2 size;
        while (true)
        {
            float fs = mFontSize * scale;
            lines = Layout(plain, fs, wrap ? mWidth : float.MaxValue);
            size = Measure(lines, fs);
            if (mOverflow != Overflow.ShrinkContent || scale <= 0.05f || (size.x <= mWidth + 0.01f && size.y <= mHeight + 0.01f))
            {
                break;
            }
            scale = Mathf.Max(0.05f, scale - 0.05f);
        }
        mPrintedSize = size;

        if (mOverflow == Overflow.ResizeFreely)
        {
            mWidth = Mathf.Max(minWidth, Mathf.CeilToInt(size.x));
            mHeight = Mathf.Max(minHeight, Mathf.CeilToInt(size.y));
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            mHeight = Mathf.Max(minHeight, Mathf.CeilToInt(size.y));
        }
    }

    private List<string> Layout(string plain, float fs, float maxWidth)
    {
        List<string> lines = new List<string>();
        if (plain.Length == 0)
        {
            return lines;
        }
        float glyph = fs * GlyphWidth;
        int perLine = glyph > 0 && maxWidth < float.MaxValue ? Mathf.Max(1, Mathf.FloorToInt(maxWidth / glyph)) : int.MaxValue;
        foreach (string raw in plain.Replace("\r", string.Empty).Split('\n'))
        {
            string rest = raw;
            while (rest.Length > perLine)
            {
                // Breaks at the last space that fits, else mid-word.
                int cut = rest.LastIndexOf(' ', perLine);
                if (cut <= 0)
                {
                    lines.Add(rest.Substring(0, perLine));
                    rest = rest.Substring(perLine);
                }
                else
                {
                    lines.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut + 1);
                }
            }
            lines.Add(rest);
        }
        return lines;
    }

    private Vector2 Measure(List<string> lines, float fs)
    {
        if (lines.Count == 0)
        {
            return Vector2.zero;
        }
        int longest = 0;
        foreach (string line in lines)
        {
            longest = Mathf.Max(longest, line.Length);
        }
        float w = longest * (fs * GlyphWidth);
        float h = lines.Count * fs;
        return new Vector2(w, h);
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight)
        {
            ProcessText();
        }
    }
}
