/*
 * Fades the UIWidget on its own object from its current alpha to zero over duration seconds. A
 * repeat call restarts the fade from the alpha already reached.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Fades its object's widget out over duration seconds when ShowEffect is called.
/// </summary>
public class FadeOut : MonoBehaviour
{
    [SerializeField]
    private float duration = 1f;

    public void ShowEffect()
    {
        var widget = GetComponent<UIWidget>();
        if (widget != null && gameObject.activeInHierarchy)
        {
            StopAllCoroutines();
            StartCoroutine(Fade(widget));
        }
    }

    private IEnumerator Fade(UIWidget widget)
    {
        var startAlpha = widget.alpha;
        var time = 0f;
        while (time < duration)
        {
            widget.alpha = Mathf.Lerp(startAlpha, 0f, time / duration);
            // Waiting before adding deltaTime shows startAlpha on the first frame. The final
            // assignment then lands exactly on zero.
            yield return null;
            time += Time.deltaTime;
        }

        widget.alpha = 0f;
    }
}
