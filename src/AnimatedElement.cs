/*
 * Stamps brush textures through the Drawing component on the main camera, a few stamps per frame
 * from coroutines, to animate a spiralling ellipse or a slanted strike line. Callers set brush
 * sizes and colours, then either assign LabelToAnimate and call DrawEllipse() or DrawLine(), or
 * call DrawEllipse with a world position and a size. Assigning LabelToAnimate caches the label's
 * screen centre and half extents, and the parameterless draws read them. Start must have run
 * before any draw, because it fetches the Drawing component and the scale that spaces the stamps.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Animates brush strokes through the Drawing component on the main camera: a spiralling ellipse
/// around a label or point, or a line struck through a label.
/// </summary>
public class AnimatedElement : MonoBehaviour {
	
	private Drawing Drawing;
	[SerializeField]
	private Texture2D lineTexture;
	[SerializeField]
	private Texture2D ellipseTexture;
	public Color ColorLine{get;set;}
	public Color ColorEllipse{get;set;}
	/// <summary>
	/// Ratio of screen height to the UIRoot manual height, e.g. 1536 / 768 = 2; stays 0 when the
	/// root has no UIRoot.
	/// </summary>
	private float fluff = 0; 
	public int BrushSizeLine{get;set;}
	public int BrushSizeEllipse{get;set;}
	private UILabel labelToAnimate;
	public UILabel LabelToAnimate{
		set{
			labelToAnimate = value;
			centerPos = UICamera.mainCamera.WorldToScreenPoint(labelToAnimate.transform.position);
			// Projects the corner at half the printed size, in the label's local space, and
			// subtracts the centre, giving half the label's width and height in screen pixels.
			halfSize = UICamera.mainCamera.WorldToScreenPoint(labelToAnimate.transform.TransformPoint(labelToAnimate.printedSize / 2)) - centerPos;
		}
	}
	
	/// <summary>
	/// Largest pixel gap between consecutive ellipse stamps, scaled by fluff in Start; Speed is
	/// degrees per second and speedScale is line stamps per frame.
	/// </summary>
	float BrushOffset = 4f;
	float Speed = 360f;
	int speedScale = 3;
	
	Vector3 centerPos;
	Vector3 halfSize;
	Vector3 previousPos;
	
	void Start()
	{
		UIRoot fluffy = transform.root.GetComponent<UIRoot>();
		if(fluffy != null)
		{
			fluff = (Screen.height*1f) / fluffy.manualHeight;
			BrushOffset = BrushOffset * fluff;
		}
		
		Drawing = Camera.main.GetComponent<Drawing>();
	}
	
	public void DrawEllipse(Vector3 wPos, Vector2 size)
	{
		centerPos = UICamera.mainCamera.WorldToScreenPoint(wPos);
		// size is in UI units, so fluff turns it into pixels; over the sweep the vertical radius
		// grows by a fifth of its starting value.
		halfSize = (size / 2) * fluff;
		Vector3 ellipeSize = halfSize;
		StartCoroutine( DrawEllipse(centerPos, ellipeSize, ellipeSize.y*0.2f) );
	}
	
	public void DrawEllipse()
	{
		if(labelToAnimate == null)
		{
			Debug.LogWarning("AnimatedElement: Label to animate == null");
			return;
		}
		
		// Adds the label's full width divided by its character count to the horizontal radius and
		// 40% to the vertical one; e.g. half size (100, 20) and 10 characters give radii (120,
		// 28), with the height growing by 14 over the sweep.
		Vector3 extraSize = new Vector3((2*halfSize.x/labelToAnimate.text.Length), 0.4f*halfSize.y, 0);
		Vector3 ellipeSize = halfSize + extraSize;
		
		
		StartCoroutine( DrawEllipse(centerPos, ellipeSize, ellipeSize.y*0.5f) );
	}
	
	public void DrawLine()
	{
		// A fifth of the half height makes the strike rise slightly from lower left to upper right
		// across the label.
		Vector3 shortenHalfSize = new Vector3(halfSize.x, halfSize.y/5, halfSize.z);
		StartCoroutine( DrawLine(centerPos-shortenHalfSize, centerPos+shortenHalfSize) );
	}
	
	IEnumerator DrawEllipse(Vector3 center, Vector3 ellipseSize, float increment)
	{
		// Sweeps 360 degrees, from 390 down to 30, with x = width * sin and y = height * cos,
		// which takes about one second at Speed 360.
		float angle = 390;
		Vector3 curPosition = Vector3.zero;
		int amount = 1;
		
		while(angle > 30)
		{
			yield return new WaitForEndOfFrame();
			
			float pluss = Time.deltaTime;
			
			// previousPos is a field kept between runs, so only a run that finds it at zero seeds
			// and stamps a start point here.
			if(previousPos == Vector3.zero)
			{
				previousPos = new Vector3(ellipseSize.x * Mathf.Sin((Mathf.PI/180) * angle), ellipseSize.y * Mathf.Cos((Mathf.PI/180) * angle), 0) + center;
				Drawing.DrawBrush(
					new DrawingData{
						BruchSizeX = BrushSizeEllipse,
			            BruchSizeY = BrushSizeEllipse,
						BrushColor = ColorEllipse,
						BrushTexture = ellipseTexture,
						PositionToDrawOn = previousPos
					}
				);
			}
			
			// Predicts where a whole frame's step would land, then splits the frame's time into
			// that many equal sub-steps so stamps stay about BrushOffset apart; e.g. a 20 px jump
			// with BrushOffset 8 gives 3 sub-steps.
			float angleT = angle - Speed * pluss;
			curPosition = new Vector3(ellipseSize.x * Mathf.Sin((Mathf.PI/180) * angleT), ellipseSize.y * Mathf.Cos((Mathf.PI/180) * angleT), 0) + center;
			amount = Mathf.FloorToInt(Vector3.Distance(previousPos, curPosition) / BrushOffset)+1;
			pluss = pluss/amount;
			
			while(amount > 0)
			{
			
				angle -= Speed * pluss;
				// Growing the vertical radius as the angle advances is what turns the ellipse into
				// a spiral.
				ellipseSize.y += increment * pluss;
				
				curPosition = new Vector3(ellipseSize.x * Mathf.Sin((Mathf.PI/180) * angle), ellipseSize.y * Mathf.Cos((Mathf.PI/180) * angle), 0) + center;
				
				Drawing.DrawBrush(
					new DrawingData{
						BruchSizeX = BrushSizeEllipse,
			            BruchSizeY = BrushSizeEllipse,
						BrushColor = ColorEllipse,
						BrushTexture = ellipseTexture,
						PositionToDrawOn = curPosition
					}
				);
				
				
				previousPos = curPosition;
				
				amount = amount-1;
			}
			
		}
	}
	
		/// <summary>
		/// Stamps from currentPos toward newPos in BrushOffset steps until the position stops
		/// changing, so newPos is stamped twice; if currentPos starts at Vector3.zero the loop body
		/// never runs.
		/// </summary>
		void drawBrushes(Vector3 currentPos, Vector3 newPos)
		{
			Vector3 tempPos = Vector3.zero;
			while(tempPos != currentPos)
			{
				tempPos = currentPos;
				currentPos = Vector3.MoveTowards(currentPos, newPos, BrushOffset);
				
				Drawing.DrawBrush(
					new DrawingData{
						BruchSizeX = BrushSizeEllipse,
			            BruchSizeY = BrushSizeEllipse,
						BrushColor = ColorEllipse,
						BrushTexture = ellipseTexture,
						PositionToDrawOn = currentPos
					}
				);
			}
		}

		/// <summary>
		/// Solves the ellipse centred at (h, k), horizontal semi-axis s and vertical r, for y at x;
		/// mult of 1 or -1 picks the upper or lower half. Outside the ellipse the root is NaN and k
		/// is returned; e.g. s = 4, r = 2, centre at origin, x = 0 gives 2 * mult.
		/// </summary>
		float getCoord(float x, Vector2 ellipseSize, Vector3 center, int mult)
		{
			float h = center.x;
			float k = center.y;
			float r = ellipseSize.y;
			float s = ellipseSize.x;
			float y = mult*Mathf.Sqrt((Mathf.Pow(r,2)/Mathf.Pow(s,2))*(Mathf.Pow(s,2)-Mathf.Pow(x-h,2)))+k;
			if(float.IsNaN(y)) y = k;
			return y;
		}
	
	IEnumerator DrawLine(Vector3 from, Vector3 to)
	{
		Vector3 distanceToTravel = (to - from);
		Vector3 direction = distanceToTravel.normalized;
		// Progress is measured along x only, whichever way the line runs; a vertical line has a
		// span of 0 and draws nothing.
		float distance = Mathf.Abs(to.x - from.x);
		Vector3 tempPoint = from;
		float pastDistance = 0;
		
		while(Mathf.Abs(pastDistance) < distance)
		{
			yield return new WaitForEndOfFrame();
			
			for(int i = 0; i < speedScale; i++)
			{
				tempPoint += (1.5f * direction);
			 	pastDistance += (1.5f * direction).x;
				
				Drawing.DrawBrush(
					new DrawingData{
						BruchSizeX = BrushSizeLine,
			            BruchSizeY = BrushSizeLine,
						BrushColor = ColorLine,
						BrushTexture = lineTexture,
						PositionToDrawOn = tempPoint
					}
				);
			}
		}
	}
}
