/*
 * Shows the generic roster as swipeable pages, one PlayerRecordItem per entry of
 * configDialog.playerList, kept in the same order as that list. Pages taken out of the roster are
 * parked in removedItemsContainer and reused before any new page is instantiated. Initialize runs
 * once to find the children and build the pages; StartDialog runs each time the dialog opens and
 * resizes the roster to match the list. Only the visible page has its selectables enabled and its
 * input fields in the tab listener, and PageChanged moves both to the new page. The position and
 * skin combo boxes are shared by all pages and write into the rosterScrollItem of the current
 * page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Xml.Serialization;
using System.IO;

// Dialog used for creating players for the next generic rosters. Handles the switching between PlayerRecordItems
public class RosterRecordDialog : DefaultDialogController
{
    
    /// <summary>
    /// Pool of pages removed from the roster; MakeRoster and AddItem take from it before
    /// instantiating new pages.
    /// </summary>
    private Transform removedItemsContainer;
    private ScrollSnap scrollSnap;
	private ScrollRect scrollRect;
    private RectTransform playerContainer;
	[HideInInspector]
	public PlayerRecordItem pagePrefab;

	private RosterConfigDialog configDialog;

    private TextComboBox positionsCombobox;
    private TextComboBox skinToneCombobox;
    private GameObject comboBoxBlock;

	private DualButton addPlayerButton;

	private TabListener tabListener;

    [HideInInspector]
    public Sprite playerPlaceholderSprite;

    /// <summary>
    /// -1 means no page has been set up yet, so PageChanged skips disabling a previous page.
    /// </summary>
    private int currentPage = -1;

    public void Initialize()
	{
		// Passing true includes inactive children. Sibling order under the scroll's content is the
		// page index and the index into playerList.
		scrollSnap = GetComponentInChildren<ScrollSnap>(true);
		scrollRect = scrollSnap.GetComponent<ScrollRect>();
        playerContainer = scrollRect.content;

		configDialog = DialogController.Instance.rosterConfigDialog;

        positionsCombobox = transform.Find("Background/Positions Combobox").GetComponent<TextComboBox>();
        skinToneCombobox = transform.Find("Background/SkinTone Combobox").GetComponent<TextComboBox>();
        comboBoxBlock = transform.Find("Background/ComboBox Block Image").gameObject;

        removedItemsContainer = transform.Find("Background/Removed Items");

		addPlayerButton = transform.Find("Background/Add Player Button").GetComponent<DualButton>();

        Texture2D placeholderTexture = Resources.Load<Texture2D>("UIPort/PlayerPlaceholder");
        playerPlaceholderSprite = Sprite.Create(placeholderTexture, new Rect(0, 0, placeholderTexture.width, placeholderTexture.height), new Vector2(.5f, .5f));

        InitializeComboBox();
        InitializeTabListener();
		// Creates one page per player of the larger team, e.g. 11 and 14 players give 14 pages;
		// MakeRoster later trims or extends this.
		BuildGenericRoster();
        
    }

    public void UpdateLanguage()
    {
        UpdateComboBoxLanguage();
    }

    public void StartDialog()
    {
		// Must run before scrollSnap.Initialize so the snap sees the final page count.
		MakeRoster();

		scrollSnap.startingPage = 0;
        scrollSnap.Initialize();
        scrollSnap.pageChangeCallback = PageChanged;

		// The same 40-page check is made in AddItem.
		if (playerContainer.childCount == 40)
			addPlayerButton.DisableButton();

		currentPage = scrollSnap.currentPage;

		// Only the current page is registered, so Tab moves through the fields of one player.
		AddToTabListener(GetPlayerRecordItem(currentPage));
		GetPlayerRecordItem(currentPage).EnableSelectables();
    }

    public void PageChanged( int pageIndex )
    {
        //Disables the selectable objects and removed it from the current tab listener and
        if (currentPage != -1)
        {
            GetPlayerRecordItem(currentPage).DisableSelectables();
            CloseComboBox();
			RemoveFromTabListener(GetPlayerRecordItem(currentPage));
        }

        currentPage = pageIndex;


		GetPlayerRecordItem(currentPage).EnableSelectables();
		AddToTabListener(GetPlayerRecordItem(currentPage));
    }
    
	private void CloseDialog()
    {
		DialogController.Instance.CloseRecordDialog();
        
        // Skips the removal when childCount does not exceed configDialog.inactivePlayers.
        if (playerContainer.childCount - configDialog.inactivePlayers > 0)
		    RemoveFromTabListener(GetPlayerRecordItem(scrollSnap.currentPage));

		ReleaseRoster();
    }

	public void SwitchToRegularModeButtonClicked()
    {
        
        if (playerContainer.childCount - configDialog.inactivePlayers > 0)
		    RemoveFromTabListener(GetPlayerRecordItem(scrollSnap.currentPage));
		
        DialogController.Instance.CloseRecordDialog();
		configDialog.HideDialog(false);
    }
    
    private void MakeRoster()
	{
        // Example: 15 players with 3 inactive give 12 pages.
        int targetCount = configDialog.playerList.Count - configDialog.inactivePlayers;

		//Removes items from roster. Add them to the removed item container to be reused later 
		if (playerContainer.childCount > targetCount)
		{
			int removeCount = playerContainer.childCount - targetCount;
			for (int i = 0; i < removeCount; i++)
			{
				// Always GetChild(0), because each move shifts the remaining children down; going
				// from 14 pages to 12 moves the first two pages into the pool.
				playerContainer.GetChild(0).SetParent(removedItemsContainer);
			}
		}

        // Adds items to roster uses items from the removed items container or creates new items 
		else if (playerContainer.childCount < targetCount)
		{
			int addCount = targetCount - playerContainer.childCount;
			// Reuses as many pooled pages as possible, e.g. 5 needed with 2 pooled reuses 2 and
			// instantiates 3.
			int reuseableItemCount = addCount > removedItemsContainer.childCount ? removedItemsContainer.childCount : addCount;
			for (int i = 0; i < reuseableItemCount; i++)
			{
				removedItemsContainer.GetChild(0).SetParent(playerContainer);
			}

			addCount -= reuseableItemCount;
			for (int i = 0; i < addCount; i++)
			{
                InstantiateNewRosterItem();
			}
		}

        //Assigns models to the roster items
        for (int i = 0; i < playerContainer.childCount; i++)
		{
            // Page i is bound to playerList[i], so reused pages get fresh values whatever they
            // held before.
            GetPlayerRecordItem(i).SetItemValues(configDialog.playerList[i]);
		}
    }

	private void ReleaseRoster()
	{
		for (int i = 0; i < playerContainer.childCount; i++)
		{
			// Drops each page's link to its scroll item once the dialog has closed.
			GetPlayerRecordItem(i).rosterScrollItem = null;
		}
	}

    //create the cards for this roster
    private void BuildGenericRoster()
    {

        ClearRoster();

        //Determine how many cards needed
        int team1Count = BoardManager.m_CurrentTeam1Model.m_PlayerModelList.Count;
        int team2Count = BoardManager.m_CurrentTeam2Model.m_PlayerModelList.Count;
        int maxCount = team1Count >= team2Count ? team1Count : team2Count;

        //Create Record Items
        for (int i = 0; i < maxCount; i++)
        {
            InstantiateNewRosterItem();
        }
    }

	private PlayerRecordItem InstantiateNewRosterItem()
	{
		var newItem = Instantiate(pagePrefab);
		newItem.Initialize(scrollRect);
		// Passing false for worldPositionStays keeps the prefab's local layout inside the
		// container.
		newItem.transform.SetParent(playerContainer, false);

		return newItem;
	}

	private PlayerRecordItem GetPlayerRecordItem( int index )
	{
		return playerContainer.GetChild(index).GetComponent<PlayerRecordItem>();
	}

    private void ClearRoster()
    {
		// Walks backwards from the last child.
		for (int i = playerContainer.childCount -1; i >= 0; i--)
			Destroy(playerContainer.GetChild(i).gameObject);
    }

	#region onclick button callbacks
	public void DeleteCurrentItem()
	{
		// Don't delete last item
		if (playerContainer.childCount == 1)
			return;

		// This local shadows the field; the currentPage field is not updated here.
		var currentPage = scrollSnap.currentPage;

		//run through the tab listener
		RemoveFromTabListener(GetPlayerRecordItem(currentPage));

        // Clears the page's link before configDialog removes the player at the same index.
        GetPlayerRecordItem(currentPage).rosterScrollItem = null;
        configDialog.RemovePlayerButtonClicked(currentPage);

		// The deleted page goes to the pool. Refresh starts at the old index, so the snap shows
		// the page that slid into that slot.
		playerContainer.GetChild(currentPage).SetParent(removedItemsContainer);

		scrollSnap.startingPage = currentPage;
		scrollSnap.Refresh();
        if (playerContainer.childCount > 0)
        {
            AddToTabListener(GetPlayerRecordItem(scrollSnap.currentPage));
        }

		addPlayerButton.DeactivateButton(false);
	}

	public void AddItem()
	{
        // -1 means no player was added, so no page is created.
        int newPlayerIndex = configDialog.AddPlayerButtonClicked();
        if (newPlayerIndex == -1) return;

		if (removedItemsContainer.childCount > 0)
		{
			removedItemsContainer.GetChild(0).SetParent(playerContainer);
			// The reused page is appended as the last child, so it sits at index childCount - 1.
			GetPlayerRecordItem(playerContainer.childCount - 1).SetItemValues(configDialog.playerList[newPlayerIndex]);
		}
		else
		{
			var item = InstantiateNewRosterItem();
            item.SetItemValues(configDialog.playerList[newPlayerIndex]);

		}

		// Scrolls to the new last page.
		scrollSnap.RefreshAndLerpTo(playerContainer.childCount - 1);

        if(playerContainer.childCount == 40)
			addPlayerButton.DisableButton();
	}

	public void SetCurrentPlayerPhoto( string photoPath )
	{
		GetPlayerRecordItem(scrollSnap.currentPage).SetPlayerPhotoFromPath(photoPath);
	}

	public void ChangedPlayerPhoto()
	{
		configDialog.ModifiedPlayerPhoto();
	}
    #endregion

    #region combo box

    private void InitializeComboBox()
    {
        // Item values are indices into playerPositions; ComboBoxClickedCallback casts them back to
        // int.
        for (int i = 0; i < configDialog.playerPositions.Length; i++)
        {
            positionsCombobox.AddObjectToComboBox(i, configDialog.playerPositions[i]);
        }

        positionsCombobox.SetCallback(ComboBoxClickedCallback);

        // Only the first two entries of SKIN_STRINGS are offered.
        for (int i = 0; i < 2; i++)
        {
            skinToneCombobox.AddObjectToComboBox(i, PlayerModel.SKIN_STRINGS[i]);
        }

        skinToneCombobox.SetCallback(SkinComboBoxClickedCallback);

        CloseComboBox();
    }

    private void UpdateComboBoxLanguage()
    {
        // Rebuilds both boxes from the current strings.
        positionsCombobox.ClearComboBox();
        skinToneCombobox.ClearComboBox();
        InitializeComboBox();
    }

    public void StartComboBox()
    {
        positionsCombobox.gameObject.SetActive(true);
        comboBoxBlock.SetActive(true);
    }


    public void StartSkinComboBox()
    {
        skinToneCombobox.gameObject.SetActive(true);
        comboBoxBlock.SetActive(true);
    }

    public void CloseComboBox()
    {
        positionsCombobox.gameObject.SetActive(false);
        skinToneCombobox.gameObject.SetActive(false);
        comboBoxBlock.SetActive(false);
        // A value of 1 scrolls the list back to its top, so the box reopens at its first entry.
        positionsCombobox.comboScroll.verticalNormalizedPosition = 1f;
        skinToneCombobox.comboScroll.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Called when a combobox is clicked on from either the primary or secondary boxes
    /// </summary>
    /// <param name="value"></param>
    /// <param name="itemText"></param>
    private void ComboBoxClickedCallback(object value, string itemText)
    {
        // Applies the choice to the page the snap is showing and mirrors the text on the page.
        PlayerRecordItem item = GetPlayerRecordItem(scrollSnap.currentPage);

        item.rosterScrollItem.PositionSelected(itemText, (int)value);
        item.positionText.text = itemText;

        CloseComboBox();
    }

    private void SkinComboBoxClickedCallback(object value, string itemText)
    {
        PlayerRecordItem item = GetPlayerRecordItem(scrollSnap.currentPage);

        item.rosterScrollItem.SkinSelected(itemText, (int)value);
        item.skinText.text = itemText;

        CloseComboBox();
    }
    #endregion

    #region tab listener
    //Used for tab listener to switch through inputfield
    private void InitializeTabListener()
	{
		tabListener = GetComponent<TabListener>();
		tabListener.IsDynamic = true;
	}

    private void AddToTabListener(PlayerRecordItem item )
	{
		// RemoveFromTabListener removes the same five fields, so the two methods must stay in
		// step.
		tabListener.AddInputField(item.nameInputField);
		tabListener.AddInputField(item.numberInputField);
		tabListener.AddInputField(item.ageInputField);
		tabListener.AddInputField(item.weightInputField);
		tabListener.AddInputField(item.heightInputfield);
	}

    private void RemoveFromTabListener(PlayerRecordItem item)
    {
        tabListener.RemoveInputField(item.nameInputField);
        tabListener.RemoveInputField(item.numberInputField);
        tabListener.RemoveInputField(item.ageInputField);
        tabListener.RemoveInputField(item.weightInputField);
        tabListener.RemoveInputField(item.heightInputfield);
    }
    #endregion

    #region export rosters
    public void ExportRecordDocumentButtonClicked()
    {
        // The chosen folder comes back through FileDialogListener. Slashes are turned into
        // backslashes for the folder dialog.
        FileManagerSettings.WindowsCallbackDelegate callback = FindObjectOfType<FileDialogListener>().ExportRecordDocumentStandalone;
        FileManagerSettings.ShowFolderDialog(FileManagerSettings.GetApplicationExportPath().Replace('/', '\\'), callback);
    }

    public void FileDialogListenerCallback(string path)
    {
        ExportRecordDocument(path);
    }

    /// <summary>
    /// Export rosters to an excel(.csv) document
    /// </summary>
    /// <param name="path">if on mobile, path is null</param>
    private void ExportRecordDocument(string path = null)
    {
        // Builds the team model from the edited roster and exports it to the given path.
        BoardExportManager.ExportRecordDocument(DialogController.Instance.rosterConfigDialog.CreateModifiedTeamModel(), path, false);
    }
    #endregion
}
