/*
 * Declares three playing modes and a page contract: its Transform, activation, playback with a
 * completion callback, and a mode-change event.
 */
using System;
using UnityEngine;

namespace Veltevia.Story
{
    public enum PlayingMode
    {
        ReadByMyself,
        ReadToMe,
        Autoplay,
    }

    public interface IPage
    {
        event Action<PlayingMode> PlayingModeChanged;

        Transform Transform { get; }

        void SetActive(bool active);
        void Play(Action onCompleted);
    }
}
