/*
 * Miss flag and distance band for one goalkeeper block match.
 */
using System;
using UnityEngine;

[Serializable]
public class GKBlockingConditions
{
	public enum CONDITION_VALUE
	{
		YES,
		NO,
		ANY = 999
	}

	public bool missesBall;

	[Header("Movement")]
	public float minDistance = -1f;

	/// <summary>
	/// -1 removes the upper limit in AnimationAction's distance checks.
	/// </summary>
	public float maxDistance = -1f;

	public float extendedDistance = -1f;
}
