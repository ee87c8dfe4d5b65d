/*
 * Playable media whose Playing and Stopped events pass the media itself; Play returns a bool.
 */
using System;

namespace Veltevia.Story
{
    public interface IMedia
    {
        event Action<IMedia> Playing;
        event Action<IMedia> Stopped;

        bool Play();
        void Stop();
    }
}
