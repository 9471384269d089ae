/*
 * Draws a chain of line segments joining players in list order, plus a coloured disk per player in
 * the 3D view. CreateConnector builds index-aligned arrays of players, transforms and segments,
 * where segment i joins entries i and i+1. The two UpdateConnectorPositions overloads then move
 * the segment endpoints, showing a segment only while both of its players are in the field and, on
 * an animated board, the frame lies inside the connector's window. RemovePlayer nulls a player's
 * slots, SetSegmentsActive and EnableAllSegments toggle segments directly, and Clear destroys what
 * was created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This is an object that handles a visual aid comprised of DotReferenceIcon objects connected by line segments for connecting
/// consecutive Dot Reference Icons (useful for tracking players on a match board)
/// </summary>
public class ConnectorObject : MonoBehaviour
{
    private const float LINE_WIDTH_2D = 0.15f;
    private const float LINE_WIDTH_3D = 1f;

    /// <summary>
    /// In the 2D view both ends of every segment are set to this depth instead of the players' own
    /// z values.
    /// </summary>
    private const float LINE_Z = -0.01f;

    public LineRenderer segmentPrefab;
    public GameObject diskPrefab;

    /// <summary>
    /// These arrays are index-aligned with transforms: segments[i] joins transforms[i] to
    /// transforms[i + 1], so there is one fewer segment than transforms; disks and players3D are
    /// filled only in the 3D view.
    /// </summary>
    protected LineRenderer[] segments;
    protected GameObject[] disks;
    protected Transform[] transforms;
    protected PlayerView[] players;
    private Animated3DPlayer[] players3D;

    /// <summary>
    /// CreateConnector sets this frame window; an endingFrame of -1 means the window has no upper
    /// end.
    /// </summary>
    private int startingFrame;
    private int endingFrame;

    /// <summary>
    /// Updates connector positions
    /// </summary>
    public void UpdateConnectorPositions()
    {
        bool render = true;
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            render = IsSegmentOnForThisFrame(BoardManager.GetCurrentBoardAsAnimated().CurrentFrame);
        }

        Vector3[] arr = new Vector3[2]; // Declared out here so we aren't constantly allocating memory

        for (int i = 0; i < transforms.Length; i++)
        {
            bool inField;
            if (BoardManager.IsCurrentBoardAnimated() && !IsSegmentOnForThisFrame(BoardManager.GetCurrentBoardAsAnimated().CurrentFrame))
            {
                inField = false;
            }
            else if (i >= players.Length - 1)
            {
                // The last player has no next neighbour, so it never owns a segment.
                inField = false;
            }
            else if (players[i] == null || players[i + 1] == null)
            {
                // RemovePlayer leaves null slots, so any segment touching a removed player stays
                // hidden.
                inField = false;
            }
            else
            {
                // This overload uses the players' live in-field flags, and a segment shows only
                // when both of its ends are in the field.
                inField = players[i + 1].m_InField && players[i].m_InField;
            }

            if (!MainButtons.is2DView && transforms[i] != null)
            {
                // SetParent keeps the disk's world position, and from then on the disk moves with
                // its 3D player.
                disks[i].transform.SetParent(players3D[i].transform, true);
                disks[i].SetActive(render && players3D[i].gameObject.activeInHierarchy);
            }
            
            // Update segments
            if (i < transforms.Length - 1)
            {
                // Segment i exists only for i below transforms.Length - 1, which is why the guard
                // above is needed.
                segments[i].enabled = inField;
                if (inField)
                {
                    arr[0] = transforms[i].position;
                    arr[1] = transforms[i + 1].position;
                    if (MainButtons.is2DView)
                    {
                        arr[0].z = LINE_Z;
                        arr[1].z = LINE_Z;
                    }
                    segments[i].SetPositions(arr);                    
                }
            }
        }
    }

    public bool IsSegmentOnForThisFrame(int frame)
    {
        if (BoardManager.IsCurrentBoardAnimated())
        {
            // This reads as frame < startingFrame || (frame > endingFrame && endingFrame != -1).
            // With a window of 10 to 20, frames 5 and 25 are off and 15 is on; with endingFrame
            // -1, any frame from 10 up is on. A board that is not animated always returns true.
            if (frame < startingFrame || frame > endingFrame && endingFrame != -1 ) 
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Unlike the parameterless update, this checks recorded in-field data for each frame: the 2D
    /// play buffer or the 3D frames array. The frame is used directly as an index into both
    /// players' data, so it must lie within that data.
    /// </summary>
    private bool IsSegmentInFieldForAnimation(int index, int frame)
    {
        if (!IsSegmentOnForThisFrame(frame))
        {
            return false;
        }
        if (MainButtons.is2DView)
        {
            if (index >= players.Length - 1)
            {
                return false;
            }
            if (players[index] == null || players[index + 1] == null || players[index].m_PlayBufferList.IsNullOrEmpty() || 
                players[index + 1].m_PlayBufferList.IsNullOrEmpty())
            {
                return false;                
            }
            return players[index].m_PlayBufferList[frame].m_InField && players[index + 1].m_PlayBufferList[frame].m_InField;
        }
        else
        {
            if (index >= players3D.Length - 1)
            {
                return false;
            }
            if (players3D[index] == null || players3D[index + 1] == null || players3D[index].frames == null || players3D[index + 1].frames == null)
            {
                return false;
            }
            return players3D[index].frames[frame].isInField && players3D[index + 1].frames[frame].isInField;
        }
    }

    public void UpdateConnectorPositions(int frame)
    {
        bool render = true;
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            render = IsSegmentOnForThisFrame(frame);
        }

        Vector3[] arr = new Vector3[2]; // Declared out here so we aren't constantly allocating memory

        for (int i = 0; i < transforms.Length; i++)
        {
            // A segment is also hidden when either endpoint transform was nulled by RemovePlayer;
            // the last index never yields a segment.
            bool inField = IsSegmentInFieldForAnimation(i, frame) && transforms[i] != null && (i >= transforms.Length - 1 || transforms[i + 1] != null);
                        
            if (!MainButtons.is2DView && transforms[i] != null)
            {
                // The disk is first moved onto the player, then reparented so it keeps that world
                // position and follows the player afterwards.
                disks[i].transform.position = transforms[i].position;
                disks[i].transform.SetParent(players3D[i].transform, true);
                disks[i].SetActive(players3D[i].gameObject.activeInHierarchy & render);
            }

            // Update segments
            if (i < transforms.Length - 1)
            {
                segments[i].enabled = inField;
                if (inField)
                {
                    arr[0] = transforms[i].position;
                    arr[1] = transforms[i + 1].position;
                    if (MainButtons.is2DView)
                    {
                        arr[0].z = LINE_Z;
                        arr[1].z = LINE_Z;
                    }
                    segments[i].SetPositions(arr);
                }
            }
        }
    }

    /// <summary>
    /// Initializes a ConnectorObject. Must be called before updated or cleared
    /// </summary>
    /// <param name="playersViews">List of players to connect with lines</param>
    /// <param name="lineColor">Desired color of the line segments</param>
    public void CreateConnector(PlayerView[] playersViews, Color lineColor, int startFrame = -1, int endFrame = -1)
    {
        // The order of playersViews defines the chain. The defaults of -1 leave the window open
        // for every non-negative frame.
        players = playersViews;
        startingFrame = startFrame;
        endingFrame = endFrame;

        bool render = true;
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            int frame = ((AnimatedBoardView)BoardManager.m_CurrentBoardView).CurrentFrame;
            render = frame >= startingFrame && (frame <= endingFrame && endingFrame != -1 || endingFrame == -1);
        }
        
        // Get currents transform list for each type of view
        if (MainButtons.is2DView)
        {
            transforms = new Transform[playersViews.Length];
            for (int i = 0; i < playersViews.Length; i++)
            {
                transforms[i] = playersViews[i].m_AssociatedGameObject.transform;
            }
        }
        else
        {
            // In 3D, players whose unique id has no entry in Board3DManager.playerHash are
            // dropped, and players is refiltered with the same test so that players, transforms
            // and players3D stay index-aligned. With ids A, B and C and B missing, the chain runs
            // from A straight to C.
            var playerIds = playersViews.Select(playerView => ((PlayerModel)playerView.m_ObjectModel).m_UniqueId).ToArray();
            transforms = playerIds.Where(guid => Board3DManager.playerHash.ContainsKey(guid))
                .Select(guid => ((GameObject) Board3DManager.playerHash[guid]).transform).ToArray();

            players3D = transforms.Select(obj => obj.GetComponent<Animated3DPlayer>()).ToArray();
            players = playersViews.Where((playerView, idx) => Board3DManager.playerHash.ContainsKey(playerIds[idx])).ToArray();
        }
        
        // Create disks
        if (!MainButtons.is2DView)
        {
            // There is one disk per remaining transform, coloured like the lines and hidden when
            // the frame lies outside the window.
            disks = new GameObject[transforms.Length];
            for (int i = 0; i < disks.Length; i++)
            {
                disks[i] = InstantiateDisk();
                disks[i].transform.position = transforms[i].position; // Need to set position in world space, hence not directly instantiating as a child
                disks[i].GetComponent<Renderer>().material.color = lineColor;
                disks[i].SetActive(render);
            }
        }

        // Create segments
        var l = new List<LineRenderer>();
        // Segment i - 1 joins transforms i - 1 and i, so n transforms give n - 1 segments, and a
        // single player gives none.
        for (int i = 1; i < transforms.Length; i++)
        {
            LineRenderer segment = InstantiateSegment();
            l.Add(segment);
            var arr = new Vector3[2];
            arr[0] = transforms[i - 1].position;
            arr[1] = transforms[i].position;
            if (MainButtons.is2DView)
            {
                arr[0].z = LINE_Z;
                arr[1].z = LINE_Z;
            }

            segment.SetPositions(arr);
            SetSegmentColor(segment, lineColor);
            segment.startWidth = MainButtons.is2DView ? LINE_WIDTH_2D : LINE_WIDTH_3D;
            segment.endWidth = MainButtons.is2DView ? LINE_WIDTH_2D : LINE_WIDTH_3D;

            // Initial visibility uses the live in-field flags and the frame window; the update
            // methods recompute it each time they run.
            segment.enabled = players[i-1].m_InField && players[i].m_InField && render;
        }

        segments = l.ToArray();        
    }

    /// <summary>
    /// Removes a player from the connector set.  Removes all segments connected to it,
    /// but leaves the original disk.  Sets the player's transform to null for easy detecting purposes
    /// </summary>
    /// <param name="player"></param>
    public void RemovePlayer(PlayerView player)
    {
        // The null check skips slots already emptied by earlier removals, and only the first match
        // is removed.
        int toRemove = Array.FindIndex(players, (p => p != null && p.Equals(player)));
        if (toRemove < 0)
        {
            return;
        }

        // Slots are nulled rather than removed so that indices stay aligned with segments and
        // disks.
        players[toRemove] = null;
        transforms[toRemove] = null;
        players[toRemove] = null;
    }

    /// <summary>
    /// Clears all references to game objects.
    /// Should be called prior to destroying an entire ConnectorObject
    /// </summary>
    public void Clear()
    {
        // CreateConnector must have run first, because segments is read without a null check;
        // disks is null in the 2D view, hence the check below.
        for (int i = 0; i < segments.Length; i++)
        {
            Destroy(segments[i].gameObject);
        }

        if (disks != null)
        {
            for (int i = 0; i < disks.Length; i++)
            {
                Destroy(disks[i]);
            }
        }
        
        segments = null;
        disks = null;
        transforms = null;
        players = null;
        players3D = null;
    }

    protected void SetSegmentColor(LineRenderer segment, Color color)
    {
        segment.GetComponent<Renderer>().material.color = color;
    }

    protected LineRenderer InstantiateSegment()
    {
        LineRenderer segment = Instantiate(segmentPrefab);
        segment.transform.SetParent(transform, false);

        return segment;
    }

    private GameObject InstantiateDisk()
    {
        GameObject disk = Instantiate(diskPrefab);
        disk.transform.SetParent(transform, false);

        return disk;
    }

    /// <summary>
    /// Used for temporarily disabling/enabling individual connector segments
    /// Useful for when players are moved about the board, changing which segments should be being displayed
    /// </summary>
    /// <param name="transformIndex"></param>
    /// <param name="active"></param>
    public void SetSegmentsActive(int transformIndex, bool active)
    {
        // Player k touches segment k on its right and segment k - 1 on its left. With four
        // players, index 0 changes only segment 0 and index 3 changes only segment 2.
        if (transformIndex < segments.Length)
        {
            segments[transformIndex].enabled = active;
        }

        if (transformIndex > 0)
        {
            segments[transformIndex - 1].enabled = active;
        }
    }

    /// <summary>
    /// Enables all segments
    /// </summary>
    public void EnableAllSegments()
    {
        // This ignores in-field state and the frame window; the next update call applies them
        // again.
        for (int i = 0; i < segments.Length; i++)
        {
            segments[i].enabled = true;        
        }
    }
}
