/*
 * Movement and possession requirements that AnimationAction.HasConditions checks for one frame. A
 * field set to ANY is skipped, YES needs the matching argument true and NO needs it false.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimationConditions
{
	public enum CONDITION_VALUE
	{
		YES,
		NO,
		ANY = 999
	}

	[Header("Movement")]
	public CONDITION_VALUE movementOnPreviousFrame = CONDITION_VALUE.ANY;

	public CONDITION_VALUE movementOnCurrentFrame = CONDITION_VALUE.ANY;

	[Header("Ball Possession")]
	public CONDITION_VALUE possessionOnStartOfPreviousFrame = CONDITION_VALUE.ANY;

	public CONDITION_VALUE possessionOnCurrentFrame = CONDITION_VALUE.ANY;

	public CONDITION_VALUE possessionOnEndOfNextFrame = CONDITION_VALUE.ANY;

	public CONDITION_VALUE holdsBallOnCurrentFrame = CONDITION_VALUE.NO;
}
