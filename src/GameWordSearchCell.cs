/*
 * A single grid tile: a fill sprite, a centred letter label and a box collider, passing the NGUI
 * press, release and drag-over messages it receives to GameWordSearch as events. It has three
 * alpha states: 0 when idle, 0.4 when highlighted during a drag, and 1 when permanently selected.
 * Reset and FadeOut animate the label and tile and turn input on or off.
 */
using UnityEngine;
using System;
using UnityLibrary.Additions;

public class GameWordSearchCell : MonoBehaviour
{
    public UISprite Cell { get; private set; }

    public string Ch { get; private set; }

    public Vector2 Pos { get; private set; }

	private Color clrSelect = new Color(177/255f, 196/255f, 151/255f);
    
    public event Action<GameWordSearchCell> OnMouseDown;

    public event Action<GameWordSearchCell> OnMouseUp;

    public event Action<GameWordSearchCell> OnMouseEnter;

    private bool selected = false;
    public bool Selected { get { return selected; } }

    private UILabel label;
    private static UIFont font;

    /// <summary>
    /// Must run before any other method, since it creates the sprite and label they use.
    /// </summary>
    public void Init(Vector2 cellSize, Color select, string chr, Vector2 position, int depth)
    {
        Ch = chr;
        Pos = position;
        clrSelect = select;

        Cell = NGUIHelper.CreateSprite(GameWordSearch.FillAtlas, "fill", "tile", UIWidget.Pivot.BottomLeft);
        Cell.transform.parent = transform;
        Cell.gameObject.layer = gameObject.layer;
        Cell.width = (int)cellSize.x;
        Cell.height = (int)cellSize.y;
        Cell.transform.localPosition = new Vector3(0, 0, 0);
        Cell.depth = depth;

		// The collider spans the tile from its bottom-left pivot, so NGUI can send press and drag
		// messages to this cell.
		BoxCollider collider = gameObject.AddComponent<BoxCollider>();
		collider.size = new Vector3(cellSize.x, cellSize.y, 0);
		collider.center = new Vector3(cellSize.x * 0.5f, cellSize.y * 0.5f, 0);

        if (font == null)
        {
            font = Resources.Load<GameObject>("Textures/Atlases/NGUI_BillyBold").GetComponent<UIFont>();
        }
        label = new GameObject("text").AddComponent<UILabel>();
        label.transform.parent = transform;
        label.gameObject.layer = gameObject.layer;
        label.bitmapFont = font;
        label.fontSize = 80;
        label.color = Color.black;
        label.pivot = UIWidget.Pivot.Center;
        label.text = Ch;
        label.transform.localPosition = new Vector3(cellSize.x * 0.5f, cellSize.y * 0.5f, -0.1f);
        label.depth = depth + 1;

		Cell.color = clrSelect;
		Cell.alpha = 0f;
    }

    /// <summary>
    /// NGUI sends OnPress with true on press and false on release.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            OnMouseDown.Invoke(this);
        }
        else
        {
            OnMouseUp.Invoke(this);
        }
    }

    private void OnDragOver(GameObject draggedObject)
    {
        OnMouseEnter.Invoke(this);
    }

    /// <summary>
    /// Unhighlighting returns a permanently selected cell to full alpha rather than clearing it.
    /// </summary>
    public void Highlight(bool highlight)
    {
        if (highlight)
        {
            Cell.alpha = 0.4f;
        }
        else if (selected)
        {
            Select();
        }
        else if (!selected)
        {
            Cell.alpha = 0;
        }
    }

    public void Select()
    {
        selected = true;
		Cell.alpha = 1;
    }

    public void Reset()
    {
        selected = false;
        
        // The letter is faded back in only if FadeOut left it nearly invisible.
        if (label.alpha < 0.1f)
        {
            TweenAlpha tw = UITweener.Begin<TweenAlpha>(label.gameObject, 0.5f);
            tw.from = label.alpha;
            tw.to = 1;
        }
        
        collider.enabled = true;
		Cell.alpha = 0;
    }

    /// <summary>
    /// Disabling the collider stops any further input on the cell after the puzzle is won.
    /// </summary>
    public void FadeOut()
    {
        TweenAlpha tw = UITweener.Begin<TweenAlpha>(label.gameObject, 0.5f);
        tw.from = label.alpha;
        tw.to = 0f;

        if (Cell.color != Color.white)
        {
            tw = UITweener.Begin<TweenAlpha>(Cell.gameObject, 0.5f);
            tw.from = Cell.alpha;
            tw.to = 0;
        }
        collider.enabled = false;
    }
}
