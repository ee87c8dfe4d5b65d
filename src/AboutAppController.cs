/*
 * Builds a scrolling list of titled lines, one per entry in titles, that each open a prefab below
 * them when clicked. Start stacks DropDown lines inside a "content" object, adds a drag collider
 * and a mask mesh, and sizes the panel. A coroutine then loads one prefab per line, and busy
 * blocks clicks until it finishes. OnDropDown slides content down by the opened prefab's collider
 * height while OnUpdateTween reshapes the mask each tween frame, and OnDropUp reverses this. Each
 * line's click callback swaps between these two handlers. ChangeRotation allows only the other
 * orientation family and reloads the scene once the screen width changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityLibrary.Extensions;
using Veltevia.Activities;
using UnityLibrary.Additions;
using Veltevia.UI;

public class AboutAppController : MonoBehaviour {
	
	/// <summary>
	/// Z offset for lines: they sit at z = -200, the clicked line is brought forward by this amount
	/// while its tween runs, and the mask uses -colliderDepth / 20 = -10.
	/// </summary>
	const int colliderDepth = 200;
	/// <summary>
	/// Vertical step between lines (line i sits at y = -i * 100); opened content is placed one
	/// lineHeight below its line.
	/// </summary>
	const int lineHeight = 100;

	[SerializeField]
	UIPanel panel;
	[SerializeField]
	UIScrollView scrollView;
	[SerializeField]
	ActivitiesTopMenuBarController topMenu;
	
	[SerializeField]
	Material maskMaterial;

	[SerializeField]
	List<string> titles;
	[SerializeField]
	List<GetPathToPrefab> prefabs;
	[SerializeField]
	Command aboutCommand;
	[SerializeField]
	GameObject hills_3_4;
	[SerializeField]
	GameObject hills_9_16;
	[SerializeField]
	UILabel Rotation;
	
	GameObject content;
	List<DropDown> dropDowns;
	GameObject mask;
	Mesh maskMesh;
	/// <summary>
	/// Shared by the drop handlers and OnUpdateTween: the y of content when the tween started and
	/// the height the mask starts from.
	/// </summary>
	float tweenStartY;
	float tweenAmplitude;
	Color selectColor = new Color(0.16f, 0.67f, 0.89f);
	Color deselectColor = new Color(0.4f, 0.4f, 0.4f);
	/// <summary>
	/// True while prefabs load or a tween runs; both drop handlers return at once while it is set,
	/// so only one open or close runs at a time.
	/// </summary>
	bool busy;
	SpringPanel springPanel;

	#region initialization

	void Start() {
		gameObject.transform.root.GetComponent<AspectController>().adjustUiRootHeight();
		if(Rotation != null) {
			Destroy(Rotation.transform.parent.gameObject);
		}

		this.Check("aboutCommand", aboutCommand);
		
		//set background
		if(((float)Screen.width / (float)Screen.height < 0.74) && (hills_9_16 != null)) {
      		hills_9_16.SetActive(true);
		} else if(hills_3_4 != null) {
      		hills_3_4.SetActive(true);
      	}

		Vector3 scale = new Vector3(1, 1, 1);
		dropDowns = new List<DropDown>();
		busy = true;
		
		float w = Utils.ScreenWidthUnityMeters;
		float h = Utils.ScreenHeightUnityMeters;

		content = new GameObject("content");
		content.transform.parent = transform;
		content.transform.localScale = new Vector3(1, 1, 1);
		// Puts content 130 right of the left edge and 230 below the top; its y is later doubled as
		// the panel and drag heights, e.g. h = 1536 gives y = 538 and a height of 1076.
		content.transform.localPosition = new Vector3(-w * 0.5f + 130, h * 0.5f - 230, 0);
		content.layer = gameObject.layer;

		GameObject dragObj = new GameObject("ForDragClick");
		dragObj.layer = gameObject.layer;
		UIDragScrollView drc = dragObj.AddComponent<UIDragScrollView>();
		drc.scrollView = scrollView;
		BoxCollider bc = dragObj.AddComponent<BoxCollider>();
		// Same height as the panel below, so drags across the clipped area reach scrollView.
		bc.size = new Vector3(1500, content.transform.localPosition.y * 2, 0);
		bc.transform.parent = panel.transform.parent;
		bc.transform.localScale = scale;

		mask = new GameObject("mask");
		mask.layer = gameObject.layer;
		// Vertices 1 and 2 of this mesh are moved by OnUpdateTween to grow or shrink the mask.
		maskMesh = Utils.CreateMesh(new Vector2(1, 1), new Vector2(0.5f, 0), new Rect(0, 0, w + 10, 1));
		mask.AddComponent<MeshFilter>().mesh = maskMesh;
		mask.AddComponent<MeshRenderer>();
		mask.renderer.material = maskMaterial;
		mask.transform.parent = transform;
		mask.transform.localScale = scale;
		
		Vector3 size = new Vector3(1200, lineHeight, 1);
		DropDown dd;
		// prefabs must hold at least titles.Count entries, since both lists are read by the same
		// index.
		for (int i = 0; i < titles.Count; i++) {
			dd = new GameObject("line").AddComponent<DropDown>();
			dd.gameObject.layer = gameObject.layer;
			dd.Init(titles[i], size, prefabs[i].PrefabName);
			dd.transform.parent = content.transform;
			dd.transform.localScale = scale;
			// E.g. the third line (i = 2) lands at (0, -200, -200).
			dd.transform.localPosition = new Vector3(0, -i * size.y, 0 - colliderDepth);
			dd.Label.color = deselectColor;
			// Every line starts wired to OnDropDown; the handlers swap this subscription on each
			// open and close.
			dd.Callback.Callback += OnDropDown;
			dropDowns.Add(dd);
		}
		if(hills_9_16 != null && hills_3_4 != null && hills_9_16.activeSelf) {
			// With heights 1200 and 1000, diff = 200, so the panel is shifted up by 100 and made
			// 200 shorter.
			int diff = hills_9_16.GetComponent<UIWidget>().height - hills_3_4.GetComponent<UIWidget>().height;
			panel.SetRect(0, diff / 2, 1500, content.transform.localPosition.y * 2 - diff);
		} else {
			panel.SetRect(0, 0, 1500, content.transform.localPosition.y * 2);
		}
		
		StartCoroutine(LoadPrefabs());
	}

	IEnumerator LoadPrefabs() {
		// busy stays true through this delay and the loading, so clicks do nothing until every
		// line has its content.
		yield return new WaitForSeconds(0.5f);
		foreach (DropDown dd in dropDowns) {
			// Each prefab is instantiated once and kept inactive until its line is opened.
			dd.content = (GameObject)Instantiate(Resources.Load<GameObject>(dd.PathToPrefab));
			dd.content.SetActive(false);
	    }
		busy = false;
	}

	#endregion

	#region public & callbacks

	/// <summary>
	/// StopAllCoroutines also cancels LoadPrefabs if it is still pending; then only the rotations
	/// of the other orientation family stay allowed, so the device leaves the current one.
	/// </summary>
	public void ChangeRotation() {
		StopAllCoroutines();
		ScreenOrientation orientation = Screen.orientation;
		int width = Screen.width;
		if(orientation == ScreenOrientation.LandscapeLeft) {
			Screen.autorotateToPortraitUpsideDown = true;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToLandscapeLeft = false;
		} else if(orientation == ScreenOrientation.LandscapeRight) {
			Screen.autorotateToPortraitUpsideDown = true;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
		} else if(orientation == ScreenOrientation.Portrait) {
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToPortrait = false;
		} else {
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
		}
		StartCoroutine(WaitUntilChanged(width));
	}

	/// <summary>
	/// Polls each frame until Screen.width differs from the value passed in, then reloads the
	/// current level so Start rebuilds the layout for the new size.
	/// </summary>
	IEnumerator WaitUntilChanged(int height) {
		while(height == Screen.width) {
			yield return null;
		}
		Application.LoadLevel(Application.loadedLevel);
	}

	void OnDropDown(GameObject target) {
		if (busy) {
			return;
		}
		busy = true;
		DropDown dd = target.GetComponent<DropDown>();
		if(dd == null) {
			return;
		}
		// The next click on this line closes it instead of opening it again.
		dd.Callback.Callback -= OnDropDown;
		dd.Callback.Callback += OnDropUp;

		dd.Label.color = selectColor;
		int index = dropDowns.IndexOf(dd);
		for (int i = 0; i < dropDowns.Count; i++) {
			// Lines below the clicked one stay under content and move with the tween; the clicked
			// line and those above move to this transform and stay put.
			dropDowns[i].transform.parent = i > index ? content.transform : transform;
		}
		// Moves the line from z = -200 to 0 for the tween; onComplete restores it.
		dd.transform.localPosition += new Vector3(0, 0, colliderDepth);
		
		GameObject dropContent = dd.content;
		dropContent.SetActive(true);
		dropContent.transform.parent = dd.transform;
		dropContent.transform.localScale = Vector3.one;
		dropContent.transform.localPosition = new Vector3(0, -lineHeight, 0);
		BoxCollider colider = dropContent.collider as BoxCollider;
		tweenStartY = content.transform.localPosition.y;
		// dropContent must carry a BoxCollider; its height is how far content slides down.
		tweenAmplitude = colider.size.y;
		LTDescr d = LeanTween.moveLocalY(content, tweenStartY - tweenAmplitude, 0.5f).setEase(LeanTweenType.easeInOutSine);
		// One call before the first frame sets vertices 1 and 2 to tweenAmplitude; as content
		// falls to tweenStartY - tweenAmplitude they drop to 0, e.g. 300 halfway through a 600
		// slide.
		OnUpdateTween(content.transform.localPosition.y);
		d.onUpdateFloat += OnUpdateTween;
		d.onComplete = delegate {
			dd.transform.localPosition -= new Vector3(0, 0, colliderDepth);
			busy = false;
		};
		// Places the mask below the clicked line by the opened height plus 80 (0.8 * lineHeight).
		mask.transform.localPosition = new Vector3(0, target.transform.localPosition.y - tweenAmplitude - lineHeight * 0.8f, -colliderDepth / 20);
		
		// The arrow at Bottom/arrow in the opened prefab closes this line and scrolls the view
		// back up by the content height.
		GameObject arrow = dropContent.transform.FindChild("Bottom").FindChild("arrow").gameObject; 
		if(arrow) {
			EventButton sb = arrow.GetComponent<EventButton>();
			if(sb != null) {
				sb.Clicked += (btn) => {
					OnDropUp(dd.gameObject);
					OnScrollUp(colider.size.y);
				};
			}
		}
	}
	
	/// <summary>
	/// Mirrors OnDropUp's counterpart: same reparenting and z lift, but content slides back up and
	/// the line is reset only when the tween ends.
	/// </summary>
	void OnDropUp(GameObject target) {
		if (busy) {
			return;
		}
		busy = true;
		DropDown dd = target.GetComponent<DropDown>();
		if(dd == null) {
			return;
		}
		dd.Callback.Callback -= OnDropUp;
		dd.Callback.Callback += OnDropDown;
		
		int index = dropDowns.IndexOf(dd);
		for (int i = 0; i < dropDowns.Count; i++) {
			dropDowns[i].transform.parent = i > index ? content.transform : transform;
		}
		dd.transform.localPosition += new Vector3(0, 0, colliderDepth);
		
		// Takes the line's first child as the opened content; OnDropDown parented it under the
		// line.
		GameObject dropContent = dd.gameObject.transform.GetChild(0).gameObject;
		BoxCollider colider = dropContent.collider as BoxCollider;
		tweenStartY = content.transform.localPosition.y;
		// With amplitude 0 the mask vertices grow from 0 to the collider height as content rises.
		tweenAmplitude = 0;
		LTDescr d = LeanTween.moveLocalY(content, tweenStartY + colider.size.y, 0.5f).setEase(LeanTweenType.easeInOutSine);
		d.onUpdateFloat += OnUpdateTween;
		// Hiding the content and resetting the label wait for the tween, so the content stays
		// visible while it slides.
		d.onComplete = delegate {
			dd.transform.localPosition -= new Vector3(0, 0, colliderDepth);
			dd.Label.color = deselectColor;
			dd.content.SetActive(false);
			busy = false;
		};
		
		mask.transform.localPosition = new Vector3(0, target.transform.localPosition.y - colider.size.y - lineHeight * 0.8f, -colliderDepth / 20);
	}
	
	private void OnUpdateTween(float val) {
		Vector3[] vert = maskMesh.vertices;
		// Height = tweenAmplitude minus the distance already travelled from tweenStartY; vertex 2
		// copies it so the top edge stays level.
		vert[1].y = tweenAmplitude - (tweenStartY - val);
		vert[2].y = vert[1].y;
		maskMesh.vertices = vert;
		maskMesh.RecalculateBounds();
	}

	/// <summary>
	/// Sets the spring target to the current y minus Y, not below 0: y = 900 with Y = 600 gives
	/// 300, y = 400 gives 0; enabling the SpringPanel moves the view there.
	/// </summary>
	void OnScrollUp(float Y) {
		if (springPanel == null &&  scrollView != null) {
			springPanel = scrollView.GetComponent<SpringPanel>();
		}
		if (springPanel != null) {
			springPanel.target.y = Mathf.Max(0, springPanel.transform.localPosition.y - Y);
			springPanel.enabled = true;
		}
	}
	
	/// <summary>
	/// Runs aboutCommand when it is assigned.
	/// </summary>
	void OnClickBtnBack(DelegateCommand sender) {
		if(aboutCommand != null) {
			aboutCommand.Execute();
		}
	}
	#endregion
}
