/*
 * Builds per-frame movement data for a board object from its 2D view and plays it back in 3D.
 * InitializeFrames walks every board frame of objectView, converts its position and any stroke
 * points into 3D, gathers them in the shared newPath buffer through CreateNewFrame, AddPointToList
 * and WrapUpFrame, and links each Frame to the next. SetConstraint then turns a target speed or a
 * target time into a speed curve for one frame. MoveThroughPathCoroutine moves the transform along
 * a frame path, gated and scaled by the static isPaused and playbackSpeed, which every instance
 * shares. SetFrame snaps the object to a frame start and shows it only when that frame is in the
 * field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Animated3DObject : MonoBehaviour
{
    public const float BALL_POSSESSION_THRESHOLD = 85.0f;
    /// <summary>
    /// Minimum spacing between consecutive stroke points that AddPointToList keeps.
    /// </summary>
    public const float MIN_DIST_BETWEEN_POINTS = 3.0f;
    public const float MIN_ANGLE = 90.0f;
    /// <summary>
    /// Returned by GetMaxSpeed unless overrideMaxSpeed is set.
    /// </summary>
    public const float MAX_DEFAULT_SPEED = 15.0f;

    public bool overrideMaxSpeed = false;

    public float OverrideSpeed = 15.0f;

    public bool debugGizmosOnlyCurrentFrame = true;

    [SerializeField]
    public List<Frame> frames = new List<Frame>();

    /// <summary>
    /// Scratch points for the frame being built: filled by CreateNewFrame and AddPointToList,
    /// copied by WrapUpFrame, and cleared after each frame.
    /// </summary>
    protected List<Vector3> newPath = new List<Vector3>();

    /// <summary>
    /// These are static, so pausing or changing playback speed affects every animated object at
    /// once.
    /// </summary>
    public static bool isPaused = false;
    public static float playbackSpeed = 1.0f;
    public static float modelScale = 1.0f;

    public bool isMoving = false;
    /// <summary>
    /// During playback only x is used, as the scalar speed along the path; SetFrame resets y.
    /// </summary>
    public Vector2 currentSpeed = Vector2.zero;
    public float currentAdditionalRotation = 0.0f;

    public float estimatedMoveTime = 0.0f;

    public float delayedStartTime = 0.0f;
    public float delayedEndTime = 0.0f;

    public float[] debugExpectedFrameTime;

    public AnimatedObjectView objectView;

	/// <summary>
	/// Appends one Frame per board frame and links frames[i - 1] to the new one. frames should
	/// therefore be empty on entry, so that index i - 1 is the frame added in the previous pass.
	/// </summary>
	public virtual void InitializeFrames()
	{
        debugExpectedFrameTime = new float[AnimatedBoard3DManager.numberOfFrames];

        bool isPlayer = this is Animated3DPlayer;
        bool isBall = this is Animated3DBall;

        for (int i = 0; i < AnimatedBoard3DManager.numberOfFrames; i++)
		{
			Vector3 raisedPosition = Board3DManager.Convert2DPoint(objectView.m_FrameList[i].m_Position, isPlayer, isBall);
            // Players keep the height from Convert2DPoint; other objects keep their current
            // transform height.
            raisedPosition.y = isPlayer ? raisedPosition.y : transform.position.y;

            Frame newFrame = CreateNewFrame(raisedPosition, objectView.m_FrameList[i].m_InField, objectView.m_FrameList[i].m_IsFlying);
            if (i > 0) {
				// WrapUpFrame in this class returns the same instance it is given, so this link
				// still points at the frame that is added to the list.
				frames[i - 1].nextFrame = newFrame;
			}

            if (isPlayer)
            {
                if(objectView.m_FrameList[i].m_PossessedBallId != Guid.Empty)
                {
                    // Lazily creates the manager's per-frame possession map. Dictionary.Add throws
                    // if this player is already registered for that frame.
                    if (AnimatedBoard3DManager.instance.frames[i].playerToBallPossessionFrom2D == null)
                    {
                        AnimatedBoard3DManager.instance.frames[i].playerToBallPossessionFrom2D = new Dictionary<Animated3DPlayer, Guid>();
                    }

                    AnimatedBoard3DManager.instance.frames[i].playerToBallPossessionFrom2D.Add(this as Animated3DPlayer, objectView.m_FrameList[i].m_PossessedBallId);
                }
            }

            else if (isBall)
            {
                if (AnimatedBoard3DManager.instance.frames[i].ballGuidTo3DBallFrom2D == null)
                {
                    AnimatedBoard3DManager.instance.frames[i].ballGuidTo3DBallFrom2D = new Dictionary<Guid, Animated3DBall>();
                }

                // If the same ball id is registered twice for a frame, Add throws; the catch logs
                // the id and keeps the first mapping.
                try
                {
                    AnimatedBoard3DManager.instance.frames[i].ballGuidTo3DBallFrom2D.Add(objectView.m_ObjectModel.m_UniqueId, this as Animated3DBall);
                }
                catch
                {
                    Debug.Log(objectView.m_ObjectModel.m_UniqueId);
                }
            }

            if (objectView.m_FrameList[i].AssociatedStroke != null)
			{
                // A stroke with two or more points replaces the path, discarding the start point
                // added by CreateNewFrame. A one-point stroke is appended after that start point
                // instead.
                if(objectView.m_FrameList[i].AssociatedStroke.m_SpacePoints.Length >= 2)
                {
                    ClearPointList();
                }

                for (int j = 0; j < objectView.m_FrameList[i].AssociatedStroke.m_SpacePoints.Length; ++j)
                {
                    raisedPosition = Board3DManager.Convert2DPoint(objectView.m_FrameList[i].AssociatedStroke.m_SpacePoints[j], isPlayer, isBall);
                    raisedPosition.y = isPlayer ? raisedPosition.y : transform.position.y;

                    AddPointToList(raisedPosition, i);
                }

                // Re-adds the last point with a limit of 3 / 15 = 0.2, so the stroke end is kept
                // even when it lies, say, 1.0 from the last kept point. If the stroke has no
                // points, raisedPosition still holds the frame position.
                AddPointToList(raisedPosition, i, MIN_DIST_BETWEEN_POINTS/15f);
            }
			
			newFrame = WrapUpFrame(newFrame);
			frames.Add(newFrame);

			// Clearing is needed because WrapUpFrame has already copied the buffer with ToArray
			// and the next frame must start empty.
			newPath.Clear();
		}
	}

	/// <summary>
	/// In Speed mode the final speed is capped at GetMaxSpeed. The time is path / modelScale /
	/// speed plus the delay and anticipation times: for a path of 30, scale 1, speed 10 and 0.5 s
	/// extra, that gives 3.5 s. Otherwise value is the whole frame time, and speed = path / (time -
	/// extra).
	/// </summary>
	public virtual void SetConstraint(MoveConstraint newConstraint, float value, int frameIndex, bool willDeaccelerate = false, float finalSpeedOverride = float.MaxValue)
	{
        float initialSpeed = currentSpeed.magnitude;
        // The current speed becomes the curve's starting speed; NaN counts as standing still.
        float moveSpeed = float.IsNaN(initialSpeed) ? 0.0f : initialSpeed;
        float sugestedFinalSpeed = 0.0f;

        float frameTime = 0.0f;
        float finalAntecipationTime = GetFrameFinalAntecipationTime(frameIndex);

        if (newConstraint == MoveConstraint.Speed) {
            sugestedFinalSpeed = Mathf.Min(GetMaxSpeed(frameIndex), value);
            frameTime = (((frames[frameIndex].pathLength / modelScale) / sugestedFinalSpeed) +
                  GetTotalAdditionalTimeForFrame(frameIndex));

            frames[frameIndex].GenerateCurve(moveSpeed, sugestedFinalSpeed,
                finalSpeedOverride == float.MaxValue ? sugestedFinalSpeed : finalSpeedOverride,
                frameTime, 0.0f, willDeaccelerate, finalAntecipationTime, finalAntecipationTime > 0);

            // The curve's area is the distance it covers. A ratio of path to area above 1 means
            // the curve falls short, so the frame time is stretched by that ratio. Zero-length
            // paths use 1.
            var multiplier = (frames[frameIndex].pathLength != 0) ? frames[frameIndex].pathLength / modelScale / frames[frameIndex].speedCurve.GetArea() : 1;

            frameTime *= multiplier;
        }
        else
        {
            frameTime = value;
            var toMove = frameTime - GetTotalAdditionalTimeForFrame(frameIndex);

            sugestedFinalSpeed = (frames[frameIndex].pathLength / toMove);

            frames[frameIndex].GenerateCurve(moveSpeed, sugestedFinalSpeed,
                finalSpeedOverride == float.MaxValue ? sugestedFinalSpeed : finalSpeedOverride,
                frameTime, 0.0f, willDeaccelerate, finalAntecipationTime, finalAntecipationTime > 0);
            

            var multiplier = (frames[frameIndex].pathLength != 0) ? frames[frameIndex].pathLength / modelScale / frames[frameIndex].speedCurve.GetArea() : 1;

            // In time mode the frame time is kept fixed and the speeds are scaled by the ratio
            // instead.
            moveSpeed *= multiplier;
            sugestedFinalSpeed *= multiplier;
        }

        // Regenerates the curve with the adjusted values; this last curve is the one the frame
        // keeps.
        frames[frameIndex].GenerateCurve(moveSpeed, sugestedFinalSpeed,
                finalSpeedOverride == float.MaxValue ? sugestedFinalSpeed : finalSpeedOverride,
                frameTime, 0.0f, willDeaccelerate, finalAntecipationTime, finalAntecipationTime > 0);
	}
	
	/// <summary>
	/// When the previous frame is in the field and ends somewhere else, the new path starts at that
	/// end point, so the object does not jump. After an off-field frame the jump is allowed.
	/// </summary>
	public virtual Frame CreateNewFrame(Vector3 startPosition, bool isInField, bool isFlying) 
	{
		Frame newFrame = new Frame();		

		if(frames.Count > 0)
		{
			Frame lastFrame = frames[frames.Count - 1];
			if(lastFrame.GetLastPoint() != startPosition && lastFrame.isInField)
			{
				startPosition = lastFrame.GetLastPoint();
			}
		}

		newPath.Add(startPosition);

        newFrame.isInField = isInField;
        newFrame.isFlying = isFlying;

		return newFrame;
	}

    /// <summary>
    /// Resets every frame to a single point at its 2D position with zero length, discarding stroke
    /// paths. frames must already hold numberOfFrames entries.
    /// </summary>
    public void RefreshFramesPositionsForStaticObjectPositionChange()
    {
        bool isPlayer = this is Animated3DPlayer;
        bool isBall = this is Animated3DBall;

        for (int i = 0; i < AnimatedBoard3DManager.numberOfFrames; i++)
        {
            Vector3 raisedPosition = Board3DManager.Convert2DPoint(objectView.m_FrameList[i].m_Position, isPlayer, isBall);
            raisedPosition.y = isPlayer ? raisedPosition.y : transform.position.y;

            if (i > 0)
            {
                    // Reads frame i - 1, which this loop has already refreshed.
                    Frame lastFrame = frames[i - 1];
                    if (lastFrame.GetLastPoint() != raisedPosition && lastFrame.isInField)
                    {
                        raisedPosition = lastFrame.GetLastPoint();
                    }
            }

            frames[i].path = new Vector3[] { raisedPosition };
            frames[i].pathLength = 0;
            frames[i].isInField = objectView.m_FrameList[i].m_InField;
            frames[i].isFlying = objectView.m_FrameList[i].m_IsFlying;
        }
    }

	public virtual void SetupFrame(int frameIndex, bool firstOfPlay = false)
	{
		
	}

	/// <summary>
	/// frameIndex plays no part in the result here.
	/// </summary>
	public virtual float GetMaxSpeed(int frameIndex = -1)
	{
		if(!overrideMaxSpeed)
        {
            return MAX_DEFAULT_SPEED;
        }
		return OverrideSpeed;
	}

	public virtual void OnPaused(bool paused)
	{

	}

	public virtual void DebugFrame(int frameIndex)
	{
        debugExpectedFrameTime[frameIndex] = GetTotalTime(frameIndex);
    }

	/// <summary>
	/// Speed is pathLength / moveTime, so each tick adds deltaTime * playbackSpeed / moveTime to
	/// the progress. With moveTime 2 and playbackSpeed 1, the object reaches the end after about 2
	/// s. While paused, the loop keeps yielding without advancing.
	/// </summary>
	public virtual IEnumerator MoveThroughPathCoroutine(int frameIndex, bool isInitialFrame)
    {
        // Zero-length frames end at once and leave isMoving unchanged.
        if (frames[frameIndex].pathLength == 0)
            yield break;

        isMoving = true;
        if (GetPathLength(frameIndex) > 0)
        {
            currentSpeed.x = GetPathLength(frameIndex) / GetMoveTime(frameIndex);
        }
        else
        {
            currentSpeed = Vector2.zero;
        }

        var currentPercent = 0f;
        while (currentPercent < 1)
        {
            if (!isPaused)
            {
                currentPercent = Mathf.Min(currentPercent + (currentSpeed.x * playbackSpeed * Time.deltaTime) / GetPathLength(frameIndex), 1);

                // Text objects move only in x and z and keep their own height.
                if (objectView.m_ObjectType == OBJECT_TYPE.TEXT)
                {
                    var point3D = PointOnPath(frames[frameIndex].path, currentPercent);
                    transform.position = new Vector3(point3D.x, transform.position.y, point3D.z);
                }
                else
                {
                    transform.position = PointOnPath(frames[frameIndex].path, currentPercent);
                }

                if (objectView.m_ObjectModel.type != OBJECT_TYPE.TEXT)
                {
                    // Turns to face the frame's final point on each tick.
                    transform.LookAt(frames[frameIndex].GetLastPoint());
                }

            }
            
            yield return new WaitForEndOfFrame();
        }

        // Snaps exactly to the end, since float steps may stop short of or pass the last point.
        if (objectView.m_ObjectType == OBJECT_TYPE.TEXT)
        {
            var point3D = PointOnPath(frames[frameIndex].path, 1);
            transform.position = new Vector3(point3D.x, transform.position.y, point3D.z);
        }
        else
        {
            transform.position = PointOnPath(frames[frameIndex].path, 1);
        }
        isMoving = false;
    }

    public virtual Frame WrapUpFrame(Frame newFrame)
    {
        newFrame.path = newPath.ToArray();

        // iTween.PathLength needs at least two points. A single-point path gets length 0, so
        // MoveThroughPathCoroutine skips it.
        newFrame.pathLength = newPath.Count > 1 ? iTween.PathLength(newFrame.path) : 0;

        return newFrame;
    }

    public void ClearPointList()
    {
        newPath.Clear();
    }

    public void AddPointToList(Vector3 point, int frameIndex, float minDist = MIN_DIST_BETWEEN_POINTS)
    {
        // A point closer than minDist to the last kept point is dropped; the first point is always
        // kept.
        if (newPath.Count > 0 && Vector3.Distance(newPath[newPath.Count - 1], point) < minDist)
            return;

        newPath.Add(point);
    }

	public virtual float GetEstimatedMinimumFrameTotalTime(int frameIndex)
	{
		var maxSpeed = GetMaxSpeed(frameIndex);
		// Lower bound on the total time: moving at full speed plus delay and anticipation.
		var estimativeTime = ((frames[frameIndex].pathLength / modelScale) / maxSpeed) + GetTotalAdditionalTimeForFrame(frameIndex);
		return estimativeTime;
	}

    public virtual float GetMoveTime(int frameIndex)
    {
        return frames[frameIndex].moveTime;
	}

    public virtual float GetTotalTime(int frameIndex)
    {
        return frames[frameIndex].moveTime + GetTotalAdditionalTimeForFrame(frameIndex);
	}

    public virtual float GetGKTotalTime(int frameIndex)
    {
        // Counts delay but leaves out anticipation, unlike GetTotalTime.
        return frames[frameIndex].moveTime + GetFrameDelayTime(frameIndex);
	}

    public virtual float GetTotalAdditionalTimeForFrame(int frameIndex)
    {
        return GetFrameDelayTime(frameIndex) + GetFrameFinalAntecipationTime(frameIndex);
	}

    /// <summary>
    /// Sums the delays of this frame's animation action and block action; the result is 0 if
    /// neither is set.
    /// </summary>
    public virtual float GetFrameDelayTime(int frameIndex)
    {
        var time = 0f;
        if (frames[frameIndex].currentFrameAnimationAction != null)
		{
			time += frames[frameIndex].currentFrameAnimationAction.ActionFrameSetup.delayTime;
		}

		if(frames[frameIndex].currentGKBlockAction != null)
		{
			time += frames[frameIndex].currentGKBlockAction.ActionFrameSetup.delayTime;
		}

		return time;
	}

    /// <summary>
    /// Adds the anticipation of this frame's nextFrameAnimationAction and of the next frame's block
    /// action. The last frame has no nextFrame, so only the first term can apply to it.
    /// </summary>
    public virtual float GetFrameFinalAntecipationTime(int frameIndex)
    {
        var time = 0f;
        if (frames[frameIndex].nextFrameAnimationAction != null)
        {
            time += frames[frameIndex].nextFrameAnimationAction.ActionFrameSetup.GetAntecipationTime;
        }

        if (frames[frameIndex].nextFrame != null && frames[frameIndex].nextFrame.currentGKBlockAction != null)
        {
            time += frames[frameIndex].nextFrame.currentGKBlockAction.ActionFrameSetup.GetAntecipationTime;
        }

        return time;
    }

	public float GetMoveSpeed(int frameIndex)
	{
		return frames[frameIndex].maxSpeed;
	}

    public float GetPathLength(int frameIndex)
    {
        return frames[frameIndex].pathLength;
    }

    public virtual void StopMovement()
    {
        // Stops playback mid-path and leaves the transform wherever it had reached.
        StopAllCoroutines();
        currentSpeed = Vector2.zero;
        isMoving = false;
    }

    public virtual void SetFrame(int frameIndex, bool isPlaying = false)
    {
        // Unpauses through the static flag, so every animated object is unpaused.
        isPaused = false;
        currentSpeed.y = 0;

        if (objectView.m_ObjectType == OBJECT_TYPE.TEXT)
        {
            transform.position = new Vector3(frames[frameIndex].path[0].x, transform.position.y, frames[frameIndex].path[0].z);
        }
        else
        {
            transform.position = frames[frameIndex].path[0];
        }

        // The object is hidden for frames that are not in the field.
        gameObject.SetActive(frames[frameIndex].isInField);
    }

	/// <summary>
	/// One point returns that point, two points are interpolated linearly, and three or more follow
	/// iTween's curved path. For example, percent 0.5 on a two-point path gives the midpoint.
	/// </summary>
	protected Vector3 PointOnPath(Vector3[] path, float percent, float totalDistance = -1)
	{
		if(path.Length == 1)
		{
			return path[0];
		}
		else if(path.Length == 2)
		{
			return Vector3.Lerp(path[0], path[1], percent);
		}
		else if(path.Length >= 3)
		{
			return iTween.PointOnPath(path, percent);
		}
		else
		{
			float[] distances = new float[2];

			distances[0] = Vector3.Distance(path[0], path[1]);
			distances[1] = Vector3.Distance(path[1], path[2]);

			float pathDistance = (distances[0] + distances[1]);

			float percentSegOne = (distances[0] / pathDistance);

			if (percent < percentSegOne)
			{
				percent = Mathf.InverseLerp(0, percentSegOne, percent);
				return Vector3.Lerp(path[0], path[1], percent);
			}
			else
			{
				percent = Mathf.InverseLerp(percentSegOne, 1, percent);
				return Vector3.Lerp(path[1], path[2], percent);
			}
		}
	}

	public void OnDrawGizmosSelected()
	{
	}
}
