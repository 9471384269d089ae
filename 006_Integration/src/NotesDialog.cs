/*
 * Edits the notes attached to the current board view: free text, a four-corners text set, six
 * advanced fields and, on soccer boards, a checklist of taxonomy tags from a selectable repository
 * profile. StartDialog copies the board's values into the inputs and builds the tag list. OK
 * writes them back and marks the board edited only where something differs; Cancel just closes,
 * and both run the caller's callback. Tag indexes the current profile cannot show are held in
 * otherProfilesIndexes and appended on save, so switching profiles or hiding tags keeps them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Integration.API;
using UnityEngine;
using UnityEngine.UI;

public class NotesDialog : DefaultDialogController
{
	#region Constants
	/// <summary>
	/// Heights and offsets used by RepositionElements; each collapsed section's height is given
	/// back to the note input.
	/// </summary>
	private const float REGULAR_INPUT_HEIGHT = 305;
	private const float ADVANCED_NOTES_HEIGHT = 80;
	private const float TAXONOMIES_LINE_HEIGHT = 100;
	private const float ARROW_HEIGHT = 30;
	private const float TAXONOMIES_DEFAULT_Y = -180;
	/// <summary>
	/// More toggles than this turn on scrolling in the tag list; at or below it the scroll and its
	/// bar are switched off.
	/// </summary>
	private const int MIN_TAXONOMY_COUNT = 8;
	#endregion

	#region Delegates
	public delegate void NotesDialogCallback();
	#endregion

	#region Fields
	/// <summary>
	/// Run after the dialog closes, from both OK and Cancel; it may be null.
	/// </summary>
	public NotesDialogCallback callback;

	public InputField noteInputField;

	/// <summary>
	/// The four-corners panel takes the note input's place and is sized with it in
	/// RepositionElements.
	/// </summary>
	[Header("Four Corners")]
	public RectTransform fourConersBG;
	public Text notesButtonText;
	public InputField fc1;
	public InputField fc2;
	public InputField fc3;
	public InputField fc4;
	public GameObject fourCornersButton;

	[Header("Advanced Notes")]
	public GameObject advancedGrid;
	public RectTransform advancedButtonImage;

	/// <summary>
	/// Found by child name in Initialize, so they are null until that runs.
	/// </summary>
	private InputField advPlayers;
	private InputField advSpace;
	private InputField advIntensity;
	private InputField advTime;
	private InputField advRest;
	private InputField advRepetitions;

	/// <summary>
	/// Starts false, so the advanced grid begins collapsed once Initialize applies it.
	/// </summary>
	private bool showAdvanced;

	[Header("Taxonomies")]
	public RectTransform taxonomiesParent;
	public RectTransform taxonomiesToggleArrow;
	public GameObject addTaxonomyButton;
	public ScrollRect taxonomiesScroll;
	public Toggle taxonomyPrefab;

	/// <summary>
	/// Toggle pool reused across builds; it only grows, and toggles past the current tag count are
	/// hidden.
	/// </summary>
	private List<Toggle> taxonomyTogglesList = new List<Toggle>();
	/// <summary>
	/// Maps only the toggles in use to their tags; hidden pool entries are absent, which is why the
	/// selection queries filter on ContainsKey.
	/// </summary>
	private Dictionary<Toggle, Taxonomy> toggleToTaxonomyDict = new Dictionary<Toggle, Taxonomy>();
	private bool showTaxonomies;

	public RepositoryCombobox profilesCombobox;
	public GameObject profilesComboboxButton;

	/// <summary>
	/// Kept across openings; the default profile is fetched only while this is still null.
	/// </summary>
	private IRepositoryProvider currentProvider;
	/// <summary>
	/// Active indexes the current profile could not turn into tags (on non-soccer boards, all of
	/// them); SetTaxonomies appends them to the saved array.
	/// </summary>
	private int[] otherProfilesIndexes;
	#endregion

	#region Initialization
	/// <summary>
	/// Must run before StartDialog, whose SetTexts writes to the advanced inputs found here; it
	/// also empties the tag list.
	/// </summary>
	public void Initialize()
	{
		advPlayers = advancedGrid.transform.Find("Players Input").GetComponent<InputField>();
		advSpace = advancedGrid.transform.Find("Space Input").GetComponent<InputField>();
		advIntensity = advancedGrid.transform.Find("Intensity Input").GetComponent<InputField>();
		advTime = advancedGrid.transform.Find("Time Input").GetComponent<InputField>();
		advRest = advancedGrid.transform.Find("Rest Input").GetComponent<InputField>();
		advRepetitions = advancedGrid.transform.Find("Repetitions Input").GetComponent<InputField>();

		ShowAdvancedInputs(showAdvanced);
		ClearTaxonomies();
	}
	#endregion

	#region Start/Close
	public void StartDialog(NotesDialogCallback dialogCallback)
	{
		GoogleAnalyticsHelper.LogEvent ("NotesOpen");

		callback = dialogCallback;

		// Texts are loaded before the tag list is built, and the four-corners panel is hidden so
		// each opening starts on the plain note.
		SetTexts();
		ShowFourCorners(false);

		if (currentProvider == null)
			currentProvider = TPediaSettings.GetDefaultTpediaProfile();

		InitializeProfilesComboBox();
		InitTaxonomies();
	}

	private void InitializeProfilesComboBox()
	{
		profilesCombobox.SetRepositories(currentProvider);
		profilesCombobox.CloseCombobox();
	}

	/// <summary>
	/// Non-provider values and reselecting the current provider are ignored; otherwise the list is
	/// rebuilt for the new profile, keeping the checked tags.
	/// </summary>
	public void ProviderSelected(object value)
	{
		if (value is IRepositoryProvider && value as IRepositoryProvider != currentProvider)
		{
			currentProvider = value as IRepositoryProvider;
			RefreshTaxonomies();
		}
	}

	private void InitTaxonomies()
	{
		ClearTaxonomies();
		// Only soccer boards show the tag section, and it opens collapsed.
		if(BoardManager.m_CurrentSport == SportModel.SOCCER)
		{
			BuildTaxonomiesList(BoardManager.m_CurrentBoardView.m_ActiveTaxonomyIndexes);
			ShowTaxonomies(false);
			taxonomiesParent.gameObject.SetActive(true);
			RepositionElements();
		}
		else
		{
			// The tags are hidden here, so the board's own indexes are kept aside and saving leaves them.
			otherProfilesIndexes = BoardManager.m_CurrentBoardView.m_ActiveTaxonomyIndexes;
			taxonomiesParent.gameObject.SetActive(false);
		}
	}

	private void SetTexts()
	{
		// Null board fields become empty strings so the inputs never hold null.
		noteInputField.text = GetNotesText();
		advPlayers.text = BoardManager.m_CurrentBoardView.m_NotesPlayers ?? "";
		advSpace.text = BoardManager.m_CurrentBoardView.m_NotesSpace ?? "";
		advIntensity.text = BoardManager.m_CurrentBoardView.m_NotesIntensity ?? "";
		advTime.text = BoardManager.m_CurrentBoardView.m_NotesTime ?? "";
		advRest.text = BoardManager.m_CurrentBoardView.m_NotesRest ?? "";
		advRepetitions.text = BoardManager.m_CurrentBoardView.m_NotesRepetition ?? "";
		fc1.text = BoardManager.m_CurrentBoardView.m_FC1 ?? "";
		fc2.text = BoardManager.m_CurrentBoardView.m_FC2 ?? "";
		fc3.text = BoardManager.m_CurrentBoardView.m_FC3 ?? "";
		fc4.text = BoardManager.m_CurrentBoardView.m_FC4 ?? "";
	}

	public void CloseDialog()
	{
		DialogController.Instance.CloseNotesDialog();
		if (callback != null)
		{
			callback();
		}
	}

	public override void OkButtonClicked()
	{
		SetTaxonomies();
		SetNotesText(noteInputField.text);
		CloseDialog();
	}

	public override void CancelButtonClicked()
	{
		CloseDialog();
	}

	public void OnFourCornersPressed()
	{
		// Works as a switch: while the note input is visible the four-corners panel replaces it,
		// otherwise the note comes back.
		ShowFourCorners(noteInputField.isActiveAndEnabled);
	}

	private void ShowFourCorners(bool show)
	{
		noteInputField.gameObject.SetActive(!show);
		fourConersBG.gameObject.SetActive(show);

		// The button text is white while the four-corners panel is showing and grey on the plain
		// note.
		notesButtonText.color = show ? Color.white : Color.grey;
	}

	public void VideosButtonClicked()
	{
		DialogController.Instance.OpenVideoDialog();
	}
	#endregion

	#region Get/Set Variables

	private string GetNotesText()
	{
		return BoardManager.m_CurrentBoardView.m_BoardComments ?? "";
	}

	private void SetNotesText(string notesString)
	{
		var oldNotes = BoardManager.m_CurrentBoardView.m_BoardComments;
		// Each group is compared before it is written, so the board is marked edited only on a
		// difference.
		if (notesString != oldNotes)
			BoardManager.SetEdited(true);

		BoardManager.m_CurrentBoardView.m_BoardComments = notesString;

		bool advTextChanged = advPlayers.text != BoardManager.m_CurrentBoardView.m_NotesPlayers
		                      || advSpace.text != BoardManager.m_CurrentBoardView.m_NotesSpace
		                      || advIntensity.text != BoardManager.m_CurrentBoardView.m_NotesIntensity
		                      || advRest.text != BoardManager.m_CurrentBoardView.m_NotesRest
		                      || advRepetitions.text != BoardManager.m_CurrentBoardView.m_NotesRepetition
		                      || advTime.text != BoardManager.m_CurrentBoardView.m_NotesTime ||
		                      fc1.text != BoardManager.m_CurrentBoardView.m_FC1 ||
		                      fc2.text != BoardManager.m_CurrentBoardView.m_FC2 ||
		                      fc3.text != BoardManager.m_CurrentBoardView.m_FC3 ||
		                      fc4.text != BoardManager.m_CurrentBoardView.m_FC4;
		if (advTextChanged)
			BoardManager.SetEdited(true);

		// All fields are written back after the checks, whether or not they changed.
		BoardManager.m_CurrentBoardView.m_NotesPlayers = advPlayers.text;
		BoardManager.m_CurrentBoardView.m_NotesSpace = advSpace.text;
		BoardManager.m_CurrentBoardView.m_NotesIntensity = advIntensity.text;
		BoardManager.m_CurrentBoardView.m_NotesTime = advTime.text;
		BoardManager.m_CurrentBoardView.m_NotesRest = advRest.text;
		BoardManager.m_CurrentBoardView.m_NotesRepetition = advRepetitions.text;
		BoardManager.m_CurrentBoardView.m_FC1 = fc1.text;
		BoardManager.m_CurrentBoardView.m_FC2 = fc2.text;
		BoardManager.m_CurrentBoardView.m_FC3 = fc3.text;
		BoardManager.m_CurrentBoardView.m_FC4 = fc4.text;
	}
	#endregion

	#region Position Elements
	private void RepositionElements()
	{
		// The tag section sits at -180 with the advanced grid open and at -100 when it is
		// collapsed, moving up by the grid's 80 units.
		taxonomiesParent.SetAnchoredPositionY(showAdvanced ? TAXONOMIES_DEFAULT_Y : TAXONOMIES_DEFAULT_Y + ADVANCED_NOTES_HEIGHT);

		// Set input height
		var sizeDelta = noteInputField.image.rectTransform.sizeDelta;

		// Example: advanced closed, tags closed and arrow active give 305 + 80 + 100 = 485; all
		// open gives 305. The arrow is inactive in hierarchy when the whole tag section is hidden,
		// as on non-soccer boards, which adds another 30.
		sizeDelta.y = REGULAR_INPUT_HEIGHT;

		if (!showAdvanced)
			sizeDelta.y += ADVANCED_NOTES_HEIGHT;

		if (!showTaxonomies)
			sizeDelta.y += TAXONOMIES_LINE_HEIGHT;

		if (!taxonomiesToggleArrow.gameObject.activeInHierarchy)
			sizeDelta.y += ARROW_HEIGHT;

		noteInputField.image.rectTransform.sizeDelta = sizeDelta;
		// The four-corners panel always matches the note input's height, so swapping between them
		// keeps the layout.
		fourConersBG.sizeDelta = sizeDelta;

		var textRect = noteInputField.textComponent.rectTransform;
		var textDelta = textRect.sizeDelta;
		// The text area is sized in its own scaled space, minus 20: 485 with a y scale of 0.5
		// gives 970 - 20 = 950.
		textDelta.y = sizeDelta.y / textRect.localScale.y;
		textDelta.y -= 20;
		textRect.sizeDelta = textDelta;
	}
	#endregion

	#region Advanced Notes
	public void OnShowAdvancedClicked()
	{
		ShowAdvancedInputs(!showAdvanced);
	}

	private void ShowAdvancedInputs(bool show)
	{
		showAdvanced = show;
		// The expander arrow sits at 0 degrees while open and at 90 while closed.
		Vector3 euler = new Vector3(0, 0, showAdvanced ? 0 : 90);
		advancedButtonImage.localEulerAngles = euler;

		advancedGrid.SetActive(showAdvanced);

		RepositionElements();
	}
	#endregion

	#region Taxonomies
	private void SetTaxonomies()
	{
		// Checked tags are read only from toggles in the dictionary, so hidden pool entries never
		// count.
		List<Taxonomy> selected = taxonomyTogglesList.Where(t => t.isOn && toggleToTaxonomyDict.ContainsKey(t)).Select(t => toggleToTaxonomyDict[t]).ToList();

		int[] taxonomyIndexes = BoardManager.m_TaxonomyManager.ConvertTaxonomyListToTaxonomyIndexes(selected);
		// Indexes from other profiles are appended after the current ones: selected [3, 7] and
		// kept [12] save as [3, 7, 12].
		if (otherProfilesIndexes != null && otherProfilesIndexes.Length != 0)
		{
			// A null conversion result counts as length 0, so only the kept indexes are copied.
			int length = taxonomyIndexes?.Length ?? 0;
			int[] mergedIndexes = new int[length + otherProfilesIndexes.Length];
			if (taxonomyIndexes != null)
				Array.Copy(taxonomyIndexes, mergedIndexes, length);
			Array.Copy(otherProfilesIndexes, 0, mergedIndexes, length, otherProfilesIndexes.Length);
			taxonomyIndexes = mergedIndexes;
		}

		bool changedTaxonomies;
		var prevIndexes = BoardManager.m_CurrentBoardView.m_ActiveTaxonomyIndexes;
		// The comparison is order-sensitive: null to non-null, a length change or any differing
		// position marks the board edited, while null to null does not.
		if (prevIndexes == null)
			changedTaxonomies = taxonomyIndexes != null;
		else if (taxonomyIndexes == null || taxonomyIndexes.Length != prevIndexes.Length)
			changedTaxonomies = true;
		else
			changedTaxonomies = !taxonomyIndexes.SequenceEqual(prevIndexes);

		BoardManager.m_CurrentBoardView.m_ActiveTaxonomyIndexes = taxonomyIndexes;
		if(changedTaxonomies)
		{
			BoardManager.SetEdited(true);
		}
	}

	/// <summary>
	/// Refreshes the taxonomies when the current provider changes.
	/// </summary>
	private void RefreshTaxonomies()
	{
		// Current checks are captured before ClearTaxonomies destroys the toggles.
		List<Taxonomy> selected = taxonomyTogglesList.Where(t => t.isOn && toggleToTaxonomyDict.ContainsKey(t)).Select(t => toggleToTaxonomyDict[t]).ToList();

		int[] taxonomyIndexes = BoardManager.m_TaxonomyManager.ConvertTaxonomyListToTaxonomyIndexes(selected);
		var taxonomyIndexesWithOtherProfiles = taxonomyIndexes;

		// Both parts are merged into one array so BuildTaxonomiesList can split them again against
		// the new provider; if both are empty, the unmerged result is passed through.
		int mergedCount = otherProfilesIndexes?.Length ?? 0;
		mergedCount += taxonomyIndexes?.Length ?? 0;

		if (mergedCount > 0)
		{
			int count = 0;
			taxonomyIndexesWithOtherProfiles = new int[mergedCount];
			if (taxonomyIndexes != null && taxonomyIndexes.Length > 0)
			{
				taxonomyIndexes.CopyTo(taxonomyIndexesWithOtherProfiles, count);
				count += taxonomyIndexes.Length;
			}
			if (otherProfilesIndexes != null && otherProfilesIndexes.Length > 0)
			{
				otherProfilesIndexes.CopyTo(taxonomyIndexesWithOtherProfiles, count);
			}
		}

		ClearTaxonomies();
		BuildTaxonomiesList(taxonomyIndexesWithOtherProfiles);
	}

	private void ClearTaxonomies()
	{
		// Children are destroyed from the end, and the list and dictionary are emptied so the next
		// build instantiates a fresh pool.
		for (int i = taxonomiesScroll.content.childCount - 1; i >= 0; i--)
		{
			Destroy(taxonomiesScroll.content.GetChild(i).gameObject);
		}

		taxonomyTogglesList.Clear();
		toggleToTaxonomyDict.Clear();
	}

	/// <summary>
	/// Builds the taxonomies list with the current provider.
	/// </summary>
	/// <param name="activeTaxonomiesIndexes">Indexes of taxonomies to be checked</param>
	public void BuildTaxonomiesList(int[] activeTaxonomiesIndexes)
	{
		// The default profile on a soccer board converts at once after a refresh; the out argument
		// replaces otherProfilesIndexes with the indexes that profile has no tag for.
		if (currentProvider.isDefaultProfile() && BoardManager.m_CurrentSport == SportModel.SOCCER)
		{
			BoardManager.m_TaxonomyManager.RefreshIfNecessary();
			var activeTaxonomiesList = BoardManager.m_TaxonomyManager.ConvertTaxonomyIndexesToTaxonomyList(currentProvider, activeTaxonomiesIndexes, out otherProfilesIndexes);
			if (activeTaxonomiesList != null)
			{
				// The converted list serves both as the tags to show and as the set to check.
				BuildTaxonomiesList(PrepareTaxonomiesList(activeTaxonomiesList), activeTaxonomiesList);
			}
		}
		else
		{
			// Until the fetch succeeds, every active index is kept aside so saving does not drop it.
			otherProfilesIndexes = activeTaxonomiesIndexes;
			// The callback builds toggles only on success; on failure none are built and every
			// index stays in otherProfilesIndexes.
			BoardManager.m_TaxonomyManager.GetTaxonomiesForProfile(
				currentProvider,
				(success, taxonomy) =>
				{
					if (success)
					{
						var activeTaxonomiesList = BoardManager.m_TaxonomyManager.ConvertTaxonomyIndexesToTaxonomyList(currentProvider, activeTaxonomiesIndexes, out otherProfilesIndexes);
						if (activeTaxonomiesList != null)
						{
							BuildTaxonomiesList(PrepareTaxonomiesList(activeTaxonomiesList), activeTaxonomiesList);
						}
					}
				}, true, false);
		}
	}

	/// <summary>
	/// Entry point for callers that already hold Taxonomy objects; the same list is shown and
	/// checked.
	/// </summary>
	public void BuildTaxonomiesList(List<Taxonomy> activeTaxonomiesList)
	{
		BuildTaxonomiesList(PrepareTaxonomiesList(activeTaxonomiesList), activeTaxonomiesList);
	}

	/// <summary>
	/// Builds the taxonomies list from a provider. This can be used for SOCCER or other sports.
	/// </summary>
	/// <param name="taxonomyList">Taxonomies to fill up the scroll list.</param>
	/// <param name="activeTaxonomiesList">Taxonomies to check as active in the UI list.</param>
	private void BuildTaxonomiesList(List<Taxonomy> taxonomyList, List<Taxonomy> activeTaxonomiesList)
	{
		// Works on a copy of the list, and a null list becomes an empty one.
		List<Taxonomy> taxonomies = PrepareTaxonomiesList(taxonomyList);

		int taxonomyCount = taxonomies?.Count ?? 0;

		// The dictionary pairs toggle i with tag i on every build. Example: with 10 pooled toggles
		// and 6 tags, toggles 6 to 9 are hidden; with 12 tags, two new toggles are created.
		toggleToTaxonomyDict.Clear();

		// disable or add buttons
		if (taxonomyCount < taxonomyTogglesList.Count)
		{
			// disable extra buttons in the persistent list
			for (int i = taxonomyCount; i < taxonomyTogglesList.Count; i++)
			{
				taxonomyTogglesList[i].gameObject.SetActive(false);
			}
		}
		else if (taxonomyCount > taxonomyTogglesList.Count)
		{
			// instantiate new taxonomy buttons
			for (int i = taxonomyTogglesList.Count; i < taxonomyCount; i++)
			{
				Toggle taxonomyToggle = Instantiate(taxonomyPrefab);
				// SetParent with false keeps the prefab's local layout rather than its world
				// position, and the scale is then reset to 1.
				taxonomyToggle.gameObject.transform.SetParent(taxonomiesScroll.content, false);
				// Links the new toggle's VerticalScrollItem to the tag scroll's object.
				taxonomyToggle.gameObject.GetComponent<VerticalScrollItem>().parentScrollRect =
					taxonomiesScroll.gameObject;
				taxonomyToggle.transform.localScale = new Vector3(1f, 1f, 1f);
				taxonomyTogglesList.Add(taxonomyToggle);
			}
		}

		// setup all the buttons
		for (int i = 0; i < taxonomyCount; i++)
		{
			toggleToTaxonomyDict.Add(taxonomyTogglesList[i], taxonomies[i]);
			taxonomyTogglesList[i].GetComponentInChildren<Text>(true).text = taxonomies[i].tag;
			taxonomyTogglesList[i].gameObject.SetActive(true);
			// A toggle is checked when its tag is in the active list, judged by the Taxonomy
			// type's equality.
			taxonomyTogglesList[i].isOn = activeTaxonomiesList.Contains(taxonomies[i]);
		}

		// Each rebuild scrolls back to the top.
		taxonomiesScroll.verticalNormalizedPosition = 1;

		// Above MIN_TAXONOMY_COUNT the scroll and its bar are enabled at once; otherwise
		// WaitToDisableScroll switches them off at the end of the frame.
		if (taxonomyCount > MIN_TAXONOMY_COUNT)
		{
			taxonomiesScroll.enabled = true;
			taxonomiesScroll.verticalScrollbar.gameObject.SetActive(true);
		}
		else
		{
			// hide scrollbar if there is no need to scroll
			StartCoroutine(WaitToDisableScroll(taxonomiesScroll));
		}
	}

	private IEnumerator WaitToDisableScroll(ScrollRect scroll)
	{
		yield return new WaitForEndOfFrame();
		scroll.enabled = false;
		scroll.verticalScrollbar.gameObject.SetActive(false);
	}

	private List<Taxonomy> PrepareTaxonomiesList(List<Taxonomy> activeTaxonomiesList)
	{
		// Returns a new list every time, empty for null input, so callers can count and index it
		// without null checks.
		int taxonomyCount = activeTaxonomiesList?.Count ?? 0;

		var taxonomies = new List<Taxonomy>();
		if (activeTaxonomiesList != null)
		{
			Taxonomy[] taxonomiesArray = new Taxonomy[taxonomyCount];
			activeTaxonomiesList.CopyTo(taxonomiesArray);
			taxonomies = taxonomiesArray.ToList();
		}
		return taxonomies;
	}

	/// <summary>
	/// Shows or hides taxonomies.
	/// </summary>
	public void ShowTaxonomiesClicked()
	{
		ShowTaxonomies(!showTaxonomies);
	}

	private void ShowTaxonomies(bool show)
	{
		// The profile picker shows only with the section open and when the combobox has more than
		// one item.
		profilesComboboxButton.gameObject.SetActive(show && profilesCombobox.hasMoreThanOneItem);
		showTaxonomies = show;
		Vector3 euler = taxonomiesToggleArrow.transform.localEulerAngles;
		euler.z = showTaxonomies ? 0 : 90;
		taxonomiesToggleArrow.transform.localEulerAngles = euler;
		taxonomiesScroll.transform.parent.gameObject.SetActive(show);
		addTaxonomyButton.SetActive(showTaxonomies);
		// The new section state changes the note height, so the layout is recomputed.
		RepositionElements();
	}

	public void AddTaxonomyButtonClicked()
	{
		var selected = taxonomyTogglesList
			.Where(t => t.isOn && toggleToTaxonomyDict.ContainsKey(t))
			.Select(t => toggleToTaxonomyDict[t]);

		// The taxonomies dialog receives the checked tags and the current provider; the two nulls
		// are passed as they stand.
		DialogController.Instance.OpenTaxonomiesDialog(selected.ToArray(), null, null, currentProvider);
	}
	#endregion
}
