using UnityEngine;

namespace UnityLibrary.Extensions
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Puts the transform at its parent's origin, unrotated, at unit scale.
        /// </summary>
        public static void ResetLocal(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
