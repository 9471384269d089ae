using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// This class handles the visual aid that is able to display irregular dot/line shapes connecting a number of different players
/// to visualize the paths that they might walk.  Must be initialized based on a JSON file to create the connectors, and is able
/// to both update the connectors and also create / destroy them if needed.
/// </summary>
public class ConnectorViewer : MonoBehaviour
{
    public bool showConnectors;
    public ConnectorObject connectorObjectPrefab;

    private ConnectorObject[] connectorObjects;
    private int[] connectorIndices;

    /// <summary>
    /// Updates the connectors for the animated/2D board
    /// </summary>
    /// <param name="frame">The frame to update positions for</param>
    public void UpdateConnectorsForAnimation(int frame)
    {
        // Null before any connectors are created and after DestroyConnectorObjects.
        if (connectorObjects != null) {
            for (int i = 0; i < connectorObjects.Length; i++)
            {
                connectorObjects[i].UpdateConnectorPositions(frame);
            }
        }
    }

    public void UpdateConnectors()
    {
        if (connectorObjects != null) {
            for (int i = 0; i < connectorObjects.Length; i++)
            {
                connectorObjects[i].UpdateConnectorPositions();
            }
        }
    }

    /// <summary>
    /// Destroys old connect objects if needed, and creates new ones based on the values passed in greater than 0
    /// </summary>
    /// <param name="connectors">The connectors object in question.  Should be loaded from a JSON file</param>
    public void CreateConnectorObjects(Connectors connectors)
    {
        // Leaves showConnectors false even though the new objects start active.
        this.showConnectors = false;
        List<ConnectorObject> l = new List<ConnectorObject>();
        List<int> indices = new List<int>();
        // Objects are appended in order, skipping invisible connectors and those with fewer than
        // two players.
        for (int i = 0; i < connectors.connectors.Count; i++)
        {
            ConnectorView con = connectors.connectors[i];

            if (!con.isVisible) // Don't show invisible connectors
            {
                continue;
            }

            PlayerView[] playerViews = con.GetPlayerViews();
            if (playerViews.Length > 1)
            {
                ConnectorObject co = InstantiateConnectorObject();
                co.CreateConnector(playerViews, con.color, con.startIndex, con.endIndex);
                l.Add(co);
                indices.Add(i);
            }
        }

        connectorObjects = l.ToArray();
        connectorIndices = indices.ToArray();
    }

    /// <summary>
    /// Hides the connector objects
    /// </summary>
    public void HideConnectorObjects()
    {
        this.showConnectors = false;
        if (connectorObjects == null)
        {
            return;
        }

        for (int i = 0; i < connectorObjects.Length; i++)
        {
            connectorObjects[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys all connector objects.  Safe to call for when a match is changing boards, or if you need to remove connectors.
    /// </summary>
    public void DestroyConnectorObjects()
    {
        // Clear releases each connector's segments and disks before the holder itself is
        // destroyed.
        HideConnectorObjects();
        this.showConnectors = false;
        if (connectorObjects == null)
        {
            return;
        }

        for (int i = 0; i < connectorObjects.Length; i++)
        {
            connectorObjects[i].Clear();
            Destroy(connectorObjects[i].gameObject);
        }

        connectorObjects = null;
    }

    /// <summary>
    /// Removes a player from all connectors that the player is a member of
    /// </summary>
    /// <param name="player">The player view to remove</param>
    public void RemovePlayerFromConnectors(PlayerView player)
    {
        if (connectorObjects == null)
        {
            return;
        }

        for (int i = 0; i < connectorObjects.Length; i++)
        {
            connectorObjects[i].RemovePlayer(player);
        }
    }

    private ConnectorObject InstantiateConnectorObject()
    {
        ConnectorObject co = Instantiate(connectorObjectPrefab);
        co.transform.SetParent(transform, false);

        return co;
    }

    public void EnableLinesWithPlayer(Guid player, Connectors connectors)
    {
        StartCoroutine(EnableLinesCoroutine(player, connectors));
    }

    public void DisableLinesWithPlayer(Guid player, Connectors connectors)
    {
        SetLinesWithPlayerActive(player, connectors, false);
    }

    IEnumerator EnableLinesCoroutine(Guid player, Connectors connectors)
    {
        // Enabling waits until the end of the frame so it happens after this frame's other
        // updates; disabling applies at once.
        yield return new WaitForEndOfFrame();
        SetLinesWithPlayerActive(player, connectors, true);
    }

    private void SetLinesWithPlayerActive(Guid player, Connectors connectors, bool active)
    {
        if (connectors == null || connectors.connectors == null)
        {
            return;
        }

        for (int i = 0; i < connectors.connectors.Count; i++)
        {
            ConnectorView connV = connectors.connectors[i];
            if (!connV.isVisible || connV.playerList == null)
            {
                 continue;
            }
            
            // A player can appear several times in one list, so each occurrence switches its
            // neighbouring segments.
            int idx = connV.playerList.IndexOf(player);
            int o = connectorIndices == null ? -1 : Array.IndexOf(connectorIndices, i);
            
            while (idx != -1)
            {
                if (connectorObjects == null || o < 0 || o >= connectorObjects.Length)
                {
                    break;
                }
                
                // On an animated board, enabling turns into disabling when the current frame is
                // outside the connector's window.
                bool segActive = active;
                if (BoardManager.IsCurrentBoardAnimated() & active)
                {
                    segActive = connectorObjects[o].IsSegmentOnForThisFrame(BoardManager.GetCurrentBoardAsAnimated().CurrentFrame);
                }
                                
                connectorObjects[o].SetSegmentsActive(idx, segActive);
                
                // At the last position no later occurrence is possible, so the search stops.
                if (idx >= connV.playerList.Count - 1)
                {
                    break;
                }

                idx = connV.playerList.IndexOf(player, idx + 1);
            }
        }
    }
}
