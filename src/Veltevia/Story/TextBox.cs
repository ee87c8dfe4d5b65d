/*
 * A Media that plays its AudioSource clip playDelay seconds after Play and raises Stopped when the
 * clip, or its beginTime to endTime segment, has run out. Break silences it and clears isPlaying
 * without raising Stopped; Stop does the same and then raises it.
 */
using UnityEngine;
using System.Collections;
using Veltevia.Story;

namespace Veltevia.Story
{
    [RequireComponent(typeof(AudioSource))]
    public class TextBox : Media {
        [SerializeField] private float playDelay = 0.2f;
        
        [SerializeField] private float beginTime;
        [SerializeField] private float endTime;
        
        private bool isPlaying;
 
        #region LIFECYCLE
        
        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake () {
            
        }
        
        #endregion
        
        public void PlayMedia() {
            Play();
        }
        
        /// <summary>
        /// Play this instance.
        /// </summary>
        public override bool Play () {
            if (isPlaying)
                return false;
             
            isPlaying = true;
            
            StopAllCoroutines();
            
            StartCoroutine(DelayedPlayAudio(playDelay));
            
            return base.Play();
        }
        
        /// <summary>
        /// Delayeds the play audio.
        /// </summary>
        private IEnumerator DelayedPlayAudio(float delay) {
            if (audio != null && audio.clip != null) {
                yield return new WaitForSeconds(delay);
                audio.Play();
                var dur = audio.clip.length;
                // Equal times mean the whole clip. With beginTime 2 and endTime 5, playback seeks
                // to 2 s and stops after 3 s.
                if(!beginTime.Equals(endTime))
                {
                    dur = endTime - beginTime;
                    audio.time = beginTime;
                }
                StartCoroutine(DelayedStop(dur));
            }
            else {
                // A frame later, so that listeners hear Playing (sent as Play returns) before Stopped.
                yield return null;
                Stop();
            }
        }
        
        private IEnumerator DelayedStop(float delay) {
            yield return new WaitForSeconds(delay);
            Stop();
        }

        /// <summary>
        /// Runs whenever focus is gained or lost, so any focus change ends playback silently.
        /// </summary>
        private void OnApplicationFocus(bool focus) {
            Break();
        }
        
        /// <summary>
        /// The same applies to both pausing and resuming.
        /// </summary>
        private void OnApplicationPause(bool pause) {
            Break();
        }

        public override void Stop() {
            if (!isPlaying)
                return;
            
            Break();

            base.Stop();
        }

        /// <summary>
        /// Does nothing unless playing, so Stop and the focus handlers can both call it.
        /// </summary>
        private void Break() 
        {
            if (!isPlaying)
                return;
            
            StopAllCoroutines();
            if (audio != null)
                audio.Stop();
            
            isPlaying = false;
        }
    }
}
