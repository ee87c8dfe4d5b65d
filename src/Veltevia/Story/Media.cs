/*
 * Base for playable story items: Play raises Playing and returns true, Stop raises Stopped, and
 * subclasses override both and call back into them to raise the events.
 */
using System;
using UnityEngine;
using UnityLibrary.Additions;

namespace Veltevia.Story
{
    public class Media : MonoBehaviour, IMedia {
        public event Action<IMedia> Playing;
        public event Action<IMedia> Stopped;
        
        public virtual bool Play() {
            EventSender.SendEvent(Playing, this);
            return true;
        }
        
        public virtual void Stop() {
            EventSender.SendEvent(Stopped, this);
        }
    }
}
