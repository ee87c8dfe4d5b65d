using System;
using UnityEngine;
using UnityLibrary.Additions;

namespace Veltevia.UI
{
    /// <summary>
    /// Passes NGUI's OnClick on as an event that carries this button.
    /// </summary>
    public class EventButton : MonoBehaviour
    {
        public event Action<EventButton> Clicked;

        private void OnClick()
        {
            Clicked.SendEvent(this);
        }
    }
}
