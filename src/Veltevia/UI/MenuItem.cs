/*
 * Pairs an EventButton with a Command so that a click runs the command. Init subscribes to the
 * button's Clicked event, and each click then runs whatever Command holds at that moment.
 */
using System;
using UnityEngine;
using UnityLibrary.Extensions;

namespace Veltevia.UI
{
    [Serializable]
    public class MenuItem : IMenuItem
    {
        [SerializeField]
        private EventButton button;

        [SerializeField]
        private Command command;

        private bool init;

        public void Init()
        {
            // Init subscribes at most once, and only when both fields are set; if either is
            // missing, init stays false, so a later call can still subscribe.
            if (this.init || this.button == null || this.command == null)
            {
                return;
            }

            this.button.Clicked += this.OnButtonClicked;
            this.init = true;
        }

        public EventButton Button
        {
            get
            {
                return this.button;
            }

            private set
            {
                this.button = value;
            }
        }

        public Command Command
        {
            get
            {
                return this.command;
            }

            set
            {
                this.command = value;
            }
        }

        private void OnButtonClicked(EventButton btn)
        {
            // The command is read at click time, so a Command assigned after Init takes effect,
            // and a null one makes clicks do nothing.
            if (this.Command != null)
            {
                this.Command.Execute();
            }
        }
    }
}
