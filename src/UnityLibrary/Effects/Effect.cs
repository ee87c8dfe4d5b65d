using UnityEngine;

namespace UnityLibrary.Effects
{
    /// <summary>
    /// Plays the sound and animation that its object holds, whichever of them it has.
    /// </summary>
    public class Effect : MonoBehaviour
    {
        public void Play()
        {
            var source = GetComponent<AudioSource>();
            if (source != null)
            {
                source.Play();
            }

            var anim = GetComponent<Animation>();
            if (anim != null)
            {
                anim.Play();
            }
        }
    }
}
