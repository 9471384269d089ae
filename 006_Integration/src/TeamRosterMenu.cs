/*
 * Shows the home and away rosters as rows of player preview cards in two scroll views. Initialize
 * caches each scroll view's content grid and sizes the grids and card prefab for the screen
 * aspect. It then calls Reinitialize, which rebuilds both rosters from BoardManager's current team
 * models. StartTeamRosterMenu shows one team, building its cards on first use and otherwise only
 * refreshing badges. UpdateRoster reuses existing cards, adding or destroying some to match the
 * team's player count.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamRosterMenu : MonoBehaviour
{
    [Header("Scroll Rects")]
    public ScrollRect homeTeamScrollRect;
    public ScrollRect awayTeamScrollRect;

    [Header("Grids")]
    private RectTransform homeGrid;
    private RectTransform awayGrid;

    [Header("Prefabs")]
    public GameObject playerPreviewPrefab;
    public GameObject playerPreviewPrefabSmall;

    /// <summary>
    /// When false, the next Reinitialize skips refreshing that team's preview sprite; Reinitialize
    /// sets both flags back to true at its end.
    /// </summary>
    public bool updateHomeSprite = true;
    public bool updateAwaySprite = true;

    private GameObject currentPrefab;
    private bool isHome;
    /// <summary>
    /// BuildRoster parents new cards under currentGrid, so currentGrid must point at the right grid
    /// before each build.
    /// </summary>
    private ScrollRect currentScrollRect;
    private Transform currentGrid;
    /// <summary>
    /// Set by BuildRoster; StartTeamRosterMenu builds a team's cards only while that team's flag is
    /// false.
    /// </summary>
    private bool builtHome;
    private bool builtAway;

    public void Initialize()
    {
        // The grids come from the scroll views and must be cached before SetCurrentPrefab, which
        // sizes them.
        homeGrid = homeTeamScrollRect.content;
        awayGrid = awayTeamScrollRect.content;
        SetCurrentPrefab();
        Reinitialize();
    }

    public void Reinitialize()
    {
        if (updateHomeSprite)
        {
            GameObjectManager.UpdateTeamPreviewSprite(BoardManager.m_CurrentTeam1Model);
        }
        if (updateAwaySprite)
        {
            GameObjectManager.UpdateTeamPreviewSprite(BoardManager.m_CurrentTeam2Model);
        }
        // currentGrid is switched before each BuildRoster because that method adds cards to
        // currentGrid, not to the grid passed to ClearRoster.
        currentScrollRect = homeTeamScrollRect;
        currentGrid = homeGrid;
        ClearRoster(homeGrid);
        BuildRoster(true);
        currentScrollRect = awayTeamScrollRect;
        currentGrid = awayGrid;
        ClearRoster(awayGrid);
        BuildRoster(false);
        SetUpdateSpriteFlags(true, true);
    }
    public void SetUpdateSpriteFlags(bool home, bool away)
    {
        updateAwaySprite = away;
        updateHomeSprite = home;
    }

    public void Clear()
    {
        ClearRoster(homeGrid);
        ClearRoster(awayGrid);
    }

    public void StartTeamRosterMenu(bool isHomeTeam)
    {
        isHome = isHomeTeam;
        homeTeamScrollRect.gameObject.SetActive(isHome);
        awayTeamScrollRect.gameObject.SetActive(!isHome);
        currentScrollRect = (isHome) ? homeTeamScrollRect : awayTeamScrollRect;
        currentGrid = (isHome) ? homeGrid : awayGrid;
        // Each opening starts scrolled to the left end.
        currentScrollRect.horizontalNormalizedPosition = 0f;
        if (isHome)
        {
            if (!builtHome)
            {
                ClearRoster(homeGrid);
                BuildRoster(true);
                return;
            }
        }
        else if (!builtAway)
        {
            ClearRoster(awayGrid);
            BuildRoster(false);
            return;
        }
        // Reached only when the team's cards already exist: the cards are kept and only their
        // badges are refreshed.
        UpdateBadges(isHome);
    }

    public void UpdateBothRosters()
    {
        UpdateRoster(true);
        UpdateRoster(false);
    }

    public void UpdateBadges(bool isHomeTeam)
    {
        Transform roster = (isHomeTeam) ? homeGrid : awayGrid;
        for (int i = 0; i < roster.childCount; i++)
        {
            roster.GetChild(i).GetComponent<PlayerPreviewItem>().SetBadges();
        }
    }

    public void UpdateRoster(bool isHomeTeam)
    {
        var tempModel = (isHomeTeam) ? BoardManager.m_CurrentTeam1Model : BoardManager.m_CurrentTeam2Model;
        TeamModelSort.ResetOrder(tempModel);
        var playerModelList = tempModel.GetSortedPlayerModelList();
        var roster = (isHomeTeam) ? homeGrid : awayGrid;
        // Unity's Destroy removes objects only at the end of the frame, so childCount does not
        // drop in this method; offset subtracts the destroyed cards instead. Example: 5 cards and
        // 3 players destroys indexes 4 and 3, offset becomes -2, and limit is 5 - 2 = 3.
        int offset = 0;
        if (playerModelList.Length > roster.childCount)
        {
            for (int i = roster.childCount; i < playerModelList.Length; i++)
            {
                // Instantiated cards are parented at once, so childCount grows immediately and
                // limit equals the player count.
                var tempObj = Instantiate(currentPrefab);
                tempObj.transform.SetParent(roster, false);
            }
        }
        else if (playerModelList.Length < roster.childCount)
        {
            for (int i = roster.childCount - 1; i >= playerModelList.Length; i--)
            {
                Destroy(roster.GetChild(i).gameObject);
                offset--;
            }
        }
        int limit = roster.childCount + offset;
        for (int i = 0; i < limit; i++)
        {
            roster.GetChild(i).GetComponent<PlayerPreviewItem>().SetPreviewItem(playerModelList[i]);
        }
    }

    private void BuildRoster(bool homeTeam)
    {
        TeamModel tempModel = (homeTeam) ? BoardManager.m_CurrentTeam1Model : BoardManager.m_CurrentTeam2Model;
        TeamModelSort.ResetOrder(tempModel);
        PlayerModel[] playerModelList = tempModel.GetSortedPlayerModelList();
        int cardIndex = 0;
        foreach (PlayerModel playerModel in playerModelList)
        {
            GameObject tempObj = Instantiate(currentPrefab);
            tempObj.transform.SetParent(currentGrid, false);
            // Cards are named Player 0, Player 1 and so on in sorted order.
            tempObj.name = "Player " + cardIndex++;
            tempObj.GetComponent<PlayerPreviewItem>().SetPreviewItem(playerModel);
        }
        if (homeTeam)
        {
            builtHome = true;
        }
        else
        {
            builtAway = true;
        }
    }

    private void ClearRoster(Transform parent)
    {
        // Because Destroy is deferred, the old cards stay as children until the frame ends, and
        // cards built right afterwards are added behind them.
        for (var i = parent.childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }

    private void SetCurrentPrefab()
    {
        // The layout is set only once; later calls keep the first prefab and grid sizes even if
        // the screen changes.
        if (currentPrefab == null)
        {
            float screenRatio = (float)Screen.width / (float)Screen.height;
            float dravatiaRatio = (float)UIUtils.DEFAULT_WIDTH / (float)UIUtils.DEFAULT_HEIGHT;
            GridLayoutGroup homeGridLayout = homeGrid.GetComponentInChildren<GridLayoutGroup>(true);
            GridLayoutGroup awayGridLayout = awayGrid.GetComponentInChildren<GridLayoutGroup>(true);
            // A screen aspect close to the default width-to-height ratio uses the large card
            // prefab with 90 by 120 cells. Any other aspect uses the small prefab with 80 by 90
            // cells, lower grids and 102.5-high scroll views.
            if (UIUtils.AlmostEqual(screenRatio, dravatiaRatio))
            {
                currentPrefab = playerPreviewPrefab;
                homeGrid.SetAnchoredPositionY(67f);
                homeGridLayout.cellSize = new Vector2(90f, 120f);
                homeGridLayout.padding = new RectOffset(10, 0, 0, 0);
                homeGridLayout.spacing = new Vector2(20f, 0f);
                awayGrid.SetAnchoredPositionY(67f);
                awayGridLayout.cellSize = new Vector2(90f, 120f);
                awayGridLayout.padding = new RectOffset(10, 0, 0, 0);
                awayGridLayout.spacing = new Vector2(20f, 0f);
            }
            else
            {
                currentPrefab = playerPreviewPrefabSmall;
                homeGrid.SetAnchoredPositionY(55f);
                homeGridLayout.cellSize = new Vector2(80f, 90f);
                homeGridLayout.padding = new RectOffset(10, 0, 0, 0);
                homeGridLayout.spacing = new Vector2(20f, 0f);
                awayGrid.SetAnchoredPositionY(55f);
                awayGridLayout.cellSize = new Vector2(80f, 90f);
                awayGridLayout.padding = new RectOffset(10, 0, 0, 0);
                awayGridLayout.spacing = new Vector2(20f, 0f);
                RectTransform homeRosterRT = homeTeamScrollRect.GetComponent<RectTransform>();
                homeRosterRT.sizeDelta = new Vector2(homeRosterRT.sizeDelta.x, 102.5f);
                RectTransform awayRosterRT = awayTeamScrollRect.GetComponent<RectTransform>();
                awayRosterRT.sizeDelta = new Vector2(awayRosterRT.sizeDelta.x, 102.5f);
            }
        }
    }

    public void TeamSettingsButtonClicked()
    {
        // Fast mode is turned off before the team settings dialog opens.
        UIMaster.Instance.mainButtons.DeactivateFastMode();
        DialogController.Instance.OpenTeamSettingsDialog();
    }
}
