// Stands in for Vectrosity (VectorLine, Vector.DrawLine3D), in the global namespace where 006's
// callers find it: a line keeps its points and material on a GameObject with a MeshFilter and
// MeshRenderer; drawing puts the points into its mesh and shows nothing.
using UnityEngine;

public enum LineType
{
    Continuous
}

public enum Joins
{
    Fill
}

public class VectorLine
{
    private Vector3[] points;

    public bool applyInflateOnCollider;
    public float applyInflateWidth;

    public GameObject vectorObject { get; private set; }
    public MeshFilter meshFilter { get; private set; }
    public Mesh mesh { get; set; }
    public Mesh colliderMesh { get; private set; }

    public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType = LineType.Continuous, Joins joins = Joins.Fill)
    {
        this.points = (Vector3[])points.Clone();
        vectorObject = new GameObject(name);
        meshFilter = vectorObject.AddComponent<MeshFilter>();
        mesh = meshFilter.mesh;
        MeshRenderer renderer = vectorObject.AddComponent<MeshRenderer>();
        if (material != null)
            renderer.sharedMaterial = material;
    }

    public void Resize(Vector3[] newPoints)
    {
        points = (Vector3[])newPoints.Clone();
    }

    public void ReleaseResourcesAfterDrawIfLineIsStatic(bool release)
    {
    }

    public void ReleaseResources()
    {
        points = new Vector3[0];
    }

    internal void Draw()
    {
        mesh.vertices = (Vector3[])points.Clone();
        if (applyInflateOnCollider)
            (colliderMesh = colliderMesh ?? new Mesh()).vertices = mesh.vertices;
    }
}

public static class Vector
{
    public static void DrawLine3D(VectorLine line)
    {
        line.Draw();
    }
}
