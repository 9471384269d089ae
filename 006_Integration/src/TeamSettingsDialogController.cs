/*
 * Drives a dialog that edits the home and away teams on the board: names, logos, three team
 * colors, jersey style, appearance, separate goalkeeper colors and jersey, and the player and item
 * scale sliders. StartDialog loads the board team models and user settings into private working
 * fields. Every color, jersey or appearance pick changes only those fields and the preview widgets
 * until ApplyChanges writes them into BoardManager's current models, from OK, Save or an overwrite
 * confirmation. Popups such as the color picker, combo boxes, crop, load and confirmation dialogs
 * report back through shared callbacks, so flags record which side opened them. Initialize must
 * run first, because it builds the combo box contents and the delegate fields those popups
 * receive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using static ComboBox;
using static FileManagerSettings;
using static LoadTeamsDialogController;
using static LicenseManager;
using static ConfirmationDialog;
using static ImageCropDialog;
using static ImagePicker;
using static RosterConfigDialog;
using static ColorPickerPopUp;

/// <summary>
/// Overrides the OK and Cancel handlers of DefaultDialogController; all edits stay in the fields
/// below until applied.
/// </summary>
public class TeamSettingsDialogController : DefaultDialogController
{
	/// <summary>
	/// Home color swatches. They show the team colors normally and the goalkeeper colors while
	/// isSettingGKApp is true, and ColorButtonSelected reads them to seed the picker.
	/// </summary>
	public Image[] homeColorButtons = new Image[3];
	/// <summary>
	/// Pending home team colors, indexed 0..2 like the swatches.
	/// </summary>
	Color[] currentHomeColor = new Color[3];
	/// <summary>
	/// Pending home goalkeeper colors; while homeGKColorsOverwritten is false they track the team
	/// colors in reverse order, index 0 following team color 2.
	/// </summary>
	Color[] currentHomeGKColor = new Color[3];	
	/// <summary>
	/// Shown behind any open combo box; ComboBoxBlockerClicked closes the box that was opened last.
	/// </summary>
	public GameObject comboBoxBlocker;
	public CustomToggle diffGoalkeeperToggle;
	public CustomToggle lockedScaleToggle;
    public Text defaultScaleSlider;
	public Slider scaleSlider;
	public Slider itemsSlider;
	public Slider team2Slider;
	/// <summary>
	/// Switched on while goalkeeper mode is active, see SetGKSettingAppearanceEnabled.
	/// </summary>
	public GameObject[] GKAppearanceBlockers;
	public Text GKSetAppearanceButtonText;
	public GameObject GKSetAppearanceButton;		
	/// <summary>
	/// Goalkeeper mode: when true, color picks, jersey picks and the team previews use the
	/// goalkeeper fields instead of the team fields.
	/// </summary>
	public bool isSettingGKApp = false;
	/// <summary>
	/// Set once a goalkeeper color is picked in goalkeeper mode; while false, editing a team color
	/// also rewrites the mirrored goalkeeper color, and ApplyChanges derives goalkeeper colors from
	/// team colors.
	/// </summary>
	public bool homeGKColorsOverwritten = false;
	public bool awayGKColorsOverwritten = false;

	[Header("Home Team Settings")]
	public InputField homeTeamNameInputField;
	public JerseyComboBoxItem homeTeamPreview;
	public JerseyComboBox homeTeamStyleComboBox;
	TeamModel.JERSEY_STYLE currentHomeJerseyStyle;
	TeamModel.JERSEY_STYLE currentHomeGKJerseyStyle;
	public Image homeTeamLogo;
	Texture2D homeTeamLogoTexture;
	public AppearanceComboBox homeAppearanceComboBox;
	public JerseyComboBoxItem homeAppearancePreview;

	[Header("Away Team Settings")]
	public InputField awayTeamNameInputField;
	public JerseyComboBoxItem awayTeamPreview;
	public JerseyComboBox awayTeamStyleComboBox;
	TeamModel.JERSEY_STYLE currentAwayJerseyStyle;
	TeamModel.JERSEY_STYLE currentAwayGKJerseyStyle;
	public Image awayTeamLogo;
	Texture2D awayTeamLogoTexture;	
	public Image[] awayColorButtons = new Image[3];
	Color[] currentAwayColor = new Color[3];
	Color[] currentAwayGKColor = new Color[3];
	public AppearanceComboBox awayAppearanceComboBox;
	public JerseyComboBoxItem awayAppearancePreview;

	/// <summary>
	/// Captured by StartDialog and read for refilling fields, logo and sort order; ApplyChanges
	/// writes to BoardManager's models directly.
	/// </summary>
	TeamModel homeTeamModel;
	TeamModel awayTeamModel;
	/// <summary>
	/// Stored team whose name matched in SaveTeamButtonClicked, held until the overwrite callback
	/// replaces it.
	/// </summary>
	TeamModel oldTeamModel;

	/// <summary>
	/// Set only by SetHomeTeamLogo and SetAwayTeamLogo; ApplyChanges writes a logo to the board
	/// model only when set.
	/// </summary>
	bool wasHomeLogoChanged = false;
	bool wasAwayLogoChanged = false;
	bool wasComboBoxInitialized = false;

	/// <summary>
	/// Set by InitializeComboBox; JerseyStyleButtonClicked rebuilds the jersey lists while it is
	/// false.
	/// </summary>
	bool isComboBoxComplete = false;

	/// <summary>
	/// Swatch index 0..2 within its side's array, saved by ColorButtonSelected for
	/// ColorSelectionCallback; -1 before the first pick.
	/// </summary>
	int colorPickerColorButton = -1;
	/// <summary>
	/// Side that opened the color picker, needed because one callback serves both sides.
	/// </summary>
	bool isColorPickerHome;
	/// <summary>
	/// Side that opened the jersey combo box, read by JerseyStyleSelected.
	/// </summary>
	bool isComboHome;

	TeamModel.APPEARANCE homeAppearance;
	TeamModel.APPEARANCE awayAppearance;
	/// <summary>
	/// Side that opened the appearance combo box, read by AppearanceComboBoxSelectedCallback.
	/// </summary>
	bool isAppearanceComboHome;

	/// <summary>
	/// True after the jersey box opens, false after the appearance box opens;
	/// ComboBoxBlockerClicked uses it to choose which box to close.
	/// </summary>
	bool isJerseyComboBoxOpen;

	/// <summary>
	/// Called when the image has been picked by the user.
	/// </summary>
	private PickImageFinishedDelegate homeTeamLogoCallback = null;

	/// <summary>
	/// Called when the image has been picked by the user.
	/// </summary>
	private PickImageFinishedDelegate awayTeamLogoCallback = null;

	private PickImageFinishedDelegate currentLogoCallback = null;

	/// <summary>
	/// Called if the user has decided to overwrite an existing Home team that has the same name.
	/// </summary>
	private ConfirmationDialogCallback overwriteHomeCallback = null;

	/// <summary>
	/// Called if the user has decided to overwrite an existing Away team that has the same name.
	/// </summary>
	private ConfirmationDialogCallback overwriteAwayCallback = null;

	/// <summary>
	/// Called when the user has finished choosing a Team to load.
	/// </summary>
	private LoadedTeamCallback homeTeamLoadedCallback = null;

	/// <summary>
	/// Called when the user has finished choosing a Team to load.
	/// </summary>
	private LoadedTeamCallback awayTeamLoadedCallback = null;

	/// <summary>
	/// Built in InitializeCallbacks, so null until Initialize has run.
	/// </summary>
	private RosterConfigCallback rosterCallback = null;
	private ColorSelectCallback colorPickerCallback = null;

	/// <summary>
	/// Builds the combo box contents on the first call only, makes the four previews
	/// non-interactive, and recreates the delegate fields and toggle click handlers each call.
	/// </summary>
	public void Initialize()
	{
		if (!wasComboBoxInitialized)
        {
			InitializeComboBoxes();
			InitializeAppearanceComboBoxes();
			wasComboBoxInitialized = true;
		}

		homeTeamPreview.SetAsInteractable(false);
		awayTeamPreview.SetAsInteractable(false);
		homeAppearancePreview.SetAsInteractable(false);
		awayAppearancePreview.SetAsInteractable(false);

		InitializeCallbacks();
	}

	/// <summary>
	/// Loads the current board teams and user settings into the dialog, then leaves goalkeeper mode
	/// off with its blockers hidden.
	/// </summary>
	public void StartDialog()
	{
		homeTeamModel = BoardManager.m_CurrentTeam1Model;
		awayTeamModel = BoardManager.m_CurrentTeam2Model;
		SetScaleSlider();
		SetTeam2Slider();
		SetItemSlider();
		InitializeDialog();
		// The toggle's value is written back to UserSettings only in ApplyChanges.
		diffGoalkeeperToggle.SetToggleActive(UserSettings.useDifferentAppearenceForGoalkeeper);
		GKSetAppearanceButton.SetActive(UserSettings.useDifferentAppearenceForGoalkeeper);
		lockedScaleToggle.SetToggleActive(UserSettings.lockedScale);
		SetSlidersVisibility(UserSettings.lockedScale);
		isSettingGKApp = false;
		SetGKSettingAppearanceEnabled(false);
	}

	private void InitializeDialog()
	{
		InitializeHomeTeam();
		InitializeAwayTeam();
	}

	/// <summary>
	/// Copies homeTeamModel into the home working fields and swatches, discarding pending home
	/// edits, then refreshes both home previews; HomeTeamLoadedCallback calls it again after a
	/// load.
	/// </summary>
	public void InitializeHomeTeam()
    {
		// The texture is kept so ApplyChanges can pass it to SetLogo if the logo is replaced.
		homeTeamLogoTexture = homeTeamModel.m_TeamLogoImage;
		homeTeamLogo.sprite = homeTeamModel.GetTeamLogoSprite();
		homeTeamNameInputField.text = homeTeamModel.m_TeamName;
		homeColorButtons[0].color = homeTeamModel.m_Color1;
		homeColorButtons[1].color = homeTeamModel.m_Color2;
		homeColorButtons[2].color = homeTeamModel.m_Color3;
		currentHomeColor[0] = homeTeamModel.m_Color1;
		currentHomeColor[1] = homeTeamModel.m_Color2;
		currentHomeColor[2] = homeTeamModel.m_Color3;
		homeGKColorsOverwritten = homeTeamModel.m_GKColorsOverwritten;
		currentHomeGKColor[0] = homeTeamModel.m_GKColor1;
		currentHomeGKColor[1] = homeTeamModel.m_GKColor2;
		currentHomeGKColor[2] = homeTeamModel.m_GKColor3;
		currentHomeJerseyStyle = homeTeamModel.m_JerseyStyle;
		currentHomeGKJerseyStyle = homeTeamModel.m_GKJerseyStyle;

		homeAppearance = homeTeamModel.m_Appearance;
		homeAppearancePreview.SetAppearance(homeAppearance);
		// Seeds the appearance combo box with the team colors and jersey so its items render in
		// them.
		homeAppearanceComboBox.StartAppearanceComboBox(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2], currentHomeJerseyStyle);
		UpdateTeamPreview(true);
		UpdateAppearancePreview(true);
	}

	/// <summary>
	/// Away counterpart of InitializeHomeTeam, reading awayTeamModel.
	/// </summary>
	public void InitializeAwayTeam()
    {
		awayTeamLogoTexture = awayTeamModel.m_TeamLogoImage;
		awayTeamLogo.sprite = awayTeamModel.GetTeamLogoSprite();
		awayTeamNameInputField.text = awayTeamModel.m_TeamName;
		awayColorButtons[0].color = awayTeamModel.m_Color1;
		awayColorButtons[1].color = awayTeamModel.m_Color2;
		awayColorButtons[2].color = awayTeamModel.m_Color3;
		currentAwayColor[0] = awayTeamModel.m_Color1;
		currentAwayColor[1] = awayTeamModel.m_Color2;
		currentAwayColor[2] = awayTeamModel.m_Color3;
		currentAwayGKColor[0] = awayTeamModel.m_GKColor1;
		currentAwayGKColor[1] = awayTeamModel.m_GKColor2;
		currentAwayGKColor[2] = awayTeamModel.m_GKColor3;
		awayGKColorsOverwritten = awayTeamModel.m_GKColorsOverwritten;

		currentAwayJerseyStyle = awayTeamModel.m_JerseyStyle;
		currentAwayGKJerseyStyle = awayTeamModel.m_GKJerseyStyle;
		
		awayAppearance = awayTeamModel.m_Appearance;
		awayAppearancePreview.SetAppearance(awayAppearance);
		awayAppearanceComboBox.StartAppearanceComboBox(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2], currentAwayJerseyStyle);
		UpdateTeamPreview(false);
		UpdateAppearancePreview(false);
	}

	/// <summary>
	/// Wraps the handler methods in the delegate types the popups and dialogs expect.
	/// </summary>
	void InitializeCallbacks()
	{
		colorPickerCallback = new ColorSelectCallback(ColorSelectionCallback);

		homeTeamLogoCallback = new PickImageFinishedDelegate(HomeTeamLogoPickCallback);
		overwriteHomeCallback = new ConfirmationDialogCallback(OverwriteHomeTeamCallback);
		homeTeamLoadedCallback = new LoadedTeamCallback(HomeTeamLoadedCallback);

		awayTeamLogoCallback = new PickImageFinishedDelegate(AwayTeamLogoPickCallback);
		overwriteAwayCallback = new ConfirmationDialogCallback(OverwriteAwayTeamCallback);
		awayTeamLoadedCallback = new LoadedTeamCallback(AwayTeamLoadedCallback);

		rosterCallback = new RosterConfigCallback(TeamRosterCallback);

		diffGoalkeeperToggle.SetClickCallback(OnDiffGKChanged);
		lockedScaleToggle.SetClickCallback(OnLockScaleChanged);
	}

	/// <summary>
	/// Runs the work in a coroutine hosted by Main.Instance, so it is not tied to this dialog's
	/// GameObject, which CloseTeamSettingsDialog closes partway through.
	/// </summary>
	public void ApplyChangesAsync(bool toHome, bool toAway)
    {
		Main.Instance.StartCoroutine(ApplyChangesCoroutine(toHome, toAway));
    }

	IEnumerator ApplyChangesCoroutine(bool toHome, bool toAway)
    {
		BoardManager.ShowActivity(true, false);
		// Waits one frame so the activity indicator is drawn before the synchronous ApplyChanges
		// runs.
		yield return 0;
		ApplyChanges(toHome, toAway);
		// Rosters and logos are refreshed only after the models are written; then the dialog
		// closes and the indicator hides.
		UIMaster.Instance.teamRosterMenu.UpdateBothRosters();
		UIMaster.Instance.mainButtons.SetTeamLogos();
		DialogController.Instance.CloseTeamSettingsDialog();
		BoardManager.ShowActivity(false, false);
	}

	/// <summary>
	/// Writes pending edits into BoardManager's current team models and redraws the board views.
	/// The goalkeeper part and the scale settings apply to both teams on every call, while name,
	/// logo, colors, jersey and appearance go only to the sides flagged by toHome and toAway. Each
	/// team view is redrawn at most once: by its own team change, or, when only goalkeeper data or
	/// the different-goalkeeper option changed, by a later call passing true last.
	/// </summary>
	void ApplyChanges(bool toHome, bool toAway)
	{
		bool wasPlayerChanged = false;
		bool wereColorsChanged = true;
		bool wasAppChanged = false;
		bool wasHomePlayerUpdated = false;
		bool wasAwayPlayerUpdated = false;
		bool wasHomeGkPlayerUpdated = false;
		bool wasAwayGkPlayerUpdated = false;

		// Change diff gk option
		if (UserSettings.useDifferentAppearenceForGoalkeeper != diffGoalkeeperToggle.isActive)
		{
			// Recorded so both views are redrawn below even when no team data changed.
			UserSettings.useDifferentAppearenceForGoalkeeper = diffGoalkeeperToggle.isActive;
			wasAppChanged = true;
		}
		// Overwrite gk colors property needs to be false if diffGoalkeeperToggle isActive is false
		if (!diffGoalkeeperToggle.isActive)
		{
			// With the option off, goalkeepers follow the team colors, so custom goalkeeper colors
			// are dropped and rebuilt from the team colors further down.
			awayGKColorsOverwritten = false;
			homeGKColorsOverwritten = false;
		}

		// To handle overwriting colors on different customization menus when a new team is created		
		// Compare if current selection jersey is different than the current team selection jersey
		bool wasHomeGkJerseyChanged = currentHomeGKJerseyStyle != BoardManager.m_CurrentTeam1Model.m_GKJerseyStyle;
		bool wasAwayGkJerseyChanged = currentAwayGKJerseyStyle != BoardManager.m_CurrentTeam2Model.m_GKJerseyStyle;
		// Copies the pending goalkeeper jersey and colors to the board model when either differs
		// from it.
		if (wasHomeGkJerseyChanged || HaveTeamColorsGKChanged(true))
		{
			// Assign proper values to current GK team
			BoardManager.m_CurrentTeam1Model.m_GKJerseyStyle = currentHomeGKJerseyStyle;
			BoardManager.m_CurrentTeam1Model.m_GKColor1 = currentHomeGKColor[0];
			BoardManager.m_CurrentTeam1Model.m_GKColor2 = currentHomeGKColor[1];
			BoardManager.m_CurrentTeam1Model.m_GKColor3 = currentHomeGKColor[2];
			wasHomeGkPlayerUpdated = true;					
		}
		if (wasAwayGkJerseyChanged || HaveTeamColorsGKChanged(false))
		{
			// Assign proper values to current GK team
			BoardManager.m_CurrentTeam2Model.m_GKJerseyStyle = currentAwayGKJerseyStyle;
			BoardManager.m_CurrentTeam2Model.m_GKColor1 = currentAwayGKColor[0];
			BoardManager.m_CurrentTeam2Model.m_GKColor2 = currentAwayGKColor[1];
			BoardManager.m_CurrentTeam2Model.m_GKColor3 = currentAwayGKColor[2];
			wasAwayGkPlayerUpdated = true;					
		}

		// Check if GK colors were overwritten on customization menus, if overwritten do nothing.
		// Each team will keep its current GK custom colors
		// If user didnt change GK colors, update GK team with new selection
		if (!awayGKColorsOverwritten)
		{
			// Reverses the team colors: team (A, B, C) gives goalkeeper (C, B, A), the same
			// mapping as ColorSelectionCallback. This replaces the copy made above whenever the
			// flag is false.
			BoardManager.m_CurrentTeam2Model.m_GKColor1 = currentAwayColor[2];
			BoardManager.m_CurrentTeam2Model.m_GKColor2 = currentAwayColor[1];
			BoardManager.m_CurrentTeam2Model.m_GKColor3 = currentAwayColor[0];
			if (!diffGoalkeeperToggle.isActive)
			{
				// With the different-goalkeeper option off, the goalkeeper jersey is reset to BOCA
				// whatever was picked.
				BoardManager.m_CurrentTeam2Model.m_GKJerseyStyle = TeamModel.JERSEY_STYLE.BOCA;
			}
		}
		if (!homeGKColorsOverwritten)
		{
			BoardManager.m_CurrentTeam1Model.m_GKColor1 = currentHomeColor[2];
			BoardManager.m_CurrentTeam1Model.m_GKColor2 = currentHomeColor[1];
			BoardManager.m_CurrentTeam1Model.m_GKColor3 = currentHomeColor[0];
			if (!diffGoalkeeperToggle.isActive)
			{
				BoardManager.m_CurrentTeam1Model.m_GKJerseyStyle = TeamModel.JERSEY_STYLE.BOCA;
			}
		}


		// A change of the overwritten flag alone also counts as a goalkeeper update, so the view
		// is redrawn.
		if (BoardManager.m_CurrentTeam1Model.m_GKColorsOverwritten != homeGKColorsOverwritten) 
		{
			BoardManager.m_CurrentTeam1Model.m_GKColorsOverwritten = homeGKColorsOverwritten;
			wasHomeGkPlayerUpdated = true;	
		}
		if (BoardManager.m_CurrentTeam2Model.m_GKColorsOverwritten != awayGKColorsOverwritten)
		{
			BoardManager.m_CurrentTeam2Model.m_GKColorsOverwritten = awayGKColorsOverwritten;
			wasAwayGkPlayerUpdated = true;
		}

		if (toHome)
		{
			// Apply name
			BoardManager.m_CurrentTeam1Model.m_TeamName = homeTeamNameInputField.text;

			// Apply logo
			if (wasHomeLogoChanged)
			{
				BoardManager.m_CurrentTeam1Model.m_TeamLogoSprite = homeTeamLogo.sprite;
				BoardManager.m_CurrentTeam1Model.SetLogo(homeTeamLogoTexture);
			}

			// Compared with the board model before any write, so unchanged values skip the redraw.
			bool haveColorsChanged = HaveTeamColorsChanged(true);
			bool hasStyleChanged = currentHomeJerseyStyle != BoardManager.m_CurrentTeam1Model.m_JerseyStyle;
			bool hasAppearanceChanged = homeAppearance != BoardManager.m_CurrentTeam1Model.m_Appearance;

			// Apply colors, style and appearance
			if (haveColorsChanged || hasStyleChanged || hasAppearanceChanged)
			{
				if (haveColorsChanged)
				{
					wereColorsChanged = true;
				}
				wasPlayerChanged = true;
				if (hasStyleChanged)
				{
					// When 2d jersey is changed, we need to keep current 3d jersey when current is different
					if (BoardManager.m_CurrentTeam1Model.m_JerseyStyle == BoardManager.m_CurrentTeam1Model.m_3dJerseyStyle)
					{
						// The 3D jersey follows the new 2D style only if both were equal before.
						// Example: 2D X and 3D X with new style Y gives both Y; 2D X and 3D Z
						// keeps Z.
						BoardManager.m_CurrentTeam1Model.m_3dJerseyStyle = currentHomeJerseyStyle;
					}					
				}
				wasHomePlayerUpdated = true;
				// The model's colors, style and appearance are not assigned in this method; they
				// are handed to the team view's UpdateTeamVisuals.
				BoardManager.m_CurrentBoardView.m_TeamView1.UpdateTeamVisuals(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2], currentHomeJerseyStyle, homeAppearance, false);
			}
        }
		if (toAway)
		{
			// Apply name
			BoardManager.m_CurrentTeam2Model.m_TeamName = awayTeamNameInputField.text;

			// Apply logo
			if (wasAwayLogoChanged)
			{
				BoardManager.m_CurrentTeam2Model.m_TeamLogoSprite = awayTeamLogo.sprite;
				BoardManager.m_CurrentTeam2Model.SetLogo(awayTeamLogoTexture);
			}

			bool haveColorsChanged = HaveTeamColorsChanged(false);
			bool hasStyleChanged = currentAwayJerseyStyle != BoardManager.m_CurrentTeam2Model.m_JerseyStyle;
			bool hasAppearanceChanged = awayAppearance != BoardManager.m_CurrentTeam2Model.m_Appearance;

			// Apply colors, style and appearance			
			if (haveColorsChanged || hasStyleChanged || hasAppearanceChanged)
			{
				if (haveColorsChanged)
				{
					wereColorsChanged = true;
				}
				wasPlayerChanged = true;
				if (hasStyleChanged)
				{
					// When 2d jersey is changed, we need to keep current 3d jersey when current is different
					if (BoardManager.m_CurrentTeam2Model.m_JerseyStyle == BoardManager.m_CurrentTeam2Model.m_3dJerseyStyle)
					{
						BoardManager.m_CurrentTeam2Model.m_3dJerseyStyle = currentAwayJerseyStyle;
					}					
				}
				BoardManager.m_CurrentBoardView.m_TeamView2.UpdateTeamVisuals(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2], currentAwayJerseyStyle, awayAppearance, false);
				wasAwayPlayerUpdated = true;
			}
		}

		// The different-goalkeeper option affects both teams, so any view not redrawn above is
		// redrawn here.
		if (wasAppChanged)
		{
			// If teams were not updated, update because Gk appearance changed
			if (!wasHomePlayerUpdated)
			{
				BoardManager.m_CurrentBoardView.m_TeamView1.UpdateTeamVisuals(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2], currentHomeJerseyStyle, homeAppearance, true);
			}
			if (!wasAwayPlayerUpdated)
			{
				BoardManager.m_CurrentBoardView.m_TeamView2.UpdateTeamVisuals(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2], currentAwayJerseyStyle, awayAppearance, true);
			}
		}
		else
		{
			// No changes to Fwd Team but changes on GK team
			if (wasHomeGkPlayerUpdated && !wasHomePlayerUpdated)
			{
				// Only goalkeeper data changed for this side, so the view is redrawn with true as
				// the last argument.
				BoardManager.m_CurrentBoardView.m_TeamView1.UpdateTeamVisuals(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2], currentHomeJerseyStyle, homeAppearance, true);
			}
			// No changes to Fwd Team but changes on GK team
			if (wasAwayGkPlayerUpdated && !wasAwayPlayerUpdated)
			{
				BoardManager.m_CurrentBoardView.m_TeamView2.UpdateTeamVisuals(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2], currentAwayJerseyStyle, awayAppearance, true);
			}
		}					

		// The timestamp goes to the home model whenever toHome is set, otherwise to the away
		// model; with both flags set only the home model is stamped.
		if ((toHome && wasHomeLogoChanged || toAway && wasAwayLogoChanged) || wasPlayerChanged || wasAppChanged)
		{
			if (toHome)
            {
				BoardManager.m_CurrentTeam1Model.m_LastModified = Main.Instance.GetEpochTime();
			}
			else
            {
				BoardManager.m_CurrentTeam2Model.m_LastModified = Main.Instance.GetEpochTime();
			}
			BoardManager.SetEdited(true);
			GoogleAnalyticsHelper.LogEvent("TeamRosterEdited");
		}

		// Converts slider positions back to scales as min + delta × normalizedValue, the inverse
		// of SetScaleSlider. Example with min 0.5 and delta 1.5: normalized 0.4 gives 0.5 + 0.6 =
		// 1.1. With locked scale, -1f is passed for team 2 and items instead of their slider
		// values.
		UserSettings.ChangePlayerSize(UserSettings.GetPlayerScaleMin() + UserSettings.GetPlayerScaleDelta() * scaleSlider.normalizedValue,
			lockedScaleToggle.isActive, lockedScaleToggle.isActive ? -1f : UserSettings.GetPlayerScaleMin() + UserSettings.GetPlayerScaleDelta() * team2Slider.normalizedValue,
			lockedScaleToggle.isActive ? -1f : UserSettings.GetPlayerScaleMin() + UserSettings.GetPlayerScaleDelta() * itemsSlider.normalizedValue);

		UserSettings.SaveSettingsToFile();
		if (wereColorsChanged)
		{
			BoardManager.GenerateThumbnail(BoardManager.m_CurrentBoardView);
		}
	}

	/// <summary>
	/// Builds a separate TeamModel from the current board model plus the pending name, logo, team
	/// colors, jersey and appearance, leaving the board model unchanged. Goalkeeper fields are not
	/// set here; they come from the constructor copy.
	/// </summary>
	TeamModel ApplyChangesToNewTeamModel(bool isHome)
    {
		TeamModel oldTeamModel = isHome ? BoardManager.m_CurrentTeam1Model : BoardManager.m_CurrentTeam2Model;
		TeamModel newTeamModel = new TeamModel(oldTeamModel);

		newTeamModel.m_TeamName = isHome ? homeTeamNameInputField.text : awayTeamNameInputField.text;
		newTeamModel.m_TeamStoredName = oldTeamModel.m_TeamStoredName;

		// A new logo is taken from the displayed sprite's texture; otherwise the old binary and
		// image are carried over.
		if (isHome && wasHomeLogoChanged || !isHome && wasAwayLogoChanged)
		{
			newTeamModel.SetLogo(isHome ? homeTeamLogo.sprite.texture : awayTeamLogo.sprite.texture);
		}
		else
		{
			newTeamModel.m_TeamLogoImageBin = oldTeamModel.m_TeamLogoImageBin;
			newTeamModel.m_TeamLogoImage = oldTeamModel.m_TeamLogoImage;
		}

		newTeamModel.m_Color1 = isHome ? currentHomeColor[0] : currentAwayColor[0];
		newTeamModel.m_Color2 = isHome ? currentHomeColor[1] : currentAwayColor[1];
		newTeamModel.m_Color3 = isHome ? currentHomeColor[2] : currentAwayColor[2];
		newTeamModel.m_JerseyStyle = isHome ? currentHomeJerseyStyle : currentAwayJerseyStyle;
		newTeamModel.m_Appearance = isHome ? homeAppearance : awayAppearance;
		// The timestamp is carried over unchanged, not stamped.
		newTeamModel.m_LastModified = oldTeamModel.m_LastModified;
		return newTeamModel;
	}


	/// <summary>
	/// True if any of the three pending goalkeeper colors differs from the board model's, per
	/// TeamView.IsColorDifferent.
	/// </summary>
	bool HaveTeamColorsGKChanged(bool isHome)
	{
		if (isHome)
		{
			return TeamView.IsColorDifferent(currentHomeGKColor[0], BoardManager.m_CurrentTeam1Model.m_GKColor1) ||
				TeamView.IsColorDifferent(currentHomeGKColor[1], BoardManager.m_CurrentTeam1Model.m_GKColor2) ||
				TeamView.IsColorDifferent(currentHomeGKColor[2], BoardManager.m_CurrentTeam1Model.m_GKColor3);
		}
		else
		{
			return TeamView.IsColorDifferent(currentAwayGKColor[0], BoardManager.m_CurrentTeam2Model.m_GKColor1) ||
				TeamView.IsColorDifferent(currentAwayGKColor[1], BoardManager.m_CurrentTeam2Model.m_GKColor2) ||
				TeamView.IsColorDifferent(currentAwayGKColor[2], BoardManager.m_CurrentTeam2Model.m_GKColor3);
		}
		
	}

	/// <summary>
	/// Same test for the three team colors; ApplyChanges uses it to decide whether a side needs
	/// redrawing.
	/// </summary>
	bool HaveTeamColorsChanged(bool isHome)
	{
		if (isHome)
		{
			return TeamView.IsColorDifferent(currentHomeColor[0], BoardManager.m_CurrentTeam1Model.m_Color1) ||
				TeamView.IsColorDifferent(currentHomeColor[1], BoardManager.m_CurrentTeam1Model.m_Color2) ||
				TeamView.IsColorDifferent(currentHomeColor[2], BoardManager.m_CurrentTeam1Model.m_Color3);
		}
		else
		{
			return TeamView.IsColorDifferent(currentAwayColor[0], BoardManager.m_CurrentTeam2Model.m_Color1) ||
				TeamView.IsColorDifferent(currentAwayColor[1], BoardManager.m_CurrentTeam2Model.m_Color2) ||
				TeamView.IsColorDifferent(currentAwayColor[2], BoardManager.m_CurrentTeam2Model.m_Color3);
		}
	}

	/// <summary>
	/// buttonIndex must be 0..5: 0..2 are home swatches, 3..5 away ones reduced to 0..2, e.g. 4
	/// selects away swatch 1.
	/// </summary>
	public void ColorButtonSelected(int buttonIndex)
	{
		if (buttonIndex <= 2)
		{
			isColorPickerHome = true;
			colorPickerColorButton = buttonIndex;
			Vector3 buttonPosition = homeColorButtons[colorPickerColorButton].transform.position;
			Color selectedColor = homeColorButtons[colorPickerColorButton].color;
			// Swatch colors are read rather than the working arrays, so in goalkeeper mode the
			// goalkeeper colors are sent.
			Color[] teamColors = new Color[3];
			for (int i = 0; i < homeColorButtons.Length; i++)
			{
				teamColors[i] = homeColorButtons[i].color;
			}
			// When setting city shorts, pass on current gk selection jersey instead
			TeamModel.JERSEY_STYLE selectedJersey = isSettingGKApp ? currentHomeGKJerseyStyle : currentHomeJerseyStyle;
			PopUpController.Instance.OpenTeamColorPickerPopUp(null, colorPickerCallback, selectedColor, ArrowPosition.up_left, buttonPosition, teamColors, colorPickerColorButton, selectedJersey, homeAppearance);
		}
		else
		{
			isColorPickerHome = false;
			colorPickerColorButton = buttonIndex - 3;
			Vector3 buttonPosition = awayColorButtons[colorPickerColorButton].transform.position;
			Color selectedColor = awayColorButtons[colorPickerColorButton].color;
			Color[] teamColors = new Color[3];
			for (int i = 0; i < awayColorButtons.Length; i++)
			{
				teamColors[i] = awayColorButtons[i].color;
			}
			// When setting city shorts, pass on current gk selection jersey instead
			TeamModel.JERSEY_STYLE selectedJersey = isSettingGKApp ? currentAwayGKJerseyStyle : currentAwayJerseyStyle;
			PopUpController.Instance.OpenTeamColorPickerPopUp(null, colorPickerCallback, selectedColor, ArrowPosition.up_right, buttonPosition, teamColors, colorPickerColorButton, selectedJersey, awayAppearance);
		}
	}

	/// <summary>
	/// In team mode it updates the team color and, unless goalkeeper colors were overwritten, the
	/// mirrored goalkeeper color. In goalkeeper mode it sets the goalkeeper color and marks the
	/// side overwritten, which stops further mirroring.
	/// </summary>
	public void ColorSelectionCallback(Color color)
	{
		if (isColorPickerHome)
		{
			if (!isSettingGKApp)
			{
				if (!homeGKColorsOverwritten)
				{
					// Mirrors the index as |i - 2|: 0→2, 1→1, 2→0, the reversed order ApplyChanges
					// uses.
					int gkColorIndex = colorPickerColorButton - 2;
					if (gkColorIndex < 0)
					{
						gkColorIndex = gkColorIndex * -1;
					}
					currentHomeGKColor[gkColorIndex] = color;
				}
				currentHomeColor[colorPickerColorButton] = color;
				homeColorButtons[colorPickerColorButton].color = color;
				UpdateTeamPreview(true);
				// The appearance preview shows team colors, so it is refreshed only in team mode.
				UpdateAppearancePreview(true);
			}
			else
			{		
				// Team color edits stop touching this side's goalkeeper colors until ApplyChanges
				// clears the flag with the option off.
				homeGKColorsOverwritten = true;
				currentHomeGKColor[colorPickerColorButton] = color;
				homeColorButtons[colorPickerColorButton].color = color;
				UpdateTeamPreview(true);
			}
		}
		else
		{
			if (!isSettingGKApp)
			{
				if (!awayGKColorsOverwritten)
				{
					int gkColorIndex = colorPickerColorButton - 2;
					if (gkColorIndex < 0)
					{
						gkColorIndex = gkColorIndex * -1;
					}
					currentAwayGKColor[gkColorIndex] = color;
				}
				currentAwayColor[colorPickerColorButton] = color;
				awayColorButtons[colorPickerColorButton].color = color;
				UpdateTeamPreview(false);
				UpdateAppearancePreview(false);
			}
			else
			{				
				awayGKColorsOverwritten = true;
				currentAwayGKColor[colorPickerColorButton] = color;
				awayColorButtons[colorPickerColorButton].color = color;
				UpdateTeamPreview(false);
            }
		}
	}

	/// <summary>
	/// Invokes native windows file dialog interface with callbacks
	/// </summary>
	public void LogoButtonClicked(bool isHome)
	{
		// A FileDialogListener must exist in the scene; its home or away setter becomes the file
		// dialog's callback, so the result reaches the clicked side.
		SetMaxImageSize(new Vector2(-1f, -1f));

		WindowsCallbackDelegate whichDelegate;
		
		if (isHome)
        {
			whichDelegate = new WindowsCallbackDelegate(FindObjectOfType<FileDialogListener>().SetHomeTeamImage);
		}
		else
        {
			whichDelegate = new WindowsCallbackDelegate(FindObjectOfType<FileDialogListener>().SetAwayTeamImage);
		}

		String startUpPath = FileManagerSettings.GetImagesUploadPath();
		// Forward slashes become backslashes for the Windows dialog.
		startUpPath = startUpPath.Replace("/", "\\");

		FileManagerSettings.ShowSaveDialogInterface(startUpPath, "", FileManagerSettings.IMAGE_FILES_WIN_FILTER, false, whichDelegate);
	}

	/// <summary>
	/// A null texture ends the chain without opening the crop dialog.
	/// </summary>
	public void HomeTeamLogoPickCallback(Texture2D pickedTexture)
	{
		if (pickedTexture != null)
		{
			DialogController.Instance.OpenImageCropDialog(pickedTexture, ImageCropDialog.Mode.teamLogo, new ImageCropDialog.CropCallback(SetHomeTeamLogo));
		}
	}

	public void AwayTeamLogoPickCallback(Texture2D pickedTexture)
	{
		if (pickedTexture != null)
		{
			DialogController.Instance.OpenImageCropDialog(pickedTexture, ImageCropDialog.Mode.teamLogo, new ImageCropDialog.CropCallback(SetAwayTeamLogo));
		}
	}


	public void HomeOpenFile(String pathToFile)
	{
		if (String.IsNullOrEmpty(pathToFile))
			return;

		// Chain: path → texture (homeTeamLogoCallback) → crop dialog (HomeTeamLogoPickCallback) →
		// SetHomeTeamLogo; a null or empty path changes nothing.
		ImagePicker.PickImageFromPath(pathToFile, homeTeamLogoCallback);
	}

	public void AwayOpenFile(String pathToFile)
	{
		if (String.IsNullOrEmpty(pathToFile))
			return;

		ImagePicker.PickImageFromPath(pathToFile, awayTeamLogoCallback);
	}

	/// <summary>
	/// Shows the cropped logo at once but only marks it pending; ApplyChanges or
	/// ApplyChangesToNewTeamModel store it.
	/// </summary>
	public void SetHomeTeamLogo(Texture2D logo, Color? bg = null)
    {
		if (logo != null)
		{
			homeTeamLogoTexture = logo;
			// Sprite over the whole texture with a centered pivot and 128 pixels per unit.
			homeTeamLogo.sprite = Sprite.Create(logo, new Rect(0.0f, 0.0f, logo.width, logo.height), new Vector2(0.5f, 0.5f), 128f);
			wasHomeLogoChanged = true;
		}
	}

	public void SetAwayTeamLogo(Texture2D logo, Color? bg = null)
	{
		if (logo != null)
		{
			awayTeamLogoTexture = logo;
			awayTeamLogo.sprite = Sprite.Create(logo, new Rect(0.0f, 0.0f, logo.width, logo.height), new Vector2(0.5f, 0.5f), 128f);
			wasAwayLogoChanged = true;
		}
	}

	/// <summary>
	/// Reduces the appearance to its Name_Number variant (triangle, shirt or plain); photo
	/// appearances pass unchanged and leave the preview's appearance and combo items alone. In
	/// goalkeeper mode the goalkeeper jersey and colors are shown; the fourth color comes from
	/// GameObjectManager.GetOutterColor.
	/// </summary>
	private void UpdateTeamPreview(bool isHome)
	{
		var itemAppearance = isHome ? homeAppearance : awayAppearance;

		// Change appearance from numbers to text, for photo appearances its set on UpdateVisibleModel method
		if (TeamModel.IsTriangleAppearance(itemAppearance))
		{
			itemAppearance = TeamModel.APPEARANCE.Triangle_Name_Number;
		}
		else if (TeamModel.IsShirtAppearance(itemAppearance))
		{
			itemAppearance = TeamModel.APPEARANCE.Shirt_Name_Number;
		}
		else if (!TeamModel.IsPhotoAppearance(itemAppearance))
		{
			itemAppearance = TeamModel.APPEARANCE.Name_Number;
		}

		if (isHome)
        {
			// Check if FWD colors should be updated
			if (! isSettingGKApp)
            {
				if (!TeamModel.IsPhotoAppearance(itemAppearance))
				{
					homeTeamPreview.SetAppearance(itemAppearance);
					UpdateJerseyComboBoxAppearances(itemAppearance, isHome);
				}
				homeTeamPreview.SetJerseyStyle(currentHomeJerseyStyle);
				homeTeamPreview.UpdateColors(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2], GameObjectManager.GetOutterColor(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2]));
			}
			// Check if GK colors should be updated
			else
            {
				if (!TeamModel.IsPhotoAppearance(itemAppearance))
				{
					homeTeamPreview.SetAppearance(itemAppearance);
					UpdateJerseyComboBoxAppearances(itemAppearance, isHome);
				}
				homeTeamPreview.SetJerseyStyle(currentHomeGKJerseyStyle);
				homeTeamPreview.UpdateColors(currentHomeGKColor[0], currentHomeGKColor[1], currentHomeGKColor[2], GameObjectManager.GetOutterColor(currentHomeGKColor[0], currentHomeGKColor[1], currentHomeGKColor[2]));
			}			
		}
        else
        {
			// Check if FWD colors should be updated
			if (!isSettingGKApp)
			{
				if (!TeamModel.IsPhotoAppearance(itemAppearance))
				{
					awayTeamPreview.SetAppearance(itemAppearance);
					UpdateJerseyComboBoxAppearances(itemAppearance, isHome);
				}
				awayTeamPreview.SetJerseyStyle(currentAwayJerseyStyle);
				awayTeamPreview.UpdateColors(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2], GameObjectManager.GetOutterColor(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2]));
			}
			// Check if GK colors should be updated
			else
			{
				if (!TeamModel.IsPhotoAppearance(itemAppearance))
				{
					awayTeamPreview.SetAppearance(itemAppearance);
					UpdateJerseyComboBoxAppearances(itemAppearance, isHome);
				}
				awayTeamPreview.SetJerseyStyle(currentAwayGKJerseyStyle);
				awayTeamPreview.UpdateColors(currentAwayGKColor[0], currentAwayGKColor[1], currentAwayGKColor[2], GameObjectManager.GetOutterColor(currentAwayGKColor[0], currentAwayGKColor[1], currentAwayGKColor[2]));
			}
		}
	}

	/// <summary>
	/// A case-insensitive name match, e.g. "Reds" against "REDS", asks for confirmation and
	/// finishes in the overwrite callback; only the first match is used. Otherwise, with more than
	/// two stored teams and STORE_TEAMS locked, a message is shown instead of saving.
	/// </summary>
	public void SaveTeamButtonClicked(bool isHome)
	{
		String teamName = isHome ? homeTeamNameInputField.text : awayTeamNameInputField.text;
		
		foreach (TeamModel teamModel in StoredTeamsManager.TeamList)
		{			
			if (String.Equals(teamModel.m_TeamName, teamName, StringComparison.OrdinalIgnoreCase))
			{
				oldTeamModel = teamModel;
				DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.Confirmation.OVERWRITE_TEAM_TEXT, isHome ? overwriteHomeCallback : overwriteAwayCallback);
				return;
			}
		}

		FEATURE_LOCKED_RESULT lockedResult = isFeatureLocked(LIMITED_FEATURES.STORE_TEAMS);
		if (StoredTeamsManager.TeamList.Count > 2 && lockedResult != FEATURE_LOCKED_RESULT.NONE)
		{
			Demo.ShowFeatureLockedMessage(lockedResult, null);
		}
		else
		{
			// Applies this side's team data first so the stored copy includes the edits; the
			// goalkeeper and scale parts of ApplyChanges still cover both sides.
			ApplyChanges(isHome, !isHome);
			StoredTeamsManager.AddCopyOfTeamModel(isHome ? BoardManager.m_CurrentTeam1Model : BoardManager.m_CurrentTeam2Model, null);
			StoredTeamsManager.SaveFile(null);
			oldTeamModel = null;
			GoogleAnalyticsHelper.LogEvent("TeamStored");
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.STORE_TEAM_SUCCESS_TEXT, null);
		}
	}

	/// <summary>
	/// On yes, applies home edits and overwrites the team in oldTeamModel; on any other result
	/// nothing is applied and oldTeamModel stays set.
	/// </summary>
	public void OverwriteHomeTeamCallback(ConfirmationDialog.DialogResult dialogResult)
	{
		if (dialogResult == ConfirmationDialog.DialogResult.yes)
		{
			ApplyChanges(true, false);
			StoredTeamsManager.CopyNewTeamModelAndOverwriteOld(BoardManager.m_CurrentTeam1Model, oldTeamModel);
			StoredTeamsManager.SaveFile(null);
			oldTeamModel = null;
			GoogleAnalyticsHelper.LogEvent("TeamStored");
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.STORE_TEAM_SUCCESS_TEXT, null);
		}
	}

	public void OverwriteAwayTeamCallback(ConfirmationDialog.DialogResult dialogResult)
	{
		if (dialogResult == ConfirmationDialog.DialogResult.yes)
		{
			ApplyChanges(false, true);
			StoredTeamsManager.CopyNewTeamModelAndOverwriteOld(BoardManager.m_CurrentTeam2Model, oldTeamModel);
			StoredTeamsManager.SaveFile(null);
			oldTeamModel = null;
			GoogleAnalyticsHelper.LogEvent("TeamStored");
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.STORE_TEAM_SUCCESS_TEXT, null);
		}
	}

	/// <summary>
	/// The load dialog receives a model holding the pending edits, not yet applied to the board.
	/// </summary>
	public void LoadTeamButtonClicked(bool isHome)
	{
		TeamModel currentModel = ApplyChangesToNewTeamModel(isHome);
		DialogController.Instance.OpenLoadTeamsDialog(isHome, isHome ? homeTeamLoadedCallback : awayTeamLoadedCallback, currentModel);
	}

	/// <summary>
	/// On success the home fields are refilled from homeTeamModel and the roster and home logo
	/// outside the dialog are refreshed.
	/// </summary>
	public void HomeTeamLoadedCallback(bool success)
	{
		if (success)
		{
			InitializeHomeTeam();
			UIMaster.Instance.teamRosterMenu.UpdateRoster(true);
			UIMaster.Instance.mainButtons.SetTeamLogo(true);
		}
	}

	public void AwayTeamLoadedCallback(bool success)
	{
		if (success)
		{
			InitializeAwayTeam();
			UIMaster.Instance.teamRosterMenu.UpdateRoster(false);
			UIMaster.Instance.mainButtons.SetTeamLogo(false);
		}
	}

	public void TeamRosterButtonClicked(bool isHome)
	{
		DialogController.Instance.OpenRosterConfigDialog(isHome, rosterCallback);
	}

	public void TeamRosterCallback()
    {

    }

	public void OnDiffGKChanged(bool isActive)
	{
		GKSetAppearanceButton.SetActive(isActive);
	}

	/// <summary>
	/// Unlocking copies the main slider's position into both extra sliders, so team 2 and items
	/// start at the player scale.
	/// </summary>
	public void OnLockScaleChanged(bool isActive)
	{
		if (!isActive)
		{
			team2Slider.normalizedValue = itemsSlider.normalizedValue = scaleSlider.normalizedValue;			
		}
		SetSlidersVisibility(isActive);
	}

	/// <summary>
	/// visible means locked scale: the extra sliders hide and the label names players and items
	/// together.
	/// </summary>
	private void SetSlidersVisibility(bool visible)
    {
		team2Slider.gameObject.SetActive(!visible);
		itemsSlider.gameObject.SetActive(!visible);
        defaultScaleSlider.text = visible ? DravatiaText.PLAYER_ITEM_SIZE_LABEL : DravatiaText.PLAYERS_SIZE_LABEL;
    }

	/// <summary>
	/// Resets the button label; GKSelectAppearanceButtonClicked sets it again afterwards, so its
	/// value wins.
	/// </summary>
	private void SetGKSettingAppearanceEnabled(bool enabled)
	{
		foreach (GameObject go in GKAppearanceBlockers)
		{
			go.SetActive(enabled);
		}
		GKSetAppearanceButtonText.text = DravatiaText.SELECT_LABEL;		
	}

	/// <summary>
	/// Toggles goalkeeper mode, refills the swatches from the matching working colors and redraws
	/// both previews, so they match the fields the next picks edit.
	/// </summary>
	public void GKSelectAppearanceButtonClicked()
	{
		isSettingGKApp = !isSettingGKApp;
		SetGKSettingAppearanceEnabled(isSettingGKApp);
		GKSetAppearanceButtonText.text = isSettingGKApp ? DravatiaText.OK_LABEL : DravatiaText.SELECT_LABEL;
		
		if (isSettingGKApp)
		{
			homeColorButtons[0].color = currentHomeGKColor[0];
			homeColorButtons[1].color = currentHomeGKColor[1];
			homeColorButtons[2].color = currentHomeGKColor[2];
			awayColorButtons[0].color = currentAwayGKColor[0];
			awayColorButtons[1].color = currentAwayGKColor[1];
			awayColorButtons[2].color = currentAwayGKColor[2];
		}
		else
		{
			homeColorButtons[0].color = currentHomeColor[0];
			homeColorButtons[1].color = currentHomeColor[1];
			homeColorButtons[2].color = currentHomeColor[2];
			awayColorButtons[0].color = currentAwayColor[0];
			awayColorButtons[1].color = currentAwayColor[1];
			awayColorButtons[2].color = currentAwayColor[2];
		}
		UpdateTeamPreview(true);
        UpdateTeamPreview(false);
    }

	public override void OkButtonClicked()
    {
		ApplyChangesAsync(true, true);
    }

	public override void CancelButtonClicked()
    {
		DialogController.Instance.CloseTeamSettingsDialog();
	}

	/// <summary>
	/// Opens the side's jersey box over the blocker, its items colored by team or goalkeeper colors
	/// depending on the mode.
	/// </summary>
	public void JerseyStyleButtonClicked(bool isHome)
	{		
		// Handle combo box complete
		if ( ! isComboBoxComplete)
        {
			// Rebuilds both jersey lists if they were never built.
			InitializeComboBoxes();
		}

		comboBoxBlocker.SetActive(true);
		if (isHome)
        {
			if ( ! isSettingGKApp)
            {
				homeTeamStyleComboBox.gameObject.SetActive(true);
				homeTeamStyleComboBox.SetCallback(JerseyStyleSelected);
				homeTeamStyleComboBox.StartJerseyComboBox(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2], GameObjectManager.GetOutterColor(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2]));
			}
			else
            {
				homeTeamStyleComboBox.gameObject.SetActive(true);
				homeTeamStyleComboBox.SetCallback(JerseyStyleSelected);
				homeTeamStyleComboBox.StartJerseyComboBox(currentHomeGKColor[0], currentHomeGKColor[1], currentHomeGKColor[2], GameObjectManager.GetOutterColor(currentHomeGKColor[0], currentHomeGKColor[1], currentHomeGKColor[2]));
			}
		}
		else
        {
			if (!isSettingGKApp)
			{
				awayTeamStyleComboBox.gameObject.SetActive(true);
				awayTeamStyleComboBox.SetCallback(JerseyStyleSelected);
				awayTeamStyleComboBox.StartJerseyComboBox(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2], GameObjectManager.GetOutterColor(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2]));
			}
			else
			{
				awayTeamStyleComboBox.gameObject.SetActive(true);
				awayTeamStyleComboBox.SetCallback(JerseyStyleSelected);
				awayTeamStyleComboBox.StartJerseyComboBox(currentAwayGKColor[0], currentAwayGKColor[1], currentAwayGKColor[2], GameObjectManager.GetOutterColor(currentAwayGKColor[0], currentAwayGKColor[1], currentAwayGKColor[2]));
			}
		}
		isJerseyComboBoxOpen = true;
		isComboHome = isHome;
	}

	public void CloseJerseyStyleComboBox()
	{
		comboBoxBlocker.SetActive(false);
		homeTeamStyleComboBox.gameObject.SetActive(false);
		awayTeamStyleComboBox.gameObject.SetActive(false);
	}

	/// <summary>
	/// Casts the chosen object to JERSEY_STYLE. Team mode also refreshes the appearance preview and
	/// the appearance box's jersey; goalkeeper mode changes only the team preview.
	/// </summary>
	public void JerseyStyleSelected(object jerseyValue)
	{
		if (isComboHome)
        {
			// Choose style based on selecting either GK mode or forwards mode
			if (!isSettingGKApp)
			{
				currentHomeJerseyStyle = (TeamModel.JERSEY_STYLE)jerseyValue;
				UpdateTeamPreview(true);
				UpdateAppearancePreview(true);
				UpdateAppearanceComboBoxJerseys(true);
			}
			else
            {
				currentHomeGKJerseyStyle = (TeamModel.JERSEY_STYLE)jerseyValue;
				UpdateTeamPreview(true);
			}

		}
		else
		{
			// Choose style based on selecting either GK mode or forwards mode
			if (!isSettingGKApp)
			{
				currentAwayJerseyStyle = (TeamModel.JERSEY_STYLE)jerseyValue;
				UpdateTeamPreview(false);
				UpdateAppearancePreview(false);
				UpdateAppearanceComboBoxJerseys(false);
			}
			else
			{
				currentAwayGKJerseyStyle = (TeamModel.JERSEY_STYLE)jerseyValue;
				UpdateTeamPreview(false);
			}
		}		
		CloseJerseyStyleComboBox();
	}

	public void JerseyRegisterCallback(bool hasRegistered)
    {
		if (hasRegistered)
		{
			// Needs to re-initialize combo boxes to render register change
			InitializeComboBoxes();
		}
	}

	public void UpdateJerseyComboBoxAppearances(TeamModel.APPEARANCE appearance, bool isHome)
    {
		if (isHome)
		{
			homeTeamStyleComboBox.UpdateJerseyAppearances(appearance);
		}
		else
		{
			awayTeamStyleComboBox.UpdateJerseyAppearances(appearance);
		}
	}

	void InitializeComboBoxes()
	{
		InitializeComboBox(homeTeamStyleComboBox);		
		InitializeComboBox(awayTeamStyleComboBox);

		wasComboBoxInitialized = true;
	}

	/// <summary>
	/// Calls ClearComboBox first, then adds styles in the order of
	/// GameObjectManager.m_JerseyStylesData, skipping PHOTO.
	/// </summary>
	void InitializeComboBox(JerseyComboBox comboBox)
	{
		comboBox.ClearComboBox();
		// Add every jersey style except photo
		for (int i = 0; i < GameObjectManager.m_JerseyStylesData.Length; i++)
		{
			TeamModel.JERSEY_STYLE style = GameObjectManager.m_JerseyStylesData[i].jerseyStyle;
			if (style == TeamModel.JERSEY_STYLE.PHOTO)
				continue;
			comboBox.AddObjectToComboBox(style);
		}

		isComboBoxComplete = true;						
	}

	/// <summary>
	/// Does nothing in goalkeeper mode, as this preview shows only team colors.
	/// </summary>
	void UpdateAppearancePreview(bool isHome)
	{
		if (isHome)
        {
			if (!isSettingGKApp)
			{
				homeAppearancePreview.SetAppearance(homeAppearance);
				homeAppearancePreview.SetJerseyStyle(currentHomeJerseyStyle);
				homeAppearancePreview.UpdateColors(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2], GameObjectManager.GetOutterColor(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2]));
			}
		}
		else
        {
			if (!isSettingGKApp)
			{
				awayAppearancePreview.SetAppearance(awayAppearance);
				awayAppearancePreview.SetJerseyStyle(currentAwayJerseyStyle);
				awayAppearancePreview.UpdateColors(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2], GameObjectManager.GetOutterColor(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2]));
			}
		}
	}
	    
    /// <summary>
    /// Pushes the side's jersey for the current mode into its appearance box and asks it to update
    /// its items.
    /// </summary>
    void UpdateAppearanceComboBoxJerseys(bool isHome)
    {
		if (isHome)
        {
			// Choose style based on selecting either GK mode or forwards mode
			if (!isSettingGKApp)
			{
				homeAppearanceComboBox.jerseyStyle = currentHomeJerseyStyle;
				homeAppearanceComboBox.UpdateJerseyStyles();
			}
			else
            {
				homeAppearanceComboBox.jerseyStyle = currentHomeGKJerseyStyle;
				homeAppearanceComboBox.UpdateJerseyStyles();
			}
		}
		else
        {
			// Choose style based on selecting either GK mode or forwards mode
			if (!isSettingGKApp)
			{
				awayAppearanceComboBox.jerseyStyle = currentAwayJerseyStyle;
				awayAppearanceComboBox.UpdateJerseyStyles();
			}
			else
			{
				awayAppearanceComboBox.jerseyStyle = currentAwayGKJerseyStyle;
				awayAppearanceComboBox.UpdateJerseyStyles();
			}
		}
	}

	public void AppearanceComboBoxClicked(bool isHome)
    {
		isJerseyComboBoxOpen = false;
		isAppearanceComboHome = isHome;
		OpenAppearanceComboBox(isHome);
    }

	/// <summary>
	/// Stores the appearance for the recorded side, refreshes both its previews and closes the box
	/// and blocker.
	/// </summary>
	public void AppearanceComboBoxSelectedCallback(object value)
	{
		if (isAppearanceComboHome)
        {
			homeAppearance = (TeamModel.APPEARANCE)value;
			homeAppearancePreview.SetAppearance(homeAppearance);
		}
		else
        {
			awayAppearance = (TeamModel.APPEARANCE)value;
			awayAppearancePreview.SetAppearance(awayAppearance);
		}
		UpdateAppearancePreview(isAppearanceComboHome);
		UpdateTeamPreview(isAppearanceComboHome);
		CloseAppearanceComboBox();
	}

	/// <summary>
	/// In goalkeeper mode no box opens, yet the blocker still turns on; clicking it then runs
	/// CloseAppearanceComboBox.
	/// </summary>
	void OpenAppearanceComboBox(bool isHome)
    {
		// Open diff combo boxes when appearance buttons clicked, only open if FWD team is selected while GK mode off 
		//(different appearances only applied to FWD and GK team only uses boca)
		if (isHome)
        {
			if (!isSettingGKApp)
			{
				homeAppearanceComboBox.jerseyStyle = currentHomeJerseyStyle;
				homeAppearanceComboBox.StartAppearanceComboBox(currentHomeColor[0], currentHomeColor[1], currentHomeColor[2], currentHomeJerseyStyle);
				homeAppearanceComboBox.gameObject.SetActive(isHome);
			}
		}
		else
        {
			if (!isSettingGKApp)
			{
				awayAppearanceComboBox.jerseyStyle = currentAwayJerseyStyle;
				awayAppearanceComboBox.StartAppearanceComboBox(currentAwayColor[0], currentAwayColor[1], currentAwayColor[2], currentAwayJerseyStyle);
				awayAppearanceComboBox.gameObject.SetActive(!isHome);
			}
		}

		comboBoxBlocker.SetActive(true);
    }

	void CloseAppearanceComboBox()
    {
		homeAppearanceComboBox.gameObject.SetActive(false);
		awayAppearanceComboBox.gameObject.SetActive(false);
		comboBoxBlocker.SetActive(false);
	}

	/// <summary>
	/// Adds every appearance key of GameObjectManager.m_AppearanceToGroup to both boxes in
	/// enumeration order; one callback serves both, told apart by isAppearanceComboHome.
	/// </summary>
	void InitializeAppearanceComboBoxes()
    {
		foreach (KeyValuePair<TeamModel.APPEARANCE, AppearanceGroup> pair in GameObjectManager.m_AppearanceToGroup)
		{
			homeAppearanceComboBox.AddObjectToComboBox(pair.Key);
			awayAppearanceComboBox.AddObjectToComboBox(pair.Key);
		}
		homeAppearanceComboBox.SetCallback(AppearanceComboBoxSelectedCallback);
		awayAppearanceComboBox.SetCallback(AppearanceComboBoxSelectedCallback);
	}

	/// <summary>
	/// Computes (scale - min) / delta in two steps on the slider. Example with min 0.5 and delta
	/// 1.5: scale 1.1 gives 0.6 / 1.5 = 0.4.
	/// </summary>
	void SetScaleSlider()
	{
		scaleSlider.normalizedValue = UserSettings.GetPurePlayerScale() - UserSettings.GetPlayerScaleMin();
		scaleSlider.normalizedValue /= UserSettings.GetPlayerScaleDelta();
	}

	/// <summary>
	/// Same mapping for UserSettings.Team2Scale.
	/// </summary>
	void SetTeam2Slider()
	{
		team2Slider.normalizedValue = UserSettings.Team2Scale - UserSettings.GetPlayerScaleMin();
		team2Slider.normalizedValue /= UserSettings.GetPlayerScaleDelta();
	}

	/// <summary>
	/// Same mapping for UserSettings.ItemScale.
	/// </summary>
	void SetItemSlider()
	{
		itemsSlider.normalizedValue = UserSettings.ItemScale - UserSettings.GetPlayerScaleMin();
		itemsSlider.normalizedValue /= UserSettings.GetPlayerScaleDelta();
	}

	public void ComboBoxBlockerClicked()
	{
		if (isJerseyComboBoxOpen) {
			CloseJerseyStyleComboBox();
        }
		else {
			CloseAppearanceComboBox();
        }		
	}

	/// <summary>
	/// Snapshot of one side's pending name, team colors, displayed logo texture and jersey; the
	/// sort order comes from the model captured by StartDialog.
	/// </summary>
	public TeamProperties GetTeamProperties(bool isHome)
    {
		TeamProperties properties = new TeamProperties();
		properties.colors = new Color[3];
		if (isHome)
        {
			properties.name = homeTeamNameInputField.text;
            for (int i = 0; i < 3; i++)
            {
				properties.colors[i] = currentHomeColor[i];
			}
			properties.logo = homeTeamLogo.sprite.texture;
			properties.order = homeTeamModel.m_TeamSort;
			properties.jerseyStyle = currentHomeJerseyStyle;
		}
        else
        {
			properties.name = awayTeamNameInputField.text;
			for (int i = 0; i < 3; i++)
			{
				properties.colors[i] = currentAwayColor[i];
			}
			properties.logo = awayTeamLogo.sprite.texture;
			properties.order = awayTeamModel.m_TeamSort;
			properties.jerseyStyle = currentAwayJerseyStyle;
		}
		return properties;
	}

	/// <summary>
	/// New three-element copy of the side's pending team colors, never the goalkeeper ones.
	/// </summary>
	public Color[] GetTeamColorsArray(bool isHome)
    {
		Color[] colors = new Color[3];
		for (int i = 0; i < 3; i++)
		{
			colors[i] = isHome ? currentHomeColor[i] : currentAwayColor[i];
		}
		return colors;
	}
}
