/*
 * Builds the bottom strip of a screen from sprites of the Hills atlas: up to three hill layers,
 * two corner buttons, and a help icon with its label, each switched on by a flag. The flags and
 * base depth come from the Inspector or from Init, which has to run before Start for them to shape
 * what gets built. Start calls Create to build and place everything, then Align adds the help
 * collider and handler one frame later. Sprites are parented to this transform and sized from the
 * screen size in UI units. Corner-button clicks go to a configured component and method, or to
 * default handlers here that load a scene.
 */
using System.Collections;
using UnityEngine;
using UnityLibrary.Extensions;


public class BottomHills : MonoBehaviour 
{
	/// <summary>
	/// Init sets every flag except showGreenHills2, which keeps its Inspector value.
	/// </summary>
	[SerializeField] bool showGreenHills = true;
	[SerializeField] bool showBrownHills;
	[SerializeField] bool showGreenHills2 = true;
	
	// Showing both buttons (About and Velteviaers)
	[SerializeField] bool showAboutAndModeButtons;
	[SerializeField] bool showHelpButtons;
	
	/// <summary>
	/// Base depth; hills are drawn at depth and depth + 1, the buttons at depth + 2 and depth + 3.
	/// </summary>
	[SerializeField] int depth;
		
	/// <summary>
	/// Each component and method-name pair routes one button's click; when either is missing, the
	/// corner buttons fall back to the default handlers here, while the help button gets no
	/// handler.
	/// </summary>
	[SerializeField] MonoBehaviour helpClickMonoBehaviour;
	[SerializeField] string helpClickHandler;
	
	[SerializeField] MonoBehaviour aboutClickMonoBehaviour;
	[SerializeField] string aboutClickHandler;

	[SerializeField] MonoBehaviour moreLetterClickMonoBehaviour;
	[SerializeField] string moreLetterClickHandler;
	
	[SerializeField] AudioClip audioClip;
	
	UISprite sprHills1;
	UISprite sprHills2;
	UISprite sprHills3;
	UISprite sprAboutTheApp;
	UISprite sprMoreVelteviaers;
	UISprite sprHelp;
	UILabel lblHelp;
	
	void Awake() 
	{
		// Flags a missing audioClip at LogType.Error; the clip is handed to each default scene
		// load.
		this.Check( "audioClip", audioClip != null, LogType.Error );
	}
		
	public UISprite SprAboutTheApp {
		get { return this.sprAboutTheApp; }
	}
	public UISprite SprMoreVelteviaers {
		get { return this.sprMoreVelteviaers; }
	}
	
	public UISprite SprHelp {
		get { return this.sprHelp; }
	}
	
	/// <summary>
	/// The new GameObject is named after the sprite it shows, so object name and atlas sprite name
	/// match.
	/// </summary>
	static UISprite CreateUISprite(UIAtlas atlas, string name, UIWidget.Pivot pivot = UIWidget.Pivot.BottomLeft)
	{
		var go = new GameObject(name);
		var ret = go.AddComponent<UISprite>();
		ret.atlas = atlas;
		ret.spriteName = name;
		ret.pivot = pivot;
		return ret;
	}
	
	public void Init(bool greenHills, bool brownHills, bool aboutAndMoreBtns, bool helpBtn, int depth)
	{
		this.showGreenHills = greenHills;
		this.showBrownHills = brownHills;
		this.showAboutAndModeButtons = aboutAndMoreBtns;
		this.showHelpButtons = helpBtn;
		this.depth = depth;
	}
	
	void Start() 
	{
		Create();
		StartCoroutine(Align());
	}

	public void Create()
	{
		// Returns early once any of these sprites exists, so a repeated call does not build them
		// twice.
		if(sprHills1 != null || sprHills2 != null || sprHills3 != null || sprAboutTheApp != null)
			return;

		transform.localPosition = new Vector3(0,0, transform.localPosition.z); 
		transform.localScale = new Vector3(1,1,1);
		
		// Screen size in UI units; with the transform at the origin, the screen edges lie at
		// ±width/2 and ±height/2.
		float width = Utils.ScreenWidthUnityMeters; 
		float height = Utils.ScreenHeightUnityMeters;

		var atlasGO = Resources.Load<GameObject>("Textures/Atlases/Hills");
		var atlas = atlasGO.GetComponent<UIAtlas>();
		var v = new Vector3(1, 1, 1);

		if(showGreenHills)
		{
			sprHills1 = CreateUISprite(atlas, "hills1", UIWidget.Pivot.Bottom);
			sprHills1.transform.parent = transform;
			sprHills1.gameObject.layer = gameObject.layer;
			sprHills1.transform.localScale = v;
			sprHills1.depth = depth + 1;
			sprHills1.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			var sprite = sprHills1.GetAtlasSprite();
			// With keepAspectRatio based on width, setting the width also sets the height from the
			// atlas sprite's ratio.
			sprHills1.aspectRatio = (float) sprite.width/sprite.height;
			sprHills1.width = (int)width + 50;	// +50 is for insuring hils1 covers not less than screen width
			sprHills1.transform.localPosition = new Vector3( 0, -height*0.5f, 0);
		}
		
  		if(showGreenHills2)
		{
  			sprHills2 = CreateUISprite(atlas, "hills2", UIWidget.Pivot.Top);
			sprHills2.transform.parent = transform;
			sprHills2.gameObject.layer = gameObject.layer;
  			sprHills2.transform.localScale = v;
			sprHills2.depth = depth;
			sprHills2.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			var sprite = sprHills2.GetAtlasSprite();
  			sprHills2.aspectRatio = (float) sprite.width/sprite.height;
			sprHills2.width = (int)width;
			// Offset is -600 minus 95 times the value Utils.PartOfSegment gives for the aspect
			// ratio against 0.5625 and 0.75, in units of a 2048-high screen; e.g. a value of 0 and
			// height 1024 give y = -300.
			sprHills2.transform.localPosition = new Vector3(0, (-600 - 95*(Utils.PartOfSegment(width/height, 0.5625f,0.75f)))*height/2048.0f, 0);
		}
		
		if(showAboutAndModeButtons)
		{
  			sprAboutTheApp       = CreateUISprite(atlas, "buttonabout", UIWidget.Pivot.BottomLeft);
  			sprMoreVelteviaers = CreateUISprite(atlas, "buttonvelteviaers", UIWidget.Pivot.BottomRight);
			
			sprAboutTheApp.transform.parent = transform;
			sprMoreVelteviaers.transform.parent = transform;
			
			sprAboutTheApp.transform.localScale = v;
			sprMoreVelteviaers.transform.localScale = v;

			sprAboutTheApp.gameObject.layer = gameObject.layer;
			sprMoreVelteviaers.gameObject.layer = gameObject.layer;

			sprAboutTheApp.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			var sprite = sprAboutTheApp.GetAtlasSprite();
  			sprAboutTheApp.aspectRatio = (float) sprite.width/sprite.height;
			// About spans half the screen from the left edge, the other button 0.6 of it from the
			// right edge, so they overlap by a tenth of the width, with the right one drawn on
			// top.
			sprAboutTheApp.width = (int)(width * 0.5f);

			sprMoreVelteviaers.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			sprite = sprMoreVelteviaers.GetAtlasSprite();
			sprMoreVelteviaers.aspectRatio = (float) sprite.width/sprite.height;
			sprMoreVelteviaers.width = (int)(width * 0.6f);
						
			sprAboutTheApp.depth = depth + 2;
			sprMoreVelteviaers.depth = depth + 3;

  			sprAboutTheApp.transform.localPosition = new Vector3(-width*0.5f, -height*0.5f, 0);
  			sprMoreVelteviaers.transform.localPosition = new Vector3(width*0.5f, -height*0.5f, 0);

			BoxCollider boxColider0 = sprAboutTheApp.gameObject.AddComponent<BoxCollider>();
            // The pivot is the bottom-left corner, so the collider centre is shifted by half the
            // sprite size to cover it.
            boxColider0.size = new Vector3(sprAboutTheApp.width, sprAboutTheApp.height, 0); //to set width and hseight of collider
            boxColider0.center = new Vector3(sprAboutTheApp.width*0.5f, sprAboutTheApp.height*0.5f, 0);

			// Falls back to DefaultClickOnAboutBtn on this component unless both a target and a
			// method name are set.
			bool defaultAboutClick = string.IsNullOrEmpty(aboutClickHandler) || aboutClickMonoBehaviour == null;
			AddCallbackToGO( sprAboutTheApp.gameObject, defaultAboutClick ? this : aboutClickMonoBehaviour, defaultAboutClick ? "DefaultClickOnAboutBtn" : this.aboutClickHandler);
			
			boxColider0 = sprMoreVelteviaers.gameObject.AddComponent<BoxCollider>();
            boxColider0.size = new Vector3(sprAboutTheApp.width, sprMoreVelteviaers.height, 0); //to set width and hseight of collider
            // Centre x is negative because this sprite is pivoted at its bottom-right corner.
            boxColider0.center = new Vector3(-sprAboutTheApp.width*0.5f, sprMoreVelteviaers.height*0.5f, 0);

			bool defaultMoreLatterlandersClick = string.IsNullOrEmpty(moreLetterClickHandler) || moreLetterClickMonoBehaviour == null;
			AddCallbackToGO(sprMoreVelteviaers.gameObject, defaultMoreLatterlandersClick ? this : moreLetterClickMonoBehaviour, defaultMoreLatterlandersClick ? "DefaultClickOnMoreLatterlandersBtn" : this.moreLetterClickHandler);
		}
		
		if(showHelpButtons)
		{
  			sprHelp = CreateUISprite(atlas, "buttonhelp");
			sprHelp.transform.parent = transform;
			sprHelp.transform.localScale = v;
			sprHelp.gameObject.layer = gameObject.layer;						
			sprHelp.width = sprHelp.GetAtlasSprite().width;
			sprHelp.height = sprHelp.GetAtlasSprite().height;
			sprHelp.depth = depth + 3;						
			// The icon sits 30 units in from the left and 15 up from the bottom; its label, a
			// child, starts 10 units right of the icon, centred on its height.
			sprHelp.transform.localPosition = new Vector3(-width*0.5f + 30, -height*0.5f + 15, 0);
			
			lblHelp = FontManager.GetNGuiLabel("Fonts/Billy Bold", 70, Color.white, UIWidget.Pivot.Left);
			lblHelp.text = "help";
			lblHelp.transform.parent = sprHelp.transform;
			lblHelp.gameObject.layer = gameObject.layer;
			lblHelp.transform.localPosition = new Vector3(sprHelp.GetAtlasSprite().width+10, sprHelp.GetAtlasSprite().height*0.5f, 0);
			lblHelp.depth = sprHelp.depth;
		}
			
		if(showBrownHills)
		{
			sprHills3 = CreateUISprite(atlas, "hills3", UIWidget.Pivot.Bottom);
			sprHills3.transform.parent = transform;
			sprHills3.transform.localScale = v;
			sprHills3.gameObject.layer = gameObject.layer;
			sprHills3.depth = depth + 1;			
			sprHills3.width = (int)width + 2;	// +2 for insuring the sprite covers the entrire screen		
			sprHills3.height = sprHills3.GetAtlasSprite().height;
			// part is 1 when height is 1.333 times width and falls by 1 for each further 512 units
			// of height; e.g. width 768, height 1024 gives part about 1 and y about -(512 + 100 +
			// 90) = -702.
			var part = 1f - (height - width*1.333f) / 512f;
			sprHills3.transform.localPosition = new Vector3(0, -(height * 0.5f + 100 + 90*part) , 0);
		}
	}
		
	IEnumerator Align() 
	{
		// Waits one frame after Create before reading lblHelp.width to size the collider.
		yield return null;
		
		if(showHelpButtons)
		{
            BoxCollider collider = sprHelp.gameObject.AddComponent<BoxCollider>();
			float w = sprHelp.GetAtlasSprite().width + lblHelp.width;
			float h = sprHelp.GetAtlasSprite().height;
			// Covers icon plus label with 50 spare units of width; with the bottom-left pivot the
			// centre sits at half of the icon-and-label size.
			collider.size = new Vector3( w + 50, h, 0); //to set width and hseight of collider
            collider.center = new Vector3(w*0.5f, h*0.5f, 0);
			if (!string.IsNullOrEmpty (helpClickHandler) && helpClickMonoBehaviour != null) {
				AddCallbackToGO (sprHelp.gameObject, helpClickMonoBehaviour, helpClickHandler);
			}
		}
	}
	
	/// <summary>
	/// Reuses an existing UIButton or adds one whose state colours are all white, so hovering or
	/// pressing leaves the sprite untinted; earlier click delegates are cleared, leaving only the
	/// given method.
	/// </summary>
	public void AddCallbackToGO(GameObject goClickReciever, MonoBehaviour onClickHandler, string method)
	{
		var comp = goClickReciever.GetComponent<UIButton>();
		if(comp == null)
		{
			comp = goClickReciever.AddComponent<UIButton>();
			comp.defaultColor = Color.white;
			comp.pressed = Color.white;
			comp.hover = Color.white;
			comp.disabledColor = Color.white;
		}
		
		comp.onClick.Clear();
		comp.onClick.Add( new EventDelegate(onClickHandler, method) );
	}

	void DefaultClickOnAboutBtn()
	{
		// Loads the scene by name asynchronously, passing audioClip along.
		SceneManager.Instance.LoadAsync("AboutApp", audioClip);
	}
	
	void DefaultClickOnMoreLatterlandersBtn()
	{
		SceneManager.Instance.LoadAsync("MoreVelteviaers", audioClip);
	}
}
