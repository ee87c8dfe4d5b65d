/*
 * Sets up a button for one entry of SceneManager.Instance.Letters, chosen by the letter index. At
 * Start it builds a per-letter folder from texturePathTemplate. For each TextureChange it loads an
 * atlas sprite or a 2D sprite from that folder. It then builds the Resources path that a click
 * passes to ActivityController.Selected, after storing the letter index as the current letter.
 */
using UnityEngine;
using System;
using System.Linq;
using Veltevia.UI;
 
[Serializable]
public class TextureChange {
    [SerializeField]
    public UI2DSprite texture;
    [SerializeField]
    public UISprite AtlasPArt;
    [SerializeField]
    public string name = String.Empty;
    [SerializeField]
    public bool pixelPerfect = true;
}

[RequireComponent(typeof(EventButton))]
public class ActivityButton : MonoBehaviour {

    [SerializeField]
    private TextureChange[] textures;
    
    [SerializeField]
    int letter;

    [SerializeField]
    private ActivityController activityController;

    [SerializeField]
    private string addition = "GameData";

    [SerializeField]
    private string path = "maze";

    [SerializeField]
    bool addPathandAdition = true;

    [SerializeField]
    private string texturePathTemplate = "Letters/{0}/{1}";
	
    public void Awake () {
        if(activityController == null) {
            activityController = GameObject.FindObjectOfType<ActivityController>();
        }
    }

    void Start() {
        // An index past the end returns before the click handler is added, so the button does
        // nothing.
        if(Enumerable.Count(SceneManager.Instance.Letters) <= letter) {
            return;
        }

        // With the defaults and letter X this gives "Letters/X/maze".
        path = String.Format(texturePathTemplate, Enumerable.ElementAtOrDefault(SceneManager.Instance.Letters, letter), path);
        if(textures == null) {
            return;
        }
        string letterAddition = addition + ("_" + Enumerable.ElementAtOrDefault(SceneManager.Instance.Letters, letter));
        foreach (var t in textures) {

            if(t.AtlasPArt != null) {
                // addition becomes "GameData_X" only when some entry has an AtlasPArt, which also
                // changes the final path below.
                addition = letterAddition; 
                UIAtlas an = Resources.Load<UIAtlas>(String.Format("{0}/{1}", path, addition));
                if(an != null) {
                    int oldWidth = t.AtlasPArt.width;
                    int oldHeight = t.AtlasPArt.height;
                    t.AtlasPArt.atlas = an;
                    t.AtlasPArt.spriteName = t.name;
                    t.AtlasPArt.MakePixelPerfect();
                    // Compares aspect ratios by cross-multiplying to fit the new sprite in the old
                    // box: old 200x100 and new 400x100 give 40000 > 20000, so the height becomes
                    // 100 * 200 / 400 = 50 and the width 200 (integer division).
                    if (t.AtlasPArt.width * oldHeight > t.AtlasPArt.height * oldWidth) {
                        t.AtlasPArt.height = t.AtlasPArt.height * oldWidth / t.AtlasPArt.width;
                        t.AtlasPArt.width = oldWidth;
                    } else {
                        t.AtlasPArt.width = t.AtlasPArt.width * oldHeight / t.AtlasPArt.height;
                        t.AtlasPArt.height = oldHeight;
                    }
                    // A loaded atlas skips the 2D sprite; a failed load falls through to it.
                    continue;
                }
            } 

            if(t.texture == null) {
                continue;
            }
            Sprite sprite = Resources.Load<Sprite>(String.Format("{0}/{1}", path, t.name)) ;
            if(sprite != null) {
                t.texture.sprite2D = sprite;
                if(t.pixelPerfect) {
                    t.texture.MakePixelPerfect();
                }
            }
        }

        EventButton btn = gameObject.GetComponent<EventButton>();
        if(btn != null) {
            btn.Clicked += OnButtonClicked;
        }
        // With the defaults this gives "Letters/X/maze/GameData", or ".../GameData_X" after an
        // atlas entry; otherwise the path is just letter plus addition, e.g. "XGameData".
        if(addPathandAdition) {
            path = String.Format("{0}/{1}", path, addition);
        } else {
            path = String.Format("{0}{1}", Enumerable.ElementAtOrDefault(SceneManager.Instance.Letters, letter), addition);
        }
    }
	
    void OnButtonClicked(EventButton btn) {
        SceneManager.Instance.CurrentLetterIndex = this.letter;
        activityController.Selected(path);
    }

}
