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
    }
}
