public static class Interpolation
{
    /// <summary>
    /// The Catmull-Rom spline through p1 (t = 0) and p2 (t = 1), shaped by p0 and p3.
    /// </summary>
    public static float CatmullRom(float p0, float p1, float p2, float p3, float t)
    {
        var t2 = t * t;
        var t3 = t2 * t;
        return 0.5f * (2f * p1
            + (p2 - p0) * t
            + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2
            + (3f * p1 - p0 - 3f * p2 + p3) * t3);
    }
}
