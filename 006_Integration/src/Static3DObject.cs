/*
 * Keeps one position and in-field flag per board frame for an object that is not animated.
 * SetFrame then moves the object and shows or hides it when a frame is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class Static3DObject : MonoBehaviour
{
	[SerializeField]
	public List<StaticFrame> frames = new List<StaticFrame>();

	public AnimatedObjectView objectView;

	public void InitializeFrames()
	{
		for (int i = 0; i < AnimatedBoard3DManager.numberOfFrames; i++)
		{
			// The 2D frame position becomes a 3D point, while the object keeps its current height.
			Vector3 vector = Board3DManager.Convert2DPoint(objectView.m_FrameList[i].m_Position, false, false);
			vector.y = base.transform.position.y;
			CreateNewFrame(vector, objectView.m_FrameList[i].m_InField);
		}
	}

	public void RefreshFramesPositionsForStaticObjectPositionChange()
	{
		// InitializeFrames appends to the list, so it must be cleared first or the frames would
		// repeat.
		frames.Clear();
		InitializeFrames();
	}

	public StaticFrame CreateNewFrame(Vector3 position, bool isInField)
	{
		StaticFrame staticFrame = default(StaticFrame);
		staticFrame.position = position;
		staticFrame.isInField = isInField;
		frames.Add(staticFrame);
		return staticFrame;
	}

	public void SetFrame(int frameIndex)
	{
		base.transform.position = new Vector3(frames[frameIndex].position.x, base.transform.position.y, frames[frameIndex].position.z);
		base.gameObject.SetActive(frames[frameIndex].isInField);
	}
}
