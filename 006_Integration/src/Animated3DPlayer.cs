/*
 * Drives one player figure on an animated 3D board, either as the full rigged model or as an
 * optional eight-bit sprite child, frame by frame along paths that the base class stores in
 * `frames`. `InitializeFrames` and `InitializeReceivedBalls` size and fill the per-frame ball
 * arrays. `SetConstraint` builds each frame's speed curve. `SetupFrame` and then
 * `MoveThroughPathCoroutine` move the transform along the path during playback, while `SetFrame`
 * snaps pose, ball and facing when scrubbing. The coroutine writes `currentSpeed` from the speed
 * curve, and `Update` turns that shared value into blend parameters on both animators every
 * rendered frame. Goalkeeper blocks are read one frame ahead, from the next frame's data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Animated3DPlayer : Animated3DObject
{
    /// <summary>
    /// Written only by `MoveThroughPathCoroutine`: the board's elapsed time and the path fraction
    /// reached on the latest iteration, for inspection in the editor.
    /// </summary>
    public float debugCurrentTimeInsideFrame = 0;
    public float debugPercentDistance = 0;

    /// <summary>
    /// Sprite counterpart created lazily by `InstantiateEightBitPrefab`. `SetEightBitMode` shows it
    /// while hiding every entry of `normalModeObjects`, and the reverse when leaving that mode.
    /// </summary>
    public GameObject eightBitObject;
    public GameObject[] normalModeObjects;
    public Animator eightBitAnimator;
    public bool inEightBitMode;
    /// <summary>
    /// These four inspector speeds bound the input ranges that `Update` maps onto the private
    /// factor ranges below. With the defaults, running covers 7.5 to 15 and walking covers 0 to
    /// 7.5.
    /// </summary>
    public float eightBitRunningMaxParameterSpeed = 15f;
    public float eightBitRunningMinParameterSpeed = 7.5f;
    public float eightBitWalkingMaxParameterSpeed = 7.5f;

    public float eightBitWalkMinParameterSpeed = 0f;

    /// <summary>
    /// Output ranges for the sprite's "walkingFactor" parameter: running maps to 0.5..1.0 and
    /// walking to 0.5..0.8. Each range starts at its minimum and is capped at its maximum by a
    /// `Mathf.Min` on the normalised input.
    /// </summary>
    private float eightBitRunningMaxFactor = 1f;
    private float eightBitRunningMinFactor = 0.5f;
    private float eightBitWalkingMaxFactor = 0.8f;
    private float eightBitWalkingMinFactor = 0.5f;

    /// <summary>
    /// Last factor `Update` sent to the eight-bit animator, written on every update while a sprite
    /// animator exists.
    /// </summary>
    public float debugFactor = 0;

    public GameObject hand;
    /// <summary>
    /// `trackFeet` is enabled in `Awake` only on animated boards. The coroutine asks it which foot
    /// is stepping forward to choose the mirrored-foot variant of actions and passes.
    /// </summary>
    public PlayerStep playerStepObject;
    public PlayerFeetTrackSimple trackFeet;

    public float heightMultiplier = 1f;
    /// <summary>
    /// `quaternionThreshold` is an angle in degrees: smaller misalignments are left alone so the
    /// body does not jitter. `quaternionLerp` is multiplied by `Time.deltaTime` to form the
    /// per-update slerp fraction.
    /// </summary>
    public float quaternionThreshold = 5f;
    public float quaternionLerp = 7f;
    /// <summary>
    /// Facing target chosen by `SetLookDirection` for the current frame. `Quaternion.identity`
    /// means no target, so the code that reads it skips turning when it still holds identity.
    /// </summary>
    Quaternion staticPlayerWhereToLook = Quaternion.identity;
    public GameObject leftFootBone;
    public GameObject rightFootBone;
    /// <summary>
    /// `impulseBallTorqueMultiplier` scales the spin given to a dribbled ball per footstep.
    /// `ballLerpSpeed` times deltaTime is the fraction by which the ball closes on its spot ahead
    /// of the feet on each update.
    /// </summary>
    public float impulseBallTorqueMultiplier = 1f;
    public float ballLerpSpeed = 10f;

    #region Animator IDs
    /// <summary>
    /// Parameter names are hashed once for the whole class. `IS_PERFORMING_ACTION_ID` and
    /// `PERFORMING_ACTION_ID` hash the same string, so both address one animator parameter. The
    /// later calls that pass "muteIdle" or "muteDefaultIdle" as text reach the same parameters as
    /// `MUTE_IDLE_ID` and `MUTE_DEFAULT_IDLE_ID`.
    /// </summary>
    static int IS_PASSING_ID = Animator.StringToHash("isPassing");
    static int FORWARD_SPEED_ID = Animator.StringToHash("forwardSpeed");
    static int IS_GOALKEEPING_ID = Animator.StringToHash("isGoalkeeping");
    static int SIDEWAYS_SPEED_ID = Animator.StringToHash("sidewaysSpeed");
    static int IS_MOVING_ID = Animator.StringToHash("isMoving");
    static int IS_PERFORMING_ACTION_ID = Animator.StringToHash("performingAction");
    static int IS_GOALKEEPER_ID = Animator.StringToHash("isGoalkeeper");
    static int IS_BLOCKING_ID = Animator.StringToHash("isBlocking");
    static int DO_PASS_ID = Animator.StringToHash("doPass");
    public static int MIRROR_ID = Animator.StringToHash("isMirrored");
    public static int MIRROR_FOOT_PASS_ID = Animator.StringToHash("mirrorFootForMovingPass");
    /// <summary>
    /// Despite the field name, this hashes "walkingFactor". `Update` writes it only on the
    /// eight-bit animator.
    /// </summary>
    public static int SPEED_RUNNING_FACTOR = Animator.StringToHash("walkingFactor");
    static int TOTAL_SPEED_ID = Animator.StringToHash("totalSpeed");
    static int BODY_BLOCK_ANGLE = Animator.StringToHash("bodyBlockAngle");
    static int DO_ACTION_ID = Animator.StringToHash("doAction");
    static int ACTION_ID = Animator.StringToHash("actionId");
    static int ACTION_NORMALIZED_TIME_ID = Animator.StringToHash("actionNormalizedTime");
    static int PERFORMING_ACTION_ID = Animator.StringToHash("performingAction");
    static int ACTION_THUMB_ID = Animator.StringToHash("actionThumbId");
    static int ACTION_THUMB_NORMALIZED_TIME_ID = Animator.StringToHash("actionThumbNormalizedTime");
    static int SHOW_ACTION_THUMB_ID = Animator.StringToHash("showActionThumb");
    static int DO_IDLE_VARIATION_ID = Animator.StringToHash("doIdleVariation");
    static int MUTE_IDLE_ID = Animator.StringToHash("muteIdle");
    static int MUTE_DEFAULT_IDLE_ID = Animator.StringToHash("muteDefaultIdle");
    static int MUTE_IDLE_VARIATION_ID = Animator.StringToHash("muteIdleVariation");

    #endregion



    #region Constraints definition
    /// <summary>
    /// Recomputed on every read from the quality settings: `playerMaxSpeed / 3.6 * 2`, so a setting
    /// of 27 gives 15. `GetMaxSpeed` then scales the result by body orientation and player model.
    /// </summary>
    private static float MAX_FORWARD_SPEED
    {
        get
        {
            return (QualityDefines.Animations3DSettings.playerMaxSpeed / 3.6f) * 2;
        }
    }
    /// <summary>
    /// Fixed caps for sideways, goalkeeper side-step and backward travel. `GetMaxSpeed` selects one
    /// of them per frame and scales it by the model table. The eight-bit branch does not use them.
    /// </summary>
    private static float MAX_SIDE_SPEED
    {
        get
        {
            return 14.04f;

        }
    }
    private static float MAX_GK_SIDESTEP_SPEED
    {
        get
        {
            return 11.45f;
        }
    }
    private static float MAX_BACKWARD_SPEED
    {
        get
        {
            return 7.98f;
        }
    }
    #endregion

    #region GoalKeeper Data
    /// <summary>
    /// Angle limits in degrees used when a blocking goalkeeper decides between running straight and
    /// side-stepping. `BACKWARDS_MOVEMENT_MAX_DISTANCE` is the base path length allowed for a
    /// backpedalling frame in `MovesBackwardsOnFrame`.
    /// </summary>
    public const float GK_FORWARD_SIDE_THRESHOLD_ANGLE = 60f;
    public const float GK_BACKWARD_SIDE_THRESHOLD_ANGLE = 30f;
    public const float BACKWARDS_MOVEMENT_MAX_DISTANCE = 17.5f;

    /// <summary>
    /// Indexed by frame number and holding the ball this player has at the start of that frame, or
    /// null. Many methods compare entry i with entry i+1 to detect a ball arriving or leaving. Both
    /// arrays are reallocated at `AnimatedBoard3DManager.numberOfFrames` entries, which wipes
    /// earlier assignments.
    /// </summary>
    public Animated3DBall[] possessedBallOnBeginningOfFrame;
    [HideInInspector]
    public Animated3DBall[] missedBallOnBeginningOfFrame;
    /// <summary>
    /// Ball dribbled during the running frame. `SetupFrame` copies it from the array, and the
    /// coroutine or `DoPass` sets it to null once the ball is handed on or released.
    /// </summary>
    public Animated3DBall currentPossessedBall;
    /// <summary>
    /// Sign flags applied by `Update` to the blend speeds. `isMovingBackwards` is recomputed in
    /// every `SetupFrame`, while `isMovingRight` is assigned only in the goalkeeper side-step
    /// branch, so it keeps its last value across other frames.
    /// </summary>
    private bool isMovingRight = false;
    private bool isMovingBackwards = false;
    public AnimatedObjectView.BodyOrientation currentBodyOrientation;
    /// <summary>
    /// True only for a `PlayerView` whose model exists, sits at position 0 and belongs to a team
    /// with `animateGoalkeeper` set. It is re-evaluated on each read, so it follows model changes
    /// immediately.
    /// </summary>
    public bool isGoalkeeper
    {
        get
        {
            if (!(objectView is PlayerView))
                return false;
            PlayerModel model = (PlayerModel)((PlayerView)objectView).m_ObjectModel;
            return model != null && model.m_Position == 0 && model.m_TeamModel.animateGoalkeeper;
        }
    }

    #endregion

    #region Animator Fields
    public Animator animator;
    public Camera referenceCamera;
    /// <summary>
    /// Raised by the `Footstep` animation event. The coroutine consumes it and clears it, giving
    /// the possessed ball one spin impulse per step.
    /// </summary>
    bool impulseBall = false;
    #endregion

    CustomTrail _trailRenderer;

    /// <summary>
    /// Looked up on first access and then cached. Passing `true` lets `GetComponentInChildren` find
    /// the trail even while its object is inactive.
    /// </summary>
    public CustomTrail trailRenderer
    {
        get
        {
            if (_trailRenderer == null)
            {
                _trailRenderer = GetComponentInChildren<CustomTrail>(true);
            }
            return _trailRenderer;
        }
    }

    #region Instance Methods
    void Awake()
    {
        // `trackFeet` is dereferenced with no null check, so it must be assigned in the inspector
        // before `Awake` runs.
        animator = GetComponent<Animator>();
        trackFeet.enabled = BoardManager.IsCurrentBoardAnimated();
    }
    // Animation event
    public void Footstep(int step)
    {
        // The step argument is not used. Footsteps arriving while the player is idle or paused are
        // dropped, so no stale impulse waits for the next frame.
        if (isMoving && !isPaused)
        {
            impulseBall = true;
        }
    }

    /// <summary>
    /// Because this callback exists, Unity hands root motion to the script. Only the animator's
    /// rotation delta is applied, and only when the manager enables root rotation; position always
    /// comes from the path coroutine.
    /// </summary>
    void OnAnimatorMove()
    {
        if (AnimatedBoard3DManager.useRootRotation)
        {
            gameObject.transform.forward = animator.deltaRotation * gameObject.transform.forward;
        }
    }

    void Update()
    {
        // `currentSpeed` is written by `MoveThroughPathCoroutine`: x is travel along the path and
        // y is sideways travel when a goalkeeper side-steps.
        Vector2 speed = currentSpeed;
        if (!inEightBitMode)
        {
            // Converts the speed to male-model terms for the full rig's blend trees. With a table
            // value of 0.9, a speed of 9 becomes 10. The sprite uses the raw speed.
            speed = speed / TeamModel.PLAYER_3D_SCALE_TO_MALE[(int)GetPlayerModel()];
        }
        bool gkBlocksOnFrame = GKBlocksOnFrame(AnimatedBoard3DManager.currentFrame);
        // The rig's animator is switched off while paused or in eight-bit mode. The sprite
        // animator is switched off only while paused, and both follow the shared playback speed.
        this.animator.enabled = !isPaused && !inEightBitMode;
        this.animator.speed = Animated3DObject.playbackSpeed;
        if (eightBitAnimator != null)
        {
            eightBitAnimator.enabled = !isPaused;
            eightBitAnimator.speed = Animated3DObject.playbackSpeed;
        }
        if (!gkBlocksOnFrame)
        {
            // Maps path speed onto forward and sideways blend axes according to the frame's body
            // orientation. For example, a `LeftFoot` frame moving at 4 sends forwardSpeed 0 and
            // sidewaysSpeed -4, while `RightFoot` sends +4.
            switch (this.currentBodyOrientation)
            {
                // Right always do walk tp left
                case AnimatedObjectView.BodyOrientation.RightFoot:
                    {
                        if (eightBitAnimator != null)
                        {
                            eightBitAnimator.SetFloat(FORWARD_SPEED_ID, 0);
                            eightBitAnimator.SetFloat(SIDEWAYS_SPEED_ID, speed.x);
                        }
                        this.animator.SetFloat(FORWARD_SPEED_ID, 0);
                        this.animator.SetFloat(SIDEWAYS_SPEED_ID, speed.x);
                    }
                    break;

                // Left side always does walk to right
                case AnimatedObjectView.BodyOrientation.LeftFoot:
                    {
                        this.animator.SetFloat(FORWARD_SPEED_ID, 0);
                        this.animator.SetFloat(SIDEWAYS_SPEED_ID, -speed.x);
                        if (eightBitAnimator != null)
                        {
                            eightBitAnimator.SetFloat(FORWARD_SPEED_ID, 0);
                            eightBitAnimator.SetFloat(SIDEWAYS_SPEED_ID, -speed.x);
                        }
                    }
                    break;
                // Facing backwards, path speed is fed as negative forward speed, so a speed of 3
                // sends forwardSpeed -3.
                case AnimatedObjectView.BodyOrientation.Back:
                    {
                        this.animator.SetFloat(FORWARD_SPEED_ID, -speed.x);
                        this.animator.SetFloat(SIDEWAYS_SPEED_ID, isMovingRight ? -speed.y : speed.y);
                        if (eightBitAnimator != null)
                        {
                            eightBitAnimator.SetFloat(FORWARD_SPEED_ID, -speed.x);
                            eightBitAnimator.SetFloat(SIDEWAYS_SPEED_ID, isMovingRight ? -speed.y : speed.y);
                        }
                    }
                    break;
                // Front (Default)
                case AnimatedObjectView.BodyOrientation.Front:
                // `FreeAngle` and any other orientation without its own case land here alongside
                // `Front`.
                default:
                    {
                        this.animator.SetFloat(FORWARD_SPEED_ID, isMovingBackwards ? -speed.x : speed.x);
                        this.animator.SetFloat(SIDEWAYS_SPEED_ID, isMovingRight ? -speed.y : speed.y);
                        if (eightBitAnimator != null)
                        {
                            eightBitAnimator.SetFloat(FORWARD_SPEED_ID, isMovingBackwards ? -speed.x : speed.x);
                            eightBitAnimator.SetFloat(SIDEWAYS_SPEED_ID, isMovingRight ? -speed.y : speed.y);
                        }
                    }
                    break;
            }
            if (eightBitAnimator != null)
            {
                eightBitAnimator.SetBool(IS_GOALKEEPING_ID, false);
            }
            this.animator.SetBool(IS_GOALKEEPING_ID, false);
        }
        else
        {
            // While a block is coming, the goalkeeping blend uses the `Front` sign rules whatever
            // the orientation, because the coroutine has already chosen a forward, backward or
            // sideways `moveDirection`.
            this.animator.SetBool(IS_GOALKEEPING_ID, true);
            this.animator.SetFloat(FORWARD_SPEED_ID, isMovingBackwards ? -speed.x : speed.x);
            this.animator.SetFloat(SIDEWAYS_SPEED_ID, isMovingRight ? -speed.y : speed.y);
            if (eightBitAnimator != null)
            {
                eightBitAnimator.SetBool(IS_GOALKEEPING_ID, true);
                eightBitAnimator.SetFloat(FORWARD_SPEED_ID, isMovingBackwards ? -speed.x : speed.x);
                eightBitAnimator.SetFloat(SIDEWAYS_SPEED_ID, isMovingRight ? -speed.y : speed.y);
            }
        }

        // Any non-zero speed counts as moving. `totalSpeed` is the plain magnitude of the possibly
        // scaled vector.
        this.animator.SetBool(IS_MOVING_ID, (speed.sqrMagnitude > 0));

        this.animator.SetFloat(TOTAL_SPEED_ID, Mathf.Sqrt(speed.sqrMagnitude));
        this.animator.SetBool(IS_GOALKEEPER_ID, isGoalkeeper);
        if (eightBitAnimator != null)
        {
            // The 7.5 split here is written as a literal and is separate from
            // `eightBitRunningMinParameterSpeed`, although both default to 7.5.
            if (Mathf.Sqrt(speed.sqrMagnitude) >= 7.5f)
            {
                // running
                float factor = eightBitRunningMinFactor + Mathf.Min((Mathf.Sqrt(speed.sqrMagnitude) - eightBitRunningMinParameterSpeed) / (eightBitRunningMaxParameterSpeed - eightBitRunningMinParameterSpeed), 1) * (eightBitRunningMaxFactor - eightBitRunningMinFactor);
                eightBitAnimator.SetFloat(SPEED_RUNNING_FACTOR, factor);
                debugFactor = factor;
            }
            else
            {
                eightBitAnimator.SetFloat(SPEED_RUNNING_FACTOR, 1f);
                // walking
                float factor = eightBitWalkingMinFactor + Mathf.Min((Mathf.Sqrt(speed.sqrMagnitude) - eightBitWalkMinParameterSpeed) / (eightBitWalkingMaxParameterSpeed - eightBitWalkMinParameterSpeed), 1) * (eightBitWalkingMaxFactor - eightBitWalkingMinFactor);
                eightBitAnimator.SetFloat(SPEED_RUNNING_FACTOR, factor);
                debugFactor = factor;
            }
            eightBitAnimator.SetBool(IS_MOVING_ID, (speed.sqrMagnitude > 0));
            eightBitAnimator.SetFloat(TOTAL_SPEED_ID, Mathf.Sqrt(speed.sqrMagnitude));
            eightBitAnimator.SetBool(IS_GOALKEEPER_ID, isGoalkeeper);
        }
        // While the board plays, idle clips stay muted on both animators. Outside playback these
        // flags are left to `RefreshActionThumb` and `StopMovement`.
        if (AnimatedBoard3DManager.instance.isPlaying)
        {
            animator.SetBool("muteIdle", AnimatedBoard3DManager.instance.isPlaying);
            animator.SetBool("muteDefaultIdle", false);
            if (eightBitAnimator != null)
            {
                eightBitAnimator.SetBool("muteIdle", AnimatedBoard3DManager.instance.isPlaying);
                eightBitAnimator.SetBool("muteDefaultIdle", false);
            }
        }
        // Written on every update so the animator graphs can tell playback apart from scrubbing.
        animator.SetBool("animationPlaying", AnimatedBoard3DManager.instance.isPlaying);
        if (eightBitAnimator != null)
        {
            eightBitAnimator.SetBool("animationPlaying", AnimatedBoard3DManager.instance.isPlaying);
        }
    }
    public void OnAnimatorIK(int layerIndex)
    {

    }

    #region Frames Methods
    public override void InitializeFrames()
    {
        // Both ball arrays must exist before the base initialisation runs, since later frame setup
        // indexes them by frame.
        possessedBallOnBeginningOfFrame = new Animated3DBall[AnimatedBoard3DManager.numberOfFrames];
        missedBallOnBeginningOfFrame = new Animated3DBall[AnimatedBoard3DManager.numberOfFrames];
        base.InitializeFrames();
    }

    /// <summary>
    /// Requires a `PoseController` on the same object. The player's yaw is set from the view's
    /// stored angle before the pose index and mirror flag are applied.
    /// </summary>
    public void InitializePose()
    {
        PoseController controller = GetComponent<PoseController>();
        transform.eulerAngles = new Vector3(0.0f, objectView.m_Angle, 0.0f);
        int poseIndex = objectView.poseIndex;
        bool isMirrored = objectView.isPoseMirrored;
        controller.SetPose(poseIndex);
        controller.SetMirrored(isMirrored);
    }
    public void PlayIdleAnimation()
    {
        // Idle variations are triggered only for outfield players of type `PLAYER`, and only while
        // the board is stopped.
        if (!isGoalkeeper && objectView.m_ObjectType == OBJECT_TYPE.PLAYER && !AnimatedBoard3DManager.instance.isPlaying)
        {
            animator.SetTrigger(DO_IDLE_VARIATION_ID);
            if (eightBitAnimator != null)
            {
                eightBitAnimator.SetTrigger(DO_IDLE_VARIATION_ID);
            }
        }
    }
    /// <summary>
    /// Rebuilds ball ownership frame by frame. A ball explicitly mapped to this player by the 2D
    /// possession data wins. Otherwise the closest ball within range of the frame's start point is
    /// proposed, unless the 2D map already assigns that ball to a player. Each proposal goes to
    /// `TryAndSetReceivingPlayer`, which decides whether it is accepted.
    /// </summary>
    public void InitializeReceivedBalls()
    {
        // Reallocated here as well, so re-running this method drops every earlier assignment
        // before the loop proposes new ones.
        possessedBallOnBeginningOfFrame = new Animated3DBall[AnimatedBoard3DManager.numberOfFrames];
        missedBallOnBeginningOfFrame = new Animated3DBall[AnimatedBoard3DManager.numberOfFrames];
        // The loop runs to `frames.Count` while the arrays hold `numberOfFrames` entries, so the
        // two counts have to agree.
        for (int i = 0; i < frames.Count; i++)
        {
            Animated3DBall ball = null;
            // The mapped GUID is used only if that frame also knows a 3D ball for it; otherwise
            // the proximity search below runs instead.
            if (UserSettings.defineBallPossession && AnimatedBoard3DManager.instance.frames[i].playerToBallPossessionFrom2D != null && AnimatedBoard3DManager.instance.frames[i].playerToBallPossessionFrom2D.ContainsKey(this))
            {
                Guid guid = AnimatedBoard3DManager.instance.frames[i].playerToBallPossessionFrom2D[this];
                if (AnimatedBoard3DManager.instance.frames[i].ballGuidTo3DBallFrom2D.ContainsKey(guid))
                {
                    ball = AnimatedBoard3DManager.instance.frames[i].ballGuidTo3DBallFrom2D[guid];
                }
            }
            if (ball == null)
            {
                ball = GetClosestBallInRange(frames[i].path[0], i);
                // Stops the proximity guess from taking a ball that the possession map gives to a
                // player. For this player, that case already returned a mapped ball above, unless
                // its GUID had no 3D ball.
                if (UserSettings.defineBallPossession && AnimatedBoard3DManager.instance.frames[i].playerToBallPossessionFrom2D != null && ball != null && AnimatedBoard3DManager.instance.frames[i].playerToBallPossessionFrom2D.ContainsValue(ball.m_BallGuid))
                {
                    ball = null;
                }
            }
            if (ball != null)
            {
                ball.TryAndSetReceivingPlayer(this, i);
            }
        }

    }
    /// <summary>
    /// Keeps the array and the frame's persisted `possessedBall` GUID in step. A null ball stores
    /// `Guid.Empty`.
    /// </summary>
    public void SetReceivedBall(Animated3DBall newBall, int frame)
    {
        possessedBallOnBeginningOfFrame[frame] = newBall;
        if (newBall != null)
        {
            frames[frame].possessedBall = newBall.m_BallGuid;
        }
        else
        {
            frames[frame].possessedBall = Guid.Empty;
        }
    }

    /// <summary>
    /// Ranks in-field balls by squared distance from where each ball ends the frame, which is the
    /// last point of its path. A ball with more than one path point beats every stationary ball
    /// regardless of distance. For example, a still ball at squared distance 4 is replaced by a
    /// moving ball at 25, and after that only moving balls are compared. Returns null when no ball
    /// is in the field.
    /// </summary>
    private Animated3DBall GetClosestBall(Vector3 position, int frame)
    {
        bool hasRigidBodyBall = false;
        List<Animated3DObject> objects = AnimatedBoard3DManager.GetAnimatedObjects();
        Animated3DBall closestBall = null;
        float distance = float.PositiveInfinity;
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] is Animated3DBall)
            {
                if (objects[i].frames[frame].isInField)
                {
                    float ballDistance = (objects[i].frames[frame].path[objects[i].frames[frame].path.Length - 1] - position).sqrMagnitude;
                    if (hasRigidBodyBall == false && objects[i].frames[frame].pathLength > 1)
                    {
                        hasRigidBodyBall = true;
                        distance = ballDistance;
                        closestBall = (Animated3DBall)objects[i];
                    }
                    else if (!hasRigidBodyBall || objects[i].frames[frame].pathLength > 1)
                    {
                        if (ballDistance < distance)
                        {
                            distance = ballDistance;
                            closestBall = (Animated3DBall)objects[i];
                        }
                    }
                }
            }
        }
        return closestBall;
    }
    /// <summary>
    /// Picks, among balls within range, the one whose start-of-frame position is nearest to
    /// `position`. Returns null when nothing is in range.
    /// </summary>
    private Animated3DBall GetClosestBallInRange(Vector3 position, int frame)
    {
        List<Animated3DBall> ballsInRange = GetBallsInRange(position, frame);
        Animated3DBall closestBall = null;
        float distance = float.PositiveInfinity;
        for (int i = 0; i < ballsInRange.Count; i++)
        {
            float ballDistance = (ballsInRange[i].frames[frame].path[0] - position).sqrMagnitude;
            if (ballDistance < distance)
            {
                distance = ballDistance;
                closestBall = ballsInRange[i];
            }
        }
        return closestBall;
    }
    private List<Animated3DBall> GetBallsInRange(Vector3 position, int frame)
    {
        List<Animated3DObject> objects = AnimatedBoard3DManager.GetAnimatedObjects();
        List<Animated3DBall> ballsInRange = new List<Animated3DBall>();
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] is Animated3DBall && objects[i].frames[frame].isInField)
            {
                Vector3 startPosition = objects[i].frames[frame].path[0];
                // The inclusive cut-off is a squared distance of 85, which is a straight-line
                // distance of about 9.22 in board units.
                if ((position - startPosition).sqrMagnitude <= 85f)
                {
                    ballsInRange.Add((Animated3DBall)objects[i]);
                }
            }
        }
        return ballsInRange;
    }
    /// <summary>
    /// Confirms possession that lasts through the frame. The ball is returned only if the same ball
    /// is still held at the start of the next frame. On the last frame, where no next entry exists,
    /// it must instead be the closest in-range ball to the player's final point.
    /// </summary>
    public Animated3DBall GetPossessedBallOnFrame(int frame)
    {
        if (possessedBallOnBeginningOfFrame[frame] == null)
        {
            return null;
        }
        if ((frame != possessedBallOnBeginningOfFrame.Length - 1 && possessedBallOnBeginningOfFrame[frame] == possessedBallOnBeginningOfFrame[frame + 1]) || (frame == possessedBallOnBeginningOfFrame.Length - 1 && possessedBallOnBeginningOfFrame[frame] == GetClosestBallInRange(frames[frame].GetLastPoint(), frame)))
        {
            return possessedBallOnBeginningOfFrame[frame];
        }
        return null;
    }

    /**
     * This method sets the time curve or the speed curve of this object
     * If the curve is defined by DURATION, it sets the speed curve
     * If the curve is defined by SPEED, it sets the time curve
     * Check its behavior with the MoveConstraint enum
     */

    public override void SetConstraint(MoveConstraint newConstraint, float value, int frameIndex, bool willDeaccelerate = false, float finalSpeedOverride = float.MaxValue)
    {
        // The speed carried in from the previous frame becomes the curve's start speed. A NaN
        // magnitude is treated as standing still.
        float speedAtStartOfFrame = currentSpeed.magnitude;
        speedAtStartOfFrame = float.IsNaN(speedAtStartOfFrame) ? 0 : speedAtStartOfFrame;
        float maxAchievableSpeed = 0;
        float finalSpeed = 0;
        float newFrameTotalTime = 0;
        // Speed constraint: the requested speed is capped by `GetMaxSpeed`, and a first duration
        // is estimated as distance over that speed. Example: path 20, scale 1, cap 10 gives 2 s.
        // If the accelerating curve covers only 15, the modifier is 20/15 ≈ 1.33, so the time
        // grows to about 2.67 s plus the additional time.
        if (newConstraint == MoveConstraint.Speed)
        {
            // force maxspeed
            maxAchievableSpeed = Mathf.Min(GetMaxSpeed(frameIndex), value);
            // Will have acceleration
            float frameTimeWithoutModifier = frames[frameIndex].pathLength / modelScale / maxAchievableSpeed;
            // The end speed is 0 when the frame decelerates, otherwise the override if one was
            // given, otherwise the cruise speed.
            finalSpeed = (willDeaccelerate) ? 0 : finalSpeedOverride == float.MaxValue ? maxAchievableSpeed : finalSpeedOverride; // clamp to end animation smoother
            newFrameTotalTime = frameTimeWithoutModifier + GetTotalAdditionalTimeForFrame(frameIndex);

            frames[frameIndex].GenerateCurve(speedAtStartOfFrame, maxAchievableSpeed, finalSpeed, newFrameTotalTime, 0f, willDeaccelerate, 0f, false);
            float modifier = frames[frameIndex].pathLength != 0 ? frames[frameIndex].pathLength / modelScale / frames[frameIndex].speedCurve.GetArea() : 1;
            frameTimeWithoutModifier *= modifier;
            newFrameTotalTime = frameTimeWithoutModifier + GetTotalAdditionalTimeForFrame(frameIndex);
        }
        else
        {

            newFrameTotalTime = value;
            float frameTimeWithoutModifier = newFrameTotalTime - GetTotalAdditionalTimeForFrame(frameIndex);
            if (frames[frameIndex].pathLength > 0f)
            {
                maxAchievableSpeed = frames[frameIndex].pathLength / modelScale / frameTimeWithoutModifier;

            }
            finalSpeed = (willDeaccelerate) ? 0 : finalSpeedOverride == float.MaxValue ? maxAchievableSpeed : finalSpeedOverride; // clamp to end animation smoother

            frames[frameIndex].GenerateCurve(speedAtStartOfFrame, maxAchievableSpeed, finalSpeed, newFrameTotalTime, 0f, willDeaccelerate, 0f, false);
            float modifier = frames[frameIndex].pathLength != 0 ? frames[frameIndex].pathLength / modelScale / frames[frameIndex].speedCurve.GetArea() : 1;
            // The curve's area is the distance it covers. Scaling every speed by distance/area
            // keeps the given duration while making the covered distance match the path.
            speedAtStartOfFrame *= modifier;
            maxAchievableSpeed *= modifier;
            finalSpeed *= modifier;
        }
        // After the final curve is built, the cruise speed is refined by the ratio of path
        // distance to covered distance, for up to 10 passes, until they agree within 0.5%.
        // Example: an area of 19 for a path of 20 multiplies the cruise speed by about 1.053. A
        // zero-length path gives a ratio of 1, so no pass runs.
        frames[frameIndex].GenerateCurve(speedAtStartOfFrame, maxAchievableSpeed, finalSpeed, newFrameTotalTime, 0f, willDeaccelerate, 0f, false);
        int count = 0;
        float frameArea = frames[frameIndex].pathLength != 0 ? frames[frameIndex].pathLength / modelScale / frames[frameIndex].speedCurve.GetArea() : 1;
        while (System.Math.Abs(frameArea - 1) > (float)0.005 && count < 10)
        {
            count++;
            maxAchievableSpeed = maxAchievableSpeed * frameArea;
            frames[frameIndex].GenerateCurve(speedAtStartOfFrame, maxAchievableSpeed, finalSpeed, newFrameTotalTime, 0f, willDeaccelerate, 0f, false);
            frameArea = frames[frameIndex].pathLength != 0 ? frames[frameIndex].pathLength / modelScale / frames[frameIndex].speedCurve.GetArea() : 1;
        }
    }

    /// <summary>
    /// Called before the frame's coroutine. It loads the possessed ball, backpedal flag and body
    /// orientation that `Update` and `MoveThroughPathCoroutine` read.
    /// </summary>
    public override void SetupFrame(int frameIndex, bool firstOfPlay = false)
    {
        base.SetupFrame(frameIndex, firstOfPlay);
        currentPossessedBall = possessedBallOnBeginningOfFrame[frameIndex];
        isMovingBackwards = MovesBackwardsOnFrame(frameIndex);
        this.currentBodyOrientation = objectView.m_FrameList[frameIndex].m_BodyOrientation;
        // The mirror flag is left alone during a block, because `StartBlockAction` sets it from
        // the side-step direction. The sprite animator is updated without that check.
        if (!animator.GetBool(Animated3DPlayer.IS_BLOCKING_ID))
        {
            animator.SetBool(MIRROR_ID, objectView.m_FrameList[frameIndex].m_IsActionMirrored);
        }
        if (eightBitAnimator != null)
        {
            eightBitAnimator.SetBool(MIRROR_ID, objectView.m_FrameList[frameIndex].m_IsActionMirrored);
        }
    }
    /// <summary>
    /// Returns the speed cap for a frame. In eight-bit mode it is `MAX_FORWARD_SPEED` times an
    /// orientation multiplier (1 front, 0.8 sideways, 0.6 back, at most 0.8 during a goalkeeper
    /// block), with no model scaling; with a forward cap of 15, a `Back` frame gives 9. Otherwise a
    /// per-orientation cap is chosen, replaced by the side-step cap during a block, and multiplied
    /// by the model's scale entry.
    /// </summary>
    public override float GetMaxSpeed(int frameIndex)
    {
        float maxSpeed = float.MaxValue;
        if (inEightBitMode)
        {
            float speedMultiplier = 1;
            switch (this.objectView.m_FrameList[frameIndex].m_BodyOrientation)
            {
                // Right always do walk tp left
                case AnimatedObjectView.BodyOrientation.RightFoot:
                    speedMultiplier = 0.8f;
                    break;

                // Left side always does walk to right
                case AnimatedObjectView.BodyOrientation.LeftFoot:
                    speedMultiplier = 0.8f;
                    break;
                case AnimatedObjectView.BodyOrientation.Back:
                    speedMultiplier = 0.6f;
                    break;
                // Front (Default)
                case AnimatedObjectView.BodyOrientation.Front:
                default:
                    break;
            }
            if (GKBlocksOnFrame(frameIndex) && speedMultiplier > 0.8f)
            {
                speedMultiplier = 0.8f;
            }
            return MAX_FORWARD_SPEED * speedMultiplier;
        }
        switch (this.objectView.m_FrameList[frameIndex].m_BodyOrientation)
        {
            // Right always do walk tp left
            case AnimatedObjectView.BodyOrientation.RightFoot:
            case AnimatedObjectView.BodyOrientation.LeftFoot:
                maxSpeed = MAX_SIDE_SPEED;
                break;

            case AnimatedObjectView.BodyOrientation.Back:
                maxSpeed = MAX_BACKWARD_SPEED;
                break;
            // Front (Default)
            case AnimatedObjectView.BodyOrientation.Front:
            default:
                maxSpeed = MAX_FORWARD_SPEED;
                break;
        }
        // A coming block replaces the orientation cap entirely, so a backward-facing goalkeeper
        // gets the side-step cap, not the backward one.
        if (GKBlocksOnFrame(frameIndex))
        {
            maxSpeed = MAX_GK_SIDESTEP_SPEED;
        }
        maxSpeed = maxSpeed * TeamModel.PLAYER_3D_SCALE_TO_MALE[(int)GetPlayerModel()];
        return maxSpeed;
    }
    /**
     * Handles all the movement and animation of the object following the animation curve of the speed vs time
     * Also handles initial rotation
     */
    public override IEnumerator MoveThroughPathCoroutine(int frameIndex, bool isInitialFrame)
    {
        impulseBall = false;
        // Starting both time fractions at -1 lets a trigger set at 0 fire on the first pass, since
        // the crossing test needs last < threshold <= current.
        float currentPercentTime = -1f;
        float lastPercentTime = -1f;
        float currentPercent = 0f;
        // One percent of the path length in distance. The loop divides it by the real distance
        // between two samples one percent apart, so the fraction advances by distance travelled
        // even where `PointOnPath` spaces samples unevenly.
        float absOnePercent = GetPathLength(frameIndex) * 0.01f;
        float additionalRotation = 0;
        bool gkBlocksOnFrame = GKBlocksOnFrame(frameIndex);
        bool gkHasJustRebounded = GKReboundsOnFrameStart(frameIndex);
        // Looks one frame ahead. When a rebound follows, the coroutine does not wait for the catch
        // animation after this frame's block.
        bool gkWillRebound = GKReboundsOnFrameStart(frameIndex + 1);
        // Goalkeepers take their frame length from `GetGKTotalTime` instead of `GetTotalTime`. The
        // loop runs until the board's elapsed time reaches this value.
        float coroutineTotalTime = isGoalkeeper ? this.GetGKTotalTime(frameIndex) : GetTotalTime(frameIndex);
        // The speed curve yields a scalar. `moveDirection` places it on the forward axis (1,0), or
        // on the sideways axis (0,1) when a goalkeeper side-steps.
        Vector2 moveDirection = new Vector2(1, 0);
        this.isMoving = true;
        if (currentPossessedBall)
        {
            currentPossessedBall.isMoving = true;
            // A ball passed on this frame is released at once when the frame holds a rebound or
            // block, or an action whose trigger is not `PASS`. For a `PASS` trigger the release is
            // left to a later `DoPass` call.
            if (currentPossessedBall.IsPassedOnFrame(frameIndex))
            {
                if (gkHasJustRebounded || gkBlocksOnFrame || (frames[frameIndex].currentFrameAnimationAction != null && frames[frameIndex].currentFrameAnimationAction.triggeType != AnimationAction.TRIGGER_TYPE.PASS))
                {
                    DoPass();
                }
            }
            else if (frameIndex < frames.Count - 1 && currentPossessedBall.possessingPlayerOnBeginningOfFrame[frameIndex + 1] != this)
            {
                currentPossessedBall.isMoving = false;
                currentPossessedBall = null;
            }
        }
        // The hold may come from the previous block's hold-at-end flag. If this frame's action
        // does not itself begin holding the ball, the ball is let go and the `holdsBall` pose is
        // cleared.
        if (IsHoldingBallOnBegginingOfFrame(frameIndex))
        {
            if (!(this.frames[frameIndex].currentFrameAnimationAction != null && this.frames[frameIndex].currentFrameAnimationAction.ActionFrameSetup.holdsBallInTheBeginning))
            {
                this.animator.SetBool("holdsBall", false);
                if (currentPossessedBall != null)
                {
                    currentPossessedBall.PlayerReleaseBall();
                }
            }
        }


        // Body-orientation offset in degrees, looked up by the enum's integer value. It turns the
        // body away from the path direction, for example for sideways or backward travel.
        additionalRotation = AnimatedObjectView.BodyOrientationRotation[(int)currentBodyOrientation];

        // A blocking goalkeeper chooses straight or sideways travel by the angle between his run
        // and the ball's movement. With a `TO_DESTINATION` offset, an opposed ball (dot ≤ 0) at
        // over 120° gives a forward run with no offset, and a same-way ball (dot > 0) under 30°
        // gives a backpedal with a 180° offset. Other cases side-step.
        if (!isMovingBackwards)
        {
            if (gkBlocksOnFrame)
            {
                // Compare destination to ball path
                Vector3 runningDirection = (this.frames[frameIndex].GetLastPoint() - this.frames[frameIndex].path[0]);
                Vector3 ballDirection = GetIncomingBalllPosition(frameIndex) - frames[frameIndex].path[0];
                Vector3 ballMovingVector = GetIncomingBalllDirectionVector(frameIndex);
                float angle = Vector3.Angle(runningDirection, ballMovingVector);
                float dot = Vector3.Dot(runningDirection, ballMovingVector); // If positive it's a backback
                AnimationAction animation = GetGKBlockAnimationOnFrame(frameIndex);
                // The goalkeeper starts the frame from rest, so `Update` does not blend in the
                // previous frame's speed.
                this.currentSpeed = Vector2.zero;
                if (animation != null && animation.ActionFrameSetup.ballOffsetDirection == AnimationActionSetup.OFFSET_DIRECTION.TO_DESTINATION && ((dot <= 0 && (angle < GK_FORWARD_SIDE_THRESHOLD_ANGLE || angle > 120)) || (dot > 0 && (angle < GK_BACKWARD_SIDE_THRESHOLD_ANGLE || angle > 150))))
                {
                    moveDirection = new Vector2(1, 0);
                    additionalRotation = 0;
                    if (dot > 0)
                    {
                        isMovingBackwards = true;
                        additionalRotation = 180;
                    }
                }
                else
                {
                    // The sign of the cross product's y component picks the side. A value of 0 or
                    // below means a -90° offset and `isMovingRight` true, which `Update` uses to
                    // negate the sideways speed.
                    Vector3 cross = Vector3.Cross(runningDirection, ballDirection);
                    moveDirection = new Vector2(0, 1);
                    additionalRotation = cross.y <= 0 ? -90 : 90;
                    isMovingRight = cross.y <= 0 ? true : false;
                }
            }
        }

        // Stored before the partial-action override below, so `currentAdditionalRotation` keeps
        // the orientation offset even when the local value is zeroed.
        currentAdditionalRotation = additionalRotation;
        if (isInitialFrame)
        {
            if (this.eightBitAnimator != null)
            {
                this.eightBitAnimator.SetInteger(ACTION_THUMB_ID, -1);
            }

            // A frame can resume an action part-way through. The state is played at its saved
            // normalized time on every layer (-1), the thumbnail is cleared, and the offset is
            // dropped so the body faces along the path.
            if (frames[frameIndex].partialActionTrigger != null && frames[frameIndex].partialActionTrigger.action.type != AnimationAction.ACTION_TYPE.UNSET)
            {
                animator.Play(Animator.StringToHash(frames[frameIndex].partialActionTrigger.action.animationStateName), -1, frames[frameIndex].partialActionTrigger.normalizedTime);
                animator.SetInteger(ACTION_THUMB_ID, -1);
                animator.SetFloat(ACTION_THUMB_NORMALIZED_TIME_ID, 0);
                if (eightBitAnimator != null)
                {
                    eightBitAnimator.Play(Animator.StringToHash(frames[frameIndex].partialActionTrigger.action.animationStateName), -1, frames[frameIndex].partialActionTrigger.normalizedTime);
                }
                additionalRotation = 0;
            }
        }

        // A do-while loop runs at least one pass, even when the frame's total time is already
        // reached.
        do
        {
            debugCurrentTimeInsideFrame = AnimatedBoard3DManager.instance.elapsedTime;
            // If you're not paused
            if (!isPaused)
            {
                // Store last time percent
                lastPercentTime = currentPercentTime;
                // Projects the sampled speed onto the travel axis. For a side-step, `currentSpeed`
                // is (0, s), giving s.
                float speed = this.currentSpeed.x * moveDirection.x + this.currentSpeed.y * moveDirection.y;
                // If you're currently moving
                if (currentPercent < 1)
                {
                    float localOnePercent = Vector3.Distance(PointOnPath(frames[frameIndex].path, currentPercent, frames[frameIndex].pathLength), PointOnPath(frames[frameIndex].path, currentPercent + 0.01f, frames[frameIndex].pathLength));
                    float percentMeter = absOnePercent / localOnePercent;
                    // Example: speed 5, playback 1, scale 1, deltaTime 0.02, percentMeter 1 and
                    // path length 10 give 5 × 0.02 / 10 = 0.01, which is one percent of the path
                    // per update.
                    currentPercent += speed * playbackSpeed * modelScale * UnityEngine.Time.deltaTime * (percentMeter) / GetPathLength(frameIndex);
                }
                currentPercent = Mathf.Min(1f, currentPercent);
                debugPercentDistance = currentPercent;
                currentPercentTime = AnimatedBoard3DManager.instance.elapsedTime / coroutineTotalTime;

                Vector3 oldPosition = this.transform.position;
                // Position setting
                this.transform.position = PointOnPath(frames[frameIndex].path, System.Math.Min(currentPercent, 1.0f), frames[frameIndex].pathLength);
                Vector3 movementVector = this.transform.position - oldPosition;

                // Triggers are skipped on block and rebound frames, because those animations are
                // driven by `StartBlockAction`. A negative `doActionTimePercent` disables a
                // trigger.
                if (frames[frameIndex].actionTriggers != null && !gkBlocksOnFrame && !gkHasJustRebounded)
                {
                    /**
                     * Trigger actions and passes if they pass here
                     * */
                    foreach (Frame.ActionTrigger action in frames[frameIndex].actionTriggers)
                    {
                        if (action.doActionTimePercent >= 0 && currentPercentTime >= action.doActionTimePercent && lastPercentTime < action.doActionTimePercent)
                        {
                            if (action.action.triggeType == AnimationAction.TRIGGER_TYPE.ACTION)
                            {
                                animator.SetFloat(ACTION_NORMALIZED_TIME_ID, 0);
                                animator.SetBool(MUTE_DEFAULT_IDLE_ID, true);
                                animator.SetInteger(ACTION_ID, (int)action.action.type);
                                animator.SetBool(MIRROR_ID, action.isMirrored);
                                if (trackFeet != null)
                                {
                                    // Picks the foot variant from the mirror flag and the right
                                    // step. The parameter is true when exactly one of "mirrored"
                                    // and "right foot moving forward" holds.
                                    bool isForward = trackFeet.isRightStepMovingForward();
                                    animator.SetBool(MIRROR_FOOT_PASS_ID, action.isMirrored ? isForward : !isForward);
                                }
                                animator.SetTrigger(DO_ACTION_ID);
                                if (eightBitAnimator != null)
                                {
                                    eightBitAnimator.SetInteger(ACTION_THUMB_ID, -1);
                                    eightBitAnimator.SetFloat(ACTION_NORMALIZED_TIME_ID, 0);
                                    eightBitAnimator.SetInteger(ACTION_ID, (int)action.action.type);
                                    eightBitAnimator.SetBool(MIRROR_ID, action.isMirrored);
                                    eightBitAnimator.SetBool(MUTE_IDLE_ID, true);
                                    eightBitAnimator.SetBool(IS_PERFORMING_ACTION_ID, true);
                                    eightBitAnimator.SetTrigger(DO_ACTION_ID);
                                }
                                additionalRotation = 0;
                            }
                            else if (action.action.triggeType == AnimationAction.TRIGGER_TYPE.PASS && possessedBallOnBeginningOfFrame[frameIndex].frames[frameIndex].pathLength > 0)
                            {
                                animator.SetBool(MIRROR_ID, action.isMirrored);
                                if (trackFeet != null)
                                {
                                    bool isForward = trackFeet.isRightStepMovingForward();
                                    animator.SetBool(MIRROR_FOOT_PASS_ID, action.isMirrored ? isForward : !isForward);
                                }
                                animator.SetTrigger(DO_PASS_ID);
                                if (eightBitAnimator != null)
                                {
                                    if (inEightBitMode)
                                    {
                                        // In eight-bit mode the sprite turns to face the pass
                                        // target, and `PixelObject.LookAtCamera` then turns it
                                        // back toward the camera.
                                        this.transform.LookAt(possessedBallOnBeginningOfFrame[frameIndex].frames[frameIndex].GetLastPoint());
                                    }
                                    if (eightBitObject != null)
                                    {
                                        eightBitObject.GetComponent<PixelObject>().LookAtCamera();
                                    }
                                    eightBitAnimator.SetInteger(ACTION_THUMB_ID, -1);
                                    eightBitAnimator.SetBool(MIRROR_ID, action.isMirrored);
                                    eightBitAnimator.SetBool(MUTE_IDLE_ID, true);
                                    eightBitAnimator.SetBool(IS_PASSING_ID, true);
                                    eightBitAnimator.SetTrigger(DO_PASS_ID);
                                }
                            }
                        }
                    }
                }
                // Facing and dribbling apply only while the player is still advancing. Otherwise
                // the else branch stops him and turns him toward `staticPlayerWhereToLook`.
                if (GetPathLength(frameIndex) > 0 && currentPercent < 1 && speed > 0)
                {
                    bool isPassing = false;
                    if (inEightBitMode)
                    {
                        // The flag is read from whichever animator is active. In eight-bit mode
                        // `eightBitAnimator` is dereferenced here, so it must exist.
                        isPassing = eightBitAnimator.GetBool(IS_PASSING_ID);
                    }
                    else
                    {
                        isPassing = animator.GetBool(IS_PASSING_ID);
                    }
                    if (!isPassing)
                    {
                        // With no orientation offset, the body eases toward a point one percent
                        // further along the path, and only once it is more than
                        // `quaternionThreshold` degrees off. With an offset, it snaps to look
                        // along the path and then rotates by the offset.
                        if (additionalRotation == 0)
                        {
                            // If it's not passing it is less worried with the player's pivoring foot and looks towards his courser faster
                            Quaternion quaternion = Quaternion.LookRotation(PointOnPath(frames[frameIndex].path, currentPercent + 0.01f, frames[frameIndex].pathLength) - this.transform.position);
                            if (Quaternion.Angle(this.transform.rotation, quaternion) > quaternionThreshold)
                            {
                                this.transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, quaternionLerp * Time.deltaTime);
                                if (eightBitObject != null)
                                {
                                    eightBitObject.GetComponent<PixelObject>().LookAtCamera();
                                }
                            }
                        }
                        else
                        {
                            this.transform.LookAt(PointOnPath(frames[frameIndex].path, currentPercent + 0.01f, frames[frameIndex].pathLength));
                            this.transform.Rotate(new Vector3(0, additionalRotation, 0));
                            if (eightBitObject != null)
                            {
                                eightBitObject.GetComponent<PixelObject>().LookAtCamera();
                            }
                        }
                    }
                    else
                    {
                        if (staticPlayerWhereToLook != Quaternion.identity)
                        {
                            this.transform.rotation = Quaternion.Slerp(transform.rotation, staticPlayerWhereToLook, quaternionLerp * Time.deltaTime);
                            if (eightBitObject != null)
                            {
                                eightBitObject.GetComponent<PixelObject>().LookAtCamera();
                            }
                        }
                    }
                    // The ball gets a spin impulse on each footstep event, and on every pass in
                    // eight-bit mode. The sign is reversed for a `Back`-facing player.
                    if (currentPossessedBall != null && (impulseBall || inEightBitMode))
                    {
                        impulseBall = false;
                        if (currentBodyOrientation == AnimatedObjectView.BodyOrientation.Back)
                        {
                            currentPossessedBall.PlayerImpulseBallTorque(impulseBallTorqueMultiplier * 1 * speed * playbackSpeed);
                        }
                        else
                        {
                            currentPossessedBall.PlayerImpulseBallTorque(impulseBallTorqueMultiplier * -1 * speed * playbackSpeed);
                        }
                    }
                }
                else
                {
                    // A blocking goalkeeper keeps his speed so the block animation is not cut off.
                    // Anyone else is stopped, turned toward the stored target and has ball spin
                    // cleared.
                    if (!isGoalkeeper || !animator.GetBool(IS_BLOCKING_ID))
                    {
                        this.currentSpeed = Vector2.zero;
                        if (staticPlayerWhereToLook != Quaternion.identity)
                        {
                            this.transform.rotation = Quaternion.Slerp(transform.rotation, staticPlayerWhereToLook, quaternionLerp * Time.deltaTime);
                            if (eightBitObject != null)
                            {
                                eightBitObject.GetComponent<PixelObject>().LookAtCamera();
                            }
                        }
                        if (currentPossessedBall != null)
                        {
                            currentPossessedBall.PlayerImpulseBallTorque(0);
                        }
                    }
                }
                // Keeps a possessed ball in front of the feet. The orientation offset is undone so
                // the ball stays ahead in the direction of travel, not the body's facing; `Back`
                // is exempt. The spot lies `speed × 0.1 + 1` ahead, so 1.5 at speed 5. The ball is
                // eased from its old position plus the player's movement, or snapped on the first
                // frame.
                if (currentPossessedBall != null)
                {
                    Vector3 directionVector = this.transform.forward;
                    Vector3 rotationVectorInverted = new Vector3(0, 1 * -1 * additionalRotation, 0);
                    if (currentBodyOrientation != AnimatedObjectView.BodyOrientation.Back)
                    {
                        directionVector = (Quaternion.Euler(rotationVectorInverted) * directionVector);

                    }
                    currentPossessedBall.currentSpeed = -currentSpeed;
                    Vector3 desiredDirection = transform.position + directionVector * ((speed) * 0.1f + 1f);
                    Vector3 ballInitialPos = currentPossessedBall.transform.position + movementVector;
                    if (desiredDirection != ballInitialPos && !isInitialFrame)
                    {
                        currentPossessedBall.transform.position = Vector3.Lerp(ballInitialPos, desiredDirection, ballLerpSpeed * Time.deltaTime);
                    }
                    else
                    {
                        currentPossessedBall.transform.position = desiredDirection;
                    }

                    currentPossessedBall.transform.LookAt(this.transform.position + directionVector * (1));
                }

                // Sampled after this pass's movement, so both `Update` and the next pass use the
                // speed for the current elapsed time.
                this.currentSpeed = frames[frameIndex].speedCurve.Evaluate(AnimatedBoard3DManager.instance.elapsedTime) * moveDirection;
            }
            // Once the path is complete, a pause ends the loop early instead of waiting out the
            // remaining frame time.
            if (currentPercent == 1 && isPaused)
            {
                break;
            }
            yield return new WaitForEndOfFrame();
        } while (AnimatedBoard3DManager.instance.elapsedTime < coroutineTotalTime);

        // A goalkeeper who stood still and is not blocking turns fully to his target (slerp
        // fraction 1), and any held ball is placed one unit ahead.
        if (GetPathLength(frameIndex) == 0 && isGoalkeeper && !animator.GetBool(IS_BLOCKING_ID))
        {
            this.currentSpeed = Vector2.zero;
            if (staticPlayerWhereToLook != Quaternion.identity)
            {
                this.transform.rotation = Quaternion.Slerp(transform.rotation, staticPlayerWhereToLook, 1f);
                if (eightBitObject != null)
                {
                    eightBitObject.GetComponent<PixelObject>().LookAtCamera();
                }
            }
            if (currentPossessedBall != null)
            {
                Vector3 directionVector = this.transform.forward;
                Vector3 rotationVectorInverted = new Vector3(0, 1 * -1 * additionalRotation, 0);
                if (currentBodyOrientation != AnimatedObjectView.BodyOrientation.Back)
                {
                    directionVector = (Quaternion.Euler(rotationVectorInverted) * directionVector);

                }
                currentPossessedBall.currentSpeed = -currentSpeed;
                currentPossessedBall.transform.position = transform.position + directionVector * (1);
                currentPossessedBall.transform.LookAt(this.transform.position + directionVector * (1));
            }
        }
        // Ends exactly on the curve's final speed and the path's last point, whatever distance the
        // per-update steps reached.
        this.currentSpeed = frames[frameIndex].speedCurve.Evaluate(coroutineTotalTime) * moveDirection;
        this.transform.position = frames[frameIndex].GetLastPoint();
        // After a block starts, the coroutine keeps running, with `isMoving` still true, until the
        // catch animation releases the idle mute. This wait is skipped when a rebound follows on
        // the next frame.
        if (gkBlocksOnFrame)
        {
            this.animator.SetBool(IS_PERFORMING_ACTION_ID, true);
            StartBlockAction(GetGKBlockAnimationOnFrame(frameIndex), frameIndex, additionalRotation);
            if (!gkWillRebound)
            {
                yield return StartCoroutine(CatchBallWaitToFinishCoroutine());
            }
        }
        this.isMoving = false;
        // A ball passed on this frame is still travelling, so its moving flag is left set.
        if (currentPossessedBall && !currentPossessedBall.IsPassedOnFrame(frameIndex))
        {
            currentPossessedBall.isMoving = false;
        }
        if (gkBlocksOnFrame && currentPossessedBall != null)
        {
            currentPossessedBall.currentSpeed = Vector2.zero;
            currentPossessedBall.StopMovement();
        }
    }

    public void DoPass()
    {
        // Releases the ball unless the rig's animator has `ignoreEvents` set. In eight-bit mode it
        // releases regardless of that flag.
        if (currentPossessedBall)
        {
            if (!animator.GetBool("ignoreEvents") || inEightBitMode)
            {
                currentPossessedBall.FreeFromPlayer();
                currentPossessedBall = null;
            }
        }

    }

    /// <summary>
    /// Clears the passing flag that blocks facing updates in the coroutine, on both animators.
    /// </summary>
    public void PassFinished()
    {
        this.animator.SetBool(IS_PASSING_ID, false);
        if (eightBitAnimator != null)
        {
            eightBitAnimator.SetBool(IS_PASSING_ID, false);
        }

    }
    /// <summary>
    /// Resets action, passing, mute and moving parameters on both animators so a stopped player
    /// falls back to idle.
    /// </summary>
    public override void StopMovement()
    {
        base.StopMovement();
        this.animator.SetBool(MUTE_IDLE_ID, false);
        this.animator.SetBool(MUTE_IDLE_VARIATION_ID, false);
        this.animator.SetInteger(ACTION_ID, -1);
        this.animator.SetBool(PERFORMING_ACTION_ID, false);
        this.animator.SetBool(IS_PASSING_ID, false);
        this.animator.SetBool(IS_MOVING_ID, false);
        if (eightBitAnimator != null)
        {
            eightBitAnimator.SetBool(MUTE_IDLE_ID, false);
            eightBitAnimator.SetBool(MUTE_IDLE_VARIATION_ID, false);
            eightBitAnimator.SetInteger(ACTION_ID, -1);
            eightBitAnimator.SetBool(PERFORMING_ACTION_ID, false);
            eightBitAnimator.SetBool(IS_PASSING_ID, false);
            eightBitAnimator.SetBool(IS_MOVING_ID, false);
        }
    }

    /// <summary>
    /// Waits one frame so the block trigger has been taken up, then waits until the active animator
    /// clears "muteIdle". In eight-bit mode without a sprite animator it continues at once. It then
    /// zeroes the player's speed.
    /// </summary>
    IEnumerator CatchBallWaitToFinishCoroutine()
    {
        yield return 0;
        if (!inEightBitMode)
        {
            do
            {
                yield return new WaitForEndOfFrame();
            } while (animator.GetBool("muteIdle"));
        }
        else
        {
            if (eightBitAnimator != null)
            {
                do
                {
                    yield return new WaitForEndOfFrame();
                } while (eightBitAnimator.GetBool("muteIdle"));
            }
        }
        currentSpeed = Vector2.zero;
    }
    void StartBlockAction(AnimationAction blockAction, int frameIndex, float additionalRotation = 0)
    {
        // The mirror parameter follows the side-step direction. `SetupFrame` and `SetFrame` skip
        // their own mirror write while a block is running.
        this.animator.SetBool("isMirrored", isMovingRight);
        // Reads the entry for the next frame, which exists whenever `GKBlocksOnFrame` was true for
        // this frame and the arrays match the frame count.
        if (possessedBallOnBeginningOfFrame[frameIndex + 1] != null)
        {
            this.GetComponent<HoldBall>().Setup(possessedBallOnBeginningOfFrame[frameIndex + 1], 0, 0);
        }
        if (blockAction != null && blockAction.type != AnimationAction.ACTION_TYPE.UNSET && !string.IsNullOrEmpty(blockAction.animationStateName))
        {
            // The action's state name is used as the name of a trigger parameter on both
            // animators.
            animator.SetTrigger(blockAction.animationStateName);
            if (this.eightBitAnimator != null)
            {
                eightBitAnimator.SetTrigger(blockAction.animationStateName);
            }
        }
        if (eightBitAnimator != null)
        {
            eightBitAnimator.SetFloat(BODY_BLOCK_ANGLE, isMovingRight ? 90 : -90);
        }
        // Only a goalkeeper who moves on this frame is turned, over 0.3 s, toward the ball that
        // arrives next frame. The possessed ball is preferred and the missed ball is the fallback;
        // with neither, the block runs without turning. Reaching this point requires `blockAction`
        // to be non-null, because it is dereferenced below.
        if (frames[frameIndex].pathLength > 0)
        {
            Animated3DBall ball = possessedBallOnBeginningOfFrame[frameIndex + 1];
            if (ball == null)
            {
                ball = missedBallOnBeginningOfFrame[frameIndex + 1];
            }
            if (ball == null)
            {
                return;
            }
            if (blockAction.ActionFrameSetup.ballOffsetDirection == AnimationActionSetup.OFFSET_DIRECTION.TO_DESTINATION)
            {
                Quaternion quaternion = Quaternion.LookRotation(ball.frames[frameIndex].path[0] - transform.position);
                StartCoroutine(GoalKeeperBlockLookAtBall(quaternion));
            }
            else
            {
                // The facing is perpendicular to the run, made with `Vector3.up`. It is flipped
                // when it points along the ball's travel, so the keeper faces the side the ball
                // comes from.
                Vector3 runningDirection = (frames[frameIndex].GetLastPoint() - frames[frameIndex].path[0]).normalized;
                Vector3 ballDirection = ball.frames[frameIndex].GetLastPoint() - ball.frames[frameIndex].path[0];
                Vector3 cross = Vector3.Cross(runningDirection, Vector3.up);
                if (Vector3.Dot(cross, ballDirection) > 0)
                {
                    cross = -cross;
                }
                Quaternion quaternion = Quaternion.LookRotation(cross);
                StartCoroutine(GoalKeeperBlockLookAtBall(quaternion));
            }
        }

    }
    /// <summary>
    /// Each update slerps from the current rotation by elapsed/0.3, which converges faster than a
    /// linear turn. The loop ends once the fraction reaches 1 or the rotation already equals the
    /// target.
    /// </summary>
    IEnumerator GoalKeeperBlockLookAtBall(Quaternion finalRotation)
    {
        float timeCount = 0f;
        float totalTime = 0.3f;
        while (true)
        {
            timeCount += Time.deltaTime;
            if (timeCount > totalTime)
            {
                timeCount = totalTime;
            }
            transform.rotation = Quaternion.Slerp(transform.rotation, finalRotation, timeCount / totalTime);
            if (eightBitObject != null)
            {
                eightBitObject.GetComponent<PixelObject>().LookAtCamera();
            }
            if (timeCount >= totalTime || transform.rotation == finalRotation)
            {
                break;
            }
            yield return 0;
        }
    }
    public bool mayHaveBlockOnFrame(int frameIndex)
    {
        // The goalkeeper part holds when a different ball is held at the start of the next frame
        // and that ball moves on this frame. The missed-ball part does not check `isGoalkeeper`.
        bool mayHaveBlock = isGoalkeeper && possessedBallOnBeginningOfFrame.Length > frameIndex + 1 && possessedBallOnBeginningOfFrame[frameIndex + 1] != null && possessedBallOnBeginningOfFrame[frameIndex] != possessedBallOnBeginningOfFrame[frameIndex + 1] && possessedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex].pathLength > 0;
        mayHaveBlock |= missedBallOnBeginningOfFrame.Length > frameIndex + 1 && missedBallOnBeginningOfFrame[frameIndex + 1] != null && missedBallOnBeginningOfFrame[frameIndex] != missedBallOnBeginningOfFrame[frameIndex + 1] && missedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex].pathLength > 0;
        // Narrows the candidate: a missed ball counts only if nobody holds it next frame. The ball
        // must also have been held by some player at the start of this frame, or no block is
        // reported.
        if (mayHaveBlock)
        {
            Animated3DBall ball = possessedBallOnBeginningOfFrame[frameIndex + 1];
            if (ball == null)
            {
                ball = missedBallOnBeginningOfFrame[frameIndex + 1];
                if (ball != null && ball.possessingPlayerOnBeginningOfFrame[frameIndex + 1] != null)
                {
                    ball = null;
                }
            }
            if (ball == null)
            {
                mayHaveBlock = false;
            }
            else
            {
                if (ball.possessingPlayerOnBeginningOfFrame[frameIndex] == null)
                {
                    mayHaveBlock = false;
                }
            }
        }
        return mayHaveBlock;
    }

    public override void SetFrame(int frameIndex, bool isPlaying = false)
    {
        base.SetFrame(frameIndex, isPlaying);
        // The holdsBall pose and the facing are set before the ball is placed, because the
        // placement uses `transform.forward`.
        bool isHoldingBall = IsHoldingBallOnBegginingOfFrame(frameIndex);
        this.animator.SetBool("holdsBall", isHoldingBall);
        SetLookDirection(frameIndex, isPlaying);
        if (possessedBallOnBeginningOfFrame[frameIndex] != null)
        {
            possessedBallOnBeginningOfFrame[frameIndex].gameObject.SetActive(true);
            // When scrubbing, the ball is parked ahead of the player at `(speed × 0.1 +
            // SPORT_DISTANCE_MULTIPLIER) × modelScale`. At speed 0 and scale 1 that is exactly the
            // multiplier, and a NaN speed uses the multiplier alone.
            if (!isPlaying)
            {
                possessedBallOnBeginningOfFrame[frameIndex].currentSpeed = currentSpeed;
                Vector3 desiredDirection = transform.position + transform.forward * ((float.IsNaN(currentSpeed.magnitude)) ? 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER : (currentSpeed.magnitude) * 0.1f + 1f * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER) * modelScale;
                possessedBallOnBeginningOfFrame[frameIndex].transform.position = desiredDirection;
                possessedBallOnBeginningOfFrame[frameIndex].StopMovement();
            }
            // A player holding a ball is fed as a non-goalkeeper to both animators, including the
            // real goalkeeper.
            this.animator.SetBool(IS_GOALKEEPER_ID, false);
            if (eightBitAnimator != null)
            {
                eightBitAnimator.SetBool(IS_GOALKEEPER_ID, false);
            }

        }
        else
        {
            if (isGoalkeeper)
            {
                // When scrubbing into a goalkeeper frame, the rig jumps straight to the goalkeeper
                // movement state if the goalkeeper flag was off, instead of blending into it.
                if (!isPlaying && !animator.GetBool(IS_GOALKEEPER_ID))
                    animator.Play("Movements GK");

                this.animator.SetBool(IS_GOALKEEPER_ID, true);
                if (eightBitAnimator != null)
                {
                    eightBitAnimator.SetBool(IS_GOALKEEPER_ID, true);
                }
            }
        }
        // Sets if it's passing or not
        this.animator.SetBool(IS_PASSING_ID, false);
        if (!animator.GetBool(Animated3DPlayer.IS_BLOCKING_ID))
        {
            animator.SetBool(MIRROR_ID, objectView.m_FrameList[frameIndex].m_IsActionMirrored);
        }
        if (eightBitAnimator != null)
        {
            eightBitAnimator.SetBool(IS_PASSING_ID, false);
            eightBitAnimator.SetBool(MIRROR_ID, objectView.m_FrameList[frameIndex].m_IsActionMirrored);
        }
        // Runs after the passing and mirror resets, so the action thumbnail's mirror value is the
        // one that remains.
        RefreshActionThumb();

        if (eightBitObject != null)
        {
            eightBitObject.GetComponent<PixelObject>().LookAtCamera();
        }
    }

    /// <summary>
    /// Works on `AnimatedBoard3DManager.currentFrame`, not a parameter. Goalkeepers return at once.
    /// </summary>
    public void RefreshActionThumb()
    {
        if (isGoalkeeper)
        {
            return;
        }
        bool shouldMuteDefaultIdle = false;
        // While stopped on a frame that has an action, the action is previewed as a frozen
        // thumbnail, and the default idle then stays untouched because `shouldMuteDefaultIdle` is
        // set.
        if (!AnimatedBoard3DManager.instance.isPlaying && frames[AnimatedBoard3DManager.currentFrame].currentFrameAnimationAction != null && frames[AnimatedBoard3DManager.currentFrame].currentFrameAnimationAction.type != AnimationAction.ACTION_TYPE.UNSET)
        {
            float fullDelayTime = frames[AnimatedBoard3DManager.currentFrame].currentFrameAnimationAction.ActionFrameSetup.delayTime + frames[AnimatedBoard3DManager.currentFrame].currentFrameAnimationAction.ActionFrameSetup.GetAntecipationTime;
            // Thumbnail time is anticipation / (delay + anticipation); a delay of 0.3 with
            // anticipation 0.1 gives 0.25. Results of exactly 0 or 1 are shown at 0.5.
            float normalizedAntecipationTime = fullDelayTime > 0 ? frames[AnimatedBoard3DManager.currentFrame].currentFrameAnimationAction.ActionFrameSetup.GetAntecipationTime / (fullDelayTime) : 0;
            animator.SetFloat(ACTION_THUMB_NORMALIZED_TIME_ID, (normalizedAntecipationTime == 0 || normalizedAntecipationTime == 1) ? 0.5f : normalizedAntecipationTime);
            animator.SetInteger(ACTION_THUMB_ID, (int)frames[AnimatedBoard3DManager.currentFrame].currentFrameAnimationAction.type);
            animator.SetTrigger(SHOW_ACTION_THUMB_ID);
            animator.SetBool(MIRROR_ID, frames[AnimatedBoard3DManager.currentFrame].isCurrentActionMirred);
            if (eightBitAnimator != null)
            {
                eightBitAnimator.SetFloat(ACTION_THUMB_NORMALIZED_TIME_ID, (normalizedAntecipationTime == 0 || normalizedAntecipationTime == 1) ? 0.5f : normalizedAntecipationTime);
                eightBitAnimator.SetInteger(ACTION_THUMB_ID, (int)frames[AnimatedBoard3DManager.currentFrame].currentFrameAnimationAction.type);
                eightBitAnimator.SetTrigger(SHOW_ACTION_THUMB_ID);
                eightBitAnimator.SetBool(MIRROR_ID, frames[AnimatedBoard3DManager.currentFrame].isCurrentActionMirred);
            }
            shouldMuteDefaultIdle = true;
            // On frames after the first, the held ball is lifted to its initial height for the
            // frame plus the manipulator's minimum height.
            if (possessedBallOnBeginningOfFrame[AnimatedBoard3DManager.currentFrame] != null && AnimatedBoard3DManager.currentFrame > 0)
            {
                float initialHeight = possessedBallOnBeginningOfFrame[AnimatedBoard3DManager.currentFrame].GetInitialHeightForFrame(AnimatedBoard3DManager.currentFrame);
                possessedBallOnBeginningOfFrame[AnimatedBoard3DManager.currentFrame].ballManipulator.SetHeight(initialHeight + possessedBallOnBeginningOfFrame[AnimatedBoard3DManager.currentFrame].ballManipulator.minHeight);
            }
        }
        if (!shouldMuteDefaultIdle)
        {
            animator.SetFloat(ACTION_THUMB_NORMALIZED_TIME_ID, 0);
            animator.SetInteger(ACTION_THUMB_ID, -1);
            animator.SetBool("muteIdle", AnimatedBoard3DManager.instance.isPlaying);
            animator.SetBool("muteDefaultIdle", false);
            if (eightBitAnimator != null)
            {
                eightBitAnimator.SetFloat(ACTION_THUMB_NORMALIZED_TIME_ID, 0);
                eightBitAnimator.SetInteger(ACTION_THUMB_ID, -1);
                eightBitAnimator.SetBool("muteIdle", AnimatedBoard3DManager.instance.isPlaying);
                eightBitAnimator.SetBool("muteDefaultIdle", false);
            }
            // Speed 0 on the current state is taken as a frozen clip, and idle is restarted. This
            // check runs only while stopped.
            if (animator.GetCurrentAnimatorStateInfo(-1).speed == 0 && !AnimatedBoard3DManager.instance.isPlaying)
            {
                if (!isGoalkeeper)
                {
                    animator.Play("standard_idle");

                }
                else
                {
                    animator.Play("goalkeeper_idle");
                }
            }
            if (inEightBitMode)
            {
                if (eightBitAnimator.GetCurrentAnimatorStateInfo(-1).speed == 0 && !AnimatedBoard3DManager.instance.isPlaying)
                {
                    if (!isGoalkeeper)
                    {
                        eightBitAnimator.Play("standard_idle");

                    }
                    else
                    {
                        eightBitAnimator.Play("goalkeeper_idle");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses where a player looks on a frame, in order: a ball arriving next frame, a ball
    /// leaving this frame, a missed ball on a block, then a standing player's free angle or nearest
    /// other ball, else the start of the next path. Whatever is chosen is stored in
    /// `staticPlayerWhereToLook`. The body turns at once only while scrubbing.
    /// </summary>
    void SetLookDirection(int frameIndex, bool isPlaying = false)
    {
        if (animator.GetBool(IS_BLOCKING_ID))
        {
            return;
        }
        // Reset first so a frame where no branch applies leaves the coroutine without a turn
        // target.
        staticPlayerWhereToLook = Quaternion.identity;
        if (frameIndex != frames.Count - 1 && possessedBallOnBeginningOfFrame[frameIndex + 1] != null && possessedBallOnBeginningOfFrame[frameIndex] != possessedBallOnBeginningOfFrame[frameIndex + 1] && possessedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex].isInField && possessedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex].isInField)
        {
            Quaternion quaternion = Quaternion.LookRotation(possessedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex].path[0] - transform.position);
            staticPlayerWhereToLook = quaternion;
            if (!isPlaying)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, 1);
            }
        }
        else if (frameIndex != frames.Count - 1 && possessedBallOnBeginningOfFrame[frameIndex] != null && possessedBallOnBeginningOfFrame[frameIndex] != possessedBallOnBeginningOfFrame[frameIndex + 1])
        {
            Quaternion quaternion = Quaternion.LookRotation(possessedBallOnBeginningOfFrame[frameIndex].frames[frameIndex].GetLastPoint() - transform.position);
            staticPlayerWhereToLook = quaternion;
            if (!isPlaying)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, 1);
            }
        }
        else if (GKBlocksOnFrame(frameIndex) && frameIndex != frames.Count - 1 && missedBallOnBeginningOfFrame[frameIndex + 1] != null)
        {
            // Reads a missed ball for the next frame; a block without one falls through.
            Quaternion quaternion = Quaternion.LookRotation(missedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex].path[0] - transform.position);

            staticPlayerWhereToLook = quaternion;
            if (!isPlaying)
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, 1);
            }
        }
        else if ((frameIndex != frames.Count - 1 || (!isPlaying && !AnimatedBoard3DManager.instance.isExportingVideo)) && (frames[frameIndex].pathLength <= 1 || frameIndex == frames.Count - 1))
        {
            if (objectView.m_FrameList[frameIndex].m_BodyOrientation == AnimatedObjectView.BodyOrientation.FreeAngle)
            {
                Quaternion quaternion = Quaternion.identity * Quaternion.Euler(0, objectView.m_FrameList[frameIndex].m_Angle, 0);
                staticPlayerWhereToLook = quaternion;
                if (!isPlaying)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, 1);
                }
            }
            else
            {
                // Uses `GetClosestBall`, which prefers moving balls and measures to where each
                // ball ends the frame.
                Animated3DBall ball = GetClosestBall(frames[frameIndex].path[0], frameIndex);
                if (ball != null)
                {
                    if (ball == possessedBallOnBeginningOfFrame[frameIndex])
                    {
                        if (isPlaying)
                        {
                            // If playing ignore
                            return;
                        }
                        else
                        {
                            // Try to look at last frame's ball instead
                            if (frameIndex > 0)
                            {
                                SetLookDirection(frameIndex - 1, isPlaying);
                            }
                        }
                    }
                    else
                    {
                        Quaternion quaternion = Quaternion.LookRotation(ball.frames[frameIndex].path[0] - transform.position);
                        staticPlayerWhereToLook = quaternion;
                        if (!isPlaying)
                        {
                            transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, 1);
                        }
                    }
                }
                else
                {
                    Quaternion quaternion = Quaternion.identity * Quaternion.Euler(0, objectView.m_FrameList[frameIndex].m_Angle, 0);
                    staticPlayerWhereToLook = quaternion;
                    if (!isPlaying)
                    {
                        transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, 1);
                    }
                }
            }
        }
        else if (!isPlaying && !AnimatedBoard3DManager.instance.isExportingVideo)
        {
            Quaternion quaternion = Quaternion.LookRotation(frames[frameIndex + 1].path[0] - transform.position);
            quaternion *= Quaternion.Euler(0, AnimatedObjectView.BodyOrientationRotation[(int)objectView.m_FrameList[frameIndex].m_BodyOrientation], 0);
            currentAdditionalRotation = AnimatedObjectView.BodyOrientationRotation[(int)objectView.m_FrameList[frameIndex].m_BodyOrientation];
            transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, (isPlaying) ? quaternionLerp * Time.deltaTime : 1);
        }
    }

    /// <summary>
    /// Calls with `isPlaying` at its default false, so the rotation is applied immediately.
    /// </summary>
    public void RefreshLookAt()
    {
        SetLookDirection(AnimatedBoard3DManager.currentFrame);
    }
    public void blockTouch()
    {

    }

    public void blockFinished()
    {

    }
    /// <summary>
    /// Start of the ball that arrives next frame, held or missed. Falls back to the player's own
    /// start point when no ball arrives.
    /// </summary>
    Vector3 GetIncomingBalllPosition(int frameIndex)
    {

        if (possessedBallOnBeginningOfFrame[frameIndex + 1] != null)
        {
            return possessedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex].path[0];
        }
        if (missedBallOnBeginningOfFrame[frameIndex + 1] != null)
        {
            return missedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex].path[0];
        }
        return frames[frameIndex].path[0];
    }
    /// <summary>
    /// The arriving ball's movement between the start of this frame and the start of the next.
    /// Requires frame `frameIndex + 1` to exist in both the array and the ball's frames.
    /// </summary>
    Vector3 GetIncomingBalllDirectionVector(int frameIndex)
    {
        if (possessedBallOnBeginningOfFrame[frameIndex + 1] != null)
        {
            return possessedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex + 1].path[0] - possessedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex].path[0];
        }
        if (missedBallOnBeginningOfFrame[frameIndex + 1] != null)
        {
            return missedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex + 1].path[0] - missedBallOnBeginningOfFrame[frameIndex + 1].frames[frameIndex].path[0];
        }
        return frames[frameIndex].path[0];
    }
    /// <summary>
    /// Scans forward from `frameIndex` to the first frame where the player moves or passes, and
    /// returns the run direction or the pass direction. It falls back to the current facing.
    /// </summary>
    public Vector3 GetNextForwardDirection(int frameIndex)
    {
        for (int i = frameIndex; i < frames.Count; i++)
        {
            if (GetPathLength(i) > 0)
            {
                return frames[i].GetStartingForwardDirection();
            }
            else if (possessedBallOnBeginningOfFrame[i] && possessedBallOnBeginningOfFrame[i].IsPassedOnFrame(i))
            {
                return (possessedBallOnBeginningOfFrame[i].frames[i].GetLastPoint() - possessedBallOnBeginningOfFrame[i].frames[i].path[0]).normalized;
            }
        }
        return transform.forward;
    }

    public bool PassOnFrame(int frameIndex)
    {
        Animated3DBall ball = possessedBallOnBeginningOfFrame[frameIndex];
        return ball != null && ball.IsPassedOnFrame(frameIndex);
    }
    /// <summary>
    /// A block on frame i is stored on frame i+1's data, so the last frame never reports one.
    /// </summary>
    public bool GKBlocksOnFrame(int frameIndex)
    {
        return isGoalkeeper && frameIndex + 1 < frames.Count && frames[frameIndex + 1].HasGKBlockAction();
    }
    /// <summary>
    /// Reads the frame's own data. The bounds check lets the coroutine ask about `frameIndex + 1`
    /// on the last frame.
    /// </summary>
    public bool GKReboundsOnFrameStart(int frameIndex)
    {
        return isGoalkeeper && frameIndex < frames.Count && frames[frameIndex].HasGKReboundAction();
    }
    public AnimationAction GetGKBlockAnimationOnFrame(int frameIndex)
    {
        if (isGoalkeeper && frameIndex + 1 < frames.Count)
        {
            return frames[frameIndex + 1].currentGKBlockAction;
        }
        return null;
    }
    public float GKBlockDurationOnFrame(int frameIndex)
    {
        if (isGoalkeeper && frameIndex + 1 < frames.Count)
        {
            return frames[frameIndex + 1].GetCurrentGKActionDuration();
        }
        return 0;
    }
    /// <summary>
    /// True when the ball is passed this frame and the dot product of the player's and the ball's
    /// starting directions is below 0.2. Without a ball the dot defaults to 1, and the result is
    /// false.
    /// </summary>
    public bool MovesAwayFromPass(int frameIndex)
    {
        Animated3DBall ball = possessedBallOnBeginningOfFrame[frameIndex];

        float movingDirection = ball ? Vector3.Dot(frames[frameIndex].GetStartingForwardDirection(), ball.frames[frameIndex].GetStartingForwardDirection()) : 1;
        return ball != null && ball.IsPassedOnFrame(frameIndex) && movingDirection < 0.2f;
    }

    public bool IsHoldingBallOnBegginingOfFrame(int frameIndex)
    {
        // Holding comes either from a block on this frame that ends holding the ball, or from an
        // action on this frame that starts holding it.
        if ((this.frames[frameIndex].currentGKBlockAction != null && this.frames[frameIndex].currentGKBlockAction.ActionFrameSetup.holdsBallInTheEnd) || (this.frames[frameIndex].currentFrameAnimationAction != null && this.frames[frameIndex].currentFrameAnimationAction.ActionFrameSetup.holdsBallInTheBeginning))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Goalkeeper only. The distance limit is 17.5, halved when he holds a ball, and times 1.25 or
    /// 1.5 for model scales 2 or 3; a held ball at scale 2 gives 10.9375. The run must reverse the
    /// previous direction (dot below -0.85) and stay within the backward speed cap.
    /// </summary>
    public bool MovesBackwardsOnFrame(int frameIndex)
    {
        if (!isGoalkeeper)
        {
            return false;
        }
        float maxDistance = BACKWARDS_MOVEMENT_MAX_DISTANCE;
        if (possessedBallOnBeginningOfFrame[frameIndex])
        {
            maxDistance *= 0.5f;
        }
        if (modelScale == 2)
        {
            maxDistance *= 1.25f;
        }
        else if (modelScale == 3)
        {
            maxDistance *= 1.5f;
        }
        // The recursive check on the previous frame stops two backpedalling frames in a row. It
        // recurses back to frame 1 at most.
        return (frameIndex > 0 && Vector3.Dot(frames[frameIndex].GetStartingForwardDirection(), frames[frameIndex - 1].GetStartingForwardDirection()) < -0.85f && GetPathLength(frameIndex) <= maxDistance && GetMoveSpeed(frameIndex) <= MAX_BACKWARD_SPEED && !MovesBackwardsOnFrame(frameIndex - 1));
    }

    public Frame GetCurrentPlayerFrame()
    {
        return frames[AnimatedBoard3DManager.currentFrame];
    }
    /// <summary>
    /// Non-player views count as the adult male model. The result indexes
    /// `TeamModel.PLAYER_3D_SCALE_TO_MALE` elsewhere in this class.
    /// </summary>
    public TeamModel.PLAYER_3D_MODEL GetPlayerModel()
    {
        PlayerView view = objectView as PlayerView;
        if (view == null)
        {
            return TeamModel.PLAYER_3D_MODEL.ADULT_MALE;
        }
        return ((PlayerModel)view.m_ObjectModel).m_TeamModel.m_3dModel;

    }
    public Frame GetPreviousPlayerFrame()
    {
        // Returns null on the first frame.
        if (AnimatedBoard3DManager.currentFrame > 0)
        {
            return frames[AnimatedBoard3DManager.currentFrame - 1];
        }
        return null;
    }
    #endregion

    #endregion

    #region Utils
    /// <summary>
    /// Creates the sprite only once, parents it at the player's origin, and takes its sprite
    /// animator as `eightBitAnimator`.
    /// </summary>
    void InstantiateEightBitPrefab()
    {
        if (this.eightBitObject == null)
        {
            this.eightBitObject = GameObject.Instantiate(Board3DManager.instance.eightBitPlayerPrefab);
            if (this.eightBitObject != null)
            {
                this.eightBitObject.transform.parent = this.transform;
                this.eightBitObject.transform.localPosition = Vector3.zero;
                this.eightBitObject.GetComponent<PixelObject>().StartUp(this);
                this.eightBitAnimator = this.eightBitObject.GetComponent<PixelObject>().spriteAnimController;
            }
        }
    }

    public void SetEightBitMode(bool active)
    {
        // The rig's animator is toggled before anything else. `inEightBitMode` and the visible
        // objects change only when both the sprite and `normalModeObjects` exist.
        this.animator.enabled = !active;
        if (active && this.eightBitObject == null)
        {
            InstantiateEightBitPrefab();
        }
        if (eightBitObject != null && normalModeObjects != null)
        {
            this.inEightBitMode = active;
            foreach (GameObject obj in normalModeObjects)
            {
                obj.SetActive(!active);
            }
            this.eightBitObject.SetActive(active);
        }
        // While stopped on an animated board, the current frame is re-applied so pose, ball
        // placement, facing and thumbnail match the newly active animator.
        if (BoardManager.IsCurrentBoardAnimated() && !AnimatedBoard3DManager.instance.isPlaying)
        {
            this.SetFrame(AnimatedBoard3DManager.currentFrame);
        }
        // On entering eight-bit mode, a goalkeeper's rig is put into its movement state.
        if (active && isGoalkeeper)
        {
            animator.Play("Movements GK");
        }
    }
    #endregion
}
