/*
 * Base page: showing it also starts its ambient clip through the shared SoundController with the
 * inspector's loop, volume and delay, while hiding it only deactivates the GameObject. Play is
 * empty and never calls onCompleted. Subclasses override it and announce mode changes through
 * RaisePlayingModeChanged.
 */
using UnityEngine;
using UnityLibrary.Additions;
using UnityLibrary.Effects;
using System;

namespace Veltevia.Story
{
    public class Page : MonoBehaviour, IPage {
        
        public event Action<PlayingMode> PlayingModeChanged;
        
        [SerializeField] private AudioClip ambientSound;
        [SerializeField] float delay;
        [SerializeField, Range(0f, 1f)] float volume = 1f;
        [SerializeField] bool loop = true;
        
        Transform IPage.Transform {
            get { return transform; }
        }
        
        public virtual void SetActive(bool active) {
            gameObject.SetActive(active);
            if (active)
            {
                MonoBehaviourSingletone<SoundController>.Instance.Play(ambientSound, loop, volume, delay);
            }            
        }
        
        public virtual void Play(Action onCompleted) {
            
        }
        
        protected void RaisePlayingModeChanged(PlayingMode newPlayingMode) {
            UnityLibrary.Additions.EventSender.SendEvent(PlayingModeChanged, newPlayingMode);
        }
    }
}
