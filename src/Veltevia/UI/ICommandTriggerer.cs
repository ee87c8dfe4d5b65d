/*
 * Exposes one parameterless event, CommandTriggered, for listeners to subscribe to.
 */
using System;

using Veltevia.UI;

namespace Veltevia.UI
{
    public interface ICommandTriggerer
    {
        event Action CommandTriggered;
    }
}
