/*
 * Drives a Unity roster dialog that edits one team's players as rows in a scroll list, with
 * pending changes held on the rows until they are applied. StartDialog picks the home or away team
 * and calls BuildRoster, which fills pooled rows from the team model in its stored sort order. Row
 * edits, removals, additions, sorting and substitutions change only the rows and the
 * removedPlayersList until OkButtonClicked calls ApplyModifications, which writes them into the
 * models and boards. Rows past the active count are hidden and kept at the tail of playerList and
 * of the grid for reuse. A shared TabListener and a position combo box serve every row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using System.Linq;

/// <summary>
/// Initialize must run first, because it caches the grid, sets up the TabListener and creates the
/// pooled rows that the other methods index into.
/// </summary>
public class RosterConfigDialog : DefaultDialogController
{
    /// <summary>
    /// Invoked when the dialog closes through OK or Cancel, after any changes have been applied.
    /// </summary>
    public delegate void RosterConfigCallback();

    /// <summary>
    /// Rows in display order; each row's index field matches its list position, and the last
    /// inactivePlayers entries are hidden rows kept for reuse.
    /// </summary>
    public List<RosterScrollItem> playerList = new List<RosterScrollItem>();
    /// <summary>
    /// Players removed in the dialog, held here until ApplyModifications takes them off every
    /// board; Cancel discards them.
    /// </summary>
    public List<PlayerModel> removedPlayersList = new List<PlayerModel>();

    public RosterConfigCallback callback;

    public ScrollRect playerRect;
    public Scrollbar scrollBar;
    private Transform playerGrid;

    public TextComboBox positionsComboBox;
    public GameObject comboBoxClickBlocker;
    /// <summary>
    /// Row index that opened the combo box, read by ComboBoxClickCallback to tell which row gets
    /// the chosen position.
    /// </summary>
    private int comboBoxCalledInt;

    public RosterScrollItem playerPrefab;
    /// <summary>
    /// Count of hidden rows at the tail of playerList, so the active count is playerList.Count
    /// minus this value.
    /// </summary>
    public int inactivePlayers = 0;
    public string[] playerPositions;

    [Header("Sorting")]
    public Image nameArrow;
    public Image numberArrow;
    public Image positionArrow;
    public Color enabledColor = Color.white;
    public Color disabledColor;
    /// <summary>
    /// Starts from the team model's stored sorting in BuildRoster; ApplyModifications writes it
    /// back whenever changes are applied.
    /// </summary>
    private TeamModel.SORTING currentSorting = TeamModel.SORTING.position;

    /// <summary>
    /// Team settings as returned by the team settings dialog; CreateModifiedTeamModel reads colors
    /// at indexes 0 to 2, so the array needs at least three entries.
    /// </summary>
    public struct TeamProperties
    {
        public string name;
        public Color[] colors;
        public Texture2D logo;
        public int[] order;
        public TeamModel.JERSEY_STYLE jerseyStyle;
    }

    /// <summary>
    /// Chooses which of the two current team models, team views and board lists the dialog reads
    /// and writes: team 1 when true, team 2 otherwise.
    /// </summary>
    public bool isHomeTeam
    {
        get;
        private set;
    }

    private TeamRosterMenu rosterContoller;
    private TabListener tabListener;
    private DualButton addButton;
    /// <summary>
    /// Set once the advanced record dialog has been opened; only then does ApplyModifications copy
    /// the rows' advanced properties into the models.
    /// </summary>
    private bool openedAdvanced = false;
    private bool changedPhoto = false;
    /// <summary>
    /// Set by a substitution so that ApplyModifications reselects the current board and redraws the
    /// swapped players.
    /// </summary>
    private bool forceCurrentBoardRefresh = false;

    private GameObject background;

    private bool previousConnectorShow;

    /// <summary>
    /// Cached world corners of the scroll viewport, filled in StartDialog and compared in
    /// SelectionCallback.
    /// </summary>
    Vector3[] scrollRectWorldCorners;

    public void Initialize()
    {
        // The row pool is sized for the larger team, so switching between home and away mostly
        // reuses rows instead of creating new ones.
        int team1Count = BoardManager.m_CurrentTeam1Model.m_PlayerModelList.Count;
        int team2Count = BoardManager.m_CurrentTeam2Model.m_PlayerModelList.Count;

        int maxIndex = (team1Count >= team2Count ? team1Count : team2Count);

        playerGrid = playerRect.content;
        // SetTabListener must come before ClearRoster, which clears the listener and would
        // otherwise find no listener to clear.
        SetTabListener();
        ClearRoster();
        BuildGenericRoster(maxIndex);

        rosterContoller = FindObjectOfType<TeamRosterMenu>();

        InitializePositions();
        InitializePositionsComboBox();
        addButton = transform.Find("Background/Add Player Button").GetComponent<DualButton>();

        // On a language change only the position table is reloaded; the combo box entries are
        // rebuilt separately through UpdateLanguage.
        DravatiaManager.OnLanguageSet += DravatiaManager_OnLanguageSet;
    }

    private void DravatiaManager_OnLanguageSet()
    {
        SportsPositions.LoadPositions();
    }

    public void UpdateLanguage()
    {
        UpdateComboBoxLanguage();
    }

    private void InitializePositions()
    {
        // The position names come from a table picked by the current sport's enum value.
        playerPositions = SportsPositions.SPORTS_POSITIONS[(int)BoardManager.m_CurrentSport];
    }

    private void InitializePositionsComboBox()
    {
        for (int i = 0; i < playerPositions.Length; i++)
        {
            // Each entry's value is its index in playerPositions, which later becomes the row's
            // position.
            positionsComboBox.AddObjectToComboBox(i, playerPositions[i], -1);
        }

        // The resting local position of the item container is saved so StartComboBox can restore
        // it after flipping the box.
        positionsComboBox.initialPosition = positionsComboBox.comboObjectsParent.transform.localPosition;
    }

    private void UpdateComboBoxLanguage()
    {
        // Entries are removed first so that rebuilding in the new language does not add a second
        // set.
        positionsComboBox.ClearComboBox();

        InitializePositions();
        InitializePositionsComboBox();
    }

    public void StartComboBox(int rosterItemIndex, Vector3 position)
    {
        positionsComboBox.gameObject.SetActive(true);
        positionsComboBox.transform.position = position;

        RectTransform rTransform = positionsComboBox.GetComponent<RectTransform>();
        // When the box would reach below the bottom of the screen, it opens upward instead; for
        // example an anchor at screen y 120 with a 300-high box gives 120 - 300 < 0, so it flips.
        if (UIUtils.uiCamera.WorldToScreenPoint(position).y - rTransform.rect.height < 0)
        {
            // The item container is detached before the box's y scale is negated and then
            // reattached with its world transform kept, so only the frame flips and the items
            // still read upright.
            positionsComboBox.comboObjectsParent.transform.SetParent(null);

            Vector3 localScale = positionsComboBox.transform.localScale;
            positionsComboBox.transform.localScale = new Vector3(localScale.x, -localScale.y, localScale.z);

            positionsComboBox.comboObjectsParent.transform.SetParent(positionsComboBox.comboScroll.transform, true);
            positionsComboBox.comboObjectsParent.transform.localPosition = positionsComboBox.initialPosition;

            // In the flipped box the first entry sits next to the anchor, so the scrollbar is
            // reversed and the list starts at that end.
            positionsComboBox.comboScroll.verticalScrollbar.direction = Scrollbar.Direction.TopToBottom;
            positionsComboBox.comboScroll.verticalNormalizedPosition = 0;
        }
        else
        {
            positionsComboBox.comboScroll.verticalScrollbar.direction = Scrollbar.Direction.BottomToTop;
            positionsComboBox.comboScroll.verticalNormalizedPosition = 1;
        }

        comboBoxClickBlocker.SetActive(true);
        positionsComboBox.SetCallback(ComboBoxClickCallback);
        comboBoxCalledInt = rosterItemIndex;

        // Stops the roster's scroll inertia so the row under the open box stays put.
        playerRect.StopMovement();
    }

    public void ComboBoxClickCallback(object value, string itemText)
    {
        // The combo value is the index that InitializePositionsComboBox stored for the entry.
        playerList[comboBoxCalledInt].PositionSelected(itemText, (int)value);
        CloseComboBox();
    }

    public void CloseComboBox()
    {
        positionsComboBox.gameObject.SetActive(false);
        comboBoxClickBlocker.SetActive(false);

        // A negative y scale means StartComboBox flipped the box; the same detach, rescale and
        // reattach steps undo it so the next opening starts upright.
        if (positionsComboBox.transform.localScale.y < 0)
        {
            positionsComboBox.comboObjectsParent.transform.SetParent(null);

            Vector3 localScale = positionsComboBox.transform.localScale;
            positionsComboBox.transform.localScale = new Vector3(localScale.x, Mathf.Abs(localScale.y), localScale.z);

            positionsComboBox.comboObjectsParent.transform.SetParent(positionsComboBox.comboScroll.transform, true);
        }
    }

    private void ClearRoster()
    {
        playerList.Clear();
        tabListener.Clear();

        // Destroys children from the last one back, so the child indexes still to be visited are
        // not shifted by earlier removals.
        for (int i = playerGrid.childCount - 1; i >= 0; i--)
        {
            Destroy(playerGrid.GetChild(i).gameObject);
        }

        // Every row is gone now, so no hidden rows remain.
        inactivePlayers = 0;
    }

    private void BuildGenericRoster(int playerCount)
    {
        RosterScrollItem item;
        // Row i gets index i and a place in the tab order, matching its position in playerList.
        for (int i = 0; i < playerCount; i++)
        {
            item = InstantiateNewRosterItem();
            item.index = i;
            playerList.Add(item);

            AddToTabListener(item);
        }
    }

    private RosterScrollItem InstantiateNewRosterItem()
    {
        RosterScrollItem newObject = Instantiate(playerPrefab);
        newObject.SetParentScroll(playerRect.gameObject);
        newObject.rosterConfigDialog = this;
        newObject.transform.SetParent(playerGrid, false);

        return newObject;
    }

    public void BuildRoster(bool isHome)
    {
        TeamModel model = null;
        if (isHome) model = BoardManager.m_CurrentTeam1Model;
        else model = BoardManager.m_CurrentTeam2Model;

        ClearRoster();
        // Creates exactly one row for each player after ClearRoster, so the reuse branches below
        // only run when the list and the count differ.
        BuildGenericRoster((isHome ? BoardManager.m_CurrentTeam1Model.m_PlayerModelList.Count : BoardManager.m_CurrentTeam2Model.m_PlayerModelList.Count));
        currentSorting = model.m_TeamSorting;

        for (int i = 0; i < model.m_PlayerModelList.Count; i++)
        {
            // Adds a row when the list is shorter than the team.
            if (i >= playerList.Count)
            {
                RosterScrollItem item = InstantiateNewRosterItem();
                item.index = i;
                playerList.Add(item);
                AddToTabListener(item);
            }

            // A hidden tail row that is needed again is shown, taken off the hidden count and put
            // back in the tab order.
            if (i >= (playerList.Count - inactivePlayers))
            {
                playerList[i].gameObject.SetActive(true);
                inactivePlayers--;

                AddToTabListener(playerList[i]);
            }

            // m_TeamSort maps display row to player index, so with m_TeamSort {2, 0, 1} row 0
            // shows the third player in m_PlayerModelList.
            playerList[i].SetPlayerModel(model.m_PlayerModelList[model.m_TeamSort[i]]);
            playerList[i].isModified = false;
            playerList[i].wasAdded = false;
        }

        // Rows past the team size that are still shown are hidden from the back, which keeps the
        // hidden rows a continuous tail.
        if (model.m_PlayerModelList.Count < (playerList.Count - inactivePlayers))
        {
            for (int i = playerList.Count - inactivePlayers - 1; i >= model.m_PlayerModelList.Count; i--)
            {
                playerList[i].gameObject.SetActive(false);
                playerList[i].SetPlayerModel(null);
                inactivePlayers++;

                RemoveFromTabListener(playerList[i]);
            }
        }

        if (model.m_PlayerModelList.Count < playerList.Count)
        {
            // Rows past the team size lose their model and flags, so ApplyModifications and Sort
            // treat them as empty.
            for (int i = model.m_PlayerModelList.Count; i < playerList.Count; i++)
            {
                playerList[i].SetPlayerModel(null);
                playerList[i].isModified = false;
                playerList[i].wasAdded = false;
            }
        }
    }

    public void RemovePlayerButtonClicked(int index)
    {
        // Refuses to remove the last visible row, so the roster always keeps at least one active
        // row.
        if (inactivePlayers + 1 == playerList.Count) return;

        playerList[index].gameObject.SetActive(false);
        // The model is only queued here; the boards keep the player until ApplyModifications.
        removedPlayersList.Add(playerList[index].itemPlayerModel);
        playerList[index].SetPlayerModel(null);
        inactivePlayers++;

        // Detaching and reattaching moves the row to the last sibling position, matching its move
        // to the end of playerList below.
        playerList[index].transform.SetParent(null);
        playerList[index].transform.SetParent(playerGrid);

        RosterScrollItem item = playerList[index];
        // The removed row goes to the tail and every row from index onward is renumbered. With 5
        // rows and 1 hidden, removing index 1 moves that row to index 4, renumbers rows 1 to 4 and
        // leaves 2 hidden.
        playerList.RemoveAt(index);
        playerList.Add(item);
        for (int i = index; i < playerList.Count; i++)
        {
            playerList[i].index = i;
        }

        // A row added in this session has its added flag cleared, so it is not treated as a new
        // player if it is reused.
        if (item.wasAdded)
        {
            item.SetPlayerModel(null);
            item.wasAdded = false;
        }

        RemoveFromTabListener(item);

        SetAddButtonState();
    }

    public void OnSubstitutePlayerClicked()
    {
        DialogController.Instance.OpenSubsitutionDialog(isHomeTeam, SubstitutionDialogCallback);
    }

    public void SubstitutionDialogCallback(PlayerModel[] selectedModels, bool allBoards)
    {
        // A substitution needs exactly two players, the pair to swap; anything else is ignored.
        if (selectedModels == null || selectedModels.Length != 2) return;

        if (allBoards)
        {
            // With allBoards set, the same swap is done on every regular and every animated board,
            // on the team view for this dialog's side.
            foreach (RegularBoardView boardView in BoardManager.m_BoardViewList)
            {
                TeamView teamView = (isHomeTeam ? boardView.m_TeamView1 : boardView.m_TeamView2);
                PlayerView playerView1 = (PlayerView)teamView.GetPlayerViewFromPlayerModel(selectedModels[0]);
                PlayerView playerView2 = (PlayerView)teamView.GetPlayerViewFromPlayerModel(selectedModels[1]);

                ReplacePlayers(boardView, teamView, playerView1, playerView2, selectedModels[0], selectedModels[1]);
            }
            foreach (AnimatedBoardView boardView in BoardManager.m_AnimationBoardViewList)
            {
                TeamView teamView = (isHomeTeam ? boardView.m_TeamView1 : boardView.m_TeamView2);
                PlayerView playerView1 = (PlayerView)teamView.GetPlayerViewFromPlayerModel(selectedModels[0]);
                PlayerView playerView2 = (PlayerView)teamView.GetPlayerViewFromPlayerModel(selectedModels[1]);

                ReplacePlayers(boardView, teamView, playerView1, playerView2, selectedModels[0], selectedModels[1]);
            }
        }
        else
        {
            TeamView teamView = (isHomeTeam ? BoardManager.m_CurrentBoardView.m_TeamView1 : BoardManager.m_CurrentBoardView.m_TeamView2);
            PlayerView playerView1 = (PlayerView)teamView.GetPlayerViewFromPlayerModel(selectedModels[0]);
            PlayerView playerView2 = (PlayerView)teamView.GetPlayerViewFromPlayerModel(selectedModels[1]);

            ReplacePlayers(BoardManager.m_CurrentBoardView, teamView, playerView1, playerView2, selectedModels[0], selectedModels[1]);
        }

        forceCurrentBoardRefresh = true;
    }

    /// <summary>
    /// Swaps two players on one board: each view takes the other's model, the views swap places in
    /// the team's list, and references by unique id are swapped as well.
    /// </summary>
    private static void ReplacePlayers(BoardView a_BoardView, TeamView tv, PlayerView a_PlayerView1, PlayerView a_PlayerView2, ObjectModel a_PlayerView1Model, PlayerModel a_PlayerView2Model)
    {
        a_PlayerView1.m_ObjectModel = a_PlayerView2Model;
        a_PlayerView2.m_ObjectModel = a_PlayerView1Model;

        // The indexes are read before either list slot is written, so each view lands in the slot
        // the other one held.
        int index1 = tv.m_PlayerViewList.IndexOf(a_PlayerView1);
        int index2 = tv.m_PlayerViewList.IndexOf(a_PlayerView2);

        tv.m_PlayerViewList[index1] = a_PlayerView2;
        tv.m_PlayerViewList[index2] = a_PlayerView1;

        // A fresh id serves as a temporary value for a three-step swap: A becomes T, B becomes A,
        // T becomes B. Renaming A to B directly would merge both players' references into one id.
        Guid tempguid = Guid.NewGuid();
        a_PlayerView1.m_AssociatedGameObject = GameObjectManager.GetGameObjectFromPlayerModel(a_PlayerView2Model);
        a_PlayerView2.m_AssociatedGameObject = GameObjectManager.GetGameObjectFromPlayerModel(a_PlayerView1Model);

        a_BoardView.m_Connectors.SwitchPlayerInAllConnectors(((PlayerModel)a_PlayerView1Model).m_UniqueId, tempguid);
        a_BoardView.m_Connectors.SwitchPlayerInAllConnectors(a_PlayerView2Model.m_UniqueId, ((PlayerModel)a_PlayerView1Model).m_UniqueId);
        a_BoardView.m_Connectors.SwitchPlayerInAllConnectors(tempguid, a_PlayerView2Model.m_UniqueId);

        // The same three-step swap is applied to the godfinger and trail collections on this
        // board.
        a_BoardView.m_Godfingers.SwitchPlayerInAllGodfingers(((PlayerModel)a_PlayerView1Model).m_UniqueId, tempguid);
        a_BoardView.m_Godfingers.SwitchPlayerInAllGodfingers(a_PlayerView2Model.m_UniqueId, ((PlayerModel)a_PlayerView1Model).m_UniqueId);
        a_BoardView.m_Godfingers.SwitchPlayerInAllGodfingers(tempguid, a_PlayerView2Model.m_UniqueId);

        a_BoardView.m_Trails.SwitchPlayerInAllGodfingers(((PlayerModel)a_PlayerView1Model).m_UniqueId, tempguid);
        a_BoardView.m_Trails.SwitchPlayerInAllGodfingers(a_PlayerView2Model.m_UniqueId, ((PlayerModel)a_PlayerView1Model).m_UniqueId);
        a_BoardView.m_Trails.SwitchPlayerInAllGodfingers(tempguid, a_PlayerView2Model.m_UniqueId);
    }
    public void OnAddPlayerButtonClicked()
    {
        AddPlayerButtonClicked();
    }

    public int AddPlayerButtonClicked()
    {
        // The roster is capped at 40 rows; the add button is refused only when the cap is reached
        // and no hidden row is left to reuse. Returns the row index of the new player, or -1 when
        // refused.
        if (playerList.Count >= 40 && inactivePlayers == 0) return -1;

        PlayerModel model = new PlayerModel();
        TeamModel team = (isHomeTeam ? BoardManager.m_CurrentTeam1Model : BoardManager.m_CurrentTeam2Model);

        // The new model's number is the team's stored player count plus one, so with 11 stored
        // players it is initialized as "12" and labelled with 12.
        int playerModelCount = team.m_PlayerModelList.Count + 1;

        model.Initialize(playerModelCount.ToString(), DravatiaText.PLAYER_LABEL + " " + playerModelCount, team);
        model.m_Lineup = PlayerModel.LineupEnum.NONE;
        model.m_Position = -1;

        int listIndex;
        // A hidden row is reused before a new one is made; the first hidden row sits at the active
        // count.
        if (inactivePlayers > 0)
        {
            int index = playerList.Count - inactivePlayers;

            playerList[index].SetPlayerModel(model);
            playerList[index].wasAdded = true;
            playerList[index].isModified = true;

            // The shown name and number follow the active row count plus one, which can differ
            // from the model's initial number after rows were removed or added in this session.
            int listCout = (playerList.Count - inactivePlayers) + 1;
            playerList[index].SetNameAndNumber(DravatiaText.PLAYER_LABEL + " " + listCout, listCout);

            playerList[index].gameObject.SetActive(true);
            inactivePlayers--;

            AddToTabListener(playerList[index]);

            listIndex = index;
        }
        else
        {
            // With no hidden row to reuse, a new row is created and appended as the last active
            // row.
            RosterScrollItem item = InstantiateNewRosterItem();

            item.SetPlayerModel(model);
            item.isModified = true;
            item.wasAdded = true;

            int listCout = (playerList.Count - inactivePlayers) + 1;
            item.SetNameAndNumber(DravatiaText.PLAYER_LABEL + " " + listCout, listCout);

            item.index = playerList.Count;
            playerList.Add(item);

            AddToTabListener(item);

            listIndex = playerList.Count - 1;
        }

        // The scroll happens after the frame has ended so the new row is in the layout; a
        // normalized position of 0 is the bottom of the list.
        StartCoroutine(ScrollToCorroutine(true));
        SetAddButtonState();
        return listIndex;
    }
    IEnumerator ScrollToCorroutine(bool toBottom)
    {
        yield return new WaitForEndOfFrame();
        playerRect.verticalNormalizedPosition = toBottom ? 0 : 1;
    }


    public void SortNameClicked()
    {
        // Clicking the active key switches between ascending and reverse; clicking a different key
        // starts that key ascending.
        currentSorting = currentSorting == TeamModel.SORTING.name ? TeamModel.SORTING.name_reverse : TeamModel.SORTING.name;

        Sort(currentSorting);
        UpdateSortingArrows();
    }

    public void SortNumberClicked()
    {
        currentSorting = currentSorting == TeamModel.SORTING.number ? TeamModel.SORTING.number_reverse : TeamModel.SORTING.number;

        Sort(currentSorting);
        UpdateSortingArrows();
    }

    public void SortPositionClicked()
    {
        currentSorting = currentSorting == TeamModel.SORTING.position ? TeamModel.SORTING.position_reverse : TeamModel.SORTING.position;

        Sort(currentSorting);
        UpdateSortingArrows();
    }

    private void UpdateSortingArrows()
    {
        // Every arrow is reset first, so only the arrow for the current key stays lit.
        SetArrowState(nameArrow, false, true);
        SetArrowState(numberArrow, false, true);
        SetArrowState(positionArrow, false, true);

        switch (currentSorting)
        {
            case TeamModel.SORTING.name:
                SetArrowState(nameArrow, true, true);
                break;
            case TeamModel.SORTING.name_reverse:
                SetArrowState(nameArrow, true, false);
                break;
            case TeamModel.SORTING.number:
                SetArrowState(numberArrow, true, true);
                break;
            case TeamModel.SORTING.number_reverse:
                SetArrowState(numberArrow, true, false);
                break;
            case TeamModel.SORTING.position:
            // Any value not listed falls back to the ascending position arrow, matching the
            // default branch in Sort.
            default:
                SetArrowState(positionArrow, true, true);
                break;
            case TeamModel.SORTING.position_reverse:
                SetArrowState(positionArrow, true, false);
                break;
        }

    }

    private void SetArrowState(Image arrow, bool enabled, bool isDown)
    {
        // The indicator shown with an active arrow is found by hierarchy position: the first child
        // of the second child of the arrow's parent.
        GameObject child = arrow.transform.parent.GetChild(1).GetChild(0).gameObject;

        if (enabled)
        {
            arrow.color = enabledColor;
            // Ascending uses 90 degrees and reverse uses 270; a disabled arrow always goes back to
            // 90.
            arrow.transform.SetLocalEulerAngleZ(isDown ? 90 : 270);
            child.SetActive(true);
        }
        else
        {
            arrow.color = disabledColor;
            arrow.transform.SetLocalEulerAngleZ(90);
            child.SetActive(false);
        }
    }

    /// <summary>
    /// Sorts the rows in place and then rebuilds sibling order, index fields and tab order so all
    /// three match the new list.
    /// </summary>
    private void Sort(TeamModel.SORTING sorting)
    {
        int count = playerList.Count;
        // Uses the index values from before the sort to tell active rows from the hidden tail.
        int activePlayerCount = count - inactivePlayers;

        playerList.Sort(delegate (RosterScrollItem x, RosterScrollItem y)
        {
            if (x.Equals(y))
            {
                return 0;
            }

            // Any pair with a hidden row is ordered by old index, so hidden rows stay behind the
            // active ones.
            if (x.index >= activePlayerCount || y.index >= activePlayerCount)
            {
                return x.index >= y.index ? 1 : -1;
            }

            //Order By lineup first
            int order = SortByLineup(x, y);
            if (order != 0)
            {
                return order;
            }

            switch (sorting)
            {
                case TeamModel.SORTING.name:
                    return x.nameInputField.text.CompareTo(y.nameInputField.text);
                case TeamModel.SORTING.name_reverse:
                    return y.nameInputField.text.CompareTo(x.nameInputField.text);
                case TeamModel.SORTING.number:
                case TeamModel.SORTING.number_reverse:
                    // Number sorting will always go bottom WITHOUT VALUE (""), number_reverse will always go bottom WITHOUT VALUE
                    int numX = -1;
                    // A number that does not parse becomes -1, which counts as having no number.
                    if (!int.TryParse(x.numberInputField.text, out numX))
                    {
                        numX = -1;
                    }

                    int numY = -1;
                    if (!int.TryParse(y.numberInputField.text, out numY))
                    {
                        numY = -1;
                    }

                    // Number sorting
                    if (string.IsNullOrEmpty(x.numberInputField.text) || numX == -1)
                    {
                        return 1;
                    }
                    else if (string.IsNullOrEmpty(y.numberInputField.text) || numY == -1)
                    {
                        return -1;
                    }
                    else
                    {
                        // The branch tests the currentSorting field rather than the sorting
                        // argument; callers pass currentSorting, so both hold the same value. In
                        // number order 7 and 12 give -1 and 7 comes first; in reverse they give 1
                        // and 12 comes first.
                        if (numX == numY)
                        {
                            return 0;
                        }
                        else if (currentSorting == TeamModel.SORTING.number)
                        {
                            return (numX >= numY) ? 1 : -1;
                        }
                        else
                        {
                            return (numX <= numY) ? 1 : -1;
                        }
                    }
                case TeamModel.SORTING.position_reverse:
                    // A row without a position (negative) sorts ahead of a positioned row in both
                    // position orders.
                    if (y.position < 0) return 1;
                    if (x.position < 0) return -1;

                    // Ranks come from a per-sport order table indexed by position, so the
                    // displayed order follows that table and not the position index.
                    int reverseYRank = SportsPositions.SPORTS_POSITIONS_ORDER[(int)BoardManager.m_CurrentSport][y.position];
                    int reverseXRank = SportsPositions.SPORTS_POSITIONS_ORDER[(int)BoardManager.m_CurrentSport][x.position];

                    return reverseYRank >= reverseXRank ? 1 : -1;
                case TeamModel.SORTING.position:
                default:
                    if (y.position < 0) return 1;
                    if (x.position < 0) return -1;

                    // Returning 1 when x's rank is at least y's places the lower rank first, so the
                    // table's order wins.
                    int yRank = SportsPositions.SPORTS_POSITIONS_ORDER[(int)BoardManager.m_CurrentSport][y.position];
                    int xRank = SportsPositions.SPORTS_POSITIONS_ORDER[(int)BoardManager.m_CurrentSport][x.position];

                    return xRank >= yRank ? 1 : -1;

            }
        });

        // The tab order is rebuilt from scratch in the new row order, hidden rows included.
        tabListener.Clear();
        for (int i = 0; i < count; i++)
        {
            // Sibling index follows the list position, so the grid shows the sorted order.
            playerList[i].transform.SetSiblingIndex(i);
            playerList[i].index = i;

            tabListener.AddInputField(playerList[i].nameInputField);
            tabListener.AddInputField(playerList[i].numberInputField);
        }
    }

    private int SortByLineup(RosterScrollItem x, RosterScrollItem y)
    {
        if (x.starterToggle.currentState == y.starterToggle.currentState)
        {
            return 0;
        }

        // Toggle states are compared as numbers, so the lower state comes first; equal states
        // return 0 and leave the decision to the sort key.
        return (x.starterToggle.currentState >= y.starterToggle.currentState) ? 1 : -1;
    }

    private void ApplyModifications()
    {
        // A change of sort key by itself counts as a change that must be saved.
        bool applied = currentSorting != (isHomeTeam ? BoardManager.m_CurrentTeam1Model.m_TeamSorting : BoardManager.m_CurrentTeam2Model.m_TeamSorting);
        bool connectorUpdate = false;

        int removedPlayersListCount = removedPlayersList.Count;
        for (int i = 0; i < removedPlayersListCount; i++)
        {
            PlayerModel model = removedPlayersList[i];
            // Each queued model is taken out of the list before being removed from every board,
            // and the list is emptied afterwards.
            removedPlayersList[i] = null;

            BoardManager.RemovePlayerFromAllBoards(model, isHomeTeam, true);

            applied = true;
        }
        removedPlayersList.Clear();

        // The connector rebuild below depends only on removals and a sort change, not on row
        // edits.
        connectorUpdate = applied;

        for (int i = 0; i < playerList.Count; i++)
        {
            bool needsNameChange = false;
            bool needsNumberChange = false;

            // Only rows with a model that were edited are written back; empty rows and untouched
            // rows are skipped.
            if (playerList[i].itemPlayerModel != null && playerList[i].isModified)
            {
                PlayerModel model = playerList[i].itemPlayerModel;

                // The change flags are worked out before the model fields are overwritten below;
                // doing it afterwards would always find no change.
                needsNameChange = !model.m_Name.Equals(playerList[i].nameInputField.text);

                bool hasBibColor = model.bib != playerList[i].currentBibColor;

                string tempNumber = playerList[i].numberInputField.text;
                needsNumberChange = model.m_Number != tempNumber;

                bool needsPositionChange = model.m_Position != playerList[i].position;

                // With a position-based appearance a position change also refreshes the number,
                // and with a photo appearance a number change also refreshes the name, so the
                // visible label gets redrawn.
                if (model.m_TeamModel.IsPositionAppearance() && needsPositionChange)
                {
                    needsNumberChange = true;
                }

                if(model.m_TeamModel.IsPhotoAppearance() && needsNumberChange)
                {
                    needsNameChange = true;
                }

                model.m_Name = playerList[i].nameInputField.text;
                model.m_Number = tempNumber;
                model.m_Position = playerList[i].position;
                model.m_Lineup = (PlayerModel.LineupEnum)playerList[i].starterToggle.currentState;

                if (openedAdvanced)
                {
                    model.m_Age = playerList[i].properties.age;
                    model.m_Height = playerList[i].properties.height;
                    model.m_Weight = playerList[i].properties.weight;
                    model.m_Notes = playerList[i].properties.notes;
                    model.m_Photo = playerList[i].properties.photo;
                    // The photo is also stored as JPEG bytes at a set quality, or null when there
                    // is no photo.
                    model.m_PlayerImageBin = model.m_Photo != null ? model.m_Photo.EncodeToJPG(QualityDefines.PLAYER_PHOTO_JPEG_QUALITY) : null;
                    model.m_FC1 = playerList[i].properties.fc1;
                    model.m_FC2 = playerList[i].properties.fc2;
                    model.m_FC3 = playerList[i].properties.fc3;
                    model.m_FC4 = playerList[i].properties.fc4;
                    model.m_SkinTone = playerList[i].properties.skinTone;
                }

                model.bib = playerList[i].currentBibColor;

                // New rows are added to the project; existing players only have their game objects
                // refreshed with the flags computed above.
                if (playerList[i].wasAdded)
                {
                    BoardManager.AddNewPlayerModelToProject(model, isHomeTeam ? BoardManager.m_CurrentTeam1Model : BoardManager.m_CurrentTeam2Model, isHomeTeam);
                }
                else
                {
                    BoardManager.UpdatePlayerGameObject(model, needsNameChange, needsNumberChange, hasBibColor, null);
                }

                applied = true;
            }
        }

        // A photo change only redraws the team on the current board, and only when that team uses
        // the photo appearance.
        if (changedPhoto)
        {
            TeamView teamView = isHomeTeam ? BoardManager.m_CurrentBoardView.m_TeamView1 : BoardManager.m_CurrentBoardView.m_TeamView2;

            if (teamView.m_TeamModel.IsPhotoAppearance())
            {
                GameObjectManager.UpdateTeamAppearance(teamView);
            }
        }

        if (applied)
        {
            if (isHomeTeam)
            {
                // The edit time and sorting are saved, and then TeamModelSort.ResetOrder
                // recomputes the team's order from the stored sorting.
                BoardManager.m_CurrentTeam1Model.m_LastModified = Main.Instance.GetEpochTime();
                BoardManager.m_CurrentTeam1Model.m_TeamSorting = currentSorting;

                TeamModelSort.ResetOrder(BoardManager.m_CurrentTeam1Model);
            }
            else
            {
                BoardManager.m_CurrentTeam2Model.m_LastModified = Main.Instance.GetEpochTime();
                BoardManager.m_CurrentTeam2Model.m_TeamSorting = currentSorting;

                TeamModelSort.ResetOrder(BoardManager.m_CurrentTeam2Model);
            }

            BoardManager.SetEdited(true);

            UIMaster.Instance.teamRosterMenu.UpdateRoster(isHomeTeam);

            // With the separate goalkeeper appearance setting on, the current board's team visuals
            // are rebuilt from the team's own colors, jersey style and appearance.
            if (UserSettings.useDifferentAppearenceForGoalkeeper)
            {
                if (isHomeTeam)
                {
                    BoardManager.m_CurrentBoardView.m_TeamView1.UpdateTeamVisuals(BoardManager.m_CurrentBoardView.m_TeamView1.m_TeamModel.m_Color1, BoardManager.m_CurrentBoardView.m_TeamView1.m_TeamModel.m_Color2
    , BoardManager.m_CurrentBoardView.m_TeamView1.m_TeamModel.m_Color3, BoardManager.m_CurrentBoardView.m_TeamView1.m_TeamModel.m_JerseyStyle, BoardManager.m_CurrentBoardView.m_TeamView1.m_TeamModel.m_Appearance
    , true);
                }
                else
                {
                    BoardManager.m_CurrentBoardView.m_TeamView2.UpdateTeamVisuals(BoardManager.m_CurrentBoardView.m_TeamView2.m_TeamModel.m_Color1, BoardManager.m_CurrentBoardView.m_TeamView2.m_TeamModel.m_Color2
                        , BoardManager.m_CurrentBoardView.m_TeamView2.m_TeamModel.m_Color3, BoardManager.m_CurrentBoardView.m_TeamView2.m_TeamModel.m_JerseyStyle, BoardManager.m_CurrentBoardView.m_TeamView2.m_TeamModel.m_Appearance
                        , true);
                }
            }
        }

        if (connectorUpdate)
        {
            // Connector objects are destroyed and recreated from the current board, since removed
            // players may have been part of connectors.
            Main.Instance.connectorViewer2D.DestroyConnectorObjects();
            Main.Instance.connectorViewer2D.CreateConnectorObjects(BoardManager.m_CurrentBoardView.m_Connectors);
        }

        if (forceCurrentBoardRefresh)
        {
            // The current board is selected again through the call that matches its type, so the
            // swapped players are redrawn.
            if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
            {
                BoardManager.SelectAnimationBoard(BoardManager.m_CurrentBoardView);
            }
            else
            {
                BoardManager.SelectBoard(BoardManager.m_CurrentBoardView);
            }
        }

        // Unloads assets that are no longer referenced, such as textures replaced by photo edits.
        Resources.UnloadUnusedAssets();
    }

    public override void CancelButtonClicked()
    {
        // Only the queued removals need clearing; row edits live on the rows and are rebuilt on
        // the next StartDialog.
        removedPlayersList.Clear();
        callback();
        DialogController.Instance.CloseRosterConfigDialog();
    }

    public override void OkButtonClicked()
    {
        // Changes are applied before the callback runs, so the caller sees the updated models.
        ApplyModifications();

        callback();
        DialogController.Instance.CloseRosterConfigDialog();
    }

    public void StartDialog(bool isHome, RosterConfigCallback rosterCallback)
    {
        // isHomeTeam is set before anything else, since the add button, removals and later apply
        // steps read it.
        isHomeTeam = isHome;
        callback = rosterCallback;
        playerRect.verticalNormalizedPosition = 1;

        // Advanced properties are copied into models only if the advanced dialog is opened again
        // during this session.
        openedAdvanced = false;
        BuildRoster(isHome);

        SetAddButtonState();

        UpdateSortingArrows();
        // The viewport corners are cached once the dialog is laid out, for SelectionCallback to
        // compare against.
        playerRect.GetComponent<RectTransform>().GetWorldCorners(scrollRectWorldCorners);
    }

    public void HideDialog(bool hide)
    {
        if (background == null)
        {
            // The first child is taken as the background and cached on first use.
            background = transform.GetChild(0).gameObject;
        }

        background.SetActive(!hide);
    }

    private void SetAddButtonState()
    {
        // Uses the same 40-row limit as AddPlayerButtonClicked, so the button is disabled exactly
        // when an add would be refused.
        if (playerList.Count >= 40 && inactivePlayers == 0)
        {
            addButton.DisableButton();
        }
        else
        {
            addButton.DeactivateButton(false);
        }
    }

    public void SwitchToAdvancedModeButtonClicked()
    {
        GoogleAnalyticsHelper.LogEvent("TeamSettingsAdvanced");
        DialogController.Instance.OpenRecordDialog(isHomeTeam, callback);
        HideDialog(true);
        // The dialog is hidden rather than closed, so the rows and pending edits stay in place
        // while the record dialog is open.
        openedAdvanced = true;
    }

    public void ModifiedPlayerPhoto()
    {
        changedPhoto = true;
    }

    public TeamModel CreateModifiedTeamModel()
    {
        // Builds a separate TeamModel from the team settings dialog and the current rows, without
        // changing the project's team models.
        TeamModel m = new TeamModel();
        TeamProperties teamProperties = DialogController.Instance.teamSettingsDialog.GetTeamProperties(isHomeTeam);

        m.Initialize(teamProperties.name, teamProperties.colors[0], teamProperties.colors[1], teamProperties.colors[2], teamProperties.jerseyStyle, TeamModel.APPEARANCE.Name_Number);
        m.m_TeamLogoImage = teamProperties.logo;
        m.m_TeamSort = teamProperties.order;

        // Only active rows that have a position (0 or higher) become players; rows without a
        // position are skipped.
        for (int i = 0; i < playerList.Count - inactivePlayers; i++)
        {
            if (playerList[i].position >= 0)
            {
                PlayerModel p = new PlayerModel();
                p.m_Name = playerList[i].nameInputField.text;
                p.m_Number = playerList[i].numberInputField.text;
                p.m_Position = playerList[i].position;
                p.m_Lineup = (PlayerModel.LineupEnum)playerList[i].starterToggle.currentState;

                RosterScrollItem.AdvancedProperties properties = playerList[i].properties;

                p.m_Age = properties.age;
                p.m_Height = properties.height;
                p.m_Weight = properties.weight;
                p.m_Notes = properties.notes;
                p.m_Photo = properties.photo;
                p.m_FC1 = properties.fc1;
                p.m_FC2 = properties.fc2;
                p.m_FC3 = properties.fc3;
                p.m_FC4 = properties.fc4;
                p.m_SkinTone = properties.skinTone;

                m.AddPlayerModel(p);
            }
        }

        return m;
    }

    private void AddToTabListener(RosterScrollItem item)
    {
        tabListener.AddInputField(item.nameInputField);
        tabListener.AddInputField(item.numberInputField);
    }

    private void RemoveFromTabListener(RosterScrollItem item)
    {
        tabListener.RemoveInputField(item.nameInputField);
        tabListener.RemoveInputField(item.numberInputField);
    }

    /// <summary>
    /// Runs from Initialize before any row exists; also allocates the corner array that StartDialog
    /// fills.
    /// </summary>
    private void SetTabListener()
    {
        tabListener = GetComponent<TabListener>();
        tabListener.SetUpdateCallback(SelectionCallback);
        tabListener.SetCycledCallback(CycledListCallback);
        tabListener.IsDynamic = true;

        scrollRectWorldCorners = new Vector3[4];
    }

    public void SelectionCallback(RectTransform rectTransform)
    {
        Vector3[] rectTransformCorners = new Vector3[4];

        rectTransform.GetWorldCorners(rectTransformCorners);

        // Corner 0 is the bottom-left and corner 1 the top-left in world space, so a field lying
        // below the viewport bottom scrolls the list down and one above the top scrolls it up.
        if (rectTransformCorners[0].y < scrollRectWorldCorners[0].y)
        {
            ScrollOneDown();
        }
        else if (rectTransformCorners[1].y > scrollRectWorldCorners[1].y)
        {
            ScrollOneUp();
        }
    }

    private void ScrollOneDown()
    {
        // Each step moves two rows' share of the normalized range; with 20 rows that is 2 × 1/20 =
        // 0.1.
        float value = (1f / playerList.Count);
        playerRect.verticalNormalizedPosition -= (value * 2);
    }

    private void ScrollOneUp()
    {
        float value = (1f / playerList.Count);
        playerRect.verticalNormalizedPosition += (value * 2);
    }

    public void CycledListCallback(bool up)
    {
        // When tabbing wraps around the list, the view jumps to the top or the bottom to keep the
        // selected field visible.
        playerRect.verticalNormalizedPosition = up ? 1 : 0;
    }
}
