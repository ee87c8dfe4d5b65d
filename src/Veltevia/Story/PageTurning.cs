/*
 * Plays the page-turn animation over the screen. NextPage refuses while a turn is running;
 * otherwise it sets the shader direction, shows the page quad and starts a coroutine. That
 * coroutine captures the screen into the texture, plays the sound and moves a bend strip across
 * the page each fixed step for duration seconds. It then hides both objects, clears the busy flag
 * and raises Finished one frame later. Start copies the material for this instance, assigns the
 * screenshot texture and sizes both objects to the UI root's height.
 */
using UnityEngine;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;
using System;

namespace Veltevia.Story
{
	[RequireComponent(typeof(AudioSource))]
	public class PageTurning : MonoBehaviour
	{
		[SerializeField]
		private Transform pageBend;
		[SerializeField]
		private Material pageMaterial;
		[SerializeField]
		private Transform page;
		[SerializeField]
		private UIRoot root;
				
		[SerializeField]
		private float duration = 0.6f;

		/// <summary>
		/// False while a turn is running; NextPage checks it to reject overlapping turns.
		/// </summary>
		public bool ended = true;
		public bool Ended { get { return ended; } }
		private float firstScale;
		[SerializeField]
		private Texture2D texture;
		private AudioSource audioSource;
		
		public event Action Finished;
		
		public bool NextPage(bool forward)
		{
			if (ended == false)
				return false;
			ended = false;
			pageMaterial.SetFloat("_Forward", forward ? -1 : 1);
			UpdatePageBendPos(forward, 0);
			page.gameObject.SetActive(true);
			StartCoroutine(NextPageTurn(forward));
			return true;
		}

		private void Awake()
		{
			audioSource = audio;
			if (audioSource != null)
			{
				audioSource.playOnAwake = false;
			}
		}

		void Start()
		{
			pageMaterial = Instantiate(pageMaterial) as Material;
			page.GetComponent<MeshRenderer>().material = pageMaterial;
			pageMaterial.mainTexture = texture = ScreenshotManager.CreateTexture2D();
			
			page.localScale = new Vector3(page.localScale.x, root.manualHeight, 1);
			pageBend.localScale = new Vector3(pageBend.localScale.x, root.manualHeight, 1);
			firstScale = pageBend.localScale.x;
		}

		private System.Collections.IEnumerator NextPageTurn(bool forward)
		{
			if (audioSource != null)
			{
				audioSource.Play();
			}
			
			ScreenshotManager.ScreenTexture2D(texture);
			pageBend.gameObject.SetActive(true);
			float time = 0.0f;
			// With duration 0.6 and a fixed step of 0.02, progress runs from 0 up to about 1 over
			// about 31 steps; a duration of 0 skips the animation entirely.
			while (time <= duration && duration > 0.0f)
			{
				float progress = time / duration;
				time += Time.fixedDeltaTime;
				UpdatePageBendPos(forward, 1* progress);
				yield return new WaitForFixedUpdate();
			}
			pageBend.gameObject.SetActive(false);
			
			page.gameObject.SetActive(false);
			ended = true;
			// Finished is raised one frame after ended is set, so listeners can already start
			// another turn.
			yield return null;
			EventSender.SendEvent(Finished);
		}
		
		private void UpdatePageBendPos(bool forward, float progress)
		{
			// defXPos is the page's right edge and nextXPos its left edge, each shifted by a tenth
			// of the bend width.
			var defXPos = page.localPosition.x + page.localScale.x/2 - pageBend.localScale.x/10;
			var nextXPos = page.localPosition.x - page.localScale.x/2 - pageBend.localScale.x/10;
			
			pageMaterial.SetFloat("_Edge", forward ? progress : 1 - progress);
			if(pageBend != null)
			{		
				// PageController passes forward for a turn back: it moves the bend from the left edge
				// to the right while it shrinks to zero width; a turn to the next page reverses it.
				var nextPosX = Mathf.Lerp(defXPos, nextXPos , forward ? 1 - progress : progress);
				pageBend.localPosition = new Vector3(nextPosX, pageBend.localPosition.y, pageBend.localPosition.z);
				pageBend.localScale = new Vector3(firstScale * (forward ? 1 - progress : progress), pageBend.localScale.y, pageBend.localScale.z);
			}
		}
	}
}
