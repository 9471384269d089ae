/*
 * Acts as a static front end for the currently selected animated board: frame navigation, play,
 * pause, stop and export calls are all forwarded to the single shared field
 * m_CurrentAnimatedBoardView. AnimatedBoardSelected must run before most of these calls, since
 * only a few members check that field for null. Static tables map five speed steps to time factors
 * and hold a per-sport player speed. Two builders create new animated boards, either by
 * deep-copying an animated board frame by frame or by turning a static board into a one-frame
 * animation. Both register the result with BoardManager, and the second also selects the new board
 * and deletes its source.
 */
using TaldeLin.Prancheta.TPInk;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimatedBoardManager
{
    /// <summary>
    /// The board every frame and playback call acts on. Only GetCurrentAnimatedBoardFrame,
    /// IsPlaying and IsPaused guard against null; the other playback members dereference it
    /// directly.
    /// </summary>
    public static AnimatedBoardView m_CurrentAnimatedBoardView;

    /// <summary>
    /// With true, overwrites the shared speed entry for the current sport with 1.0. Nothing in this
    /// class restores the old value. With false, nothing changes.
    /// </summary>
    public static void Expired_AnimatedBoardManager(bool a_Expired)
    {
        if (a_Expired)
        {
            // The sport enum value is the index, so it must be in 0–8 for the nine-entry table.
            PLAYER_PIXELPERSEC_SPEED_BY_SPORT[(int)BoardManager.m_CurrentSport] = 1.0f;
        }
    }

    public static int GetCurrentAnimatedBoardFrame()
    {
        if (m_CurrentAnimatedBoardView == null)
        {
            // No board is selected, so 0 is reported.
            return 0;
        }
        return m_CurrentAnimatedBoardView.CurrentFrame;
    }

    public static int GetCurrentAnimatedBoardNumberOfFrames()
    {
        return m_CurrentAnimatedBoardView.m_NumberOfFrames;
    }

    public static void AnimatedBoardSelected(BoardView a_BoardView)
    {
        // The cast throws InvalidCastException when the view is not an AnimatedBoardView. A null
        // argument clears the selection.
        m_CurrentAnimatedBoardView = (AnimatedBoardView)a_BoardView;
    }

    public static void NextFrame(bool a_CreateNew)
    {
        m_CurrentAnimatedBoardView.NextFrame(a_CreateNew);
    }

    public static void PreviousFrame()
    {
        m_CurrentAnimatedBoardView.PreviousFrame();
    }

    public static void SelectFrame(int a_Index)
    {
        m_CurrentAnimatedBoardView.SelectFrame(a_Index);
    }

    public static void DeleteCurrentFrame()
    {
        // Removes whichever frame is current at call time.
        m_CurrentAnimatedBoardView.DeleteFrame(m_CurrentAnimatedBoardView.CurrentFrame);
    }

    public static void DeleteFrame(int a_FrameNumber)
    {
        m_CurrentAnimatedBoardView.DeleteFrame(a_FrameNumber);
    }

    public static void AddFrame(int frameIndex)
    {
        m_CurrentAnimatedBoardView.AddNewFrame(frameIndex);
    }

    public static void SetFrameDuringPlay(int a_FrameNumber)
    {
        m_CurrentAnimatedBoardView.SetFrameDuringPlay(a_FrameNumber);
    }

    /// <summary>
    /// Clamps at the last frame instead of wrapping. With 5 frames, CurrentFrame 4 re-applies 4,
    /// while CurrentFrame 2 moves to 3.
    /// </summary>
    public static void NextFrameDuringPlay()
    {
        if(m_CurrentAnimatedBoardView.CurrentFrame == m_CurrentAnimatedBoardView.m_NumberOfFrames - 1)
        {
            m_CurrentAnimatedBoardView.SetFrameDuringPlay(m_CurrentAnimatedBoardView.CurrentFrame);
        }
        else
        {
            m_CurrentAnimatedBoardView.SetFrameDuringPlay(m_CurrentAnimatedBoardView.CurrentFrame + 1);
        }
    }

    /// <summary>
    /// Clamps at frame 0 the same way. CurrentFrame 0 re-applies 0.
    /// </summary>
    public static void PreviousFrameDuringPlay()
    {
        if(m_CurrentAnimatedBoardView.CurrentFrame == 0)
        {
            m_CurrentAnimatedBoardView.SetFrameDuringPlay(0);
        }
        else
        {
            m_CurrentAnimatedBoardView.SetFrameDuringPlay(m_CurrentAnimatedBoardView.CurrentFrame - 1);
        }
    }

    /// <summary>
    /// Acts as a three-way toggle. Playing and paused resumes, playing and not paused pauses.
    /// Otherwise it closes the toolbars, starts playback from the current frame at m_PlayFPS with
    /// the given stop callback, and then switches the board manager to INK mode.
    /// </summary>
    public static void PlayPause(AnimatedBoardView.AnimationStopped animationStoppedCallback)
    {
        if(m_CurrentAnimatedBoardView.m_Playing)
        {
            if(m_CurrentAnimatedBoardView.m_Paused)
            {
                m_CurrentAnimatedBoardView.Resume();
            }
            else
            {
                m_CurrentAnimatedBoardView.Pause();
            }
        }
        else
        {
            ToolbarController.Instance.CloseToolbars();
            m_CurrentAnimatedBoardView.Play(m_PlayFPS, animationStoppedCallback, m_CurrentAnimatedBoardView.CurrentFrame);
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.INK);
        }
    }

    public static void SetFrameChangedCallback(AnimatedBoardView.FrameChanged frameChangedCallback)
    {
        m_CurrentAnimatedBoardView.SetFrameChangedCallback(frameChangedCallback);
    }

    /// <summary>
    /// Same toggle without a stop callback, but a fresh start always begins at frame 0 rather than
    /// at the current frame.
    /// </summary>
    public static void PlayPause()
    {
        if (m_CurrentAnimatedBoardView.m_Playing)
        {
            if(m_CurrentAnimatedBoardView.m_Paused)
            {
                m_CurrentAnimatedBoardView.Resume();
            }
            else
            {
                m_CurrentAnimatedBoardView.Pause();
            }
        }
        else
        {
            ToolbarController.Instance.CloseToolbars();
            m_CurrentAnimatedBoardView.Play(m_PlayFPS, 0);
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.INK);
        }
    }

    public static void ExportAnimVideoToCamera(string path, bool isVertical)
    {
        // Export plays at m_PLayExportFPS. The camera destination takes the path and orientation.
        m_CurrentAnimatedBoardView.PlayExport(m_PLayExportFPS, BoardExportManager.ExportAnimDestEnum.ExportAnimToCamera, path, isVertical);
    }

    public static void ExportAnimVideoToMail()
    {
        // The mail destination passes no path and landscape orientation.
        m_CurrentAnimatedBoardView.PlayExport(m_PLayExportFPS, BoardExportManager.ExportAnimDestEnum.ExportAnimToMail, null, false);
    }

    public static void Stop()
    {
        // Stop is forwarded only while playing, so calling it when idle does nothing.
        if(m_CurrentAnimatedBoardView.m_Playing)
        {
            m_CurrentAnimatedBoardView.Stop();
        }
    }

    public static bool IsPlaying()
    {
        if(m_CurrentAnimatedBoardView != null)
        {
            return m_CurrentAnimatedBoardView.m_Playing;
        }
        return false;
    }

    public static bool IsPaused()
    {
        if (m_CurrentAnimatedBoardView != null)
        {
            return m_CurrentAnimatedBoardView.m_Paused;
        }
        return false;
    }

    /// <summary>
    /// Unlike IsPlaying, this has no null check.
    /// </summary>
    public static bool Playing
    {
        get
        {
            return m_CurrentAnimatedBoardView.m_Playing;
        }
    }

    public static bool Stopping
    {
        get
        {
            return m_CurrentAnimatedBoardView.m_Stopping;
        }
    }

    public static void UpdateAnimationBarSpeed(int a_Speed)
    {
    }

    public static void UpdateAnimationBar(bool playing, bool a_Paused)
    {
    }

    public static int MAX_PLAYFRAME_TIME_MS = 8000;
    public static int MIN_PLAYFRAME_TIME_MS = 500;

    //indexed by sport
    public static float[] PLAYER_PIXELPERSEC_SPEED_BY_SPORT = new float[9] { 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 2.5f, 8.0f };

    //Number of speeds
    public static byte PLAY_FRAME_MODE_COUNT = 5; //1_4x, 1_2x, NORMAL, 2x Fast, 4x Fast
    //The factor to be applied to user speed (timePerFrame = userSpeedFactor * 1000ms)
    private static float[] PLAY_SPEED_FACTOR = new float[5] { 4.0f, 2.0f, 1.0f, 0.5f, 0.25f };
    public static int PLAY_FRAME_SLOW_TIME = 6000; //ms
    public static int PLAY_FRAME_FAST_TIME = 1000; //ms

    public static int m_LicenseFreq = 10;
    /// <summary>
    /// Frame rate for both PlayPause overloads.
    /// </summary>
    public static int m_PlayFPS = 30;
    /// <summary>
    /// Frame rate for both export methods.
    /// </summary>
    public static int m_PLayExportFPS = 30;


    /// <summary>
    /// Returns the reciprocal of the table factor. Index 0 gives 1/4 = 0.25, index 2 gives 1.0 and
    /// index 4 gives 1/0.25 = 4.0. An index outside 0–4 throws IndexOutOfRangeException.
    /// </summary>
    public static float GetSpeedFactor(int speedIndex)
    {
        return 1.0f / PLAY_SPEED_FACTOR[speedIndex];
    }

    /// <summary>
    /// Finds the speed step whose reciprocal factor lies nearest the given value. For 1.4 the
    /// distances are 1.15, 0.9, 0.4, 0.6 and 2.6, so index 2 wins. Because the comparison is
    /// strict, ties keep the lower index: 1.5 is 0.5 from both 1.0 and 2.0, and the result is 2. A
    /// NaN input matches nothing and returns -1.
    /// </summary>
    public static int GetClosestSpeedIndex(float speedFactor)
    {
        float minSpeedDif = float.MaxValue;

        int closestSpeedIndex = -1;

        for (int index = 0; index < PLAY_SPEED_FACTOR.Length; ++index)
        {
            float speedDif = Mathf.Abs(1.0f / PLAY_SPEED_FACTOR[index] - speedFactor);

            if (speedDif < minSpeedDif)
            {
                minSpeedDif = speedDif;
                closestSpeedIndex = index;
            }
        }

        return closestSpeedIndex;
    }

    /// <summary>
    /// Refreshes the player's path stroke for the current frame only during playback. The board is
    /// marked edited either way.
    /// </summary>
    public static void ToggleShowInkPathToPlayer(AnimatedObjectView a_PlayerView)
    {
        if (m_CurrentAnimatedBoardView.m_Playing)
        {
            a_PlayerView.UpdateFrameStroke(m_CurrentAnimatedBoardView.CurrentFrame);
        }

        BoardManager.SetEdited(true);
    }

    /// <summary>
    /// Only players already added to the animation are refreshed, and only while the board plays.
    /// a_Enabled is not read. The board is marked edited even when nothing was refreshed.
    /// </summary>
    public static void ToggleShowInkPathToTeamView(TeamView a_TeamView, bool a_Enabled)
    {
        foreach (AnimatedObjectView playerView in a_TeamView.m_PlayerViewList)
        {
            if (playerView.m_AddedToAnimation)
            {
                if (m_CurrentAnimatedBoardView.m_Playing)
                {
                    playerView.UpdateFrameStroke(m_CurrentAnimatedBoardView.CurrentFrame);
                }
            }
        }

        BoardManager.SetEdited(true);
    }

    public static void SetShowInkBallPathToCurrentAnimBoardView()
    {
        // Reads the generic current board from BoardManager, not m_CurrentAnimatedBoardView.
        SetShowInkBallPathToBoardView(BoardManager.m_CurrentBoardView);
    }
    /// <summary>
    /// Non-animated boards are ignored. Each training item's stroke is refreshed only while bv
    /// plays, using the frame index of m_CurrentAnimatedBoardView rather than one read from bv.
    /// </summary>
    public static void SetShowInkBallPathToBoardView(BoardView bv)
    {
        if (bv is AnimatedBoardView)
        {
            foreach (AnimatedObjectView trailInkInfo in bv.m_TrainningItems.m_ObjectList)
            {
                if (((AnimatedBoardView)bv).m_Playing)
                {
                    trailInkInfo.UpdateFrameStroke(m_CurrentAnimatedBoardView.CurrentFrame);
                }
            }
        }
    }


    public static void UpdateTeamViewToShowInkPathButton(byte a_TeamView)
    {
    }

    /// <summary>
    /// Builds a full copy of an animated board: settings, per-frame ink, player and item keyframes,
    /// texts, connectors, trails and taxonomy indexes. It then registers the copy with BoardManager
    /// without selecting it. Team models are reused, and comments and notes fields are assigned
    /// directly. Per-object strokes and drawing attributes are rebuilt as new objects in the
    /// clone's ink.
    /// </summary>
    public static AnimatedBoardView CloneAnimatedBoard(AnimatedBoardView a_Source, bool generateName = false)
    {
        AnimatedBoardView cloneAnimatedBoardView = new AnimatedBoardView(a_Source.m_TeamView1.m_TeamModel, a_Source.m_TeamView2.m_TeamModel);

        if (generateName)
        {
            // The name is only generated on request. Otherwise the constructor's default name is
            // kept.
            cloneAnimatedBoardView.m_BoardName = BoardManager.GetBoardCopyName(a_Source, BoardManager.m_AnimationBoardViewList);
        }

        cloneAnimatedBoardView.SetSpeed(a_Source.GetSpeedIndex());
        cloneAnimatedBoardView.SetPlaySpeed(a_Source.GetSpeedFactor());

        cloneAnimatedBoardView.m_NumberOfFrames = a_Source.m_NumberOfFrames;
        cloneAnimatedBoardView.m_Camera.cameraIndex = a_Source.m_Camera.cameraIndex;
        cloneAnimatedBoardView.m_Camera.perspective = a_Source.m_Camera.perspective;
        cloneAnimatedBoardView.m_Camera.reverse = a_Source.m_Camera.reverse;
        cloneAnimatedBoardView.m_FieldModel.fieldPhotoTextureBytes = a_Source.m_FieldModel.fieldPhotoTextureBytes;
        cloneAnimatedBoardView.m_FieldModel.fieldPhotoBGIsBlack = a_Source.m_FieldModel.fieldPhotoBGIsBlack;
        cloneAnimatedBoardView.m_FieldModel.photoBGColor = a_Source.m_FieldModel.photoBGColor;
        cloneAnimatedBoardView.m_FieldModel.ChangeFieldTexture(a_Source.m_FieldModel.currentTexture);
        cloneAnimatedBoardView.m_FieldModel.isNewPhotoColider = a_Source.m_FieldModel.isNewPhotoColider;
        cloneAnimatedBoardView.m_FieldModel.SetBlackAndWhite(a_Source.m_FieldModel.isBlackWhite);
        cloneAnimatedBoardView.m_BoardComments = a_Source.m_BoardComments;

        cloneAnimatedBoardView.m_NotesPlayers = a_Source.m_NotesPlayers;
        cloneAnimatedBoardView.m_FC1 = a_Source.m_FC1;
        cloneAnimatedBoardView.m_FC2 = a_Source.m_FC2;
        cloneAnimatedBoardView.m_FC3 = a_Source.m_FC3;
        cloneAnimatedBoardView.m_FC4 = a_Source.m_FC4;
        cloneAnimatedBoardView.m_NotesSpace = a_Source.m_NotesSpace;
        cloneAnimatedBoardView.m_NotesIntensity = a_Source.m_NotesIntensity;
        cloneAnimatedBoardView.m_NotesTime = a_Source.m_NotesTime;
        cloneAnimatedBoardView.m_NotesRest = a_Source.m_NotesRest;
        cloneAnimatedBoardView.m_NotesRepetition = a_Source.m_NotesRepetition;

        // The clone's frame 0 is used as constructed, and only later frames are created and added.
        // For a 3-frame source, frames 1 and 2 are added as new models numbered 1 and 2, and each
        // of the three frames receives copies of the matching source strokes.
        for (int frameCount = 0; frameCount < a_Source.m_NumberOfFrames; frameCount++)
        {
            AnimatedBoardFrameModel boardFrame;
            if (frameCount > 0)
            {
                boardFrame = new AnimatedBoardFrameModel(frameCount);
                cloneAnimatedBoardView.AddFrameFromFile(boardFrame);
            }
            boardFrame = cloneAnimatedBoardView.m_BoardFrames[frameCount];
            foreach (StrokeGameObject sgo in a_Source.m_BoardFrames[frameCount].Strokes)
            {
                // Each stroke goes through the clone's ink overlay, so the clone's frames do not
                // hold the source's StrokeGameObject instances.
                StrokeGameObject newSgo = cloneAnimatedBoardView.m_InkOverlay.CopyStrokeGameObject(sgo, false);
                boardFrame.AddStroke(newSgo);

            }
        }

        // Players are matched by list index, so the clone's team list must be at least as long as
        // the source's or the indexing fails.
        for (int playerCount = 0; playerCount < a_Source.m_TeamView1.m_PlayerViewList.Count; playerCount++)
        {
            // Each cloned player gets its own PlayerBadges instance built from the source badges.
            cloneAnimatedBoardView.m_TeamView1.m_PlayerViewList[playerCount].badges = new PlayerBadges(a_Source.m_TeamView1.m_PlayerViewList[playerCount].badges);
            cloneAnimatedBoardView.m_TeamView1.m_PlayerViewList[playerCount].overrideBibColor = a_Source.m_TeamView1.m_PlayerViewList[playerCount].overrideBibColor;
            cloneAnimatedBoardView.m_TeamView1.m_PlayerViewList[playerCount].bib = a_Source.m_TeamView1.m_PlayerViewList[playerCount].bib;
            AnimatedObjectView playerView = a_Source.m_TeamView1.m_PlayerViewList[playerCount];
            // Keyframes are copied only for players added to the animation. Badges and bib are
            // copied for every player.
            if (playerView.m_AddedToAnimation)
            {
                foreach (AnimatedPlayerFrameModel amc in playerView.m_FrameList)
                {
                    Stroke animaStroke = null;
                    if (amc.AssociatedStroke != null)
                    {
                        // The path stroke is recreated from the source point list inside the
                        // clone's ink, with a cloned set of drawing attributes.
                        animaStroke = cloneAnimatedBoardView.m_InkOverlay.Ink.CreateStroke(amc.AssociatedStroke.m_AssociatedStroke.GetPoints());
                        animaStroke.DrawingAttributes = (DrawingAttributes)amc.AssociatedStroke.m_AssociatedStroke.DrawingAttributes.Clone();
                    }

                    // Player keyframes are added with angle 0 and the flying flag false. Position,
                    // field state, orientation and the 3D action data come from the source frame.
                    cloneAnimatedBoardView.m_TeamView1.m_PlayerViewList[playerCount].AddFrameFromFile(amc.Position, 0.0f, amc.InField, animaStroke, cloneAnimatedBoardView, false, amc.m_BodyOrientation, amc.m_3DAnimationAction, amc.m_IsActionMirrored, amc.m_3DGKBlockAction);
                }
            }
        }
        // Same per-index copy for the second team.
        for (int playerCount = 0; playerCount < a_Source.m_TeamView2.m_PlayerViewList.Count; playerCount++)
        {
            cloneAnimatedBoardView.m_TeamView2.m_PlayerViewList[playerCount].badges = new PlayerBadges(a_Source.m_TeamView2.m_PlayerViewList[playerCount].badges);
            cloneAnimatedBoardView.m_TeamView2.m_PlayerViewList[playerCount].overrideBibColor = a_Source.m_TeamView2.m_PlayerViewList[playerCount].overrideBibColor;
            cloneAnimatedBoardView.m_TeamView2.m_PlayerViewList[playerCount].bib = a_Source.m_TeamView2.m_PlayerViewList[playerCount].bib;

            AnimatedObjectView playerView = a_Source.m_TeamView2.m_PlayerViewList[playerCount];
            if (playerView.m_AddedToAnimation)
            {
                foreach (AnimatedPlayerFrameModel amc in playerView.m_FrameList)
                {
                    Stroke animaStroke = null;
                    if (amc.AssociatedStroke != null)
                    {
                        animaStroke = cloneAnimatedBoardView.m_InkOverlay.Ink.CreateStroke(amc.AssociatedStroke.m_AssociatedStroke.GetPoints());
                        animaStroke.DrawingAttributes = (DrawingAttributes)amc.AssociatedStroke.m_AssociatedStroke.DrawingAttributes.Clone();
                    }

                    cloneAnimatedBoardView.m_TeamView2.m_PlayerViewList[playerCount].AddFrameFromFile(amc.Position, 0.0f, amc.InField, animaStroke, cloneAnimatedBoardView, false, amc.m_BodyOrientation, amc.m_3DAnimationAction, amc.m_IsActionMirrored, amc.m_3DGKBlockAction);
                }
            }
        }

        // Only items added to the animation are copied. Each gets a fresh ObjectModel of the same
        // type.
        for (int objectCount = 0; objectCount < a_Source.m_TrainningItems.m_ObjectList.Count; objectCount++)
        {
            AnimatedObjectView trainingView = a_Source.m_TrainningItems.m_ObjectList[objectCount];
            if (trainingView.m_AddedToAnimation)
            {
                ItemView iView = (ItemView)trainingView;
                // Custom properties are copied into a new instance when present, else passed as
                // null.
                ItemView.CustomProperties customProp = iView.customProp != null ? new ItemView.CustomProperties(iView.customProp) : null;
                AnimatedObjectView newTrainning = cloneAnimatedBoardView.m_TrainningItems.AddNewItem(new ObjectModel(trainingView.m_ObjectType), cloneAnimatedBoardView, customProp);
                newTrainning.m_AssociatedGameObject.transform.localScale = trainingView.m_AssociatedGameObject.transform.localScale;

                ItemView copyItem = (ItemView)newTrainning;
                copyItem.size = iView.size;
                copyItem.rotation = iView.rotation;
                copyItem.customColor = iView.customColor;
                copyItem.overrideColor = iView.overrideColor;
                // The rotation vector is applied to the game object only for models that rotate
                // with the camera. This runs after size and rotation have been assigned.
                if (copyItem.m_ObjectModel.RotatesWithCamera)
                {
                    copyItem.m_AssociatedGameObject.transform.Rotate(copyItem.GetRotationVector());
                }
                // Colours are applied only after customColor and overrideColor have been set.
                copyItem.ApplyCustomColor();

                foreach (AnimatedPlayerFrameModel amc in trainingView.m_FrameList)
                {
                    Stroke animaStroke = null;
                    if (amc.AssociatedStroke != null)
                    {
                        animaStroke = cloneAnimatedBoardView.m_InkOverlay.Ink.CreateStroke(amc.AssociatedStroke.m_AssociatedStroke.GetPoints());
                        animaStroke.DrawingAttributes = (DrawingAttributes)amc.AssociatedStroke.m_AssociatedStroke.DrawingAttributes.Clone();
                    }

                    // Unlike player frames, item frames keep the source angle and flying flag.
                    newTrainning.AddFrameFromFile(amc.Position, amc.m_Angle, amc.InField, animaStroke, cloneAnimatedBoardView, amc.m_IsFlying, amc.m_BodyOrientation);
                }
            }
        }

        // Text objects are rebuilt from their text properties and scale. Their keyframes never
        // carry a stroke.
        for (int textCount = 0; textCount < a_Source.m_TextObjects.textList.Count; textCount++)
        {
            AnimatedObjectView textView = a_Source.m_TextObjects.textList[textCount];
            if (textView.m_AddedToAnimation)
            {
                AnimatedObjectView newText = cloneAnimatedBoardView.m_TextObjects.AddNewText(new ObjectModel(OBJECT_TYPE.TEXT), cloneAnimatedBoardView, a_Source.m_TextObjects.textList[textCount].GetTextProperties());
                newText.m_AssociatedGameObject.transform.localScale = textView.m_AssociatedGameObject.transform.localScale;

                foreach (AnimatedPlayerFrameModel amc in textView.m_FrameList)
                {
                    newText.AddFrameFromFile(amc.Position, amc.m_Angle, amc.InField, null, cloneAnimatedBoardView, false, amc.m_BodyOrientation);
                }
            }
        }

        BoardView org = a_Source as BoardView;

        // Connectors, trails and god fingers are copied by the source board's own methods into the
        // clone.
        org.CopyConnectors(cloneAnimatedBoardView);
	org.CopyTrails(cloneAnimatedBoardView);
        org.CopyGodfingers(cloneAnimatedBoardView);

        if (org.m_ActiveTaxonomyIndexes != null)
        {
            // The taxonomy indexes are copied into a new array, so later edits on either board do
            // not affect the other. A null source array leaves the clone's value unset.
            int[] newActiveTaxonomyIndexes = new int[org.m_ActiveTaxonomyIndexes.Length];

            org.m_ActiveTaxonomyIndexes.CopyTo(newActiveTaxonomyIndexes, 0);

            cloneAnimatedBoardView.m_ActiveTaxonomyIndexes = newActiveTaxonomyIndexes;
        }

        // Associations are restored only after every object, connector and trail exists in the
        // clone.
        FileOpenManager.RestoreAssociations(cloneAnimatedBoardView);

        // Registers the clone but does not select it or make a thumbnail, unlike
        // CreateAnimatedBoardFromStaticBoard.
        BoardManager.AddAnimationBoardView(cloneAnimatedBoardView);

        return cloneAnimatedBoardView;
    }

    /// <summary>
    /// Turns a static board into a one-frame animated board. Every in-field player, item and text
    /// becomes a single keyframe at its static position with Front orientation. The new board is
    /// then registered, thumbnailed and selected, and the static board is deleted.
    /// </summary>
    public static AnimatedBoardView CreateAnimatedBoardFromStaticBoard(BoardView staticSource)
    {
        AnimatedBoardView cloneAnimatedBoardView = new AnimatedBoardView(staticSource.m_TeamView1.m_TeamModel, staticSource.m_TeamView2.m_TeamModel);
        cloneAnimatedBoardView.m_BoardName = staticSource.m_BoardName;

        //replace default FORMATION board name by an animation board name
        string FORMATION_LABEL_UPPER = DravatiaText.FORMATION_LABEL.ToUpper();
        // The prefix test is case-insensitive because the substring is compared OrdinalIgnoreCase
        // against the upper-cased label. Names shorter than the label are skipped before Substring
        // runs, so it cannot throw.
        if (staticSource.m_BoardName.Length >= FORMATION_LABEL_UPPER.Length && staticSource.m_BoardName.Substring(0, FORMATION_LABEL_UPPER.Length).Equals(FORMATION_LABEL_UPPER, StringComparison.OrdinalIgnoreCase))
        {
            // Only names at most three characters longer than the label are renamed. With a
            // 9-letter label, a 12-character name gets the new animation name and a 13-character
            // name keeps the source name. The number is the animation board count before this
            // board is added.
            if (staticSource.m_BoardName.Length <= FORMATION_LABEL_UPPER.Length + 3)//allowed only 999 static Boards names
            {
                cloneAnimatedBoardView.m_BoardName = DravatiaText.ANIMATION_LABEL.ToUpper() + " " + BoardManager.m_AnimationBoardViewList.Count.ToString();
            }
        }

        cloneAnimatedBoardView.m_BoardComments = staticSource.m_BoardComments;
        // All converted content is placed in frame 0.
        cloneAnimatedBoardView.CurrentFrame = 0;

        cloneAnimatedBoardView.m_Camera.cameraIndex = staticSource.m_Camera.cameraIndex;
        cloneAnimatedBoardView.m_Camera.perspective = staticSource.m_Camera.perspective;
        cloneAnimatedBoardView.m_Camera.reverse = staticSource.m_Camera.reverse;

        cloneAnimatedBoardView.m_FieldModel.fieldPhotoTextureBytes = staticSource.m_FieldModel.fieldPhotoTextureBytes;
        cloneAnimatedBoardView.m_FieldModel.fieldPhotoBGIsBlack = staticSource.m_FieldModel.fieldPhotoBGIsBlack;
        cloneAnimatedBoardView.m_FieldModel.photoBGColor = staticSource.m_FieldModel.photoBGColor;
        cloneAnimatedBoardView.m_FieldModel.ChangeFieldTexture(staticSource.m_FieldModel.currentTexture);

        cloneAnimatedBoardView.m_FieldModel.isNewPhotoColider = staticSource.m_FieldModel.isNewPhotoColider;
        cloneAnimatedBoardView.m_FieldModel.SetBlackAndWhite(staticSource.m_FieldModel.isBlackWhite);


        // Strokes come from the scene under StrokesParent rather than from staticSource. Children
        // without a StrokeMapToGameObject are skipped. Each found StrokeGameObject and its stroke
        // are added by reference to the renderer, frame 0 and the ink, not copied.
        for (Int32 c = 0; c < StrokesParent.instance.transform.childCount; c++)
        {
            if (StrokesParent.instance.transform.GetChild(c).GetComponent<StrokeMapToGameObject>() != null)
            {
                StrokeGameObject strokeGameObject = StrokesParent.instance.transform.GetChild(c).GetComponent<StrokeMapToGameObject>().m_StrokeGameObject;
                cloneAnimatedBoardView.m_InkOverlay.m_InkRenderer.AddStroke(strokeGameObject.m_AssociatedStroke, strokeGameObject);
                cloneAnimatedBoardView.m_BoardFrames[0].AddStroke(strokeGameObject);
                cloneAnimatedBoardView.m_InkOverlay.Ink.AddStroke(strokeGameObject.m_AssociatedStroke);
            }
        }

        for (int playerCount = 0; playerCount < staticSource.m_TeamView1.m_PlayerViewList.Count; playerCount++)
        {
            cloneAnimatedBoardView.m_TeamView1.m_PlayerViewList[playerCount].badges = new PlayerBadges(staticSource.m_TeamView1.m_PlayerViewList[playerCount].badges);
            cloneAnimatedBoardView.m_TeamView1.m_PlayerViewList[playerCount].overrideBibColor = staticSource.m_TeamView1.m_PlayerViewList[playerCount].overrideBibColor;
            cloneAnimatedBoardView.m_TeamView1.m_PlayerViewList[playerCount].bib = staticSource.m_TeamView1.m_PlayerViewList[playerCount].bib;
            PlayerView playerView = staticSource.m_TeamView1.m_PlayerViewList[playerCount];
            // Badges and bib are copied for every player, but only players in the field get a
            // keyframe. That keyframe uses the static position and angle and has no stroke.
            if (staticSource.m_TeamView1.m_PlayerViewList[playerCount].m_InField)
            {
                Vector3 auxPos = new Vector3(playerView.m_PositionX, playerView.m_PositionY, playerView.m_PositionZ);

                cloneAnimatedBoardView.m_TeamView1.m_PlayerViewList[playerCount].AddFrameFromFile(auxPos, playerView.m_Angle, playerView.m_InField, null, cloneAnimatedBoardView, false, AnimatedObjectView.BodyOrientation.Front);
            }
        }
        // Same per-index conversion for the second team.
        for (int playerCount = 0; playerCount < staticSource.m_TeamView2.m_PlayerViewList.Count; playerCount++)
        {
            cloneAnimatedBoardView.m_TeamView2.m_PlayerViewList[playerCount].badges = new PlayerBadges(staticSource.m_TeamView2.m_PlayerViewList[playerCount].badges);
            cloneAnimatedBoardView.m_TeamView2.m_PlayerViewList[playerCount].overrideBibColor = staticSource.m_TeamView2.m_PlayerViewList[playerCount].overrideBibColor;
            cloneAnimatedBoardView.m_TeamView2.m_PlayerViewList[playerCount].bib = staticSource.m_TeamView2.m_PlayerViewList[playerCount].bib;
            PlayerView playerView = staticSource.m_TeamView2.m_PlayerViewList[playerCount];
            if (staticSource.m_TeamView2.m_PlayerViewList[playerCount].m_InField)
            {
                Vector3 auxPos = new Vector3(playerView.m_PositionX, playerView.m_PositionY, playerView.m_PositionZ);

                cloneAnimatedBoardView.m_TeamView2.m_PlayerViewList[playerCount].AddFrameFromFile(auxPos, playerView.m_Angle, playerView.m_InField, null, cloneAnimatedBoardView, false, AnimatedObjectView.BodyOrientation.Front);
            }
        }

        for (int objectCount = 0; objectCount < staticSource.m_TrainningItems.m_ObjectList.Count; objectCount++)
        {
            // Only in-field items are converted. Each keyframe is added with field state true.
            if (staticSource.m_TrainningItems.m_ObjectList[objectCount].m_InField)
            {
                AnimatedObjectView trainingView = staticSource.m_TrainningItems.m_ObjectList[objectCount];
                ItemView iView = (ItemView)trainingView;
                ItemView.CustomProperties customProp = iView.customProp != null ? new ItemView.CustomProperties(iView.customProp) : null;

                AnimatedObjectView newTrainning = cloneAnimatedBoardView.m_TrainningItems.AddNewItem(new ObjectModel(trainingView.m_ObjectType), cloneAnimatedBoardView, customProp);
                newTrainning.m_AssociatedGameObject.transform.localScale = trainingView.m_AssociatedGameObject.transform.localScale;
                // Unlike CloneAnimatedBoard, the item keeps the static item's unique id.
                newTrainning.m_ObjectModel.m_UniqueId = trainingView.m_ObjectModel.m_UniqueId;

                ItemView copyItem = (ItemView)newTrainning;
                copyItem.size = iView.size;
                copyItem.rotation = iView.rotation;
                copyItem.customColor = iView.customColor;
                copyItem.overrideColor = iView.overrideColor;
                if (copyItem.m_ObjectModel.RotatesWithCamera)
                {
                    copyItem.m_AssociatedGameObject.transform.Rotate(copyItem.GetRotationVector());
                }
                copyItem.ApplyCustomColor();

                Vector3 auxPos = new Vector3(trainingView.m_PositionX, trainingView.m_PositionY, trainingView.m_PositionZ);

                newTrainning.AddFrameFromFile(auxPos, trainingView.m_Angle, true, null, cloneAnimatedBoardView, false, AnimatedObjectView.BodyOrientation.Front);
            }
        }

        for (int textCount = 0; textCount < staticSource.m_TextObjects.textList.Count; textCount++)
        {
            // Only in-field texts are converted, each into a one-keyframe text with the same
            // properties and scale.
            if (staticSource.m_TextObjects.textList[textCount].m_InField)
            {
                AnimatedObjectView textView = staticSource.m_TextObjects.textList[textCount];

                AnimatedObjectView newText = cloneAnimatedBoardView.m_TextObjects.AddNewText(new ObjectModel(OBJECT_TYPE.TEXT), cloneAnimatedBoardView, staticSource.m_TextObjects.textList[textCount].GetTextProperties());
                newText.m_AssociatedGameObject.transform.localScale = textView.m_AssociatedGameObject.transform.localScale;

                Vector3 auxPos = new Vector3(textView.m_PositionX, textView.m_PositionY, textView.m_PositionZ);

                newText.AddFrameFromFile(auxPos, textView.m_Angle, true, null, cloneAnimatedBoardView, false, AnimatedObjectView.BodyOrientation.Front);
            }
        }

        staticSource.CopyConnectors(cloneAnimatedBoardView);
        staticSource.CopyTrails(cloneAnimatedBoardView);
        staticSource.CopyGodfingers(cloneAnimatedBoardView);

        if (staticSource.m_ActiveTaxonomyIndexes != null)
        {
            int[] newActiveTaxonomyIndexes = new int[staticSource.m_ActiveTaxonomyIndexes.Length];

            staticSource.m_ActiveTaxonomyIndexes.CopyTo(newActiveTaxonomyIndexes, 0);

            cloneAnimatedBoardView.m_ActiveTaxonomyIndexes = newActiveTaxonomyIndexes;
        }

        FileOpenManager.RestoreAssociations(cloneAnimatedBoardView);

        // Registration, thumbnail and selection all happen before the static board is deleted.
        BoardManager.AddAnimationBoardView(cloneAnimatedBoardView);
        BoardManager.GenerateThumbnail_Sync(cloneAnimatedBoardView);
        BoardManager.SelectAnimationBoard(cloneAnimatedBoardView);

        // Deletion runs last, after every copy step above has finished reading from staticSource.
        BoardManager.DeleteBoard(staticSource);

        return cloneAnimatedBoardView;
    }
}
