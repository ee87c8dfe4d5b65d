/*
 * Singleton that plays sounds through the FadeSound component on the same object. Play stops the
 * current sound at once, waits the given delay in a coroutine and then starts the new clip. Stop
 * forwards straight to FadeSound, and both calls do nothing if FadeSound was not found in Awake.
 */
using UnityEngine;
using System.Collections;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;

namespace UnityLibrary.Effects
{
	[RequireComponent(typeof(FadeSound))]
	public class SoundController : MonoBehaviourSingletone<SoundController>
	{
		private AudioSource audioSource;
		private FadeSound fadeSound;
		
		private void Awake()
		{
			InitSingletone(this);
			fadeSound = gameObject.GetComponent<FadeSound>();
			this.Check("FadeSound", fadeSound != null, LogType.Assert);
		}
		
		public void Stop()
		{
			if(fadeSound != null)
			{
				fadeSound.Stop();
			}
		}
		
		public void Play(AudioClip newClip, bool loop, float volume = 1, float delay = 0)
		{
			if(fadeSound == null)
				return;
			
			// Each call starts its own coroutine, and earlier pending ones keep running.
			StartCoroutine(StopAndPlay(newClip, loop, volume, delay));
		}
		
		private IEnumerator StopAndPlay(AudioClip newClip, bool loop, float volume = 1, float delay = 0)
		{
			fadeSound.Stop();
			
			yield return new WaitForSeconds(delay);
			
			fadeSound.Play(newClip, loop, volume);
		}
	}
}
