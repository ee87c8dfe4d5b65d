using System;
using System.Collections;
using UnityEngine;
using UnityLibrary.Additions;

namespace UnityLibrary.Effects
{
	/// <summary>
	/// Fade sound component.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class FadeSound : MonoBehaviour
	{
		#region Inspector

		/// <summary>
		/// Time of fade effect.
		/// </summary>
		[SerializeField]
		private float fadeDuration = 1.0f;

		#endregion

		/// <summary>
		/// The target volume, as a fraction of the initial volume.
		/// </summary>
		private float volumeSp = 1;

		/// <summary>
		/// The sound component.
		/// </summary>
		private AudioSource audioSource;

		/// <summary>
		/// The initial volume level.
		/// </summary>
		private float initVolume;

		/// <summary>
		/// The current volume level, as a fraction of the initial volume.
		/// </summary>
		private float currentVolume;

		/// <summary>
		/// The callback of the fade in progress, which a resume from pause passes on.
		/// </summary>
		private Action fadeCompleted;

		/// <summary>
		/// Flag meaning that application is paused.
		/// </summary>
		private bool handlingPause;

		#region Unity

		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			this.audioSource = this.GetComponent<AudioSource>();
			if (this.audioSource != null)
			{
				this.initVolume = this.audioSource.volume;
			}

			this.currentVolume = 1;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Fading sounds over time coroutine.
		/// </summary>
		private IEnumerator FadeSounds(Action onComplited)
		{
			if (this.audioSource != null)
			{
				// Steps are taken in normalised units, so a full fade from 0 to 1 takes
				// fadeDuration seconds; a duration of 0 or less jumps straight to the target.
				while (this.currentVolume != this.volumeSp)
				{
					if (this.fadeDuration <= 0)
					{
						this.SetVolume(this.volumeSp);
					}
					else if (this.volumeSp > this.currentVolume)
					{
						this.SetVolume(Mathf.Min(
							this.volumeSp, this.currentVolume + Time.deltaTime / this.fadeDuration));
					}
					else if (this.volumeSp < this.currentVolume)
					{
						this.SetVolume(Mathf.Max(
							this.volumeSp, this.currentVolume - Time.deltaTime / this.fadeDuration));
					}

					yield return new WaitForEndOfFrame();
				}

				// Applies the target exactly once more before the callback runs.
				this.SetVolume(this.volumeSp);
			}

			this.fadeCompleted = null;
			onComplited.SendEvent();
		}

		/// <summary>
		/// Sets volume for sound instantly.
		/// </summary>
		private void SetVolume(float value)
		{
			value = Mathf.Clamp01(value);

			if (this.audioSource != null)
			{
				// Volume is stored as a fraction of the starting volume: with a start of 0.8,
				// value 0.5 gives the source 0.4.
				this.currentVolume = value;
				this.audioSource.volume = this.initVolume * value;
			}
		}

		/// <summary>
		/// Sets volume with fade effect.
		/// </summary>
		private void SetVolumeSp(float value, Action onCompleted)
		{
			value = Mathf.Clamp01(value);
			this.volumeSp = value;
			this.fadeCompleted = onCompleted;

			// Stopping running fades keeps two coroutines from moving the volume in opposite
			// directions; their completion callbacks are dropped.
			this.StopAllCoroutines();
			this.StartCoroutine(this.FadeSounds(onCompleted));
		}

		/// <summary>
		/// Stopts active clip use fading effect.
		/// </summary>
		public void Stop()
		{
			if (this.audioSource == null)
			{
				return;
			}

			this.SetVolumeSp(0, () => this.audioSource.Stop());
		}

		/// <summary>
		/// Play specified clip use fading effect.
		/// </summary>
		public void Play(AudioClip newClip, bool loop, float volume)
		{
			if (newClip == null || this.audioSource == null)
			{
				return;
			}

			// Fades out the old clip first, swaps and restarts in the callback, then fades up to
			// the requested level.
			this.SetVolumeSp(0, () =>
			{
				this.audioSource.Stop();
				this.audioSource.clip = newClip;
				this.audioSource.loop = loop;
				this.audioSource.Play();

				this.SetVolumeSp(volume, null);
			});
		}
		#endregion

		#region Application events
		/// <summary>
		/// Raises the application focus event.
		/// </summary>
		private void OnApplicationFocus(bool focus)
		{
			// Losing focus is treated as a pause, so focus and pause events both mute and restore.
			if (!this.handlingPause)
			{
				this.HandleApplicationPause(!focus);
			}
		}

		/// <summary>
		/// Raises the application pause event.
		/// </summary>
		private void OnApplicationPause(bool pause)
		{
			if (!this.handlingPause)
			{
				this.HandleApplicationPause(pause);
			}
		}

		/// <summary>
		/// Handles the application pause.
		/// </summary>
		/// <param name="pause">Pause value.</param>
		private void HandleApplicationPause(bool pause)
		{
			this.handlingPause = true;

			if (pause)
			{
				// Muting is immediate; on resume FadeSounds raises the volume back toward the last
				// target and then runs the callback of the fade that was in progress.
				this.audioSource.volume = 0;
				this.currentVolume = 0;
			}
			else
			{
				this.StopAllCoroutines();
				this.StartCoroutine(this.FadeSounds(this.fadeCompleted));
			}

			this.handlingPause = false;
		}
		#endregion
	}
}
