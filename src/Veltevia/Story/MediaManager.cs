/*
 * Keeps a page's media mutually exclusive and plays the autoplay list as a sequence. Awake merges
 * the autoplay items into mediaList and subscribes to every item. Any item starting makes the
 * others stop, and an autoplay item stopping schedules the next non-null one after autoplayDelay.
 * When the sequence runs out, the onStop callback given to Play fires after one more delay. Screen
 * sleep is off while a sequence runs and back on when it ends, is stopped, or is interrupted by
 * another item starting.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityLibrary.Extensions;
using UnityLibrary.Additions;

namespace Veltevia.Story
{
    public class MediaManager : MonoBehaviour {
        [SerializeField] private float autoplayDelay = 1.5f;
        [SerializeField] private List<Media> mediaList = new List<Media>();
        [SerializeField] private List<Media> autoplayMediaList = new List<Media>();
    
        private Media autoplayingMedia;
        private System.Action onStop;
        private PageController pageController;
        private bool screenSleepEnabled;
        
        private void Awake() {
            this.Check("media", mediaList.Any(m => m != null) || autoplayMediaList.Any(m => m != null), LogType.Warning);
            
            pageController = MonoBehaviourSingletone<PageController>.Instance;
            // After this, Stop and the exclusivity loop reach the autoplay items as well.
            mediaList.AddRange(autoplayMediaList);
            foreach (var m in mediaList) {
                if (m != null) {
                    m.Playing += OnMediaPlaying;
                    m.Stopped += OnMediaStopped;
                }
            }
        }

        private void OnMediaPlaying(IMedia media) {
            if (media == null)
                return;
            
            // Another item was started by hand, so the sequence is abandoned and its onStop is
            // dropped without being called.
            if (media != autoplayingMedia) {
                StopAllCoroutines();
                autoplayingMedia = null;
                onStop = null;
                if (pageController != null)
                    pageController.SetScreenSleep(true);
            }
            
            foreach (var m in mediaList) {
                if (m != null && m != media)
                    m.Stop();
            }
        }

        private void OnMediaStopped(IMedia media) {
            // Only the current autoplay item advances the sequence; items stopped by
            // OnMediaPlaying are ignored here.
            if (media == null || media != autoplayingMedia)
                return;
            
            var mIndex = autoplayMediaList.IndexOf(autoplayingMedia);
            if (mIndex >=0 && mIndex < autoplayMediaList.Count()) {
                // Example: for the list [A, null, B], when A stops the null is skipped and B plays
                // after autoplayDelay.
                for(int i = mIndex + 1; i < autoplayMediaList.Count; i++) {
                    if (autoplayMediaList[i] != null) {
                        autoplayingMedia = autoplayMediaList[i];
                        StartCoroutine(DelayedPlayMedia(autoplayDelay, autoplayingMedia));
                        return;
                    }
                }
            }

            autoplayingMedia = null;
            StartCoroutine(DelayedCallOnStop(autoplayDelay));
        }
        
        private IEnumerator DelayedCallOnStop(float delay) {
            yield return new WaitForSeconds(delay);
            if (pageController != null)
                pageController.SetScreenSleep(true);
            EventSender.SendEvent(onStop);
            onStop = null;
        }

        /// <summary>
        /// Any previous sequence is cleared first without calling its onStop. With no non-null
        /// autoplay item, onStop is called at once.
        /// </summary>
        public void Play(System.Action onStop) {
            Stop();
            
            if (autoplayMediaList.Any(m => m != null)) {
                this.onStop = onStop;
                autoplayingMedia = autoplayMediaList.First(m => m != null);
                StartCoroutine(DelayedPlayMedia(autoplayDelay, autoplayingMedia));
                if (pageController != null)
                    pageController.SetScreenSleep(false);
            }
            else
                EventSender.SendEvent(onStop);
        }
        
        public void Stop() {
            StopAllCoroutines();
            autoplayingMedia = null;
            onStop = null;
            if (pageController != null)
                pageController.SetScreenSleep(true);
            foreach (var m in mediaList)
                if (m != null)
                    m.Stop();
        }

        private IEnumerator DelayedPlayMedia(float delay, IMedia media) {
            yield return new WaitForSeconds(delay);
            // The played item raises Playing, which OnMediaPlaying accepts as autoplayingMedia, so
            // the sequence keeps going.
            if (media != null)
                media.Play();
            else {
                if (pageController != null)
                    pageController.SetScreenSleep(true);
                EventSender.SendEvent(onStop);
            }
        }
    }
}
