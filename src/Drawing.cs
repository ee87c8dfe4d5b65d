using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Drawing is intended to be added to a Camera.
/// </summary>
[RequireComponent(typeof(Camera))]
public class Drawing : MonoBehaviour
{
	#region SerializeField vars
	[SerializeField]
	private Material brushMat;
	[SerializeField]
	private UIRoot root;
	[SerializeField]
	private Texture2D clearTexture;
	[SerializeField]
	private UITexture uirenderText;
	[SerializeField]
	private UIPanel panel;
    #endregion
    private RenderTexture renderTexture;
	private List<DrawingData> drawingDatas = new List<DrawingData>();
	private Color clearColors = Color.black;

	public int RealHeight { get; private set; }

	public int HeightIdent { get; private set; }

	public int RealWidth { get; private set; }

	public int WidthIdent { get; private set; }
	/// <summary>
	/// Start is called just before any of the
	/// Update methods is called the first time.
	/// </summary>
	void Start()
	{

		// Each Drawing gets its own material copy, so the per-stamp SetColor and SetTexture calls
		// never touch the shared asset.
		if (brushMat != null)
			brushMat = Instantiate(brushMat) as Material;

		if (uirenderText != null)
		{
			// Screens narrower than 3:4 keep the 1536 width basis and scale the height to match.
			// For example, 1080x1920 gives 1536*1920/1080 = 2730.
			if ((Screen.width * 1f) / Screen.height < .75f)
				uirenderText.height = 1536 * Screen.height / Screen.width;
			else
				uirenderText.height = 2048;
			
			uirenderText.transform.position = Vector3.zero;
		}
	}

	public void SetClipping(UIWidget spriteToCut)
	{
		if (panel != null && spriteToCut != null)
		{
            Vector2 mg = panel.transform.InverseTransformPoint(spriteToCut.transform.position);
            // The size is rotated so a rotated widget still gives its screen-aligned extent. Abs
            // is taken because rotation can flip the signs. The 2 units trimmed from each side
            // keep the clip just inside the widget edge.
            Vector2 va = spriteToCut.transform.rotation * (new Vector2(spriteToCut.width - 2, spriteToCut.height - 2));
			panel.baseClipRegion = new Vector4(mg.x, mg.y, Mathf.Abs(va.x), Mathf.Abs(va.y));
		}
	}

	/// <summary>
	/// Handle Rendering events.
	/// </summary>
	void OnPostRender()
	{
		// Stamps are queued during Update and only flushed here, after the camera has rendered.
		// The queue is emptied once drawn, so each stamp is drawn exactly once.
		if (drawingDatas.Count > 0)
		{
			// set the active render target to the one created in the beginning
			RenderTexture.active = renderTexture;

			// store the current matrix. This is needed for GL.PopMatrix
			GL.PushMatrix();

			// setup GL for screen space drawing
			GL.LoadPixelMatrix();

			// draw a quad with the texture
			foreach (var item in drawingDatas)
			{
				brushMat.SetColor("_Color", item.BrushColor);
				// A stamp without a texture reuses whatever texture the previous stamp set on the
				// material.
				if (item.BrushTexture != null)
					brushMat.SetTexture("_MainTex", item.BrushTexture);
				brushMat.SetPass(0);
				// The sizes are full widths, so they are halved before the quad is built around
				// the centre.
				DrawBrush(item.PositionToDrawOn, item.BruchSizeX * .5f, item.BruchSizeY * .5f); //draw the brush
			}
			// restore the old projection matrix
			GL.PopMatrix();

			// make the normal windows back buffer the active one.
			RenderTexture.active = null;

			drawingDatas.Clear();
		}

		// Black means "no clear pending", so a request to clear to black is ignored. The clear
		// runs after the stamps, so it wipes anything drawn in the same frame.
		if (clearColors != Color.black)
		{
			clear(clearColors);
			clearColors = Color.black;
		}
	}

	#region Create Methods
	private void CreateRenderTexture()
	{
		// The texture matches the screen in pixels. This lets touch positions and
		// GL.LoadPixelMatrix coordinates be used directly as texture pixels.
		renderTexture = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
		renderTexture.useMipMap = false;
		renderTexture.Create();
		renderTexture.filterMode = FilterMode.Bilinear;
		uirenderText.mainTexture = renderTexture;
	}

	private void SetToTexture(float u1, float v1, float u2, float v2)
	{
		uirenderText.width = (int)uirenderText.transform.localScale.x;
		uirenderText.height = (int)uirenderText.transform.localScale.y;
		uirenderText.transform.localScale = Vector3.one;
		uirenderText.uvRect = new Rect(u1, v1, u2 - u1, v2 - v1);
	}
	#endregion
	/// <summary>
	/// Draws immediately into the active target. It only works between the push and pop in
	/// OnPostRender, or inside clear, where a render target is set.
	/// </summary>
	private void DrawBrush(Vector3 currentPos, float halfBrushX, float halfBrushY)
	{
		// Draw a quad
		GL.Begin(GL.QUADS);

		// Note that for this to work in the editor, we need to be in the Game window (otherwise GL has no view to render to)
		GL.TexCoord2(0, 0);
		GL.Vertex3(currentPos.x - halfBrushX, currentPos.y - halfBrushY, 0);

		GL.TexCoord2(0, 1);
		GL.Vertex3(currentPos.x - halfBrushX, currentPos.y + halfBrushY, 0);

		GL.TexCoord2(1, 1);
		GL.Vertex3(currentPos.x + halfBrushX, currentPos.y + halfBrushY, 0);

		GL.TexCoord2(1, 0);
		GL.Vertex3(currentPos.x + halfBrushX, currentPos.y - halfBrushY, 0);
		GL.End();
	}

	private void clear(Color clearColor)
	{
		RenderTexture.active = renderTexture;
		// Clears both depth and colour of the render texture, then restores the back buffer as the
		// target.
		GL.Clear(true, true, clearColor);
		RenderTexture.active = null;
	}
    // Init the texture
    private void init(bool isQuad, Color clearColor)
	{
		CreateRenderTexture();

		if (!isQuad)
		{
			uirenderText.mainTexture = renderTexture;
		}
		clear(clearColor);
	}
	/// <summary>
	/// Queues four white strips covering everything outside the RealWidth x RealHeight area: top,
	/// bottom, left and right. The small extra sizes overlap the edges so no seam is left.
	/// </summary>
	public void CreateBorder()
    {
		var ident = 2;
		var indnet2 = 1;
		var currentPos = new Vector2(Screen.width / 2, Screen.height - HeightIdent / 2+ indnet2);
		DrawBrush(new DrawingData
		{
			BruchSizeX = Screen.width + ident,
			BruchSizeY = (int)(HeightIdent),
			BrushColor = Color.white,
			BrushTexture = clearTexture,
			PositionToDrawOn = currentPos
		});

		var summ = (HeightIdent + RealHeight) + indnet2;
		currentPos = new Vector2(Screen.width / 2, (Screen.height - summ) / 2f - indnet2);
		DrawBrush(new DrawingData
		{
			BruchSizeX = Screen.width + ident,
			BruchSizeY = (int)(Screen.height - summ),
			BrushColor = Color.white,
			BrushTexture = clearTexture,
			PositionToDrawOn = currentPos
		});


		currentPos = new Vector2(WidthIdent / 2, Screen.height / 2);
		DrawBrush(new DrawingData
		{
			BruchSizeX = WidthIdent,
			BruchSizeY = Screen.height + ident,
			BrushColor = Color.white,
			BrushTexture = clearTexture,
			PositionToDrawOn = currentPos
		});


		currentPos = new Vector2(Screen.width - WidthIdent / 2 + indnet2, Screen.height / 2);
		DrawBrush(new DrawingData
		{
			BruchSizeX = WidthIdent + indnet2,
			BruchSizeY = Screen.height + ident,
			BrushColor = Color.white,
			BrushTexture = clearTexture,
			PositionToDrawOn = currentPos
		});
    }
    #region Comon methods

    /// <summary>
    /// Adds drawing data to the specified renderTexture.
    /// </summary>
    /// <param name="drawingData"></param>
    public void DrawBrush(DrawingData drawingData)
	{
		drawingDatas.Add(drawingData);
	}

	/// <summary>
	/// Covers half the texture height with white. It is centred 1/3.8 of the height below the top,
	/// so the strip runs from about 0.24 down to about 0.76 of the texture height.
	/// </summary>
	public void ClearHalfScreen()
	{
		drawingDatas.Add(new DrawingData
		{
			BruchSizeX = renderTexture.width,
			BruchSizeY = renderTexture.height / 2,
			BrushColor = new Color(1, 1, 1, 1),
			BrushTexture = clearTexture,
			PositionToDrawOn = new Vector3(renderTexture.width / 2, renderTexture.height - renderTexture.height / 3.8f, 0)
		});
	}
    //Init the texture, defaut with Quad or UITexture
    public void CreateTexture(bool isQuad)
    {
		// Clearing to transparent black does not go through the pending-clear check, so it takes
		// effect even though the colour is black.
		init(isQuad, new Color(0, 0, 0, 0));
    }

	public void InitUITexture(Color clearColor)
    {
		init(false, clearColor);
    }
    #endregion
    public void Disable()
	{
		// Unloading assets frees memory that no longer has references once the texture is
		// destroyed.
		Destroy(renderTexture);
		Resources.UnloadUnusedAssets();
	}

	public void ClearWithColor(Color clearColor)
    {
		clearColors = clearColor;
    }

	public RenderTexture GetTexture()
    {
        return renderTexture;
    }
}

/// <summary>
/// Class to hold data needed for drawing a brush/blob.
/// </summary>
public class DrawingData
{
	public Vector3 PositionToDrawOn { get; set; }
	public Color BrushColor { get; set; }
	public int BruchSizeX { get; set; }
	public int BruchSizeY { get; set; }
	public Texture2D BrushTexture { get; set; }
}
