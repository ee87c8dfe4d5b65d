/*
 * At Start, covers the screen with the "back" sprite from the fill atlas under the main camera.
 * Its size is the screen size in Unity units rounded up, and its bottom-left corner sits at the
 * screen's bottom-left at depth 0. Unused assets are then unloaded.
 */
using UnityEngine;
using UnityLibrary.Additions;

public class ActivitiesSelectMenu : MonoBehaviour {
    private int width;
    private int height;

    void Start () {
        width = Mathf.CeilToInt(Utils.ScreenWidthUnityMeters);
        height = Mathf.CeilToInt(Utils.ScreenHeightUnityMeters);
        UIAtlas atlas_ = Resources.Load<GameObject>("Textures/Atlases/fill").GetComponent<UIAtlas>();
        UISprite fill = NGUIHelper.CreateSprite(atlas_, "fill", "back", UIWidget.Pivot.BottomLeft);
        fill.transform.parent = Camera.main.transform;
        fill.transform.localScale = new Vector3(1, 1, 1);
        fill.width = width;
        fill.height = height;
        fill.transform.localPosition = new Vector3(-width * 0.5f, -height * 0.5f, 0);
        fill.depth = 0;
        fill.gameObject.layer = gameObject.layer;
        
        Resources.UnloadUnusedAssets();
    }
}
