using System;
using UnityEngine;

namespace UnityLibrary.Additions
{
    /// <summary>
    /// Passes NGUI's OnClick on as an event that carries the clicked object.
    /// </summary>
    public class OnClickCallback : MonoBehaviour
    {
        public event Action<GameObject> Callback;

        private void OnClick()
        {
            Callback.SendEvent(gameObject);
        }
    }
}
