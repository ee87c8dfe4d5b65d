/*
 * A page whose media is handled by the MediaManager on the same object: toggling the page with
 * SetActive stops any media, and Play stops what is running before starting again and passing
 * onCompleted on.
 */
using System;
using UnityEngine;
using UnityLibrary.Extensions;

namespace Veltevia.Story
{
    [RequireComponent(typeof(MediaManager))]
    public class CommonPage : Page
    {
        private MediaManager mediaManager;

        private void Awake()
        {
            this.mediaManager = GetComponent<MediaManager>();

            MonoBehaviourExtensions.Check(this, "mediaManager", mediaManager != null, LogType.Warning);
        }

        public override void SetActive(bool active)
        {
            base.SetActive(active);

            // Runs for both showing and hiding, so a newly shown page stays silent until Play is
            // called.
            Stop();
        }

        public void Stop()
        {
            if (mediaManager != null)
                mediaManager.Stop();
        }

        public override void Play(Action onCompleted)
        {
            Stop();

            if (mediaManager != null)
                mediaManager.Play(onCompleted);
        }
    }
}
