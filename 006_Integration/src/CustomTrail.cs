using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The trail drawn behind a moving player or ball: each frame its position is added unless
/// disableTrail is set, and points older than lifeTime drop off, so a stopped trail fades out. The
/// points are drawn through the LineRenderer on the same object, if it has one, with the first and
/// last of widths at the head and the tail.
/// </summary>
public class CustomTrail : MonoBehaviour
{
    public float lifeTime = 1f;
    public float[] widths = { 1f, 0f };
    public bool disableTrail;

    Color color = Color.white;
    readonly List<Vector3> points = new List<Vector3>();
    readonly List<float> times = new List<float>();

    void LateUpdate()
    {
        while (times.Count > 0 && Time.time - times[0] > lifeTime)
        {
            times.RemoveAt(0);
            points.RemoveAt(0);
        }
        if (!disableTrail && (points.Count == 0 || points[points.Count - 1] != transform.position))
        {
            points.Add(transform.position);
            times.Add(Time.time);
        }
        Draw(points.Count > 1);
    }

    public void Clear()
    {
        points.Clear();
        times.Clear();
        Draw(false);
    }

    public void SetColor(Color a_Color, float a_Alpha = 1f)
    {
        color = new Color(a_Color.r, a_Color.g, a_Color.b, a_Alpha);
    }

    /// <summary>
    /// Hides the drawn trail at once; it shows again when new points are drawn.
    /// </summary>
    public void DeactivateObject()
    {
        Draw(false);
    }

    void Draw(bool a_Visible)
    {
        LineRenderer line = GetComponent<LineRenderer>();
        if (line == null)
        {
            return;
        }
        line.enabled = a_Visible && enabled;
        line.material.color = color;
        line.startWidth = widths[0];
        line.endWidth = widths[widths.Length - 1];
        line.SetPositions(points.ToArray());
    }
}
