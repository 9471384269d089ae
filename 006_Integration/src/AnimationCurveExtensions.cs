/*
 * Helpers for Unity AnimationCurve: an approximate area, the last key, and curves built from point
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AnimationCurveExtensions
{
	/// <summary>
	/// Midpoint rule: each segment adds the value at its middle time times its width. Keys (0,0)
	/// and (2,2) on a straight line give 1 × 2 = 2, and fewer than two keys give 0.
	/// </summary>
	public static float GetArea(this AnimationCurve curve)
	{
		float area = 0f;
		for (int i = 0; i < curve.length - 1; i++)
		{
			float time = (curve[i].time + curve[i + 1].time) * 0.5f;
			float sliceArea = curve.Evaluate(time) * (curve[i + 1].time - curve[i].time);
			area += sliceArea;
		}
		return area;
	}

	public static Keyframe GetLastKeyframe(this AnimationCurve curve)
	{
		return curve.keys[curve.length - 1];
	}

	public static AnimationCurve GenerateFromPoints(List<Vector2> keys)
	{
		AnimationCurve animationCurve = new AnimationCurve();
		for (int i = 0; i < keys.Count; i++)
		{
			// Each tangent is the slope to the neighbouring point, and both ends are flat. For
			// (0,0), (1,2), (3,2), the middle key gets an in tangent of 2 and an out tangent of 0.
			float inTangent = (i <= 0) ? 0f : ((keys[i].y - keys[i - 1].y) / (keys[i].x - keys[i - 1].x));
			float outTangent = (i >= keys.Count - 1) ? 0f : ((keys[i + 1].y - keys[i].y) / (keys[i + 1].x - keys[i].x));
			Keyframe key = new Keyframe(keys[i].x, keys[i].y, inTangent, outTangent);
			animationCurve.AddKey(key);
		}
		return animationCurve;
	}

	public static AnimationCurve GenerateFromPoints(List<Vector2> keys, List<Vector2> tgs)
	{
		AnimationCurve animationCurve = new AnimationCurve();
		for (int i = 0; i < keys.Count; i++)
		{
			float inTangent = tgs[i].x;
			float outTangent = tgs[i].y;
			Keyframe key = new Keyframe(keys[i].x, keys[i].y, inTangent, outTangent);
			animationCurve.AddKey(key);
		}
		return animationCurve;
	}
}
