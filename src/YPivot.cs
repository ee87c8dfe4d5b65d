 

/// <summary>
/// Four vertical pivot positions, ordered from Top to Bottom.
/// </summary>
public enum YPivot
{
    Top, CenterUp, CenterDown, Bottom
}
