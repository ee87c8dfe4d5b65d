/*
 * One clickable line of a scrolling list. Init adds a title label, a BoxCollider of the line's
 * size, an OnClickCallback that owners subscribe to, and drag-scroll support. It also stores the
 * prefab path whose instance is later kept in content.
 */
using UnityEngine;
using UnityLibrary.Additions;

public class DropDown : MonoBehaviour {
	
	UILabel label;
	BoxCollider colider;
	OnClickCallback callback;
	string pathToPrefab;

	public UILabel Label {
		get { return label; }
	}
	public OnClickCallback Callback {
		get { return callback; }
	}
	public string PathToPrefab {
		get { return pathToPrefab; }
	}
	public GameObject content { get; set; }

	#region public

	public void Init(string title, Vector3 size, string prefabPath) {
		pathToPrefab = prefabPath;
		
		label = FontManager.AddNGuiLabel(gameObject, "Textures/Atlases/NGUI_BillyBold", 70);
		label.text = title;
		label.width = (int)size.x;
		label.height = (int)size.y;

		colider = gameObject.AddComponent<BoxCollider>();
		colider.size = size;
		// Offsetting the center puts the collider's top-left at the object's origin, matching
		// lines laid out downward: 1200x100 gives a center of (600, -50).
		colider.center = new Vector3(size.x * 0.5f, -size.y * 0.5f, 0);

		callback = gameObject.AddComponent<OnClickCallback>();
		gameObject.AddComponent<UIDragScrollView>();
	}

	/// <summary>
	/// Adds another UIDragScrollView each time it is called.
	/// </summary>
	public void DragTurn() {
		gameObject.AddComponent<UIDragScrollView>();
	}

	#endregion
}
