/*
 * A selectable spot that draws an ellipse through AnimatedElement when it becomes selected and
 * raises Selected when clicked while unselected. Its size, checked in Awake to be non-negative,
 * sets both the ellipse and the editor gizmo.
 */
using System;
using UnityEngine;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;

public class Spot : MonoBehaviour, ISpot
{
    [SerializeField]
    private GameObject indicator;

    [SerializeField]
    private Color color = Color.green;

    [SerializeField]
    private Vector2 size = Vector3.one;

    private bool isSelected;

    #region Events

    public event Action Selected;

    #endregion

    private AnimatedElement animatedElement;

    #region Unity

    private void Awake()
    {
        this.Check("size(x<0 or y<0)", size.x >= 0 && size.y >= 0, LogType.Error);
        
        animatedElement = GetComponent<AnimatedElement>();

        IsSelected = false;
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(transform.position, transform.TransformPoint(new Vector3(size.x, size.y, 0)) - transform.position);
    }

    #endregion

    #region General Public

    public bool IsSelected
    {
        get
        {
            return isSelected;
        }

        set
        {
            // The ellipse is drawn only on a change from unselected to selected; the brush is 1%
            // of screen height, e.g. 1080 gives 10.8, rounded to 11.
            if (isSelected != value && value == true && animatedElement != null)
            {
                animatedElement.ColorEllipse = color;
                animatedElement.BrushSizeEllipse = Mathf.RoundToInt(Screen.height * 0.01f);

                animatedElement.DrawEllipse(transform.position, size);
            }

            isSelected = value;

            if (indicator != null)
            {
                // The indicator is hidden on every assignment, whether selecting or clearing.
                indicator.SetActive(false);
            }
        }
    }

    private void OnClick()
    {
        // Clicks on a selected spot raise nothing, so a found pair is not reported twice.
        if (IsSelected == false)
        {
            EventSender.SendEvent(Selected);
        }
    }

    public void SetSelected()
    {
        IsSelected = true;
    }

    #endregion
}
