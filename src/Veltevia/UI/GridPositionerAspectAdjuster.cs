/*
 * In Awake, multiplies the height of the GridPositioner on the same object by the Ratio of the
 * AspectController singleton, leaving the width unchanged.
 */
using UnityEngine;

namespace Veltevia.UI
{
    [RequireComponent(typeof(GridPositioner))]
    public class GridPositionerAspectAdjuster : MonoBehaviour
    {
        private void Awake()
        {
            var positioner = this.GetComponent<GridPositioner>();
            if (positioner != null)
            {
                positioner.Size = new Vector2(positioner.Size.x, positioner.Size.y * UnityLibrary.Additions.MonoBehaviourSingletone<AspectController>.Instance.Ratio);
            }
        }
    }
}
