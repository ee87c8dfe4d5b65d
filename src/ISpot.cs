using System;

/// <summary>
/// Interface to not selectable spot
/// </summary>
public interface ISpot
{
    /// <summary>
    /// Raised without arguments; handlers need their own reference to the spot.
    /// </summary>
    event Action Selected;
    bool IsSelected { get; set; }
    void SetSelected();
}
