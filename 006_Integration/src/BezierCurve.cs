using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bezier curve of any degree: every given point is a control point, and the curve runs from the
/// first to the last of them.
/// </summary>
public static class BezierCurve
{
    /// <summary>
    /// Samples the curve at quant evenly spaced parameters, both ends included; a single sample is
    /// the curve's end point.
    /// </summary>
    public static List<Vector3> Bezier2D(List<Vector3> points, int quant)
    {
        List<Vector3> curve = new List<Vector3>(quant);
        int degree = points.Count - 1;
        for (int i = 0; i < quant; i++)
        {
            double t = quant == 1 ? 1.0 : (double)i / (quant - 1);
            Vector3 point = Vector3.zero;
            double binomial = 1.0;
            for (int k = 0; k <= degree; k++)
            {
                point += points[k] * (float)(binomial * Math.Pow(t, k) * Math.Pow(1 - t, degree - k));
                binomial = binomial * (degree - k) / (k + 1);
            }
            curve.Add(point);
        }
        return curve;
    }
}
