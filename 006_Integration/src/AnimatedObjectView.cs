/*
 * Keeps, for one board object on an animated board, a list of per-frame states: position, angle,
 * in-field flag, body orientation, possessed ball and the ink stroke leading to the next frame.
 * For playback it also keeps a buffer of points sampled along those strokes. Edits such as
 * dropping the object, drawing a path stroke over it or deleting a frame change one frame and then
 * pass the change on: CalculateFrame copies state from a neighbouring frame,
 * CreateStrokeToNextFrame rebuilds the straight link to the next frame, and
 * RecalculateAngleForFrames refreshes cached facing angles. PrepareToPlay fills m_PlayBufferList
 * one animation frame at a time, PlayRenderFrame places the object from one buffer entry, and
 * ClearPlayBuffer empties the buffer. The current frame, the frame count and the ink overlay are
 * read from the static AnimatedBoardManager, so these calls need a current animated board.
 * float.MaxValue marks an angle that is missing or not yet computed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using TPInk = TaldeLin.Prancheta.TPInk;

public class AnimatedObjectView : ObjectView
{
    /// <summary>
    /// Factor that turns the radians returned by Math.Atan2 into degrees. Every use here also
    /// multiplies by -1, so a step of (1, 1) gives 45° from Atan2 and is stored as -45.
    /// </summary>
    private static double m_RadToDeg = 180.0 / Math.PI;
    /// <summary>
    /// Turns path-angle computation for play-buffer entries in PrepareToPlay on or off. It is
    /// initialised to true and not assigned anywhere in this class.
    /// </summary>
    private static bool m_CalculatePathAngle = true;

    /// <summary>
    /// Degrees added to a path angle for each body orientation, indexed by the enum's integer value
    /// in GetBodyRotationForPathAngle. The order must match BodyOrientation (Front 0, Back 180,
    /// RightFoot -90, LeftFoot 90, FreeAngle 0). A new enum member without a matching entry would
    /// index past the end of this array.
    /// </summary>
    public static float[] BodyOrientationRotation = {0, 180, -90, 90, 0};

    /// <summary>
    /// Its integer values index BodyOrientationRotation. On a frame with no outgoing stroke,
    /// FreeAngle makes the frame use its own m_Angle minus 90 instead of a direction computed from
    /// a stroke.
    /// </summary>
    public enum BodyOrientation
    {
        Front,
        Back,
        RightFoot,
        LeftFoot,
        FreeAngle
    }

    /// <summary>
    /// One entry per animation frame, with the list index equal to the board's frame index. It is
    /// created only for animated objects, so every frame method here needs a_Animated to have been
    /// true.
    /// </summary>
    public List<AnimatedPlayerFrameModel> m_FrameList;
    /// <summary>
    /// Sampled playback points that PrepareToPlay appends, a fixed count per animation frame.
    /// PlayRenderFrame indexes this list by play step, not by animation frame.
    /// </summary>
    public List<AnimatedPlayerPlayBuffer> m_PlayBufferList;
    /// <summary>
    /// Set when a frame is loaded or the object is dropped in the field. It is cleared when leaving
    /// the field leaves no in-field frame before the current one. While it is false, the path-angle
    /// calculators return float.MaxValue.
    /// </summary>
    public bool m_AddedToAnimation;
    public bool m_Animated;

    /// <summary>
    /// Taken from the model's movable flag at construction. An object that is not movable gets no
    /// link strokes and rejects user path strokes, and dropping it moves the leading run of frames
    /// as one.
    /// </summary>
    public bool m_NotMovable;

    /// <summary>
    /// Set in DropPlayerInField when a flying-capable object is moved on a frame where it was
    /// already in the field. Nothing in this class resets it.
    /// </summary>
    public bool m_DecideAerial;


    /// <summary>
    /// When false, GetPathAngleForFrame and both calculators return float.MaxValue, and the refresh
    /// methods remove the body rotation instead of applying it.
    /// </summary>
    public bool m_ShowPlayerBodyOrientation;

    /// <summary>
    /// The frame and play-buffer lists exist only for animated views. Static views use m_Angle
    /// directly.
    /// </summary>
    public AnimatedObjectView(ObjectModel a_ObjectModel, bool a_Animated) : base(a_ObjectModel)
    {
        if (a_Animated)
        {
            m_FrameList = new List<AnimatedPlayerFrameModel>();
            m_PlayBufferList = new List<AnimatedPlayerPlayBuffer>();
        }
        m_Animated = a_Animated;
        m_NotMovable = !a_ObjectModel.movable;
    }

    /// <summary>
    /// Appends a frame that starts with the view's current angle, then lets CalculateFrame fill it
    /// from the frame before. When this is the first frame, CalculateFrame has no neighbour, so the
    /// new frame keeps its defaults.
    /// </summary>
    public AnimatedPlayerFrameModel AddNewFrame()
    {
        AnimatedPlayerFrameModel l_FrameModel = new AnimatedPlayerFrameModel();
        l_FrameModel.m_Angle = m_Angle;
        m_FrameList.Add(l_FrameModel);
        CalculateFrame(m_FrameList.Count - 1);
        return l_FrameModel;
    }

    /// <summary>
    /// Inserts at frameIndex and moves later frames up by one index without rebuilding their
    /// strokes. At index 0 CalculateFrame copies from the frame now at index 1, which was the
    /// former first frame. Anywhere else it copies from frameIndex - 1.
    /// </summary>
    public AnimatedPlayerFrameModel AddNewFrame(int frameIndex)
    {
        AnimatedPlayerFrameModel l_FrameModel = new AnimatedPlayerFrameModel();
        l_FrameModel.m_Angle = m_Angle;
        m_FrameList.Insert(frameIndex, l_FrameModel);
        CalculateFrame(frameIndex);
        return l_FrameModel;
    }
    
    /// <summary>
    /// Unlike AddNewFrame, this skips CalculateFrame, so only the angle is set and position, field
    /// and possession keep their defaults.
    /// </summary>
    public AnimatedPlayerFrameModel AddEmptyFrame()
    {
        AnimatedPlayerFrameModel l_FrameModel = new AnimatedPlayerFrameModel();
        l_FrameModel.m_Angle = m_Angle;
        m_FrameList.Add(l_FrameModel);
        return l_FrameModel;
    }

    /// <summary>
    /// Convenience overload for frames that carry ball possession. It builds a non-flying frame
    /// through the main loader, then stores the possessed ball id on it.
    /// </summary>
    public AnimatedPlayerFrameModel AddFrameFromFile(Vector3 a_Position, float a_Angle, bool a_InField, Guid a_PossessedBall, TPInk.Stroke a_AssociatedStroke, AnimatedBoardView l_BoardView, BodyOrientation bodyOrientation = BodyOrientation.Front)
    {
        AnimatedPlayerFrameModel l_FrameModel = AddFrameFromFile(a_Position, a_Angle, a_InField, a_AssociatedStroke, l_BoardView, false, bodyOrientation);
        l_FrameModel.m_PossessedBallId = a_PossessedBall;
        return l_FrameModel;
    }

    /// <summary>
    /// Rebuilds one saved frame and appends it to the end, so callers must supply frames in frame
    /// order. A saved stroke is registered with the board's ink renderer. Its extended properties
    /// choose the path style, and the registered stroke and its end symbol are tagged as path
    /// strokes. CalculateFrame is not called, so every value comes from the arguments.
    /// </summary>
    public AnimatedPlayerFrameModel AddFrameFromFile(Vector3 a_Position, float a_Angle, bool a_InField, TPInk.Stroke a_AssociatedStroke, AnimatedBoardView l_BoardView, bool a_IsFlying = false, BodyOrientation bodyOrientation = BodyOrientation.Front, AnimationAction.ACTION_TYPE playerAction3d = AnimationAction.ACTION_TYPE.UNSET, bool actionIsMirrored = false, AnimationAction.ACTION_TYPE gkBlockAction3D = AnimationAction.ACTION_TYPE.UNSET)
    {
        AnimatedPlayerFrameModel l_FrameModel = new AnimatedPlayerFrameModel();

        m_AddedToAnimation = true;

        l_FrameModel.Position = a_Position;
        l_FrameModel.m_Angle = a_Angle;
        l_FrameModel.InField = a_InField;
        l_FrameModel.m_IsFlying = a_IsFlying;
        l_FrameModel.m_BodyOrientation = bodyOrientation;
        l_FrameModel.m_3DAnimationAction = playerAction3d;
        l_FrameModel.m_3DGKBlockAction = gkBlockAction3D;
        l_FrameModel.m_IsActionMirrored = actionIsMirrored;

        // Default style. The order of the checks below gives sine priority over screen, and screen
        // priority over double line, when a stroke carries more than one property.
        // OnStrokeStartedOver writes these same properties onto user strokes, which is how a
        // reloaded frame gets its style back.
        AnimatedPlayerFrameModel.END_SYMBOL_TYPE userStrokeEndSymbol = AnimatedPlayerFrameModel.END_SYMBOL_TYPE.ARROW;
        if (a_AssociatedStroke != null)
        {
			// The saved ink stroke becomes a stroke game object on this board's overlay, and that
			// object is the one the frame holds.
			StrokeGameObject l_AssociatedStroke = l_BoardView.m_InkOverlay.m_InkRenderer.AddStroke(a_AssociatedStroke);

            l_FrameModel.AssociatedStroke = l_AssociatedStroke;

            if (a_AssociatedStroke.ExtendedProperties.DoesPropertyExist(TPInk.InkDefines.STROKE_SINE))
                userStrokeEndSymbol = AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SINE_LINE;
            else if (a_AssociatedStroke.ExtendedProperties.DoesPropertyExist(TPInk.InkDefines.STROKE_SCREEN))
                userStrokeEndSymbol = AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SCREEN;
            else if (a_AssociatedStroke.ExtendedProperties.DoesPropertyExist(TPInk.InkDefines.DOUBLE_LINE))
                userStrokeEndSymbol = AnimatedPlayerFrameModel.END_SYMBOL_TYPE.DOUBLE_LINE;


            // Screen and plain arrow strokes reach the dashed check. Only ball types and NONE get
            // a dashed variant, and only when the DashedPathForBalls setting is on.
            if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SINE_LINE)
            {
                l_FrameModel.GenerateSineStroke(l_BoardView.m_InkOverlay, false);
            }
            else if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.DOUBLE_LINE)
            {
                l_FrameModel.GenerateDoubleLine(l_BoardView.m_InkOverlay, false, false);
            }
            else if (UserSettings.DashedPathForBalls)
            {
                if (m_ObjectType == OBJECT_TYPE.NONE || m_ObjectType == OBJECT_TYPE.SMALL_BALL || m_ObjectType == OBJECT_TYPE.LARGE_BALL || m_ObjectType == OBJECT_TYPE.TENNIS_BALL || m_ObjectType == OBJECT_TYPE.VOLLEY_BALL || m_ObjectType == OBJECT_TYPE.RUGBY_BALL)
                {
                    l_FrameModel.GenerateDashedStroke(l_BoardView.m_InkOverlay, false);
                }
            }

            // The STROKE_ASSOCIATED_PATH tag marks the ink as belonging to an object path. The
            // null checks cover a stroke game object without an underlying ink stroke.
            if (l_FrameModel.AssociatedStroke != null && l_FrameModel.AssociatedStroke.m_AssociatedStroke != null)
            {
                l_FrameModel.AssociatedStroke.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_ASSOCIATED_PATH, 1);
            }
        }

        // Loaded paths are flagged as not user-drawn, the same value CreateStrokeToNextFrame gives
        // to generated links.
        l_FrameModel.AssociatedStrokeUserPath = false;
        
        if (a_AssociatedStroke != null)
        {
            // The end symbol is built from the saved ink stroke with CreateArrowStrokeFromStroke
            // for every style chosen above.
            l_FrameModel.AssociatedStrokeEndSymbol = l_BoardView.m_InkOverlay.CreateArrowStrokeFromStroke(a_AssociatedStroke, false);

            if (l_FrameModel.AssociatedStrokeEndSymbol != null && l_FrameModel.AssociatedStrokeEndSymbol.m_AssociatedStroke != null)
            {
                l_FrameModel.AssociatedStrokeEndSymbol.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_ASSOCIATED_PATH, 1);
            }

        }

        m_FrameList.Add(l_FrameModel);
        return l_FrameModel;
    }

    /// <summary>
    /// Removes a frame and repairs the strokes around it. With four frames, deleting index 2 clears
    /// the strokes of frames 2 and 1, removes frame 2, then links frame 1 to the old frame 3, now
    /// at index 2. A negative index matches no branch and changes nothing.
    /// </summary>
    public void DeleteFrame(int a_FrameIndex)
    {
        // Deleting the last frame only drops the previous frame's outgoing stroke. A lone frame 0
        // is handled by the index 0 branch below.
        if (a_FrameIndex > 0 && a_FrameIndex == (m_FrameList.Count - 1))
        {
            // The new last frame must not keep a stroke pointing to the removed frame.
            m_FrameList[a_FrameIndex - 1].AssociatedStroke = null;
            m_FrameList[a_FrameIndex - 1].AssociatedStrokeEndSymbol = null;
            m_FrameList.RemoveAt(a_FrameIndex);
        }
        else if (a_FrameIndex > 0)
        {
            // if we are in the middle, we need to remove the strokes associated
            // with this frame, and the frame before it, in order to re-draw a
            // new stroke from here
            m_FrameList[a_FrameIndex].AssociatedStroke = null;
            m_FrameList[a_FrameIndex].AssociatedStrokeEndSymbol = null;

            m_FrameList[a_FrameIndex - 1].AssociatedStroke = null;
            m_FrameList[a_FrameIndex - 1].AssociatedStrokeEndSymbol = null;

            m_FrameList.RemoveAt(a_FrameIndex);

            CreateStrokeToNextFrame(a_FrameIndex - 1);
        }
        else if (a_FrameIndex == 0)
        {
            // The new first frame, formerly index 1, keeps its own outgoing stroke, because only
            // the removed frame's stroke is cleared.
            m_FrameList[a_FrameIndex].AssociatedStroke = null;
            m_FrameList[a_FrameIndex].AssociatedStrokeEndSymbol = null;

            m_FrameList.RemoveAt(a_FrameIndex);
        }
    }


    /// <summary>
    /// Fills the frame at index from a neighbour. If the previous frame has an outgoing stroke, the
    /// object is placed where that stroke ends and loses ball possession, because it is moving
    /// along a path. Otherwise orientation, angle, position and possession are copied from the
    /// previous frame. For index 0 in a list of two or more, every field is copied from frame 1
    /// instead.
    /// </summary>
    public void CalculateFrame(int index)
    {
        if (index > 0)
        {
            // InField is always inherited from the previous frame, whether or not that frame has a
            // stroke.
            m_FrameList[index].InField = m_FrameList[index - 1].InField;
            if (m_FrameList[index - 1].AssociatedStroke != null)
            {
                TPInk.Point l_LastPoint;
                // Bezier points hold coordinates as fractions of the board collider, with Y
                // pointing down. For example, X 0.5 with m_ColliderX -10 and width 20 gives 0, and
                // Y 0.25 with m_ColliderY 5 and height 10 gives 2.5.
                if (m_FrameList[index - 1].AssociatedStroke.m_AssociatedStroke.BezierPoints != null)
                {
                    int l_LastIndex = m_FrameList[index - 1].AssociatedStroke.m_AssociatedStroke.BezierPoints.Length - 1;
                    l_LastPoint = m_FrameList[index - 1].AssociatedStroke.m_AssociatedStroke.BezierPoints[l_LastIndex];
                    l_LastPoint = new TPInk.Point(BoardManager.m_ColliderX + l_LastPoint.X * BoardManager.m_ColliderWidth,
                        BoardManager.m_ColliderY - l_LastPoint.Y * BoardManager.m_ColliderHeight);
                }
                else
                {
                    // Without Bezier points, the stroke's last space point is used as it stands,
                    // since space points are already board coordinates.
                    int l_LastIndex = m_FrameList[index - 1].AssociatedStroke.m_SpacePoints.Length - 1;
                    l_LastPoint = new TPInk.Point(m_FrameList[index - 1].AssociatedStroke.m_SpacePoints[l_LastIndex].x, m_FrameList[index - 1].AssociatedStroke.m_SpacePoints[l_LastIndex].y);
                }
                m_FrameList[index].Position = new Vector3(l_LastPoint.X, l_LastPoint.Y, m_ObjectModel.defaultZ);
                // A frame reached by travelling along a stroke starts without a ball. For a ball
                // object, the matching player possession on this frame is removed too.
                m_FrameList[index].m_PossessedBallId = Guid.Empty;

                BallGameObject l_BallGameObject = m_AssociatedGameObject.GetComponent<BallGameObject>();
                if (l_BallGameObject)
                {
                    l_BallGameObject.RemovePossessingPlayerOnFrame(index);
                }
            }
            else
            {
                // With no stroke the object stays put, so facing, position and possession carry
                // over unchanged.
                m_FrameList[index].m_BodyOrientation = m_FrameList[index - 1].m_BodyOrientation;
                m_FrameList[index].m_Angle = m_FrameList[index - 1].m_Angle;
                m_FrameList[index].Position = m_FrameList[index - 1].Position;
                m_FrameList[index].m_PossessedBallId = m_FrameList[index - 1].m_PossessedBallId;
            }
        }
        else if (m_FrameList.Count > 1)
        {
            // For a frame at index 0 the only neighbour is frame 1, and even the InField and
            // flying flags are copied from it.
            m_FrameList[index].m_BodyOrientation = m_FrameList[index + 1].m_BodyOrientation;
            m_FrameList[index].m_Angle = m_FrameList[index + 1].m_Angle;
            m_FrameList[index].m_InField = m_FrameList[index + 1].m_InField;
            m_FrameList[index].m_IsFlying = m_FrameList[index + 1].m_IsFlying;
            m_FrameList[index].Position = m_FrameList[index + 1].Position;
            m_FrameList[index].m_PossessedBallId = m_FrameList[index + 1].m_PossessedBallId;
        }
    }

    /// <summary>
    /// Rebuilds the straight two-point stroke from frame index to frame index + 1, or clears it. A
    /// stroke is built only when both frames are in the field and their positions differ. Nothing
    /// happens for the last frame or for an object that is not movable.
    /// </summary>
    public void CreateStrokeToNextFrame(int index)
    {
        // Don't create stroke for the last frame
        if (index == m_FrameList.Count - 1 || m_NotMovable)
        {
            return;
        }

        if (m_FrameList[index].InField && m_FrameList[index + 1].InField)
        {
            // Equal positions mean no movement, so the frame gets no path and no end symbol.
            if (m_FrameList[index].Position == m_FrameList[index + 1].Position)
            {
                m_FrameList[index].AssociatedStroke = null;
                m_FrameList[index].AssociatedStrokeEndSymbol = null;
                m_FrameList[index].AssociatedStrokeUserPath = false;
                return;
            }
            
            // The path runs from one frame position to the next, placed at the ink layer's depth
            // rather than the object's depth.
            Vector3[] l_StrokeArray = new Vector3[2];
            l_StrokeArray[0].x = m_FrameList[index].Position.x;
            l_StrokeArray[0].y = m_FrameList[index].Position.y;
            l_StrokeArray[0].z = InkUtils.DEFAULT_INK_Z;

            l_StrokeArray[1].x = m_FrameList[index + 1].Position.x;
            l_StrokeArray[1].y = m_FrameList[index + 1].Position.y;
            l_StrokeArray[1].z = InkUtils.DEFAULT_INK_Z;

			// If the overlay returns null or an empty list, the method returns early and the
			// frame's stroke fields keep whatever they held before.
			List<StrokeGameObject> l_CreatedStroke = AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay.CreateStrokeFromSpacePoints(l_StrokeArray, false, false, false, false, true, false);
            if (l_CreatedStroke == null)
            {
                return;
            }
            if (l_CreatedStroke.Count == 0)
            {
                return;
            }
            StrokeGameObject l_StrokeGameObject = l_CreatedStroke[0];
            byte l_CurrentTransparency;
            // The distance from the current board frame sets the transparency. With current frame
            // 5, index 2 and a setting of 3, the distance 3 meets the setting, giving TRANSPARENCY
            // + 3 * TRANSPARENCY_INCR cast to a byte. Frames at or after the current one have a
            // distance of zero or less, so they get 255 whenever the setting is positive.
            if (AnimatedBoardManager.GetCurrentAnimatedBoardFrame() - index >= UserSettings.NumberOfInkPathFramesToShowAfter)
            {
                l_CurrentTransparency = (byte)(AnimatedBoardView.TRANSPARENCY +
                    (AnimatedBoardManager.GetCurrentAnimatedBoardFrame() - index) * AnimatedBoardView.TRANSPARENCY_INCR);
            }
            else
            {
                l_CurrentTransparency = (byte)255;
            }
			l_StrokeGameObject.m_AssociatedStroke.DrawingAttributes.Transparency = l_CurrentTransparency;
			m_FrameList[index].AssociatedStroke = l_StrokeGameObject;
            // The arrow end symbol is derived from the new straight stroke, and both are tagged as
            // path strokes below.
            m_FrameList[index].AssociatedStrokeEndSymbol = AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay.CreateArrowStrokeFromStroke(l_StrokeGameObject.m_AssociatedStroke, true);

            if (m_FrameList[index].AssociatedStroke != null && m_FrameList[index].AssociatedStroke.m_AssociatedStroke != null)
            {
                m_FrameList[index].AssociatedStroke.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_ASSOCIATED_PATH, 1);
            }
            if(m_FrameList[index].AssociatedStrokeEndSymbol != null && m_FrameList[index].AssociatedStrokeEndSymbol.m_AssociatedStroke != null)
            {
                m_FrameList[index].AssociatedStrokeEndSymbol.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_ASSOCIATED_PATH, 1);
            }

            // Make sure we are drawing dash lines for balls
            if (UserSettings.DashedPathForBalls)
            {
                if (m_ObjectType == OBJECT_TYPE.NONE || m_ObjectType == OBJECT_TYPE.SMALL_BALL || m_ObjectType == OBJECT_TYPE.LARGE_BALL || m_ObjectType == OBJECT_TYPE.TENNIS_BALL || m_ObjectType == OBJECT_TYPE.VOLLEY_BALL || m_ObjectType == OBJECT_TYPE.RUGBY_BALL)
                {
                    m_FrameList[index].GenerateDashedStroke(AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay, true);
                }
            }

            // Reapplies the computed transparency through the frame model after a dashed variant
            // may have replaced the plain stroke.
            m_FrameList[index].UpdateAssociatedStrokeTransparency(l_CurrentTransparency);
            // Generated links are marked as not user-drawn.
            m_FrameList[index].AssociatedStrokeUserPath = false;
        }
        else
        {
            // If either frame is off the field, there is no path between them.
            m_FrameList[index].AssociatedStroke = null;
            m_FrameList[index].AssociatedStrokeEndSymbol = null;
            m_FrameList[index].AssociatedStrokeUserPath = false;
        }
    }


    //Returns true if a stroke was created
    public override bool OnStrokeStartedOver(StrokeGameObject s)
    {
        // Makes a stroke the user drew starting over the object into the path for the current
        // frame. It picks a style from the ink collector state and joins the stroke to the
        // previous frame's path. It then makes sure a next frame exists and moves that frame to
        // the stroke's end, dragging along later frames that stood at the old spot. A player
        // holding a ball hands a copy of the stroke to the ball so the ball follows.
        if (!m_Animated || m_NotMovable)
            return false;
        int l_Frame = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();

        AnimatedPlayerFrameModel.END_SYMBOL_TYPE userStrokeEndSymbol = AnimatedPlayerFrameModel.END_SYMBOL_TYPE.ARROW;
        // Screen and sine styles apply only to players, while double line applies to any object.
        // In circle or rectangle mode the stroke is not a path, so the method returns false before
        // any frame is changed.
        if (InkCollector.ScreenEnabled && m_ObjectType == OBJECT_TYPE.PLAYER)
        {
            userStrokeEndSymbol = AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SCREEN;
        }
        else if (InkCollector.SineEnabled && m_ObjectType == OBJECT_TYPE.PLAYER)
        {
            userStrokeEndSymbol = AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SINE_LINE;
        }
        else if (InkCollector.DoubleLineEnable)
        {
            userStrokeEndSymbol = AnimatedPlayerFrameModel.END_SYMBOL_TYPE.DOUBLE_LINE;
        }
        else if (InkCollector.CollectorMode == InkCollector.CollectorModeEnum.Circle || InkCollector.CollectorMode == InkCollector.CollectorModeEnum.Rectangle)
        {
            return false;
        }
        try
        {
            // Moves the new stroke's first point to the end of the previous frame's path so that
            // consecutive paths join. The empty catch covers a previous frame with no stroke, and
            // in that case the stroke keeps its own start.
            if (l_Frame > 0)
            {
                s.m_SpacePoints[0] = m_FrameList[l_Frame - 1].AssociatedStroke.m_SpacePoints[m_FrameList[l_Frame - 1].AssociatedStroke.m_SpacePoints.Length - 1];
                s.m_AssociatedStroke.SetPoint(0, m_FrameList[l_Frame - 1].AssociatedStroke.m_AssociatedStroke.GetLastPoint());
            }
        }
        catch { }

        m_FrameList[l_Frame].AssociatedStroke = s;


        // Make sure we are drawing dash lines for balls
        if (UserSettings.DashedPathForBalls)
        {
            if (m_ObjectType == OBJECT_TYPE.NONE || m_ObjectType == OBJECT_TYPE.SMALL_BALL || m_ObjectType == OBJECT_TYPE.LARGE_BALL || m_ObjectType == OBJECT_TYPE.TENNIS_BALL || m_ObjectType == OBJECT_TYPE.VOLLEY_BALL || m_ObjectType == OBJECT_TYPE.RUGBY_BALL)
            {
                if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.ARROW)
                {
                    m_FrameList[l_Frame].GenerateDashedStroke(AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay, true);
                }
                else if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SINE_LINE)
                {
                    m_FrameList[l_Frame].GenerateSineStroke(AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay, true);
                    s.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_SINE, 1);
                }
                else if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.DOUBLE_LINE)
                {
                    m_FrameList[l_Frame].GenerateDoubleLine(AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay, true, false);
                    s.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.DOUBLE_LINE, 1);
                }
            }
            else
            {
                if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SINE_LINE)
                {
                    m_FrameList[l_Frame].GenerateSineStroke(AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay, true);
                    s.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_SINE, 1);
                }
                else if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.DOUBLE_LINE)
                {
                    m_FrameList[l_Frame].GenerateDoubleLine(AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay, true, false);
                    s.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.DOUBLE_LINE, 1);
                }
                
            }
            // The screen property is recorded on any object type. The style itself was chosen only
            // for players.
            if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SCREEN)
            {
                s.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_SCREEN, 1);
            }
        }
        else
        {
            if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SINE_LINE)
            {
                m_FrameList[l_Frame].GenerateSineStroke(AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay, true);
                s.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_SINE, 1);
            }
            else if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.DOUBLE_LINE)
            {
                m_FrameList[l_Frame].GenerateDoubleLine(AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay, true, false);
                s.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.DOUBLE_LINE, 1);
            }
            if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SCREEN)
            {
                s.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_SCREEN, 1);
            }
        }

        // Screen strokes end in a screen symbol, and every other style ends in an arrow.
        if (userStrokeEndSymbol == AnimatedPlayerFrameModel.END_SYMBOL_TYPE.SCREEN)
        {
            m_FrameList[l_Frame].AssociatedStrokeEndSymbol = AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay.CreateScreenStrokeFromStroke(s.m_AssociatedStroke, true);
        }
        else
        {
            m_FrameList[l_Frame].AssociatedStrokeEndSymbol = AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay.CreateArrowStrokeFromStroke(s.m_AssociatedStroke, true);
        }

        if (m_FrameList[l_Frame].AssociatedStroke != null && m_FrameList[l_Frame].AssociatedStroke.m_AssociatedStroke != null)
        {
            m_FrameList[l_Frame].AssociatedStroke.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_ASSOCIATED_PATH, 1);
        }
        if (m_FrameList[l_Frame].AssociatedStrokeEndSymbol != null && m_FrameList[l_Frame].AssociatedStrokeEndSymbol.m_AssociatedStroke != null)
        {
            m_FrameList[l_Frame].AssociatedStrokeEndSymbol.m_AssociatedStroke.ExtendedProperties.Add(TPInk.InkDefines.STROKE_ASSOCIATED_PATH, 1);
        }

        // Marks the path as drawn by the user, unlike the links made by CreateStrokeToNextFrame.
        m_FrameList[l_Frame].AssociatedStrokeUserPath = true;

        // The code below reads m_FrameList[l_Frame + 1], so when the current frame is the last
        // one, the board view's AddNewFrame call is expected to grow this list.
        if (l_Frame == m_FrameList.Count - 1)
        {
            AnimatedBoardManager.m_CurrentAnimatedBoardView.AddNewFrame();
        }

        // The old position of the next frame is saved before CalculateFrame moves that frame to
        // the stroke's end. Later frames still at the saved position are treated as standing still
        // and are moved with it.
        Vector3 l_LastPosition = m_FrameList[l_Frame + 1].Position;
        CalculateFrame(l_Frame + 1);
        CreateStrokeToNextFrame(l_Frame + 1);
        // RecalculateAngleForFrames skips indices past the end of the list, so l_Frame + 2 is
        // harmless near the last frame.
        RecalculateAngleForFrames(new[] { l_Frame, l_Frame + 1, l_Frame + 2 });

        // Example: frames 3 to 5 sit at (1,1) and frame 6 at (4,0), and a stroke from frame 2 ends
        // at (2,2). CalculateFrame puts frame 3 at (2,2), this loop moves frames 4 and 5 there
        // too, then links frame 5 to frame 6 and stops.
        for (int i = l_Frame + 2; i < m_FrameList.Count; i++)
        {
            if (m_FrameList[i].InField && (m_FrameList[i].Position == l_LastPosition))
            {
                m_FrameList[i].Position = m_FrameList[l_Frame + 1].Position;
                CreateStrokeToNextFrame(i - 1);
                RecalculateAngleForFrames(new[] { i - 1, i });
            }
            else
            {
                CreateStrokeToNextFrame(i - 1);
                RecalculateAngleForFrames(new[] { i - 1, i });
                break;
            }
        }

        // The drawn path is shown with the TRANSPARENCY value.
        m_FrameList[l_Frame].UpdateAssociatedStrokeTransparency(AnimatedBoardView.TRANSPARENCY);
        // When a player holding a ball draws a path, a copy of the stroke is passed to the ball's
        // view, so the ball runs the same steps for its own frames.
        if (m_ObjectType == OBJECT_TYPE.PLAYER && m_FrameList[l_Frame].m_PossessedBallId != Guid.Empty)
        {
            StrokeGameObject l_AttachedBallStroke = AnimatedBoardManager.m_CurrentAnimatedBoardView.m_InkOverlay.CopyStrokeGameObject(s, false);
            AnimatedPlayerFrameModel l_FrameModel = m_FrameList[l_Frame];
            BallGameObject l_AttachedBallGameObject = GameObjectManager.m_ObjToPlayerGameObj[m_AssociatedGameObject].FindBallWithGuid(l_FrameModel.m_PossessedBallId);
            l_AttachedBallGameObject.m_CurrentObjectView.OnStrokeStartedOver(l_AttachedBallStroke);

            // The player travels with the ball, so possession carries into the next frame even
            // though CalculateFrame cleared it there.
            m_FrameList[l_Frame + 1].m_PossessedBallId = l_FrameModel.m_PossessedBallId;
            
            // Keeps the ball's offset from the player at the end of the path. If the player is at
            // (3,1) and the ball at (3.5,1), the difference is (-0.5,0), so a ball end point of
            // (6,2) becomes (6.5,2).
            float l_DifX = m_FrameList[l_Frame].Position.x - l_AttachedBallGameObject.m_CurrentObjectView.m_FrameList[l_Frame].Position.x;
            float l_DifY = m_FrameList[l_Frame].Position.y - l_AttachedBallGameObject.m_CurrentObjectView.m_FrameList[l_Frame].Position.y;

            l_AttachedBallGameObject.m_CurrentObjectView.m_FrameList[l_Frame + 1].Position
                = new Vector3(l_AttachedBallGameObject.m_CurrentObjectView.m_FrameList[l_Frame + 1].Position.x - l_DifX,
                                l_AttachedBallGameObject.m_CurrentObjectView.m_FrameList[l_Frame + 1].Position.y - l_DifY,
                                l_AttachedBallGameObject.m_CurrentObjectView.m_FrameList[l_Frame + 1].Position.z);
        }

        return true;

    }

    /// <summary>
    /// Repairs paths after the user stroke on the current frame is deleted. On the second-to-last
    /// frame, the last frame is moved back onto the current position. CreateStrokeToNextFrame then
    /// finds equal positions and leaves no path. With five frames and current frame 3, frame 4
    /// takes frame 3's position.
    /// </summary>
    public void OnStrokeOverDeleted()
    {
        if (AnimatedBoardManager.GetCurrentAnimatedBoardFrame() == AnimatedBoardManager.GetCurrentAnimatedBoardNumberOfFrames() -2)
        {
            m_FrameList[AnimatedBoardManager.GetCurrentAnimatedBoardFrame() + 1].Position = m_FrameList[AnimatedBoardManager.GetCurrentAnimatedBoardFrame()].Position;
            CreateStrokeToNextFrame(AnimatedBoardManager.GetCurrentAnimatedBoardFrame());
            RecalculateAngleForFrames(new[] { AnimatedBoardManager.GetCurrentAnimatedBoardFrame(), AnimatedBoardManager.GetCurrentAnimatedBoardFrame() + 1 });
        }
        // Need to calculate the next stroke here
        // If we delete the last position, we don't have to re-calculate a stroke
        if (AnimatedBoardManager.GetCurrentAnimatedBoardFrame() < AnimatedBoardManager.GetCurrentAnimatedBoardNumberOfFrames() - 1)
        {
            CreateStrokeToNextFrame(AnimatedBoardManager.GetCurrentAnimatedBoardFrame());
            RecalculateAngleForFrames(new[] { AnimatedBoardManager.GetCurrentAnimatedBoardFrame(), AnimatedBoardManager.GetCurrentAnimatedBoardFrame() + 1 });
        }
    }

    /// <summary>
    /// Places the object at (a_X, a_Y) on the current frame, pads or fills the frame list to the
    /// board's frame count, and repairs links on both sides. l_FrameChanged is true when the object
    /// was off the field on this frame, that is, when it is newly entering. The base method always
    /// receives true for updateStrokes.
    /// </summary>
    public override void DropPlayerInField(bool a_UserInteraction, float a_X, float a_Y, bool updateStrokes = true)
    {
        base.DropPlayerInField(a_UserInteraction, a_X, a_Y, true);

        if (!m_Animated || !updateStrokes)
            return;

        AnimatedPlayerFrameModel l_FrameModel;
        bool l_FrameChanged = true;
        int l_CurrentFrame = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();
        int l_TotalFrames = AnimatedBoardManager.GetCurrentAnimatedBoardNumberOfFrames();

        // Frames missing up to the current one are created off the field. AddNewFrame copies them
        // from the frame before, and then InField is forced to false.
        while (m_FrameList.Count < l_CurrentFrame + 1)
        {
            l_FrameModel = AddNewFrame();
            l_FrameModel.InField = false;
        }

        l_FrameChanged = !m_FrameList[l_CurrentFrame].InField;

        l_FrameModel = m_FrameList[l_CurrentFrame];
        Vector3 l_LastPosition = l_FrameModel.Position;

        l_FrameModel.Position = new Vector3(a_X, a_Y, m_ObjectModel.defaultZ);
        l_FrameModel.InField = true;

        int l_LastFrameAdded = 1;
        // Frames after the current one that do not exist yet are created as copies of the dropped
        // frame: in the field, at the same position and with the same flying flag.
        while (m_FrameList.Count < l_TotalFrames)
        {
            l_LastFrameAdded++;
            AnimatedPlayerFrameModel lNewFrame = AddNewFrame();
            lNewFrame.InField = l_FrameModel.InField;
            lNewFrame.m_IsFlying = l_FrameModel.m_IsFlying;
            lNewFrame.Position = l_FrameModel.Position;
        }

        // An object that just entered the field also occupies the following off-field frames at
        // the same position, until the first frame already in the field. That frame is linked to
        // and ends the loop.
        if (l_FrameChanged && (!m_NotMovable))
        {
            for (int i = l_CurrentFrame + 1; i < l_TotalFrames; i++)
            {
                if (!(m_FrameList[i].InField))
                {
                    m_FrameList[i].InField = l_FrameModel.InField;
                    m_FrameList[i].m_IsFlying = l_FrameModel.m_IsFlying;
                    m_FrameList[i].Position = l_FrameModel.Position;
                    CreateStrokeToNextFrame(i - 1);
                    l_LastFrameAdded++;
                }
                else
                {
                    CreateStrokeToNextFrame(i - 1);
                    break;
                }
            }
            AnimatedBoardView.UpdateObjectStrokesAfterSelectFrame(this, l_CurrentFrame);
        }
        if (!m_NotMovable)
        {
            // Links the previous frame to the new position. A flying-capable object that was moved
            // rather than newly placed is flagged by m_DecideAerial.
            if (l_CurrentFrame > 0)
            {
                CreateStrokeToNextFrame(l_CurrentFrame - 1);
                RecalculateAngleForFrames(new[] { l_CurrentFrame, l_CurrentFrame - 1 });
                if ((m_CanFly) && (l_FrameChanged == false))
                    m_DecideAerial = true;

                // Example: frames 3 and 4 sat at (1,1), which was the old position on current
                // frame 2, and frame 5 at (5,5). Dropping at (3,0) moves frames 3 and 4 to (3,0),
                // then links frame 4 to frame 5 and stops.
                for (int i = l_CurrentFrame + 1; i < l_TotalFrames; i++)
                {
                    if (m_FrameList[i].InField && (m_FrameList[i].Position == l_LastPosition))
                    {
                        m_FrameList[i].Position = l_FrameModel.Position;
                        CreateStrokeToNextFrame(i - 1);
                        RecalculateAngleForFrames(new[] {i, i-1});
                    }
                    else
                    {
                        CreateStrokeToNextFrame(i - 1);
                        RecalculateAngleForFrames(new[] { i, i - 1 });
                        break;
                    }
                }
            }
            // Links the current frame to the next one and runs the same drag loop. Frames already
            // moved above no longer match l_LastPosition unless the drop landed on the old spot.
            if (l_CurrentFrame < l_TotalFrames - 1)
            {
                CreateStrokeToNextFrame(l_CurrentFrame);
                RecalculateAngleForFrames(new[] { l_CurrentFrame, l_CurrentFrame + 1 });
                if ((m_CanFly) && (l_FrameChanged == false))
                    m_DecideAerial = true;

                for (int i = l_CurrentFrame + 1; i < l_TotalFrames; i++)
                {
                    if (m_FrameList[i].InField && (m_FrameList[i].Position == l_LastPosition))
                    {
                        m_FrameList[i].Position = l_FrameModel.Position;
                        CreateStrokeToNextFrame(i - 1);
                        RecalculateAngleForFrames(new[] { i, i - 1 });
                    }
                    else
                    {
                        CreateStrokeToNextFrame(i - 1);
                        RecalculateAngleForFrames(new[] { i, i - 1 });
                        break;
                    }
                }
            }
        }
        else
        {
            // An object that is not movable gets no strokes. Frame 0 always takes the new
            // position, and so does each frame after it up to the first frame off the field.
            bool l_First = false;
            for (int i = 0; i < m_FrameList.Count; i++)
            {
                if (!m_FrameList[i].InField & l_First)
                    break;

                l_First = true;
                m_FrameList[i].Position = l_FrameModel.Position;
            }
        }
        m_AddedToAnimation = true;
    }

	/// <summary>
	/// Sets the frame's stroke to TRANSPARENCY when ink paths are shown for this object type or
	/// team, and to 255 when they are not.
	/// </summary>
	public void UpdateFrameStroke(int a_FrameIndex)
    {
        if (m_FrameList[a_FrameIndex].AssociatedStroke != null)
        {
            if (ShowInkPath)
            {
                m_FrameList[a_FrameIndex].UpdateAssociatedStrokeTransparency(AnimatedBoardView.TRANSPARENCY);
            }
            else
            {
                m_FrameList[a_FrameIndex].UpdateAssociatedStrokeTransparency(255);
            }
        }
    }

    /// <summary>
    /// Balls and NONE objects follow the ball setting, and players follow the setting for their
    /// team. A player counts as team 1 only when its team model is the board's current team 1
    /// model. Other types return false.
    /// </summary>
    public bool ShowInkPath
    {
        get
        {
            if (m_ObjectType == OBJECT_TYPE.NONE || m_ObjectType == OBJECT_TYPE.SMALL_BALL || m_ObjectType == OBJECT_TYPE.LARGE_BALL || m_ObjectType == OBJECT_TYPE.TENNIS_BALL || m_ObjectType == OBJECT_TYPE.VOLLEY_BALL || m_ObjectType == OBJECT_TYPE.RUGBY_BALL)
            {
                return UserSettings.ShownInkPathBall;
            }
            else if (m_ObjectType == OBJECT_TYPE.PLAYER)
            {
                if (((PlayerModel)m_ObjectModel).m_TeamModel != BoardManager.m_CurrentTeam1Model)
                {
                    return UserSettings.ShownInkTeam2;
                }
                return UserSettings.ShownInkTeam1;
            }
            return false;
        }
    }

    /// <summary>
    /// Takes the object off the field from the current frame onward. Earlier in-field frames are
    /// kept. If none exist, the animation for this object is reset by clearing its frame list.
    /// Static views only clear m_AddedToAnimation.
    /// </summary>
    public override void DropPlayerOutOfField(bool a_UpdateGameObject)
    {
        base.DropPlayerOutOfField(a_UpdateGameObject);

        if (!m_Animated)
        {
            m_AddedToAnimation = false;
            return;
        }

        if (m_AddedToAnimation)
        {
            if (m_NotMovable)
            {
                // For an object that is not movable, frames from the current one onward just lose
                // their in-field flag, and no strokes are touched.
                bool l_HasFrameInField = false;
                int l_CurrentFrame = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();

                for (int i = 0; i < m_FrameList.Count; i++)
                {
                    if (m_FrameList[i].InField)
                    {
                        if (i < l_CurrentFrame)
                        {
                            l_HasFrameInField = true;
                        }
                        else
                        {
                            m_FrameList[i].InField = false;
                        }
                    }
                }

                if (!l_HasFrameInField)
                {
                    m_AddedToAnimation = false;
                    m_FrameList.Clear();
                }

            }
            else
            {
                // Need to get out of the field
                bool l_HasFrameInField = false;
                int l_CurrentFrame = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();

                for (int i = 0; i < m_FrameList.Count; i++)
                {
                    if (m_FrameList[i].InField)
                    {
                        if (i < l_CurrentFrame) // true, pelo menos um frame esta no campo antes de l_CurrentFrame
                        {
                            l_HasFrameInField = true;
                        }
                        else // desde l_CurrentFrame, o frame nao tem objeto
                        {
                            m_FrameList[i].InField = false;
                            // Frame i is now off the field, so this call clears its outgoing path
                            // and end symbol.
                            CreateStrokeToNextFrame(i);
                        }
                    }
                }

                // Example: six frames, all in the field, with current frame 2. Frames 2 to 5 go
                // off the field, frames 0 and 1 remain, and the link from frame 1 to frame 2 is
                // cleared below. With current frame 0, nothing remains, and a player is also
                // removed from the connectors.
                if (!l_HasFrameInField)
                {
                    m_AddedToAnimation = false;
                    if (this is PlayerView)
                    {
                        Main.Instance.connectorViewer2D.RemovePlayerFromConnectors((PlayerView)this);
                    }
                    m_FrameList.Clear();
                }
                else
                {
                    if (AnimatedBoardManager.GetCurrentAnimatedBoardFrame() > 0)
                        CreateStrokeToNextFrame(AnimatedBoardManager.GetCurrentAnimatedBoardFrame() - 1);
                }
            }

        }

    }

    /// <summary>
    /// Appends m_PlayFramesPerAnimFrame buffer entries for animation frame `frame`, so callers add
    /// frames in order and clear the buffer between runs. With a path, points are sampled at equal
    /// distances along the stroke using the cumulative lengths in m_AccLength. Without one, or for
    /// an object that is not movable, the frame position is repeated.
    /// </summary>
    public void PrepareToPlay(int m_PlayFramesPerAnimFrame, int frame)
    {
        AnimatedPlayerPlayBuffer l_PlayBuffer;
        int i = frame;
        if (i >= m_FrameList.Count)
        {
            return;
        }
        if (!m_NotMovable && m_FrameList[i].AssociatedStroke != null)
        {
            Vector3[] l_StrokeSpacePoints = m_FrameList[i].AssociatedStroke.m_SpacePoints;
            // Only frame 0, with m_ShowAssociatedStrokeWhilePlayingFrame set, follows the ink-path
            // setting. Every other frame's stroke is set to 255.
            if (AnimatedBoardView.m_ShowAssociatedStrokeWhilePlayingFrame && i == 0)
            {
                if (ShowInkPath)
                {
                    m_FrameList[i].UpdateAssociatedStrokeTransparency(AnimatedBoardView.TRANSPARENCY);
                }
                else
                {
                    m_FrameList[i].UpdateAssociatedStrokeTransparency(255);
                }
            }
            else
            {
                m_FrameList[i].UpdateAssociatedStrokeTransparency(255);
            }
            Vector3[] l_pointToDraw = new Vector3[m_PlayFramesPerAnimFrame];
            // The step is the stroke length divided by the sample count. With length 10 and 5
            // samples, the distances are 0, 2, 4, 6 and 8, so the last sample lies one step before
            // the stroke's end.
            float l_DistBetweenSucessivePoints = (float)(m_FrameList[i].m_AssociatedStrokeLengthInkSpace / m_PlayFramesPerAnimFrame);
            float l_AccLengthFloat = 0;
            int l_AccLength2array_index = 0;
            float l_XToAppend;
            float l_YToAppend;
            for (int j = 0; j < m_PlayFramesPerAnimFrame; j++)
            {
                l_AccLengthFloat = j * l_DistBetweenSucessivePoints;
                // The search starts at the last matching index because distances only grow. If no
                // cumulative length reaches the distance, the index keeps its previous value.
                for (int k = l_AccLength2array_index; k < (m_FrameList[i].m_AccLength.Length); k++)
                {
                    if (l_AccLengthFloat <= m_FrameList[i].m_AccLength[k])
                    {
                        l_AccLength2array_index = k;
                        break;
                    }
                }

                // Index 0 is the stroke's start. On frames after the first it is moved to the
                // previous frame's last space point. Arrays are references, so this writes into
                // the stroke's own m_SpacePoints. The catch handles a previous frame without a
                // stroke.
                if (l_AccLength2array_index == 0)
                {
                    try
                    {
                        if (frame > 0)
                        {
                            l_StrokeSpacePoints[l_AccLength2array_index].x = m_FrameList[frame-1].AssociatedStroke.m_SpacePoints[m_FrameList[frame-1].AssociatedStroke.m_SpacePoints.Length - 1].x;
                            l_StrokeSpacePoints[l_AccLength2array_index].y = m_FrameList[frame - 1].AssociatedStroke.m_SpacePoints[m_FrameList[frame - 1].AssociatedStroke.m_SpacePoints.Length - 1].y;
                        }
                    }
                    catch
                    {
                        l_StrokeSpacePoints = m_FrameList[i].AssociatedStroke.m_SpacePoints;
                    }
                    

                    l_XToAppend = l_StrokeSpacePoints[l_AccLength2array_index].x;
                    l_YToAppend = l_StrokeSpacePoints[l_AccLength2array_index].y;

                    l_pointToDraw[j].x = l_XToAppend;
                    l_pointToDraw[j].y = l_YToAppend;
                }
                else
                {
                    // Linear interpolation between the two points that bracket the distance. With
                    // m_AccLength [0, 3, 10] and a distance of 4, k is 2 and l_PercDist = (10 - 4)
                    // / (10 - 3) = 6/7, giving 6/7 of point 1 plus 1/7 of point 2.
                    float l_PercDist = (float)((m_FrameList[i].m_AccLength[l_AccLength2array_index] - l_AccLengthFloat) / (m_FrameList[i].m_AccLength[l_AccLength2array_index] - m_FrameList[i].m_AccLength[l_AccLength2array_index - 1]));
                    l_XToAppend = l_PercDist * l_StrokeSpacePoints[l_AccLength2array_index - 1].x + (1 - l_PercDist) * l_StrokeSpacePoints[l_AccLength2array_index].x;
                    l_YToAppend = l_PercDist * l_StrokeSpacePoints[l_AccLength2array_index - 1].y + (1 - l_PercDist) * l_StrokeSpacePoints[l_AccLength2array_index].y;

                    l_pointToDraw[j].x = l_XToAppend;
                    l_pointToDraw[j].y = l_YToAppend;
                }
                l_pointToDraw[j].z = m_ObjectModel.defaultZ;
                // The fourth argument is the progress through the frame, j / (n - 1). For 4
                // samples that is 0, 1/3, 2/3 and 1, and it is 0 when there is a single sample.
                l_PlayBuffer = new AnimatedPlayerPlayBuffer(j, l_pointToDraw[j], true, m_PlayFramesPerAnimFrame > 1 ? (float)j / (m_PlayFramesPerAnimFrame - 1) : 0, m_FrameList[i].m_IsFlying);
                l_PlayBuffer.bodyOrientation = m_FrameList[i].m_BodyOrientation; // Only the end-frame orientation is used
                m_PlayBufferList.Add(l_PlayBuffer);
                if (m_CalculatePathAngle)
                {
                    if (m_FrameList[i].m_BodyOrientation == BodyOrientation.FreeAngle && m_FrameList[i].AssociatedStroke == null)
                    {
                        l_PlayBuffer.m_PathAngle = m_FrameList[i].m_Angle - 90;
                    }
                    else
                    {
                        // Each new entry sets the facing angle of the entry before it, from the
                        // direction between them in negated degrees. A step of (1, 1) stores -45.
                        if (j > 0)
                        {
                            m_PlayBufferList[m_PlayBufferList.Count - 2].m_PathAngle = Math.Atan2(m_PlayBufferList[m_PlayBufferList.Count - 1].m_PlayerPosition.y - m_PlayBufferList[m_PlayBufferList.Count - 2].m_PlayerPosition.y,
                           m_PlayBufferList[m_PlayBufferList.Count - 1].m_PlayerPosition.x - m_PlayBufferList[m_PlayBufferList.Count - 2].m_PlayerPosition.x);

                            m_PlayBufferList[m_PlayBufferList.Count - 2].m_PathAngle *= -1.0f * m_RadToDeg;
                        }
                    }
                }
            }
            // The last entry has no following point, so it reuses the angle of the entry before
            // it. This needs at least two entries in the buffer.
            if (m_CalculatePathAngle)
            {
                m_PlayBufferList[m_PlayBufferList.Count - 1].m_PathAngle = m_PlayBufferList[m_PlayBufferList.Count - 2].m_PathAngle;
            }
        }
        else
        {
            // The object stands still for this frame. Its depth comes from its type, and the
            // in-field flag comes from the frame.
            Vector3 l_PointToAppend = m_FrameList[i].Position;
            l_PointToAppend.z = ObjectModel.DefaultZForType(m_ObjectModel.type);
            for (int j = 0; j < m_PlayFramesPerAnimFrame; j++)
            {
                l_PlayBuffer = new AnimatedPlayerPlayBuffer
                (j, l_PointToAppend, m_FrameList[i].InField, m_PlayFramesPerAnimFrame > 1 ? (float)j / (m_PlayFramesPerAnimFrame - 1) : 0, m_FrameList[i].m_IsFlying);
                m_PlayBufferList.Add(l_PlayBuffer);


                // A standing player faces its frame angle minus 90 for FreeAngle. Otherwise it
                // faces 0 for team 1 and 180 for any other team.
                if (m_ShowPlayerBodyOrientation && m_ObjectModel.type == OBJECT_TYPE.PLAYER)
                {
                    l_PlayBuffer.bodyOrientation = m_FrameList[i].m_BodyOrientation; // Only the end-frame orientation is used
                    if (m_FrameList[i].m_BodyOrientation == BodyOrientation.FreeAngle)
                        l_PlayBuffer.m_PathAngle = m_FrameList[i].m_Angle - 90;
                    else
                        l_PlayBuffer.m_PathAngle = ((PlayerModel)m_ObjectModel).m_TeamModel == BoardManager.m_CurrentTeam1Model ? 0f : 180f;

                }
            }


        }
    }

    /// <summary>
    /// On animated boards, a reset returns only a FreeAngle current frame to Front with the team
    /// default angle. On static boards it resets m_Angle. The visual is then refreshed in both
    /// cases.
    /// </summary>
    public void RefreshCurrentBodyOrientation(bool resetValue = false)
    {
        if (m_Animated)
        {
            if (resetValue)
            {
				ResetBodyOrientatinCurrentForCurrentFrame(true);
			}
            RefreshCurrentBodyOrientationVisualForCurrentFrame();
        }
        else
        {
            if(resetValue)
            {
                ResetBodyOrientatinForStaticBoard();
            }
            RefreshCurrentBodyOrientationVisualForStaticBoard();
        }
    }

    /// <summary>
    /// Uses the angle that is not offset for rendering: 90 for team 1 and 270 for any other team.
    /// </summary>
    private void ResetBodyOrientatinForStaticBoard()
    {
        if (m_ObjectModel.type != OBJECT_TYPE.PLAYER)
            return;
        m_Angle = GetDefaultPlayerAngle(false);
    }

    private void ResetBodyOrientatinCurrentForCurrentFrame(bool onlyIfFree = false)
    {
        // Players only. With onlyIfFree set, frames whose orientation is not FreeAngle are left as
        // they are.
        if (m_ObjectModel.type != OBJECT_TYPE.PLAYER || (onlyIfFree && m_FrameList[AnimatedBoardManager.GetCurrentAnimatedBoardFrame()].m_BodyOrientation != BodyOrientation.FreeAngle))
            return;
        m_FrameList[AnimatedBoardManager.GetCurrentAnimatedBoardFrame()].m_Angle = GetDefaultPlayerAngle(false);
        m_FrameList[AnimatedBoardManager.GetCurrentAnimatedBoardFrame()].m_BodyOrientation = BodyOrientation.Front;
    }

    //Refresh the Angle, PathAngle and Body orientation
    public void RefreshCurrentBodyOrientationVisualForStaticBoard()
    {
        // The rotation for a static board is m_Angle - 90. float.MaxValue goes in the
        // previous-angle slot, as PlayRenderFrame does when it has no earlier play step.
        if (m_ObjectModel.type != OBJECT_TYPE.PLAYER)
            return;

        PlayerGameObject l_PlayerGameObject = m_AssociatedGameObject.GetComponentInChildren<PlayerGameObject>();
        if (l_PlayerGameObject != null)
        {
            if (!m_ShowPlayerBodyOrientation)
            {
                l_PlayerGameObject.RemoveBodyAngleRotation();
            }
            else
            {
                l_PlayerGameObject.SetBodyOrientationAngle(GetBodyRotationForStaticBoard(), float.MaxValue);
            }
        }
    }

    //Refresh the Angle, PathAngle and Body orientation
    public void RefreshCurrentBodyOrientationVisualForCurrentFrame()
    {
        // The same as the static refresh, except the rotation comes from the current frame's path
        // angle plus its orientation offset.
        if (m_ObjectModel.type != OBJECT_TYPE.PLAYER)
            return;

        PlayerGameObject l_PlayerGameObject = m_AssociatedGameObject.GetComponentInChildren<PlayerGameObject>();
        if (l_PlayerGameObject != null)
        {
            if (!m_ShowPlayerBodyOrientation)
            {
                l_PlayerGameObject.RemoveBodyAngleRotation();
            }
            else
            {
                l_PlayerGameObject.SetBodyOrientationAngle(GetBodyRotationForFrame(AnimatedBoardManager.GetCurrentAnimatedBoardFrame()), float.MaxValue);
            }
        }
    }

    //Get the total rotation for the static board
    public float GetBodyRotationForStaticBoard()
    {
        // With the team 1 default m_Angle of 90, the rotation is 0.
        if (m_ObjectModel.type != OBJECT_TYPE.PLAYER)
            return float.MaxValue;

        return m_Angle - 90;
    }
    //Get the total rotation for the selected frame
    public float GetBodyRotationForFrame(int a_FrameIndex)
    {
        // Frames past the end of the list return float.MaxValue. Negative indices are not checked
        // here.
        if (m_ObjectModel.type != OBJECT_TYPE.PLAYER || a_FrameIndex > m_FrameList.Count -1)
            return float.MaxValue;

        return GetBodyRotationForPathAngle(GetPathAngleForFrame(a_FrameIndex),m_FrameList[a_FrameIndex].m_BodyOrientation);
    }

    //Get the orientation for the selected frame
    public float GetBodyRotationForPathAngle(float a_PathAngle, BodyOrientation orientation)
    {
        // Example: a path angle of 30 with RightFoot gives 30 + (-90) = -60. Adding an offset of
        // this size to float.MaxValue rounds back to float.MaxValue, so the missing-angle marker
        // passes through.
        if (m_ObjectModel.type != OBJECT_TYPE.PLAYER)
            return float.MaxValue;

        float l_AddAngle = BodyOrientationRotation[(int)orientation];
        return a_PathAngle += l_AddAngle;
    }

    //Whenever there is a movement, recalculate the previous frame angle and the current frame angle
    public void RecalculateAngleForFrames(int[] a_FrameIndex)
    {
        // Forces the cached path angle to be recomputed for each index inside the list and
        // refreshes the visual when an index is the current frame. Duplicate or out-of-range
        // indices are allowed.
        if (m_ObjectModel.type != OBJECT_TYPE.PLAYER)
            return;

        int l_CurrentFrameIndex = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();

        for (int i = 0; i < a_FrameIndex.Length; i++)
        {
            if (a_FrameIndex[i] >= 0 && a_FrameIndex[i] < m_FrameList.Count)
            {
                GetPathAngleForFrame(a_FrameIndex[i], true);
            }
            if (a_FrameIndex[i] == l_CurrentFrameIndex)
            {
                RefreshCurrentBodyOrientationVisualForCurrentFrame();
            }
        }
    }

    //Get the angle for the current frame, if not calculated, calculate the angle
    public float GetPathAngleForFrame(int a_FrameIndex, bool forceRefresh = false)
    {
        // m_PathAngle caches the result, and float.MaxValue means it is not computed yet. A
        // FreeAngle frame without a stroke returns its own angle minus 90 and nothing is cached.
        // The last frame faces along the path that arrives at it, and every other frame faces
        // along its outgoing path.
        if(m_ObjectModel.type != OBJECT_TYPE.PLAYER || !m_ShowPlayerBodyOrientation)
            return float.MaxValue;

        if (m_FrameList[a_FrameIndex].m_BodyOrientation == BodyOrientation.FreeAngle && m_FrameList[a_FrameIndex].AssociatedStroke == null)
            return m_FrameList[a_FrameIndex].m_Angle - 90;

        if (m_FrameList[a_FrameIndex].m_PathAngle == float.MaxValue || forceRefresh)
        {
            //last frame
            if (a_FrameIndex == m_FrameList.Count - 1)
            {
                m_FrameList[a_FrameIndex].m_PathAngle = CalculateAngleForPreviousFrame(a_FrameIndex);
            }
            else
            {
                m_FrameList[a_FrameIndex].m_PathAngle = CalculatePathAngleForNextFrame(a_FrameIndex);
            }
        }
        return m_FrameList[a_FrameIndex].m_PathAngle;
    }

    //Calculate the angle for the next frame, use stroke info
    public float CalculatePathAngleForNextFrame(int a_FrameIndex)
    {
        // Facing is the direction of the first segment of the outgoing stroke, so the stroke needs
        // at least two space points. Points (0,0) and (0,1) give an Atan2 of 90, stored as -90. A
        // frame without a stroke gets the team default for rendering.
        if (m_ObjectModel.type != OBJECT_TYPE.PLAYER || !m_ShowPlayerBodyOrientation || !m_AddedToAnimation)
            return float.MaxValue;

        if (a_FrameIndex + 1 <= m_FrameList.Count)
        {
            if (m_FrameList[a_FrameIndex].AssociatedStroke != null)
            {
                //get the stroke information to extrapole the angle between the frames
                return (float)Math.Atan2(m_FrameList[a_FrameIndex].AssociatedStroke.m_SpacePoints[1].y - m_FrameList[a_FrameIndex].AssociatedStroke.m_SpacePoints[0].y, m_FrameList[a_FrameIndex].AssociatedStroke.m_SpacePoints[1].x - m_FrameList[a_FrameIndex].AssociatedStroke.m_SpacePoints[0].x) * (-1.0f) * (float)m_RadToDeg;
            }
            else
            {
                return GetDefaultPlayerAngle(true);
            }
        }
        else
        {
            return GetDefaultPlayerAngle(true);
        }
    }
    
    //Calculate the angle for the previous frame, use stroke info
    public float CalculateAngleForPreviousFrame(int a_FrameIndex)
    {
        // Facing is the direction from the previous stroke's second-to-last point to this frame's
        // position. A point at (2,2) and a position at (3,2) give 0. Frame 0, or a frame whose
        // previous frame has no stroke, gets the team default.
        if (m_ObjectModel.type != OBJECT_TYPE.PLAYER || !m_ShowPlayerBodyOrientation || !m_AddedToAnimation)
            return float.MaxValue;

        if (a_FrameIndex - 1 >= 0 && m_ShowPlayerBodyOrientation)
        {
            //If the previous frame has a stroke (and if a stroke is activated), stroke information will be used
            if (m_FrameList[a_FrameIndex-1].AssociatedStroke != null)
            {

                //get the stroke information to extrapole the angle between the frames
                return (float)Math.Atan2(m_FrameList[a_FrameIndex].Position.y - m_FrameList[a_FrameIndex - 1].AssociatedStroke.m_SpacePoints[m_FrameList[a_FrameIndex-1].AssociatedStroke.m_SpacePoints.Length - 2].y, m_FrameList[a_FrameIndex].Position.x - m_FrameList[a_FrameIndex - 1].AssociatedStroke.m_SpacePoints[m_FrameList[a_FrameIndex-1].AssociatedStroke.m_SpacePoints.Length-2].x) * (-1.0f) * (float)m_RadToDeg;
            }
            else
            {
                return GetDefaultPlayerAngle(true);
            }
        }
        else
        {
            return GetDefaultPlayerAngle(true);
        }
    }

    /// <summary>
    /// Team 1 gets 90 and other teams get 270. The render form subtracts 90, giving 0 and 180, to
    /// match the -90 used for static and FreeAngle rotations.
    /// </summary>
    private float GetDefaultPlayerAngle(bool forRender = true)
    {
        if (((PlayerModel)m_ObjectModel).m_TeamModel != BoardManager.m_CurrentTeam1Model)
        {
            return 270 - (forRender?90:0);
        }
        else
        {
            return 90 - (forRender ? 90 : 0);
        }
    }

    /// <summary>
    /// The same defaults as the instance method, with the team given as a flag instead of being
    /// read from the model.
    /// </summary>
    public static float GetDefaultPlayerAngle(bool team1, bool forRender = true)
    {
        if (!team1)
        {
            return 270 - (forRender ? 90 : 0);
        }
        else
        {
            return 90 - (forRender ? 90 : 0);
        }
    }

    /// <summary>
    /// During playback, the current frame's stroke is set to TRANSPARENCY when paths are shown, and
    /// the previous frame's stroke is set back to 255. A value of -1 means there is no previous
    /// frame. The previous frame's end symbol is read whenever it has a stroke, so the two must
    /// exist together.
    /// </summary>
    public void PlayShowOnlyFrameStroke(int a_FrameIndex, int a_PreviousFrameIndex)
    {
        //reset the transparency for the appropriate strokes
        if (m_FrameList[a_FrameIndex].AssociatedStroke != null && ShowInkPath)
        {
            m_FrameList[a_FrameIndex].UpdateAssociatedStrokeTransparency(AnimatedBoardView.TRANSPARENCY);
        }

        //if there is a transparency for another frame, let's reset it
        if (a_PreviousFrameIndex != -1 && (a_FrameIndex != a_PreviousFrameIndex))
        {
            if (m_FrameList[a_PreviousFrameIndex].AssociatedStroke != null && (m_FrameList[a_PreviousFrameIndex].AssociatedStrokeEndSymbol.m_AssociatedStroke.DrawingAttributes.Transparency != 255))
            {
                m_FrameList[a_PreviousFrameIndex].UpdateAssociatedStrokeTransparency(255);
            }
        }

    }

    /// <summary>
    /// Sets every frame that has a stroke to 255.
    /// </summary>
    public void HideAllFramesStrokes()
    {
        //reset the transparency for the appropriate strokes
        for (int i = 0; i < m_FrameList.Count; i++)
        {
            if (m_FrameList[i].AssociatedStroke != null)
            {
                m_FrameList[i].UpdateAssociatedStrokeTransparency(255);
            }
        }
    }

    /// <summary>
    /// a_PlayFrame and a_PreviousFrame index the play buffer, not the animation frames. For
    /// players, each step's angle is returned by SetBodyOrientationAngle, stored in m_TempAngle,
    /// and passed on with the next step. Because the check is a_PreviousFrame &gt; 0, the angle
    /// stored at step 0 is never passed.
    /// </summary>
    public void PlayRenderFrame(BoardView m_BoardView, int a_PlayFrame, int a_PreviousFrame)
    {
        ObjectGameObject l_ObjectGameObject = m_AssociatedGameObject.GetComponentInChildren<ObjectGameObject>();
        l_ObjectGameObject.SetPosition(m_PlayBufferList[a_PlayFrame]);

        if (m_ObjectType == OBJECT_TYPE.PLAYER && l_ObjectGameObject is PlayerGameObject)
        {
            float l_StoreBway = float.MaxValue;
			if (a_PreviousFrame > 0) 
			{
				l_StoreBway = m_PlayBufferList [a_PreviousFrame].m_TempAngle;
			}
            m_PlayBufferList[a_PlayFrame].m_TempAngle = ((PlayerGameObject)l_ObjectGameObject).SetBodyOrientationAngle(GetBodyRotationForPathAngle((float)m_PlayBufferList[a_PlayFrame].m_PathAngle, m_PlayBufferList[a_PlayFrame].bodyOrientation), l_StoreBway);
        }
    }

    /// <summary>
    /// Empties the buffer before PrepareToPlay refills it. Balls then get their scale refreshed.
    /// </summary>
    public void ClearPlayBuffer()
    {
        m_PlayBufferList.Clear();
        ObjectGameObject l_PlayerGO = m_AssociatedGameObject.GetComponentInChildren<ObjectGameObject>();

        if (l_PlayerGO is BallGameObject)
        {
            ((BallGameObject)l_PlayerGO).RefreshScale();
        }
    }

    /// <summary>
    /// Compares only x and y with the world-space box of the field collider, and z is ignored.
    /// Points exactly on an edge count as inside.
    /// </summary>
    private static bool IsPointInsideFieldBound(Vector3 p)
    {
        bool l_Result = true;

        Bounds l_FieldBounds = FieldController.GetFieldGameObject().GetComponent<Collider>().bounds;

        if (p.x < l_FieldBounds.min.x ||
            p.y < l_FieldBounds.min.y ||
            p.x > l_FieldBounds.max.x ||
            p.y > l_FieldBounds.max.y)
        {
            l_Result = false;
        }

        return l_Result;
    }

    /// <summary>
    /// Sets the flying flag on the current frame or, with editPreviousFrame, on the frame before
    /// it, clamped to 0. On frame 0 both cases edit frame 0. The stroke shadows are then updated to
    /// match.
    /// </summary>
    public void SetAerialCallback(bool isAerial, bool editPreviousFrame)
    {
        int l_Frame = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();
        l_Frame = editPreviousFrame ? Mathf.Max(l_Frame - 1, 0) : l_Frame;

        m_FrameList[l_Frame].m_IsFlying = isAerial;
        m_FrameList[l_Frame].UpdateStrokesShadow();
    }

}
