/*
 * Plays a set of Animation components once, the first time the object starts, and on later enables
 * jumps each one to its end. Unity calls OnEnable before Start, so on the first enable the flag is
 * still true and OnEnable skips; Start then plays and clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Veltevia.Story
{
    public class AnimationPlayOnce : MonoBehaviour
    {
        [SerializeField]
        private List<Animation> animations = new List<Animation>();

        private bool firstTimePlaying = true;

        private void Awake()
        {
            foreach (var animation in animations)
            {
                if (animation != null)
                {
                    animation.playAutomatically = false;
                }
            }
        }

        private void Start()
        {
            if (firstTimePlaying)
            {
                foreach (var animation in animations)
                {
                    if (animation != null)
                        animation.Play();
                }
            }

            firstTimePlaying = false;
        }

        private void OnEnable()
        {
            if (!firstTimePlaying)
            {
                foreach (var animation in animations)
                {
                    if (animation != null)
                    {
                        // Setting the default clip's normalized time to 1 puts it at its last
                        // frame, so Play shows the finished pose instead of replaying.
                        animation[animation.clip.name].normalizedTime = 1f;
                        animation.Play();
                    }
                }
            }
        }
    }
}
