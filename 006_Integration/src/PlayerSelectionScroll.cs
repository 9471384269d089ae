/*
 * Shows a list of players with toggles, where players can be selected, removed or moved up and
 * down as a block. The playerItems array is kept in the same order as the rows under the scroll
 * content, and moves swap both. The array is null when there are no rows, and the last row has its
 * separator hidden. maxSelected from Initialize caps how many rows may be selected, and -1 means
 * no cap. Each row reports a new selection through OnPlayerSelected, which enforces that cap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PlayerSelectionScroll : MonoBehaviour
{
    public PlayerSelectionScrollItem playerItemPrefab;
    PlayerSelectionScrollItem[] playerItems;

    ScrollRect scroll;
    RectTransform container;
    int maxSelected = -1;
    int currentSelected = 0;

    /// <summary>
    /// Must run before building or adding rows. It stores the cap and clears any rows already under
    /// the content of the ScrollRect found in children.
    /// </summary>
    public void Initialize(int maxSelected = -1)
    {
        this.maxSelected = maxSelected;
        scroll = GetComponentInChildren<ScrollRect>();
        container = scroll.content;
        for (int i = container.childCount - 1; i >= 0; --i)
        {
            Destroy(container.GetChild(i).gameObject);
        }
    }

    public void BuildScroll(PlayerModel[] playerList)
    {
        // A null list leaves the scroll with no rows.
        if (playerList == null)
        {
            playerItems = null;
            return;
        }

        playerItems = new PlayerSelectionScrollItem[playerList.Length];
        for (int i = 0; i < playerList.Length; i++)
        {
            playerItems[i] = InstantiateNewPlayerItem(playerList[i]);
        }
        playerItems[playerItems.Length - 1].SetSeparator(false);
    }

    public void AddMultipleItems(PlayerModel[] playerModels)
    {
        for (int i = 0; i < playerModels.Length; i++)
        {
            AddNewItem(playerModels[i]);
        }
    }

    /// <summary>
    /// Appends one row with no separator. The previous last row gets its separator back, and with
    /// no rows yet the array is created with this single item.
    /// </summary>
    public void AddNewItem(PlayerModel playerModel)
    {
        PlayerSelectionScrollItem playerItem = InstantiateNewPlayerItem(playerModel);
        playerItem.SetSeparator(false);
        if (playerItems == null)
        {
            playerItems = new PlayerSelectionScrollItem[1];
            playerItems[0] = playerItem;
            return;
        }

        PlayerSelectionScrollItem[] newItems = new PlayerSelectionScrollItem[playerItems.Length + 1];
        playerItems.CopyTo(newItems, 0);
        newItems[newItems.Length - 1] = playerItem;
        playerItems = newItems;
        playerItems[playerItems.Length - 2].SetSeparator(true);
    }

    /// <summary>
    /// Keeps unselected rows in their order and destroys the selected ones. Removing every row sets
    /// the array to null; otherwise the new last row loses its separator.
    /// </summary>
    public void RemoveSelectedItems()
    {
        if (playerItems == null)
        {
            return;
        }
        List<PlayerSelectionScrollItem> validItems = new List<PlayerSelectionScrollItem>();
        for (int i = 0; i < playerItems.Length; i++)
        {
            if (playerItems[i].IsItemSelected() == false)
            {
                validItems.Add(playerItems[i]);
                continue;
            }
            playerItems[i].ReleaseReferences();
            Destroy(playerItems[i].gameObject);
        }
        if (validItems.Count == 0)
        {
            playerItems = null;
            return;
        }
        else
        {
            playerItems = validItems.ToArray();
            playerItems[playerItems.Length - 1].SetSeparator(false);
        }
    }

    /// <summary>
    /// A selected row swaps with an unselected row just above it, in both the array and the sibling
    /// order, so a selected block moves up one place. With rows 2 and 3 selected, i=2 swaps with 1
    /// and i=3 then swaps with the new unselected row 2, giving selection at 1 and 2. A block
    /// already at the top stays put.
    /// </summary>
    public void MoveSelectedItemsUp()
    {
        for (int i = 1; i < playerItems.Length; i++)
        {
            if (playerItems[i].IsItemSelected() && !playerItems[i - 1].IsItemSelected())
            {
                int siblingIndex = playerItems[i].transform.GetSiblingIndex();
                playerItems[i].transform.SetSiblingIndex(siblingIndex - 1);
                // The moved row can no longer be last, so its separator is shown; the true last
                // row is fixed after the loop.
                playerItems[i].SetSeparator(true);

                PlayerSelectionScrollItem aux = playerItems[i - 1];
                playerItems[i - 1] = playerItems[i];
                playerItems[i] = aux;
            }
        }
        playerItems[playerItems.Length - 1].SetSeparator(false);
    }

    /// <summary>
    /// Mirror of MoveSelectedItemsUp, walking from the second-to-last row to the first so a
    /// selected block moves down one place. The unselected row it passes moves up and gets its
    /// separator back.
    /// </summary>
    public void MoveSelectedItemsDown()
    {
        for (int i = playerItems.Length - 2; i >= 0; i--)
        {
            if (playerItems[i].IsItemSelected() && !playerItems[i + 1].IsItemSelected())
            {
                int siblingIndex = playerItems[i].transform.GetSiblingIndex();
                playerItems[i].transform.SetSiblingIndex(siblingIndex + 1);
                playerItems[i + 1].SetSeparator(true);

                PlayerSelectionScrollItem aux = playerItems[i + 1];
                playerItems[i + 1] = playerItems[i];
                playerItems[i] = aux;
            }
        }
        playerItems[playerItems.Length - 1].SetSeparator(false);
    }

    public void ClearScroll()
    {
        if (playerItems == null)
        {
            return;
        }
        for (int i = 0; i < playerItems.Length; i++)
        {
            playerItems[i].ReleaseReferences();
            Destroy(playerItems[i].gameObject);
        }
        // Scrolls back to the top (normalized 1) before the array is dropped.
        scroll.verticalNormalizedPosition = 1.0f;
        playerItems = null;
    }

    /// <summary>
    /// Returns the selected players in display order.
    /// </summary>
    public PlayerModel[] GetSelectedPlayers()
    {
        List<PlayerModel> currentSelectedPlayers = new List<PlayerModel>();
        for (int i = 0; i < playerItems.Length; i++)
        {
            if (playerItems[i].IsItemSelected())
            {
                currentSelectedPlayers.Add(playerItems[i].player);
            }
        }
        return currentSelectedPlayers.ToArray();
    }

    public PlayerModel[] GetPlayers()
    {
        if (playerItems == null)
        {
            return null;
        }

        PlayerModel[] playerList = new PlayerModel[playerItems.Length];
        for (int i = 0; i < playerList.Length; i++)
        {
            playerList[i] = playerItems[i].player;
        }
        return playerList;
    }

    public void DeselectAllItems()
    {
        for (int i = 0; i < playerItems.Length; i++)
        {
            playerItems[i].SetSelection(false);
        }
    }

    public int GetPlayerCount()
    {
        if (playerItems != null)
        {
            return playerItems.Length;
        }
        return 0;
    }

    /// <summary>
    /// Runs after a row has turned its toggle on, so the count includes that row. With maxSelected
    /// 2 and two rows already on, a third click gives 3 &gt; 2, and that row is switched back off.
    /// </summary>
    public void OnPlayerSelected(PlayerSelectionScrollItem playerItem)
    {
        if(maxSelected != -1)
        {
            int selectedPlayerCurrentCount = GetSelectedPlayers().Length;
            if(selectedPlayerCurrentCount > maxSelected)
            {
                playerItem.SetSelection(false);
                return;
            }
        }
    }

    PlayerSelectionScrollItem InstantiateNewPlayerItem(PlayerModel playerModel)
    {
        PlayerSelectionScrollItem playerItem = Instantiate(playerItemPrefab);
        // Every row reports new selections to this scroll's OnPlayerSelected.
        playerItem.Initialize(OnPlayerSelected);
        playerItem.transform.SetParent(container, false);
        playerItem.parentScrollRect = scroll.gameObject;
        playerItem.SetPlayer(playerModel);
        return playerItem;
    }
}
