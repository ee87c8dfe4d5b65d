/*
 * Repositions content on demand, optionally with a HorizontalAlignment, and has a settable size.
 */
using UnityEngine;

namespace Veltevia.UI
{
    public interface IPositioner
    {
        void Reposition();
        void Reposition(HorizontalAlignment alignment);
        Vector2 Size { get; set; }
    }
}
