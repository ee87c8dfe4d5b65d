using System;
using UnityEngine;
using UnityLibrary.Additions;

namespace Veltevia.UI
{
    /// <summary>
    /// A command placed in the scene; subclasses do their work and then call the base, which
    /// tells the listeners that the command ran.
    /// </summary>
    public class Command : MonoBehaviour, ICommand, ICommandTriggerer
    {
        public event Action CommandTriggered;

        public virtual void Execute()
        {
            CommandTriggered.SendEvent();
        }
    }
}
