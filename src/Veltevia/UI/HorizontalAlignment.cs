/*
 * Alignment choices, with Uniform first, taken by IPositioner.Reposition.
 */
using UnityEngine;

namespace Veltevia.UI
{
    public enum HorizontalAlignment
   {
        Uniform,
        Left,
        Right,
        Middle
   }
}
