// Example of the UV tools: builds the six planes of a builder box with the engine stand-in,
// planar-maps the front plane, carries its UVs across the rest and prints them.
using System;
using System.Text;
using UnityEngine;

public static class UVExample
{
    static readonly (string name, Vector3 pos, Vector3 euler)[] faces =
    {
        ("Plane_Front", new Vector3(0, 0, -0.5f), new Vector3(0, 0, 0)),
        ("Plane_Right", new Vector3(0.5f, 0, 0), new Vector3(0, -90, 0)),
        ("Plane_Back", new Vector3(0, 0, 0.5f), new Vector3(0, 180, 0)),
        ("Plane_Left", new Vector3(-0.5f, 0, 0), new Vector3(0, 90, 0)),
        ("Plane_Top", new Vector3(0, 0.5f, 0), new Vector3(90, 0, 0)),
        ("Plane_Bottom", new Vector3(0, -0.5f, 0), new Vector3(-90, 0, 0)),
    };

    // The box's planes, in the order the UVs are carried: each a unit quad with its settings.
    public static GameObject[] MakeBox()
    {
        var planes = new GameObject[faces.Length];
        for (int i = 0; i < faces.Length; i++)
        {
            var go = new GameObject(faces[i].name);
            go.transform.position = faces[i].pos;
            go.transform.eulerAngles = faces[i].euler;
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh
            {
                vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) },
                triangles = new[] { 0, 2, 1, 2, 3, 1 }
            };
            go.AddComponent<builder_Plane>().uvSettings.useWorldSpace = true;
            planes[i] = go;
        }
        return planes;
    }

    // Maps the first plane, continues the others from it, and lists every plane's UVs.
    public static string Run()
    {
        GameObject[] planes = MakeBox();
        UVSettings settings = planes[0].GetComponent<builder_Plane>().uvSettings;
        UV.UpdateUVs(planes[0], settings);
        UV.ContinueUVs(planes, settings, new Material());
        var sb = new StringBuilder();
        foreach (GameObject p in planes)
            sb.AppendLine(p.name + ": " + UV.ArrayToString(p.GetComponent<MeshFilter>().sharedMesh.uv));
        return sb.ToString();
    }

    public static void Main()
    {
        Console.Write(Run());
    }
}
