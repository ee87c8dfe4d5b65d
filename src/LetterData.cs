using System;
using UnityEngine;
using UnityLibrary.Additions;

/// <summary>
/// One letter of the More Velteviaers list; a click on it raises Clicked for LettersView.
/// The templates are format strings that LettersView fills with the values beside them.
/// </summary>
public class LetterData : MonoBehaviour
{
    [SerializeField]
    private string letterName = string.Empty;

    [SerializeField]
    private string downloadUrl = string.Empty;

    [SerializeField]
    private string letterDescriptionUp = string.Empty;

    [SerializeField]
    private string letterDescriptionBottomTemplate = "{0}";

    [SerializeField]
    private string letterDescriptionBottom = string.Empty;

    [SerializeField]
    private string velteviaStoriesTemplate = "{0}";

    [SerializeField]
    private string velteviaStories = string.Empty;

    [SerializeField]
    private string letterIconTemplate = string.Empty;

    [SerializeField]
    private AudioClip audioClip;

    public event Action<LetterData> Clicked;

    public string LetterName
    {
        get
        {
            return letterName;
        }
    }

    public string DownloadUrl
    {
        get
        {
            return downloadUrl;
        }
    }

    public string LetterDescriptionUp
    {
        get
        {
            return letterDescriptionUp;
        }
    }

    public string LetterDescriptionBottomTemplate
    {
        get
        {
            return letterDescriptionBottomTemplate;
        }
    }

    public string LetterDescriptionBottom
    {
        get
        {
            return letterDescriptionBottom;
        }
    }

    public string VelteviaStoriesTemplate
    {
        get
        {
            return velteviaStoriesTemplate;
        }
    }

    public string VelteviaStories
    {
        get
        {
            return velteviaStories;
        }
    }

    /// <summary>
    /// The icon's sprite name in the letter icon's atlas.
    /// </summary>
    public string LetterIconTemplate
    {
        get
        {
            return letterIconTemplate;
        }
    }

    public AudioClip AudioClip
    {
        get
        {
            return audioClip;
        }
    }

    private void OnClick()
    {
        Clicked.SendEvent(this);
    }
}
