using System;

namespace videoAnalysis
{
    /// <summary>
    /// Bezier curve through Bernstein polynomials: b holds the control points as x,y pairs, and
    /// cpts points of the curve, from t = 0 to t = 1, are written into p as x,y pairs.
    /// </summary>
    public class BezierCurve
    {
        public void Bezier2D(double[] b, int cpts, double[] p)
        {
            int n = b.Length / 2 - 1;
            double[] binomial = new double[n + 1];
            binomial[0] = 1;
            for (int i = 1; i <= n; i++)
            {
                binomial[i] = binomial[i - 1] * (n - i + 1) / i;
            }
            for (int k = 0; k < cpts; k++)
            {
                double t = cpts > 1 ? (double)k / (cpts - 1) : 0;
                p[2 * k] = 0;
                p[2 * k + 1] = 0;
                for (int i = 0; i <= n; i++)
                {
                    double basis = binomial[i] * Math.Pow(t, i) * Math.Pow(1 - t, n - i);
                    p[2 * k] += basis * b[2 * i];
                    p[2 * k + 1] += basis * b[2 * i + 1];
                }
            }
        }
    }
}
