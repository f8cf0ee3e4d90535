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
        Assert.Equal(new Vector2(-1, -0.5f), UV.GetUVOffset(o, n, UV.Orientation.LEFT));
        Assert.Equal(Vector2.zero, UV.GetUVOffset(o, n, UV.Orientation.SAME));
    }
}
