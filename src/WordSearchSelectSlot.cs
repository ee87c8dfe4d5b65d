/*
 * Builds one clickable word-search selection tile at runtime in Init: a sliced background, a
 * monster prefab and a title sprite chosen from the WordSearchSettings. Big types also get a side
 * panel holding a letters prefab and two labels. The enum value doubles as a horizontal sign, so
 * BigRightEar (1) and BigLeftEar (-1) mirror the panel, letters, labels and collider. Depths are
 * offsets from the depth argument: panel at depth, labels at depth + 1, background at depth + 3,
 * title at depth + 10. Clicks go through the OnClickCallback added in Init, which AddCallback
 * subscribes to.
 */
using UnityEngine;
using UnityLibrary.Additions;
using System;  

/// <summary>
/// The value is used as a left/right sign in positions and in the letters prefab name.
/// </summary>
public enum WordSearchSelectSlotType { Small = 0, BigRightEar = 1, BigLeftEar = -1 }

public class WordSearchSelectSlot : MonoBehaviour
{
    public WordSearchSettings WordSearchGameData
    {
        get
        {
            return wordSearchGameData; 
        }
    }

    UISprite back;
    OnClickCallback callback;

    WordSearchSettings wordSearchGameData;


    /// <summary>
    /// Needs Init first, which creates the OnClickCallback component.
    /// </summary>
    public void AddCallback(Action<GameObject> act)
    {
        callback.Callback += act;
    }

    public void Init(int depth, WordSearchSelectSlotType type, string prefabName, string additionalText, WordSearchSettings data)
    {
        wordSearchGameData = data; 


        Vector3 defaultScale = new Vector3(1f, 1f, 1f);

        GameObject temp;

        BoxCollider boxC = gameObject.AddComponent<BoxCollider>();

        UIButtonScale bs = gameObject.AddComponent<UIButtonScale>();
        // No change on hover; pressing shrinks the tile to 97%.
        bs.hover = new Vector3(1f, 1f, 1f);
        bs.pressed = new Vector3(0.97f, 0.97f, 1f);

        callback = gameObject.AddComponent<OnClickCallback>(); 


        //Ears SHAPE
        back = NGUIHelper.CreateSprite(GameWordSearch.Atlas2, "shape3", "back", UIWidget.Pivot.Center);
        back.transform.parent = transform;
        back.type = UIBasicSprite.Type.Sliced;
        back.transform.localScale = defaultScale;
        back.transform.localPosition = new Vector3(0f, 0f, 0f);
        // Big types get a 620×730 background instead of 490×575.
        back.width = type == WordSearchSelectSlotType.Small ? 490 : 620;
        back.height = type == WordSearchSelectSlotType.Small ? 575 : 730;
        back.depth = depth + 3;

        back.gameObject.layer = gameObject.layer;

        // The panel's pivot is Right for BigLeftEar and Left for BigRightEar, so it extends
        // outward on the ear side.
        if (type != WordSearchSelectSlotType.Small)
        {


            //BIG SLOT LETTERS BACKGROUND
            UISprite simple = NGUIHelper.CreateSprite(GameWordSearch.Atlas2, "shape1", "back0", type == WordSearchSelectSlotType.BigLeftEar ? UIWidget.Pivot.Right : UIWidget.Pivot.Left);
            simple.transform.parent = transform;
            simple.type = UIBasicSprite.Type.Sliced;
            simple.transform.localScale = defaultScale;
            simple.transform.localPosition = new Vector3(0f, -60, 0f);
            simple.width = 1050;
            simple.height = 330;
            simple.depth = depth;

            simple.gameObject.layer = gameObject.layer;


            //TITLE   
            temp = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/WordSearch/WordSearchSlotLetters" + (int)type));
            temp.transform.parent = simple.transform;
            temp.transform.localScale = defaultScale;
            // Loaded as WordSearchSlotLetters1 or WordSearchSlotLetters-1; placed just past the
            // background edge and above the panel: x = ±(620 × 0.5 + 12) = ±322, y = 330 × 0.5 +
            // 22 = 187.
            temp.transform.localPosition = new Vector3(((int)type) * (back.width * 0.5f + 12), simple.height * 0.5f + 22, 0f);

            foreach (Transform child in temp.transform)
            {
                UISprite sp = child.GetComponent<UISprite>();
                if (sp != null)
                {
                    // Sprite depths are shifted by depth + 1, while their labels are set to two
                    // above their sprite rather than shifted.
                    sp.depth += depth + 1;
                    foreach (Transform ch in child.transform)
                    {
                        UILabel lab = ch.GetComponent<UILabel>();
                        if (lab != null)
                        {
                            lab.depth = sp.depth + 2;
                        }
                    }
                }
            }


            // Both labels sit at x = ±650: this bottom-pivoted title above y 0, and the
            // top-pivoted additional text below it at y -10.
            UILabel tempLabel = FontManager.GetNGuiLabel("Textures/Atlases/NGUI_BillyBold", 92, new Color32(0, 173, 219, 255), UIWidget.Pivot.Bottom);
            tempLabel.transform.parent = simple.transform;
            tempLabel.gameObject.layer = gameObject.layer;
            tempLabel.transform.localPosition = new Vector3((float)((int)type * 650), 0f, 0f);
            tempLabel.text = "Word search";
            tempLabel.depth = depth + 1;


            UILabel tempLabel0 = FontManager.GetNGuiLabel("Textures/Atlases/NGUI_BillyBold", 70, new Color32(77, 77, 77, 255), UIWidget.Pivot.Top);
            tempLabel0.transform.parent = simple.transform;
            tempLabel0.gameObject.layer = gameObject.layer;
            tempLabel0.transform.localPosition = new Vector3((float)((int)type * 650), -10f, 0f);
            tempLabel0.text = additionalText;
            tempLabel0.depth = depth + 1;

            // Covers background and panel, shifted 380 toward the ear side.
            boxC.size = new Vector3(1370f, 720f, 0f);
            boxC.center = new Vector3(((int)type) * 380, 0f, 0f);
        }
        else
        {
            // Small tiles get a centred 500×600 collider.
            boxC.size = new Vector3(500f, 600f, 0f);
        }

        //MONSTER
        {
            temp = (GameObject)Instantiate(Resources.Load<GameObject>(prefabName));
            temp.layer = gameObject.layer;
            temp.transform.parent = back.transform;

            temp.transform.localPosition = new Vector3(0f, 0f, 0f);
            // Scaled to 78% in small tiles; below, its sprites and their child labels are shifted
            // by depth + 4.
            temp.transform.localScale = type == WordSearchSelectSlotType.Small? new Vector3(0.78f, 0.78f,1f): defaultScale;


            foreach (Transform child in temp.transform)
            {
                UISprite sp = child.GetComponent<UISprite>();
                if (sp != null)
                {
                    sp.depth += depth + 4;
                    foreach (Transform ch in child.transform)
                    {
                        UILabel lab = ch.GetComponent<UILabel>();
                        if (lab != null)
                        {
                            lab.depth += depth + 4;
                        }
                    }
                }
            }
        }

        //TITLE
        {
            temp = new GameObject("title");
            UI2DSprite u2 = temp.AddComponent<UI2DSprite>();
            u2.transform.parent = back.transform;
            u2.transform.localScale = defaultScale;
            u2.sprite2D = Resources.Load<Sprite>(data.LetterGroup + "/WordSearch/" + data.Letter);//sn - title name
            u2.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            u2.aspectRatio = 2f;
            // Width 512 with aspect 2 based on width gives a 512×256 sprite.
            u2.width = 512;
            u2.depth = depth + 10;
            // 28% of the background height below centre: -161 for small tiles, about -204 for big
            // ones.
            u2.transform.localPosition = new Vector3(0f, -back.height * 0.28f, 0f);
            u2.gameObject.layer = gameObject.layer;
        }
    }

    /// <summary>
    /// Valid only after Init creates the background.
    /// </summary>
    public int SlotHeight
    {
        get
        {
            return back.height;
        }
    }

    private void Start()
    {
    }


    void Update()
    {
    }
}
