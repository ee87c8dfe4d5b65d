/*
 * Switches a scene between selection and play. ChangeState(false) shows the selector and the
 * backScene button. ChangeState(true) hides the selector and shows the back, play-again and help
 * buttons, plus AdditButton when showAditional is set. Both then reposition the top bar. Selected
 * plays the activity at a path, and back pauses it, or stops it when DestroyOnBack is set.
 */
using UnityEngine;
using Veltevia.UI;
using System.Linq;
using UnityLibrary.Extensions;

public class ActivityController : MonoBehaviour
{
    [SerializeField]
    private TopMenuBar topMenuBar;
    [SerializeField]
    private ActivitySelection selector;
    [SerializeField]
    private Activity activity;
    [SerializeField]
    private MenuItem homeBtn;
    [SerializeField]
    private MenuItem playAgainBtn;
    [SerializeField]
    private bool showAditional = false;
    [SerializeField]
    private MenuItem AdditButton;
    [SerializeField]
    private MenuItem backBtn;
    [SerializeField]
    private MenuItem backScene;
    [SerializeField]
    private MenuItem helpButton;
    [SerializeField]
    private AudioClip BackBtnSound;
    [SerializeField]
    private bool DestroyOnBack;

    private void Start() {
        // Start ends early when the selector or activity is missing.
        if(!this.Check("Selector", selector != null)) {
            return;
        }
        if(!this.Check("activity", activity != null)) {
            return;
        }
        
        checkButton(homeBtn, true);
        
        // With a single letter and no oneLetter panel there is no selection screen, so back leaves
        // the scene through backScene's command.
        if(SceneManager.Instance.Letters.Count() <= 1 && selector.oneLetter == null) {
            backBtn.Command = backScene.Command;
        }
        
        // The scene opens paused in selection mode.
        activity.Pause();
        ChangeState(false);
    }

    /// <summary>
    /// Init runs on every call; the button is shown only when it has a command and show is true,
    /// otherwise hidden.
    /// </summary>
    private void checkButton(MenuItem _button, bool show) {
        if (_button.Button == null) {
            return;
        }
        _button.Init();
        if(_button.Command != null && show) {
            _button.Button.gameObject.SetActive(true);
        } else {
            _button.Button.gameObject.SetActive(false);
        }
    }

    public void Selected(string button) {
        ChangeState(true);
        if(activity != null) {
            activity.Play(button);
        }
    }
    public void back() {
        if (DestroyOnBack) {
            activity.Stop();
        } else {
            activity.Pause();
        }
        if(BackBtnSound != null) {
            NGUITools.PlaySound(BackBtnSound);
        }
        ChangeState(false);
    }

    public void help(bool state) {
        checkButton(helpButton, state);
    }
    
    private void ChangeState(bool state) {
        checkButton(backScene, !state);
        if(showAditional) {
            checkButton(AdditButton, state);
        }
        checkButton(backBtn, state);
        checkButton(playAgainBtn, state);
        checkButton(helpButton, state);

        selector.gameObject.SetActive(!state);
        topMenuBar.Reposition();
    }

    private void Update () {
    }
}
