/*
 * Performs the same arc-length resampling and sine offset as SineWave on Unity Vector3 values.
 * Only x and y are computed, so every appended point, the first included, has z 0. Results
 * accumulate in m_InternalPoints across calls.
 */
using System;
using TaldeLin.Prancheta.TPInk;
using System.Collections.Generic;
using UnityEngine;


public class SineWaveVector
{
    public int offSetIndex = 0;

    public List<Vector3> m_InternalPoints = new List<Vector3>();
    float[] m_RefPointsDistanceToInitial;


    public void AddBlock(List<Vector3> a_RefPoints, float a_Length, int NUM_OF_POINTS_TO_CREATE, float a_Amp, InkCollector collector)
    {
        var currentDistance = 0f;
        // Chord angle from the first to the last reference point in the xy plane; z plays no part
        // in the angle.
        double angle = -Math.Atan2(a_RefPoints[a_RefPoints.Count - 1].y - a_RefPoints[0].y, a_RefPoints[a_RefPoints.Count - 1].x - a_RefPoints[0].x);
        m_RefPointsDistanceToInitial = new float[a_RefPoints.Count];
        m_RefPointsDistanceToInitial[0] = 0f;

        // Step between samples. With a_Length 6 and 4 points it is 2, so targets 2, 4 and 6 give
        // phases of one third, two thirds and one full turn, and offsets of about 0.87·amp,
        // -0.87·amp and 0.
        var distanceBetweenRefPoints = a_Length / (NUM_OF_POINTS_TO_CREATE - 1);

        for (int i = 1; i < a_RefPoints.Count; i++)
        {
            currentDistance += InkUtils.Dist(a_RefPoints[i], a_RefPoints[i - 1]);
            m_RefPointsDistanceToInitial[i] = currentDistance;
        }
        m_InternalPoints.Add(new Vector3(a_RefPoints[0].x, a_RefPoints[0].y));

        for (int i = 1; i < NUM_OF_POINTS_TO_CREATE; ++i)
        {
            var targetDistance = distanceBetweenRefPoints * i;
            var refA = new Vector3();
            var refB = new Vector3();
            var refPosition = 0f;
            var refFound = false;
            for (int j = 1; j < m_RefPointsDistanceToInitial.Length; ++j)
            {
                // Takes the first segment whose cumulative distances bracket the target;
                // refPosition is the 0-to-1 fraction along it. For example, distances 0, 3, 7 and
                // target 5 pick the second segment at fraction 0.5.
                if (m_RefPointsDistanceToInitial[j - 1] <= targetDistance && m_RefPointsDistanceToInitial[j] >= targetDistance)
                {
                    refA = a_RefPoints[j - 1];
                    refB = a_RefPoints[j];
                    refPosition = (targetDistance - m_RefPointsDistanceToInitial[j - 1]) / (m_RefPointsDistanceToInitial[j] - m_RefPointsDistanceToInitial[j - 1]);
                    refFound = true;
                    break;
                }
            }
            // No bracketing segment means the target lies beyond the path, so the sample clamps to
            // the last reference point; this requires at least two reference points.
            if (!refFound)
            {
                refPosition = 1;
                refA = a_RefPoints[a_RefPoints.Count - 2];
                refB = a_RefPoints[a_RefPoints.Count - 1];
            }

            var refPoint = new Vector3();
            refPoint.x = refA.x + (refB.x - refA.x) * refPosition;
            refPoint.y = refA.y + (refB.y - refA.y) * refPosition;

            float distToSin = (float)(Math.Sin((float)(2 * Math.PI * targetDistance / a_Length)) * a_Amp);

            var point = new Vector3();
            point.x = (float)(Math.Sin(angle) * distToSin + refPoint.x);
            point.y = (float)(Math.Cos(angle) * distToSin + refPoint.y);

            m_InternalPoints.Add(point);
        }
    }


    public void AddPoint(Vector3 p)
    {
        m_InternalPoints.Add(p);
    }
}
