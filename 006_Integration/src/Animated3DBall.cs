/*
 * Moves a ball along a per-frame animation timeline on a 3D board. It records which player holds
 * the ball at the start of each frame, and which goalkeeper was judged to miss it. It reshapes
 * each frame's stored path so the ball starts in front of the passer and ends at the receiver or
 * at a block point. It also builds a per-frame height curve from a constant-gravity throw. During
 * playback MoveThroughPathCoroutine walks the path and samples that curve, while holding is done
 * by adding hand handles as ParentConstraint sources that are released at once or faded out. The
 * possession arrays are sized in InitializeFrames and filled through TryAndSetReceivingPlayer;
 * SetupFrame, AdjustPathsForFrame and the height queries read them at frameIndex + 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Animated3DBall : Animated3DObject
{
	/// <summary>
	/// Set in InitializeFrames from objectView and used only to read the size multiplier into
	/// scale2D.
	/// </summary>
	private ItemView ballItemView;
	/// <summary>
	/// Path length at which the throw height cap reaches the full MAX_HEIGHT; shorter paths scale
	/// the cap linearly, so a 30-unit path gets half.
	/// </summary>
	private const float MAX_LENGTH = 60f;
	[NonSerialized]
	public GameObject objectToFollowXZ;
	public AnimationCurve flyBallHeightCurve;
	public AnimationCurve fromFlyingBallToFloorCurve;
	public Guid m_BallGuid;
	public Transform ball;
	public UnityEngine.Animations.ParentConstraint ballParentConstraint;
	/// <summary>
	/// Entry i is the player holding the ball when frame i starts, or null when it is free, so
	/// entry frameIndex + 1 names whoever ends up with the ball after frame frameIndex.
	/// </summary>
	public Animated3DPlayer[] possessingPlayerOnBeginningOfFrame;
	/// <summary>
	/// Entry i is a goalkeeper who failed the reach test for the ball arriving at frame i;
	/// GetBlockActionOnFrame falls back to it when entry i of the possession array is empty.
	/// </summary>
	public Animated3DPlayer[] misserPlayerOnFrame;
	/// <summary>
	/// Set from possession in SetupFrame and by FreeFromPlayer; a passing MoveThroughPathCoroutine
	/// waits on it before the ball leaves the player.
	/// </summary>
	public bool isFree;
	[Header("Ball cross debug")]
	public AnimationCurve debugObliqueThrowCurve;
	private Object3DManipulator _ballManipulator;
	public float ballReleaseDefaultTime = 0.33f;
	public HoldingPlayer holdingPlayer;
	/// <summary>
	/// Heights are divided by this before SetHeight; it stays 1 when objectView is not an ItemView.
	/// </summary>
	private float scale2D = 1f;
	[NonSerialized]
	public bool definePossession = true;
	public float PASS_TORQUE_DEFAULT_INTENSITY = 18f;
	public Vector3 lastTorqueVelocity = Vector3.zero;
	public float MIN_DISTANCE_TO_READJUST_BALL = 0.5f;
	private bool smoothRunning;
	/// <summary>
	/// Subtracted from a squared distance in the goalkeeper reach test of TryAndSetReceivingPlayer,
	/// so it shrinks the ball travel term by 300 squared units.
	/// </summary>
	private const float BALL_PATH_EXTRA_FACTOR = -300f;

	/// <summary>
	/// Divides the configured speed by 3.6, the km/h to m/s factor, then doubles it; a setting of
	/// 36 gives 20.
	/// </summary>
	public static float MAX_SPEED => QualityDefines.Animations3DSettings.ballMaxSpeed / 3.6f * 2;

	private static int MAX_HEIGHT => QualityDefines.Animations3DSettings.maxHeight * 2;

	/// <summary>
	/// Negative so it points down, and doubled like the speed and height limits; a gravityAcc of
	/// 9.8 gives -19.6.
	/// </summary>
	public float g
	{
		get
		{
			return -1 * QualityDefines.Animations3DSettings.gravityAcc * 2;
		}
	}

	/// <summary>
	/// Apex v²/(-2g) of the vertical launch speed that reaches finalHeight within the current
	/// frame's moveTime; any frame whose moveTime is positive returns float.MaxValue instead.
	/// </summary>
	private float GetPhysicsMaxHeight( float finalHeight)
	{
		var currentFrame = AnimatedBoard3DManager.currentFrame;
		if (frames[currentFrame].moveTime > 0f) {
			return float.MaxValue;
		}

		var totalTime = frames[currentFrame].moveTime;
		var pathLength = frames[currentFrame].pathLength;
		var multiplier = Mathf.Clamp(pathLength / MAX_LENGTH, 0, 1);
		var maxHeight = MAX_HEIGHT;

		var finalVelocity = pathLength / totalTime;
		var finalTimeVelocity =  finalHeight / totalTime - g * (Mathf.Pow(totalTime, 2) / 2) / totalTime;

		var angle = Mathf.Atan2( finalTimeVelocity, finalVelocity);
		return Mathf.Pow(finalTimeVelocity, 2) / (-2 * g);
	}
	
	/// <summary>
	/// Reads the moveTime and pathLength of AnimatedBoard3DManager.currentFrame, not of a frame
	/// passed in, and returns null when that moveTime is not positive. The curve's x is the
	/// fraction of the path covered, 0 to 1, and its y is the height.
	/// </summary>
	public AnimationCurve CreateBallCurve(float initialHeight = 0f, float finalHeight = 0f, bool useNoPossessionMaxHeight = false)
	{
		AnimationCurve result = null;
		var currentFrame = AnimatedBoard3DManager.currentFrame;

		var gMultiplier = g;
		
		if (frames[currentFrame].moveTime > 0) {
			var keys = new List<Vector2>();
			var yKeys = new List<Vector2>();

			var totalTime = frames[currentFrame].moveTime;
			var pathLength = frames[currentFrame].pathLength;
			var multiplier = Mathf.Clamp(pathLength / MAX_LENGTH, 0, 1);
			var maxHeight = MAX_HEIGHT;
			
			// Height cap: clamp(pathLength / 60, 0, 1) * MAX_HEIGHT, so a 30-unit path with
			// MAX_HEIGHT 10 is capped at 5.
			multiplier *= maxHeight;
			
			var finalVelocity = pathLength / totalTime;
			// Vertical launch speed v0 solved from hf = hi + v0 t + g t²/2; with hi = hf = 0, t =
			// 2 and g = -20, v0 = 20.
			var finalTimeVelocity =  (finalHeight - initialHeight) / totalTime - gMultiplier * totalTime / 2;

			// Reduces to hi - v0²/(2g), the peak height; the example above peaks at 400 / 40 = 10.
			var solvedHeight = initialHeight - (Mathf.Pow(finalTimeVelocity,2) / gMultiplier) +
					   (gMultiplier * (Mathf.Pow(finalTimeVelocity,2)) / (2*(Mathf.Pow(gMultiplier,2))));	

			var auxMax = 0f;
			// Time of the peak, -v0 / g, which is 1 second in the example.
			var solvedY = -1 * finalTimeVelocity / gMultiplier;
			

			// A peak above the cap is lowered to the cap, or to 1.1 × finalHeight when the cap
			// sits below the landing height. A weaker gravity is then solved so the ball still
			// peaks at the same time: with cap 5 and peak time 1, g = 2(0 - 5) / 1 = -10, v0
			// becomes 10, and the peak is 100 / 20 = 5.
			if (solvedHeight > multiplier) {
				solvedHeight = multiplier;

				if (solvedHeight < finalHeight) {
					solvedHeight = (1.1f * finalHeight);
				}
				
				gMultiplier = (2 * (initialHeight - solvedHeight)) / (Mathf.Pow(solvedY, 2));	
				finalTimeVelocity = (finalHeight - initialHeight) / totalTime - gMultiplier * totalTime / 2;
			}
		
			// When the peak would sit below the start, the ball only descends. Real gravity is
			// restored, the peak is pinned to the start at time 0, and auxMax is set so the middle
			// key is skipped.
			if (solvedHeight < initialHeight) {
				gMultiplier = g;
				solvedHeight = initialHeight;
				finalTimeVelocity = (finalHeight - initialHeight) / totalTime - gMultiplier * totalTime / 2;
				auxMax = finalTimeVelocity;
				solvedY = 0;
			}
			
			// Horizontal distance covered at the peak time; 15 units/s for 1 second on a 30-unit
			// path puts the peak key at x = 0.5.
			var solvedMax = finalVelocity * solvedY;
			// Vertical speed on landing, v0 + g t.
			var solvedFinal = finalTimeVelocity + gMultiplier * totalTime;
			
			keys.Add(new Vector2(0f, initialHeight));
			// Slopes are in height per whole-path fraction, pathLength * vertical / horizontal
			// speed; the example starts at 30 * 20 / 15 = 40. The start key carries it in the
			// pair's second component, the peak gets zero and the end key carries its slope in the
			// first component.
			yKeys.Add(new Vector2(0f, pathLength * (finalTimeVelocity / finalVelocity)));
			
			// The peak key is added only for a rising throw whose peak lands strictly before the
			// path end.
			if (auxMax == 0f && solvedHeight != initialHeight && solvedMax < pathLength)
			{
				keys.Add(new Vector2(solvedMax / pathLength, solvedHeight));
				yKeys.Add(new Vector2(0f, 0f));
			}
			
			keys.Add(new Vector2(pathLength / pathLength, finalHeight));
			yKeys.Add(new Vector2(pathLength * (solvedFinal / finalVelocity), 0f));
			
			result = AnimationCurveExtensions.GenerateFromPoints(keys, yKeys);
			// Kept in a serialized field so the last generated curve can be looked at.
			debugObliqueThrowCurve = result;
		}

		return result;
	}

	/// <summary>
	/// Looks up the Object3DManipulator on this GameObject once and caches it.
	/// </summary>
	public Object3DManipulator ballManipulator
	{
		get
		{
			if (_ballManipulator == null)
			{
				_ballManipulator = GetComponent<Object3DManipulator>();
			}
			return _ballManipulator;
		}
	}

	public void Awake()
	{
	}

	/// <summary>
	/// Spin is zeroed every frame while the ball is stopped or paused, so OnPaused must read the
	/// angular velocity before this runs to keep it for resuming.
	/// </summary>
	private void Update()
	{
		if (!isMoving || isPaused)
		{
			SetBallTorqueVelocity(Vector3.zero);
		}
		
		if (objectToFollowXZ != null)
		{
			transform.position = new Vector3(objectToFollowXZ.transform.position.x, transform.position.y,
				objectToFollowXZ.transform.position.z);
		}
	}

	/// <summary>
	/// Both possession arrays are sized to the frame count before the base setup runs, and replaced
	/// on every call, which drops any possession recorded earlier.
	/// </summary>
	public override void InitializeFrames()
	{
		possessingPlayerOnBeginningOfFrame = new Animated3DPlayer[AnimatedBoard3DManager.numberOfFrames];
		misserPlayerOnFrame = new Animated3DPlayer[AnimatedBoard3DManager.numberOfFrames];
		base.InitializeFrames();
		ballItemView = objectView as ItemView;
		if (ballItemView != null)
		{
			scale2D = ballItemView.GetSizeMultiplier(true);
		}
	}

	/// <summary>
	/// Adds the block action's ball lead time to the base value, using the 8-bit field in eight-bit
	/// mode; only positive values count, so base 0.2 with 0.3 gives 0.5.
	/// </summary>
	public override float GetFrameFinalAntecipationTime(int frameIndex)
	{
		var antecipationTime = 0f;

		var currentAction = GetBlockActionOnFrame(frameIndex);
		if ( currentAction != null && currentAction.type != AnimationAction.ACTION_TYPE.NO_ACTION)
		{
			if ( currentAction.ActionFrameSetup.ballAntecipationTime > 0 && !Board3DManager.instance.inEightBitMode)
			{
				antecipationTime = currentAction.ActionFrameSetup.ballAntecipationTime;
			} else if (currentAction.ActionFrameSetup.ballAntecipationTime8bit > 0 && Board3DManager.instance.inEightBitMode)
			{
				antecipationTime = currentAction.ActionFrameSetup.ballAntecipationTime8bit;
			}
		}
		
		return base.GetFrameFinalAntecipationTime(frameIndex) + antecipationTime;
	}

	/// <summary>
	/// Rests the ball at its view height above the manipulator's minimum height.
	/// </summary>
	public void InitializeBallHeight()
	{
		ballManipulator.SetHeight(objectView.m_Height + ballManipulator.minHeight);
	}

	public override float GetEstimatedMinimumFrameTotalTime(int frameIndex)
	{
		return base.GetEstimatedMinimumFrameTotalTime(frameIndex);
	}

	public override float GetMaxSpeed(int frameIndex)
	{
		if (!overrideMaxSpeed)
			return MAX_SPEED;
		return OverrideSpeed;
	}

	/// <summary>
	/// True when the player receiving at the next frame starts an aerial action or the frame ends
	/// above the floor. Otherwise, and on the last frame, it returns the frame's stored isFlying
	/// flag.
	/// </summary>
	public bool isFlyingOnFrame(int frameIndex)
	{
		if (frameIndex < AnimatedBoard3DManager.numberOfFrames - 1)
		{
			if ( possessingPlayerOnBeginningOfFrame[frameIndex + 1] != null && 
			     ( ( possessingPlayerOnBeginningOfFrame[frameIndex + 1].frames[frameIndex+1].currentFrameAnimationAction != null 
			        && possessingPlayerOnBeginningOfFrame[frameIndex + 1].frames[frameIndex+1].currentFrameAnimationAction.isAerialAction)
			     || GetFinalHeightForFrame(frameIndex) > 0 ))
			{
				return true;
			}
		}
		return frames[frameIndex].isFlying;
	}
	
	/// <summary>
	/// The negation of the first test in isFlyingOnFrame only: it returns true on the last frame
	/// and whenever that test fails, whatever isFlying holds.
	/// </summary>
	public bool ballFlyingWithoutAction(int frameIndex)
	{
		if (frameIndex < AnimatedBoard3DManager.numberOfFrames - 1)
		{
			if ( possessingPlayerOnBeginningOfFrame[frameIndex + 1] != null && 
			     ( ( possessingPlayerOnBeginningOfFrame[frameIndex + 1].frames[frameIndex+1].currentFrameAnimationAction != null 
			         && possessingPlayerOnBeginningOfFrame[frameIndex + 1].frames[frameIndex+1].currentFrameAnimationAction.isAerialAction)
			     || GetFinalHeightForFrame(frameIndex) > 0 ))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The base always receives firstOfPlay = false; the flag only steers the start-height choice
	/// below. The block path is rebuilt first so the frame's path ends at the block point.
	/// </summary>
	public override void SetupFrame(int frameIndex, bool firstOfPlay = false)
	{
		base.SetupFrame(frameIndex, false);
		
		var nextFrameBlockAction = GetBlockActionOnFrame(frameIndex);
		if (nextFrameBlockAction != null && nextFrameBlockAction.type != AnimationAction.ACTION_TYPE.UNSET)
		{
			UpdatePathOnBlockedFrame( frameIndex, nextFrameBlockAction);
		}

		isFree = (possessingPlayerOnBeginningOfFrame[frameIndex] == null);

		// Cleared up front so no branch below leaves a curve from an earlier setup in place.
		frames[frameIndex].heightCurve = null;

		float initialHeight = 0f;
		if (frameIndex > 0)
		{
			if (!firstOfPlay && frames[frameIndex - 1].heightCurve != null )
			{
				// Carries the height where the previous frame's curve ended, read from its last
				// key.
				initialHeight = frames[frameIndex - 1].heightCurve.keys[frames[frameIndex - 1].heightCurve.keys.Length - 1].value;
			}
			var currentFrameStartHeight = GetInitialHeightForFrame(frameIndex);
			// If this frame's own action gives no start height, any carried height is dropped and
			// the ball starts on the floor. When not playing, or on the first frame of play, the
			// action height replaces the carried value.
			if (currentFrameStartHeight == 0f && initialHeight != 0f)
			{
				initialHeight = 0f;
			}
			else if (!AnimatedBoard3DManager.instance.isPlaying || firstOfPlay)
			{
				initialHeight = currentFrameStartHeight;
			}
		}
		
		if (isFlyingOnFrame(frameIndex))
		{
			frames[frameIndex].normalizedHeightCurve = false;

			if ( frameIndex < AnimatedBoard3DManager.numberOfFrames - 1 && possessingPlayerOnBeginningOfFrame[frameIndex + 1] != null)
			{
				var nextPlayer = possessingPlayerOnBeginningOfFrame[frameIndex + 1];
				var lastHeight = GetFinalHeightForFrame(frameIndex);
				
				// The throw ends at the receiver's action height, for example a header point.
				frames[frameIndex].heightCurve = CreateBallCurve( initialHeight, lastHeight);
			}

			if (frames[frameIndex].heightCurve == null)
			{
				// Fallback that lands on the floor; it stays null when the current frame's
				// moveTime is not positive.
				frames[frameIndex].heightCurve = CreateBallCurve(initialHeight, 0, true);
			}
		}
		else
		{
			// A ground frame that inherited no height still starts raised when the frame's action
			// gives one, offset by minHeight.
			if (initialHeight == 0f && frameIndex > 0)
			{
				var ballPreviousHeight = GetInitialHeightForFrame(frameIndex);
				if ( ballPreviousHeight > 0f)
				{
					initialHeight = ballManipulator.minHeight + ballPreviousHeight;
				}
			}
			
			
			// A ball starting raised and ending at zero uses the designer curve scaled by the
			// start height; GetHeight multiplies the evaluated value, so a curve from 1 to 0 with
			// multiplier 2 falls from 2 to 0 above minHeight.
			if (initialHeight != 0f && GetFinalHeightForFrame(frameIndex) == 0f)
			{
				frames[frameIndex].heightCurve = fromFlyingBallToFloorCurve;
				frames[frameIndex].normalizedHeightCurve = true;
				frames[frameIndex].normalizedHeightCurveMultiplier = initialHeight;
			}
		}
	}

	/// <summary>
	/// Replaces the spin with one around the ball's local right axis.
	/// </summary>
	public void PlayerImpulseBallTorque(float intensity)
	{
		ball.GetComponent<Rigidbody>().angularVelocity = transform.right * intensity;
	}

	/// <summary>
	/// Raises Rigidbody's default angular speed clamp so fast pass spins are not cut short.
	/// </summary>
	private void SetBallTorqueVelocity(Vector3 velocity)
	{
		ball.GetComponent<Rigidbody>().angularVelocity = velocity;
		ball.GetComponent<Rigidbody>().maxAngularVelocity = float.MaxValue;
	}

	/// <summary>
	/// Stores the spin on pause because Update zeroes it while paused, then restores it on resume.
	/// </summary>
	public override void OnPaused(bool paused)
	{
		if (paused)
		{
			lastTorqueVelocity = ball.GetComponent<Rigidbody>().angularVelocity;
		}
		else
		{
			SetBallTorqueVelocity(lastTorqueVelocity);
		}
	}

	/// <summary>
	/// Ends at once for a zero-length path, or when a player holds the ball and does not pass it
	/// this frame. A free ball, or one being passed, gets a single spin impulse once it starts
	/// moving.
	/// </summary>
	public override IEnumerator MoveThroughPathCoroutine(int frameIndex, bool isFirstFrame)
	{
		objectToFollowXZ = null;
		var applyPassTorque = false;
		var torqueSet = false;

		if (frames[frameIndex].pathLength == 0f)
		{
			yield break;
		}

		if (possessingPlayerOnBeginningOfFrame[frameIndex] != null)
		{
			if (IsPassedOnFrame(frameIndex))
			{
				applyPassTorque = true;
				while (!isFree) yield return 0;

				// Removes time already spent, less one frame, while waiting for the release, with
				// a 0.1 s floor; moveTime 1, elapsed 0.3 and deltaTime 0.02 leave 0.72.
				frames[frameIndex].moveTime -= AnimatedBoard3DManager.instance.elapsedTime > 0 ? AnimatedBoard3DManager.instance.elapsedTime - Time.deltaTime : 0;
				frames[frameIndex].moveTime = Mathf.Max(0.1f, frames[frameIndex].moveTime);
			}
			else
			{
				yield break;
			}
		}
		else
		{
			applyPassTorque = true;
		}

		SetBallTorqueVelocity(Vector3.zero);
		lastTorqueVelocity = Vector3.zero;
		isMoving = true;

		if (GetPathLength(frameIndex) == 0f )
		{
		    currentSpeed = Vector2.zero;
		} else {
			// Dividing by moveTime plus one frame lets the loop below finish about one frame later
			// than moveTime.
			currentSpeed.x = GetPathLength(frameIndex) / (GetMoveTime(frameIndex) + Time.deltaTime);
		}
		
		float currentPercent = 0f;
		do
		{
			if (!isPaused)
			{
				// Spin is added once, on the first pass after progress starts, scaled by speed
				// against maximum speed; at maximum speed the impulse is 2 × 18 = 36 times
				// playbackSpeed.
				if (currentPercent > 0f && applyPassTorque && !torqueSet)
				{
					torqueSet = true;
					ball.GetComponent<Rigidbody>().AddTorque(transform.right * (2 * PASS_TORQUE_DEFAULT_INTENSITY * currentSpeed.x / GetMaxSpeed(frameIndex)) * playbackSpeed, ForceMode.Impulse);
				}

				// Progress grows by distance covered over path length and is clamped at 1, which
				// is what ends the loop.
				currentPercent = Mathf.Min(currentPercent + currentSpeed.x * playbackSpeed * Time.deltaTime / GetPathLength(frameIndex), 1);
				transform.position = PointOnPath(frames[frameIndex].path, currentPercent, GetPathLength(frameIndex));
				// GetHeight gives -1 with no curve, so the height is then left as it was.
				var currentHeight = GetHeight(frameIndex, currentPercent) / scale2D;
				if ( currentHeight > 0f)
				{
					ballManipulator.SetHeight(currentHeight);
				}

				transform.LookAt(frames[frameIndex].GetLastPoint());
				// Keeps only the yaw so the ball does not tilt toward the target.
				transform.SetEulerAngleX(0f);
			}

			yield return new WaitForEndOfFrame();
		} while (currentPercent < 1f);

		// Snaps onto the final path point after the loop.
		transform.position = PointOnPath(frames[frameIndex].path, 1, -1);
		isMoving = false;
	}

	/// <summary>
	/// Expects a block action on currentFrameIndex. It flies in a straight line from the current
	/// position to lastPoint within the action's lead time, using the 8-bit value in eight-bit mode
	/// unless that value is -1; a distance of 4 over 0.5 s gives a speed of 8.
	/// </summary>
	public IEnumerator MoveAfterBlock(Vector3 lastPoint, int currentFrameIndex)
	{
		var currentAction = GetBlockActionOnFrame(currentFrameIndex);
		isMoving = true;
		var torqueSet = false;
		var distance = Vector3.Distance(lastPoint, transform.position);

		var path = new[]
		{
			transform.position,
			lastPoint
		};

		float totalTime;
		if (Board3DManager.instance.inEightBitMode && currentAction.ActionFrameSetup.ballAntecipationTime8bit != -1)
		{
			totalTime = currentAction.ActionFrameSetup.ballAntecipationTime8bit;
		}
		else
		{
			totalTime = currentAction.ActionFrameSetup.ballAntecipationTime;
		}

		currentSpeed.x = distance / totalTime;
		float currentPercent = 0f;
		while (currentPercent < 1f)
		{
			if (!isPaused)
			{
				if (currentPercent > 0f && !torqueSet)
				{
					torqueSet = true;
					ball.GetComponent<Rigidbody>().AddTorque(transform.right * (2 * PASS_TORQUE_DEFAULT_INTENSITY * currentSpeed.x / MAX_SPEED) * playbackSpeed, ForceMode.Impulse);
				}

				// The step is also multiplied by modelScale while the distance is not.
				currentPercent = Mathf.Min(currentPercent + currentSpeed.x * playbackSpeed * modelScale * Time.deltaTime / distance, 1);
				transform.position = PointOnPath(path, currentPercent, -1);
				transform.LookAt(lastPoint);
				transform.SetEulerAngleX(0f);
			}

			yield return new WaitForEndOfFrame();
		}

		transform.position = PointOnPath(path, 1, -1);
		isMoving = false;
	}

	/// <summary>
	/// Ignores both arguments and returns the resting height.
	/// </summary>
	private float GetHeightAdvanced(int frameIndex, float currentPercent)
	{
		return ballManipulator.minHeight;
	}

	/// <summary>
	/// Returns -1 when the frame has no curve, and the caller treats that as leave the height
	/// alone. A normalized curve is scaled by the frame's multiplier before minHeight is added.
	/// </summary>
	private float GetHeight(int frameIndex, float currentPercent)
	{
		if (frames[frameIndex].heightCurve == null)
		{
			return -1;
		}
		
		if ( !frames[frameIndex].normalizedHeightCurve)
		{
			return ballManipulator.minHeight + frames[frameIndex].heightCurve.Evaluate(currentPercent);
		}
		else
		{
			return ballManipulator.minHeight + (frames[frameIndex].heightCurve.Evaluate(currentPercent) * frames[frameIndex].normalizedHeightCurveMultiplier);
		}
	}

	/// <summary>
	/// Sets isFree, which releases a passing MoveThroughPathCoroutine, and restarts the current
	/// frame's path from where the ball is now.
	/// </summary>
	public void FreeFromPlayer()
	{
		objectToFollowXZ = null;
		isFree = true;

		frames[AnimatedBoard3DManager.currentFrame].SetFirstPoint(transform.position, true);
	}

	/// <summary>
	/// Because &amp;&amp; binds tighter than ||, the first test refuses a player when
	/// definePossession is off. It also refuses when, in the previous frame, the ball lay still in
	/// the field and the player did not move either, unless the player held it then.
	/// </summary>
	public bool TryAndSetReceivingPlayer(Animated3DPlayer newPlayer, int frame)
	{
		if (frame > 0 &&
			frames[frame - 1].pathLength == 0f &&
			frames[frame - 1].isInField &&
			newPlayer.frames[frame - 1].pathLength == 0f &&
		    possessingPlayerOnBeginningOfFrame[frame - 1] != newPlayer || !definePossession)
		{
			return false;
		}

		// Goalkeeper reach test: the squared travel of the ball between frame starts, minus 300,
		// is compared with the squared distance from the ball's earlier start to the keeper's last
		// position. With a travel of 20 (400 - 300 = 100), a keeper 8 away (64) is recorded as a
		// misser, while one 12 away (144) continues.
		if (newPlayer.isGoalkeeper && frame > 0 && possessingPlayerOnBeginningOfFrame[frame - 1] != newPlayer)
		{
			float distanceBallPath =  Vector3.SqrMagnitude(frames[frame-1].path[0] - frames[frame].path[0]) + BALL_PATH_EXTRA_FACTOR;
			float distanceBallPlayer = Vector3.SqrMagnitude(frames[frame - 1].path[0] - newPlayer.frames[frame - 1].GetLastPoint());
			
			if (distanceBallPath > distanceBallPlayer)
			{
				misserPlayerOnFrame[frame] = newPlayer;
				newPlayer.missedBallOnBeginningOfFrame[frame] = this;
				return false;
			}
		}
		
		if (possessingPlayerOnBeginningOfFrame[frame] == null)
		{
			SetReceivingPlayer(newPlayer, frame);
			return true;
		}
		else if (frame > 0 && newPlayer == possessingPlayerOnBeginningOfFrame[frame - 1])
		{
			SetReceivingPlayer(newPlayer, frame);
			return true;
		}
		else if (frame > 0 && possessingPlayerOnBeginningOfFrame[frame] == possessingPlayerOnBeginningOfFrame[frame - 1])
		{
			return false;
		}
		else
		{
			// Between two new contenders, the one starting closer to the ball's start point wins;
			// on a tie the one already recorded stays.
			var distanceBetweenNewPlayerToDefinedPlayer = (newPlayer.frames[frame].path[0] - frames[frame].path[0]).sqrMagnitude;
			var distanceBetweenDefinedPlayerToDefinedPlayer = (possessingPlayerOnBeginningOfFrame[frame].frames[frame].path[0] - frames[frame].path[0]).sqrMagnitude;
			
			if (distanceBetweenNewPlayerToDefinedPlayer < distanceBetweenDefinedPlayerToDefinedPlayer)
			{
				SetReceivingPlayer(newPlayer, frame);
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Hold status is checked first so the constraint matches the target frame. A possessed ball
	/// returns before base placement and spin reset, leaving the holder to position it.
	/// </summary>
	public override void SetFrame(int frameIndex, bool isPlaying = false)
	{
		CheckHoldStatus( frameIndex);
		objectToFollowXZ = null;
		var heightSet = false;
		
		if ( !isPlaying && frameIndex > 0 && definePossession)
		{
			var gkAnimationHeight = GetInitialHeightForFrame(frameIndex);
			ballManipulator.SetHeight((ballManipulator.minHeight + gkAnimationHeight) / scale2D);
			heightSet = true;
		}
		
		if (!heightSet)
		{
			ballManipulator.SetHeight(objectView.m_Height / scale2D);
		}
		
		if (possessingPlayerOnBeginningOfFrame[frameIndex] != null)
		{
			return;
		}

		base.SetFrame(frameIndex, isPlaying);

		if (!heightSet)
		{
			ballManipulator.SetHeight(objectView.m_Height / scale2D);
		}
		
		SetBallTorqueVelocity(Vector3.zero);
		lastTorqueVelocity = Vector3.zero;
	}

	public override void StopMovement()
	{
		base.StopMovement();
	}

	/// <summary>
	/// The displaced player is told with null first, so only one player per frame believes it has
	/// the ball.
	/// </summary>
	private void SetReceivingPlayer(Animated3DPlayer newPlayer, int frame)
	{
		if (possessingPlayerOnBeginningOfFrame[frame] != null)
		{
			possessingPlayerOnBeginningOfFrame[frame].SetReceivedBall(null, frame);
		}

		possessingPlayerOnBeginningOfFrame[frame] = newPlayer;
		possessingPlayerOnBeginningOfFrame[frame].SetReceivedBall(this, frame);
	}

	/// <summary>
	/// Has three cases: an out-of-field frame snaps to the receiver's start of the next frame, a
	/// curved path is warped, and a two-point path just gets new ends. The start sits in front of
	/// the passer by (speed * 0.1 + 1) * SPORT_DISTANCE_MULTIPLIER * modelScale, so speed 10 with
	/// both factors 1 gives 2 units. Any branch that reads the receiver's next frame needs frame +
	/// 1 to exist.
	/// </summary>
	public void NewUnitePlayerAndBall(Animated3DPlayer currentPlayer, Animated3DPlayer nextPlayer, int frame, Vector3? overrideInitialPoint = null, Vector3? overrideFinalPoint = null)
	{

		if (!frames[frame].isInField)
		{
			if(nextPlayer != null)
			{
				transform.position = overrideFinalPoint != null ? overrideFinalPoint.Value : nextPlayer.frames[frame + 1].path[0];
				frames[frame].SetLastPoint(overrideFinalPoint != null ? overrideFinalPoint.Value : nextPlayer.frames[frame + 1].path[0]);
				frames[frame + 1].SetFirstPoint(overrideFinalPoint != null ? overrideFinalPoint.Value : nextPlayer.frames[frame + 1].path[0]);
			}

			return;
		}

		if ( frames[frame].path.Length > 2)
		{
			if (nextPlayer == null && currentPlayer == null)
			{
				return;
			}

			var newInitialPoint = overrideInitialPoint != null ? overrideInitialPoint.Value : currentPlayer != null ? currentPlayer.frames[frame].path[0] + (currentPlayer.GetNextForwardDirection(frame)) * (float.IsNaN(currentSpeed.magnitude) ? 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER : (currentSpeed.magnitude * 0.1f) + 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER) * modelScale : frames[frame].path[0];
			var newEndPoint = overrideFinalPoint != null ? overrideFinalPoint.Value : nextPlayer != null ? nextPlayer.frames[frame + 1].path[0] : frames[frame].path[frames[frame].path.Length-1];

			var length = frames[frame].pathLength;
			
			var interpolateDistances = iTween.AcumPathLength(frames[frame].path);
			
			var newInitialPointDistanceFromStart = Vector3.Distance(newInitialPoint, frames[frame].path[0]);
			
			// Warping happens only when either end moved more than MIN_DISTANCE_TO_READJUST_BALL.
			if (Vector3.Distance(newEndPoint, frames[frame].path[frames[frame].path.Length - 1]) > MIN_DISTANCE_TO_READJUST_BALL ||
			    newInitialPointDistanceFromStart > MIN_DISTANCE_TO_READJUST_BALL)
			{
				// Although written with extra terms, distanceToNewFinalPoint works out to the
				// original span, last point minus first; inside the loop each point is likewise
				// taken relative to the old start.
				var distanceToNewInitialPoint = newInitialPoint - frames[frame].path[0];
				var distanceToNewFinalPoint = frames[frame].path[frames[frame].path.Length - 1] + distanceToNewInitialPoint - newInitialPoint;
				var newDistance = newEndPoint - newInitialPoint;

				// Per-axis X and Z stretch from the old span to the new one, with Y left as is; an
				// X span of 10 becoming 12 gives 1.2.
				var initialScale = new Vector3(newDistance.x / distanceToNewFinalPoint.x, 1, newDistance.z / distanceToNewFinalPoint.z);

				for (var index = 0; index < frames[frame].path.Length; index++)
				{
					distanceToNewFinalPoint = frames[frame].path[index] + distanceToNewInitialPoint - newInitialPoint;

					var newPointToReplace = newInitialPoint +
					                        Vector3.Scale(distanceToNewFinalPoint, Vector3.Lerp(new Vector3(1, 1, 1), initialScale, interpolateDistances[index] / interpolateDistances.Last()));

					frames[frame].path[index] = newPointToReplace;
				}

				frames[frame].pathLength = iTween.PathLength(frames[frame].path);
			}
		}
		else if (frames[frame].pathLength == 0f)
		{
			if (currentPlayer != nextPlayer)
			{
				if (currentPlayer != null)
				{
					frames[frame].SetFirstPoint(overrideInitialPoint != null ? overrideInitialPoint.Value : currentPlayer.frames[frame].path[0] + (currentPlayer.GetNextForwardDirection(frame)) * (float.IsNaN(currentSpeed.magnitude) ? 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER : (currentSpeed.magnitude * 0.1f) + 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER) * modelScale, true);
					
					for (var frameIndex = frame + 1; frameIndex < frames.Count; frameIndex++)
					{
						if (frames[frameIndex].pathLength == 0f)
						{
							frames[frameIndex].SetFirstPoint(overrideInitialPoint != null ? overrideInitialPoint.Value : currentPlayer.frames[frame].path[0] + (currentPlayer.GetNextForwardDirection(frame)) * (float.IsNaN(currentSpeed.magnitude) ? 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER : (currentSpeed.magnitude * 0.1f) + 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER) * modelScale, true);
						}
						else
						{
							frames[frameIndex].SetFirstPoint(overrideInitialPoint != null ? overrideInitialPoint.Value : currentPlayer.frames[frame].path[0] + (currentPlayer.GetNextForwardDirection(frame)) * (float.IsNaN(currentSpeed.magnitude) ? 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER : (currentSpeed.magnitude * 0.1f) + 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER) * modelScale, true);
							break;
						}
					}
				}

				if (nextPlayer != null)
				{
					// The receiver's path is bent so it ends at, and then starts from, the ball's
					// resting point, and both lengths are recomputed.
					nextPlayer.frames[frame].SetLastPoint(frames[frame].path[0]);
					nextPlayer.frames[frame + 1].SetFirstPoint(frames[frame].path[0]);

					nextPlayer.frames[frame].pathLength = iTween.PathLength(nextPlayer.frames[frame].path);
					nextPlayer.frames[frame + 1].pathLength = iTween.PathLength(nextPlayer.frames[frame + 1].path);
				}
			}
		}
		else
		{
			if (currentPlayer != null)
			{
				frames[frame].SetFirstPoint(overrideInitialPoint != null ? overrideInitialPoint.Value : currentPlayer.frames[frame].path[0] + (currentPlayer.GetNextForwardDirection(frame)) * (float.IsNaN(currentSpeed.magnitude) ? 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER : (currentSpeed.magnitude * 0.1f) + 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER) * modelScale);
			}

			if (nextPlayer != null)
			{
				frames[frame].SetLastPoint(overrideFinalPoint != null ? overrideFinalPoint.Value : nextPlayer.frames[frame + 1].path[0]);
			}
		}
	}

	/// <summary>
	/// On a blocked frame the current path end, the block point from UpdatePathOnBlockedFrame, is
	/// forced as the end instead of the receiver's position. With a holder, the start is taken from
	/// the holder's live position; when not playing, the speed term is dropped, so the offset is
	/// SPORT_DISTANCE_MULTIPLIER * modelScale.
	/// </summary>
	public void AdjustPathsForFrame(int frameIndex)
	{
		var nextFrameBlockAction = GetBlockActionOnFrame(frameIndex);
		var blockedThisFrame = nextFrameBlockAction != null && nextFrameBlockAction.type != AnimationAction.ACTION_TYPE.UNSET;

		if (possessingPlayerOnBeginningOfFrame[frameIndex] != null)
		{
			var ballForwardOffset = (float.IsNaN(possessingPlayerOnBeginningOfFrame[frameIndex].currentSpeed.magnitude) ? 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER : (possessingPlayerOnBeginningOfFrame[frameIndex].currentSpeed.magnitude * 0.1f) + 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER) * modelScale;

			var newInitialPoint = possessingPlayerOnBeginningOfFrame[frameIndex].transform.position + (possessingPlayerOnBeginningOfFrame[frameIndex].GetNextForwardDirection(frameIndex)) * (!AnimatedBoard3DManager.instance.isPlaying || float.IsNaN(possessingPlayerOnBeginningOfFrame[frameIndex].currentSpeed.magnitude) ? 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER : (possessingPlayerOnBeginningOfFrame[frameIndex].currentSpeed.magnitude * 0.1f) + 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER) * modelScale;

			var nextPlayer = frameIndex < frames.Count - 1 ? possessingPlayerOnBeginningOfFrame[frameIndex + 1] : null;

			NewUnitePlayerAndBall(possessingPlayerOnBeginningOfFrame[frameIndex], nextPlayer, frameIndex, newInitialPoint, blockedThisFrame ? (Vector3?) frames[frameIndex].path[frames[frameIndex].path.Length - 1] : null);

		}
		else
		{
			var nextPlayer = frameIndex < frames.Count - 1 ? possessingPlayerOnBeginningOfFrame[frameIndex + 1] : null;
			
			NewUnitePlayerAndBall(possessingPlayerOnBeginningOfFrame[frameIndex], nextPlayer, frameIndex, null, blockedThisFrame ? (Vector3?)frames[frameIndex].path[frames[frameIndex].path.Length - 1] : null);
		}
	}

	/// <summary>
	/// Clears the constraint unless this frame's possessor is also the current holder, or no holder
	/// is set, and holds the ball at the frame start. If either the player or the ball moves this
	/// frame, a smooth release is started.
	/// </summary>
	public void CheckHoldStatus(int frameIndex)
	{
		Animated3DPlayer playerRef = possessingPlayerOnBeginningOfFrame[frameIndex];
		if (playerRef == null)
		{
			ResetConstraint();
			return;
		}
		
		if (holdingPlayer != null && playerRef != holdingPlayer.player)
		{
			ResetConstraint();
			return;
		}
		
		if (!playerRef.IsHoldingBallOnBegginingOfFrame(frameIndex))
		{
			ResetConstraint();
			return;
		}
		
		if (playerRef.frames[frameIndex].pathLength > 0f || frames[frameIndex].pathLength > 0f)
		{
			PlayerReleaseBall(false);
		}
	}

	/// <summary>
	/// Rebuilds the sources in a fixed order, 0 = ball transform, 1 = left hand, 2 = right hand,
	/// which the offsets below index. The overall weight is left at 0, so nothing follows until a
	/// caller raises it.
	/// </summary>
	public void SetupHold(HoldingPlayer player, int weightLeft = 0, int weightRight = 0, int weightOriginalParent = 1)
	{
		ResetConstraint( false);

		holdingPlayer = player;
		
		if (ballParentConstraint != null)
		{
			ballParentConstraint.weight = 0;
			var source = new UnityEngine.Animations.ConstraintSource();
			source.sourceTransform = transform;
			source.weight = weightOriginalParent;
			ballParentConstraint.AddSource(source);

			source = new UnityEngine.Animations.ConstraintSource();
			source.sourceTransform = player.leftHandHandle;
			source.weight = weightLeft;
			ballParentConstraint.AddSource(source);

			source = new UnityEngine.Animations.ConstraintSource();
			source.sourceTransform = player.rightHandHandle;
			source.weight = weightRight;
			ballParentConstraint.AddSource(source);
			
			ballParentConstraint.SetTranslationOffset(0, new Vector3(0,0,  0));
			// Each hand source is nudged along X by -0.006 times the hand's world X scale.
			ballParentConstraint.SetTranslationOffset(1, new Vector3(-0.006f * player.leftHandHandle.lossyScale.x, 0, 0 ));
			ballParentConstraint.SetTranslationOffset(2, new Vector3(-0.006f * player.rightHandHandle.lossyScale.x, 0, 0 ));
		}
	}

	/// <summary>
	/// Removes sources from last to first so the remaining indices stay valid, then by default
	/// restores the ball's own transform with weight 1.
	/// </summary>
	public void ResetConstraint(bool keepDefaultParent = true)
	{
		if (ballParentConstraint != null)
		{
			ballParentConstraint.weight = 0;

			objectToFollowXZ = null;
			ballParentConstraint.constraintActive = false;
			ballParentConstraint.rotationAxis = UnityEngine.Animations.Axis.None;
			ballParentConstraint.gameObject.transform.localPosition = ballParentConstraint.translationAtRest;

			// Descolar/encolar para 0 altura mas reseta altura
			// Estava quicando por estar faltando algum ajuste de altura
			if (!AnimatedBoard3DManager.instance.isPlaying && AnimatedBoard3DManager.currentFrame > 0)
			{
				var gkAnimationHeight = GetInitialHeightForFrame(AnimatedBoard3DManager.currentFrame);
				ballManipulator.SetHeight((ballManipulator.minHeight + gkAnimationHeight) / scale2D);
			}
			
			for ( var i = ballParentConstraint.sourceCount - 1; i >= 0; --i )
			{
				ballParentConstraint.RemoveSource( i );
			}
			if (keepDefaultParent)
			{
				var source = new UnityEngine.Animations.ConstraintSource();
				source.sourceTransform = transform;
				source.weight = 1;
				ballParentConstraint.AddSource(source);
			}
		}
		
	}

	/// <summary>
	/// Reuses the stored holdingPlayer, so it must be set before this is called. The weights put
	/// the ball wholly on both hands and enable all rotation axes. When not playing,
	/// CheckHoldStatus runs right away and may undo the hold; during play the ball follows the
	/// holder's X and Z.
	/// </summary>
	public void PlayerHoldBallBothHands()
	{
		if (ballParentConstraint != null)
		{
			SetupHold( holdingPlayer, 1, 1, 0);
			
			ballParentConstraint.weight = 1;
			ballParentConstraint.constraintActive = true;
			ballParentConstraint.rotationAxis = UnityEngine.Animations.Axis.X | UnityEngine.Animations.Axis.Y | UnityEngine.Animations.Axis.Z;

			if (holdingPlayer.playerAnimator != null)
			{
				holdingPlayer.playerAnimator.SetBool("holdsBall", true);
			}
		}

		if (!AnimatedBoard3DManager.instance.isPlaying)
		{
			CheckHoldStatus(AnimatedBoard3DManager.currentFrame);
		} else {
			objectToFollowXZ = holdingPlayer.player.gameObject;
		}
	}

	/// <summary>
	/// Same as the two-hand hold, weighted to the right hand only.
	/// </summary>
	public void PlayerHoldBallRightHand()
	{
		if (ballParentConstraint != null)
		{
			SetupHold(holdingPlayer, 0, 1, 0);
			
			ballParentConstraint.weight = 1;
			ballParentConstraint.constraintActive = true;
			ballParentConstraint.rotationAxis = UnityEngine.Animations.Axis.X | UnityEngine.Animations.Axis.Y | UnityEngine.Animations.Axis.Z;

			if (holdingPlayer.playerAnimator != null)
			{
				holdingPlayer.playerAnimator.SetBool("holdsBall", true);
			}
		}

		if (!AnimatedBoard3DManager.instance.isPlaying)
		{
			CheckHoldStatus(AnimatedBoard3DManager.currentFrame);
		}
		else
		{
			objectToFollowXZ = holdingPlayer.player.gameObject;
		}
	}

	/// <summary>
	/// Same as the two-hand hold, weighted to the left hand only; when not playing, CheckHoldStatus
	/// runs twice.
	/// </summary>
	public void PlayerHoldBallLeftHand()
	{
		if (ballParentConstraint != null)
		{
			SetupHold(holdingPlayer, 1, 0, 0);
			
			ballParentConstraint.weight = 1;
			ballParentConstraint.constraintActive = true;
			ballParentConstraint.rotationAxis = UnityEngine.Animations.Axis.X | UnityEngine.Animations.Axis.Y | UnityEngine.Animations.Axis.Z;

			if (holdingPlayer.playerAnimator != null)
			{
				holdingPlayer.playerAnimator.SetBool("holdsBall", true);
			}

			if (!AnimatedBoard3DManager.instance.isPlaying)
			{
				CheckHoldStatus(AnimatedBoard3DManager.currentFrame);
			}
		}

		if (!AnimatedBoard3DManager.instance.isPlaying)
		{
			CheckHoldStatus(AnimatedBoard3DManager.currentFrame);
		} else {
			objectToFollowXZ = holdingPlayer.player.gameObject;
		}
	}

	/// <summary>
	/// Nothing happens beyond clearing the follow target when there is no constraint or no holder.
	/// An immediate release rebuilds the sources with zero hand weights and turns the constraint
	/// off; otherwise the fade is started on Main.Instance.
	/// </summary>
	public void PlayerReleaseBall(bool immediate = true)
	{
		objectToFollowXZ = null;
		
		
		if (ballParentConstraint != null && holdingPlayer != null)
		{
			if (immediate)
			{
				SetupHold(holdingPlayer, 0, 0);

				ballParentConstraint.weight = 0;
				ballParentConstraint.constraintActive = false;
				ballParentConstraint.rotationAxis = UnityEngine.Animations.Axis.None;
				ballParentConstraint.gameObject.transform.localPosition = ballParentConstraint.translationAtRest;

				if (holdingPlayer.playerAnimator != null)
				{
					holdingPlayer.playerAnimator.SetBool("holdsBall", false);
				}
			}
			else
			{
				Main.Instance.StartCoroutine(PlayerReleaseBallSmooth());
			}
		}
	}

	/// <summary>
	/// Fades the weight linearly to 0 over ballReleaseDefaultTime / playbackSpeed, so 0.33 at
	/// double speed takes 0.165 s. smoothRunning blocks a second fade. If other code changes the
	/// weight mid-fade, the loop stops without the final immediate release.
	/// </summary>
	public IEnumerator PlayerReleaseBallSmooth()
	{
		if (ballParentConstraint == null || smoothRunning)
		{
			yield break;
		}

		var totalTime = 0f;
		var duration = ballReleaseDefaultTime / playbackSpeed;
		var initialWeight = ballParentConstraint.weight;
		float lastWeight = initialWeight;
		
		var modifiedOut = false;
		while (true)
		{
			if (ballParentConstraint == null)
			{
				Debug.Log("Missing constraint");
				break;
			}

			totalTime += Time.deltaTime;
			
			if (lastWeight != ballParentConstraint.weight)
			{
				modifiedOut = true;
				break;
			}
			smoothRunning = true;

			
			// Lerp clamps its factor, so the weight reaches exactly 0 and the loop exits.
			ballParentConstraint.weight = Mathf.Lerp(initialWeight, 0, totalTime / duration);
			lastWeight = ballParentConstraint.weight;

			if (ballParentConstraint.weight == 0f)
			{
				break;
			}

			yield return 0;
		}

		smoothRunning = false;
		if (!modifiedOut)
		{
			PlayerReleaseBall(true);
		}
	}

	/// <summary>
	/// True when a player holds the ball at the frame start and the next frame has a different
	/// holder or none, and the ball's path has length; on the last frame it is false.
	/// </summary>
	public bool IsPassedOnFrame(int frameIndex)
	{
		var returnValue = false;
		if (frameIndex + 1 < possessingPlayerOnBeginningOfFrame.Length)
		{
			returnValue = possessingPlayerOnBeginningOfFrame[frameIndex] != null;
			returnValue &= possessingPlayerOnBeginningOfFrame[frameIndex + 1] != null;
			returnValue &= possessingPlayerOnBeginningOfFrame[frameIndex] != possessingPlayerOnBeginningOfFrame[frameIndex + 1];
			returnValue |= possessingPlayerOnBeginningOfFrame[frameIndex] != null && possessingPlayerOnBeginningOfFrame[frameIndex + 1] == null;
			returnValue &= frames[frameIndex].pathLength != 0f;
		}

		return returnValue;
	}

	/// <summary>
	/// Asks the next frame's receiver, or failing that the recorded misser, for a keeper block
	/// animation on this frame. It returns null on the last frame; both tests use
	/// UnityEngine.Object's boolean conversion, so destroyed players count as absent.
	/// </summary>
	public AnimationAction GetBlockActionOnFrame(int frameIndex)
	{
		if (frameIndex + 1 >= frames.Count)
		{
			return null;
		}

		if (possessingPlayerOnBeginningOfFrame[frameIndex + 1])
		{
			return possessingPlayerOnBeginningOfFrame[frameIndex + 1].GetGKBlockAnimationOnFrame(
				frameIndex);
		}

		if (misserPlayerOnFrame[frameIndex + 1])
		{
			return misserPlayerOnFrame[frameIndex + 1].GetGKBlockAnimationOnFrame(
				frameIndex);
		}

		return null;
	}

	/// <summary>
	/// Looks at the holder at the frame start, preferring a keeper rebound action over an aerial
	/// action, and returns the height entry matching the holder's model. It returns 0 on frame 0,
	/// with no such action, or with no matching entry.
	/// </summary>
	public float GetInitialHeightForFrame(int frameIndex)
	{
		AnimationAction animationAction = null;
		if (frameIndex - 1 < 0)
		{
			return 0;
		}
		// Check for gk actions on previous frame to rise ball to correct 
		if (possessingPlayerOnBeginningOfFrame[frameIndex] != null && possessingPlayerOnBeginningOfFrame[frameIndex].frames[frameIndex].HasGKReboundAction())
		{
			animationAction = possessingPlayerOnBeginningOfFrame[frameIndex].frames[frameIndex].currentGKBlockAction;
		}
		
		// Check for grand kick aerial action
		if (animationAction == null && possessingPlayerOnBeginningOfFrame[frameIndex] != null &&
		    possessingPlayerOnBeginningOfFrame[frameIndex].frames[frameIndex].currentFrameAnimationAction != null && possessingPlayerOnBeginningOfFrame[frameIndex].frames[frameIndex].currentFrameAnimationAction.isAerialAction) {
			animationAction = possessingPlayerOnBeginningOfFrame[frameIndex].frames[frameIndex].currentFrameAnimationAction;
		}
		

		if (animationAction != null && animationAction.actionHeight != null &&
		    animationAction.actionHeight.Length > 0)
		{
			var playerModel = possessingPlayerOnBeginningOfFrame[frameIndex].GetPlayerModel();

			foreach (var height in animationAction.actionHeight)
			{
				if (height.model == playerModel)
				{
					return height.height;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// The end counterpart of GetInitialHeightForFrame: a block action comes first, otherwise the
	/// next holder's aerial action is used. The model is taken from the next frame's receiver, or
	/// from the misser when there is none.
	/// </summary>
	public float GetFinalHeightForFrame(int frameIndex)
	{
		var animationAction = GetBlockActionOnFrame(frameIndex);
		if (frameIndex + 1 >= frames.Count || frameIndex < 0)
		{
			return 0;
		}

		if (animationAction == null && possessingPlayerOnBeginningOfFrame[frameIndex + 1] != null &&
		    possessingPlayerOnBeginningOfFrame[frameIndex + 1].frames[frameIndex+1].currentFrameAnimationAction != null && possessingPlayerOnBeginningOfFrame[frameIndex + 1].frames[frameIndex+1].currentFrameAnimationAction.isAerialAction) {
			animationAction = possessingPlayerOnBeginningOfFrame[frameIndex + 1].frames[frameIndex+1].currentFrameAnimationAction;
		}

		if (animationAction != null && animationAction.actionHeight != null && animationAction.actionHeight.Length > 0)
		{
			var playerModel = (possessingPlayerOnBeginningOfFrame[frameIndex + 1] != null ? possessingPlayerOnBeginningOfFrame[frameIndex + 1] : misserPlayerOnFrame[frameIndex + 1]).GetPlayerModel();

			foreach (var height in animationAction.actionHeight)
			{
				if (height.model == playerModel)
				{
					return height.height;
				}
			}
		}

		return 0;
	}
	
	/// <summary>
	/// Replaces the frame's path with two points: its start and a point placed beside the blocker's
	/// final position. It does nothing on the last frame or when a misser is recorded.
	/// </summary>
	private void UpdatePathOnBlockedFrame(int frame, AnimationAction gkBlock)
	{
		if (frame + 1 > frames.Count - 1)
			return;

		if (misserPlayerOnFrame[frame + 1] != null)
			return;

		var blockerPlayer = possessingPlayerOnBeginningOfFrame[frame + 1];

		Vector3 forward;
		// Direction mode 0 points forward from the keeper toward the ball's start; other modes use
		// the keeper's own movement direction.
		if((int)gkBlock.ActionFrameSetup.ballOffsetDirection == 0)
			forward = ( frames[frame].path[0] - blockerPlayer.frames[frame].GetLastPoint()).normalized;
		else
			forward = ( blockerPlayer.frames[frame].GetLastPoint() - blockerPlayer.frames[frame].path[0]).normalized;
		
		var lateralRight = Vector3.Cross(forward, Vector3.up);
		var vectorToBallPath = blockerPlayer.frames[frame].GetLastPoint() - frames[frame].path[0];

		// The side vector is flipped so it never points along the ball-to-keeper vector.
		if (Vector3.Dot(lateralRight, vectorToBallPath) > 0)
		{
			lateralRight = -lateralRight;
		}
		
		// Offsets scale with the keeper's height multiplier, while eight-bit mode uses the raw
		// 8-bit offset. In mode 0 an offset of (1, 0.5) places the point 1 unit against
		// lateralRight and 0.5 units along forward, times modelScale and
		// SPORT_DISTANCE_MULTIPLIER.
		var offset = gkBlock.ActionFrameSetup.positionOffeset * blockerPlayer.heightMultiplier;
		if (Board3DManager.instance.inEightBitMode)
		{
			offset = gkBlock.ActionFrameSetup.positionOffeset8bit;
		}
		Vector3 finalPoint;
		if ((int)gkBlock.ActionFrameSetup.ballOffsetDirection == 0)
		{
			finalPoint = blockerPlayer.frames[frame].GetLastPoint() - lateralRight * offset.x * modelScale * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER + forward * offset.y * modelScale *  AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER;
			frames[frame].path = new[] {frames[frame].path[0], finalPoint};
		}
		else
		{
			finalPoint = blockerPlayer.frames[frame].GetLastPoint() + forward * offset.x * modelScale * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER + lateralRight * offset.y * modelScale * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER;
			frames[frame].path = new[] {frames[frame].path[0], finalPoint};
		}

		frames[frame].path = new[] {frames[frame].path[0], finalPoint};
	}

	/// <summary>
	/// Repeats the block-point math of UpdatePathOnBlockedFrame and also writes the result into the
	/// current frame's path whenever gizmos are drawn. It draws keeper-to-ball in blue, forward in
	/// green, the side vector in red and the block point as a black sphere.
	/// </summary>
	private void OnDrawGizmos()
	{
		var frame = AnimatedBoard3DManager.currentFrame;
		if (frame + 1 > frames.Count - 1)
			return;

		var gkBlock = GetBlockActionOnFrame(frame);

		var blockerPlayer = possessingPlayerOnBeginningOfFrame[frame + 1];
		if (blockerPlayer == null) return;
		
		Vector3 finalPoint;

		var vectors = blockerPlayer.frames[frame].GetLastPoint() - frames[frame].path[0];
		
		Vector3 forward;
		if (gkBlock != null && (int)gkBlock.ActionFrameSetup.ballOffsetDirection == 0)
			forward = ( frames[frame].path[0] - blockerPlayer.frames[frame].GetLastPoint()).normalized;
		else
			forward = ( blockerPlayer.frames[frame].GetLastPoint() - blockerPlayer.frames[frame].path[0]).normalized;
		
		var lateralRight = Vector3.Cross(forward, Vector3.up);
		if (Vector3.Dot(lateralRight, vectors) > 0)
		{
			lateralRight = -lateralRight;
		}
		
		if (gkBlock == null)
		{
			return;
		}

		var offset = gkBlock.ActionFrameSetup.positionOffeset * blockerPlayer.heightMultiplier;
		// Here the 8-bit offset is used only when its X is not -1.
		if (Board3DManager.instance.inEightBitMode && gkBlock.ActionFrameSetup.positionOffeset8bit.x != -1f )
		{
			offset = gkBlock.ActionFrameSetup.positionOffeset8bit;
		}

		Gizmos.color = Color.blue;
		Gizmos.DrawLine(blockerPlayer.frames[frame].GetLastPoint(), frames[frame].path[0]);

		Gizmos.color = Color.green;
		Gizmos.DrawRay(blockerPlayer.frames[frame].GetLastPoint(), forward);
		
		Gizmos.color = Color.red;
		Gizmos.DrawRay(blockerPlayer.frames[frame].GetLastPoint(), lateralRight);
		
		if ((int)gkBlock.ActionFrameSetup.ballOffsetDirection == 0)
		{
			finalPoint = blockerPlayer.frames[frame].GetLastPoint() - lateralRight * offset.x * modelScale * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER + forward * offset.y * modelScale *  AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER;
			frames[frame].path = new[] {frames[frame].path[0], finalPoint};
		}
		else
		{
			finalPoint = blockerPlayer.frames[frame].GetLastPoint() + forward * offset.x * modelScale * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER + lateralRight * offset.y * modelScale * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER;
			frames[frame].path = new[] {frames[frame].path[0], finalPoint};
		}
	
		Gizmos.color = Color.black;
		Gizmos.DrawWireSphere(finalPoint, 0.5f);
	}
}
