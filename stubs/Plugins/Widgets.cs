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
    /// This rect's alpha times the alphas of the rects above it.
    /// </summary>
    public virtual float finalAlpha
    {
        get
        {
            UIRect p = parent;
            return p != null ? p.finalAlpha * alpha : alpha;
        }
    }

    /// <summary>
    /// The closest UIRect above this one.
    /// </summary>
    public UIRect parent
    {
        get { return transform.parent != null ? NGUITools.FindInParents<UIRect>(transform.parent) : null; }
    }

    public Transform cachedTransform { get { return transform; } }

    public GameObject cachedGameObject { get { return gameObject; } }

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

    public virtual void SetRect(float x, float y, float width, float height)
    {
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
        BasedOnHeight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public float aspectRatio = 1f;

    /// <summary>
    /// The part of the widget drawn (x0, y0, x1, y1 as shares of its size).
    /// </summary>
    public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);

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
        get { return mPivot; }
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
            if (mWidth != value && keepAspectRatio != AspectRatioSource.BasedOnHeight)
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

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    /// <summary>
    /// Where the pivot lies in the rectangle: (0, 0) bottom-left to (1, 1) top-right.
    /// </summary>
    public Vector2 pivotOffset
    {
        get { return NGUIMath.GetPivotOffset(mPivot); }
    }

    public UIPanel panel
    {
        get { return NGUITools.FindInParents<UIPanel>(transform); }
    }

    public virtual Texture mainTexture
    {
        get { return null; }
        set { }
    }

    public bool isVisible
    {
        get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; }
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
        else if (keepAspectRatio == AspectRatioSource.BasedOnHeight)
        {
            mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
        }
        else
        {
            aspectRatio = mHeight != 0 ? mWidth / (float)mHeight : 1f;
        }
        OnResize();
        MarkAsChanged();
    }

    /// <summary>
    /// Places the widget at (x, y) (its centre) with that size, in its parent's space.
    /// </summary>
    public override void SetRect(float x, float y, float width, float height)
    {
        Vector2 po = pivotOffset;
        float fx = Mathf.Lerp(x - width * 0.5f, x + width * 0.5f, po.x);
        float fy = Mathf.Lerp(y - height * 0.5f, y + height * 0.5f, po.y);
        transform.localPosition = new Vector3(Mathf.Floor(fx + 0.5f), Mathf.Floor(fy + 0.5f), transform.localPosition.z);
        SetDimensions(Mathf.FloorToInt(width + 0.5f), Mathf.FloorToInt(height + 0.5f));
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
/// Base of the sprite widgets: how the art fills the rectangle.
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
    }

    public enum FillDirection
    {
        Horizontal,
        Vertical,
        Radial90,
        Radial180,
        Radial360,
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert = false;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public virtual Type type
    {
        get { return mType; }
        set
        {
            if (mType != value)
            {
                mType = value;
                MarkAsChanged();
            }
        }
    }

    public FillDirection fillDirection
    {
        get { return mFillDirection; }
        set { mFillDirection = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public bool invert
    {
        get { return mInvert; }
        set { mInvert = value; }
    }

    public Flip flip
    {
        get { return mFlip; }
        set { mFlip = value; }
    }

    public virtual Vector4 border
    {
        get { return Vector4.zero; }
    }
}

/// <summary>
/// One sprite of an atlas: its name, place and size in pixels, borders and padding.
/// </summary>
[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x;
    public int y;
    public int width;
    public int height;
    public int borderLeft;
    public int borderRight;
    public int borderTop;
    public int borderBottom;
    public int paddingLeft;
    public int paddingRight;
    public int paddingTop;
    public int paddingBottom;

    public bool hasBorder
    {
        get { return (borderLeft | borderRight | borderTop | borderBottom) != 0; }
    }

    public bool hasPadding
    {
        get { return (paddingLeft | paddingRight | paddingTop | paddingBottom) != 0; }
    }
}

/// <summary>
/// A set of named sprites in one texture. The host builds placeholder atlases with AddSprite.
/// </summary>
public class UIAtlas : MonoBehaviour
{
    [SerializeField] private Material material;
    [SerializeField] private List<UISpriteData> mSprites = new List<UISpriteData>();
    [SerializeField] private float mPixelSize = 1f;
    [SerializeField] private UIAtlas mReplacement;

    public Material spriteMaterial
    {
        get { return mReplacement != null ? mReplacement.spriteMaterial : material; }
        set { material = value; }
    }

    public Texture texture
    {
        get
        {
            Material m = spriteMaterial;
            return m != null ? m.mainTexture : null;
        }
    }

    public List<UISpriteData> spriteList
    {
        get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
        set
        {
            if (mReplacement != null)
            {
                mReplacement.spriteList = value;
            }
            else
            {
                mSprites = value ?? new List<UISpriteData>();
            }
        }
    }

    public float pixelSize
    {
        get { return mReplacement != null ? mReplacement.pixelSize : mPixelSize; }
        set { mPixelSize = value; }
    }

    public UIAtlas replacement
    {
        get { return mReplacement; }
        set { mReplacement = value != this ? value : null; }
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

    public List<string> GetListOfSprites()
    {
        List<string> names = new List<string>();
        foreach (UISpriteData sp in spriteList)
        {
            if (sp != null && !string.IsNullOrEmpty(sp.name))
            {
                names.Add(sp.name);
            }
        }
        return names;
    }

    public List<string> GetListOfSprites(string match)
    {
        List<string> names = new List<string>();
        foreach (string name in GetListOfSprites())
        {
            if (string.IsNullOrEmpty(match) || name.IndexOf(match, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                names.Add(name);
            }
        }
        return names;
    }

    public void MarkAsChanged()
    {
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

    public bool isValid
    {
        get { return GetAtlasSprite() != null; }
    }

    public override Texture mainTexture
    {
        get { return mAtlas != null ? mAtlas.texture : null; }
    }

    public override Vector4 border
    {
        get
        {
            UISpriteData sp = GetAtlasSprite();
            return sp != null ? new Vector4(sp.borderLeft, sp.borderBottom, sp.borderRight, sp.borderTop) : Vector4.zero;
        }
    }

    public float pixelSize
    {
        get { return mAtlas != null ? mAtlas.pixelSize : 1f; }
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
    /// Takes the atlas sprite's size (with its padding), except for tiled sprites and sliced ones
    /// that have borders.
    /// </summary>
    public override void MakePixelPerfect()
    {
        UISpriteData sp = GetAtlasSprite();
        if (sp == null)
        {
            return;
        }
        base.MakePixelPerfect();
        if (mType == Type.Tiled)
        {
            return;
        }
        if (mType == Type.Simple || mType == Type.Filled || !sp.hasBorder)
        {
            SetPixelSize(pixelSize * (sp.width + sp.paddingLeft + sp.paddingRight),
                pixelSize * (sp.height + sp.paddingTop + sp.paddingBottom));
        }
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

    public override Texture mainTexture
    {
        get { return mSprite != null ? mSprite.texture : null; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mType == Type.Tiled || mSprite == null)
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

    public override Texture mainTexture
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
        get { return mRect; }
        set { mRect = value; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mType == Type.Tiled || mTexture == null)
        {
            return;
        }
        SetPixelSize(mTexture.width * mRect.width, mTexture.height * mRect.height);
    }
}

/// <summary>
/// A bitmap font. The host makes one by adding the component to a prefab and setting defaultSize.
/// </summary>
public class UIFont : MonoBehaviour
{
    [SerializeField] private int mDefaultSize = 16;
    [SerializeField] private Font mDynamicFont;
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private UIFont mReplacement;

    /// <summary>
    /// The size in pixels the font's glyphs were made at.
    /// </summary>
    public int defaultSize
    {
        get { return mReplacement != null ? mReplacement.defaultSize : mDefaultSize; }
        set { mDefaultSize = value; }
    }

    public Font dynamicFont
    {
        get { return mReplacement != null ? mReplacement.dynamicFont : mDynamicFont; }
        set { mDynamicFont = value; }
    }

    public bool isDynamic
    {
        get { return dynamicFont != null; }
    }

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public UIFont replacement
    {
        get { return mReplacement; }
        set { mReplacement = value != this ? value : null; }
    }
}

/// <summary>
/// Text alignment of NGUI labels.
/// </summary>
public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified,
    }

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
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    /// <summary>
    /// A glyph's width as a share of the font size.
    /// </summary>
    public const float GlyphWidth = 0.5f;

    [SerializeField] private string mText = string.Empty;
    [SerializeField] private int mFontSize = 16;
    [SerializeField] private UIFont mFont;
    [SerializeField] private Font mTrueTypeFont;
    [SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] private NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] private bool mEncoding = true;
    [SerializeField] private int mMaxLineCount = 0;
    [SerializeField] private int mSpacingX = 0;
    [SerializeField] private int mSpacingY = 0;
    [SerializeField] private Effect mEffectStyle = Effect.None;
    [SerializeField] private Color mEffectColor = Color.black;

    private Vector2 mPrintedSize;
    private string mProcessedText = string.Empty;
    private float mScale = 1f;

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
        get { return mFontSize; }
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
    /// The size the font was made at: the bitmap font's size, else fontSize.
    /// </summary>
    public int defaultFontSize
    {
        get { return mTrueTypeFont != null || mFont == null ? mFontSize : mFont.defaultSize; }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set
        {
            if (mFont != value)
            {
                mFont = value;
                if (value != null)
                {
                    mTrueTypeFont = null;
                }
                ProcessText();
            }
        }
    }

    [Obsolete("Use UILabel.bitmapFont instead")]
    public UIFont font
    {
        get { return bitmapFont; }
        set { bitmapFont = value; }
    }

    public Font trueTypeFont
    {
        get { return mTrueTypeFont != null ? mTrueTypeFont : (mFont != null ? mFont.dynamicFont : null); }
        set
        {
            if (mTrueTypeFont != value)
            {
                mTrueTypeFont = value;
                if (value != null)
                {
                    mFont = null;
                }
                ProcessText();
            }
        }
    }

    /// <summary>
    /// Either font: a UIFont or a Unity Font.
    /// </summary>
    public UnityEngine.Object ambigiousFont
    {
        get { return mFont != null ? (UnityEngine.Object)mFont : mTrueTypeFont; }
        set
        {
            UIFont bf = value as UIFont;
            if (bf != null)
            {
                bitmapFont = bf;
            }
            else
            {
                trueTypeFont = value as Font;
            }
        }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            if (mOverflow != value)
            {
                mOverflow = value;
                ProcessText();
            }
        }
    }

    public NGUIText.Alignment alignment
    {
        get { return mAlignment; }
        set { mAlignment = value; }
    }

    public bool supportEncoding
    {
        get { return mEncoding; }
        set
        {
            if (mEncoding != value)
            {
                mEncoding = value;
                ProcessText();
            }
        }
    }

    public int maxLineCount
    {
        get { return mMaxLineCount; }
        set
        {
            if (mMaxLineCount != value)
            {
                mMaxLineCount = Mathf.Max(value, 0);
                ProcessText();
            }
        }
    }

    public bool multiLine
    {
        get { return mMaxLineCount != 1; }
        set { maxLineCount = value ? 0 : 1; }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set
        {
            mSpacingX = value;
            ProcessText();
        }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set
        {
            mSpacingY = value;
            ProcessText();
        }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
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

    /// <summary>
    /// The text as it is laid out: tags stripped, wrapped at the width, clamped lines dropped.
    /// </summary>
    public string processedText
    {
        get
        {
            ProcessText();
            return mProcessedText;
        }
    }

    /// <summary>
    /// The font size actually printed (smaller than fontSize when ShrinkContent had to shrink).
    /// </summary>
    public int finalFontSize
    {
        get { return Mathf.RoundToInt(mFontSize * mScale); }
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
    /// Lays the text out: each glyph GlyphWidth * size wide and each line size tall (plus
    /// spacing); lines wrap at the widget's width unless the label resizes freely; ResizeFreely
    /// and ResizeHeight make the widget follow the text, ShrinkContent shrinks the text to fit.
    /// </summary>
    public void ProcessText()
    {
        string plain = mEncoding ? NGUIText.StripSymbols(mText) : mText;
        plain = plain ?? string.Empty;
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
        if (mOverflow == Overflow.ClampContent && mFontSize > 0)
        {
            float lineHeight = mFontSize + mSpacingY;
            int fit = Mathf.Max(0, Mathf.FloorToInt((mHeight + mSpacingY) / lineHeight));
            if (lines.Count > fit)
            {
                lines.RemoveRange(fit, lines.Count - fit);
                size = Measure(lines, mFontSize);
            }
        }
        mScale = scale;
        mProcessedText = string.Join("\n", lines.ToArray());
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
        float glyph = fs * GlyphWidth + mSpacingX;
        int perLine = glyph > 0 && maxWidth < float.MaxValue ? Mathf.Max(1, Mathf.FloorToInt((maxWidth + mSpacingX) / glyph)) : int.MaxValue;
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
        if (mMaxLineCount > 0 && lines.Count > mMaxLineCount)
        {
            lines.RemoveRange(mMaxLineCount, lines.Count - mMaxLineCount);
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
        float w = longest > 0 ? longest * (fs * GlyphWidth + mSpacingX) - mSpacingX : 0f;
        float h = lines.Count * fs + (lines.Count - 1) * mSpacingY;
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
