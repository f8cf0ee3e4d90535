using UnityEngine;

/// <summary>
/// How a plane's UVs are mapped: the settings UV.PlanarMap reads.
/// </summary>
[System.Serializable]
public class UVSettings
{
    public bool useWorldSpace = false;
    public UV.ProjectionAxis projectionAxis = UV.ProjectionAxis.AUTO;
    public Vector2 scale = new Vector2(1, 1);
    public Vector2 offset = new Vector2(0, 0);
    public bool flipU = false;
    public bool flipV = false;
    public bool swapUV = false;
    public float rotation = 0;
    public bool normalizeUVs = false;

    public UVSettings() { }

    public UVSettings(UVSettings s)
    {
        useWorldSpace = s.useWorldSpace;
        projectionAxis = s.projectionAxis;
        scale = s.scale;
        offset = s.offset;
        flipU = s.flipU;
        flipV = s.flipV;
        swapUV = s.swapUV;
        rotation = s.rotation;
        normalizeUVs = s.normalizeUVs;
    }

    /// <summary>
    /// Takes on the turn and flips that carrying the UVs onto the next plane needs: a quarter turn
    /// more, and each flip toggled.
    /// </summary>
    public void ApplyModifications(ContinueModifications t)
    {
        if (t.rotate) rotation += 90;
        if (t.flipU) flipU = !flipU;
        if (t.flipV) flipV = !flipV;
    }
}

/// <summary>
/// Where the next plane lies from the last one, and how its UVs must turn and flip to carry on.
/// </summary>
[System.Serializable]
public class ContinueModifications
{
    public UV.Orientation orientation;
    public bool rotate;
    public bool flipV;
    public bool flipU;

    public ContinueModifications(UV.Orientation o, bool r, bool fv, bool fu)
    {
        orientation = o;
        rotate = r;
        flipV = fv;
        flipU = fu;
    }
}

/// <summary>
/// A plane of a builder box, holding its UV settings.
/// </summary>
[System.Serializable]
public class builder_Plane : MonoBehaviour
{
    public UVSettings uvSettings = new UVSettings();
}
