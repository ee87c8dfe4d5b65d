/*
 * Turns single-finger touch input into brush stamps on a Drawing render target. Update follows one
 * finger by id and keeps its last four positions in a sliding list. Once three positions exist,
 * addBrushes walks from the third-newest point toward the second-newest, stamping at brushOffset
 * intervals at positions given by calculatePos, which interpolates between the stored points with
 * Interpolation.CatmullRom. Brush size eases toward a value set by finger speed. Pausing, lifting
 * the finger or disabling the component resets the tracking state.
 */
using UnityEngine;

using System.Collections.Generic;
/// <summary>
/// Attach this to a gameObject to get drawing access. This is just a sample setup.
/// </summary>

public class DrawingController : MonoBehaviour
{
	[SerializeField]
	private Color brushColor;

	[SerializeField]
	private Texture2D brushTexture;

	[SerializeField]
	private int brushSize;

	[SerializeField]
	private int maxIndent;

	[SerializeField]
	private Drawing drawing;
    /// <summary>
    /// Index of the next position passed to setAndShift; it only grows during a stroke, so from the
    /// fifth position on the list slides instead of growing.
    /// </summary>
    private int currentPoint;
    private Vector3 previousPos;
    private float bushWorkingSize;
	private const int pointCount = 4;
	private bool paused;

    [SerializeField]
	private float brushOffset = 1f;

	/// <summary>
	/// Speed scale: a move of speed times deltaTime pixels or more in one frame gives the largest
	/// brush.
	/// </summary>
	private float speed = 1000f;
	private Vector2 SizeRange = new Vector2(8f, 40f);//size from 8 to 40 
    /// <summary>
    /// The value -100 marks that no finger is being tracked.
    /// </summary>
    private int fingerID = -100;
	private List<Vector3> points = new List<Vector3>();

	void Start()
	{
		drawing.InitUITexture(Color.white);
		// Scales the size range with screen height: at 1080 pixels tall, 8 to 40 becomes 8.64 to
		// 43.2.
		SizeRange *= Screen.height * 0.001f;
		bushWorkingSize = (int)SizeRange.x;
		maxIndent = (int)(Screen.height * 0.001f * maxIndent);
		// Distance between successive stamps along a segment: 1 plus a term that shrinks as screen
		// height grows.
		brushOffset = 1 + 1536 / (Veltevia.UI.AspectController.Instance.Ratio * Screen.height);
        Input.simulateMouseWithTouches = true;
	}

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount == 0 || paused)
        {
            fingerID = -100;
            currentPoint = 0;
            bushWorkingSize = (int)SizeRange.x;
            points.Clear();
        }
        else
        {
            Vector2 newPos = Vector2.zero;
            if (fingerID != -100)
            {
                foreach (var item in Input.touches)
                {
                    if (fingerID == item.fingerId)
                    {
                        if (item.phase == TouchPhase.Ended || item.phase == TouchPhase.Canceled)
                        {
							// A lifted or cancelled finger ends the stroke, and the next touch
							// frame starts tracking afresh.
							DiscardSet();
							return;
                        }
                        newPos = item.position;
                        break;
                    }
                }
                // newPos still being zero means the tracked finger is no longer among the touches,
                // so tracking is dropped.
                if (newPos == Vector2.zero)
				{
                    fingerID = -100;
                    currentPoint = 0;
                    points.Clear();
                    return;
                }
            }
            else
            {
                DiscardSet();
                // A new stroke only records which finger to follow; its first position is read on
                // the next frame.
                fingerID = Input.touches[0].fingerId;
                currentPoint = 0;
                points.Clear();
                return;
            }
            // From the third stored position on, each frame draws one segment.
            setAndShift(currentPoint++, (Vector3)newPos);
            if (points.Count >= pointCount - 1)
            {
                addBrushes();
            }

            previousPos = (Vector3)newPos;
        }
    }
	private void DiscardSet()
	{
		fingerID = -100;
		currentPoint = 0;
		points.Clear();
	}
	private void setAndShift(int i, Vector3 position)
    {
        // The first four positions grow the list; later ones drop the oldest, so it holds the four
        // newest.
        if (i < 4)
        {
            points.Add(position);
        }
        else
        {
            points.RemoveAt(0);
            points.Add(position);
        }
    }
    /// <summary>
    /// OnDisable is called when the object becomes disabled.
    /// </summary>
    void OnDisable()
    {
		fingerID = -100;
		currentPoint = 0;
		points.Clear();

		ClearDrawing();
    }


    /// <summary>
    /// Draw a brush texture
    /// </summary>
    /// <param name="position"></param>
    private void drawBrush(Vector3 position, int size)
    {
        drawing.DrawBrush(new DrawingData
        {
            BruchSizeX = size,
            BruchSizeY = size,
            BrushColor = brushColor,
            BrushTexture = brushTexture,
            PositionToDrawOn = position
        });
    }
    private void addBrushes(Vector3 newPos)
    {
        var currentPos = previousPos;
        var previous = Vector3.zero;
        while (currentPos != previous)
        {
            drawBrush(currentPos, (int)bushWorkingSize);
            previous = currentPos;
            currentPos = Vector3.MoveTowards(currentPos, newPos, brushOffset);
        }
    }
    private void addBrushes()
    {
        // With points A, B, C, D from oldest to newest, the segment drawn runs from B toward C;
        // with only three points, it runs from A toward B.
        Vector3 currentPos = points[points.Count - 3];

		var previous = points[points.Count - pointCount+1];
		var newPos = points[points.Count - (pointCount ) + 2];
        var indexes = new List<int>();
        // Max keeps the first index at 0 while only three points exist, giving indexes 0, 0, 1, 2;
        // with four points they are 0, 1, 2, 3.
        indexes.Add(Mathf.Max(points.Count - pointCount, 0));
        indexes.Add(points.Count - (pointCount - 1));
        indexes.Add(points.Count - (pointCount - 2));
        indexes.Add(points.Count - (pointCount - 3));
        Vector3 previousPos = Vector3.zero;
		// Example: a 20 pixel segment in a 0.016 s frame gives 20/16, capped to 1, so the target
		// is the largest size; an 8 pixel segment gives 0.5, the middle of the range.
		float normalizedSpeed = Mathf.Min(Vector3.Distance(currentPos, newPos) / (Time.deltaTime * speed  ),1);
		float targetSizrBrush= Mathf.Lerp(SizeRange.x, SizeRange.y, normalizedSpeed);
		// Stops once MoveTowards no longer moves the point, which happens when the segment end is
		// reached.
		while (previousPos != currentPos)
        {
			// Size changes by at most 0.2 per stamp, so a jump in speed fades in over several
			// stamps.
			bushWorkingSize = Mathf.MoveTowards(bushWorkingSize, targetSizrBrush, 0.2f);
            drawBrush(calculatePos(previous, newPos, currentPos, indexes), Mathf.FloorToInt(bushWorkingSize));

            previousPos = currentPos;
            currentPos = Vector3.MoveTowards(currentPos, newPos, brushOffset);
        }
    }

    Vector3 calculatePos(Vector3 previousPos, Vector3 newPos, Vector3 currentPos, List<int> pointsIndexes)
    {
        // Per-axis fraction of the segment covered so far. An axis with no movement gives 0/0,
        // which is NaN; it is replaced by 1 below.
        var tValueX = Mathf.Clamp01(Mathf.Abs(previousPos.x - currentPos.x) / Mathf.Abs(previousPos.x - newPos.x));
        var tValueY = Mathf.Clamp01(Mathf.Abs(previousPos.y - currentPos.y) / Mathf.Abs(previousPos.y - newPos.y));

        // The four window points are passed newest first.
        var x = Interpolation.CatmullRom(points[pointsIndexes[3]].x, points[pointsIndexes[2]].x, points[pointsIndexes[1]].x, points[pointsIndexes[0]].x, float.IsNaN(tValueX) ? 1 : tValueX);
        var y = Interpolation.CatmullRom(points[pointsIndexes[3]].y, points[pointsIndexes[2]].y, points[pointsIndexes[1]].y, points[pointsIndexes[0]].y, float.IsNaN(tValueY) ? 1 : tValueY);

		return new Vector3(x, y, newPos.z);
    }

	/// <summary>
	/// Changes the brush color.
	/// </summary>
	/// <param name='newColor'>
	/// New color.
	/// </param>
	public void ChangeColor(Color newColor)
	{
		brushColor = newColor;
	}
	/// <summary>
	/// Sets the eraser.
	/// </summary>
	public void SetEraser()
	{
		// Doubles the scaled brush size. A frame with no touches resets the size to the range
		// minimum, and strokes then ease it toward the speed target.
		bushWorkingSize = (int)(Screen.height * 0.001f  * brushSize *2);
	}
	/// <summary>
	/// Sets the brush.
	/// </summary>
	public void SetBrush()
	{
		bushWorkingSize = (int)(Screen.height * 0.001f * brushSize);
	}
	/// <summary>
	/// Clears the drawing.
	/// </summary>
	public void ClearDrawing()
	{
		// The white clear is applied on the drawing camera's next post-render.
		drawing.ClearWithColor(Color.white);
	}

	public void Pause(bool paused)
    {
		// While set, Update resets tracking every frame, so no strokes are drawn.
		this.paused = paused;
    }
}
