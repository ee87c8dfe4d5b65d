using UnityEngine;

public static class Utils
{
    /// <summary>
    /// The screen width in the UI root's units: its height scaled by the screen's aspect.
    /// </summary>
    public static float ScreenWidthUnityMeters
    {
        get
        {
            return ScreenHeightUnityMeters * Screen.width / Screen.height;
        }
    }

    /// <summary>
    /// The UI root's height in its own units; the pixel height when the scene has no root.
    /// </summary>
    public static float ScreenHeightUnityMeters
    {
        get
        {
            var root = Object.FindObjectOfType<UIRoot>();
            return root != null ? root.activeHeight : Screen.height;
        }
    }

    /// <summary>
    /// Where value lies between min and max, from 0 at min to 1 at max, clamped.
    /// </summary>
    public static float PartOfSegment(float value, float min, float max)
    {
        return Mathf.Clamp01((value - min) / (max - min));
    }

    /// <summary>
    /// An opaque colour from 0xRRGGBB.
    /// </summary>
    public static Color32 ClrHex(int hex)
    {
        return new Color32((byte)((hex >> 16) & 0xFF), (byte)((hex >> 8) & 0xFF), (byte)(hex & 0xFF), 255);
    }

    /// <summary>
    /// A quad of rect's size with the pivot (0..1 of the size) at the local origin, offset by
    /// rect's position; its UVs span 0..uvScale. Vertices run bottom-left, top-left, top-right,
    /// bottom-right, so 1 and 2 are the top edge.
    /// </summary>
    public static Mesh CreateMesh(Vector2 uvScale, Vector2 pivot, Rect rect)
    {
        var left = rect.x - pivot.x * rect.width;
        var bottom = rect.y - pivot.y * rect.height;
        var right = left + rect.width;
        var top = bottom + rect.height;

        var mesh = new Mesh();
        mesh.vertices = new Vector3[]
        {
            new Vector3(left, bottom, 0),
            new Vector3(left, top, 0),
            new Vector3(right, top, 0),
            new Vector3(right, bottom, 0)
        };
        mesh.uv = new Vector2[]
        {
            new Vector2(0, 0),
            new Vector2(0, uvScale.y),
            new Vector2(uvScale.x, uvScale.y),
            new Vector2(uvScale.x, 0)
        };
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        return mesh;
    }
}
