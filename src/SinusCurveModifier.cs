/*
 * Makes the mesh ripple. Each frame, every vertex's height is its original height plus scale times
 * the sine of (time × speed + the sum of its original coordinates). Vertices at different places
 * therefore move out of phase.
 */
using System;
using UnityEngine;

[Serializable]
public class SinusCurveModifier : MonoBehaviour
{
    public float scale;

    public float speed;

    private Vector3[] baseHeight;

    public SinusCurveModifier()
    {
        scale = 10f;
        speed = 1f;
    }

    public void Update()
    {
        Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
        // The first frame's vertices are kept as the base, so the offsets are recomputed from it
        // each time instead of piling up.
        if (baseHeight == null)
        {
            baseHeight = mesh.vertices;
        }

        Vector3[] array = new Vector3[baseHeight.Length];
        for (int i = 0; i < array.Length; i++)
        {
            Vector3 vector = baseHeight[i];
            vector.y = vector.y + Mathf.Sin(Time.time * speed + baseHeight[i].x + baseHeight[i].y + baseHeight[i].z) * scale;
            array[i] = vector;
        }

        mesh.vertices = array;
        // Normals are recomputed so that lighting follows the new shape.
        mesh.RecalculateNormals();
    }
}
