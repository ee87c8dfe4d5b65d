/*
 * Demonstrates and then checks the tracing of a letter made of spline strokes from WritingData,
 * painting brush dabs into a Drawing canvas. SetData starts the Animation coroutine, which draws
 * each stroke aniRepeat times while input is blocked. After onAnimationFinished, a caller's
 * AnimationFinished resets state and enables input. Update then follows one touch: while the
 * finger stays within fingerDistance of a point just ahead on the stroke, pos advances, dabs are
 * painted behind it and the dot follows. Finishing the last stroke calls win, which raises onWon
 * and completes the SceneManager stage.
 */
using UnityEngine;
using System.Collections;

public class WritingController : MonoBehaviour
{
    [SerializeField]
    private float minDisplacement = 10f;

    [SerializeField]
    private float fingerDistance = 100f;

    [SerializeField]
    private Texture2D brushTexture;

    [SerializeField]
    private Drawing drawing;

    [SerializeField]
    private UISprite back;

    private Camera cam;
    private WritingData writingD;
    private float brushWorkingSize = 2;
    private bool won = false;
    private Transform dotSprite;
    public event System.Action onAnimationFinished;
    public event System.Action onWon;
    private Color brushColor;
    private int currentCurve = 0;

    /// <summary>
    /// Progress along the current stroke from 0 to 1; dabs trail it by offset.
    /// </summary>
    private float pos = 0f;
    /// <summary>
    /// Set by SetData and cleared only by reset, so Update ignores touches until a caller runs
    /// AnimationFinished or reset.
    /// </summary>
    private bool Animat = false;

    private Vector2 curPosition = Vector2.zero;
    private Vector2 circlePosition;

    void Start()
    {
        cam = Camera.main;
        won = false;
        drawing.InitUITexture(new Color(0f, 0f, 0f, 0f));
        fingerDistance *= transform.lossyScale.y;
        minDisplacement *= transform.lossyScale.y;


        Input.simulateMouseWithTouches = true;
    }


    /// <summary>
    /// Interpolates StartSize to endSize by pos and scales to the screen; e.g. 40 to 20 at pos 0.5
    /// is 30, and 1920×1080 (wider than 3:4) gives 30 × 1080 / 1024 ≈ 31.6.
    /// </summary>
    private void SetBrushSize()
    {
        if ((Screen.width * 1.0f / Screen.height) > (3.0f / 4.0f))
        {
            brushWorkingSize = (writingD.Splines[currentCurve].StartSize + (pos) * (writingD.Splines[currentCurve].endSize - writingD.Splines[currentCurve].StartSize)) * Screen.height / (1024f);
        }
        else
        {
            brushWorkingSize = (writingD.Splines[currentCurve].StartSize + (pos) * (writingD.Splines[currentCurve].endSize - writingD.Splines[currentCurve].StartSize)) * Screen.width / (768f);
        }

    }

    private void Update()
    {
        if (writingD == null || won || Animat) return;
        Vector2 p = Inputos();

        // Zero means no tracked touch, so a touch exactly at pixel (0, 0) is ignored too.
        if (p == Vector2.zero) return;

        p = cam.ScreenToWorldPoint(p);

        if (Vector2.Distance(p, circlePosition)> fingerDistance) return;

        // mn is minDisplacement as a fraction of the stroke; offset, 20% of fingerDistance, is how
        // far dabs trail pos.
        float mn = minDisplacement / writingD.Splines[currentCurve].route.Length;
        float offset = (0.2f * fingerDistance / writingD.Splines[currentCurve].route.Length);
        // Half the finger's distance from curPosition, projected toward circlePosition, in
        // minDisplacement units; e.g. 60 units straight ahead gives 60 × 0.5 × 1 / 10 = 3. At
        // least one step is taken even if the finger is still or behind.
        int ss = Mathf.Max(Mathf.FloorToInt(Vector2.Distance(p, curPosition) * 0.5f * Mathf.Cos(Mathf.Deg2Rad * (Vector2.Angle(p - curPosition, circlePosition - curPosition))) / minDisplacement), 1);
        for (int i = 0; i < ss; i++)
        {
            pos = Mathf.Clamp01(pos + mn);
            drawBrush(writingD.Splines[currentCurve].route.EvaluatePoint(Mathf.Clamp01(pos - offset)));
            // Runs after the dab, so each dab uses the previous step's size.
            SetBrushSize();
            if (pos == 1)
            {
                // Three extra dabs close the trailing gap to the stroke's end.
                drawBrush(writingD.Splines[currentCurve].route.EvaluatePoint(Mathf.Clamp01(1f - offset * 0.75f)));
                drawBrush(writingD.Splines[currentCurve].route.EvaluatePoint(Mathf.Clamp01(1f - offset * 0.5f)));
                drawBrush(writingD.Splines[currentCurve].route.EvaluatePoint(Mathf.Clamp01(1f - offset * 0.25f)));

                currentCurve++;
                if (currentCurve >= writingD.Splines.Count)
                {
                    win();
                    return;
                }
                pos = 0f;
                mn = minDisplacement / writingD.Splines[currentCurve].route.Length;
                // Remaining steps are dropped so the new stroke starts from pos 0.
                break;
            }

        }
        curPosition = writingD.Splines[currentCurve].route.EvaluatePoint(pos);
        dotSprite.position = curPosition;
        nextPosition();
    }

    //input
    int fingerID = -100;
    /// <summary>
    /// The first touch is adopted and kept until all touches end; if it lifts while others remain,
    /// zero is returned instead of switching fingers.
    /// </summary>
    Vector2 Inputos()
    {
        Vector2 res = Vector2.zero;
        if (Input.touchCount < 1) fingerID = -100;
        else
            if (fingerID != -100)
            {
                foreach (Touch i in Input.touches)
                {
                    if (fingerID == i.fingerId)
                    {
                        res = i.position;
                        break;
                    }
                }
            }
            else
            {
                res = Input.touches[0].position;
                fingerID = Input.touches[0].fingerId;
            }

        return res;
    }
    #region animation
    IEnumerator Animation()
    {
        currentCurve = 0;
        pos = 0f;

        drawing.ClearWithColor(new Color(0, 0, 0, 0));

        if (writingD.audio != null)
        {
            writingD.audio.Play();
        }

        drawing.SetClipping(writingD.Trafaret);
        if (back != null) back.enabled = true;


        int en = 0;
        curPosition = writingD.Splines[0].route.EvaluatePoint(0f);
        Move();
         yield return new WaitForSeconds( writingD.Delay);
 
        while (en < writingD.aniRepeat)
        {
            while (currentCurve < writingD.Splines.Count)
            {
                // Normalised progress per second; e.g. drawingSpeed 200, scale 1 and a 400-unit
                // stroke give 0.5, two seconds per stroke.
                var speed = writingD.drawingSpeed * transform.lossyScale.y / writingD.Splines[currentCurve].route.Length;
                //задержка перед стартом рисовалки
                yield return new WaitForSeconds(writingD.Splines[currentCurve].Delay);

                //очистка в начале 
                if (currentCurve == 0) drawing.ClearWithColor(new Color(0, 0, 0, 0));
                curPosition = writingD.Splines[currentCurve].route.EvaluatePoint(pos);
                Move();


                // Clamp01 lets pos reach exactly 1, ending this loop.
                while (pos != 1f)
                {
                    yield return null;
                    pos = Mathf.Clamp01(pos + speed * Time.deltaTime);
                    Vector2 posN = writingD.Splines[currentCurve].route.EvaluatePoint(pos);
                    // MoveTowards lands exactly on posN, so this ends within the frame; each Move
                    // repeats the dab at pos - offset.
                    while (posN != curPosition)
                    {
                        curPosition = Vector2.MoveTowards(curPosition, posN, minDisplacement);
                        Move();
                    }

                }

                // Pushes pos past 1 by 10% of fingerDistance so trailing dabs reach nearer the
                // end; this loop never yields.
                var Npos = 1f + (0.1f * fingerDistance / writingD.Splines[currentCurve].route.Length);
                while (pos < Npos)
                {
                    pos += (speed * Time.deltaTime);
                    Move();
                }
                Move();

                pos = 0f;
                currentCurve++;


            }
            currentCurve = 0;
            en++;
        }

        if (onAnimationFinished != null)
        {
            // Waits for audio only when there is a listener.
            if (writingD.audio) while (writingD.audio.isPlaying) yield return null;
            onAnimationFinished();
        }

    }

    public void AnimationFinished()
    {
        StopAllCoroutines();
        reset();
        if (writingD.audio)writingD.audio.Stop();
    }
    #endregion
    /// <summary>
    /// The dab painted by Move is wiped by the final clear, leaving only the dot at the stroke
    /// start.
    /// </summary>
    public void reset()
    {
        currentCurve = 0;
        pos = 0f;
        won = false;
        Animat = false;
        curPosition = writingD.Splines[currentCurve].route.EvaluatePoint(0f);
        dotSprite.position = curPosition;
        Move();
        nextPosition();
        drawing.ClearWithColor(new Color(0, 0, 0, 0));
    }

    /// <summary>
    /// e.g. fingerDistance 100 on a 500-unit stroke at pos 0.5 targets the point at 0.7.
    /// </summary>
    private void nextPosition()
    {
        float ofs = fingerDistance / writingD.Splines[currentCurve].route.Length;
        circlePosition = writingD.Splines[currentCurve].route.EvaluatePoint(Mathf.Clamp01(pos + ofs));
    }

    /// <summary>
    /// Does not stop a running Animation; SetActiveTab stops it first with StopAllCoroutines.
    /// </summary>
    public void SetData(WritingData data)
    {
        writingD = data;
        brushColor = writingD.letterColor;
        dotSprite = data.dotSprite;

        won = false;
        Animat = true;
        writingD.Init();
        StartCoroutine(Animation());
    }

    /// <summary>
    /// Setting won stops Update; onWon listeners run before the stage is completed.
    /// </summary>
    private void win()
    {
        if (back != null) back.enabled = false;
        won = true;
        drawing.ClearWithColor(new Color(0, 0, 0, 0));

        if (onWon != null) onWon();
        SceneManager.Instance.CompleteCurrentStage();
    }

    /// <summary>
    /// The dab sits at pos - offset while the dot goes to curPosition, so the two can differ.
    /// </summary>
    private void Move()
    {
        SetBrushSize();
        float offset = (0.2f * fingerDistance / writingD.Splines[currentCurve].route.Length);
        drawBrush(writingD.Splines[currentCurve].route.EvaluatePoint(Mathf.Clamp01(pos - offset)));
 
        dotSprite.position = curPosition;
    }

    /// <summary>
    /// Projects the world point with Camera.main; size is truncated to whole pixels.
    /// </summary>
    private void drawBrush(Vector3 position)
    {
        drawing.DrawBrush(new DrawingData()
        {
            BruchSizeX = (int)brushWorkingSize,
            BruchSizeY = (int)brushWorkingSize,
            BrushColor = brushColor,
            BrushTexture = brushTexture,
            PositionToDrawOn = Camera.main.WorldToScreenPoint(position)
        });
    }

}
