/*
 * Plain data holder for one playback sample of a player: the frame index, position, in-field and
 * flying flags, and the fraction of the way through that frame; the constructor starts m_PathAngle
 * at zero.
 */
using UnityEngine;

public class AnimatedPlayerPlayBuffer
{
	public int m_PlayFrame;

	public Vector3 m_PlayerPosition;

	public bool m_InField;

	public double m_PathAngle;

	public float m_PerecentInsideFrame;

	public float m_TempAngle = float.MaxValue;

	public bool m_IsFlying;

	public AnimatedObjectView.BodyOrientation bodyOrientation;

	public AnimatedPlayerPlayBuffer(int a_PlayFrame, Vector3 a_PlayerPosition, bool a_InField, float percentInsideFrame = 0f, bool isFlying = false)
	{
		m_PlayFrame = a_PlayFrame;
		m_PlayerPosition = a_PlayerPosition;
		m_InField = a_InField;
		m_PathAngle = 0.0;
		m_PerecentInsideFrame = percentInsideFrame;
		m_IsFlying = isFlying;
	}
}
