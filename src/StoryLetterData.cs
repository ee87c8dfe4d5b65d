/*
 * Displays one letter entry from SceneManager's letter list. It clamps the serialized index into
 * range, looks up that letter's colors, loads its picture from Resources and picks its title
 * sprite from the atlas. Start runs Show once, and Show can be called again after the index
 * changes. LoadStory hands the same index to SceneManager and loads the Story scene, so it relies
 * on Show having clamped it first.
 */
using UnityEngine;
using UnityLibrary.Extensions;
using System.Linq;

public class StoryLetterData : MonoBehaviour 
{
	[SerializeField]
	private UI2DSprite letterAnimal;
	[SerializeField]
	private UISprite letterText;
	
	[SerializeField]
	private UISprite coloredRect;
	[SerializeField]
	private UISprite coloredBorder;

	[SerializeField]
	private AudioClip audioClip;

	[SerializeField]
	private int letter;

	[SerializeField]
	private string dataPath = "Letters/{0}/Attributes/";
	
	[SerializeField]
	private string letterAnimalTemplate = "Image";
	private string letterTextTemplate = "titul{0} 1";

    private Color rectColor = Color.red;
    private Color borderColor = Color.yellow;

    private void Awake()
	{
        this.Check("letterAnimal", letterAnimal, LogType.Warning);
        this.Check("letterText", letterText, LogType.Warning);
        this.Check("coloredRect", coloredRect, LogType.Warning);
        this.Check("coloredBorder", coloredBorder, LogType.Warning);

        this.Check("letterAnimalTemplate", !string.IsNullOrEmpty(letterAnimalTemplate), LogType.Warning);
        this.Check("letterTextTemplate", !string.IsNullOrEmpty(letterTextTemplate), LogType.Warning);

        this.Check("dataPath", !string.IsNullOrEmpty(dataPath), LogType.Warning);
    }

    private void Start()
    {
        Show();
    }

    public void Show()
    {
        // Clamping writes back into the field, so LoadStory later passes an in-range index.
        letter = Mathf.Clamp(letter, 0, SceneManager.Instance.Letters.Count() - 1);
        string letterStr = SceneManager.Instance.Letters.ElementAtOrDefault(letter);

        SceneManager.LetterData letterData = SceneManager.Instance.GetLetterProperty(letterStr);

        if(coloredRect != null)
        {
            // Without letter data the rect and border fall back to rectColor and borderColor.
            coloredRect.color = (letterData != null) ? letterData.LightColor : rectColor;
        }

        if (coloredBorder != null)
        {
            coloredBorder.color = (letterData != null) ? letterData.DarkColor : borderColor;
        }

        if (letterAnimal != null)
        {
            // With letter "B" and the default fields this loads "Letters/B/Attributes/Image".
            letterAnimal.sprite2D = Resources.Load<Sprite>(string.Format(dataPath, letterStr) + letterAnimalTemplate);
            letterAnimal.MakePixelPerfect();
        }

        if (letterText != null && letterText.atlas != null)
        {
            letterText.spriteName = string.Format(letterTextTemplate, char.ToLower(letterStr[0]));

            int width = letterText.width;
            int height = letterText.height;

            letterText.MakePixelPerfect();

            // Fits the native size inside the previous box while keeping its aspect ratio,
            // comparing ratios by cross-multiplying. For a 200x100 box and a 300x100 native size,
            // 300*100 > 100*200, so width stays 200 and height becomes 100*200/300 = 66 after
            // integer division.
            if (letterText.width * height > letterText.height * width)
            {
                letterText.height = letterText.height * width / letterText.width;
                letterText.width = width;
            }
            else
            {
                letterText.width = letterText.width * height / letterText.height;
                letterText.height = height;
            }

        }

		// Releases assets nothing references any more, such as a sprite replaced above.
		Resources.UnloadUnusedAssets();
	}
	
	public void LoadStory()
	{
		SceneManager.Instance.CurrentLetterIndex = letter;		
		SceneManager.Instance.LoadAsync("Story", audioClip);
	}
}
