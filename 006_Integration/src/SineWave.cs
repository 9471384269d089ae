/*
 * Builds a wavy polyline along a reference path. AddBlock resamples the path at even arc-length
 * steps and pushes each sample sideways by one full sine period. Results are appended to
 * m_InternalPoints, which is never cleared, so successive blocks and AddPoint calls accumulate.
 * m_RefPointsDistanceToInitial is rebuilt on each AddBlock call.
 */
using System;
using System.Collections.Generic;
using TaldeLin.Prancheta.TPInk;
using UnityEngine;


public class SineWave
{
	public int offSetIndex = 0;

	public List<Point> m_InternalPoints = new List<Point>();
	float[] m_RefPointsDistanceToInitial;


	public void AddBlock(List<Point> a_RefPoints, float a_Length, int NUM_OF_POINTS_TO_CREATE, float a_Amp, InkCollector collector)
	{
		var currentDistance = 0f;
		// The sideways direction comes from the chord between the first and last reference points;
		// with chord angle t, the offset is distToSin times (-sin t, cos t), the chord's left-hand
		// normal.
		double angle = -Math.Atan2(a_RefPoints[a_RefPoints.Count - 1].Y - a_RefPoints[0].Y, a_RefPoints[a_RefPoints.Count - 1].X - a_RefPoints[0].X);
		m_RefPointsDistanceToInitial = new float[a_RefPoints.Count];
		m_RefPointsDistanceToInitial[0] = 0f;

		// Needs at least 2 points to create and two or more reference points. Example: a_Length 10
		// and 5 points give steps of 2.5 and targets 2.5, 5, 7.5, 10, so the sine phases are a
		// quarter, half, three quarters and one full turn and the offsets are amp, 0, -amp, 0.
		var distanceBetweenRefPoints = a_Length / (NUM_OF_POINTS_TO_CREATE - 1);

		for (int i = 1; i < a_RefPoints.Count; i++)
		{
			currentDistance += InkUtils.Dist(a_RefPoints[i], a_RefPoints[i - 1]);
			m_RefPointsDistanceToInitial[i] = currentDistance;
		}
        m_InternalPoints.Add(new Point(a_RefPoints[0].X, a_RefPoints[0].Y));

		for (int i = 1; i < NUM_OF_POINTS_TO_CREATE; ++i)
		{
            var targetDistance = distanceBetweenRefPoints * i;
            var refA = new Point();
            var refB = new Point();
			var refPosition = 0f;
            var refFound = false;
            for (int j = 1; j < m_RefPointsDistanceToInitial.Length; ++j)
            {
                if (m_RefPointsDistanceToInitial[j - 1] <= targetDistance && m_RefPointsDistanceToInitial[j] >= targetDistance)
                {
                    refA = a_RefPoints[j - 1];
                    refB = a_RefPoints[j];
                    refPosition = (targetDistance - m_RefPointsDistanceToInitial[j - 1]) / (m_RefPointsDistanceToInitial[j] - m_RefPointsDistanceToInitial[j - 1]);
                    refFound = true;
                    break;
                }
            }
			// A target past the path's measured length, as when a_Length exceeds it, clamps to the
			// last reference point.
			if (!refFound)
            {
				refPosition = 1;
				refA = a_RefPoints[a_RefPoints.Count - 2];
				refB = a_RefPoints[a_RefPoints.Count - 1];
            }
            
			var refPoint = new Point();
			refPoint.X = refA.X + (refB.X - refA.X) * refPosition;
			refPoint.Y = refA.Y + (refB.Y - refA.Y) * refPosition;
             
            float distToSin = (float)(Math.Sin((float)(2 * Math.PI * targetDistance / a_Length)) * a_Amp);

			var point = new Point();
			point.X = (float)(Math.Sin(angle) * distToSin + refPoint.X);
			point.Y = (float)(Math.Cos(angle) * distToSin + refPoint.Y);

            m_InternalPoints.Add(point);
        }
	}


	public void AddPoint(Point p)
	{
		m_InternalPoints.Add(p);
	}
}
