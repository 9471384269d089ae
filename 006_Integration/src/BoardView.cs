/*
 * Defines the shared state of a board: the constructor builds two team views, a field model,
 * collections of training items, texts, connectors, trails and godfingers, a video list, a notes
 * ink and an ink overlay on the field game object. The Copy methods append one board's contents to
 * another board. Ink strokes link to each other through extended properties that hold other stroke
 * ids, and through m_DashStrokesHastable, which maps a reference id to a list of strokes. The
 * delete and gather methods follow these links by searching the overlay ink. ChangeItemsColors
 * recolors item materials from the field background, and Clear empties the collections.
 */
using System;
using System.Collections.Generic;
using Firebase.Crashlytics;
using TaldeLin.Prancheta.TPInk;
using UnityEngine;
using Color = UnityEngine.Color;

/// <summary>
/// Abstract base. Subclasses may override DeletePlayer, StrokesAdded, the GameObject DeleteStroke,
/// GetAllAssociatedStrokesGameObjects, DeleteAllStrokes and OnSelected.
/// GetCopiedStrokesFromOtherFrames tests for the AnimatedBoardView subclass to reach its frames.
/// </summary>
public abstract class BoardView
{
    public FieldModel m_FieldModel;
    public TeamView m_TeamView1;
    public TeamView m_TeamView2;
    public TrainningItems m_TrainningItems;
    public TextObjects m_TextObjects;
    public Connectors m_Connectors;
    public Trails m_Trails;
    public Godfingers m_Godfingers;
    public YoutubeVideoList m_VideoList;

    public int[] m_ActiveTaxonomyIndexes;
    public string m_BoardName;
    public string m_BoardComments;
    public string m_NotesPlayers;
    public string m_NotesSpace;
    public string m_NotesIntensity;
    public string m_NotesTime;
    public string m_NotesRest;
    public string m_NotesRepetition;

    public string m_FC1;
    public string m_FC2;
    public string m_FC3;
    public string m_FC4;
    public Ink m_NotesInk;
    public BoardView.BOARD_TYPE m_BoardType;

    public BoardView3DCameraInfo m_Board3DCameraInfo;

    public Texture2D m_ThumbnailImage;

    public int m_VelroTraId = -1;

    //============================================================
    public BoardManager.TPCamera m_Camera = new BoardManager.TPCamera();

    //============================================================
    public InkOverlay m_InkOverlay;

    //===========================================
    // a table to save ids of dashed strokes
    public System.Collections.Hashtable m_DashStrokesHastable;

    //============================================================
    public BoardView(BOARD_TYPE a_BoardType, TeamModel a_TeamModel1, TeamModel a_TeamModel2)
    {
        // The default name is the label in upper case with trailing whitespace trimmed, a space,
        // and the number of boards already in BoardManager.m_BoardViewList. With three boards
        // listed, the name ends in " 3". This constructor does not add the board to that list
        // itself.
        m_BoardName = DravatiaText.FORMATION_LABEL.ToUpper().TrimEnd() + " " + BoardManager.m_BoardViewList.Count;
        // Both team views receive true only for ANIMATION boards. FORMATION and REGULAR share one
        // value, so both pass false.
        m_TeamView1 = new TeamView(a_TeamModel1, a_BoardType == BOARD_TYPE.ANIMATION);
        m_TeamView2 = new TeamView(a_TeamModel2, a_BoardType == BOARD_TYPE.ANIMATION);
        m_FieldModel = new FieldModel();
        m_TrainningItems = new TrainningItems();
        m_TextObjects = new TextObjects();
        m_Connectors = new Connectors();
        m_Trails = new Trails();
        m_Godfingers = new Godfingers();
        m_VideoList = new YoutubeVideoList();
        // The overlay gets its own new Ink, separate from m_NotesInk, and a reference back to this
        // board. Every stroke lookup below searches m_InkOverlay.Ink.
        m_InkOverlay = new InkOverlay(FieldController.GetFieldGameObject(), new Ink(), this);
        m_NotesInk = new Ink();
        m_DashStrokesHastable = new System.Collections.Hashtable();
    }

    //===========================================
    public ObjectView GetFirstAvailablePlayer(TeamView a_TeamView)
    {
        var tView = a_TeamView;
        bool found = false;
        ObjectView objV = null;
        // Walks the players in the team's sort order. m_TeamSort[i] is an index into
        // m_PlayerViewList, so m_TeamSort needs at least as many entries as that list. Returns the
        // first player whose m_InField is false, or null when every player is on the field or the
        // list is empty.
        for (int i = 0; i < tView.m_PlayerViewList.Count && !found; i++)
        {
            if (!tView.m_PlayerViewList[a_TeamView.m_TeamModel.m_TeamSort[i]].m_InField)
            {
                objV = tView.m_PlayerViewList[a_TeamView.m_TeamModel.m_TeamSort[i]];
                found = true;
                break;
            }
        }
        return objV;
    }
    
    //===========================================
    public bool IsEmptyBoard()
    {
        // Only training items, overlay ink strokes and on-field players decide emptiness; text
        // objects, connectors, trails and godfingers are not checked. Any training item counts, on
        // the field or not, while a player counts only when m_InField is set.
        if (m_TrainningItems.m_ObjectList.Count > 0)
            return false;
        if (m_InkOverlay.Ink.Strokes.Count > 0)
            return false;
        for (int i = 0; i < m_TeamView1.m_PlayerViewList.Count; i++)
            if (m_TeamView1.m_PlayerViewList[m_TeamView1.m_TeamModel.m_TeamSort[i]].m_InField)
                return false;
        for (int i = 0; i < m_TeamView2.m_PlayerViewList.Count; i++)
            if (m_TeamView2.m_PlayerViewList[m_TeamView2.m_TeamModel.m_TeamSort[i]].m_InField)
                return false;
        return true;
    }

    //===========================================
    public virtual void DeletePlayer(PlayerView a_PlayerView, bool a_FirstTeam)
    {
        // The flag alone decides which team view removes the player.
        if (a_FirstTeam)
            this.m_TeamView1.RemoverPlayerViewFromObjectView(a_PlayerView);
        else
            this.m_TeamView2.RemoverPlayerViewFromObjectView(a_PlayerView);
    }

    //===========================================
    public void CopyItems(BoardView a_DestBoard)
    {
        // Appends to the destination without clearing it. Only items on the field are copied, and
        // false is passed through to CopyItem.
        for (int i = 0; i < this.m_TrainningItems.m_ObjectList.Count; i++)
            if (this.m_TrainningItems.m_ObjectList[i].m_InField)
                a_DestBoard.m_TrainningItems.CopyItem(this.m_TrainningItems.m_ObjectList[i], false);
    }
    
    //===========================================
    public void CopyText(BoardView a_DestBoard)
    {
        // As with CopyItems, only text objects on the field are appended to the destination.
        for (int i = 0; i < this.m_TextObjects.textList.Count; i++)
            if (this.m_TextObjects.textList[i].m_InField)
                a_DestBoard.m_TextObjects.CopyText(this.m_TextObjects.textList[i]);
    }
    
    //===========================================
    public void CopyConnectors(BoardView a_DestBoard)
    {
        // Unlike items and texts, every connector is copied whatever its state.
        // Connectors.CopyConnector carries over the players, the color and the visibility only.
        for (int i = 0; i < this.m_Connectors.connectors.Count; i++)
            a_DestBoard.m_Connectors.CopyConnector(this.m_Connectors.connectors[i]);
    }
    //===========================================
    public void CopyTrails(BoardView a_DestBoard)
    {
        // Every trail is appended, and the destination's existing trails stay.
        for (int i = 0; i < this.m_Trails.trailList.Count; i++)
            a_DestBoard.m_Trails.CopyTrail(this.m_Trails.trailList[i]);
    }

    //===========================================
    public void CopyGodfingers(BoardView a_DestBoard)
    {
        // Every godfinger is appended with its player, visibility, color and index range.
        for (int i = 0; i < this.m_Godfingers.godfingerList.Count; i++)
            a_DestBoard.m_Godfingers.CopyGodfinger(this.m_Godfingers.godfingerList[i]);
    }

    /// <summary>
    /// Empty in the base board; newly added strokes are ignored unless a subclass overrides this.
    /// </summary>
    public virtual void StrokesAdded(List<StrokeGameObject> strokes, ObjectView a_OverPlayer = null)
    {

    }
    
    //==========================================
    public virtual void DeleteStroke(GameObject a_StrokeObject, StrokeGameObject sgo = null, int overrideFrameNumber = -1)
    {
        // this function can receive he SGO or the StrokeMapToGameObject  behavior

        StrokeGameObject sGO = sgo;
        // Uses the StrokeGameObject passed in when there is one. Otherwise it looks for a
        // StrokeMapToGameObject component on the object. If neither yields one, nothing is
        // deleted.
        if (sGO==null)
        {
            StrokeMapToGameObject sMap = a_StrokeObject.GetComponent<StrokeMapToGameObject>();

            if (sMap != null)
                sGO = sMap.m_StrokeGameObject;
        }

        if (sGO != null)
        {
            Stroke associatedStroke = sGO.m_AssociatedStroke;

            if (sGO != null && associatedStroke != null)
            {
                // check the strokes corresponding to the arrow
                if (associatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.ARROW_POINT_GUID))
                {
                    Stroke mAssStroke = GetArrowAssociatedStroke(associatedStroke);
                    if (mAssStroke != null)
                        DeleteStroke(mAssStroke);
                }
                else if (associatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.ARROW_LINE_GUID))
                {
                    Stroke mAssStroke = GetArrowAssociatedStroke(associatedStroke);
                    if (mAssStroke != null)
                        DeleteStroke(mAssStroke);

                }

                // A dashed stroke stores its group key in STROKE_DASHED_LINKTOREFERENCE. Every
                // stroke listed under that key in m_DashStrokesHastable is deleted. A null result
                // from the lookup skips this step.
                if (associatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.STROKE_DASHED_LINKEDLIST))
                {
                    int refid = associatedStroke.ExtendedProperties[InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data;

                    List<Stroke> dashedStrokeList = new List<Stroke>();
                    Stroke refStroke = null;

                    dashedStrokeList = GetAssociatedDashedStrokes(refid, ref refStroke);
                    if (dashedStrokeList != null)
                    {
                        for (int i = 0; i < dashedStrokeList.Count; i++)
                        {
                            DeleteStroke(dashedStrokeList[i]);
                        }
                    }
                }

                // The stroke itself is deleted last, after its linked strokes.
                DeleteStroke(sGO.m_AssociatedStroke);
            }
        }
    }

    
    //==========================================
    public virtual List<GameObject> GetAllAssociatedStrokesGameObjects(GameObject a_StrokeObject)
    {
        // Collects the game object passed in plus the game objects of strokes linked to it.
        // Contains guards every add, so the list holds no duplicates. If the object has no
        // StrokeMapToGameObject component, the list comes back empty.
        StrokeMapToGameObject sMap = a_StrokeObject.GetComponent<StrokeMapToGameObject>();
        List<GameObject> gosToReturn = new List<GameObject>();
        List<StrokeGameObject> sgosToReturn = new List<StrokeGameObject>();

        if (sMap != null)
        {
            StrokeGameObject sGO = sMap.m_StrokeGameObject;

            Stroke associatedStroke = sGO.m_AssociatedStroke;
            sgosToReturn.Add(sGO);
            gosToReturn.Add(a_StrokeObject);

            if (sGO != null && associatedStroke != null)
            {
                // check the strokes corresponding to the arrow
                if (associatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.ARROW_POINT_GUID))
                {
                    Stroke mAssStroke = GetArrowAssociatedStroke(associatedStroke);
                    if (mAssStroke != null)
                    {
                        StrokeGameObject mAssSGO = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(mAssStroke);
                        if (mAssSGO != null)
                        {
                            if (mAssSGO.m_InkGameObject != null)
                            {
                                if (!gosToReturn.Contains(mAssSGO.m_InkGameObject))
                                {
                                    gosToReturn.Add(mAssSGO.m_InkGameObject);
                                    sgosToReturn.Add(mAssSGO);
                                }
                            }
                        }

                        // The linked value is first tried as a key of m_DashStrokesHastable. For
                        // -1 the lookup returns an empty list and nothing is added. For a key the
                        // table lacks it returns null, and the value is then looked up as a single
                        // stroke id with GetStrokeFromId.
                        if (mAssStroke.ExtendedProperties.Contains(InkDefines.STROKE_MODIFIED_PATH_LINK_TO_MODIFIED))
                        {
                            int refId = mAssStroke.ExtendedProperties[InkDefines.STROKE_MODIFIED_PATH_LINK_TO_MODIFIED].Data;

                            List<Stroke> dashedStrokeList = new List<Stroke>();
                            Stroke refStroke = null;

                            dashedStrokeList = GetAssociatedDashedStrokes(refId, ref refStroke);
                            if (dashedStrokeList != null)
                            {
                                for (int i = 0; i < dashedStrokeList.Count; i++)
                                {
                                    StrokeGameObject strokeGo = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(dashedStrokeList[i]);
                                    if (strokeGo != null)
                                    {
                                        if (strokeGo.m_InkGameObject != null)
                                        {
                                            if (!gosToReturn.Contains(strokeGo.m_InkGameObject))
                                                gosToReturn.Add(strokeGo.m_InkGameObject);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Stroke strokeRef = GetStrokeFromId(refId);
                                StrokeGameObject strokeGo = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(strokeRef);
                                if (strokeGo != null)
                                {
                                    if (strokeGo.m_InkGameObject != null)
                                    {
                                        if (!gosToReturn.Contains(strokeGo.m_InkGameObject))
                                            gosToReturn.Add(strokeGo.m_InkGameObject);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (associatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.ARROW_LINE_GUID))
                {
                    Stroke mAssStroke = GetArrowAssociatedStroke(associatedStroke);
                    if (mAssStroke != null)
                    {
                        StrokeGameObject mAssSGO = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(mAssStroke);
                        if (mAssSGO != null)
                        {
                            if (mAssSGO.m_InkGameObject != null)
                            {
                                if (!gosToReturn.Contains(mAssSGO.m_InkGameObject))
                                {
                                    gosToReturn.Add(mAssSGO.m_InkGameObject);
                                    sgosToReturn.Add(mAssSGO);
                                }
                            }
                        }
                    }

                }

                // STROKE_MODIFIED_PATH names a path stroke, and that path's arrow partner is
                // added. It is skipped when that partner is the stroke being gathered.
                if (associatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.STROKE_MODIFIED_PATH))
                {
                    Stroke pathStroke = GetModifiedPathAssociatedStroke(associatedStroke);
                    if (pathStroke != null)
                    {
                        Stroke arrowStroke = GetArrowAssociatedStroke(pathStroke);
                        if (arrowStroke != associatedStroke && arrowStroke != null)
                        {
                            StrokeGameObject mAssSGO = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(arrowStroke);
                            if (mAssSGO != null)
                            {
                                if (mAssSGO.m_InkGameObject != null)
                                {
                                    if (!gosToReturn.Contains(mAssSGO.m_InkGameObject))
                                    {
                                        gosToReturn.Add(mAssSGO.m_InkGameObject);
                                    }
                                }
                            }
                        }

                    }
                }

                // This is the same dashed-group lookup as in DeleteStroke: each stroke in the
                // group adds its game object.
                if (associatedStroke.ExtendedProperties.DoesPropertyExist(InkDefines.STROKE_DASHED_LINKEDLIST))
                {
                    int refid = associatedStroke.ExtendedProperties[InkDefines.STROKE_DASHED_LINKTOREFERENCE].Data;

                    List<Stroke> dashedStrokeList = new List<Stroke>();
                    Stroke refStroke = null;

                    dashedStrokeList = GetAssociatedDashedStrokes(refid, ref refStroke);
                    if (dashedStrokeList != null)
                    {
                        for (int i = 0; i < dashedStrokeList.Count; i++)
                        {
                            StrokeGameObject sGo = m_InkOverlay.m_InkRenderer.GetAssociatedStrokeGameObject(dashedStrokeList[i]);
                            if (sGo != null)
                            {
                                if (sGo.m_InkGameObject != null)
                                {
                                    if (!gosToReturn.Contains(sGo.m_InkGameObject))
                                    {
                                        gosToReturn.Add(sGo.m_InkGameObject);
                                        sgosToReturn.Add(sGo);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return gosToReturn;
    }


    //==========================================
    public List<StrokeGameObject> GetCopiedStrokesFromOtherFrames(StrokeGameObject refStroke, int fromFrame = 0)
    {
        // Returns null on boards that are not AnimatedBoardView, and otherwise a list that may be
        // empty. At most one stroke is taken per frame. With four frames, current frame 1 and
        // fromFrame 0, frames 0, 2 and 3 are searched, giving up to three strokes.
        List<StrokeGameObject> strokesToReturn = null;

        if (this is AnimatedBoardView)
        {
            strokesToReturn = new List<StrokeGameObject>();

            AnimatedBoardView avb = (this as AnimatedBoardView);

            for (int b = fromFrame; b < avb.m_BoardFrames.Count; b++)
            {
                if (b == avb.CurrentFrame) // don't mess with the current frame's strokes
                    continue;

                foreach (StrokeGameObject eachSgo in avb.m_BoardFrames[b].Strokes)
                {
                    if (eachSgo.LikelySameStroke(refStroke))
                    {
                        strokesToReturn.Add(eachSgo);

                        // for deleting purposes, I want to know it's a frame
                        eachSgo.m_AssociatedStroke.ExtendedProperties.Add(InkDefines.AUX_FRAME_NUM, b);
                        break; // match the first one, don't want to go further in
                    }
                }
            }
        }
        return strokesToReturn;
    }

    //==========================================
    public void DeleteStroke(Stroke a_Stroke)
    {
        // The overlay does the removal. The GameObject overload above calls this for each linked
        // stroke.
        m_InkOverlay.DeleteStroke(a_Stroke);
    }

    //===============================================
    public virtual void DeleteAllStrokes()
    {
        // Strokes are removed from the ink first, then the renderer releases all of its stroke
        // objects.
        m_InkOverlay.Ink.DeleteStrokes();
        m_InkOverlay.m_InkRenderer.ReleaseAll();
    }

    //==========================================
    public List<Stroke> GetAssociatedDashedStrokes(int a_ReferenceStrokeId, ref Stroke a_ReferenceStroke)
    {
        // An id of -1 gives an empty list and leaves a_ReferenceStroke unchanged. An id missing
        // from the Hashtable gives null, because its indexer returns null for absent keys. For a
        // stored list, its last element becomes the reference stroke. If that list is empty, Count
        // - 1 is -1, the indexer throws, and the catch returns null. The list returned is the
        // stored one, not a copy.
        List<Stroke> strokeListToReturn = new List<Stroke>();

        try
        {
            int indexForTable = a_ReferenceStrokeId;
            if (indexForTable != -1)
            {
                strokeListToReturn = (List<Stroke>)m_DashStrokesHastable[indexForTable];
                if (strokeListToReturn != null)
                    a_ReferenceStroke = strokeListToReturn[(strokeListToReturn.Count - 1)];
            }
        }
        catch
        {
            return null;
        }
        return strokeListToReturn;
    }
    
    //==========================================
    public Stroke GetModifiedPathAssociatedStroke(Stroke a_SourceStroke)
    {
        // Searches the overlay ink one stroke at a time for the id in STROKE_MODIFIED_PATH.
        // Returns null when the property is missing, when no stroke has that id, or when the id is
        // the source stroke's own.
        Stroke pathStroke = null;
        
        if (a_SourceStroke.ExtendedProperties.DoesPropertyExist(InkDefines.STROKE_MODIFIED_PATH))
        {
            int associatedStrokeId = a_SourceStroke.ExtendedProperties[InkDefines.STROKE_MODIFIED_PATH].Data;
            foreach (Stroke stroke in m_InkOverlay.Ink.Strokes)
            {
                if (stroke.Id == associatedStrokeId)
                {
                    pathStroke = stroke;
                    break;
                }
            }
        }
        
        if (pathStroke == a_SourceStroke)
        {
            return null;
        }
        else
        {
            return pathStroke;
        }
    }
    
    //==========================================
    public Stroke GetStrokeFromId(int refId)
    {
        // Searches the overlay ink by id and returns null when no stroke matches.
        Stroke toReturnStroke = null;
        foreach (Stroke stroke in m_InkOverlay.Ink.Strokes)
        {
            if (stroke.Id == refId)
            {
                toReturnStroke = stroke;
                break;
            }
        }

        return toReturnStroke;
    }

    
    //==========================================
    public Stroke GetArrowAssociatedStroke(Stroke a_SourceStroke)
    {
        // ARROW_POINT_GUID is checked before ARROW_LINE_GUID, so a stroke holding both is resolved
        // through the point id. The result is null when neither property exists, when the id is
        // not in the overlay ink, or when it names the source stroke itself.
        Stroke arrowStroke = null;

        if (a_SourceStroke.ExtendedProperties.DoesPropertyExist(InkDefines.ARROW_POINT_GUID))
        {
            int associatedStrokeId = a_SourceStroke.ExtendedProperties[InkDefines.ARROW_POINT_GUID].Data;
            foreach (Stroke stroke in m_InkOverlay.Ink.Strokes)
            {
                if (stroke.Id == associatedStrokeId)
                {
                    arrowStroke = stroke;
                    break;
                }
            }
        }
        else if (a_SourceStroke.ExtendedProperties.DoesPropertyExist(InkDefines.ARROW_LINE_GUID))
        {
            int associatedStrokeId = a_SourceStroke.ExtendedProperties[InkDefines.ARROW_LINE_GUID].Data;
            foreach (Stroke stroke in m_InkOverlay.Ink.Strokes)
            {
                if (stroke.Id == associatedStrokeId)
                {
                    arrowStroke = stroke;
                    break;
                }
            }
        }

        if (arrowStroke == a_SourceStroke)
        {
            return null;
        }
        else
        {
            return arrowStroke;
        }
    }


    //===============================================
    public void ChangeItemsColors()
    {
        // A background counts as light only in black-and-white mode with a brightness above 0.8.
        // At exactly 0.8 it counts as dark.
        bool isLightBG = m_FieldModel.isBlackWhite && GameObjectManager.GetBrightness(m_FieldModel.backgroundColor) > 0.8f;

        for (int i = 0; i < m_TrainningItems.m_ObjectList.Count; i++)
        {
            var type = m_TrainningItems.m_ObjectList[i].m_ObjectType;

            // FIX: don't know why, but certain items have been throwing errors... so let's except it
            try
            {
                // This applies to types flagged in ObjectModel.APPLY_BW whose first child renderer
                // has _Brightness. The value is 0.38 on a light background or in ice hockey, and 1
                // otherwise, because ?: binds looser than + and the else branch is 0f + 1f. Any
                // exception for an item, such as a missing renderer, is swallowed, so the marker
                // recoloring and later items still run.
                if (ObjectModel.APPLY_BW[(int)type] && m_TrainningItems.m_ObjectList[i].m_AssociatedGameObject.GetComponentInChildren<Renderer>().material.HasProperty("_Brightness"))
                {
                    m_TrainningItems.m_ObjectList[i].m_AssociatedGameObject.GetComponentInChildren<Renderer>().material.SetFloat("_Brightness", (m_FieldModel.isBlackWhite && isLightBG) || BoardManager.m_CurrentSport == BoardManager.SPORTID.ICE_HOCKEY ? 0.38f : 0f + 1f);
                }
            }
            catch
            {
            }

            // Marker types get every child renderer tinted black under the same
            // light-background-or-ice-hockey rule, and white otherwise. Reading Renderer.material
            // gives each renderer its own material instance, so shared materials stay unchanged.
            if (type == OBJECT_TYPE.MARKER_CONE || type == OBJECT_TYPE.MARKER_CONE_CROSS || type == OBJECT_TYPE.MARKER_DOT || type == OBJECT_TYPE.MARKER_DOT_BORDER || type == OBJECT_TYPE.MARKER_GOAL || type == OBJECT_TYPE.MARKER_MANNEQUIN || type == OBJECT_TYPE.MARKER_PUCKET || type == OBJECT_TYPE.MARKER_STICK || type == OBJECT_TYPE.MARKET_CONE_HORIZONTAL)
            {
                List<Renderer> obs = new List<Renderer>();

                // we want all renderers, including the inactive ones
                m_TrainningItems.m_ObjectList[i].m_AssociatedGameObject.GetComponentsInChildren<Renderer>(true, obs);
                foreach (Renderer childRend in obs)
                {
                    childRend.material.color = (m_FieldModel.isBlackWhite && isLightBG) || BoardManager.m_CurrentSport == BoardManager.SPORTID.ICE_HOCKEY ? Color.black : Color.white;
                }
            }
        }
    }
    
    /// <summary>
    /// REGULAR is an alias for FORMATION's value, so REGULAR == FORMATION is true. ANIMATION is the
    /// only distinct type.
    /// </summary>
    public enum BOARD_TYPE
    {
        FORMATION,
        ANIMATION,
        REGULAR = FORMATION,
    }

    //===============================================
    /// <summary>
    /// regenerates the sport thumbnail (useful if teams colors have changed)
    /// </summary>
    public void UpdateThumbnail()
    {
        BoardManager.GenerateThumbnail(this);
    }

    /// <summary>
    /// Empty in the base board; subclasses may override it.
    /// </summary>
    public virtual void OnSelected()
    {
    }
    
    //============================================================
    public void Clear()
    {
        // Empties items, texts, connectors, trails and godfingers, then destroys the thumbnail
        // texture at once. The team views, ink overlay, notes, field model and video list are left
        // as they are.
        m_TrainningItems.Clear();
        m_TextObjects.Clear();
        m_Connectors.Clear();
        m_Trails.Clear();
        m_Godfingers.Clear();

        GameObject.DestroyImmediate(m_ThumbnailImage);
        m_ThumbnailImage = null;
    }

}

/// <summary>
/// Holds camera yaw, pitch, distance and pan offset, all zero by default. BoardView keeps one in
/// m_Board3DCameraInfo.
/// </summary>
public class BoardView3DCameraInfo
{
    public float yaw = 0f;
    public float pitch = 0f;
    public float distance = 0f;
    public Vector3 panOffset = Vector3.zero;
}
