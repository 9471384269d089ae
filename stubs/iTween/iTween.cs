// Stands in for iTween's path helpers: the path is a Catmull-Rom curve through its points, its ends
// continued by mirroring the neighbouring point; lengths are measured over 20 steps a section.
using System.Linq;
using UnityEngine;

public static class iTween
{
    private const int STEPS = 20;

    public static float PathLength(Vector3[] path)
    {
        return AcumPathLength(path).Last();
    }

    // The curve's length from the first point up to each point.
    public static float[] AcumPathLength(Vector3[] path)
    {
        float[] acum = new float[path.Length];
        for (int i = 1; i < path.Length; i++)
        {
            acum[i] = acum[i - 1];
            Vector3 prev = path[i - 1];
            for (int s = 1; s <= STEPS; s++)
            {
                Vector3 next = Interp(path, i - 1, s / (float)STEPS);
                acum[i] += Vector3.Distance(prev, next);
                prev = next;
            }
        }
        return acum;
    }

    // percent runs from 0 at the first point to 1 at the last, each section taking an equal share.
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        int sections = path.Length - 1;
        float t = Mathf.Clamp01(percent) * sections;
        int i = Mathf.Min((int)t, sections - 1);
        return Interp(path, i, t - i);
    }

    private static Vector3 Interp(Vector3[] path, int i, float u)
    {
        Vector3 a = i > 0 ? path[i - 1] : path[0] * 2f - path[1];
        Vector3 b = path[i], c = path[i + 1];
        Vector3 d = i + 2 < path.Length ? path[i + 2] : c * 2f - b;
        return 0.5f * (b * 2f + (c - a) * u + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (b * 3f - a - c * 3f + d) * (u * u * u));
    }
}
