/*
 * Scales the object from firstScale to lastScale with a cubic ease-out every time it is enabled,
 * and snaps it back to firstScale when disabled.
 */
using UnityEngine;
using System.Collections;

public class ScaleIn : MonoBehaviour {

	[SerializeField]
	private float firstScale;

	[SerializeField]
	private float lastScale;

	[SerializeField]
	private float duration;

	void OnEnable() 
	{
		StartCoroutine(playEffect());
	}

	IEnumerator playEffect()
	{
		float t = 0;
		float currTime = 0;
		float c = lastScale - firstScale;
		while (currTime < duration)
		{
			currTime += Time.deltaTime;
			t = currTime/duration;
			t--;
			// Cubic ease-out: halfway, t is -0.5, so the scale has covered 0.875 of the range.
			float currScale = c*(t*t*t + 1) + firstScale;
			transform.localScale = new Vector3(currScale, currScale, 1);
			yield return null;
		}
	}

	void OnDisable()
	{
		// Resets so the next enable starts from firstScale; with duration 0 or less, playEffect's
		// loop never runs.
		transform.localScale = new Vector3(firstScale, firstScale, 1);
	}
}
