using UnityEngine;

public static class FontManager
{
    /// <summary>
    /// A new object holding a label that sizes itself to its text; a null colour keeps the label's
    /// default.
    /// </summary>
    public static UILabel GetNGuiLabel(string fontPath, int size, Color? color, UIWidget.Pivot pivot)
    {
        var label = AddNGuiLabel(new GameObject("label"), fontPath, size, pivot);
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        if (color.HasValue)
        {
            label.color = color.Value;
        }

        return label;
    }

    /// <summary>
    /// Adds a label in the font at fontPath under Resources: an NGUI font prefab or a dynamic font.
    /// </summary>
    public static UILabel AddNGuiLabel(GameObject target, string fontPath, int size, UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft)
    {
        var label = target.AddComponent<UILabel>();
        var asset = Resources.Load(fontPath);
        var prefab = asset as GameObject;
        var bitmapFont = prefab != null ? prefab.GetComponent<UIFont>() : null;
        if (bitmapFont != null)
        {
            label.bitmapFont = bitmapFont;
        }
        else if (asset is Font)
        {
            label.trueTypeFont = (Font)asset;
        }
        else
        {
            Debug.LogWarning(string.Format("FontManager failed to load font '{0}'", fontPath));
        }

        label.fontSize = size;
        label.pivot = pivot;
        return label;
    }
}
