/*
 * A Media that pops a speech bubble in, plays its AudioSource clip, then shrinks the bubble away
 * and reports Stopped. Normally Play starts the scale tween and the extra tweeners. When the tween
 * finishes, forwardDelegate starts the audio after playAudioDelay. DelayedStop reverses the tweens
 * after the clip length plus stopAudioDelay, and reverseDelegate calls Stop once the shrink
 * completes. With animationOnAwakeOnly the grow tween runs by itself after enabling, and Play only
 * plays and stops the audio. isPlaying blocks a second Play until Stop has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityLibrary.Extensions;
using Veltevia.Story;

namespace Veltevia.Story
{
    [RequireComponent(typeof(AudioSource))]
    public class Bubble : Media {
        [SerializeField] private float playTweenDelay = 0.6f;
        [SerializeField] private float playAudioDelay = 0.3f;
        [SerializeField] private float stopAudioDelay = 0.3f;
        
        [SerializeField] private bool animationOnAwakeOnly;
        
        [SerializeField] private TweenScale tween;
        [SerializeField] private List<UITweener> tweeners = new List<UITweener>();

        private EventDelegate forwardDelegate;
        private EventDelegate reverseDelegate;
        private bool isPlaying;

        #region LIFECYCLE
        
        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake () {
            // The bubble stays hidden until a tween grows it.
            transform.localScale = Vector3.zero;

            // Each extra tweener's object starts hidden too, until its tween grows it.
            for(int i=0; i < tweeners.Count; i++) {
                var tweener = tweeners[i];
                if (tweener != null)
                    tweener.transform.localScale = Vector3.zero;
            }
            
            if (this.Check("tween", tween != null, LogType.Warning)) {
            }
            
            // Kept as fields so the same instances can later be detached with RemoveOnFinished.
            forwardDelegate = new EventDelegate(OnTweenForward);
            reverseDelegate = new EventDelegate(OnTweenReverse);
        }
        
        /// <summary>
        /// Raises the enable event.
        /// </summary>
        private void OnEnable () {
            // Cancels any coroutine left over from a previous enable before scheduling the grow.
            StopAllCoroutines();
            StartCoroutine(PlayTween());
        }

        /// <summary>
        /// Raises the disable event.
        /// </summary>
        private void OnDisable () {
            Stop();
        }
        
        #endregion

        /// <summary>
        /// Acts only in awake-only mode. The tween's own delay is zeroed and its forward callback
        /// removed, so timing comes from the waits here and finishing the grow does not start the
        /// audio.
        /// </summary>
        private IEnumerator PlayTween() {
            if (animationOnAwakeOnly) {
                if (tween != null) {
                    tween.delay = 0;
                    tween.RemoveOnFinished(forwardDelegate);
                    tween.ResetToBeginning();
                }
                
                yield return null;
                yield return new WaitForSeconds(playTweenDelay);
                yield return null;
                yield return null;
                
                if (tween != null) {
                    tween.PlayForward();
                }
                foreach (var t in tweeners) {
                    if (t != null) {
                        t.PlayForward();
                    }
                }
            }
        }
        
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
            
            // This also cancels a grow that is still waiting inside PlayTween.
            StopAllCoroutines();
            
            if (tween != null && !animationOnAwakeOnly) {
                tween.PlayForward();
                tween.AddOnFinished(forwardDelegate);
                foreach (var t in tweeners) {
                    if (t != null) {
                        t.PlayForward();
                    }
                }
            }
            else
                OnTweenForward();
            
            return base.Play();
        }
        
        /// <summary>
        /// Raises the tween forward event.
        /// </summary>
        public void OnTweenForward() {
            // Ignores finish callbacks that arrive after Stop.
            if (!isPlaying)
                return;
            
            // remove delegate from tween complited event
            if (tween != null && !animationOnAwakeOnly) {
                tween.RemoveOnFinished(forwardDelegate);
            }

            // In awake-only mode the grow has already happened, so there is no wait.
            StartCoroutine(DelayedPlayAudio(animationOnAwakeOnly ? 0f : playAudioDelay));
        }
        
        /// <summary>
        /// Raises the tween reverse event.
        /// </summary>
        public void OnTweenReverse() {
            if (!isPlaying)
                return;
            
            // remove delegate from tween complited event
            if (tween != null) {
                tween.RemoveOnFinished(reverseDelegate);
            }

            Stop();
        }
        
        /// <summary>
        /// Delayeds the play audio.
        /// </summary>
        private IEnumerator DelayedPlayAudio(float delay) {
            if (audio != null && audio.clip != null) {
                // Example: a 4 s clip with stopAudioDelay 0.3 starts shrinking 4.3 s after the
                // audio begins.
                yield return new WaitForSeconds(delay);
                audio.Play();
                StartCoroutine(DelayedStop(audio.clip.length + stopAudioDelay));
            }
            else {
                Debug.LogWarning("Bubble failed to play null audio clip");
                // With no clip the bubble still closes, after stopAudioDelay alone.
                StartCoroutine(DelayedStop(stopAudioDelay));
            }
        }
        
        private IEnumerator DelayedStop(float delay) {
            yield return new WaitForSeconds(delay);

            if (tween != null && !animationOnAwakeOnly) {
                // Stop is deferred until the shrink finishes, through OnTweenReverse.
                tween.AddOnFinished(reverseDelegate);
                tween.PlayReverse();
                foreach (var t in tweeners) {
                    if (t != null) {
                        t.PlayReverse();
                    }
                }
            }
            else
                Stop();
        }

        /// <summary>
        /// Does nothing when not playing. In awake-only mode the bubble stays at full size and only
        /// the audio stops. Stopped is raised last, after isPlaying has been cleared.
        /// </summary>
        public override void Stop() {
            if (!isPlaying)
                return;
            
            StopAllCoroutines();
            if (audio != null)
                audio.Stop();
            if (tween != null && !animationOnAwakeOnly) {
                tween.RemoveOnFinished(reverseDelegate);
                tween.PlayReverse();
                foreach (var t in tweeners) {
                    if (t != null) {
                        t.PlayReverse();
                    }
                }
            }
            
            isPlaying = false;
            
            base.Stop();
        }
    }
}
