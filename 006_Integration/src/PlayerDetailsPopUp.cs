/*
 * Shows and edits one selected player's details in a pop-up: photo, static info, bib colour,
 * notes, badges and body orientation. Initialize must run first: it finds the child UI by
 * hierarchy path and wires the counter callbacks. OpenPopUp then binds a PlayerView, fills the
 * fields from its PlayerModel and badges, and starts AdjustToNotes, which sizes the background
 * after a frame and then positions it. Each edit handler writes straight into the bound PlayerView
 * or its model, then marks the board edited and refreshes the badges or the board object. The
 * playerView field is the shared state, and most handlers read it without a null check.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerDetailsPopUp : MonoBehaviour
{

	/// <summary>
	/// Background height when there are no notes, and also the base height that AdjustToNotes grows
	/// from.
	/// </summary>
	private const float BACKGROUND_DEFAULT_HEIGHT = 400f;
	/// <summary>
	/// Cap for the notes-based height; reaching it turns on the notes scroll view and its
	/// scrollbar.
	/// </summary>
	private const float BACKGROUND_MAX_HEIGHT = 620f;
	private const float  BADGES_DEFAULT_X = 65f;
	/// <summary>
	/// Horizontal offset from the canvas centre, used when the pop-up opens without a world
	/// position; its sign depends on which side of the screen the player is on.
	/// </summary>
	private const float POSITION_X_RIGHT = 255f;
	private const float POSITION_Y_LOW = 70f;
	/// <summary>
	/// Vertical offset from the canvas centre, used in that same case.
	/// </summary>
	private const float POSITION_Y_HIGH = 345f;
	/// <summary>
	/// Set as overrideSprite on the starter image for any lineup other than Starter; a null
	/// override brings back the image's own sprite.
	/// </summary>
	public Sprite nonStarterIcon;

	private Image background;
	private Image picture;
	private Image starter;
	private Image bibColor;
	private GameObject bibCrossObject;
	private Text nameText;
	private Text number;
	private Text age;
	private Text weight;
	private Text height;
	private Text notes;
	/// <summary>
	/// Set to the player's m_ShowPlayerBodyOrientation each time the pop-up opens.
	/// </summary>
	public Toggle showBodyOrientationToggle = null;
	public GameObject orientationPanel = null;
	public DualButton rotateButton = null;
    /// <summary>
    /// Whether the rotate button is toggled on. OpenPopUp resets it to false and
    /// OnRotateButtonClicked flips it. SetupBodyOrientationElements then overwrites it with the
    /// state it actually applies.
    /// </summary>
    private bool rotationButtonActive;
	/// <summary>
	/// Only one of these two panels is active at a time. The moving panel has per-frame orientation
	/// buttons for a player with a stroke on the current animated frame. The static panel is a
	/// drag-to-rotate dial.
	/// </summary>
	public GameObject movingPlayerRotationPanel = null;
	public GameObject staticPlayerRotationPanel = null;
	public DualButton front = null;
	public DualButton back = null;
	public DualButton right = null;
	public DualButton left = null;

    /// <summary>
    /// The rotating panel is turned to show the current angle. The clicking panel is the rect that
    /// drag positions are converted into.
    /// </summary>
    public RectTransform staticBodyOrientationRotatingPanel = null;
    public RectTransform staticBodyOrientationClickingPanel = null;

	private ScrollRect notesScroll;
	private RectTransform badgesContainer;

	private PlayerPreview playerPreview;

	private DualToggle outFieldToggle;
	private DualToggle inFieldToggle;
	private DualToggle captainToggle;
	private DualToggle hurtToggle;
	private Counter goalCounter;
	private Counter ownGoalCounter;
	private Counter yellowCardCounter;
	private Counter redCardCounter;
	private BadgesObjects badgesObjects;
	private PlayerView playerView;
	/// <summary>
	/// Badge component on the board object, cached by UpdatePlayerForBadges. ReleasePlayerView
	/// clears it so the next player gets its own.
	/// </summary>
	private PlayerObjectBadges playerBadges;
	/// <summary>
	/// World position from the first OpenPopUp overload. When null, SetPopUpPosition falls back to
	/// the fixed side offsets.
	/// </summary>
	private Vector3? objPosition;

	/// <summary>
	/// Every child is resolved by name path. If a child is renamed in the hierarchy, Find returns
	/// null and the chained GetComponent throws.
	/// </summary>
	public void Initialize()
	{
		// The same UI camera is used later by SetPopUpPosition, BibButtonClicked and the drag
		// handler to convert coordinates.
		GetComponent<Canvas>().worldCamera = UIUtils.uiCamera;
		background = transform.GetChild(0).GetComponent<Image>();
		picture = background.transform.Find("Picture").GetComponent<Image>();

		starter = background.transform.Find("Static Info Holder/Starter").GetComponent<Image>();
		nameText = background.transform.Find("Static Info Holder/Name/Content").GetComponent<Text>();
		number = background.transform.Find("Static Info Holder/Number/Content").GetComponent<Text>();
		age = background.transform.Find("Static Info Holder/Age/Content").GetComponent<Text>();
		weight = background.transform.Find("Static Info Holder/Weight/Content").GetComponent<Text>();
		height = background.transform.Find("Static Info Holder/Height/Content").GetComponent<Text>();
		bibColor = background.transform.Find("Bib Color Image").GetComponent<Image>();
		bibCrossObject = bibColor.transform.GetChild(0).gameObject;
		notesScroll = background.transform.Find("Notes Scroll").GetComponent<ScrollRect>();
		notes = notesScroll.content.GetComponent<Text>();
		playerPreview = background.transform.GetComponentInChildren<PlayerPreview>(true);
		// The preview only displays the player; it does not take input.
		playerPreview.SetInteractable(false);
		badgesObjects = playerPreview.GetComponentInChildren<BadgesObjects>(true);
        badgesContainer = background.transform.Find("Badges Holder").GetComponent<RectTransform>();
        outFieldToggle = badgesContainer.Find("Out Toggle").GetComponent<DualToggle>();
		inFieldToggle = badgesContainer.Find("In Toggle").GetComponent<DualToggle>();
		captainToggle = badgesContainer.Find("Captain Toggle").GetComponent<DualToggle>();
		hurtToggle = badgesContainer.Find("Hurt Toggle").GetComponent<DualToggle>();
		goalCounter = badgesContainer.Find("Goal Counter").GetComponent<Counter>();
		ownGoalCounter = badgesContainer.Find("Own Goal Counter").GetComponent<Counter>();
		yellowCardCounter = badgesContainer.Find("Yellow Card Counter").GetComponent<Counter>();
		redCardCounter = badgesContainer.Find("Red Card Counter").GetComponent<Counter>();

		// Each counter is initialized before its callback is assigned. Each callback writes the
		// new count into playerView.badges.
		goalCounter.Initialize();
		goalCounter.counterCallback = OnGoalCounterChanged;

		ownGoalCounter.Initialize();
		ownGoalCounter.counterCallback = OnOwnGoalCounterChanged;

		yellowCardCounter.Initialize();
		yellowCardCounter.counterCallback = OnYellowCardCounterChanged;

		redCardCounter.Initialize();
		redCardCounter.counterCallback = OnRedCardCounterChanged;
	}

	/// <summary>
	/// A null view closes the pop-up through PopUpController instead of showing stale data.
	/// playerView must be assigned before SetPlayerData and SetBadgesData, because both read it.
	/// </summary>
	public void OpenPopUp(PlayerView pv, Vector3 position)
	{
		if (pv == null) {
			PopUpController.Instance.ClosePopUp();
			return;
		}

        showBodyOrientationToggle.isOn = pv.m_ShowPlayerBodyOrientation;

		background.gameObject.SetActive(false);
		playerView = pv;
		objPosition = position;

		SetPlayerData((PlayerModel)pv.m_ObjectModel);
		SetBadgesData(pv.badges);
        // The rotate toggle is reset on every open. SetupBodyOrientationElements(true) can still
        // turn it on from the remote flag or the player's own orientation setting.
        rotationButtonActive = false;
        rotateButton.DeactivateButton(false);
        SetupBodyOrientationElements(true);

        ShowSelectOutline(true, playerView);
	}

	/// <summary>
	/// Same as the other overload, but objPosition becomes null. The pop-up then sits at a fixed
	/// offset from the centre, on the side opposite the player.
	/// </summary>
	public void OpenPopUp(PlayerView pv)
	{
		if (pv == null) {
			PopUpController.Instance.ClosePopUp();
			return;
		}
		showBodyOrientationToggle.isOn = pv.m_ShowPlayerBodyOrientation;

		background.gameObject.SetActive(false);
		playerView = pv;
		objPosition = null;

		SetPlayerData((PlayerModel)pv.m_ObjectModel);
		SetBadgesData(pv.badges);
        rotationButtonActive = false;
        rotateButton.DeactivateButton(false);
        SetupBodyOrientationElements(true);
        ShowSelectOutline(true, playerView);
	}

	public void MinimizeButtonClicked()
	{
		// Only the background is hidden; the player stays bound, and IsOpened still reports true.
		background.gameObject.SetActive(false);
	}

	private void ShowSelectOutline(bool show, PlayerView pv)
	{
		// The outline changes only when the board object exists and GameObjectManager reports it
		// visible. An object without a SelectableObjectBehaviour is skipped.
		if (pv.m_AssociatedGameObject != null && GameObjectManager.IsGameObjectVisible (pv.m_AssociatedGameObject)) {
			SelectableObjectBehaviour associatedBehaviour = pv.m_AssociatedGameObject.GetComponent<SelectableObjectBehaviour> ();

			if (associatedBehaviour != null) {
				associatedBehaviour.ShowOutline(show);
			}

		}
	}

	public void FinishPlayerSelection()
	{
		if (playerView != null)
			{
	        // The outline is kept while the toolbar is editing this same object. The view is
	        // released in either case.
	        if (!ToolbarController.Instance.IsEditingThisObject(playerView))
			{
			ShowSelectOutline(false, playerView);
	        }
			ReleasePlayerView();
		}
	}

	/// <summary>
	/// Gets the selected player.
	/// </summary>
	/// <returns>The selected player.</returns>
	public PlayerView GetSelectedPlayer()
	{
		return playerView;
	}

	public bool IsOpened()
	{
		// This is the component's own active-and-enabled state, not the background's visibility.
		return isActiveAndEnabled;
	}

	public PlayerView GetCurrentPlayerView()
	{
		return playerView;
	}

	/// <summary>
	/// With a world position, the background is first anchored at that point's viewport coordinates
	/// to read its world x. That x is clamped within the canvas half-width, the panel is lifted by
	/// its height plus 50, and the clamped x is restored.
	/// </summary>
	private void SetPopUpPosition()
	{
		if (objPosition.HasValue)
		{
			
			// The viewport coordinates run from 0 to 1 across the UI camera's view and are used
			// directly as anchors.
			Vector3 wp = UIUtils.uiCamera.WorldToViewportPoint(objPosition.Value);
			Vector2 pos = new Vector2(wp.x, wp.y);



			background.rectTransform.anchorMax = pos;
			background.rectTransform.anchorMin = pos;
			// A zero offset places the pivot exactly at the anchor, so the next line reads the
			// point's position.
			background.rectTransform.anchoredPosition = new Vector2(0f, 0f);

			Vector3 position = background.rectTransform.position;

			float halfPanelWidth = background.rectTransform.sizeDelta.x/2f;

			// Pixel perfect clamping
			Rect rect = background.canvas.pixelRect;
			float halfCanvasWidth = rect.width / 2f;
			// Example: on an iPad resolution, a canvas 2048 wide gives a half width of 1024,
			// capped to 768. A panel 600 wide then gives min -468 and max 468.
			if (UIUtils.IsiPadResolution())
				halfCanvasWidth = Mathf.Min(halfCanvasWidth, 768f);

			float min = halfPanelWidth - halfCanvasWidth;
			float max = halfCanvasWidth - halfPanelWidth;
            // This is recorded before clamping. A clamped x is then pulled 10% toward zero, so 500
            // becomes 468 and then 421.2.
            bool clamped = position.x < min || position.x > max;
			position.x = Mathf.Max(position.x, min);
			position.x = Mathf.Min(position.x, max);

			// Example: a 400-high panel is raised 450 above its anchor.
			float offset = background.rectTransform.sizeDelta.y + 50;
			background.rectTransform.anchoredPosition = new Vector2(0f, offset);
			Vector3 finalPosition = background.rectTransform.position;
			finalPosition.x = position.x;
            if (clamped)
            {
                finalPosition.x *= 0.9f;
            }
			background.rectTransform.position = finalPosition;
		}
		else
		{
			// Uses the main camera's viewport. If the player is left of centre, the pop-up goes
			// +255 to the right; otherwise -255. Both sit 345 above the canvas centre.
			bool leftSide = Camera.main.WorldToViewportPoint(playerView.m_AssociatedGameObject.transform.position).x < 0.5f;
			background.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
			background.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
			background.rectTransform.anchoredPosition = new Vector2(leftSide ? POSITION_X_RIGHT : -POSITION_X_RIGHT, POSITION_Y_HIGH);
		}
	}

	public void ReleasePlayerView()
	{
		playerView = null;
		// Clearing the cached badges forces UpdatePlayerForBadges to look them up again for the
		// next player.
		playerBadges = null;
	}

	void OnDisable()
	{
	}

	private void UpdatePlayerForBadges()
	{
		if (playerBadges == null)
		{
			// Includes inactive children. The result is cached until ReleasePlayerView.
			playerBadges = playerView.m_AssociatedGameObject.GetComponentInChildren<PlayerObjectBadges>(true);
		}
		playerBadges.SetBadges(playerView);
	}

	/// <summary>
	/// Shared tail of every badge handler. It marks the board edited, then refreshes badges on both
	/// the board object and the preview.
	/// </summary>
	private void EditedPlayer()
	{
		BoardManager.SetEdited(true);
		UpdatePlayerForBadges();
		badgesObjects.SetBadges(playerView);
	}

	#region Player Data
	private void SetPlayerData(PlayerModel playerModel)
	{
		// A null model leaves the previous contents in place.
		if (playerModel == null)
		{
			return;
		}

		if (playerModel.m_Photo != null)
		{
			// Builds a sprite over the whole photo texture with a centred pivot. Without a photo,
			// the record dialog's placeholder is used.
			picture.sprite = Sprite.Create(playerModel.m_Photo, new Rect(0, 0, playerModel.m_Photo.width, playerModel.m_Photo.height), new Vector2(0.5f, 0.5f));
		}
		else
		{
			picture.sprite = DialogController.Instance.recordDialog.playerPlaceholderSprite;
		}

		nameText.text = playerModel.m_Name;
		// A null or empty number shows as blank text.
		number.text = !string.IsNullOrEmpty(playerModel.m_Number) ? playerModel.m_Number + "" : "";
		age.text = playerModel.m_Age;
		weight.text = playerModel.m_Weight;
		height.text = playerModel.m_Height;
		starter.overrideSprite = playerModel.m_Lineup == PlayerModel.Lineup.Starter ? null : nonStarterIcon;
		// The bib swatch is hidden for teams with a photo appearance.
		bibColor.gameObject.SetActive(!playerModel.m_TeamModel.IsPhotoAppearance());
		// A bib override on the view wins over the model's bib. A missing bib in either source
		// shows a white swatch with the cross child visible.
		if (playerView.overrideBibColor)
        {
			if (playerView.bib.HasValue)
			{
                bibColor.color = playerView.bib.Value;
                bibCrossObject.SetActive(false);
			}
			else
			{
				bibColor.color = Color.white;
				bibCrossObject.SetActive(true);
			}
		}
		else
		{
			if (playerModel.bib.HasValue)
			{
				bibColor.color = playerModel.bib.Value;
				bibCrossObject.SetActive(false);
			}
			else
			{
				bibColor.color = Color.white;
				bibCrossObject.SetActive(true);
			}
		}

		SetPlayerPreview();

		// The coroutine runs up to its first yield at once, so the background is active again
		// before this method returns.
		StartCoroutine(AdjustToNotes(playerModel));
	}

	/// <summary>
	/// The preview is shown and styled only for non-photo appearances. Coach, goalkeeper and
	/// outfield players get different colours. The label text depends on the appearance: position
	/// abbreviation, X/O, or number.
	/// </summary>
	private void SetPlayerPreview()
	{
		PlayerModel playerModel = (PlayerModel)playerView.m_ObjectModel;
		AdjustToPreview(!playerModel.m_TeamModel.IsPhotoAppearance());

		if (!playerModel.m_TeamModel.IsPhotoAppearance())
		{
			playerPreview.SetAppearance(playerModel.m_TeamModel.m_Appearance, true);
			bool isGoalkeeper = false;
			// Position 0 counts as a goalkeeper only when UserSettings enables a separate
			// goalkeeper appearance.
			isGoalkeeper = playerModel.m_Position == 0 && UserSettings.useDifferentAppearenceForGoalkeeper;
			// Follows the same override-over-model rule as the bib swatch in SetPlayerData.
			playerPreview.hasBib = playerView.overrideBibColor ? playerView.bib.HasValue : playerModel.bib.HasValue;
			// The coach check comes first, so a coach gets the fixed black and white colours
			// whatever the team colours are.
			if (playerModel.m_Position == SportsPositions.COACH_POSITION_FOR_SPORT[(int)BoardManager.m_CurrentSport])
			{
				playerPreview.SetColors(Color.black, Color.white, Color.black, Color.black);
			}
			else if (!isGoalkeeper)
			{
				playerPreview.SetJerseyStyle(playerModel.m_TeamModel.m_JerseyStyle);
				// The fourth colour is derived from the three team colours by
				// GameObjectManager.GetOutterColor.
				playerPreview.SetColors(playerModel.m_TeamModel.m_Color1, playerModel.m_TeamModel.m_Color2, playerModel.m_TeamModel.m_Color3, GameObjectManager.GetOutterColor(playerModel.m_TeamModel.m_Color1, playerModel.m_TeamModel.m_Color2, playerModel.m_TeamModel.m_Color3));
			}
			else
			{
				playerPreview.SetJerseyStyle(playerModel.m_TeamModel.m_GKJerseyStyle);
				playerPreview.SetColors(playerModel.m_TeamModel.m_GKColor1, playerModel.m_TeamModel.m_GKColor2, playerModel.m_TeamModel.m_GKColor3, GameObjectManager.GetOutterColor(playerModel.m_TeamModel.m_GKColor1, playerModel.m_TeamModel.m_GKColor2, playerModel.m_TeamModel.m_GKColor3));
			}
			playerPreview.SetBibColor(playerView.overrideBibColor ? playerView.bib : playerModel.bib);
			playerPreview.itemName.text = playerModel.m_Name.ToUpper();
			if (TeamModel.IsPositionAppearance(playerModel.m_TeamModel.m_Appearance))
			{
				playerPreview.itemNumber.text = PlayerModel.GetPositionAbbreviation(playerModel.m_Position);
			}
			else if (TeamModel.IsXOAppearance(playerModel.m_TeamModel.m_Appearance))
			{
				playerPreview.itemNumber.text = TeamModel.IsX(playerModel.m_TeamModel.m_Appearance) ? "X" : "O";
			}
			else
			{
                if (string.IsNullOrEmpty(playerModel.m_Number))
				{
					playerPreview.itemNumber.text = "";
				}
				else
				{
                    playerPreview.itemNumber.text = playerModel.m_Number + "";
				}
			}

            playerPreview.ShowSetBodyOrientation(rotationButtonActive, true);
		}
	}

	/// <summary>
	/// Moves the background to local z 50 while it is resized, then restores the original z and
	/// positions it. For non-empty notes it waits for the end of the frame so the text rect reports
	/// its laid-out height. Height is 400 + half the text height + 15. For example, text 300 high
	/// gives 565 with no scrolling. Text 500 high gives 665, which is capped to 620 with scrolling
	/// on.
	/// </summary>
	private IEnumerator AdjustToNotes(PlayerModel playerModel)
	{
		background.gameObject.SetActive(true);

		Vector3 backgroundPosition = background.rectTransform.localPosition;
		float backgroundZ = backgroundPosition.z;
		backgroundPosition.z = 50.0f;
		background.rectTransform.localPosition = backgroundPosition;

		notes.text = playerModel.m_Notes;

		if (string.IsNullOrEmpty(playerModel.m_Notes))
		{
			notes.gameObject.SetActive(false);
			background.rectTransform.sizeDelta = new Vector2(background.rectTransform.sizeDelta.x, BACKGROUND_DEFAULT_HEIGHT);
			// The empty case also waits a frame, so positioning happens at the same point in both
			// branches.
			yield return new WaitForEndOfFrame();
		}
		else
		{
			notes.gameObject.SetActive(true);
			notes.text = playerModel.m_Notes;
			yield return new WaitForEndOfFrame();

			float height = BACKGROUND_DEFAULT_HEIGHT + notes.rectTransform.rect.height / 2 + 15;
			bool reachedMaxHeight = height > BACKGROUND_MAX_HEIGHT;
			height = reachedMaxHeight ? BACKGROUND_MAX_HEIGHT : height;
			background.rectTransform.sizeDelta = new Vector2(background.rectTransform.sizeDelta.x, height);
			notesScroll.enabled = reachedMaxHeight;
			notesScroll.verticalScrollbar.gameObject.SetActive(reachedMaxHeight);
			// A value of 1 scrolls the notes back to the top.
			notesScroll.verticalNormalizedPosition = 1.0f;
		}

		backgroundPosition.z = backgroundZ;
		background.rectTransform.localPosition = backgroundPosition;
		// Positioning comes last because SetPopUpPosition uses the sizeDelta.y just set.
		SetPopUpPosition();
	}

	private void AdjustToPreview(bool hasPreview)
	{
		playerPreview.gameObject.SetActive(hasPreview);
	}

	public void EditNotesButtonClicked()
	{
		// The current text is the dialog's starting value, and OnNotesEdited receives the result.
		DialogController.Instance.OpenNotesInputDialog(notes.text, OnNotesEdited);
	}

	public void OnNotesEdited(string newNotes, bool hasChanged)
	{
        // An unchanged result is ignored. Otherwise the model is updated, the layout is redone and
        // the board is marked edited.
        if (hasChanged) {
            PlayerModel playerModel = (PlayerModel)playerView.m_ObjectModel;
            playerModel.m_Notes = newNotes;
            StartCoroutine(AdjustToNotes(playerModel));
            BoardManager.SetEdited(true);
        }
	}

	public void BibButtonClicked()
	{
		PlayerModel playerModel = (PlayerModel)playerView.m_ObjectModel;

		Vector2 pos = UIUtils.uiCamera.WorldToViewportPoint(background.transform.position);
		ColorPickerPopUp.ArrowPosition ap;

		// Chooses the colour picker's arrow corner from the background's viewport position. The
		// left half gets left arrows. A position above 0.6 gets a bottom arrow, otherwise a top
		// one. For example, (0.3, 0.7) gives Arrow_Bottom_Left.
		if (pos.x < 0.5f)
		{
			ap = pos.y > 0.6f ? ColorPickerPopUp.ArrowPosition.Arrow_Bottom_Left : ColorPickerPopUp.ArrowPosition.Arrow_Top_Left;
		}
		else
		{
			ap = pos.y > 0.6f ? ColorPickerPopUp.ArrowPosition.Arrow_Bottom_Right : ColorPickerPopUp.ArrowPosition.Arrow_Top_Right;
		}

        // Passes the effective bib (the view override if set, otherwise the model's bib) along
        // with the team's colours, jersey style and appearance.
        PopUpController.Instance.OpenBibColorPickerPopUp(null, OnBibColorSelected, playerView.overrideBibColor ? playerView.bib : playerModel.bib, ap, bibColor.transform.position, playerModel.m_TeamModel.GetColorArray(), playerModel.m_TeamModel.m_JerseyStyle, playerModel.m_TeamModel.m_Appearance, null);
	}

	public void OnBibColorSelected(Color? color)
	{
		// A null colour means no bib: the cross is shown and the swatch turns white.
		bibCrossObject.SetActive(!color.HasValue);
		bibColor.color = color.HasValue ? color.Value : Color.white;
		PlayerModel playerModel = (PlayerModel)playerView.m_ObjectModel;
		// Any selection, null included, sets the override. From then on the view's bib wins over
		// the model's.
		playerView.overrideBibColor = true;
		playerPreview.hasBib = color.HasValue;
		playerView.bib = color;
		playerPreview.SetBibColor(playerView.bib);
		// Rebuilds the board object so it shows the new bib.
		BoardManager.UpdatePlayerGameObject(playerModel, false, false, true, playerView);
		BoardManager.SetEdited(true);
	}
	#endregion

	#region Player Badges
	/// <summary>
	/// Copies the stored badges into the toggles and counters. badgesObjects reads playerView, so
	/// the view must be bound first.
	/// </summary>
	private void SetBadgesData(PlayerBadges badges)
	{
		if (badges.outField) {
			outFieldToggle.ActivateToggle();
		} else {		
			outFieldToggle.DeactivateToggle();
		}

		if (badges.inField) {
			inFieldToggle.ActivateToggle();
		} else {
			inFieldToggle.DeactivateToggle();
		}

		if (badges.isCaptain) {
			captainToggle.ActivateToggle();
		} else {
			captainToggle.DeactivateToggle();
		}

		if (badges.isHurt) {
			hurtToggle.ActivateToggle();
		} else {
			hurtToggle.DeactivateToggle();
		}

		goalCounter.SetCounter(badges.goalCount);
		ownGoalCounter.SetCounter(badges.ownGoalCount);
		yellowCardCounter.SetCounter(badges.yellowCardCount);
		redCardCounter.SetCounter(badges.redCardCount);
		badgesObjects.SetBadges(playerView);
	}

	/// <summary>
	/// Reads the toggle's state after it has changed and stores it in the bound player's badges.
	/// The other three toggle handlers work the same way.
	/// </summary>
	public void OnOutFieldToggled()
	{
		playerView.badges.outField = outFieldToggle.IsOn();
		EditedPlayer();
	}

	public void OnInFieldToggled()
	{
		playerView.badges.inField = inFieldToggle.IsOn();
		EditedPlayer();
	}

	public void OnCaptainToggled()
	{
		playerView.badges.isCaptain = captainToggle.IsOn();
		EditedPlayer();
	}

	public void OnHurtToggled()
	{
		playerView.badges.isHurt = hurtToggle.IsOn();
		EditedPlayer();
	}

	/// <summary>
	/// Receives the new count through the callback set in Initialize. The other counter handlers
	/// follow the same pattern.
	/// </summary>
	public void OnGoalCounterChanged(int count)
	{
		playerView.badges.goalCount = count;
		EditedPlayer();
	}

	public void OnOwnGoalCounterChanged(int count)
	{
		playerView.badges.ownGoalCount = count;
		EditedPlayer();
	}

	public void OnYellowCardCounterChanged(int count)
	{
		playerView.badges.yellowCardCount = count;
		EditedPlayer();
	}

	public void OnRedCardCounterChanged(int count)
	{
		playerView.badges.redCardCount = count;
		EditedPlayer();
	}

	#endregion

    #region Player Rotation
    public void SetupBodyOrientationElements(bool justOpened = false)
    {
        // If we don't have a round appearance or we are outside the field, just hide the rotate handle button and disable the rotating panel
		var playerModel = ((PlayerModel)playerView.m_ObjectModel);
        // The rotate button is shown only for a round appearance on a player in the field.
        // isActiveAndEnabled below reflects this SetActive call.
        rotateButton.gameObject.SetActive(TeamModel.IsRoundAppearance(playerModel.m_TeamModel.m_Appearance) && playerView.m_InField);

        // Check whether we should enable or disable the rotation panel
        bool enableRotatingPanel = false;
        int animFrameIndex = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();
        if(justOpened)
        {
            // If we have a flag that overrides the current state, use it. Remote flag will take precedence over the local one
            bool remoteFlag = RemoteSettings.GetBool("showRotationPanel2D", false); // Use this flag to force the visibilty of the rotate button
            // Example: a round-appearance player in the field with m_ShowPlayerBodyOrientation
            // true opens with the button activated. rotationButtonActive then becomes true, so the
            // next click turns it off.
            enableRotatingPanel = (rotateButton.isActiveAndEnabled && rotationButtonActive) || remoteFlag || playerView.m_ShowPlayerBodyOrientation;
        } else
        {
            // After the first setup only the button's own state counts, so the remote flag and the
            // player setting no longer force the panel on.
            enableRotatingPanel = rotateButton.isActiveAndEnabled && rotationButtonActive;
        }

        // Update the rotate button to the appropriate state
        if (enableRotatingPanel)
        {
            rotateButton.ActivateButton();
        } else
        {
            rotateButton.DeactivateButton(false);
        }
        // The applied state is written back, so later toggles start from what is on screen.
        rotationButtonActive = enableRotatingPanel;

        orientationPanel.SetActive(enableRotatingPanel);
        // The moving-player panel needs an animated board and a stroke on the current frame. This
        // indexes m_FrameList by the current frame only when that frame exists.
        movingPlayerRotationPanel.SetActive(orientationPanel.activeInHierarchy && (BoardManager.m_CurrentBoardView is AnimatedBoardView) && animFrameIndex < playerView.m_FrameList.Count && playerView.m_FrameList[animFrameIndex].AssociatedStroke != null);

        // activeInHierarchy is checked rather than the expression, so this is also false when
        // orientationPanel is off.
        if (movingPlayerRotationPanel.activeInHierarchy)
        {
            staticPlayerRotationPanel.SetActive(false);

            // Moving player panel
            UpdateBodyOrientationStatesForMovingObject();

            // Both branches first point the preview arrow at the team's default angle, negated.
            // The static branch then overwrites it with the current angle when one is available.
            playerPreview.SetBodyOrientationRotation(-1.0f * AnimatedObjectView.GetDefaultPlayerAngle(((PlayerModel)playerView.m_ObjectModel).m_TeamModel == BoardManager.m_CurrentTeam1Model), ((PlayerModel)playerView.m_ObjectModel).m_TeamModel.m_Color2);
        } else
        {
            staticPlayerRotationPanel.SetActive(true);

            playerPreview.SetBodyOrientationRotation(-1.0f * AnimatedObjectView.GetDefaultPlayerAngle(((PlayerModel)playerView.m_ObjectModel).m_TeamModel == BoardManager.m_CurrentTeam1Model), ((PlayerModel)playerView.m_ObjectModel).m_TeamModel.m_Color2);

            // Static player panel
            UpdateStaticBodyOrientationPanel();
        }

        // The preview's orientation editing needs both the visible button and its on state. So the
        // remote flag alone, with the button hidden, opens the panel without enabling preview
        // editing.
        playerPreview.ShowSetBodyOrientation(rotateButton.isActiveAndEnabled && rotationButtonActive, playerView.m_ShowPlayerBodyOrientation);
    }

    public void OnRotateButtonClicked()
    {
        // Flips the toggle, then reapplies without justOpened so only the button state decides.
        rotationButtonActive = !rotationButtonActive;
        SetupBodyOrientationElements();
    }

	public void OnBodyOrientationEnabledChanged(bool isOn)
    {
        // Nothing happens while no player is bound.
        if(playerView == null)
        {
            return;
        }

		// The board object is refreshed only when the value actually changes. Setup is re-run
		// either way.
		if (playerView.m_ShowPlayerBodyOrientation != isOn)
		{
			playerView.m_ShowPlayerBodyOrientation = isOn;
			playerView.RefreshCurrentBodyOrientation(false);
			playerPreview.ShowSetBodyOrientation(rotationButtonActive, playerView.m_ShowPlayerBodyOrientation);
		}
        SetupBodyOrientationElements();
    }

    /// <summary>
    /// Highlights the button matching the current frame's orientation. A FreeAngle frame also
    /// lights the front button. The frame index is not range-checked here;
    /// SetupBodyOrientationElements calls this only after confirming the frame exists.
    /// </summary>
    private void UpdateBodyOrientationStatesForMovingObject()
    {
        int animFrameIndex = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();
        if ((playerView.m_FrameList[animFrameIndex].m_BodyOrientation == AnimatedObjectView.BodyOrientation.Front) || (playerView.m_FrameList[animFrameIndex].m_BodyOrientation == AnimatedObjectView.BodyOrientation.FreeAngle))
        {
            front.ActivateButton();
        } else
        {
            front.DeactivateButton(false);
        }
        if (playerView.m_FrameList[animFrameIndex].m_BodyOrientation == AnimatedObjectView.BodyOrientation.Back)
        {
            back.ActivateButton();
        } else
        {
            back.DeactivateButton(false);
        }
        if (playerView.m_FrameList[animFrameIndex].m_BodyOrientation == AnimatedObjectView.BodyOrientation.LeftFoot)
        {
            left.ActivateButton();
        } else
        {
            left.DeactivateButton(false);
        }
        if (playerView.m_FrameList[animFrameIndex].m_BodyOrientation == AnimatedObjectView.BodyOrientation.RightFoot)
        {
            right.ActivateButton();
        } else
        {
            right.DeactivateButton(false);
        }

        // Adjust arrows to the current team
        movingPlayerRotationPanel.GetComponent<RectTransform>().SetLocalScaleX(((PlayerModel)playerView.m_ObjectModel).m_TeamModel == BoardManager.m_CurrentTeam1Model ? 1 : -1);
        movingPlayerRotationPanel.GetComponent<RectTransform>().SetLocalScaleY(((PlayerModel)playerView.m_ObjectModel).m_TeamModel == BoardManager.m_CurrentTeam1Model ? 1 : -1);
    }

    public void OnBodyOrientationStateSelected(int orientation)
    {
        int animFrameIndex = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();
        // The int comes from the UI event and is cast directly to the enum. The choice applies
        // only to the current animated frame.
        AnimatedObjectView.BodyOrientation bodyOrientation = (AnimatedObjectView.BodyOrientation)orientation;
        playerView.m_FrameList[animFrameIndex].m_BodyOrientation = bodyOrientation;
        playerView.RefreshCurrentBodyOrientation(false);
        UpdateBodyOrientationStatesForMovingObject();
    }

    /// <summary>
    /// Returns early when the player is off the field, or when an animated board has no frame at
    /// the current index. Display rotation is -(angle - 90 + camera z). For example, an angle of 90
    /// with camera z 0 shows 0, and 180 shows -90.
    /// </summary>
    private void UpdateStaticBodyOrientationPanel()
    {
        if (!playerView.m_InField)
        {
            return;
        }

        float currentOrientationAngle;
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            if (AnimatedBoardManager.GetCurrentAnimatedBoardFrame() >= playerView.m_FrameList.Count)
            {
                return;
            }
            currentOrientationAngle = playerView.m_FrameList[AnimatedBoardManager.GetCurrentAnimatedBoardFrame()].m_Angle;
        } else
        {
            currentOrientationAngle = playerView.m_Angle;
        }

		playerPreview.SetBodyOrientationRotation(-1.0f * (currentOrientationAngle - 90.0f + BoardManager.lastGlobalCamera.GetPlayerRotation().z), ((PlayerModel)playerView.m_ObjectModel).m_TeamModel.m_Color2);
		staticBodyOrientationRotatingPanel.transform.localEulerAngles = new Vector3(0, 0, -1.0f * (currentOrientationAngle - 90.0f + BoardManager.lastGlobalCamera.GetPlayerRotation().z));
    }

    /// <summary>
    /// Adds back the 90 that the display subtracts. On animated boards it also marks the frame
    /// FreeAngle, which lights the front button on the moving panel.
    /// </summary>
    private void ApplyAngleToStaticFrameOrBoard(float localAngle)
    {
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            playerView.m_FrameList[AnimatedBoardManager.GetCurrentAnimatedBoardFrame()].m_Angle = localAngle + 90.0f;
            playerView.m_FrameList[AnimatedBoardManager.GetCurrentAnimatedBoardFrame()].m_BodyOrientation = AnimatedObjectView.BodyOrientation.FreeAngle;
        } else
        {
            playerView.m_Angle = localAngle + 90.0f;
        }
    }

    public void OnStaticBodyOrientationDrag(BaseEventData data)
    {
        Vector2 localPosition;
		// The pointer is converted into the clicking panel's local space through the UI camera,
		// then truncated to whole units.
		if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(staticBodyOrientationClickingPanel, ((PointerEventData)data).position, UIUtils.uiCamera, out localPosition))
        {
            Debug.Log("Not hit");
        }
        
        int localX = (int)localPosition.x;
        int localY = (int)localPosition.y;

        Debug.Log("xxy: " + localX + " x " + localY);

        // x is 0 when the pointer is directly above or below the panel's origin, or when the
        // conversion leaves it at 0.
        if(localX == 0)
        {
            // No rotation
            return;
        }

        // y is negated before atan2. Example: local (10, -10) gives 45 degrees. With camera z 0
        // that stores 135, which then displays as -45.
        float rot = Mathf.Atan2(-1.0f * localY, localX) * Mathf.Rad2Deg;

        Debug.Log("Angle: " + (rot - BoardManager.lastGlobalCamera.GetPlayerRotation().z));
        ApplyAngleToStaticFrameOrBoard(rot - BoardManager.lastGlobalCamera.GetPlayerRotation().z);
        UpdateStaticBodyOrientationPanel();
        // The board object is refreshed after the stored angle and the dial are both updated.
        playerView.RefreshCurrentBodyOrientation(false);
    }

    #endregion
}
