/*
 * Sets up a top menu bar with a home item and a back item. Awake logs an error for each missing
 * button or command, initializes both items, shows them and spaces the bar uniformly.
 * OnPageChanged shows both buttons again after a page switch.
 */
using Veltevia.UI;
using UnityEngine;
using UnityLibrary.Extensions;

public class MoreVelteviaersTopMenuBarController : MonoBehaviour
{
    [SerializeField]
    private TopMenuBar topMenuBar;

    [SerializeField]
    private MenuItem homeItem;

    [SerializeField]
    private MenuItem backItem;

    private void Awake()
    {
        this.Check("homeButton.Button", this.homeItem.Button != null, LogType.Error);
        this.Check("homeButton.Command", this.homeItem.Command != null, LogType.Error);
        this.Check("backButton.Button", this.backItem.Button != null, LogType.Error);
        this.Check("backButton.Command", this.backItem.Command != null, LogType.Error);

        this.homeItem.Init();
        this.backItem.Init();

        this.UpdateTopMenuBar();

        if (this.TopMenuBar != null)
            this.TopMenuBar.Reposition(HorizontalAlignment.Uniform);
    }

    private TopMenuBar TopMenuBar
    {
        get
        {
            return this.topMenuBar;
        }
    }

    public void OnPageChanged()
    {
        this.UpdateTopMenuBar();
    }

    /// <summary>
    /// Does nothing when no bar is assigned; otherwise it activates each button that exists.
    /// </summary>
    private void UpdateTopMenuBar()
    {
        if (this.TopMenuBar == null)
            return;

        if (this.homeItem != null && this.homeItem.Button != null)
            this.homeItem.Button.gameObject.SetActive(true);

        if (this.backItem != null && this.backItem.Button != null)
            this.backItem.Button.gameObject.SetActive(true);
    }
}
