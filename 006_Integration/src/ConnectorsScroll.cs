/*
 * Holds the editable connector rows of the connectors dialog in a ScrollRect, keeping an array
 * whose order and stored indices match the rows on screen. Rows are created from the Connectors
 * handed to BuildScroll, added one at a time or deleted by index, and converted back into a new
 * Connectors by MakeConnector when the dialog applies. The array is null whenever there are no
 * rows. The last row always has its separator hidden after BuildScroll and AddConnector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConnectorsScroll : MonoBehaviour
{
    public ConnectorScrollItem itemPrefab;
    ConnectorScrollItem[] connectorItems;

    ScrollRect scroll;
    RectTransform container;

    /// <summary>
    /// Finds the ScrollRect on this object and removes any rows already under its content, walking
    /// children from last to first.
    /// </summary>
    public void Initialize()
    {
        scroll = GetComponent<ScrollRect>();
        container = scroll.content;
        for (int i = container.childCount - 1; i >= 0; --i)
        {
            Destroy(container.GetChild(i).gameObject);
        }
    }

    public void BuildScroll(Connectors connectors)
    {
        // With no connectors nothing is built, so the array stays as it was (null after Clear).
        if (connectors.connectors.Count < 1)
        {
            return;
        }
        connectorItems = new ConnectorScrollItem[connectors.connectors.Count];
        for (int i = 0; i < connectorItems.Length; i++)
        {
            connectorItems[i] = InstantiateNewConnectorItem();
            connectorItems[i].SetIndex(i);
            connectorItems[i].SetConnector(connectors.connectors[i]);
        }
        connectorItems[connectorItems.Length-1].SetSeparator(false);
    }

    /// <summary>
    /// Grows the array by one, keeping existing rows. With 2 rows it becomes 3, the old last row
    /// (index 1) gets its separator back, and the new row gets index 2 and no separator.
    /// </summary>
    public ConnectorScrollItem AddConnector()
    {
        ConnectorScrollItem[] newConnectorItems;
        if(connectorItems != null)
        {
            newConnectorItems = new ConnectorScrollItem[connectorItems.Length+1];
            connectorItems.CopyTo(newConnectorItems,0);
        }
        else
        {
            newConnectorItems = new ConnectorScrollItem[1];
        }
        newConnectorItems[newConnectorItems.Length - 1] = InstantiateNewConnectorItem();
        connectorItems = newConnectorItems;
        connectorItems[connectorItems.Length - 1].SetIndex(connectorItems.Length - 1);
        if(connectorItems.Length > 1)
        {
            connectorItems[connectorItems.Length - 2].SetSeparator(true);
        }
        connectorItems[connectorItems.Length - 1].SetSeparator(false);

        return connectorItems[connectorItems.Length - 1];
    }

    /// <summary>
    /// Destroys the row and closes the gap by shifting later rows down and renumbering them.
    /// Deleting index 1 of 4 keeps old 0, moves old 2 and 3 into slots 1 and 2, and skips the last
    /// source slot. Deleting the only row sets the array to null.
    /// </summary>
    public void DeleteConnector(int index)
    {
        connectorItems[index].Clear();
        Destroy(connectorItems[index].gameObject);

        if (connectorItems.Length > 1)
        {
            ConnectorScrollItem[] newItems = new ConnectorScrollItem[connectorItems.Length - 1];
            for (int i = 0; i < connectorItems.Length; i++)
            {
                if (i < index)
                {
                    newItems[i] = connectorItems[i];
                    newItems[i].SetIndex(i);
                }
                else if (i < connectorItems.Length - 1)
                {
                    newItems[i] = connectorItems[i + 1];
                    newItems[i].SetIndex(i);
                }
            }
            connectorItems = newItems;
        }
        else
        {
            connectorItems = null;
        }
    }

    public void Clear()
    {
        if (connectorItems == null)
        {
            return;
        }
        for (int i = 0; i < connectorItems.Length; i++)
        {
            connectorItems[i].Clear();
            Destroy(connectorItems[i].gameObject);
        }
        connectorItems = null;
    }

    ConnectorScrollItem InstantiateNewConnectorItem()
    {
        ConnectorScrollItem item = Instantiate(itemPrefab);
        item.Initialize();
        // Passing false keeps the prefab's local layout values instead of preserving its world
        // position under the content.
        item.transform.SetParent(container, false);
        item.SetParentScroll(scroll.gameObject, this);
        return item;
    }

    /// <summary>
    /// Always returns a new Connectors, empty when there are no rows. Rows with no players are
    /// skipped, so the result can be shorter than the row list; frame range values are only read on
    /// animated boards.
    /// </summary>
    public Connectors MakeConnector()
    {
        Connectors connectors = new Connectors();
        if (connectorItems == null)
        {
            return connectors;
        }
        for (int i = 0; i < connectorItems.Length; i++)
        {
            System.Guid[] guids = connectorItems[i].GetGuids();
            if (guids == null || guids.Length == 0)
            {
                continue;
            }
            ConnectorView newConnector = connectors.AddNewConnector();
            for(int j=0; j < guids.Length; j++)
            {
                newConnector.AddPlayer(guids[j]);
            }

            newConnector.color = connectorItems[i].GetColor();
            newConnector.isVisible = connectorItems[i].GetVisibility();
            if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
            {
                newConnector.startIndex = connectorItems[i].GetStartFrame();
                newConnector.endIndex = connectorItems[i].GetEndFrame();
            }
        }
        return connectors;
    }
}
