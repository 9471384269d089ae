/*
 * Drives 3D playback of an animated board: it collects the 3D players, balls and props registered
 * through AddObject, prepares their per-frame data, heights and poses, and plays frames by giving
 * every active object the same duration so they all arrive together. InitializeAnimation must run
 * after the objects are added, and in an animated board view it runs its steps in a fixed order
 * before selecting frame 0. PlayFrameInterval steps through frames with PlaySingleFrame; each one
 * computes a shared time in SetupFrame, starts every object's move coroutine and waits until
 * nothing is moving. RecordVideo wraps a full playback in a video export, stamping captured frames
 * from a stopwatch and adjusting a saved slowdown factor to the measured frame rate. SetFrame and
 * the trail helpers keep trails, connectors, dialogs and UI in step with the current frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.U2D;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class AnimatedBoard3DManager : MonoBehaviour
{

    private const float TRAIL_DEFAULT_DURATION = 8f;
    public AnimationActionData actionDataReference;
    private static AnimatedBoard3DManager _instance;

    /// <summary>
    /// Lower bound, in seconds, on how long any played frame may last. It is read from the quality
    /// settings on every access, and GetLongestTime both returns it when no object needs time and
    /// raises shorter frames up to it.
    /// </summary>
    public static float MIN_FRAME_DURATION
    {
        get
        {
            return QualityDefines.Animations3DSettings.minFrameTime;
        }
    }
    [HideInInspector]
    public SelectionDisk selectionDisk;

    /// <summary>
    /// Filled by AddObject and emptied by CleanUp. GetAnimatedObjects returns this same list rather
    /// than a copy, so callers see later additions and removals.
    /// </summary>
    public List<Animated3DObject> animatedObjects = new List<Animated3DObject>();
    /// <summary>
    /// Props that are placed per frame but never moved along a path. They get frames, heights and
    /// rotations but take no part in timing or trails.
    /// </summary>
    private List<Static3DObject> staticObjects = new List<Static3DObject>();

    public AnimationClip bodyBlockClip;
    public AnimationClip scoopClip;

    /// <summary>
    /// True from the start of PlayFrameInterval until it finishes or StopAnimation runs.
    /// RecordVideo polls it to know when to stop capturing, and SetFrame passes it to each object.
    /// </summary>
    public bool isPlaying;
    public bool isExportingVideo;
    public static float SPORT_DISTANCE_MULTIPLIER = 1f;

    public Board3DFrame[] frames;	// Stores all the board 3d frames
    public static int currentFrame { get; private set; } 	// The current selected frame in the board 3d
    /// <summary>
    /// Set in InitializeObjectsFrames from the animated board. Every loop over frame indices and
    /// the clamp in SetFrame depend on it.
    /// </summary>
    public static int numberOfFrames; // Total number of frames in the 3d board

    /// <summary>
    /// Re-read from RemoteSettings, defaulting to true, at the start of each PlaySingleFrame and
    /// PlayFrameInterval.
    /// </summary>
    public static bool useRootRotation = true;
    /// <summary>
    /// Reset to zero for each played frame and advanced by scaled delta time only while playback is
    /// not paused.
    /// </summary>
    public float elapsedTime = 0f;
    /// <summary>
    /// Divisor applied to playback speed during export so the scene plays slower than real time
    /// while frames are captured. It is loaded from PlayerPrefs in Start and recomputed and saved
    /// after each export, clamped to the range 1 to 3.
    /// </summary>
    public static float VIDEO_QUALITY_FACTOR = 1f;
    [HideInInspector]
    public BoardExportManager.ExportAnimDestEnum exportDestination;
    /// <summary>
    /// Lazily finds the first manager in the scene and caches it. The lookup repeats on each access
    /// for as long as it finds none.
    /// </summary>
    public static AnimatedBoard3DManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<AnimatedBoard3DManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Prepares the shared animation action data before any Start or InitializeAnimation call can
    /// use it.
    /// </summary>
    void Awake()
    {
        actionDataReference.Initialize();
    }

    /// <summary>
    /// Restores the export slowdown factor saved by an earlier RecordVideo, so the first export of
    /// a session already uses the last measured value.
    /// </summary>
    public void Start()
    {
        if (PlayerPrefs.HasKey("QUALITY_FACTOR"))
        {
            VIDEO_QUALITY_FACTOR = PlayerPrefs.GetFloat("QUALITY_FACTOR");
        }
    }

    /// <summary>
    /// Builds the 3D scene state for the current board view. Objects must already be registered
    /// through AddObject, because each step loops over the animated and static lists.
    /// </summary>
    public void InitializeAnimation()
    {
        StrokesParent.ChangeTo3D();

        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            // Hide traditional player strokes so only 3D models are shown
            AnimatedBoardManager.m_CurrentAnimatedBoardView.HidePlayerStrokes();

            // SetSpeed before calling InitializeIdleAnimations !
            SetSpeed(AnimatedBoardManager.m_CurrentAnimatedBoardView.GetSpeedFactor());
            InitializeIdleAnimations();
            InitializeObjectsFrames();
            InitializeReceivedBalls();

            InitializeAutomaticAndPossibleActions();

            // InitializeBallHeight after InitializeIdleAnimations!
            InitializeBallsHeights();

            InitializeFrames();
            SetFrame(0);

            // Passing -1 as the previous frame makes every in-field trail on frame 0 start fresh,
            // because no earlier frame exists to continue from.
            SetTrailsForFrame(0, -1);
        }
        else
        {
            // A board without animation plays at normal speed and shows fixed poses instead of
            // idle animations and frame data.
            SetSpeed(1f);
            InitializePoses();
            InitializeBallsHeights();
        }

        InitializeStaticObjects();

        // Turning trails off first clears them, then turning them on reapplies colour, width and
        // lifetime from the board's trail list.
        SetTrailsActive(false);
        SetTrailsActive(true);
    }

    /// <summary>
    /// Sizes the frames array to the board's frame count, then lets each object build its own
    /// per-frame data. The array's elements are not filled here.
    /// </summary>
    void InitializeObjectsFrames()
    {
        numberOfFrames = AnimatedBoardManager.GetCurrentAnimatedBoardNumberOfFrames();
        frames = new Board3DFrame[numberOfFrames];

        for (int i = 0; i < animatedObjects.Count; i++)
        {
            animatedObjects[i].InitializeFrames();
        }

        for (int i = 0; i < staticObjects.Count; i++)
        {
            staticObjects[i].InitializeFrames();
        }
    }

    /// <summary>
    /// Only players take part. Other animated objects are skipped by the type test.
    /// </summary>
    void InitializeReceivedBalls()
    {
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i] is Animated3DPlayer)
                ((Animated3DPlayer)animatedObjects[i]).InitializeReceivedBalls();
        }
    }

    /// <summary>
    /// Asks each ball to adjust its paths for the given frame. SetupFrame calls this before
    /// measuring times, so path lengths are current when GetLongestTime reads them.
    /// </summary>
    void AdjustBallPaths(int frame)
    {
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i] is Animated3DBall)
                ((Animated3DBall)animatedObjects[i]).AdjustPathsForFrame(frame);
        }
    }

    /// <summary>
    /// For each player and each frame, works out the possible actions and whether an automatic one
    /// applies. When a setter returns true, the action stored on the board frame is reset to UNSET,
    /// so a stored choice does not override the automatic action.
    /// </summary>
    void InitializeAutomaticAndPossibleActions()
    {
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i] is Animated3DPlayer)
            {
                for (int j = 0; j < numberOfFrames; j++)
                {
                    bool goingToGetBall = false;

                    Animated3DPlayer player = animatedObjects[i] as Animated3DPlayer;
                    if (player.isGoalkeeper)
                    {
                        // Goalkeepers first get their possible blocks. The previous frame's path
                        // length is passed, or 0 for frame 0, which has no predecessor.
                        if (animatedObjects[i].frames[j].SetGKPossibleBlocksAndAutomaticBlock(player, j,
                            (j > 0) ? player.frames[j - 1].pathLength : 0,
                            animatedObjects[i].objectView.m_FrameList[j].m_3DGKBlockAction))
                        {
                            animatedObjects[i].objectView.m_FrameList[j].m_3DGKBlockAction = AnimationAction.ACTION_TYPE.UNSET;
                        }
                    }

                    // The neighbouring frames are null at either end of the sequence, so the first
                    // frame gets no previous frame and the last gets no next one.
                    if (animatedObjects[i].frames[j].SetPlayerPossibleActionsAndAutomaticAction(
                        (j > 0) ? animatedObjects[i].frames[j - 1] : null,
                        (j < numberOfFrames - 1) ? animatedObjects[i].frames[j + 1] : null,
                        animatedObjects[i].objectView.m_FrameList[j].m_3DAnimationAction,
                        animatedObjects[i].objectView.m_FrameList[j].m_IsActionMirrored,
                        goingToGetBall))
                    {
                        animatedObjects[i].objectView.m_FrameList[j].m_3DAnimationAction = AnimationAction.ACTION_TYPE.UNSET;
                        // The mirror flag is cleared together with the action, so a mirror setting
                        // cannot outlive the action it applied to.
                        animatedObjects[i].objectView.m_FrameList[j].m_IsActionMirrored = false;
                    }
                }
            }
        }
    }

    void InitializeFrames()
    {
    }

    public void RefreshFrame(int index)
    {
    }

    void InitializeIdleAnimations()
    {
        GetComponent<IdleAnimationsController>().InitializeIdleAnimations();
    }

    /// <summary>
    /// Used only for boards without animation. Each player takes a single static pose instead of
    /// per-frame animation.
    /// </summary>
    void InitializePoses()
    {
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i] is Animated3DPlayer)
            {
                ((Animated3DPlayer)animatedObjects[i]).InitializePose();
            }
        }
    }

    /// <summary>
    /// Passes the eight-bit display flag to players only. Balls and props are left unchanged.
    /// </summary>
    public void Set8bitMode(bool active)
    {
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i] is Animated3DPlayer)
            {
                ((Animated3DPlayer)animatedObjects[i]).SetEightBitMode(active);
            }
        }
    }

    /// <summary>
    /// Applies stored heights and angles. In an animated view, an object is only touched if its
    /// manipulator allows elevation angles during animation; in other views every object with a
    /// manipulator is touched.
    /// </summary>
    void InitializeBallsHeights()
    {
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i] is Animated3DBall)
            {
                // Balls compute their own height. Other objects set height and rotation through
                // their manipulator below.
                if (animatedObjects[i].GetComponent<Object3DManipulator>().allowElevationAngleOnAnimation
                    || !(BoardManager.m_CurrentBoardView is AnimatedBoardView))
                {
                    ((Animated3DBall)animatedObjects[i]).InitializeBallHeight();
                }
            }
            else
            {
                Object3DManipulator objectManipulator = animatedObjects[i].GetComponent<Object3DManipulator>();
                // Objects without a manipulator are skipped entirely.
                if (objectManipulator != null &&
                    (!(BoardManager.m_CurrentBoardView is AnimatedBoardView) || objectManipulator.allowElevationAngleOnAnimation))
                {
                    if (objectManipulator.allowElevation)
                    {
                        // In an animated view a negative stored height is treated as 3. For
                        // example, a height of -1 with a minHeight of 0.5 becomes SetHeight(3.5).
                        // Outside animated views the stored value is used as is.
                        float realHeight = (BoardManager.m_CurrentBoardView is AnimatedBoardView) ?
                            ((animatedObjects[i].objectView.m_Height < 0f) ? 3f : animatedObjects[i].objectView.m_Height) :
                            animatedObjects[i].objectView.m_Height;
                        objectManipulator.SetHeight(realHeight + objectManipulator.minHeight);
                    }

                    if (objectManipulator.allowRotation)
                    {
                        float realAngle = animatedObjects[i].objectView.m_Angle;

                        // In an animated view the angle of frame 0 replaces the object's base
                        // angle, so the scene starts in the orientation of the first frame.
                        if (BoardManager.m_CurrentBoardView is AnimatedBoardView && animatedObjects[i].objectView != null)
                            realAngle = animatedObjects[i].objectView.m_FrameList[0].m_Angle;

                        objectManipulator.SetRotation(realAngle);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the same height and angle rules as InitializeBallsHeights to props. Here no check
    /// for elevation during animation limits which objects are updated.
    /// </summary>
    void InitializeStaticObjects()
    {
        for (int i = 0; i < staticObjects.Count; i++)
        {
            Object3DManipulator objectManipulator = staticObjects[i].GetComponent<Object3DManipulator>();
            if (objectManipulator != null)
            {
                if (objectManipulator.allowElevation)
                {
                    float realHeight = (BoardManager.m_CurrentBoardView is AnimatedBoardView) ?
                        ((staticObjects[i].objectView.m_Height < 0f) ? 3f : staticObjects[i].objectView.m_Height) :
                        staticObjects[i].objectView.m_Height;
                    objectManipulator.SetHeight(realHeight + objectManipulator.minHeight);
                }

                if (objectManipulator.allowRotation)
                {
                    float realAngle = staticObjects[i].objectView.m_Angle;

                    if (BoardManager.m_CurrentBoardView is AnimatedBoardView && staticObjects[i].objectView != null)
                        realAngle = staticObjects[i].objectView.m_FrameList[0].m_Angle;

                    objectManipulator.SetRotation(realAngle);
                }
            }
        }
    }

    /// <summary>
    /// Returns to the 2D board and tears the 3D scene down. SetFrame runs first with clean set, so
    /// objects settle on the current frame without updating trails, connectors or the finger
    /// overlay.
    /// </summary>
    public void CleanUp()
    {
        SetFrame(currentFrame, true);
        animatedObjects.Clear();
        staticObjects.Clear();
        GetComponent<IdleAnimationsController>().CleanUp();

        StrokesParent.ChangeTo2D();

        // Walks the children from the end, so indexing stays valid while each child is handed to
        // Destroy.
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Registers a spawned 3D object under its board view. An Animated3DObject component takes
    /// precedence; a Static3DObject is used only when no animated one exists; a game object with
    /// neither is ignored.
    /// </summary>
    public void AddObject(GameObject gameObject, AnimatedObjectView objectView)
    {
        Animated3DObject animated3D = gameObject.GetComponent<Animated3DObject>();
        if (animated3D != null)
        {
            animatedObjects.Add(animated3D);
            animated3D.objectView = objectView;
            // Balls also keep the model's unique id, which links each ball to its board model.
            if (animated3D is Animated3DBall)
                ((Animated3DBall)animated3D).m_BallGuid = objectView.m_ObjectModel.m_UniqueId;
        }
        else
        {
            Static3DObject static3D = gameObject.GetComponent<Static3DObject>();
            if (static3D != null)
            {
                staticObjects.Add(static3D);
                static3D.objectView = objectView;
            }
        }
    }

    public static List<Animated3DObject> GetAnimatedObjects()
    {
        return instance.animatedObjects;
    }

    /// <summary>
    /// Finds the active object whose estimated minimum time for the frame is largest and makes that
    /// time the shared frame duration. It also sets that object's constraints, so its path is
    /// planned at its maximum speed.
    /// </summary>
    private float GetLongestTime(int frameIndex, bool forceDeacceleration)
    {
        Animated3DObject longestTimeObject = null;
        float longestTime = 0f;
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i].gameObject.activeSelf)
            {
                float minimumTime = animatedObjects[i].GetEstimatedMinimumFrameTotalTime(frameIndex);
                if (minimumTime > longestTime)
                {
                    longestTime = minimumTime;
                    longestTimeObject = animatedObjects[i];
                }
            }
        }

        // With no active objects, or when every estimate is 0 or less, no object is chosen and the
        // frame lasts the minimum duration.
        if (longestTimeObject == null)
        {
            return MIN_FRAME_DURATION;
        }

        // The object decelerates at the end when asked to or when it does not move on the next
        // frame. This requires frameIndex + 1 to be a valid index into its frames.
        bool isLast = forceDeacceleration ||
            longestTimeObject.frames[frameIndex + 1].pathLength == 0f;

        float initialSpeed = longestTimeObject.GetMaxSpeed(frameIndex);
        // The object is first constrained by its top speed, then its move time under that
        // constraint plus any extra time for actions on the frame becomes the duration.
        longestTimeObject.SetConstraint(MoveConstraint.Speed, initialSpeed, frameIndex, isLast, float.MaxValue);

        longestTime = longestTimeObject.GetMoveTime(frameIndex);
        longestTime += longestTimeObject.GetTotalAdditionalTimeForFrame(frameIndex);

        // A ball may not travel faster than its top speed. For example, a path length of 20 at a
        // modelScale of 2 and a top speed of 5 gives at least 2 seconds, which replaces a shorter
        // computed time.
        if (longestTimeObject is Animated3DBall)
        {
            float fastestAllowedTime = longestTimeObject.GetPathLength(frameIndex) / Animated3DObject.modelScale /
                    longestTimeObject.GetMaxSpeed();

            if (fastestAllowedTime > longestTime)
                longestTime = fastestAllowedTime;
        }

        // Frames that would be too short are stretched. The object is re-constrained to the
        // minimum time so its motion matches the returned duration.
        if (longestTime < MIN_FRAME_DURATION)
        {
            longestTimeObject.SetConstraint(MoveConstraint.Time, MIN_FRAME_DURATION, frameIndex, isLast, float.MaxValue);
            longestTime = MIN_FRAME_DURATION;
        }
        return longestTime;
    }

    /// <summary>
    /// Plans one frame for all active objects. Ball paths are adjusted, the shared duration is
    /// computed, the objects are moved to the frame, then each object is constrained to finish in
    /// that duration and sets up its own motion.
    /// </summary>
    private void SetupFrame(int frameIndex, bool forceDeacceleration = false, bool firstOfPlay = false)
    {
        AdjustBallPaths(frameIndex);

        float longestTime = GetLongestTime(frameIndex, forceDeacceleration);
        // Sincroniza o tempo de todos os objetos para ir pro mesmo lugar no mesmo tempo
        if (currentFrame != frameIndex)
        {
            SetFrame(frameIndex);
        }

        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i].gameObject.activeSelf)
            {
                // The same rule as in GetLongestTime, applied per object: decelerate when forced
                // to or when the next frame has no movement.
                bool isLast = forceDeacceleration ||
                    animatedObjects[i].frames[frameIndex + 1].pathLength == 0f;

                if (animatedObjects[i] is Animated3DPlayer)
                {
                    float receiverWaitingTime = float.MaxValue;

                    Animated3DPlayer player = (Animated3DPlayer)animatedObjects[i];

                    bool isBlocking = player.GKBlocksOnFrame(frameIndex);
                    bool passingLongBall = frameIndex < numberOfFrames ? player.PassOnFrame(frameIndex + 1) : false;

                    // A goalkeeper who blocks on this frame is never treated as ending its move,
                    // even when it has no movement on the next frame.
                    isLast &= !isBlocking;

                    if (isBlocking)
                    {
                        player.GKBlockDurationOnFrame(frameIndex);
                    }

                    // Every object gets the same time constraint, so all arrive at their next
                    // positions together.
                    animatedObjects[i].SetConstraint(MoveConstraint.Time,
                        longestTime,
                        frameIndex,
                        isLast,
                        receiverWaitingTime);
                }
                else
                {
                    animatedObjects[i].SetConstraint(MoveConstraint.Time, longestTime, frameIndex, isLast, float.MaxValue);
                }

                animatedObjects[i].SetupFrame(frameIndex, firstOfPlay);
            }
        }
    }

    /// <summary>
    /// Plays one frame: closes editing dialogs, plans the frame, starts every active object moving,
    /// then waits until all have stopped before moving on to the next frame.
    /// </summary>
    IEnumerator PlaySingleFrame(int frameIndex, bool forceDeacceleration = false, bool isFirstPlayFrame = false)
    {
        useRootRotation = RemoteSettings.GetBool("USEROOTROTATION", true);
        DialogController.Instance.CloseBodyOrientationDialog();
        DialogController.Instance.CloseBallManipulationDialog();
        DialogController.Instance.ClosePosesDialog();
        elapsedTime = 0f;

        SetupFrame(frameIndex, forceDeacceleration, isFirstPlayFrame);
       
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i].gameObject.activeSelf)
            {
                animatedObjects[i].DebugFrame(frameIndex);
                // Each move coroutine runs on its own object. StopAllCoroutines on this manager
                // does not end it, which is why StopAnimation also calls StopMovement.
                animatedObjects[i].StartCoroutine(animatedObjects[i].MoveThroughPathCoroutine(frameIndex, isFirstPlayFrame));
            }
        }

        // Polls once per rendered frame until no active object reports movement. Connectors and
        // elapsed time advance only while not paused.
        while (IsSomethingMoving())
        {
            yield return new WaitForEndOfFrame();

            if (!Animated3DObject.isPaused)
            {
                Board3DManager.instance.m_ConnectorViewer.UpdateConnectorsForAnimation(frameIndex);
                elapsedTime += Time.deltaTime * Animated3DObject.playbackSpeed;
            }
        }
        // After the move the next frame becomes current. SetFrame clamps this, so finishing the
        // last frame stays on the last frame.
        SetFrame(frameIndex + 1);
    }

    // REPRODUZ uma COLETÂNEA de frames (stepA, stepB, none)
    public IEnumerator PlayFrameInterval(int startFrame, int endFrame)
    {
        // Before playing, camera follow and cardboard views are reset to their targets, UI input
        // is disabled, trails are restarted and the selection disk fades out.
        useRootRotation = RemoteSettings.GetBool("USEROOTROTATION", true);
        DialogController.Instance.CloseBodyOrientationDialog();
        DialogController.Instance.CloseBallManipulationDialog();
        DialogController.Instance.ClosePosesDialog();
        TBOrbit orbit = Board3DManager.GetCurrentTBOrbit;
        if (orbit != null && orbit.followCamera)
        {
            orbit.ResetCameraParameters();
        }

        CardboardCamera3D cardboardCamera = Board3DManager.GetCurrentCardboardCamera;
        if (cardboardCamera != null)
        {
            cardboardCamera.ResetToTargetPosition(false);
        }

        // Set before the first yield, so a caller that starts this coroutine without waiting, as
        // RecordVideo does, already sees isPlaying as true when StartCoroutine returns.
        isPlaying = true;

        UIMaster.Instance.DisableFor3DAnimation();

        SetTrailsActive(false);
        SetTrailsActive(true);

        if (selectionDisk)
        {
            selectionDisk.FadeOut();
        }

        //ativa o FRAME DO STEPA (ONDE tava)
        SetFrame(startFrame);

        // The clear signal stays raised for exactly one rendered frame. Code that polls PlayerStep
        // during that frame sees it, and it is lowered again afterwards.
        PlayerStep.signalToClear = true;
        yield return 0;
        PlayerStep.signalToClear = false;

        // Toca cada frame
        if (endFrame < numberOfFrames)
        {
            // Plays frames startFrame to endFrame - 1, one after another. For example, startFrame
            // 0 and endFrame 4 plays frames 0 to 3; frame 0 is flagged as first and frame 3 is
            // forced to decelerate. If endFrame is not below numberOfFrames, no frame plays.
            for (int i = startFrame; i < endFrame; i++)
            {
                yield return StartCoroutine(PlaySingleFrame(i, endFrame == (i + 1), i == startFrame));
            }
        }

        if (selectionDisk)
        {
            selectionDisk.FadeIn();
        }

        // Playback state and UI are restored, trails are switched off and the board rests on
        // endFrame.
        isPlaying = false;
        UIMaster.Instance.EnableFor3DAnimation();

        SetTrailsActive(false);
        SetFrame(endFrame);
    }

    /// <summary>
    /// Only active game objects count, so a hidden object that is still flagged as moving cannot
    /// stall PlaySingleFrame.
    /// </summary>
    private bool IsSomethingMoving()
    {
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i].gameObject.activeSelf)
            {
                if (animatedObjects[i].isMoving)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Passes the pause state to every registered object, active or not.
    /// </summary>
    public void OnPaused(bool paused)
    {
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            animatedObjects[i].OnPaused(paused);
        }
    }

    public void SetFrame(int frame)
    {
        SetFrame(frame, false);
    }

    /// <summary>
    /// Makes a frame current in an animated view and moves every object and prop to it. In any
    /// other view the call does nothing except close the dialogs.
    /// </summary>
    public void SetFrame(int frame, bool clean)
    {
        DialogController.Instance.CloseBodyOrientationDialog();
        DialogController.Instance.CloseBallManipulationDialog();
        DialogController.Instance.ClosePosesDialog();
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            // The index is clamped to the valid range. With 5 frames, 7 becomes 4 and -1 becomes
            // 0.
            frame = Mathf.Clamp(frame, 0, numberOfFrames - 1);
            currentFrame = frame;

            AnimatedBoardManager.m_CurrentAnimatedBoardView.SelectBoardFrame(frame);

            for (int i = 0; i < animatedObjects.Count; i++)
            {
                animatedObjects[i].SetFrame(currentFrame, isPlaying);
            }

            for (int i = 0; i < staticObjects.Count; i++)
            {
                staticObjects[i].SetFrame(currentFrame);
            }

            // When clean is set, trails, connectors and the finger overlay are left as they are,
            // which CleanUp relies on while it tears the scene down.
            if (!clean)
            {
                SetTrailsForFrame(currentFrame, currentFrame - 1);
                Board3DManager.instance.m_ConnectorViewer.UpdateConnectorsForAnimation(currentFrame);
                Board3DManager.instance.m_GodfingerViewer.UpdateVisibilityForFrame(currentFrame);
            }
            UIMaster.Instance.menu3D.animation3DController.SetFrameIndicator(currentFrame);
        }
    }

    /// <summary>
    /// Playback speed is static and shared by every animated object. Trail lifetimes are divided by
    /// it when trails are set up.
    /// </summary>
    public void SetSpeed(float speed)
    {
        Animated3DObject.playbackSpeed = speed;
    }

    /// <summary>
    /// Ends any playback at once. StopAllCoroutines stops this manager's coroutines, including
    /// PlayFrameInterval and a running RecordVideo, while StopMovement halts the coroutines running
    /// on each object. Trails, UI and cameras are then restored.
    /// </summary>
    public void StopAnimation()
    {
        isPlaying = false;
        if (selectionDisk != null && selectionDisk.isActiveAndEnabled)
            selectionDisk.FadeIn();
        StopAllCoroutines();
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            animatedObjects[i].StopMovement();
        }

        SetTrailsActive(false);
        UIMaster.Instance.EnableFor3DAnimation();

        TBOrbit orbit = Board3DManager.GetCurrentTBOrbit;
        if (orbit != null && orbit.followCamera)
        {
            orbit.ResetCameraParameters();
        }

        CardboardCamera3D cardboardCamera = Board3DManager.GetCurrentCardboardCamera;
        if (cardboardCamera != null)
        {
            cardboardCamera.ResetToTargetPosition(false);
        }
    }

    /// <summary>
    /// Sets the export destination to mail and records with a null path.
    /// </summary>
    public void RecordVideoForEmail()
    {
        exportDestination = BoardExportManager.ExportAnimDestEnum.ExportAnimToMail;
        StartCoroutine(RecordVideo(null));
    }

    /// <summary>
    /// Captures the whole animation as video. It sizes the output, plays the animation slowed by
    /// VIDEO_QUALITY_FACTOR while appending frames with timestamps scaled back to real time, pads
    /// one second of still frames before and after, and then recalculates the factor from the
    /// measured frame rate.
    /// </summary>
    public IEnumerator RecordVideo(string path)
    {
        // Prepare UI
        float fpsAverageFromThisExport = 0f;
        float avgFrameCount = 0f;
        // This local counter of exported frames hides the static currentFrame inside this method.
        // It numbers each captured image and is passed to FinishRecording as the total.
        int currentFrame = 0;
        UIMaster.Instance.HideForCapture();
        long totalTime = 0;
        long additionalTime = 0;
        long lastFrameTime = 0;
        Camera activeCamera = Board3DManager.CurrentCameraGameObject.GetComponent<Camera>();
        activeCamera.GetComponent<TapRecognizer>().enabled = false;
        Stopwatch stopwatch = new Stopwatch();

        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));

        bool wasOverviewEnable = UIMaster.Instance.threeDUI.isOverviewEnabled;
        // While the debug canvas is shown, the overview is forced on and the canvas is drawn by
        // the 3D UI camera. Both are restored after export.
        if (Main.Instance.debugCanvas.activeInHierarchy)
        {
            UIMaster.Instance.threeDUI.isOverviewEnabled = true;
            Main.Instance.debugCanvas.GetComponent<Canvas>().worldCamera
                = UIMaster.Instance.threeDUI.uiCamera;
        }

        yield return null;
        int vWidth;
        int vHeight;

        // In eight-bit mode the pixel-perfect camera is switched off for capture, and its
        // reference resolution sets the video size.
        if (Board3DManager.instance.inEightBitMode)
        {
            PixelPerfectCamera pixelPerfectCamera = activeCamera.GetComponent<PixelPerfectCamera>();
            GoogleAnalyticsHelper.LogEvent("ExportVideo8b");
            if (pixelPerfectCamera != null)
            {
                pixelPerfectCamera.enabled = false;

                vWidth = pixelPerfectCamera.refResolutionX;
                vHeight = pixelPerfectCamera.refResolutionY;

                // Widths are rounded down to a multiple of 16. For example, 1000 minus 1000 % 16
                // (8) gives 992.
                vWidth -= vWidth % 16;
            }
            else
            {
                QualityDefines.GetHorizontalVideoExportSizeHeight3D(out vHeight);
                vWidth = (int)(vHeight * Camera.main.aspect);
                vWidth -= vWidth % 16;
            }
        }
        else
        {

            QualityDefines.GetHorizontalVideoExportSizeHeight3D(out vHeight);

            vWidth = (int)(vHeight * Camera.main.aspect);
            vWidth -= vWidth % 16;
        }

        // Playback is slowed by the quality factor for the whole capture. FinishRecording
        // multiplies the speed back by the factor in effect at that point.
        Animated3DObject.playbackSpeed /= VIDEO_QUALITY_FACTOR;
        UIMaster.Instance.menu3D.animation3DController.gameObject.SetActive(false);
        bool addNames = Board3DManager.IsPlayerNamesActive();

        activeCamera.GetComponent<GestureRecognizer>().enabled = true;

        BoardExportManager.ExportAnim_StartVideo(
            vWidth, vHeight,
            path,
            BoardExportManager.BestNameForFile(BoardManager.m_CurrentBoardView.m_BoardName),
            exportDestination,
            activeCamera,
            addNames);

        // Waits two seconds after starting the video export, then rewinds to frame 0 before
        // capture begins.
        yield return new WaitForSeconds(2.0f);

        SetFrame(0);

        isExportingVideo = true;

        yield return null;
        // vsync is switched off and the target frame rate set to the export rate while capturing.
        // Both original values are saved here and restored after capture.
        int vsync = QualitySettings.vSyncCount;
        int originalFrameRate = Application.targetFrameRate;
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = AnimatedBoardManager.m_PLayExportFPS;

        // One second of the still first frame comes first. With an export rate of 30 the
        // timestamps are 0, 33, 66 and so on up to 966 ms, which is why additionalTime then grows
        // by 1000.
        for (int i = 0; i < AnimatedBoardManager.m_PLayExportFPS; ++i)
        {
            // Waits while the exporter holds the frame lock, so a frame is appended only once the
            // previous append has released it.
            while (BoardExportManager.ExportAnim_AppendFrameLocked())
                yield return null;
            BoardExportManager.ExportAnim_AddCurrentFrame(totalTime + i * 1000 / AnimatedBoardManager.m_PLayExportFPS,
                                                            vWidth, vHeight, currentFrame++);
            yield return new WaitForEndOfFrame();
        }
        additionalTime += 1000;
        // Playback is started without waiting for it. The loop below captures frames concurrently
        // and ends when PlayFrameInterval clears isPlaying.
        StartCoroutine(PlayFrameInterval(0, numberOfFrames - 1));


        stopwatch.Start();
        while (isPlaying)
        {
            while (BoardExportManager.ExportAnim_AppendFrameLocked())
                yield return null;
            lastFrameTime = totalTime;
            // Dividing by the full factor matches the playback slowdown, e.g. a factor of 2.7
            // divides by 2.7; the stored factor is clamped to [1, 3] below.
            totalTime = (long)(stopwatch.ElapsedMilliseconds / VIDEO_QUALITY_FACTOR);
            // Each frame carries its own timestamp and the previous one, both shifted by the
            // one-second lead-in, so the exporter knows how long the previous image stays on
            // screen.
            BoardExportManager.ExportAnim_AddCurrentFrame(totalTime + additionalTime,
                                                            lastFrameTime + additionalTime,
                                                            vWidth, vHeight, currentFrame++);
            // Adds the instantaneous frame rate of each captured frame, so the average can be
            // computed once capture ends.
            fpsAverageFromThisExport += 1f / Time.deltaTime;
            ++avgFrameCount;
            yield return new WaitForEndOfFrame();
        }
        stopwatch.Stop();

        // One more second of the still final frame, stamped after the last played frame in even
        // steps of the export interval.
        for (int i = 0; i < AnimatedBoardManager.m_PLayExportFPS; ++i)
        {
            BoardExportManager.ExportAnim_AddCurrentFrame(
                                        totalTime + additionalTime + i * 1000 / AnimatedBoardManager.m_PLayExportFPS,
                                        vWidth, vHeight, currentFrame++);
        }

        while (BoardExportManager.ExportAnim_AppendFrameLocked())
            yield return null;

        additionalTime += 1000;

        QualitySettings.vSyncCount = vsync;
        Application.targetFrameRate = originalFrameRate;

        fpsAverageFromThisExport /= avgFrameCount;

        LogUtils.Log("Avg FPS on export: " + fpsAverageFromThisExport);
        // The target rate divided by the achieved rate estimates how much slower playback must run
        // to capture every frame. For example, a target of 30 with an average of 20 gives 1.5.
        float potentionalCorrectionFactor = AnimatedBoardManager.m_PLayExportFPS / fpsAverageFromThisExport;
        LogUtils.Log("New potentional correction factor: " + potentionalCorrectionFactor);

        if (potentionalCorrectionFactor < 1f)
            potentionalCorrectionFactor = 1f;
        else if (potentionalCorrectionFactor > 3f)
            potentionalCorrectionFactor = 3f;

        if (potentionalCorrectionFactor >= 1f && potentionalCorrectionFactor <= 3f)
        {
            // The current speed was divided by the old factor, and this rescales it as if it had
            // been divided by the new one. Tracing base speed 1, old factor 2 and new factor 1.5:
            // 0.5 during capture, 0.5 × 2 / 1.5 ≈ 0.667 here, and FinishRecording's × 1.5 restores
            // 1.
            Animated3DObject.playbackSpeed *= VIDEO_QUALITY_FACTOR / potentionalCorrectionFactor;
            VIDEO_QUALITY_FACTOR = potentionalCorrectionFactor;
            LogUtils.Log("New export correction factor: " + VIDEO_QUALITY_FACTOR);
            PlayerPrefs.SetFloat("QUALITY_FACTOR", VIDEO_QUALITY_FACTOR);
            PlayerPrefs.Save();
        }

        // The total duration passed on includes both padding seconds and the scaled playback time.
        FinishRecording(activeCamera, totalTime + additionalTime, currentFrame);
        isExportingVideo = false;
        if (Main.Instance.debugCanvas.activeInHierarchy)
        {
            UIMaster.Instance.threeDUI.isOverviewEnabled = wasOverviewEnable;
            Main.Instance.debugCanvas.GetComponent<Canvas>().worldCamera
                = UIUtils.uiCamera;
        }

        if (Board3DManager.instance.inEightBitMode)
        {
            PixelPerfectCamera pixelPerfectCamera = activeCamera.GetComponent<PixelPerfectCamera>();
            if (pixelPerfectCamera != null)
            {
                pixelPerfectCamera.enabled = true;
            }
        }
    }

    /// <summary>
    /// Restores playback speed and the UI hidden for capture, re-enables taps on the camera and
    /// finalises the video with its total time and frame count.
    /// </summary>
    void FinishRecording(Camera activeCamera, long totalTime, int totalFrames = -1)
    {
        Animated3DObject.playbackSpeed *= VIDEO_QUALITY_FACTOR;
        LogUtils.Log("Finished video, total time: " + totalTime);
        BoardManager.ShowActivity(false);
        UIMaster.Instance.ShowAfterCapture();
        UIMaster.Instance.menu3D.animation3DController.gameObject.SetActive(true);
        activeCamera.GetComponent<TapRecognizer>().enabled = true;
        BoardExportManager.ExportAnim_FinishVideoAndMoveToCameraRoll(totalTime, true, totalFrames);
    }

    void SetTrailsActive(bool active)
    {
        if (active)
        {
            ActivateTrails();
        }
        else
        {
            DeactivateTrails();
        }
    }

    /// <summary>
    /// Clears every player and ball trail and marks it disabled, so nothing is drawn until the
    /// trails are set up again.
    /// </summary>
    void DeactivateTrails()
    {
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i] is Animated3DPlayer)
            {
                var actuator = ((Animated3DPlayer)animatedObjects[i]).trailRenderer;
                actuator.Clear();
                actuator.disableTrail = true;
            }
            else if (animatedObjects[i] is Animated3DBall)
            {
                CustomTrail trail = animatedObjects[i].GetComponentInChildren<CustomTrail>(true);
                if (trail != null)
                {
                    trail.Clear();
                    trail.disableTrail = true;
                }
            }
        }
    }

    /// <summary>
    /// Configures trails from the board's trail list. An entry with the ball id applies to every
    /// ball in the ball table; any other entry applies to the player whose id matches it, if that
    /// player is in the player table.
    /// </summary>
    void ActivateTrails()
    {
        for (int i = 0; i < BoardManager.m_CurrentBoardView.m_Trails.trailList.Count; i++)
        {
            TrailView tv = BoardManager.m_CurrentBoardView.m_Trails.trailList[i];
            System.Guid tvguid = tv.targetObject;
            if (tvguid == TrailView.BALLS_GUID)
            {
                foreach (GameObject aBall in Board3DManager.ballsHash.Values)
                {
                    Animated3DBall actuator = aBall.GetComponent<Animated3DBall>();
                    if (actuator == null)
                        continue;
                    CustomTrail trail = actuator.GetComponentInChildren<CustomTrail>(true);
                    if (trail == null)
                        continue;

                    trail.Clear();
                    // Lifetime is scaled by playback speed, so a trail covers the same stretch of
                    // motion at any speed. For example, an 8 second duration at speed 2 lasts 4
                    // seconds.
                    trail.lifeTime = tv.GetDurationValue() / Animated3DObject.playbackSpeed;
                    trail.widths = new float[] { 1f, 0f };
                    // Balls in flight on the current frame get a trail at half strength; other
                    // balls get full strength.
                    trail.SetColor(tv.color, actuator.isFlyingOnFrame(currentFrame) ? 0.5f : 1f);
                    trail.enabled = tv.isVisible;
                    trail.disableTrail = false;
                }
            }
            else if (Board3DManager.playerHash.ContainsKey(tvguid))
            {
                Animated3DPlayer player = ((GameObject)Board3DManager.playerHash[tvguid]).GetComponent<Animated3DPlayer>();

                if (player != null)
                {
                    player.trailRenderer.Clear();
                    player.trailRenderer.lifeTime = tv.GetDurationValue() / Animated3DObject.playbackSpeed;
                    player.trailRenderer.widths = new float[] { 3f, 0f };
                    player.trailRenderer.SetColor(tv.color, 1f);
                    player.trailRenderer.enabled = tv.isVisible;
                    player.trailRenderer.disableTrail = false;
                }
            }
        }
    }

    /// <summary>
    /// Updates trails when moving from one frame to another. A trail is hidden for a frame where
    /// its object is off the field, and restarted when the object is on the field now but was off
    /// it before or no previous frame is given.
    /// </summary>
    void SetTrailsForFrame(int currentFrameIndex, int previousFrameIndex)
    {
        for (int i = 0; i < BoardManager.m_CurrentBoardView.m_Trails.trailList.Count; i++)
        {
            TrailView tv = BoardManager.m_CurrentBoardView.m_Trails.trailList[i];
            System.Guid tvguid = tv.targetObject;
            if (tvguid == TrailView.BALLS_GUID)
            {
                foreach (GameObject aBall in Board3DManager.ballsHash.Values)
                {
                    Animated3DBall actuator = aBall.GetComponent<Animated3DBall>();
                    if (actuator == null)
                        continue;
                    CustomTrail trail = actuator.GetComponentInChildren<CustomTrail>(true);
                    if (trail == null)
                        continue;
                    var compactTrail = trail;
                    // Frames beyond the object's own frame list are left as they are.
                    if (currentFrameIndex < actuator.frames.Count)
                    {
                        compactTrail.SetColor(tv.color, actuator.isFlyingOnFrame(currentFrameIndex) ? 0.5f : 1f);
                        if (!actuator.frames[currentFrameIndex].isInField)
                        {
                            compactTrail.Clear();
                            compactTrail.disableTrail = true;
                            compactTrail.DeactivateObject();
                        }
                        else if (previousFrameIndex == -1 || (previousFrameIndex > -1 && !actuator.frames[previousFrameIndex].isInField))
                        {
                            // Restarting here, with a tapering three-point width and a fresh
                            // lifetime, keeps an object that comes back onto the field from
                            // drawing a streak from its off-field position.
                            compactTrail.enabled = tv.isVisible;
                            compactTrail.SetColor(tv.color, actuator.isFlyingOnFrame(currentFrameIndex) ? 0.5f : 1f);
                            compactTrail.widths = new float[] { 1f, 0.5f, 0f };
                            compactTrail.lifeTime = tv.GetDurationValue() / Animated3DObject.playbackSpeed;
                            compactTrail.disableTrail = false;
                            compactTrail.Clear();
                        }
                    }
                }
            }
            else if (BoardManager.GetPlayerModelByGuid(tvguid) != null)
            {
                if (Board3DManager.playerHash == null ||
                    Board3DManager.playerHash.ContainsKey(tvguid))
                {
                    // Player trails are wider than ball trails (3 against 1) and always use full
                    // strength.
                    Animated3DPlayer player = ((GameObject)Board3DManager.playerHash[tvguid]).GetComponent<Animated3DPlayer>();
                    var compactTrail = player.trailRenderer;
                    if (currentFrameIndex < player.frames.Count)
                    {
                        if (!player.frames[currentFrameIndex].isInField)
                        {
                            compactTrail.Clear();
                            compactTrail.disableTrail = true;
                            compactTrail.DeactivateObject();
                        }
                        else if (previousFrameIndex == -1 || (previousFrameIndex > -1 && !player.frames[previousFrameIndex].isInField))
                        {
                            compactTrail.enabled = tv.isVisible;
                            compactTrail.SetColor(tv.color, 1f);
                            compactTrail.widths = new float[] { 3f, 0.5f, 0f };
                            compactTrail.lifeTime = tv.GetDurationValue() / Animated3DObject.playbackSpeed;
                            compactTrail.disableTrail = false;
                            compactTrail.Clear();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks all trails disabled without clearing them. Unlike DeactivateTrails, segments already
    /// drawn are kept.
    /// </summary>
    public void LetTrailsFinish()
    {
        for (int i = 0; i < animatedObjects.Count; i++)
        {
            if (animatedObjects[i] is Animated3DPlayer)
            {
                ((Animated3DPlayer)animatedObjects[i]).trailRenderer.disableTrail = true;
            }
            else if (animatedObjects[i] is Animated3DBall)
            {
                CustomTrail trail = animatedObjects[i].GetComponentInChildren<CustomTrail>(true);
                if (trail != null)
                {
                    trail.disableTrail = true;
                }
            }
        }
    }
}
