using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stroke's path: a Catmull-Rom spline through the control points in order. The points are
/// read where they are at each call, so the path moves with the letter; Init measures it.
/// </summary>
public class Curve : MonoBehaviour
{
    private const int SamplesPerSegment = 20;

    [SerializeField]
    private List<Transform> points = new List<Transform>();

    /// <summary>
    /// Distance along the path at each sample; sample i lies at spline parameter i / SamplesPerSegment.
    /// </summary>
    private readonly List<float> distances = new List<float>();

    /// <summary>
    /// Length in world units, as measured by Init.
    /// </summary>
    public float Length { get; private set; }

    public void Init()
    {
        distances.Clear();
        Length = 0f;
        if (points.Count == 0)
        {
            return;
        }

        var sampleCount = Mathf.Max(1, points.Count - 1) * SamplesPerSegment;
        var previous = PointAt(0f);
        distances.Add(0f);
        for (int i = 1; i <= sampleCount; i++)
        {
            var point = PointAt((float)i / SamplesPerSegment);
            Length += Vector3.Distance(previous, point);
            distances.Add(Length);
            previous = point;
        }
    }

    /// <summary>
    /// The world point at share t (0..1) of the length along the path.
    /// </summary>
    public Vector3 EvaluatePoint(float t)
    {
        if (distances.Count < 2 || Length <= 0f)
        {
            return points.Count > 0 ? points[0].position : transform.position;
        }

        var distance = Mathf.Clamp01(t) * Length;
        var index = distances.BinarySearch(distance);
        if (index < 0)
        {
            index = ~index;
        }

        // The sample at or after the distance, and the one before it.
        index = Mathf.Clamp(index, 1, distances.Count - 1);
        var span = distances[index] - distances[index - 1];
        var share = span > 0f ? (distance - distances[index - 1]) / span : 0f;
        return PointAt((index - 1 + share) / SamplesPerSegment);
    }

    /// <summary>
    /// The spline at parameter u: the whole part picks the segment, the rest runs along it. The
    /// end points are repeated so that the path starts and ends on them.
    /// </summary>
    private Vector3 PointAt(float u)
    {
        if (points.Count == 1)
        {
            return points[0].position;
        }

        var segment = Mathf.Clamp(Mathf.FloorToInt(u), 0, points.Count - 2);
        var t = Mathf.Clamp01(u - segment);
        var p0 = points[Mathf.Max(segment - 1, 0)].position;
        var p1 = points[segment].position;
        var p2 = points[segment + 1].position;
        var p3 = points[Mathf.Min(segment + 2, points.Count - 1)].position;
        return new Vector3(
            Interpolation.CatmullRom(p0.x, p1.x, p2.x, p3.x, t),
            Interpolation.CatmullRom(p0.y, p1.y, p2.y, p3.y, t),
            Interpolation.CatmullRom(p0.z, p1.z, p2.z, p3.z, t));
    }
}
