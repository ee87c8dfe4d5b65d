/// <summary>
/// Settings for one stroke: its curve route, a delay before drawing, and start and end brush sizes.
/// </summary>
[System.Serializable]
public class WriteData
{
    public float Delay;
    public Curve route;
    public int StartSize = 1;
    public int endSize = 1;
}
