using UnityEngine;
using Xunit;

public class UVTests
{
    // Job 27: the rules that carry UVs from one plane of a box to the next.
    [Fact]
    public void ContinueRulesPickOrientationFlipsAndCornerOffset()
    {
        ContinueModifications t = UV.GetContinueModifications("Plane_Front", "Plane_Top");
        Assert.Equal(UV.Orientation.UP, t.orientation);
        Assert.True(t.rotate && t.flipV && !t.flipU);
        Assert.Equal(UV.Orientation.NONE, UV.GetContinueModifications("Plane_Side", "Plane_Top").orientation);

        Vector2[] o = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) };
        Vector2[] n = { new Vector2(0.2f, 0), new Vector2(1, 0.5f), new Vector2(2, 2) };
        Assert.Equal(new Vector2(0.8f, 1), UV.GetUVOffset(o, n, UV.Orientation.UP));
        Assert.Equal(new Vector2(0.8f, 0), UV.GetUVOffset(o, n, UV.Orientation.RIGHT));
        Assert.Equal(new Vector2(-2, -2), UV.GetUVOffset(o, n, UV.Orientation.DOWN));
        Assert.Equal(new Vector2(-1, -0.5f), UV.GetUVOffset(o, n, UV.Orientation.LEFT));
        Assert.Equal(Vector2.zero, UV.GetUVOffset(o, n, UV.Orientation.SAME));
    }

    // Job 27, as the example runs it: the front plane mapped, the rest carried on in a chain,
    // each plane's corner meeting the last one's.
    [Fact]
    public void ExampleMapsAndContinuesTheBoxPlanes()
    {
        string[] lines = UVExample.Run().Trim().Split('\n');
        Assert.Equal(6, lines.Length);
        Assert.Equal("Plane_Front: (-0.5, -0.5), (0.5, -0.5), (-0.5, 0.5), (0.5, 0.5)", lines[0]);
        Assert.Equal("Plane_Back: (1.5, -0.5), (0.5, -0.5), (1.5, 0.5), (0.5, 0.5)", lines[2]);
        Assert.Equal("Plane_Left: (0.5, -0.5), (1.5, -0.5), (0.5, 0.5), (1.5, 0.5)", lines[3]);
        Assert.Equal("Plane_Top: (0.5, 0.5), (-0.5, 0.5), (0.5, -0.5), (-0.5, -0.5)", lines[4]);
    }

    // The axis is the normal's largest part (a tie of x and y gives Y), unless one is asked for;
    // some plane names negate U; flipV negates V.
    [Fact]
    public void PlanarMapAxisAndFlips()
    {
        Assert.Equal(UV.ProjectionAxis.PLANAR_Y, UV.GetProjectionAxis(new Vector3(0.2f, -0.9f, 0.3f)));
        Assert.Equal(UV.ProjectionAxis.PLANAR_Y, UV.GetProjectionAxis(new Vector3(0.5f, 0.5f, 0.1f)));
        Assert.Equal(UV.ProjectionAxis.PLANAR_X, UV.GetProjectionAxis(new Vector3(-0.9f, 0.2f, 0.2f)));
        Assert.Equal(UV.ProjectionAxis.PLANAR_Z, UV.GetProjectionAxis(new Vector3(0.1f, 0.2f, -0.9f)));

        GameObject[] box = UVExample.MakeBox();
        Vector2[] front = UV.PlanarMap(box[0], new UVSettings());
        Vector2[] right = UV.PlanarMap(box[1], new UVSettings());
        Assert.Equal(-right[1].x, front[1].x);
        Vector2[] flipped = UV.PlanarMap(box[0], new UVSettings { flipV = true });
        Assert.Equal(-front[2].y, flipped[2].y);
        Assert.NotEqual(front, UV.PlanarMap(box[0], UV.ProjectionAxis.PLANAR_Y));
    }

    // Shifted so the smallest x and y are 0, then divided by the largest value.
    [Fact]
    public void NormalizeUVsShiftsAndScales()
    {
        Vector2[] uvs = UV.NormalizeUVs(new[] { new Vector2(-1, 2), new Vector2(3, 4) });
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0.5f) }, uvs);
    }
}
