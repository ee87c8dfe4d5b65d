/*
 * Per-letter tracing data on the letter prefab: strokes, colour, guide widget, dot, front effect
 * and demo timing, read by WritingController.
 */
using System.Collections.Generic;
using UnityEngine;

public class WritingData : MonoBehaviour {
    public Color LetterColor 
    {
        get
        {
            return letterColor; 
        }
    }

    public FadeOut FrontSprite
    {
        get
        {
            return frontSprite; 
        }
    }



    public List<WriteData> Splines;
    public Color letterColor = Color.white;
    public float Delay;
    public float drawingSpeed = 1f;
    public int aniRepeat = 2;
    public UIWidget Trafaret;
    [SerializeField] 
    FadeOut frontSprite; 
    public Transform dotSprite;
    /// <summary>
    /// SetData calls this before the demo so every route is initialised before use.
    /// </summary>
    public void Init()
    {
        foreach (var i in Splines)
        {
            i.route.Init();
        }
    }
}
