/*
 * Shows the detail page of one selected letter from a serialized list: colours, description texts,
 * a title prefab and an icon. Awake logs an error for each missing field and subscribes to each
 * entry's Clicked event. Start shows the first entry. A click plays that entry's audio clip and
 * loads it. DownloadSelectedLetter opens the entry's link behind the parental gate, falling back
 * to the default store links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityLibrary.Extensions;
using UnityLibrary.Additions;

[RequireComponent(typeof(AudioSource))]
public class LettersView : MonoBehaviour
{
    [SerializeField]
    private string defIosUrl = string.Empty;

    [SerializeField]
    private string defGooglePlayUrl = string.Empty;

    [SerializeField]
    private string defAmazonUrl = string.Empty;

    [SerializeField]
    private string defMetroUrl = string.Empty;

    [SerializeField]
    private string defUniversalUrl = string.Empty;

    [SerializeField]
    private List<LetterData> letterDataList = new List<LetterData>();

    [SerializeField]
    private UISprite coloredRectUp;

    [SerializeField]
    private UISprite coloredRectBottom;

    [SerializeField]
    private UISprite letterIcon;

    [SerializeField]
    private UILabel letterDescriptionUp;

    [SerializeField]
    private UILabel letterDescriptionBottom;

    [SerializeField]
    private UILabel velteviaStories;

    [SerializeField]
    private Transform TitleUpParent;

    private GameObject TitleUp;

    private LetterData currentLetterData;

    private AudioSource audioSource;

    private string TitleUpTemplate = "MoreVelteviaers/Prefabs/TitleUp{0}";

    public void Awake()
    {
        this.Check("letterDataList", this.letterDataList.Any(d => d != null), LogType.Error);
        this.Check("coloredRectUp", coloredRectUp, LogType.Error);
        this.Check("letterIcon", letterIcon, LogType.Error);
        this.Check("TitleUpParent", TitleUpParent, LogType.Error);
        this.Check("letterDescriptionUp", letterDescriptionUp, LogType.Error);
        this.Check("letterDescriptionBottom", letterDescriptionBottom, LogType.Error);
        this.Check("velteviaStories", velteviaStories, LogType.Error);
        this.Check("TitleUpTemplate", !string.IsNullOrEmpty(this.TitleUpTemplate), LogType.Error);
        // A platform link may be empty only when the universal link is set.
        this.Check("defIosUrl", !string.IsNullOrEmpty(this.defUniversalUrl) || !string.IsNullOrEmpty(this.defIosUrl), LogType.Error);
        this.Check("defGooglePlayUrl", !string.IsNullOrEmpty(this.defUniversalUrl) || !string.IsNullOrEmpty(this.defGooglePlayUrl), LogType.Error);
        this.Check("defAmazonUrl", !string.IsNullOrEmpty(this.defUniversalUrl) || !string.IsNullOrEmpty(this.defAmazonUrl), LogType.Error);
        this.Check("defMetroUrl", !string.IsNullOrEmpty(this.defUniversalUrl) || !string.IsNullOrEmpty(this.defMetroUrl), LogType.Error);
        this.Check("defUniversalUrl", !string.IsNullOrEmpty(this.defUniversalUrl), LogType.Error);

        foreach (var letterData in this.letterDataList)
            if (letterData != null)
                letterData.Clicked += OnLetterDataClicked;

        // RequireComponent guarantees an AudioSource for this legacy shortcut.
        this.audioSource = this.audio;
    }

    private void Start()
    {
        LoadLetter(0);
    }

    /// <summary>
    /// Tries the entry's own URL first, then defGooglePlayUrl, then defUniversalUrl; the URL opens
    /// only from the parental gate's callback.
    /// </summary>
    public void DownloadSelectedLetter()
    {
        if (currentLetterData == null)
            return;

        string link = this.currentLetterData.DownloadUrl;
        if (string.IsNullOrEmpty(link))
        {
            link = defGooglePlayUrl;
            if (string.IsNullOrEmpty(link))
                link = defUniversalUrl;

            Debug.LogWarning(string.Format("LettersView failed to get correct url for '{0}', '{1}' universal used", this.currentLetterData.LetterName, link), this);
        }

        if (!string.IsNullOrEmpty(link))
        {
            ParentalGate.Instance.Show(() => Application.OpenURL(link));
        }
    }

    private void LoadLetter(int letterNumber)
    {
        // Out-of-range indices and null entries leave the current page unchanged.
        if (letterNumber < 0 || letterNumber >= this.letterDataList.Count())
            return;

        this.currentLetterData = this.letterDataList[letterNumber];
        if (currentLetterData == null)
            return;

        // Colours come from SceneManager's data for the upper-cased letter name; without that data
        // the rectangles keep their previous colours.
        SceneManager.LetterData letterData = SceneManager.Instance.GetLetterProperty(this.currentLetterData.LetterName.ToUpper());

        if (letterData != null)
        {
            if (this.coloredRectUp != null)
                this.coloredRectUp.color = letterData.LightColor;

            if (this.coloredRectBottom != null)
                this.coloredRectBottom.color = letterData.DarkColor;
        }

        if (this.letterDescriptionUp != null)
            this.letterDescriptionUp.text = currentLetterData.LetterDescriptionUp;

        if (this.letterDescriptionBottom != null)
            this.letterDescriptionBottom.text = string.Format(this.currentLetterData.LetterDescriptionBottomTemplate, this.currentLetterData.LetterDescriptionBottom);

        if (this.velteviaStories != null)
            this.velteviaStories.text = string.Format(this.currentLetterData.VelteviaStoriesTemplate, this.currentLetterData.VelteviaStories);

        // Destroys whatever the previous call stored in TitleUp before a new title is loaded.
        if (this.TitleUp != null)
            Destroy(this.TitleUp);

        // With template "MoreVelteviaers/Prefabs/Titleup{0}" and letter "B", this loads
        // "MoreVelteviaers/Prefabs/TitleUpB"; if nothing is found, no title is shown.
        this.TitleUp = Resources.Load<GameObject>(string.Format(this.TitleUpTemplate, this.currentLetterData.LetterName));
        if (this.TitleUp != null && TitleUpParent != null)
        {
            // TitleUp first holds the loaded prefab and is replaced here by its instance under
            // TitleUpParent.
            this.TitleUp = Instantiate(this.TitleUp) as GameObject;
            this.TitleUp.transform.parent = this.TitleUpParent;
            this.TitleUp.transform.localScale = Vector3.one;
            this.TitleUp.transform.ResetLocal();
        }

        if (letterIcon != null)
        {
            this.letterIcon.spriteName = this.currentLetterData.LetterIconTemplate;
            this.letterIcon.MakePixelPerfect();
        }

        // Asks Unity to release assets that are no longer referenced after the page swap.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Entries not in letterDataList are ignored. Audio restarts only when the clicked clip differs
    /// from the current one, so clicking the same letter again does not restart it.
    /// </summary>
    private void OnLetterDataClicked(LetterData data)
    {
        int letterNumber = this.letterDataList.IndexOf(data);
        if (letterNumber < 0)
            return;


        if (this.audioSource != null && data.AudioClip != null && this.audioSource.clip != data.AudioClip)
        {
            this.audioSource.Stop();
            this.audioSource.clip = data.AudioClip;
            this.audioSource.Play();
        }

        LoadLetter(letterNumber);
    }
}
