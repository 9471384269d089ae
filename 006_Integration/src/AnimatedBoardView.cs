/*
 * Runs an animated board made of several frames. Each board frame holds its own free-drawn
 * strokes, while players, training items and text objects keep their own positions and path
 * strokes for each frame, and the board keeps those per-frame lists aligned as frames are added,
 * inserted, deleted and selected. Playback and video export first lay out a timeline that gives
 * each board frame a number of render steps taken from its longest path. A coroutine then renders
 * one step per pass and moves CurrentFrame forward as each frame's steps run out. Strokes drawn
 * while playing go to a shared discard list that is emptied when playback stops or ends, and
 * selecting a frame repositions every object and refreshes stroke fading, connectors, trails and
 * finger outlines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Color = UnityEngine.Color;
using TaldeLin.Prancheta.TPInk;
using System.Threading;
using UnityEngine.UI;

public class AnimatedBoardView : BoardView {

    /// <summary>
    /// Base value that the selected frame's path stroke receives. Neighbouring frames add
    /// TRANSPARENCY_INCR per frame of distance, capped at 255, so with 80 and 70 a stroke one frame
    /// away gets 150, two away gets 220 and three or more gets 255. Both fields are public and
    /// static, so changing them affects every animated board.
    /// </summary>
    public static byte TRANSPARENCY = 80;
    public static byte TRANSPARENCY_INCR = 70;
    /// <summary>
    /// Multiplier applied to the path length of footballs and of small, large and rugby balls in
    /// CalculatePlayFrameTime, so a 400-pixel path for one of these balls counts as 280 when the
    /// longest path of a frame is chosen.
    /// </summary>
    static float BALLSPEEDFACTOR = 0.7f;
    /// <summary>
    /// Static, so one list is shared by every animated board. It collects strokes drawn during
    /// playback, which never join a frame, and DeleteAllFreeDiscardedStrokes removes them through
    /// the ink overlay of the manager's current animated board.
    /// </summary>
    private static List<StrokeGameObject> m_DiscardStrokes = new List<StrokeGameObject>();

    /// <summary>
    /// Set by Play and by both export starters, and cleared by Stop and by each coroutine once its
    /// loop ends. While it is true, new strokes go to the discard list and deletes only search that
    /// list.
    /// </summary>
    public bool m_Playing;
    public bool m_Paused;
    /// <summary>
    /// Set just before a playback or export coroutine enters its loop and cleared right after the
    /// loop; Pause does nothing while it is false.
    /// </summary>
    public bool m_Pausable;
    public bool m_PreparingPlay;
    /// <summary>
    /// Set by Stop and reset at the end of either coroutine, so it reads true between a stop
    /// request and the end of the coroutine's cleanup.
    /// </summary>
    public bool m_Stopping;
    /// <summary>
    /// True on a step where the coroutine has just landed on a board frame boundary (the start, a
    /// jump, or entry into the next frame), and false on the steps in between.
    /// </summary>
    public bool m_AnimationInExactlyFrame;
    /// <summary>
    /// Holds one model per board frame with that frame's free strokes, index-aligned with every
    /// animated object's m_FrameList. The add and delete methods keep m_NumberOfFrames equal to its
    /// count, but a load sets the count separately through SetNumberOfFramesFromFile.
    /// </summary>
    public List<AnimatedBoardFrameModel> m_BoardFrames;
    public int m_CurrentFrame;
    public int m_NumberOfFrames;
    /// <summary>
    /// Total render steps in the current timeline, the sum of NumberOfFrames over the frames laid
    /// out by Play or an export starter; each coroutine stops once its step counter reaches it.
    /// </summary>
    public int m_NumberOfTotalPlayFames;
    private Thread m_PlayThread;
    private int m_PlaySpeed = 2; //1 à 5
    /// <summary>
    /// Speed multiplier that divides frame durations. -1 marks it as not yet derived from
    /// m_PlaySpeed, which GetSpeedFactor and GetSpeedIndex check before returning.
    /// </summary>
    private float m_FloatPlaySpeed = -1;
    /// <summary>
    /// Set by SetFrameDuringPlay and consumed by the playback coroutine on its next step, which
    /// then jumps to m_ChangeFrameDuringPlayFramNumber.
    /// </summary>
    private bool m_ChangeFrameDuringPlay;
    /// <summary>
    /// Toggled by the playback coroutine while paused, so that a jump requested during a pause gets
    /// two passes through the loop before waiting resumes; Play resets it to false.
    /// </summary>
    private bool m_ChangeFrameDuringPause = true;
    private int m_ChangeFrameDuringPlayFramNumber;
    /// <summary>
    /// When true, each board frame change during playback or export also asks every animated object
    /// to show only its path stroke for the new frame.
    /// </summary>
    public static bool m_ShowAssociatedStrokeWhilePlayingFrame = true;

    public bool m_LastStrokeCreatedDuringPlay;

    public delegate void AnimationStopped();
    /// <summary>
    /// Set only by the three-argument Play overload and invoked when playback or export finishes.
    /// It is not cleared afterwards, so a later run started without a callback invokes the same one
    /// again.
    /// </summary>
    private AnimationStopped animationStoppedCallback;

    public delegate void FrameChanged();
    /// <summary>
    /// Invoked by the CurrentFrame setter on every assignment, including assignments that keep the
    /// same value and each frame advance during playback.
    /// </summary>
    private FrameChanged frameChangedCallback;

    private iVidCapPro _vidCap;
    /// <summary>
    /// Searches the scene by path on the first read and caches the component in _vidCap, so later
    /// reads skip the search.
    /// </summary>
    private iVidCapPro vidCap
    {
        get
        {
            if(_vidCap == null)
            {
                _vidCap = GameObject.Find("/VideoRecorder").GetComponent<iVidCapPro>();
            }
            return _vidCap;
        }
    }

    private string vidCapFinalVideoPath = null;

    /// <summary>
    /// Destination chosen by the most recent export starter and passed to the video start call in
    /// ExportAnimThread.
    /// </summary>
    public BoardExportManager.ExportAnimDestEnum m_ExportDest = BoardExportManager.ExportAnimDestEnum.ASSETS;

    public delegate void fSelectFrame(int a_FrameIndex);

    /// <summary>
    /// Recreated at the start of each playback or export run and cleared before every rendered
    /// step.
    /// </summary>
    private List<Stroke> strokeList = new List<Stroke>();

    /// <summary>
    /// Starts with one empty board frame and CurrentFrame at -1, so a frame must be selected before
    /// any method that indexes m_BoardFrames[CurrentFrame] is used. The name appends the count of
    /// animation boards at construction time, so a board built while that list is empty ends in 0.
    /// </summary>
    public AnimatedBoardView(TeamModel a_TeamModel1, TeamModel a_TeamModel2)
        : base(BOARD_TYPE.ANIMATION, a_TeamModel1, a_TeamModel2)
    {
        // Goes through the property setter, which checks frameChangedCallback; the callback is
        // still null at this point.
        CurrentFrame = -1;
        m_NumberOfFrames = 1;
        m_FloatPlaySpeed = 1f;
        m_BoardFrames = new List<AnimatedBoardFrameModel>();
        m_BoardFrames.Add(new AnimatedBoardFrameModel(0));

        m_BoardType = BOARD_TYPE.ANIMATION;
        m_BoardName = DravatiaText.ANIMATION_LABEL.ToUpper().DravatiaAppend(" ").DravatiaAppend(BoardManager.m_AnimationBoardViewList.Count.ToString());
    }

    /// <summary>
    /// Registers this board as the selected animated board and pushes its stored speed index to the
    /// speed bar.
    /// </summary>
    public override void OnSelected()
    {
        AnimatedBoardManager.AnimatedBoardSelected(this);
        AnimatedBoardManager.UpdateAnimationBarSpeed(m_PlaySpeed);
    }

    /// <summary>
    /// Routes newly drawn strokes. Outside playback, strokes drawn over nothing or over an object
    /// marked not movable become free strokes of the current frame. For a movable object, only the
    /// first stroke of the batch is handed to the object as its path, and an object that can fly
    /// also opens the aerial pop-up. During playback every stroke goes to the shared discard list
    /// instead.
    /// </summary>
    public override void StrokesAdded(List<StrokeGameObject> strokes, ObjectView a_OverPlayer)
    {
        if (strokes == null)
            return;

        bool l_IsMovable = false;

        // Only animated objects carry m_NotMovable; any other object view leaves l_IsMovable
        // false, so strokes drawn over it are stored as free strokes.
        if (a_OverPlayer!= null && a_OverPlayer is AnimatedObjectView)
        {
            l_IsMovable = !((AnimatedObjectView)a_OverPlayer).m_NotMovable;
        }
        if (!m_Playing)
        {
            if (a_OverPlayer == null || l_IsMovable == false)
            {
                foreach (var l_Stroke in strokes)
                    m_BoardFrames[CurrentFrame].AddStroke(l_Stroke);
            }
            else
            {
                a_OverPlayer.OnStrokeStartedOver(strokes[0]);

                if (a_OverPlayer.m_CanFly)
                {
                    PopUpController.Instance.OpenAerialPopUp((AnimatedObjectView)a_OverPlayer, false);
                }
                else
                    return;
            }
        }
        else
        {
            // These strokes never join a frame; they are removed when Stop runs or when the
            // playback coroutine ends.
            foreach (var l_Stroke in strokes)
                m_DiscardStrokes.Add(l_Stroke);
        }
    }

    public void ClearAllDiscardedStrokes()
    {
    }

    /// <summary>
    /// Matches by ink stroke Id against the current frame's free strokes. When it finds a match it
    /// removes that entry from the frame before returning true, so even a caller that only wants to
    /// test membership changes the frame. The loop breaks right after the removal, so the foreach
    /// never continues over the changed collection.
    /// </summary>
    public bool IsFreeStroke(StrokeGameObject a_Stroke)
    {

        bool l_Found = false;
        foreach (var l_Stroke in m_BoardFrames[CurrentFrame].Strokes)
        {
            if (l_Stroke.m_AssociatedStroke.Id == a_Stroke.m_AssociatedStroke.Id)
            {
                m_BoardFrames[CurrentFrame].RemoveStroke(l_Stroke);
                l_Found = true;
                break;
            }
        }

        return l_Found;
    }

    /// <summary>
    /// Every assignment calls frameChangedCallback, so loops that increment CurrentFrame notify the
    /// listener once per increment.
    /// </summary>
    public int CurrentFrame
    {
        get
        {
            return m_CurrentFrame;
        }
        set
        {
            m_CurrentFrame = value;
            if (frameChangedCallback != null)
            {
                frameChangedCallback.Invoke();
            }
        }
    }

    /// <summary>
    /// Removes a stroke from the animation data and then, only if it was a free or discarded
    /// stroke, from the ink layer through the base class. The stroke is taken from sgo, or else
    /// from the StrokeMapToGameObject component on a_StrokeObject.
    /// </summary>
    public override void DeleteStroke(GameObject a_StrokeObject, StrokeGameObject sgo = null, int overrideFrameNumber = -1)
    {

        bool l_Found = false;
        bool l_AlreadyRemovedStraightPath = false;
        // Passing -1 selects CurrentFrame; any other value targets that frame's free-stroke list.
        int l_FrameToRemoveStrokeFrom = overrideFrameNumber != -1 ? overrideFrameNumber : CurrentFrame;

        if (!m_Playing)
        {
            StrokeGameObject l_TempStroke = sgo;
            if (l_TempStroke == null)
            {
                var l_DrawMapper = a_StrokeObject.GetComponent<StrokeMapToGameObject>();
                if (l_DrawMapper != null)
                {
                    l_TempStroke = l_DrawMapper.m_StrokeGameObject;
                }
            }
            // With no stroke from either source there is nothing to match, so the method returns
            // without calling the base delete.
            if (l_TempStroke == null)
                return;

            StrokeGameObject stroke = l_TempStroke;

            // Strokes are matched by the Id of their ink stroke rather than by object reference,
            // so a different game object that wraps the same ink stroke also matches.
            foreach (var s in m_BoardFrames[l_FrameToRemoveStrokeFrom].Strokes)
            {
                if (s.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id)
                {
                    // An arrow is stored as a line stroke and a point stroke linked through
                    // extended properties. Deleting either half also removes its partner from the
                    // frame; the partner is found through GetArrowAssociatedStroke and the
                    // renderer's mapping from ink stroke to game object.
                    if (stroke.m_AssociatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.ARROW_POINT_GUID))
                    {
                        Stroke l_AssociatedLineStroke = GetArrowAssociatedStroke(stroke.m_AssociatedStroke);
                        if (l_AssociatedLineStroke != null)
                        {
                            StrokeGameObject l_StrokeGameObject = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(l_AssociatedLineStroke);
                            if (l_StrokeGameObject != null)
                            {
                                m_BoardFrames[l_FrameToRemoveStrokeFrom].RemoveStroke(l_StrokeGameObject);
                            }
                        }
                    }
                    else if (stroke.m_AssociatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.ARROW_LINE_GUID))
                    {
                        Stroke l_AssociatedPointStroke = GetArrowAssociatedStroke(stroke.m_AssociatedStroke);
                        if (l_AssociatedPointStroke != null)
                        {
                            StrokeGameObject l_StrokeGameObject = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(l_AssociatedPointStroke);
                            if (l_StrokeGameObject != null)
                            {
                                m_BoardFrames[l_FrameToRemoveStrokeFrom].RemoveStroke(l_StrokeGameObject);
                            }
                        }
                    }
                    else if (stroke.m_AssociatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.STROKE_DASHED_LINKEDLIST))
                    {
                        // A dashed line is made of segment strokes tied to a reference id, and
                        // every segment returned for that id is removed from the frame. Any
                        // exception raised while reading the properties or gathering the segments
                        // is swallowed, and the matched stroke is still removed below.
                        try
                        {
                            int l_RefId = stroke.m_AssociatedStroke.ExtendedProperties[InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data;
                            List<Stroke> l_DashStrokeList = new List<Stroke>();
                            Stroke l_StrokeRef = null;
                            l_DashStrokeList = GetAssociatedDashedStrokes(l_RefId, ref l_StrokeRef);
                            for (int index = 0; index < l_DashStrokeList.Count; index++)
                            {
                                var l_StrokeGameObject = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(l_DashStrokeList[index]);
                                if (l_StrokeGameObject != null)
                                    m_BoardFrames[l_FrameToRemoveStrokeFrom].RemoveStroke(l_StrokeGameObject);
                            }
                        }
                        catch { }
                    }

                    // The matched stroke itself is removed last, and the loop breaks at once
                    // because the frame's collection has just changed.
                    m_BoardFrames[l_FrameToRemoveStrokeFrom].RemoveStroke(s);
                    l_Found = true;
                    break;
                }
            }
            // Not a free stroke, so the method looks among the path strokes of first-team objects.
            // A match needs the object to be in the field, to have a path stroke in the frame and
            // to have a user-drawn path; the stroke may be the path, its end symbol or a member of
            // AnimationModifiedStrokeList. On a match the object deletes its own path through
            // OnStrokeOverDeleted, and the base delete at the end is skipped.
            if (!l_Found)
            {
                foreach (AnimatedObjectView o in m_TeamView1.m_PlayerViewList)
                {
                    if (o.m_FrameList.Count > 0)
                        if (l_FrameToRemoveStrokeFrom < o.m_FrameList.Count - 1)
                            if (o.m_InField && o.m_FrameList[CurrentFrame].AssociatedStroke != null)
                            {
                                if (o.m_FrameList[CurrentFrame].AssociatedStroke.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                {
                                    o.OnStrokeOverDeleted();
                                    l_AlreadyRemovedStraightPath = true;
                                    l_Found = true;
                                    break;
                                }
                                if (o.m_FrameList[CurrentFrame].AssociatedStrokeEndSymbol.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                {
                                    o.OnStrokeOverDeleted();
                                    l_Found = true;
                                    l_AlreadyRemovedStraightPath = true;
                                    break;
                                }
                                    // The break inside this loop leaves only the loop itself, but
                                    // l_Found is already set, so the searches over the remaining
                                    // groups do not run.
                                    if (o.m_FrameList[CurrentFrame].AnimationModifiedStrokeList.Count > 0)
                                {
                                    foreach (var l_Stroke in o.m_FrameList[CurrentFrame].AnimationModifiedStrokeList)
                                    {
                                        if (l_Stroke.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                        {
                                            o.OnStrokeOverDeleted();
                                            l_Found = true;
                                            l_AlreadyRemovedStraightPath = true;
                                            break;
                                        }
                                    }
                                }
                            }
                }
            }

            // Repeats the same search for the second team, and only runs if nothing has matched
            // yet; this search and the later ones check CurrentFrame rather than the override
            // frame.
            if (!l_Found)
            {
                foreach (AnimatedObjectView o in m_TeamView2.m_PlayerViewList)
                {
                    if (o.m_FrameList.Count > 0)
                        if (CurrentFrame < o.m_FrameList.Count - 1)
                            if (o.m_InField && o.m_FrameList[CurrentFrame].AssociatedStroke != null)
                            {
                                if (o.m_FrameList[CurrentFrame].AssociatedStroke.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                {
                                    o.OnStrokeOverDeleted();
                                    l_Found = true;
                                    l_AlreadyRemovedStraightPath = true;
                                    break;
                                }
                                if (o.m_FrameList[CurrentFrame].AssociatedStrokeEndSymbol.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                {
                                    o.OnStrokeOverDeleted();
                                    l_Found = true;
                                    l_AlreadyRemovedStraightPath = true;
                                    break;
                                }
                                    if (o.m_FrameList[CurrentFrame].AnimationModifiedStrokeList.Count > 0)
                                {
                                    foreach (var l_Stroke in o.m_FrameList[CurrentFrame].AnimationModifiedStrokeList)
                                    {
                                        if (l_Stroke.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                        {
                                            o.OnStrokeOverDeleted();
                                            l_Found = true;
                                            l_AlreadyRemovedStraightPath = true;
                                            break;
                                        }
                                    }
                                }
                            }
                }
            }

            // Training items are searched in the same way.
            if (!l_Found)
            {
                foreach (AnimatedObjectView o in m_TrainningItems.m_ObjectList)
                {
                    if (o.m_FrameList.Count > 0)
                        if (CurrentFrame < o.m_FrameList.Count - 1)
                            if (o.m_InField && o.m_FrameList[CurrentFrame].AssociatedStroke != null)
                            {
                                if (o.m_FrameList[CurrentFrame].AssociatedStroke.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                {
                                    o.OnStrokeOverDeleted();
                                    l_Found = true;
                                    l_AlreadyRemovedStraightPath = true;
                                    break;
                                }
                                if (o.m_FrameList[CurrentFrame].AssociatedStrokeEndSymbol.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                {
                                    o.OnStrokeOverDeleted();
                                    l_Found = true;
                                    l_AlreadyRemovedStraightPath = true;
                                    break;
                                }
                                    if (o.m_FrameList[CurrentFrame].AnimationModifiedStrokeList.Count > 0)
                                {
                                    foreach (var l_Stroke in o.m_FrameList[CurrentFrame].AnimationModifiedStrokeList)
                                    {
                                        if (l_Stroke.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                        {
                                            o.OnStrokeOverDeleted();
                                            l_Found = true;
                                            l_AlreadyRemovedStraightPath = true;
                                            break;
                                        }
                                    }
                                }
                            }
                }
            }

            // Text objects are searched last.
            if (!l_Found)
            {
                foreach (AnimatedObjectView o in m_TextObjects.textList)
                {
                    if (o.m_FrameList.Count > 0)
                        if (CurrentFrame < o.m_FrameList.Count - 1)
                            if (o.m_InField && o.m_FrameList[CurrentFrame].AssociatedStroke != null)
                            {
                                if (o.m_FrameList[CurrentFrame].AssociatedStroke.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                {
                                    o.OnStrokeOverDeleted();
                                    l_Found = true;
                                    l_AlreadyRemovedStraightPath = true;
                                    break;
                                }
                                if (o.m_FrameList[CurrentFrame].AssociatedStrokeEndSymbol.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                {
                                    o.OnStrokeOverDeleted();
                                    l_Found = true;
                                    l_AlreadyRemovedStraightPath = true;
                                    break;
                                }
                                if (o.m_FrameList[CurrentFrame].AnimationModifiedStrokeList.Count > 0)
                                {
                                    foreach (var l_Stroke in o.m_FrameList[CurrentFrame].AnimationModifiedStrokeList)
                                    {
                                        if (l_Stroke.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id && o.m_FrameList[CurrentFrame].AssociatedStrokeUserPath == true)
                                        {
                                            o.OnStrokeOverDeleted();
                                            l_Found = true;
                                            l_AlreadyRemovedStraightPath = true;
                                            break;
                                        }
                                    }
                                }
                            }
                }
            }
        }
        else
        {
            // During playback only strokes on the discard list can be deleted, and frame and path
            // strokes are left untouched. The same removal of arrow and dashed-line partners
            // applies, against the discard list. This branch finds the stroke only through
            // a_StrokeObject and ignores sgo.
            var l_DrawMapper = a_StrokeObject.GetComponent<StrokeMapToGameObject>();
            if (l_DrawMapper != null)
            {
                StrokeGameObject stroke = l_DrawMapper.m_StrokeGameObject;

                foreach (var s in m_DiscardStrokes)
                {
                    if (s.m_AssociatedStroke.Id == stroke.m_AssociatedStroke.Id)
                    {
                        if (stroke.m_AssociatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.ARROW_POINT_GUID))
                        {
                            Stroke l_AssociatedLineStroke = GetArrowAssociatedStroke(stroke.m_AssociatedStroke);
                            if (l_AssociatedLineStroke != null)
                            {
                                StrokeGameObject l_StrokeGameObject = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(l_AssociatedLineStroke);
                                if (l_StrokeGameObject != null)
                                {
                                    m_DiscardStrokes.Remove(l_StrokeGameObject);
                                }
                            }
                        }
                        else if (stroke.m_AssociatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.ARROW_LINE_GUID))
                        {
                            Stroke l_AssociatedPointStroke = GetArrowAssociatedStroke(stroke.m_AssociatedStroke);
                            if (l_AssociatedPointStroke != null)
                            {
                                StrokeGameObject l_StrokeGameObject = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(l_AssociatedPointStroke);
                                if (l_StrokeGameObject != null)
                                {
                                    m_DiscardStrokes.Remove(l_StrokeGameObject);
                                }
                            }
                        }
                        else if (stroke.m_AssociatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.STROKE_DASHED_LINKEDLIST))
                        {
                            try
                            {
                                int l_RefId = stroke.m_AssociatedStroke.ExtendedProperties[InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data;
                                List<Stroke> l_DashStrokeList = new List<Stroke>();
                                Stroke l_StrokeRef = null;
                                l_DashStrokeList = GetAssociatedDashedStrokes(l_RefId, ref l_StrokeRef);
                                for (int index = 0; index < l_DashStrokeList.Count; index++)
                                {
                                    var l_StrokeGameObject = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(l_DashStrokeList[index]);
                                    if (l_StrokeGameObject != null)
                                        m_DiscardStrokes.Remove(l_StrokeGameObject);
                                }
                            }
                            catch { }
                        }
                        m_DiscardStrokes.Remove(s);
                        l_Found = true;
                        break;

                    }
                }
            }
        }

        //Done this way because when we make a gesture to apply over object and the gesture its a straight with complete start and end
        //StrokesAdded its called twice and this stroke goes to both situations
        if (l_Found == true && l_AlreadyRemovedStraightPath == false)
        {
            // Reached only for strokes removed from a frame or from the discard list. Path strokes
            // were already handled by their object, and a stroke that matched nothing is not
            // deleted here. sgo is forwarded, but the frame override is not, so the base call
            // always gets -1.
            base.DeleteStroke(a_StrokeObject, sgo, -1);
        }
    }

    /// <summary>
    /// Deletes every discarded stroke through the ink overlay of the manager's current animated
    /// board, which is not necessarily this board, and then empties the shared list.
    /// </summary>
    private void DeleteAllFreeDiscardedStrokes()
    {
        var l_View = AnimatedBoardManager.m_CurrentAnimatedBoardView;
        var l_InkOverlay = l_View.m_InkOverlay;

        for (int i = 0; i < m_DiscardStrokes.Count; i++)
        {
            l_InkOverlay.DeleteStroke(m_DiscardStrokes[i]);
        }
        m_DiscardStrokes.Clear();
    }

    //when delete all strokes
    public override void DeleteAllStrokes()
    {
        // Outside playback only the current frame's free strokes are cleared, and object paths and
        // other frames keep theirs. During playback only the discarded strokes are removed.
        if (!m_Playing)
            m_BoardFrames[CurrentFrame].DeleteStrokes();
        else
        {
            DeleteAllFreeDiscardedStrokes();
        }
    }

    /// <summary>
    /// Does nothing when only one frame exists, so a board keeps at least one frame. Otherwise the
    /// frame is removed from the objects and the board, and then a neighbour is selected. Deleting
    /// frame 2 of 4 leaves 3 frames and selects index 2, the frame that followed it; deleting frame
    /// 3 of 4 selects index 2, the new last frame; deleting frame 0 selects the new frame 0.
    /// </summary>
    public void DeleteFrame(int a_FrameNumber)
    {
        if (m_NumberOfFrames > 1)
        {
            foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.DeleteFrame(a_FrameNumber);
            }
            foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.DeleteFrame(a_FrameNumber);
            }
            // Training items and text objects are told to delete the frame without the
            // m_AddedToAnimation check applied to players.
            foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
            {
                pv.DeleteFrame(a_FrameNumber);
            }
            foreach (TextView pv in m_TextObjects.textList)
            {
                pv.DeleteFrame(a_FrameNumber);
            }
            // The frame's strokes are deleted through its model before the model is removed from
            // the list.
            m_BoardFrames[a_FrameNumber].DeleteStrokes();
            m_BoardFrames.RemoveAt(a_FrameNumber);
            m_NumberOfFrames--;

            if (a_FrameNumber > 0)
            {
                if (a_FrameNumber < m_NumberOfFrames)
                {
                    AnimatedBoardManager.SelectFrame(a_FrameNumber);
                }
                else
                {
                    AnimatedBoardManager.SelectFrame(a_FrameNumber - 1);
                }
            }
            else
                AnimatedBoardManager.SelectFrame(a_FrameNumber);

        }
    }

    /// <summary>
    /// At the last frame, a new frame is appended only when a_CreateNew is true. AddNewFrame copies
    /// the current frame's free strokes into it, and the new frame is then selected and the board
    /// marked edited. Without a_CreateNew, a call made at the last frame does nothing.
    /// </summary>
    public void NextFrame(bool a_CreateNew)
    {
        if (CurrentFrame + 1 >= m_NumberOfFrames)
        {
            if (a_CreateNew)
            {
                AddNewFrame();
                SelectFrame(CurrentFrame + 1);
                BoardManager.SetEdited(true);
            }
        }
        else
        {
            SelectFrame(CurrentFrame + 1);
        }

    }

    /// <summary>
    /// Does nothing at frame 0 or when no frame is selected (-1).
    /// </summary>
    public void PreviousFrame()
    {
        if (CurrentFrame <= 0)
        {
            return;
        }
        else
        {
            SelectFrame(CurrentFrame - 1);
        }
    }

    /// <summary>
    /// Stores the end-of-playback callback; it stays set for later runs until another call replaces
    /// it.
    /// </summary>
    public void Play(int fps, AnimationStopped callback, int startingFrame = 0)
    {
        this.animationStoppedCallback = callback;
        Play(fps, startingFrame);
    }

    /// <summary>
    /// Lays out the playback timeline and starts the coroutine on the Main instance. Each frame
    /// from startingFrame to the second-to-last gets CalculatePlayFrameTime(i, fps) * fps / 1000
    /// steps, and the last frame gets none. At 30 fps, 1000 ms gives 30 steps, and 1234 ms gives
    /// 37020 / 1000 = 37 by integer division. FirstFrame records each frame's offset in the running
    /// total, so frames of 30 and 45 steps start at 0 and 30, for a total of 75.
    /// </summary>
    public void Play(int fps, int startingFrame = 0)
    {
        m_Playing = true;

        m_Paused = false;
        m_ChangeFrameDuringPlay = false;
        m_ChangeFrameDuringPause = false;

        // Strokes of frames from index 1 onward are hidden, and then only the starting frame is
        // shown; frame 0 is left as it was.
        for (int i = 1; i < m_BoardFrames.Count; i++)
        {
            m_BoardFrames[i].HideStrokes(false);
        }

        // Starting at the last frame or beyond restarts from frame 0: with 5 frames a start of 4
        // becomes 0, while a start of 3 is kept, because the last frame has no steps of its own.
        if (startingFrame >= m_BoardFrames.Count - 1)
        {
            startingFrame = 0;
        }

        m_NumberOfTotalPlayFames = 0;
        m_BoardFrames[startingFrame].ShowStrokes(false);
        for (int i = startingFrame; i < m_BoardFrames.Count - 1; i++)
        {
            int l_NumberOfFrames = CalculatePlayFrameTime(i, fps) * fps / 1000;

            m_BoardFrames[i].NumberOfFrames = l_NumberOfFrames;
            m_BoardFrames[i].FirstFrame = m_NumberOfTotalPlayFames;
            m_NumberOfTotalPlayFames += l_NumberOfFrames;

            // Every animated object prepares this frame with the same step count, so all objects
            // move in lockstep. Training items and text are prepared whether or not they are
            // marked as added.
            foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PrepareToPlay(l_NumberOfFrames, i);
            }
            foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PrepareToPlay(l_NumberOfFrames, i);
            }
            foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
            {
                pv.PrepareToPlay(l_NumberOfFrames, i);
            }
            foreach (TextView pv in m_TextObjects.textList)
            {
                pv.PrepareToPlay(l_NumberOfFrames, i);
            }

        }

        // Assigning CurrentFrame fires frameChangedCallback before the coroutine starts.
        CurrentFrame = startingFrame;
        Main.Instance.StartCoroutine(AnimThread(startingFrame));
    }

    /// <summary>
    /// Only requests the end. Clearing m_Playing makes the running coroutine leave its loop at the
    /// next check and run its cleanup, which resets m_Stopping. The discarded strokes are removed
    /// right away.
    /// </summary>
    public void Stop()
    {
        DeleteAllFreeDiscardedStrokes();
        m_Stopping = true;
        m_Playing = false;
    }

    /// <summary>
    /// Ignored unless playback is running and inside its loop; the animation bar is told about the
    /// paused state.
    /// </summary>
    public void Pause()
    {
        if (m_Playing && m_Pausable)
        {
            m_Paused = true;
            AnimatedBoardManager.UpdateAnimationBar(true, m_Paused);
        }
    }

    /// <summary>
    /// Clears the pause flag in every case; the loop notices it at its next check, up to 0.2
    /// seconds later.
    /// </summary>
    public void Resume()
    {
        m_Paused = false;
        AnimatedBoardManager.UpdateAnimationBar(true, m_Paused);
    }

    /// <summary>
    /// Unity coroutine that drives playback. Each pass renders one step for every animated object,
    /// updates connectors and finger outlines, yields, and then advances the counters. When the
    /// counter for the current board frame reaches that frame's NumberOfFrames, it moves
    /// CurrentFrame on, swaps the visible strokes and resets trails. It ends when the step counter
    /// reaches m_NumberOfTotalPlayFames or m_Playing is cleared, and then clears buffers, deletes
    /// discarded strokes and selects the last frame.
    /// </summary>
    public IEnumerator AnimThread(int startingFrame = 0)
    {
        int frameCount = startingFrame;
        int l_InternalFrameCount = startingFrame;
        // Step period in whole milliseconds from the manager's playback rate; at 30 fps it is 33
        // ms because integer division drops the remainder.
        int sleepTime = 1000 / AnimatedBoardManager.m_PlayFPS;
        // One below the starting step, so with a start of 0 the first render receives -1 as its
        // previous step.
        int previousCount = startingFrame - 1;

        m_AnimationInExactlyFrame = true;

        int newSleepTime = sleepTime;
        int elapsedTime = 0;
        float timeCount1 = 0;
        float timeCount2 = 0;
        int totalTime = 0;
        m_Pausable = true;

        strokeList = new List<Stroke>();

        // Before the loop, each animated object hides all its path strokes and shows only the one
        // for the starting frame.
        foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)
            {
                pv.HideAllFramesStrokes();
                pv.PlayShowOnlyFrameStroke(frameCount, previousCount);
            }
        }
        foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)
            {
                pv.HideAllFramesStrokes();
                pv.PlayShowOnlyFrameStroke(frameCount, previousCount);
            }
        }
        foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
        {
            if (pv.m_AddedToAnimation)
            {
                pv.HideAllFramesStrokes();
                pv.PlayShowOnlyFrameStroke(frameCount, previousCount);
            }
        }
        foreach (TextView pv in m_TextObjects.textList)
        {
            if (pv.m_AddedToAnimation)
            {
                pv.HideAllFramesStrokes();
                pv.PlayShowOnlyFrameStroke(frameCount, previousCount);
            }
        }

        // Passing -1 as the previous frame makes every in-field tracked object restart its trail.
        SetTrailsForFrame(startingFrame, -1);

        while (frameCount < m_NumberOfTotalPlayFames && m_Playing == true)
        {
            if (m_Paused == true)
            {
                // Traced for a jump requested while paused: the first pass sees the pending jump
                // and toggles the pause flag to true, then renders and applies the jump. The
                // second pass finds the flag true, toggles it back to false and renders the target
                // frame's first step. The third pass sees both flags false and goes back to
                // polling every 0.2 seconds.
                if (m_ChangeFrameDuringPlay == false && m_ChangeFrameDuringPause == false)
                {
                    yield return new WaitForSeconds(0.2f);
                    continue;
                }
                else
                {
                    if (m_ChangeFrameDuringPause == true)
                        m_ChangeFrameDuringPause = false;
                    else
                        m_ChangeFrameDuringPause = true;
                }
            }

            // Real time at the start of the step's work, used below to shorten the wait so that
            // each step lasts about sleepTime.
            timeCount1 = Time.realtimeSinceStartup;

            strokeList.Clear();

            foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PlayRenderFrame(this, frameCount, previousCount);
            }
            foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PlayRenderFrame(this, frameCount, previousCount);
            }
            foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PlayRenderFrame(this, frameCount, previousCount);
            }
            foreach (AnimatedObjectView pv in m_TextObjects.textList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PlayRenderFrame(this, frameCount, previousCount);
            }

            // Connectors follow either the 2D or the 3D viewer, depending on the current view
            // mode.
            if (MainButtons.is2DView)
                Main.Instance.connectorViewer2D.UpdateConnectorsForAnimation(CurrentFrame);
            else
                Board3DManager.instance.m_ConnectorViewer.UpdateConnectorsForAnimation(CurrentFrame); //might not be the smartest move but ok

            SetFingersForFrame(CurrentFrame, -1);

            yield return 0; //avoid os blocking

            previousCount = frameCount; //this has to be here before the frameCount++, otherwise the previous count will not be set for all the other guys during the player transition

            frameCount++;

            m_AnimationInExactlyFrame = false;

            l_InternalFrameCount++;


            // Handles a jump requested through SetFrameDuringPlay. The step counter moves to the
            // target frame's FirstFrame, and previousCount is set equal to it, so the next render
            // has no earlier step. Free strokes are swapped only if the frame actually changed.
            if (m_ChangeFrameDuringPlay == true)
            {
                m_AnimationInExactlyFrame = true;

                previousCount = frameCount;

                int l_PreviousFrame = CurrentFrame;

                m_ChangeFrameDuringPlay = false;
                CurrentFrame = m_ChangeFrameDuringPlayFramNumber;
                l_InternalFrameCount = 0;

                // With 4 frames, jumping to frame 3 sets the counter to the total, so the loop
                // ends on its next check; jumping to frame 1 restarts at that frame's first step.
                if (CurrentFrame == m_NumberOfFrames - 1)
                    frameCount = m_NumberOfTotalPlayFames;
                else
                    frameCount = m_BoardFrames[CurrentFrame].FirstFrame;

                if (l_PreviousFrame != CurrentFrame)
                {
                    m_BoardFrames[CurrentFrame].ShowStrokes(true);
                    m_BoardFrames[l_PreviousFrame].HideStrokes(true);
                }

                if(m_ShowAssociatedStrokeWhilePlayingFrame)
                {
                    foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, l_PreviousFrame);
                    }
                    foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, l_PreviousFrame);
                    }
                    foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, l_PreviousFrame);
                    }
                    foreach (TextView pv in m_TextObjects.textList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, l_PreviousFrame);
                    }
                }

                SetTrailsForFrame(CurrentFrame, CurrentFrame - 1);

            }
            else if (l_InternalFrameCount == m_BoardFrames[CurrentFrame].NumberOfFrames)
            {
                // The current board frame has used all its steps; with NumberOfFrames of 30, this
                // runs when the internal counter reaches 30. The next frame's strokes are then
                // shown, the previous frame's are hidden, and the counter restarts at 0.
                m_AnimationInExactlyFrame = true;
                CurrentFrame++;
                l_InternalFrameCount = 0;

                AnimatedBoardManager.UpdateAnimationBar(true, m_Paused);

                //Change board frame
                m_BoardFrames[CurrentFrame].ShowStrokes(true);
                // CurrentFrame was just incremented, so CurrentFrame - 1 is at least 0 here.
                m_BoardFrames[CurrentFrame - 1].HideStrokes(true);

                if (m_ShowAssociatedStrokeWhilePlayingFrame)
                {
                    foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, CurrentFrame - 1);
                    }
                    foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, CurrentFrame - 1);
                    }
                    foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, CurrentFrame - 1);
                    }
                    foreach (TextView pv in m_TextObjects.textList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, CurrentFrame - 1);
                    }
                }

                SetTrailsForFrame(CurrentFrame, CurrentFrame - 1);
            }

            // If a step's work took 10 ms of a 33 ms period, the coroutine waits 0.023 s. If it
            // took 40 ms, it goes on at once without making up the difference, so playback then
            // runs slower than real time.
            timeCount2 = Time.realtimeSinceStartup;
            elapsedTime = (int)((timeCount2 - timeCount1) * 1000);

            if (sleepTime > elapsedTime)
            {
                float l_SleepTime = (sleepTime - elapsedTime) / 1000f;
                yield return new WaitForSeconds(l_SleepTime);
                totalTime += elapsedTime + (sleepTime - elapsedTime);
            }
            else
            {
                totalTime += elapsedTime;
            }
            sleepTime = newSleepTime;
        }

        // From here on, Pause has no effect.
        m_Pausable = false;

        foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)
                pv.ClearPlayBuffer();
        }
        foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)
                pv.ClearPlayBuffer();
        }
        foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
        {
            if (pv.m_AddedToAnimation)
                pv.ClearPlayBuffer();
        }
        foreach (TextView pv in m_TextObjects.textList)
        {
            if (pv.m_AddedToAnimation)
                pv.ClearPlayBuffer();
        }

        // m_Playing is cleared before the discarded strokes are deleted, so any stroke drawn from
        // now on is added to a frame again.
        m_Playing = false;

        DeleteAllFreeDiscardedStrokes();

        // Playback always leaves the board on its last frame, wherever it started or stopped, and
        // ExternalSelectFrame then repositions everything for that frame.
        CurrentFrame = m_NumberOfFrames - 1;
        DeactivateFingers();
        ExternalSelectFrame(CurrentFrame);
        if (animationStoppedCallback != null)
        {
            animationStoppedCallback.Invoke();
        }

        SetTrailsActive(false);

        m_Stopping = false;
        m_Paused = false;
    }




    /// <summary>
    /// Lays out an export timeline from frame 0 and starts ExportAnimThread without waiting for it.
    /// Unlike Play, the last frame is included with exactly one step so that its pose is rendered
    /// into the video: frames of 30 and 45 steps plus the last frame give a total of 76.
    /// </summary>
    public void PlayExport(int fps, BoardExportManager.ExportAnimDestEnum a_ExportDestiny, string path, bool isVertical = false)
    {

        m_Playing = true;

        m_Paused = false;
        m_ChangeFrameDuringPlay = false;
        m_ChangeFrameDuringPause = false;
        m_ExportDest = a_ExportDestiny;

        m_NumberOfTotalPlayFames = 0;
        for (int i = 1; i < m_BoardFrames.Count; i++)
        {
            m_BoardFrames[i].HideStrokes(false);
        }
        m_BoardFrames[0].ShowStrokes(false);
        for (int i = 0; i < m_BoardFrames.Count; i++)
        {
            int l_NumberOfFrames = CalculatePlayFrameTime(i, fps) * fps / 1000;

            if (i == m_BoardFrames.Count - 1)
            {
                l_NumberOfFrames = 1;
            }

            m_BoardFrames[i].NumberOfFrames = l_NumberOfFrames;
            m_BoardFrames[i].FirstFrame = m_NumberOfTotalPlayFames;
            m_NumberOfTotalPlayFames += l_NumberOfFrames;
            foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PrepareToPlay(l_NumberOfFrames, i);
            }
            foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PrepareToPlay(l_NumberOfFrames, i);
            }
            foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
            {
                pv.PrepareToPlay(l_NumberOfFrames, i);
            }
            foreach (TextView pv in m_TextObjects.textList)
            {
                pv.PrepareToPlay(l_NumberOfFrames, i);
            }

        }

        CurrentFrame = 0;

        Main.Instance.StartCoroutine(ExportAnimThread(path, isVertical));
    }

    /// <summary>
    /// Uses the same layout as Play from frame 0, so the last frame gets no steps. Because it
    /// yields the export coroutine, a caller that yields on this enumerator resumes only after the
    /// export has finished.
    /// </summary>
    public IEnumerator PlayExportSync(int fps, BoardExportManager.ExportAnimDestEnum a_ExportDestiny, string path, bool isVertical = false)
    {
        m_Playing = true;

        m_Paused = false;
        m_ChangeFrameDuringPlay = false;
        m_ChangeFrameDuringPause = false;
        m_ExportDest = a_ExportDestiny;

        m_NumberOfTotalPlayFames = 0;
        for (int i = 1; i < m_BoardFrames.Count; i++)
        {
            m_BoardFrames[i].HideStrokes(false);
        }
        m_BoardFrames[0].ShowStrokes(false);
        for (int i = 0; i < m_BoardFrames.Count - 1; i++)
        {
            int l_NumberOfFrames = CalculatePlayFrameTime(i, fps) * fps / 1000;

            m_BoardFrames[i].NumberOfFrames = l_NumberOfFrames;
            m_BoardFrames[i].FirstFrame = m_NumberOfTotalPlayFames;
            m_NumberOfTotalPlayFames += l_NumberOfFrames;
            foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PrepareToPlay(l_NumberOfFrames, i);
            }
            foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PrepareToPlay(l_NumberOfFrames, i);
            }
            foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
            {
                pv.PrepareToPlay(l_NumberOfFrames, i);
            }
            foreach (TextView pv in m_TextObjects.textList)
            {
                pv.PrepareToPlay(l_NumberOfFrames, i);
            }

        }

        CurrentFrame = 0;

        yield return Main.Instance.StartCoroutine(ExportAnimThread(path, isVertical));
    }

    /// <summary>
    /// Renders the prepared timeline into a video. It shows an activity indicator, picks a camera
    /// and output size, starts the video, and then, for each step, renders all objects, yields,
    /// waits while the exporter's append lock is held and appends the frame. At the end it finishes
    /// the video, restores object rotations, selects the last frame and reports a failure in a
    /// dialog.
    /// </summary>
    public IEnumerator ExportAnimThread(string path, bool isVertical)
    {
        BoardManager.ShowActivity(true, DravatiaText.Activities.EXPORTING.DravatiaAppend("..."));

        yield return 0; //avoid os blocking

        // Timestamps advance by this period in milliseconds; at an export rate of 30 the period is
        // 33, so step 5 is stamped at 165 ms before any hold time is added.
        int sleepTime = 1000 / AnimatedBoardManager.m_PLayExportFPS;
        Application.targetFrameRate = 30;
        int count = 0;
        int resultingVideoFrame = 0;
        int l_InternalFrameCount = 0;
        int previousCount = -1;
        bool success = true;
        // Milliseconds added to later timestamps by the one-second holds on the first and last
        // steps.
        long addedTimeToBegining = 0;

        m_AnimationInExactlyFrame = true;

        m_Pausable = true;

        Camera l_FinalRenderPhotoCam;

        int vWidth;
        int vHeight;

        // A vertical export uses a separate camera moved to the regular thumbnail camera's
        // position, takes its aspect from the configured vertical size, and rotates objects using
        // the rotations stored at index 1 of the sport position tables; those rotations are undone
        // after the loop.
        if (isVertical)
        {
            l_FinalRenderPhotoCam = GameObject.Find("ThumbCameraVertical").GetComponent<Camera>();

            l_FinalRenderPhotoCam.transform.position = GameObject.Find("ThumbCamera").transform.position;
            QualityDefines.GetVerticalVideoExportSize(out vWidth, out vHeight);
            l_FinalRenderPhotoCam.aspect = (float)vWidth / (float)vHeight;

            BoardManager.RotateObjects(SportsPositions.CameraPlayerRotation[1], SportsPositions.CameraObjectsRotation[1], SportsPositions.CameraTextRotation[1]);
        }
        else
        {
            // The width follows the camera aspect and is rounded down to a multiple of 16. A
            // height of 720 at aspect 1.6 gives 1152, which is kept; at aspect 1.777 it gives
            // 1279, which is reduced by 15 to 1264.
            QualityDefines.GetHorizontalVideoExportSizeHeight(out vHeight);
            l_FinalRenderPhotoCam = GameObject.Find(BoardManager.m_CurrentBoardView.m_Camera.GetThumbCameraName(false)).GetComponent<Camera>();
            if (MainButtons.is2DView && BoardManager.IsCurrentCameraForPhotoThumb())
            {
                l_FinalRenderPhotoCam.aspect = 1.60f;
            }

            vWidth = (int)(vHeight * l_FinalRenderPhotoCam.aspect);
            vWidth -= vWidth % 16;

        }

        // The file name comes from the current board view's name, and the destination and camera
        // chosen above are passed along.
        BoardExportManager.ExportAnim_StartVideo(vWidth, vHeight, path, BoardExportManager.BestNameForFile(BoardManager.m_CurrentBoardView.m_BoardName), m_ExportDest, l_FinalRenderPhotoCam, false);

        strokeList = new List<Stroke>();

        foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)
            {
                pv.HideAllFramesStrokes();
                pv.PlayShowOnlyFrameStroke(0, -1);
            }
        }
        foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)
            {
                pv.HideAllFramesStrokes();
                pv.PlayShowOnlyFrameStroke(0, -1);
            }
        }
        foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
        {
            if (pv.m_AddedToAnimation)

                pv.PlayShowOnlyFrameStroke(0, -1);
        }
        foreach (AnimatedObjectView pv in m_TextObjects.textList)
        {
            if (pv.m_AddedToAnimation)

                pv.PlayShowOnlyFrameStroke(0, -1);
        }

        yield return 0; //avoid os blocking

        // Trail setup for frame 0 treats every tracked object as newly entering the field.
        SetTrailsForFrame(0, -1);

        // The loop also ends after the first failed frame append.
        while (count < m_NumberOfTotalPlayFames && m_Playing == true && success == true)
        {
            strokeList.Clear();

            foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PlayRenderFrame(this, count, previousCount);
            }
            foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
            {
                if (pv.m_AddedToAnimation)
                    pv.PlayRenderFrame(this, count, previousCount);
            }
            foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
            {
                if (pv.m_AddedToAnimation)

                    pv.PlayRenderFrame(this, count, previousCount);
            }
            foreach (AnimatedObjectView pv in m_TextObjects.textList)
            {
                if (pv.m_AddedToAnimation)

                    pv.PlayRenderFrame(this, count, previousCount);
            }

            SetFingersForFrame(CurrentFrame, -1);

            if (MainButtons.is2DView)
                Main.Instance.connectorViewer2D.UpdateConnectorsForAnimation(CurrentFrame);
            else
                Board3DManager.instance.m_ConnectorViewer.UpdateConnectorsForAnimation(CurrentFrame); //might not be the smartest move but ok

            yield return 0; //avoid os blocking

            // Each new frame waits, one rendered frame at a time, until the exporter's append lock
            // is released.
            while (BoardExportManager.ExportAnim_AppendFrameLocked())
            {
                yield return 0;
            }


            // resultingVideoFrame counts every appended frame, including the hold copies added
            // below.
            success = BoardExportManager.ExportAnim_AddCurrentFrame(count * sleepTime + addedTimeToBegining, vWidth, vHeight, resultingVideoFrame++);

            // The first and last steps are each appended m_PLayExportFPS more times, spread over
            // 1000 ms. At 30 fps with a 33 ms period, step 0 is written at 0 and then at 0, 33, 66
            // and so on up to 966, after which step 1 is stamped 33 + 1000 = 1033. With a single
            // step, both conditions hold on the same pass, so only one second is added.
            if (count == 0 || count == m_NumberOfTotalPlayFames - 1)
            {
                for (int i = 0; i < AnimatedBoardManager.m_PLayExportFPS; i++)
                {
                    success = BoardExportManager.ExportAnim_AddCurrentFrame(count * sleepTime + addedTimeToBegining + i * 1000 / AnimatedBoardManager.m_PLayExportFPS, vWidth, vHeight, resultingVideoFrame++);
                }

                addedTimeToBegining += 1000;
            }
            yield return 0; //avoid os blocking

            previousCount = count; //this has to be here before the frameCount++, otherwise the previous count will not be set for all the other guys during the player transition

            count++;

            m_AnimationInExactlyFrame = false;

            l_InternalFrameCount++;

            // The extra bound keeps CurrentFrame from moving past the last board frame, which
            // PlayExport gives one step.
            if (l_InternalFrameCount == m_BoardFrames[CurrentFrame].NumberOfFrames && CurrentFrame < m_BoardFrames.Count - 1)
            {
                m_AnimationInExactlyFrame = true;
                CurrentFrame++;
                l_InternalFrameCount = 0;

                m_BoardFrames[CurrentFrame].ShowStrokes(true);
                m_BoardFrames[CurrentFrame - 1].HideStrokes(true);
                if (m_ShowAssociatedStrokeWhilePlayingFrame)
                {
                    foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, CurrentFrame - 1);
                    }
                    foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, CurrentFrame - 1);
                    }
                    foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, CurrentFrame - 1);
                    }
                    foreach (TextView pv in m_TextObjects.textList)
                    {
                        if (pv.m_AddedToAnimation)
                            pv.PlayShowOnlyFrameStroke(CurrentFrame, CurrentFrame - 1);
                    }
                }

                SetTrailsForFrame(CurrentFrame, CurrentFrame - 1);
            }
        }

        m_Pausable = false;

        foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)
                pv.ClearPlayBuffer();
        }
        foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)
                pv.ClearPlayBuffer();
        }
        foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
        {
            if (pv.m_AddedToAnimation)
                pv.ClearPlayBuffer();
        }
        foreach (TextView pv in m_TextObjects.textList)
        {
            if (pv.m_AddedToAnimation)
                pv.ClearPlayBuffer();
        }

        m_Playing = false;

        SetTrailsActive(false);

        // The board ends on its last frame after an export as well, and the frame rate target is
        // set to 30 again.
        CurrentFrame = m_NumberOfFrames - 1;
        Application.targetFrameRate = 30;
        // Total duration is steps times period plus the holds: 76 steps at 33 ms with two holds
        // give 2508 + 2000 = 4508 ms.
        BoardExportManager.ExportAnim_FinishVideoAndMoveToCameraRoll(m_NumberOfTotalPlayFames * sleepTime + addedTimeToBegining, false, resultingVideoFrame);

        int currentAnimationCamera = BoardManager.lastGlobalCamera.cameraIndex;
        // Object rotations are restored from the last global camera, which undoes the rotation
        // applied for a vertical export.
        BoardManager.RotateObjects(BoardManager.lastGlobalCamera.GetPlayerRotation(), BoardManager.lastGlobalCamera.GetObjectRotation(), BoardManager.lastGlobalCamera.GetTextRotation());

        DeactivateFingers();
        ExternalSelectFrame(CurrentFrame);

        if (animationStoppedCallback != null)
        {
            animationStoppedCallback.Invoke();
        }

        m_Stopping = false;
        m_Paused = false;
        if (!success)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Export.VIDEO_FAILED_TEXT);
            BoardManager.ShowActivity(false);
        }
    }

    /// <summary>
    /// Returns a frame's duration in milliseconds from the longest path stroke among the animated
    /// objects in that frame, with ball paths shortened by their speed factor. The length is
    /// converted using the current sport's pixels-per-second rate, divided by the play speed
    /// factor, and raised to the minimum frame time if shorter. Each object marked as added needs
    /// an entry at a_FrameIndex.
    /// </summary>
    public int CalculatePlayFrameTime(int a_FrameIndex, int fps)
    {
        float l_MaxLenght = 0;
        float l_ReturnTime;

        foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)
                l_MaxLenght = Math.Max(l_MaxLenght, pv.m_FrameList[a_FrameIndex].m_AssociatedStrokeLength);
        }
        foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)
                l_MaxLenght = Math.Max(l_MaxLenght, pv.m_FrameList[a_FrameIndex].m_AssociatedStrokeLength);
        }
        foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
        {
            if(pv.m_AddedToAnimation)
            {
                // Six ball types are scaled, so a 1000-pixel tennis ball path counts as 300, and a
                // ball covers a longer path than a player in the same time.
                if (pv.m_ObjectType == OBJECT_TYPE.BALL || pv.m_ObjectType == OBJECT_TYPE.SMALL_BALL || pv.m_ObjectType == OBJECT_TYPE.LARGE_BALL || pv.m_ObjectType == OBJECT_TYPE.TENNIS_BALL || pv.m_ObjectType == OBJECT_TYPE.VOLLEY_BALL || pv.m_ObjectType == OBJECT_TYPE.RUGBY_BALL)
                    l_MaxLenght = Math.Max(l_MaxLenght, pv.m_FrameList[a_FrameIndex].m_AssociatedStrokeLength * GetBallSpeedFactor(pv.m_ObjectType));
                else
                    l_MaxLenght = Math.Max(l_MaxLenght, pv.m_FrameList[a_FrameIndex].m_AssociatedStrokeLength);
            }
        }
        foreach (AnimatedObjectView pv in m_TextObjects.textList)
        {
            if (pv.m_AddedToAnimation)
                l_MaxLenght = Math.Max(l_MaxLenght, pv.m_FrameList[a_FrameIndex].m_AssociatedStrokeLength);
        }

        //PLAYER SPEED
        l_ReturnTime = (1000 * l_MaxLenght) / AnimatedBoardManager.PLAYER_PIXELPERSEC_SPEED_BY_SPORT[(int)BoardManager.m_CurrentSport];
        // A factor of 2 halves the time, so 2000 ms becomes 1000 ms; a factor of 0.5 doubles it to
        // 4000 ms.
        l_ReturnTime *= (1f / m_FloatPlaySpeed);

        // A frame with no path or only a very short one still lasts the minimum time.
        if (l_ReturnTime < AnimatedBoardManager.MIN_PLAYFRAME_TIME_MS)
            l_ReturnTime = AnimatedBoardManager.MIN_PLAYFRAME_TIME_MS;

        // The cast drops any fraction, so 1999.9 ms becomes 1999.
        return (int)l_ReturnTime;
    }

    /// <summary>
    /// Factors below 1 shorten a ball's effective path in CalculatePlayFrameTime. Footballs and
    /// small, large and rugby balls share BALLSPEEDFACTOR, tennis balls use 0.3 and volleyballs
    /// 0.5, and any other type gets 1, which leaves the length unchanged.
    /// </summary>
    public float GetBallSpeedFactor(OBJECT_TYPE ball)
    {
        switch (ball)
        {
            case OBJECT_TYPE.BALL:
            case OBJECT_TYPE.SMALL_BALL:
            case OBJECT_TYPE.LARGE_BALL:
            case OBJECT_TYPE.RUGBY_BALL: return BALLSPEEDFACTOR;
            case OBJECT_TYPE.TENNIS_BALL: return 0.3f;
            case OBJECT_TYPE.VOLLEY_BALL: return 0.5f;
        }
        //default type of ball, should never happen, but eh
        return 1f;
    }

    /// <summary>
    /// Appends a frame read from a file without changing m_NumberOfFrames or any object's frames;
    /// the count is set separately through SetNumberOfFramesFromFile.
    /// </summary>
    public void AddFrameFromFile(AnimatedBoardFrameModel a_FrameModel)
    {
        m_BoardFrames.Add(a_FrameModel);
    }

    /// <summary>
    /// Appends a frame, gives every animated object a matching frame, and copies the current
    /// frame's free strokes into it. The model's index is the new count minus one, for example 3
    /// when going from 3 to 4 frames. The new frame is not selected here; NextFrame does that.
    /// </summary>
    public void AddNewFrame()
    {
        m_NumberOfFrames++;
        AnimatedBoardFrameModel l_AnimatedFrame = new AnimatedBoardFrameModel(m_NumberOfFrames - 1);
        m_BoardFrames.Add(l_AnimatedFrame);

        foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)

                pv.AddNewFrame();
        }
        foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)

                pv.AddNewFrame();
        }
        foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
        {
            if (pv.m_AddedToAnimation)

                pv.AddNewFrame();
        }
        foreach (AnimatedObjectView pv in m_TextObjects.textList)
        {
            if (pv.m_AddedToAnimation)

                pv.AddNewFrame();
        }

        copyStrokes(l_AnimatedFrame, m_CurrentFrame);
    }

    /// <summary>
    /// Inserts a frame at newFrameIndex and fills it with copies of the free strokes of the frame
    /// that held that index before the insert, which is now at newFrameIndex + 1: inserting at 2
    /// copies what becomes frame 3. Since index + 1 is read after the insert, newFrameIndex must be
    /// below the old frame count. The new frame is then selected and the board marked edited.
    /// </summary>
    public void AddNewFrame(int newFrameIndex)
    {
        m_NumberOfFrames++;
        AnimatedBoardFrameModel l_AnimatedFrame = new AnimatedBoardFrameModel(newFrameIndex);
        m_BoardFrames.Insert(newFrameIndex, l_AnimatedFrame);

        foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)

                pv.AddNewFrame(newFrameIndex);
        }
        foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
        {
            if (pv.m_AddedToAnimation)

                pv.AddNewFrame(newFrameIndex);
        }
        foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
        {
            if (pv.m_AddedToAnimation)
                pv.AddNewFrame(newFrameIndex);
        }
        foreach (AnimatedObjectView pv in m_TextObjects.textList)
        {
            if (pv.m_AddedToAnimation)
                pv.AddNewFrame(newFrameIndex);
        }

        copyStrokes(l_AnimatedFrame, newFrameIndex + 1);

        SelectFrame(newFrameIndex);

        BoardManager.SetEdited(true);
    }

    /// <summary>
    /// Copies each free stroke of frame indexToCopy into newFrame with cloned drawing attributes
    /// and extended properties, then rewrites the properties that hold stroke ids so that arrows
    /// and dashed lines point at the copies. When a value is not a source id, the hashtable lookup
    /// returns null, unboxing it throws, and the value is left unchanged. Dashed strokes are then
    /// regrouped by reference id and registered in m_DashStrokesHastable.
    /// </summary>
    private void copyStrokes(AnimatedBoardFrameModel newFrame, int indexToCopy)
    {
        Hashtable _newIDHash = new Hashtable(); //used internally to copy dashed lines
        List<Stroke> _dashedStrokeRefList = new List<Stroke>();
        Hashtable _dashedStrokeList = new Hashtable();

        foreach (var l_Stroke in m_BoardFrames[indexToCopy].Strokes)
        {
            var l_NewStroke = m_InkOverlay.CopyStrokeGameObject(l_Stroke, true);

            newFrame.AddStroke(l_NewStroke);

            l_NewStroke.m_AssociatedStroke.DrawingAttributes = (DrawingAttributes)l_Stroke.m_AssociatedStroke.DrawingAttributes.Clone();
            foreach (var extp in l_Stroke.m_AssociatedStroke.ExtendedProperties)
            {
                l_NewStroke.m_AssociatedStroke.ExtendedProperties.Add(extp.Id, extp.Data);
            }
            _newIDHash.Add(l_Stroke.m_AssociatedStroke.Id, l_NewStroke.m_AssociatedStroke.Id); //DASH IDS
        }

        foreach (var l_Stroke in newFrame.Strokes)
        {
            Stroke currentStroke = l_Stroke.m_AssociatedStroke;

            foreach (var extp in currentStroke.ExtendedProperties)
            {
                // The two halves of an arrow store each other's id, so both the line and the point
                // properties are remapped to the copied partner.
                if (extp.Id == InkDefines.ARROW_LINE_GUID)
                {
                    try { extp.Data = (int)_newIDHash[extp.Data]; } catch { }
                    continue;
                }
                if (extp.Id == InkDefines.ARROW_POINT_GUID)
                {
                    try { extp.Data = (int)_newIDHash[extp.Data]; } catch { }
                    continue;
                }
                if (extp.Id == InkDefines.ARROW_OLD_STROKEID)
                {
                    try { extp.Data = (int)_newIDHash[extp.Data]; } catch { }
                    continue;
                }
                //DASHED STROKES
                if (extp.Id == InkDefines.STROKE_DASHED_LINKTOREFERENCE)
                {
                    try { extp.Data = (int)_newIDHash[extp.Data]; } catch { }
                    continue;
                }
                // Segments of a dashed line are collected here and attached to their reference
                // stroke's group below.
                if (extp.Id == InkDefines.STROKE_DASHED_LINKEDLIST)
                {
                    try { extp.Data = (int)_newIDHash[extp.Data]; } catch { }
                    _dashedStrokeRefList.Add(currentStroke);
                }
                else if (extp.Id == InkDefines.STROKE_DASHED_REFERENCE)
                {
                    // A reference stroke starts a group keyed by its link-to-reference value. A
                    // second stroke with the same key makes Hashtable.Add throw, and that stroke
                    // is skipped.
                    try
                    {
                        List<Stroke> temp = new List<Stroke>();
                        temp.Add(currentStroke);
                        _dashedStrokeList.Add(currentStroke.ExtendedProperties[InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data, temp);
                    }
                    catch (Exception) { }
                }
            }


        }

        // Each segment joins the group for the key it links to. If the key has no group, the cast
        // yields null, Add throws, and the segment is skipped.
        foreach (Stroke linkedStroke in _dashedStrokeRefList)
        {
            try
            {
                int linkRef = linkedStroke.ExtendedProperties[InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data;
                ((List<Stroke>)(_dashedStrokeList[linkRef])).Add(linkedStroke);
            }
            catch (Exception) { }
        }

        // In each group, the reference stroke, which is first, is moved to the end, and the while
        // loop first removes every copy of it. All members then point to its id, and the group is
        // stored under that id. For a reference R with segments A and B, the list [R, A, B]
        // becomes [A, B, R].
        foreach (int key in _dashedStrokeList.Keys)
        {
            List<Stroke> dashLinkedList = (List<Stroke>)_dashedStrokeList[key];
            Stroke referenceStroke = dashLinkedList[0];
            while (dashLinkedList.IndexOf(referenceStroke) != -1)
                dashLinkedList.Remove(referenceStroke);
            dashLinkedList.Add(referenceStroke);

            foreach (Stroke linkedStroke in dashLinkedList)
            {
                linkedStroke.ExtendedProperties[InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data = referenceStroke.Id; //ALL LINKED STROKES MUST REFER TO REFERENCE STROKE
            }

            // The earlier copy gave the reference stroke STROKE_DASHED_REFERENCE; Add replaces a
            // property the stroke already has.
            referenceStroke.ExtendedProperties.Add(InkDefines.STROKE_DASHED_REFERENCE, 1);
            referenceStroke.ExtendedProperties.Add(InkDefines.STROKE_DASHED_LINKTOREFERENCE, referenceStroke.Id);
            m_DashStrokesHastable.Add(referenceStroke.Id, dashLinkedList);
        }
    }

    /// <summary>
    /// Entry point for frame changes made from outside the board; it does exactly what SelectFrame
    /// does.
    /// </summary>
    public void ExternalSelectFrame(int a_FrameIndex)
    {
        SelectFrame(a_FrameIndex);
    }

    /// <summary>
    /// Brings the whole board to a frame: it closes toolbars, sets CurrentFrame, shows only that
    /// frame's free strokes, places players, items and text at their stored positions with path
    /// strokes faded around the frame, and updates ball possession, connectors and finger outlines.
    /// The index is not checked here.
    /// </summary>
    public void SelectFrame(int a_FrameIndex)
    {
        ToolbarController.Instance.CloseToolbars();

        CurrentFrame = a_FrameIndex;

        SelectBoardFrame(a_FrameIndex);
        SelectPlayersFrame(a_FrameIndex);
        SelectObjectsFrame(a_FrameIndex);
        SelectTextFrame(a_FrameIndex);
        SetPlayersBallPossessionOnFrame(a_FrameIndex);
        if (MainButtons.is2DView)
            Main.Instance.connectorViewer2D.UpdateConnectors();
        else
            Board3DManager.instance.m_ConnectorViewer.UpdateConnectors();

        SetFingersForFrame(a_FrameIndex, -1);
    }

    private void SetConnectorsVisibility(int frameIndex)
    {
        var connectors = BoardManager.m_CurrentBoardView.m_Connectors.connectors.ToArray();
        foreach (ConnectorView connector in connectors)
        {
            var associatedPlayers = connector.GetPlayerModels();
            if(associatedPlayers.Length > 0)
            {
                var views = new PlayerView[associatedPlayers.Length];
                for (var i = 0; i < views.Length; i++)
                    views[i] = (PlayerView)GameObjectManager.GetAssociatedObjectView(associatedPlayers[i]);
            }
        }
        

    }

    /// <summary>
    /// Shows the strokes of exactly one frame and hides all the others; an index outside the list
    /// hides every frame.
    /// </summary>
    public void SelectBoardFrame(int a_FrameIndex)
    {

        for (int i = 0; i < m_BoardFrames.Count; i++)
        {
            if (i == a_FrameIndex)
                m_BoardFrames[i].ShowStrokes(false);
            else
            {
                m_BoardFrames[i].HideStrokes(false);
            }
        }
    }

    /// <summary>
    /// Players whose frame count differs from m_NumberOfFrames are skipped, so objects not yet in
    /// the animation keep their place. The first ObjectGameObject among the children, inactive ones
    /// included, is moved: a ball component is placed with SetPositionAndSkipPlayerCheck and
    /// anything else with SetPosition, and players in the field also get the body angle stored for
    /// the frame.
    /// </summary>
    public void SelectPlayersFrame(int a_FrameIndex)
    {
        foreach (AnimatedObjectView pv in m_TeamView1.m_PlayerViewList)
        {
            if (pv.m_FrameList.Count > 0)
            {
                if (pv.m_FrameList.Count == m_NumberOfFrames)
                {
                    // m_InField is copied from the frame before positioning, and it decides both
                    // whether the body angle is set and how the path strokes fade.
                    pv.m_InField = pv.m_FrameList[a_FrameIndex].InField;

                    GameObject l_Temp = pv.m_AssociatedGameObject;

                    if (l_Temp != null)
                    {
                        ObjectGameObject l_PlayerGameObject = l_Temp.GetComponentsInChildren<ObjectGameObject>(true)[0];
                        if (l_PlayerGameObject != null)
                        {
                            if (l_PlayerGameObject is BallGameObject)
                            {
                                ((BallGameObject)l_PlayerGameObject).SetPositionAndSkipPlayerCheck(pv.m_FrameList[a_FrameIndex].Position.x, pv.m_FrameList[a_FrameIndex].Position.y, pv.m_ObjectModel.defaultZ);
                            }
                            else
                            {
                                l_PlayerGameObject.SetPosition(pv.m_FrameList[a_FrameIndex].Position.x, pv.m_FrameList[a_FrameIndex].Position.y, pv.m_ObjectModel.defaultZ);

                                if (l_PlayerGameObject is PlayerGameObject)
                                {
                                    if (pv.m_InField)
                                        ((PlayerGameObject)l_PlayerGameObject).SetBodyOrientationAngle(pv.GetBodyRotationForFrame(a_FrameIndex), float.MaxValue);
                                }
                            }

                        }
                    }
                    UpdateObjectStrokesAfterSelectFrame(pv, a_FrameIndex);
                }

            }
        }
        foreach (AnimatedObjectView pv in m_TeamView2.m_PlayerViewList)
        {
            if (pv.m_FrameList.Count > 0)
            {
                if (pv.m_FrameList.Count == m_NumberOfFrames)
                {
                    pv.m_InField = pv.m_FrameList[a_FrameIndex].InField;

                    GameObject l_Temp = pv.m_AssociatedGameObject;

                    if (l_Temp != null)
                    {
                        ObjectGameObject l_PlayerGameObject = l_Temp.GetComponentsInChildren<ObjectGameObject>(true)[0];
                        if (l_PlayerGameObject != null)
                        {
                            if (l_PlayerGameObject is BallGameObject)
                            {
                                ((BallGameObject)l_PlayerGameObject).SetPositionAndSkipPlayerCheck(pv.m_FrameList[a_FrameIndex].Position.x, pv.m_FrameList[a_FrameIndex].Position.y, pv.m_ObjectModel.defaultZ);
                            }
                            else
                            {
                                l_PlayerGameObject.SetPosition(pv.m_FrameList[a_FrameIndex].Position.x, pv.m_FrameList[a_FrameIndex].Position.y, pv.m_ObjectModel.defaultZ);

                                if (l_PlayerGameObject is PlayerGameObject)
                                {
                                    if (pv.m_InField)
                                        ((PlayerGameObject)l_PlayerGameObject).SetBodyOrientationAngle(pv.GetBodyRotationForFrame(a_FrameIndex), float.MaxValue);
                                }
                            }

                        }
                    }
                    UpdateObjectStrokesAfterSelectFrame(pv, a_FrameIndex);
                }

            }
        }
    }

    /// <summary>
    /// Training items are placed the same way, but here the ball check uses the object type rather
    /// than the component type.
    /// </summary>
    public void SelectObjectsFrame(int a_FrameIndex)

    {
        foreach (AnimatedObjectView pv in m_TrainningItems.m_ObjectList)
        {
            if (pv.m_FrameList.Count > 0)
            {
                if (pv.m_FrameList.Count == m_NumberOfFrames)
                {
                    pv.m_InField = pv.m_FrameList[a_FrameIndex].InField;

                    if (pv.m_ObjectType == OBJECT_TYPE.BALL || pv.m_ObjectType == OBJECT_TYPE.SMALL_BALL || pv.m_ObjectType == OBJECT_TYPE.LARGE_BALL || pv.m_ObjectType == OBJECT_TYPE.TENNIS_BALL || pv.m_ObjectType == OBJECT_TYPE.VOLLEY_BALL || pv.m_ObjectType == OBJECT_TYPE.RUGBY_BALL)
                    {
                        pv.m_AssociatedGameObject.GetComponentsInChildren<BallGameObject>(true)[0].
                            SetPositionAndSkipPlayerCheck(pv.m_FrameList[a_FrameIndex].Position.x, pv.m_FrameList[a_FrameIndex].Position.y, pv.m_ObjectModel.defaultZ);
                    }
                    else
                        pv.m_AssociatedGameObject.GetComponentsInChildren<ObjectGameObject>(true)[0].
                            SetPosition(pv.m_FrameList[a_FrameIndex].Position.x, pv.m_FrameList[a_FrameIndex].Position.y, pv.m_ObjectModel.defaultZ);
                    UpdateObjectStrokesAfterSelectFrame(pv, a_FrameIndex);
                }

            }
        }
    }

    /// <summary>
    /// Text objects are always placed with SetPosition.
    /// </summary>
    public void SelectTextFrame(int a_FrameIndex)
    {
        foreach (AnimatedObjectView pv in m_TextObjects.textList)
        {
            if (pv.m_FrameList.Count > 0)
            {
                if (pv.m_FrameList.Count == m_NumberOfFrames)
                {
                    pv.m_InField = pv.m_FrameList[a_FrameIndex].InField;

                    pv.m_AssociatedGameObject.GetComponentsInChildren<ObjectGameObject>(true)[0].
                        SetPosition(pv.m_FrameList[a_FrameIndex].Position.x, pv.m_FrameList[a_FrameIndex].Position.y, pv.m_ObjectModel.defaultZ);
                    UpdateObjectStrokesAfterSelectFrame(pv, a_FrameIndex);
                }

            }
        }
    }

    private void SetPlayersBallPossessionOnFrame(int frameIndex)
    {
        SetTeamBallPossessionsOnFrame(frameIndex, m_TeamView1);
        SetTeamBallPossessionsOnFrame(frameIndex, m_TeamView2);
    }

    /// <summary>
    /// Players whose frame list does not reach frameIndex are skipped, and every other player's
    /// game object must be a key in m_ObjToPlayerGameObj.
    /// </summary>
    private void SetTeamBallPossessionsOnFrame(int frameIndex, TeamView teamView)
    {
        for (int i = 0; i < teamView.m_PlayerViewList.Count; i++)
        {
            if (teamView.m_PlayerViewList[i].m_FrameList.Count > frameIndex)
            {
                GameObjectManager.m_ObjToPlayerGameObj[teamView.m_PlayerViewList[i].m_AssociatedGameObject].SetPossessedBallFromPlayerView();
            }
        }
    }

    /// <summary>
    /// Applies the value 255 to the path strokes of every in-field frame of every player, item and
    /// text object, whether or not they are marked as added. This is the same value that
    /// UpdateObjectStrokesAfterSelectFrame gives frames outside the shown range.
    /// </summary>
    public void HidePlayerStrokes()
    {
        for (int i = 0; i < m_TeamView1.m_PlayerViewList.Count; i++)
        {
            AnimatedObjectView pv = m_TeamView1.m_PlayerViewList[i];
            
            for (int j = 0; j < pv.m_FrameList.Count; j++)
            {
                if (pv.m_FrameList[j].InField)
                {
                    pv.m_FrameList[j].UpdateAssociatedStrokeTransparency(255);
                }
            }
        }
        for (int i = 0; i < m_TeamView2.m_PlayerViewList.Count; i++)
        {
            AnimatedObjectView pv = m_TeamView2.m_PlayerViewList[i];

            for (int j = 0; j < pv.m_FrameList.Count; j++)
            {
                if (pv.m_FrameList[j].InField)
                {
                    pv.m_FrameList[j].UpdateAssociatedStrokeTransparency(255);
                }
            }
        }

        for (int i = 0; i < m_TrainningItems.m_ObjectList.Count; i++)
        {
            AnimatedObjectView pv = m_TrainningItems.m_ObjectList[i];

            for (int j = 0; j < pv.m_FrameList.Count; j++)
            {
                if (pv.m_FrameList[j].InField)
                {
                    pv.m_FrameList[j].UpdateAssociatedStrokeTransparency(255);
                }
            }
        }

        for (int i = 0; i < m_TextObjects.textList.Count; i++)
        {
            AnimatedObjectView pv = m_TextObjects.textList[i];

            for (int j = 0; j < pv.m_FrameList.Count; j++)
            {
                if (pv.m_FrameList[j].InField)
                {
                    pv.m_FrameList[j].UpdateAssociatedStrokeTransparency(255);
                }
            }
        }
    }

    /// <summary>
    /// Fades one object's path strokes around the selected frame. If the object is in the field at
    /// a_FrameIndex, that frame's stroke gets TRANSPARENCY. Strokes up to
    /// NumberOfInkPathFramesToShowAfter frames ahead or NumberOfInkPathFramesToShowPrevious frames
    /// behind get TRANSPARENCY plus TRANSPARENCY_INCR per frame of distance, and all others get
    /// 255. With the default constants and a range of 2, frames one and two away get 150 and 220.
    /// </summary>
    public static void UpdateObjectStrokesAfterSelectFrame(AnimatedObjectView pv, int a_FrameIndex)
    {
        // The forward pass stops before the object's last frame index, which this method never
        // updates.
        for (int i = a_FrameIndex + 1; i < pv.m_FrameList.Count - 1; i++)
        {
            if (pv.m_FrameList[i].AssociatedStroke != null)
            {
                if (pv.m_FrameList[a_FrameIndex].InField == true && i - a_FrameIndex <= UserSettings.NumberOfInkPathFramesToShowAfter)
                {
                    // Math.Min works on int before the byte cast, so the sum cannot wrap: a
                    // distance of 3 gives 290, which is capped to 255.
                    byte l_Value = (byte)Math.Min(255, TRANSPARENCY + (i - a_FrameIndex) * TRANSPARENCY_INCR);

                    pv.m_FrameList[i].UpdateAssociatedStrokeTransparency(l_Value);
                }
                else
                {
                    pv.m_FrameList[i].UpdateAssociatedStrokeTransparency(255);
                }
            }
        }

        if (pv.m_FrameList[a_FrameIndex].AssociatedStroke != null)
        {
            if (pv.m_FrameList[a_FrameIndex].InField == true)
            {
                pv.m_FrameList[a_FrameIndex].UpdateAssociatedStrokeTransparency(TRANSPARENCY);
            }
            else
            {
                pv.m_FrameList[a_FrameIndex].UpdateAssociatedStrokeTransparency(255);
            }
        }

        for (int i = a_FrameIndex - 1; i >= 0 ; i--)
        {
            if (pv.m_FrameList[i].AssociatedStroke != null)
            {
                if (pv.m_FrameList[a_FrameIndex].InField == true && a_FrameIndex - i <= UserSettings.NumberOfInkPathFramesToShowPrevious)
                {
                    pv.m_FrameList[i].UpdateAssociatedStrokeTransparency((byte)Math.Min(255, TRANSPARENCY + (a_FrameIndex - i) * TRANSPARENCY_INCR));
                }
                else
                {
                    pv.m_FrameList[i].UpdateAssociatedStrokeTransparency(255);
                }
            }
        }

        return;
    }

    /// <summary>
    /// Sets the count directly during a load; the frame models are appended separately through
    /// AddFrameFromFile.
    /// </summary>
    public void SetNumberOfFramesFromFile(int a_NumberOfFrames)
    {
        m_NumberOfFrames =a_NumberOfFrames;
    }

    public bool Playing
    {
        get
        {
            return m_Playing;
        }
    }

    /// <summary>
    /// Keeps the integer speed step and the float factor in step: this method derives the factor
    /// from the index through the manager, while SetPlaySpeed goes the other way and picks the
    /// closest index for a factor.
    /// </summary>
    public void SetSpeed(int a_Speed)
    {
        m_PlaySpeed = a_Speed;
        m_FloatPlaySpeed = AnimatedBoardManager.GetSpeedFactor(a_Speed);
    }

    public void SetPlaySpeed(float a_Speed)
    {
        m_FloatPlaySpeed = a_Speed;
        m_PlaySpeed = AnimatedBoardManager.GetClosestSpeedIndex(a_Speed);
    }

    /// <summary>
    /// -1 means no factor has been derived yet, so the first read fills it from the speed index.
    /// </summary>
    public float GetSpeedFactor()
    {
        if(m_FloatPlaySpeed == -1)
        {
            m_FloatPlaySpeed = AnimatedBoardManager.GetSpeedFactor(m_PlaySpeed);
        }
        return m_FloatPlaySpeed;
    }

    /// <summary>
    /// Fills the factor in the same way as GetSpeedFactor, but returns the index.
    /// </summary>
    public int GetSpeedIndex()
    {
        if (m_FloatPlaySpeed == -1)
        {
            m_FloatPlaySpeed = AnimatedBoardManager.GetSpeedFactor(m_PlaySpeed);
        }
        return m_PlaySpeed;
    }

    /// <summary>
    /// Takes effect on the playback coroutine's next step. The target must be a valid frame index,
    /// because the coroutine reads its FirstFrame.
    /// </summary>
    public void SetFrameDuringPlay(int a_FrameNumber)
    {
        m_ChangeFrameDuringPlay = true;
        m_ChangeFrameDuringPlayFramNumber = a_FrameNumber;
    }

    /// <summary>
    /// Gives an object one empty frame per board frame so that its frame list lines up with
    /// m_BoardFrames; the select methods only move objects whose frame count equals
    /// m_NumberOfFrames. A second call on an object already added does nothing, so its existing
    /// frames are kept.
    /// </summary>
    public void AddObjectToAnimation(AnimatedObjectView a_ObjectView)
    {
        if(!a_ObjectView.m_AddedToAnimation)
        {
            a_ObjectView.m_FrameList = new List<AnimatedPlayerFrameModel>();
            for (int i = 0; i < m_NumberOfFrames; i++)
            {
                a_ObjectView.AddEmptyFrame();
            }
            a_ObjectView.m_AddedToAnimation = true;
        }
    }

    /// <summary>
    /// For an animated player, deletes the path and end-symbol strokes of every frame through the
    /// base overload that takes an ink stroke, then clears the frame list and removes the player
    /// from the animation before the base removes the player itself. Frames without a path stroke
    /// are skipped.
    /// </summary>
    public override void DeletePlayer(PlayerView a_PlayerView, bool a_FirstTeam)
    {
        AnimatedObjectView l_TempPlayer = (AnimatedObjectView)a_PlayerView;
        if (l_TempPlayer.m_AddedToAnimation)
        {
            if (l_TempPlayer.m_FrameList != null)
            {
                foreach (AnimatedPlayerFrameModel fm in l_TempPlayer.m_FrameList)
                {
                    if (fm.AssociatedStroke != null)
                    {
                        DeleteStroke(fm.AssociatedStroke.m_AssociatedStroke);
                        DeleteStroke(fm.AssociatedStrokeEndSymbol.m_AssociatedStroke);
                    }
                }
                l_TempPlayer.m_FrameList.Clear();
            }

            l_TempPlayer.m_AddedToAnimation = false;
        }
        base.DeletePlayer(a_PlayerView, a_FirstTeam);
    }

    /// <summary>
    /// Replaces any earlier callback, so only one listener is held at a time.
    /// </summary>
    public void SetFrameChangedCallback(FrameChanged callback)
    {
        frameChangedCallback = callback;
    }

    public void SetTrailsActive(bool isActive)
    {
        if(isActive)
        {
            ActivateTrails();
        }
        else
        {
            DeactivateTrails();
        }
    }

    
    /// <summary>
    /// For each configured trail, a player target that is in the field gets its trail enabled as
    /// isVisible says, colored, given widths of 0.5 to 0 and a life time of the duration times the
    /// speed factor, and cleared. The balls id applies the same setup with widths of 0.2 to 0 to
    /// every ball, passing 0.5 to SetColor when the ball flies in the current frame. Players who
    /// are off the field are left alone.
    /// </summary>
    private void ActivateTrails()
    {
        for (int i = 0; i < m_Trails.trailList.Count; i++)
        {
            TrailView trailView = m_Trails.trailList[i];
            Guid targetId = trailView.targetObject;
            PlayerModel m = BoardManager.GetPlayerModelByGuid(targetId);
            if (m != null)
            {
                if(((PlayerView)GameObjectManager.GetAssociatedObjectView(m)).m_InField)
                {
                    CustomTrail trail = GameObjectManager.GetGameObjectFromPlayerModel(m).transform.GetComponentInChildren<CustomTrail>(true);
                    trail.enabled = trailView.isVisible;
                    trail.SetColor(trailView.color);
                    trail.widths = new float[] { 0.5F, 0.0F };
                    // At speed factor 2, a duration value of 1.5 gives a life time of 3.
                    trail.lifeTime = trailView.GetDurationValue() * GetSpeedFactor();
                    trail.disableTrail = false;
                    trail.Clear();
                }
            }
            else if (targetId.Equals(TrailView.BALLS_GUID))
            {
                var balls = GetAllBallsInBoard();
                foreach (AnimatedObjectView ball in balls)
                {
                    CustomTrail trail = GameObjectManager.GetGameObjectFromPlayerModel(ball.m_ObjectModel).transform.GetComponentInChildren<CustomTrail>(true);
                    trail.enabled = trailView.isVisible;
                    trail.SetColor(trailView.color, m_CurrentFrame < ball.m_FrameList.Count && ball.m_FrameList[m_CurrentFrame].m_IsFlying ? 0.5f : 1f);
                    trail.widths = new float[] { 0.2F, 0.0F };
                    trail.lifeTime = trailView.GetDurationValue() * GetSpeedFactor();
                    trail.disableTrail = false;
                    trail.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Updates trails as playback enters currentFrameIndex. A tracked player or ball that is off
    /// the field in that frame has its trail cleared and disabled. One that is in the field is set
    /// up afresh only when previousFrameIndex is -1 or it was off the field in the previous frame,
    /// so a trail that is already running carries on across frames.
    /// </summary>
    private void SetTrailsForFrame(int currentFrameIndex, int previousFrameIndex)
    {
        for (int i = 0; i < m_Trails.trailList.Count; i++)
        {
            TrailView trailView = m_Trails.trailList[i];
            Guid targetId = trailView.targetObject;
            PlayerModel m = BoardManager.GetPlayerModelByGuid(targetId);
            if (m != null)
            {
                AnimatedObjectView associatedPlayerView = (AnimatedObjectView)GameObjectManager.GetAssociatedObjectView(m);
                if(associatedPlayerView.m_AddedToAnimation)
                {
                    CustomTrail trail = GameObjectManager.GetGameObjectFromPlayerModel(m).transform.GetComponentInChildren<CustomTrail>(true);
                    // Player trails apply only to players marked as added to the animation;
                    // players and balls whose frame list is shorter than the index are skipped.
                    if (currentFrameIndex < associatedPlayerView.m_FrameList.Count)
                    {
                        if (associatedPlayerView.m_FrameList[currentFrameIndex].m_InField == false)
                        {
                            trail.Clear();
                            trail.disableTrail = true;
                        }
                        else
                        {
                            if (previousFrameIndex == -1 || (previousFrameIndex > -1 && associatedPlayerView.m_FrameList[previousFrameIndex].InField == false))
                            {
                                trail.enabled = trailView.isVisible;
                                trail.SetColor(trailView.color);
                                trail.widths = new float[] { 0.5F, 0.0F };
                                trail.lifeTime = trailView.GetDurationValue() * GetSpeedFactor();
                                trail.disableTrail = false;
                                trail.Clear();
                            }
                        }
                    }
                }
            }
            else if (targetId.Equals(TrailView.BALLS_GUID))
            {
                var balls = GetAllBallsInBoard();
                foreach (AnimatedObjectView ball in balls)
                {
                    CustomTrail trail = GameObjectManager.GetGameObjectFromPlayerModel(ball.m_ObjectModel).transform.GetComponentInChildren<CustomTrail>(true);
                    if(trail == null)
                    {
                        continue;
                    }
                    
                    if (currentFrameIndex < ball.m_FrameList.Count)
                    {
                        // A ball's color is refreshed on every frame change, so it follows the
                        // ball's flying state even when the trail is not restarted.
                        trail.SetColor(trailView.color, ball.m_FrameList[currentFrameIndex].m_IsFlying ? 0.5f : 1f);
                        if (ball.m_FrameList[currentFrameIndex].m_InField == false)
                        {
                            trail.Clear();
                            trail.disableTrail = true;
                        }
                        else
                        {
                            if (previousFrameIndex == -1 || (previousFrameIndex > -1 && ball.m_FrameList[previousFrameIndex].InField == false))
                            {
                                trail.enabled = trailView.isVisible;
                                trail.SetColor(trailView.color, ball.m_FrameList[currentFrameIndex].m_IsFlying ? 0.5f : 1f);
                                trail.widths = new float[] { 0.2F, 0.0F };
                                trail.lifeTime = trailView.GetDurationValue() * GetSpeedFactor();
                                trail.disableTrail = false;
                                trail.Clear();
                            }
                        }
                    }
                }
            }
        }
    }
    

    /// <summary>
    /// Clears and disables trails on every player of both teams and on every ball, whatever the
    /// trail configuration. Each of these needs a CustomTrail among its children, inactive ones
    /// included, or the member access throws.
    /// </summary>
    private void DeactivateTrails()
    {
        foreach (PlayerView view in m_TeamView1.m_PlayerViewList)
        {
            CustomTrail trail = view.m_AssociatedGameObject.transform.GetComponentInChildren<CustomTrail>(true);
            trail.Clear();
            trail.disableTrail = true;
        }
        foreach (PlayerView view in m_TeamView2.m_PlayerViewList)
        {
            CustomTrail trail = view.m_AssociatedGameObject.transform.GetComponentInChildren<CustomTrail>(true);
            trail.Clear();
            trail.disableTrail = true;
        }
        var balls = GetAllBallsInBoard();
        foreach (ObjectView ball in balls)
        {
            CustomTrail trail = ball.m_AssociatedGameObject.transform.GetComponentInChildren<CustomTrail>(true);
            trail.Clear();
            trail.disableTrail = true;
        }
    }

    /// <summary>
    /// Disables the same trails as DeactivateTrails but does not call Clear, so whatever has
    /// already been drawn is not wiped here.
    /// </summary>
    public void LetTrailsFinish()
    {
        foreach (PlayerView view in m_TeamView1.m_PlayerViewList)
        {
            CustomTrail trail = view.m_AssociatedGameObject.transform.GetComponentInChildren<CustomTrail>(true);
            trail.disableTrail = true;
        }
        foreach (PlayerView view in m_TeamView2.m_PlayerViewList)
        {
            CustomTrail trail = view.m_AssociatedGameObject.transform.GetComponentInChildren<CustomTrail>(true);
            trail.disableTrail = true;
        }
        var balls = GetAllBallsInBoard();
        foreach (ObjectView ball in balls)
        {
            CustomTrail trail = ball.m_AssociatedGameObject.transform.GetComponentInChildren<CustomTrail>(true);
            trail.disableTrail = true;
        }
    }

    /// <summary>
    /// Turns off finger outlines on all players of both teams; each player's game object must be a
    /// key in m_ObjToPlayerGameObj.
    /// </summary>
    public void DeactivateFingers()
    {
        foreach (PlayerView view in m_TeamView1.m_PlayerViewList)
        {
            GameObjectManager.m_ObjToPlayerGameObj[view.m_AssociatedGameObject].SetGodFingerOutlineActive(false);
        }
        foreach (PlayerView view in m_TeamView2.m_PlayerViewList)
        {
            GameObjectManager.m_ObjToPlayerGameObj[view.m_AssociatedGameObject].SetGodFingerOutlineActive(false);
        }
    }

    /// <summary>
    /// Turns off every outline first, then turns one on for each visible finger entry whose player
    /// is in the animation, in the field at currentFrameIndex, and within the entry's startIndex to
    /// endIndex range, where an endIndex of -1 leaves the range open. For example, start 2 with end
    /// -1 shows the outline from frame 2 to the end, and the outline uses the entry's color with
    /// alpha forced to 1.
    /// </summary>
    private void SetFingersForFrame(int currentFrameIndex, int previousFrameIndex)
    {
        DeactivateFingers();
        for (int i = 0; i < m_Godfingers.godfingerList.Count; i++)
        {
            GodfingerView godfingerView = m_Godfingers.godfingerList[i];
            PlayerModel m = BoardManager.GetPlayerModelByGuid(godfingerView.playerGuid);
            if (m != null)
            {
                AnimatedObjectView associatedPlayerView = (AnimatedObjectView)GameObjectManager.GetAssociatedObjectView(m);
                if (associatedPlayerView.m_AddedToAnimation && 
                    currentFrameIndex < associatedPlayerView.m_FrameList.Count &&
                    associatedPlayerView.m_FrameList[currentFrameIndex].m_InField &&
                    godfingerView.isVisible)
                {
                    Color godFingerOutlineColor = godfingerView.color;
                    godFingerOutlineColor.a = 1f;
                    if (currentFrameIndex >= godfingerView.startIndex && (godfingerView.endIndex == -1 || currentFrameIndex <= godfingerView.endIndex))
                    {
                        GameObjectManager.m_ObjToPlayerGameObj[associatedPlayerView.m_AssociatedGameObject].SetGodFingerOutlineActive(true, godFingerOutlineColor);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects the training items of the six ball types; other training items and players are not
    /// included.
    /// </summary>
    private List<ObjectView> GetAllBallsInBoard()
    {
        List<ObjectView> balls = new List<ObjectView>();
        foreach (var item in m_TrainningItems.m_ObjectList)
        {
            if (item.m_ObjectType == OBJECT_TYPE.BALL || item.m_ObjectType == OBJECT_TYPE.SMALL_BALL || item.m_ObjectType == OBJECT_TYPE.LARGE_BALL || item.m_ObjectType == OBJECT_TYPE.TENNIS_BALL || item.m_ObjectType == OBJECT_TYPE.VOLLEY_BALL || item.m_ObjectType == OBJECT_TYPE.RUGBY_BALL)
            {
                balls.Add(item);
            }
        }
        return balls;
    }
}
