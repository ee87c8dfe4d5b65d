using System;
using UnityEngine;

namespace Veltevia.UI
{
    /// <summary>
    /// Base positioner whose methods do nothing; subclasses supply the layout.
    /// </summary>
    [Serializable]
    public class Positioner : MonoBehaviour, IPositioner
    {
        public virtual void Reposition()
        {
        }

        public virtual void Reposition(HorizontalAlignment alignment)
        {
        }

        public virtual Vector2 Size { get; set; }

        /// <summary>
        /// The screen y, in pixels, at that share of the screen height measured from the pivot:
        /// down from the top, up or down from the middle, up from the bottom.
        /// </summary>
        public static float GetScreenCoordinateY(float percentage, YPivot pivot)
        {
            var offset = percentage * Screen.height;
            switch (pivot)
            {
                case YPivot.Top:
                    return Screen.height - offset;
                case YPivot.CenterUp:
                    return Screen.height * 0.5f + offset;
                case YPivot.CenterDown:
                    return Screen.height * 0.5f - offset;
                default:
                    return offset;
            }
        }
    }
}
