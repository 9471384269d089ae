/*
 * Holds one frame of an animated object's movement: its path points, the speed curve along them
 * and the animation actions, including goalkeeper blocks, played during it, linked to the
 * following frame through nextFrame. The two Set...AndAutomatic... methods pick actions from the
 * lists returned by actionDataReference. They keep an explicit choice while it is still allowed
 * and otherwise take the automatic candidate with the smallest priority number, and the player
 * version also writes its choice into the previous frame's next-action fields. GenerateCurve reads
 * the current, next and next-frame goalkeeper actions to shape timing, so actions should be set
 * before it runs. Path edits recompute pathLength through iTween.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class Frame
{
    public bool isInField;
    public bool isFlying;

    public float maxSpeed;

    public float moveTime;
    public Guid possessedBall;

    public List<Vector2> speedCurveKeys;

    public AnimationCurve speedCurve;

    public float antecipateEndTimeBy;
    public float totalTimeDebug;

    public AnimationAction currentFrameAnimationAction;
    public bool isCurrentActionMirred;

    public AnimationAction nextFrameAnimationAction;
    public bool isNextActionMirred;

    public List<AnimationAction> possibleActions;

    [Serializable]
    public class ActionTrigger
    {
        public AnimationAction action;
        public bool isMirrored;
        /// <summary>
        /// -1 is the default before GenerateCurve fills in a fraction of the frame's total time.
        /// </summary>
        public float doActionTimePercent = -1;
    }

    [Serializable]
    public class PartialActionTrigger
    {
        public AnimationAction action;
        public float normalizedTime;
    }

    public List<ActionTrigger> actionTriggers;

    public PartialActionTrigger partialActionTrigger;

    //gk
    [SerializeField]
    AnimationAction m_currentGKBlockAction;

    public List<AnimationAction> possibleGKBlockActions;

    public Frame nextFrame;

    /// <summary>
    /// In eight-bit mode an action carrying an eightBitFallback id is swapped for the fallback
    /// action, which is looked up once and cached on the action itself; otherwise the stored action
    /// is returned unchanged.
    /// </summary>
    public AnimationAction currentGKBlockAction
    {
        get
        {
            if (Board3DManager.instance.inEightBitMode &&
                m_currentGKBlockAction != null
                && m_currentGKBlockAction.eightBitFallback != AnimationAction.ACTION_TYPE.UNSET)
            {
                if (m_currentGKBlockAction.eightBitFallbackCache == null)
                {
                    m_currentGKBlockAction.eightBitFallbackCache = AnimatedBoard3DManager.instance.actionDataReference.GetActionForId(m_currentGKBlockAction.eightBitFallback);
                }
                return m_currentGKBlockAction.eightBitFallbackCache;
            }
            return m_currentGKBlockAction;
        }
        set
        {
            m_currentGKBlockAction = value;
        }
    }

    /// <summary>
    /// The block's anticipation time serves as its duration, or 0 when there is no block or its
    /// type is UNSET.
    /// </summary>
    public float GetCurrentGKActionDuration()
    {
        float actionDuration = 0;
        if (currentGKBlockAction != null && currentGKBlockAction.type != AnimationAction.ACTION_TYPE.UNSET)
        {
            actionDuration = currentGKBlockAction.ActionFrameSetup.GetAntecipationTime;
        }

        return actionDuration;
    }

    /// <summary>
    /// A block whose anticipation time is 0 counts as no block here.
    /// </summary>
    public bool HasGKBlockAction()
    {
        return GetCurrentGKActionDuration() > 0;
    }

    public bool HasGKReboundAction()
    {
        return GetCurrentGKActionDuration() > 0 && currentGKBlockAction.ActionFrameSetup.isGoalkeeperRebound;
    }

    /// <summary>
    /// Returns true when no valid block was assigned. That includes the case where the frame cannot
    /// hold a goalkeeper move at all, and then possibleGKBlockActions is set to null.
    /// </summary>
    public bool SetGKPossibleBlocksAndAutomaticBlock(Animated3DPlayer player,
        int frameIndex, float distanceToBall, AnimationAction.ACTION_TYPE currentAction = AnimationAction.ACTION_TYPE.UNSET)
    {
        bool missedBall = false;
        bool hasValidPossibleGKBlock = false;
        bool kicksBallOnNextFrame = false;
        bool mightHaveGKMoves = false;

        // Frame 0 never qualifies. Otherwise a block is possible when the ball possessed, or
        // failing that missed, at the start of this frame differs from the one at the previous
        // frame's start and that ball travelled during the previous frame.
        if (frameIndex > 0)
        {
            mightHaveGKMoves = (player.possessedBallOnBeginningOfFrame.Length > frameIndex &&
                player.possessedBallOnBeginningOfFrame[frameIndex] != null
                && player.possessedBallOnBeginningOfFrame[(frameIndex - 1)] != player.possessedBallOnBeginningOfFrame[frameIndex]) &&
                player.possessedBallOnBeginningOfFrame[frameIndex].frames[frameIndex - 1].pathLength > 0;

            mightHaveGKMoves = mightHaveGKMoves ||
                (player.missedBallOnBeginningOfFrame.Length > frameIndex &&
                player.missedBallOnBeginningOfFrame[frameIndex] != null
                && player.missedBallOnBeginningOfFrame[(frameIndex - 1)] != player.missedBallOnBeginningOfFrame[frameIndex]) &&
                player.missedBallOnBeginningOfFrame[frameIndex].frames[frameIndex - 1].pathLength > 0;
        }

        if (mightHaveGKMoves)
        {
            // The possessed ball takes precedence. A missed ball counts only when nobody holds it
            // at the start of this frame, and then it sets missedBall.
            Animated3DBall ballFound = player.possessedBallOnBeginningOfFrame[frameIndex];
            if (ballFound == null)
            {
                ballFound = player.missedBallOnBeginningOfFrame[frameIndex];
                if (ballFound != null)
                {
                    if (ballFound.possessingPlayerOnBeginningOfFrame[frameIndex] != null)
                    {
                        ballFound = null;
                    }
                    else
                    {
                        missedBall = true;
                    }
                }
            }
            if (ballFound == null)
            {
                mightHaveGKMoves = false;
            }
            else
            {
                // Only a ball that was held by someone at the start of the previous frame can lead
                // to a block.
                if (ballFound.possessingPlayerOnBeginningOfFrame[frameIndex - 1] == null)
                {
                    mightHaveGKMoves = false;
                }
            }
        }

        if (mightHaveGKMoves)
        {
            // Set when the ball held at this frame's start is not the one held at the next frame's
            // start and this ball moves during this frame.
            if (mightHaveGKMoves && !missedBall &&
               player.possessedBallOnBeginningOfFrame.Length > (frameIndex + 1) &&
                player.possessedBallOnBeginningOfFrame[(frameIndex + 1)] != player.possessedBallOnBeginningOfFrame[frameIndex] &&
                player.possessedBallOnBeginningOfFrame[frameIndex].frames[frameIndex].pathLength > 0)
            {
                kicksBallOnNextFrame = true;
            }
            possibleGKBlockActions = AnimatedBoard3DManager.instance.actionDataReference.GetPossibleGKBlock(
                distanceToBall,
                missedBall,
                player.MovesBackwardsOnFrame(frameIndex),
                frameIndex == 0, frameIndex == (player.frames.Count - 1),
                kicksBallOnNextFrame);
            // An explicit currentAction is kept only if it appears among the returned
            // possibilities; otherwise it is reset to UNSET below.
            foreach (AnimationAction action in possibleGKBlockActions)
            {
                if (action.type == currentAction)
                {
                    hasValidPossibleGKBlock = true;
                    break;
                }
            }
        }

        if (!mightHaveGKMoves)
        {
            possibleGKBlockActions = null;
            return true;
        }

        if (!hasValidPossibleGKBlock)
        {
            currentAction = AnimationAction.ACTION_TYPE.UNSET;
        }

        if (currentAction == AnimationAction.ACTION_TYPE.UNSET)
        {
            // Picks the automatic candidate with the smallest priority number. With priorities 3,
            // 1, 2 it ends on 1, and a tie keeps the earlier one because the comparison is strict.
            int currentPriority = int.MaxValue;

            foreach (AnimationAction action in possibleGKBlockActions)
            {
                if (action.CanGKActionBeSetAutomatically(distanceToBall, missedBall)
                    && action.priority < currentPriority //so we only check for lower priority actions
                    )
                {
                    currentGKBlockAction = action;
                    currentPriority = action.priority;
                    hasValidPossibleGKBlock = true;
                }
            }
        }
        else
        {
            // Resolves the explicit type to its action object through actionDataReference.
            currentGKBlockAction = AnimatedBoard3DManager.instance.actionDataReference.GetActionForId(currentAction);
        }

        return !hasValidPossibleGKBlock;
    }

    /// <summary>
    /// Same contract as the goalkeeper version, returning true when no valid action was found. Ball
    /// flags come from comparing possessedBall with the neighbouring frames, and an empty Guid
    /// means no ball.
    /// </summary>
    public bool SetPlayerPossibleActionsAndAutomaticAction(Frame previousFrame, Frame nextFrame,
        AnimationAction.ACTION_TYPE currentAction = AnimationAction.ACTION_TYPE.UNSET,
        bool isMirrored = false, bool isGKBlock = false)
    {
        int currentActionPriority = int.MaxValue;
        bool hasValidAction = false;
        bool kicksBallOnFrame = false;
        bool possessesBallBeforeFrame = false;
        bool possessesBallAfterFrame = false;
        bool willMoveOnFrame = false;
        bool hasMoveBefore = false;

        if (possessedBall != Guid.Empty)
        {
            kicksBallOnFrame = true;
        }
        willMoveOnFrame = pathLength > 0;

        if (previousFrame != null)
        {
            hasMoveBefore = previousFrame.pathLength > 0;
            if (possessedBall != Guid.Empty && previousFrame.possessedBall == possessedBall)
            {
                possessesBallBeforeFrame = true;
            }
        }
        // For example, if this and the previous frame both hold ball X and the next frame holds Y,
        // then before is true, after is false and kicksBallOnFrame is true because X is non-empty.
        if (nextFrame != null)
        {
            if (possessedBall != Guid.Empty && nextFrame.possessedBall == possessedBall)
            {
                possessesBallAfterFrame = true;
            }
        }

        //no previous frame means home
        possibleActions = AnimatedBoard3DManager.instance.actionDataReference.GetPossibleAnimationActions(possessesBallBeforeFrame, kicksBallOnFrame, possessesBallAfterFrame, hasMoveBefore, willMoveOnFrame,
            (previousFrame == null) || !previousFrame.isInField,
            nextFrame == null, isGKBlock);

        // An explicit currentAction survives only if it is among the possibilities, the same rule
        // as for goalkeeper blocks.
        foreach (AnimationAction action in possibleActions)
        {
            if (action.type == currentAction)
            {
                hasValidAction = true;
                break;
            }

        }

        if (!hasValidAction)
        {
            currentAction = AnimationAction.ACTION_TYPE.UNSET;
        }

        if (currentAction == AnimationAction.ACTION_TYPE.UNSET)
        {
            foreach (AnimationAction action in possibleActions)
            {
                if (action.canBeSetAutomatically
                    && action.priority < currentActionPriority //so we only check for lower priority actions
                    )
                {
                    currentFrameAnimationAction = action;
                    currentActionPriority = action.priority;
                    isCurrentActionMirred = isMirrored;
                    hasValidAction = true;
                }
            }
            // The chosen action and its mirroring are copied into the previous frame's next-action
            // fields so that frame's GenerateCurve can anticipate it. The previous frame's curve
            // therefore has to be generated after this call.
            if (currentFrameAnimationAction != null)
            {
                if (previousFrame != null)
                {
                    previousFrame.SetNextFrameAction(currentFrameAnimationAction);
                    previousFrame.isNextActionMirred = isMirrored;
                }
            }
        }
        else
        {
            currentFrameAnimationAction = AnimatedBoard3DManager.instance.actionDataReference.GetActionForId(currentAction);
            isCurrentActionMirred = isMirrored;

            if (currentFrameAnimationAction != null)
            {
                if (previousFrame != null)
                {
                    previousFrame.SetNextFrameAction(currentFrameAnimationAction);
                    previousFrame.isNextActionMirred = isMirrored;
                }
            }
        }

        return !hasValidAction;
    }

    public void SetCurrentAction(AnimationAction a_Set)
    {
        currentFrameAnimationAction = a_Set;
    }

    public void SetCurrentGKBlockAction(AnimationAction a_Set)
    {
        currentGKBlockAction = a_Set;
    }

    public void SetCurrentActionMirrored(bool mirrored)
    {
        isCurrentActionMirred = mirrored;
    }

    public void SetNextFrameActionMirrored(bool mirrored)
    {
        isNextActionMirred = mirrored;
    }

    public void SetNextFrameAction(AnimationAction a_Set)
    {
        nextFrameAnimationAction = a_Set;
    }

    public float normalizedHeightCurveMultiplier = 1;

    public AnimationCurve heightCurve;
    public bool normalizedHeightCurve;

    /// <summary>
    /// Builds speedCurve as speed over time within totalTime. It holds startingSpeed through the
    /// delay, reaches maxSpeed at a quarter of moveTime and holds it until three quarters. It then
    /// drops to finalSpeed at the end of moveTime and goes to endingSpeed at totalTime. It also
    /// rebuilds actionTriggers and partialActionTrigger from the current and next actions.
    /// </summary>
    public void GenerateCurve(float startingSpeed, float maxSpeed, float finalSpeed, float totalTime, float startingDelay, bool forceStop = false, float setAntecipationTimeTo = 0, bool stopOnAntecipation = false)
    {
        this.maxSpeed = maxSpeed;
        // moveTime is what remains after subtracting the current action's delay (or startingDelay
        // when there is no action), the goalkeeper delay and the anticipation of whatever plays
        // next. For example, totalTime 2, delay 0.3 and next anticipation 0.5 give moveTime 1.2.
        moveTime = totalTime - (currentFrameAnimationAction != null ? currentFrameAnimationAction.ActionFrameSetup.delayTime : startingDelay)
            - (currentGKBlockAction != null ? currentGKBlockAction.ActionFrameSetup.delayTime : 0)
            - (nextFrameAnimationAction != null ? nextFrameAnimationAction.ActionFrameSetup.GetAntecipationTime : 0)
            - (nextFrame != null && nextFrame.currentGKBlockAction != null ? nextFrame.currentGKBlockAction.ActionFrameSetup.GetAntecipationTime : 0) - setAntecipationTimeTo;
        float antecipationTime = setAntecipationTimeTo;
        float endingSpeed = finalSpeed;

        speedCurveKeys = new List<Vector2>();

        if (currentFrameAnimationAction != null && currentFrameAnimationAction.type != AnimationAction.ACTION_TYPE.UNSET)
        {
            startingDelay = currentFrameAnimationAction.ActionFrameSetup.delayTime;
            if (currentFrameAnimationAction.ActionFrameSetup.hasOutSpeed)
            {
                // Action speeds are scaled by SPORT_DISTANCE_MULTIPLIER and capped at maxSpeed.
                startingSpeed = Mathf.Min(currentFrameAnimationAction.ActionFrameSetup.outPlayerSpeed * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER, maxSpeed);
            }
        }

        if (currentGKBlockAction != null && currentGKBlockAction.type != AnimationAction.ACTION_TYPE.UNSET)
        {
            startingDelay += currentGKBlockAction.ActionFrameSetup.delayTime;
        }

        // The next action shapes the end of the curve only when its anticipation fits within
        // totalTime.
        if (nextFrameAnimationAction != null && nextFrameAnimationAction.type != AnimationAction.ACTION_TYPE.UNSET
            && nextFrameAnimationAction.ActionFrameSetup.GetAntecipationTime <= totalTime)
        {
            antecipationTime = nextFrameAnimationAction.ActionFrameSetup.GetAntecipationTime;
            if (nextFrameAnimationAction.ActionFrameSetup.hasInSpeed)
            {
                finalSpeed = Mathf.Min(maxSpeed, nextFrameAnimationAction.ActionFrameSetup.inPlayerSpeed * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER);
            }

            if (nextFrameAnimationAction.ActionFrameSetup.hasActionSpeed)
            {
                endingSpeed = Mathf.Min(maxSpeed, nextFrameAnimationAction.ActionFrameSetup.actionSpeed * AnimatedBoard3DManager.SPORT_DISTANCE_MULTIPLIER);
            }
        }

        // A goalkeeper block in the next frame overrides the next action's anticipation and brings
        // the object to a full stop before it.
        if (nextFrame != null && nextFrame.currentGKBlockAction != null && nextFrame.currentGKBlockAction.type != AnimationAction.ACTION_TYPE.UNSET
            && nextFrame.currentGKBlockAction.ActionFrameSetup.GetAntecipationTime <= totalTime)
        {
            antecipationTime = nextFrame.currentGKBlockAction.ActionFrameSetup.GetAntecipationTime;
            finalSpeed = endingSpeed = 0;
        }

        if (forceStop)
        {
            endingSpeed = 0;
        }

        startingSpeed = Mathf.Min(maxSpeed, startingSpeed);
        // With the example above, the keys are (0,s), (0.3,s), (0.6,max), (1.2,max) and
        // (1.5,final), plus (2,ending) because 1.5 differs from 2.
        speedCurveKeys.Add(new Vector2(0, startingSpeed));

        if (startingDelay > 0)
        {
            speedCurveKeys.Add(new Vector2(startingDelay, startingSpeed));
        }

        if (moveTime > 0)
        {
            speedCurveKeys.Add(new Vector2(startingDelay + (moveTime * 0.25f), maxSpeed));
            speedCurveKeys.Add(new Vector2(startingDelay + (moveTime * 0.75f), maxSpeed));
            speedCurveKeys.Add(new Vector2(startingDelay + moveTime, finalSpeed));
            // Adds a drop to zero 0.01 after the move ends, so speed falls almost at once instead
            // of easing toward totalTime.
            if (stopOnAntecipation && finalSpeed != 0)
            {
                endingSpeed = 0;
                speedCurveKeys.Add(new Vector2(startingDelay + moveTime + 0.01f, endingSpeed));
            }
        }

        // Skipped when the move ends exactly at totalTime, which avoids two keys at the same time.
        if (totalTime != (startingDelay + moveTime))
        {
            speedCurveKeys.Add(new Vector2(totalTime, endingSpeed));
        }
        // The trigger list is reused across calls, so it is cleared first; it stays null until a
        // trigger is needed.
        if (this.actionTriggers != null)
        {
            this.actionTriggers.Clear();
        }

        if (nextFrameAnimationAction != null && nextFrameAnimationAction.type != AnimationAction.ACTION_TYPE.UNSET
            && antecipationTime > 0)
        {
            if (this.actionTriggers == null)
            {
                this.actionTriggers = new List<ActionTrigger>();
            }
            // Fires the next action when its anticipation begins. With totalTime 2 and
            // anticipation 0.5, that is at 0.75 of the frame. These fractions are finite only for
            // a non-zero totalTime.
            actionTriggers.Add(new ActionTrigger
            {
                action = nextFrameAnimationAction,
                doActionTimePercent = (totalTime - antecipationTime) / totalTime,
                isMirrored = isNextActionMirred,
            });
        }

        if (currentFrameAnimationAction != null && currentFrameAnimationAction.type != AnimationAction.ACTION_TYPE.UNSET
    && currentFrameAnimationAction.ActionFrameSetup.GetAntecipationTime == 0)
        {
            if (this.actionTriggers == null)
            {
                this.actionTriggers = new List<ActionTrigger>();
            }
            // An action without anticipation fires right after the starting delay, for example at
            // 0.3 / 2 = 0.15.
            actionTriggers.Add(new ActionTrigger
            {
                action = currentFrameAnimationAction,
                doActionTimePercent = startingDelay / totalTime,
                isMirrored = isCurrentActionMirred,
            });
        }

        this.partialActionTrigger = null;
        // An action with both anticipation and a delay gets a partial trigger instead. Its
        // normalizedTime is anticipation over delay plus anticipation, for example 0.2 / (0.3 +
        // 0.2) = 0.4.
        if (currentFrameAnimationAction != null && currentFrameAnimationAction.type != AnimationAction.ACTION_TYPE.UNSET
            && currentFrameAnimationAction.ActionFrameSetup.GetAntecipationTime > 0
            && startingDelay > 0)
        {
            float trueAnimationTime = startingDelay + currentFrameAnimationAction.ActionFrameSetup.GetAntecipationTime;

            this.partialActionTrigger = new PartialActionTrigger
            {
                action = this.currentFrameAnimationAction,
                normalizedTime = currentFrameAnimationAction.ActionFrameSetup.GetAntecipationTime / trueAnimationTime,
            };
        }


        // Keys are sorted by time before the curve is built because the computed times need not be
        // ascending, for instance when startingDelay exceeds totalTime. Keys with equal time
        // compare as 0, and List.Sort does not keep their order.
        speedCurveKeys.Sort(Vector2Comparer);
        this.totalTimeDebug = totalTime;
        speedCurve = AnimationCurveExtensions.GenerateFromPoints(speedCurveKeys);
    }

    //***** Paths region - Switching from Curve Path to iTween Path

    public Vector3[] path;
    public float pathLength;

    /// <summary>
    /// Assumes the path has at least one point.
    /// </summary>
    public Vector3 GetLastPoint()
    {
        return path[(path.Length - 1)];
    }

    /// <summary>
    /// Copies into an array one element longer and appends, so each call allocates a new array.
    /// </summary>
    public void AddPointToEnd(Vector3 point)
    {
        Vector3[] newPointArray = new Vector3[path.Length + 1];
        for (int i = 0; i < path.Length; i++)
        {
            newPointArray[i] = path[i];
        }
        newPointArray[path.Length] = point;

        path = newPointArray;
        pathLength = iTween.PathLength(path);
    }

    /// <summary>
    /// A single-point path becomes a two-point path ending at point, while longer paths have their
    /// last point overwritten.
    /// </summary>
    public void SetLastPoint(Vector3 point)
    {
        if (path.Length > 1)
        {
            path[path.Length - 1] = point;
        }
        else
        {
            path = new Vector3[] { path[0], point };
        }

        this.pathLength = iTween.PathLength(path);
    }

    /// <summary>
    /// For a single-point path, replace overwrites that point and zeroes the length. Without
    /// replace, point is prepended and the old point becomes the end.
    /// </summary>
    public void SetFirstPoint(Vector3 point, bool replace = false)
    {
        if (path.Length > 1)
        {
            path[0] = point;
            this.pathLength = iTween.PathLength(path);
        }
        else if (replace)
        {
            path[0] = point;
            this.pathLength = 0;
        }
        else
        {
            path = new Vector3[] { point, GetLastPoint() };
            this.pathLength = iTween.PathLength(path);
        }
    }

    /// <summary>
    /// Inserts point at index and shifts later points up by one. index must lie between 0 and
    /// path.Length, and path.Length appends.
    /// </summary>
    public void AddPoint(Vector3 point, int index)
    {

        Vector3[] newPointArray = new Vector3[path.Length + 1];
        for (int i = 0; i < newPointArray.Length; i++)
        {
            if (i == index)
            {
                newPointArray[i] = point;
            }
            else if (i < index)
            {
                newPointArray[i] = path[i];
            }
            else
            {
                newPointArray[i] = path[i - 1];
            }
        }

        path = newPointArray;

        this.pathLength = iTween.PathLength(path);
    }

    /// <summary>
    /// Returns the zero vector for fewer than two points, otherwise the unit direction of the first
    /// segment. Unity's normalized also yields zero when the first two points coincide.
    /// </summary>
    public Vector3 GetStartingForwardDirection()
    {
        if (this.path.Length <= 1)
        {
            return UnityEngine.Vector3.zero;
        }
        return (path[1] - path[0]).normalized;
    }

    /// <summary>
    /// Orders speed keys by time (x) only and ignores speed.
    /// </summary>
    private int Vector2Comparer(Vector2 value1, Vector2 value2)
    {
        if (value1.x < value2.x)
        {
            return -1;
        }
        if (value1.x > value2.x)
        {
            return 1;
        }
        return 0;
    }
}
