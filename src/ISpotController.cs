using System;
using UnityEngine;

/// <summary>
/// Interface to selectable/dragable spot
/// </summary>
public interface ISpotController
{
    /// <summary>
    /// No arguments; read SpotCount and SelectedSpotCount after it fires.
    /// </summary>
    event Action Changed;

    int SpotCount { get; }
    int SelectedSpotCount { get; }

    UIWidget Widget1 { get; }
    UIWidget Widget2 { get; }
}
