/*
 * Exposes a menu entry as an EventButton together with a Command.
 */
using UnityEngine;

namespace Veltevia.UI
{
    public interface IMenuItem
    {
        EventButton Button { get; }
        Command Command { get; }
    }
}
