/*
 * Drives the main board toolbar, where the menu, tools, home team and away team buttons form an
 * exclusive group tracked by activeButton. Every switch first passes the previous choice to
 * DeactivateButtons, which resets that button, its side-menu twin, its tab and the board mode.
 * Initialize has to run before any other call, because it finds the child SideMenu and binds the
 * quick-formation callbacks. Open3D and Close3D swap the 2D and 3D containers, saving the 2D
 * connector visibility on the way in and restoring it on the way out. Fast-mode toggles exist both
 * here and in the side menu, and the handlers keep each pair in step while moving BoardManager
 * between a fast mode and the earlier mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainButtons : MonoBehaviour {

    /// <summary>
    /// none means no tab is selected, as while the 3D view is open; DeactivateButtons reads it as
    /// "reset all four groups".
    /// </summary>
    private enum ActiveButton { menu, tools, homeTeam, awayTeam, none };
    private ActiveButton activeButton = ActiveButton.none;

    /// <summary>
    /// Created once in InitializeCallbacks and handed to the quick-formation pop-up, which can call
    /// them to switch the matching toggle back off.
    /// </summary>
    private PopUpController.PopUpCallback homeTeamQuickFormationCallback, awayTeamQuickFormationCallback;

    private SideMenu sideMenu;
    /// <summary>
    /// Static, so other code can check which board is shown without a reference to this component;
    /// Initialize and Close3D set it true, and Open3D sets it false.
    /// </summary>
    public static bool is2DView = true;

    public GameObject view2DContainer;
    public GameObject view3DContainer;

    //REFERENCES TO THE BUTTONS IN THE UI
    [Header("DualButtons References")]
    public DualButton menuButton;
    public DualButton toolsButton;
    public DualButton homeTeamButton, awayTeamButton;

    [Header("DualToggles References")]
    public DualToggle homeTeamQuickFormationToggle, homeTeamFastModeToggle;
    public DualToggle awayTeamQuickFormationToggle, awayTeamFastModeToggle;

    [Header("Team Logos Images")]
    public Image homeTeamLogo;
    public Image awayTeamLogo;

    //REFERENCES TO THE TAB GAMEOBJECTS
    [Header("Tabs GameObjects References")]
    public GameObject menuTab;
    public GameObject toolsTab, teamTab, threeDTab;

    /// <summary>
    /// Holds the 2D connector visibility captured in Open3D; Close3D restores it after rebuilding
    /// the connector objects.
    /// </summary>
    private bool prevConnectorShowing;

    /// <summary>
    /// True while the side menu stands in for the main buttons; ShowButtons, the fast-mode handlers
    /// and the play disable/enable methods branch on it.
    /// </summary>
    public bool isSideMenuActive;

    public void Initialize()
    {
        //Get side menu script component
        sideMenu = GetComponentInChildren<SideMenu>(true);
        // The search includes inactive children, so an inactive side menu is still found; it is
        // then switched on and immediately put in its disabled state.
        sideMenu.gameObject.SetActive(true);
        sideMenu.Disable();

        // The callbacks must exist before any quick-formation click passes them to the pop-up.
        InitializeCallbacks();
        SetTeamLogos();
        // Only the menu tab starts visible; the 3D, tools and team tabs are hidden.
        threeDTab.SetActive(false);

        toolsTab.SetActive(false);
        teamTab.SetActive(false);

        //Give the correct colors to the main 4 buttons
        menuButton.ActivateButton();
        // Keeps activeButton matching the highlighted button, so the first tab switch deactivates
        // the menu tab.
        activeButton = ActiveButton.menu;

        //Start the default menu tab
        menuTab.SetActive(true);

        // Reset explicitly because a static field keeps its value from any earlier instance.
        is2DView = true;
        view2DContainer.SetActive(true);
        view3DContainer.SetActive(false);
    }

    public void Reinitialize()
    {
        SetTeamLogos();
    }

    //Switches between 2D and 3D boards
    public void Open3D()
    {
        // Clears the current tab and mode before hiding the buttons. Leaving activeButton at none
        // makes Close3D's MenuButtonClicked call DeactivateButtons(none), which resets all four
        // groups.
        DeactivateButtons(activeButton);
        activeButton = ActiveButton.none;
        ShowButtons(false);
        threeDTab.SetActive(true);

        // Captures the 2D field collider's centre and size into BoardManager before the 2D
        // container is switched off.
        BoardManager.m_LastColliderBounds = new Bounds(BoardManager.Field2DCollider.bounds.center, BoardManager.Field2DCollider.bounds.size);

        is2DView = false;
        view2DContainer.SetActive(false);
        view3DContainer.SetActive(true);

        // Read before DestroyConnectorObjects so that Close3D can put the same visibility back.
        prevConnectorShowing = Main.Instance.connectorViewer2D.showConnectors;
        Main.Instance.connectorViewer2D.DestroyConnectorObjects();

        UIMaster.Instance.menu3D.OpenMenu();
    }

    public void Close3D()
    {
        threeDTab.SetActive(false);
        ShowButtons(true);
        // The order matters. ShowButtons re-shows the main buttons first. MenuButtonClicked then
        // resets every group, since activeButton is none, and opens the menu tab. ActivateButton
        // highlights the menu button, which MenuButtonClicked does not do.
        MenuButtonClicked();
        menuButton.ActivateButton();

        is2DView = true;
        view2DContainer.SetActive(true);
        view3DContainer.SetActive(false);
        // Connector objects are rebuilt from the current board view first, and only then is the
        // visibility saved in Open3D applied.
        Main.Instance.connectorViewer2D.CreateConnectorObjects(BoardManager.m_CurrentBoardView.m_Connectors);
        Main.Instance.connectorViewer2D.showConnectors = prevConnectorShowing;

        UserSettings.SaveSettingsToFile();

        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            var boardView = (AnimatedBoardView)BoardManager.m_CurrentBoardView;
            boardView.SelectFrame(boardView.m_CurrentFrame);
        }

        // Restores the 2D camera from the current board view's camera index, perspective and
        // reverse settings.
        BoardManager.ChangeCamera(BoardManager.m_CurrentBoardView.m_Camera.cameraIndex, BoardManager.m_CurrentBoardView.m_Camera.perspective, BoardManager.m_CurrentBoardView.m_Camera.reverse);
    }

    public void UpdateButtonBrightness(bool bgIsWhite)
    {
        // A white background tints the four team toggles gray, otherwise they are white; the main
        // and team buttons are left alone.
        if (bgIsWhite)
        {
            homeTeamFastModeToggle.GetComponent<Image>().color = Color.gray;
            awayTeamFastModeToggle.GetComponent<Image>().color = Color.gray;
            homeTeamQuickFormationToggle.GetComponent<Image>().color = Color.gray;
            awayTeamQuickFormationToggle.GetComponent<Image>().color = Color.gray;
        }
        else
        {
            homeTeamFastModeToggle.GetComponent<Image>().color = Color.white;
            awayTeamFastModeToggle.GetComponent<Image>().color = Color.white;
            awayTeamQuickFormationToggle.GetComponent<Image>().color = Color.white;
            homeTeamQuickFormationToggle.GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// The main buttons appear only when toShow is true and the side menu is off. With the side
    /// menu in use, true returns it to its Hide state and false disables it.
    /// </summary>
    private void ShowButtons(bool toShow)
    {
        //Only enable buttons if the sidemenu is not active
        ShowMainButtons(toShow && !isSideMenuActive);

        if (isSideMenuActive)
        {
            if (toShow)
            {
                sideMenu.Hide();
            }
            else
            {
                sideMenu.Disable();
            }
        }
    }

    private void ShowMainButtons(bool show)
    {
        menuButton.gameObject.SetActive(show);
        toolsButton.gameObject.SetActive(show);

        homeTeamButton.gameObject.SetActive(show);
        awayTeamButton.gameObject.SetActive(show);

        homeTeamQuickFormationToggle.gameObject.SetActive(show);
        awayTeamQuickFormationToggle.gameObject.SetActive(show);

        homeTeamFastModeToggle.gameObject.SetActive(show);
        awayTeamFastModeToggle.gameObject.SetActive(show);
    }

    //Activate or deactivate side menu
    public void SetSideMenu(bool active)
    {
        // The early returns make a repeated call with the same value a no-op. Activating puts the
        // side menu in its Hide state rather than Show; SetSideMenuState then slides it in or out.
        if (active)
        {
            if (isSideMenuActive)
            {
                return;
            }

            //Activate the side Menu
            isSideMenuActive = true;

            //Slide or fade out side menu
            sideMenu.Hide();

            //Disable main menu buttons
            ShowMainButtons(false);
        }
        else
        {
            if (!isSideMenuActive)
            {
                return;
            }

            //Deactivate side Menu
            isSideMenuActive = false;

            //Deactivate side menu
            sideMenu.Disable();

            //Enable main menu buttons
            ShowMainButtons(true);
        }
    }

    //Show or hide (active) side menu
    public void SetSideMenuState(bool visible)
    {
        // Only moves the side menu between Show and Hide; it changes neither isSideMenuActive nor
        // the main buttons, so it only makes sense after SetSideMenu(true).
        if (visible)
        {
            //Slide or fade in side menu
            sideMenu.Show();
        }
        else
        {
            //Slide or fade out side menu
            sideMenu.Hide();
        }
    }

    public void ToggleSideMenu()
    {
        SetSideMenu(!isSideMenuActive);
    }

    //BUTTON CLICK
    public void MenuButtonClicked()
    {
        // Clicking the tab that is already active does nothing; otherwise the previous tab is
        // reset before the menu tab opens. The menu button itself is not highlighted here.
        if (activeButton != ActiveButton.menu)
        {
            DeactivateButtons(activeButton);
            activeButton = ActiveButton.menu;

            //Start the menu tab
            menuTab.SetActive(true);
        }
    }

    //BUTTON CLICK
    public void ToolsButtonClicked()
    {
        if (activeButton != ActiveButton.tools)
        {
            DeactivateButtons(activeButton);
            activeButton = ActiveButton.tools;

            //Start the tools tab
            toolsTab.SetActive(true);
            // Entering tools also opens the tools menu; leaving it through DeactivateButtons
            // returns the board to MOVE_MODE.
            UIMaster.Instance.toolsMenu.OpenMenu();
        }
    }

    //BUTTON CLICK
    public void HomeTeamButtonClicked()
    {
        // Both home toggles are cleared before the tab switch. Fast mode is ended through
        // HomeTeamFastModeClicked, which finds both fast-mode toggles off, takes its else branch
        // and restores the previous board mode.
        if (homeTeamQuickFormationToggle.IsOn())
        {
            homeTeamQuickFormationToggle.DeactivateToggle();
        }
        if (homeTeamFastModeToggle.IsOn())
        {
            homeTeamFastModeToggle.DeactivateToggle();
            sideMenu.homeFastModeToggle.DeactivateToggle();
            HomeTeamFastModeClicked();
        }

        HomeTeamButtonAction();
    }

    //BUTTON CLICK
    public void AwayTeamButtonClicked()
    {
        // Mirrors the home handler, using the away toggles and AwayTeamFastModeClicked.
        if (awayTeamQuickFormationToggle.IsOn())
        {
            awayTeamQuickFormationToggle.DeactivateToggle();
        }
        if (awayTeamFastModeToggle.IsOn())
        {
            awayTeamFastModeToggle.DeactivateToggle();
            sideMenu.awayFastModeToggle.DeactivateToggle();
            AwayTeamFastModeClicked();
        }

        AwayTeamButtonAction();
    }

    /// <summary>
    /// Shared by the team button, quick formation and fast mode. It does nothing when home is
    /// already active, so starting fast mode on the home tab does not reset that tab. The side-menu
    /// twin is highlighted too, and the roster opens with true for the home team.
    /// </summary>
    private void HomeTeamButtonAction()
    {
        if (activeButton != ActiveButton.homeTeam)
        {
            DeactivateButtons(activeButton);
            activeButton = ActiveButton.homeTeam;

            //change team button colors to divert between buttons
            homeTeamButton.ActivateButton();
            sideMenu.homeTeamButton.ActivateButton();

            //Start the team tab roster
            teamTab.SetActive(true);
            UIMaster.Instance.teamRosterMenu.StartTeamRosterMenu(true);
        }
    }

    /// <summary>
    /// Away counterpart of HomeTeamButtonAction; the roster opens with false.
    /// </summary>
    private void AwayTeamButtonAction()
    {
        if (activeButton != ActiveButton.awayTeam)
        {
            DeactivateButtons(activeButton);
            activeButton = ActiveButton.awayTeam;

            //change team button colors to divert between buttons
            awayTeamButton.ActivateButton();
            sideMenu.awayTeamButton.ActivateButton();

            //Start the team tab roster
            teamTab.SetActive(true);
            UIMaster.Instance.teamRosterMenu.StartTeamRosterMenu(false);
        }
    }

    public void HomeTeamQuickFormationClicked()
    {
        // Acts only when the toggle has just been switched on. It opens the home tab, then the
        // pop-up with the callback that clears the toggle again, and closes the toolbars, which
        // the tab switch skips when home is already active.
        if (homeTeamQuickFormationToggle.IsOn())
        {
            HomeTeamButtonAction();
            PopUpController.Instance.OpenQuickFormationPopUp(true, homeTeamQuickFormationCallback);
            ToolbarController.Instance.CloseToolbars();
        }
    }

    public void AwayTeamQuickFormationClicked()
    {
        if (awayTeamQuickFormationToggle.IsOn())
        {
            AwayTeamButtonAction();
            PopUpController.Instance.OpenQuickFormationPopUp(false, awayTeamQuickFormationCallback);
            ToolbarController.Instance.CloseToolbars();
        }
    }

    //Deactivates any toggle for fastmode, and deactivates fast mode if active
    public void DeactivateFastMode()
    {
        // Acts only in either fast mode. All four fast-mode toggles are cleared, and the board
        // goes to MOVE_MODE rather than the previous mode.
        if (BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.FAST_MODE1 || BoardManager.m_BoardManagerState == BoardManager.BOARDMANAGER_STATE.FAST_MODE2)
        {
            homeTeamFastModeToggle.DeactivateToggle();
            sideMenu.homeFastModeToggle.DeactivateToggle();
            awayTeamFastModeToggle.DeactivateToggle();
            sideMenu.awayFastModeToggle.DeactivateToggle();
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
        }
    }

    //Deactivates any toggle in the main menu that isn't supposed to be activated
    public void UpdateFastModeToggles()
    {
        // Each side is checked on its own. For example, in FAST_MODE2 an active home pair is
        // cleared while the away pair is kept.
        if (BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.FAST_MODE1)
        {
            if (homeTeamFastModeToggle.IsButtonActive())
            {
                homeTeamFastModeToggle.DeactivateToggle();
                sideMenu.homeFastModeToggle.DeactivateToggle();
            }
        }
        if (BoardManager.m_BoardManagerState != BoardManager.BOARDMANAGER_STATE.FAST_MODE2)
        {
            if (awayTeamFastModeToggle.IsButtonActive())
            {
                awayTeamFastModeToggle.DeactivateToggle();
                sideMenu.awayFastModeToggle.DeactivateToggle();
            }
        }
    }

    //Toggle Fast mode on home team
    public void HomeTeamFastModeClicked()
    {
        //Check if button is believed to be ON and it hasn't been actually pressed very quickly
        if ((homeTeamFastModeToggle.IsOn() && !isSideMenuActive)
        || (sideMenu.homeFastModeToggle.IsOn() && isSideMenuActive))
        {
            //Keep both buttons in sync
            if (isSideMenuActive)
            {
                //Make sure button doesn't deactivate
                homeTeamFastModeToggle.ActivateToggle();
            }
            else
            {
                //Make sure button doesn't deactivate
                sideMenu.homeFastModeToggle.ActivateToggle();
            }

            //Start fast mode
            if (activeButton == ActiveButton.none || activeButton == ActiveButton.awayTeam)
            {
                // The home tab opens only from none or away; from menu or tools the current tab
                // stays. This must run before ChangeMode, because switching away from the away tab
                // sets MOVE_MODE in DeactivateButtons, which would otherwise replace FAST_MODE1.
                HomeTeamButtonAction();
            }
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.FAST_MODE1);

            //Close toolbars
            ToolbarController.Instance.CloseToolbars();
        }
        else
        {
            //Deactivate fast Mode
            //Keep both buttons in sync
            homeTeamFastModeToggle.DeactivateToggle();
            // Both copies are cleared whichever one was pressed, and the board returns to
            // m_PreviousBoardManagerState.
            sideMenu.homeFastModeToggle.DeactivateToggle();

            //Deactivate fast mode
            BoardManager.ChangeMode(BoardManager.m_PreviousBoardManagerState); //SET TO LAST MODE THAT WASN'T FASTMODE
        }

        //Update Tool tab properties
        if (activeButton == ActiveButton.tools && UIMaster.Instance.toolsMenu.IsEditTabActive())
        {
            // The edit tab's toggles are refreshed after the mode change, but only while the tools
            // tab and its edit tab are showing.
            UIMaster.Instance.toolsMenu.editTabController.UpdateToggleStates();
        }
    }

    //Toggle Fast mode on away team
    public void AwayTeamFastModeClicked()
    {
        //Check if button is believed to be ON and it hasn't been actually pressed very quickly
        if ((awayTeamFastModeToggle.IsOn() && !isSideMenuActive)
        || (sideMenu.awayFastModeToggle.IsOn() && isSideMenuActive))
        {
            //Keep both buttons in sync
            if (isSideMenuActive)
            {
                //Make sure button doesn't deactivate
                awayTeamFastModeToggle.ActivateToggle();
            }
            else
            {
                //Make sure button doesn't deactivate
                sideMenu.awayFastModeToggle.ActivateToggle();
            }

            //Start fast mode
            if (activeButton == ActiveButton.none || activeButton == ActiveButton.homeTeam)
            {
                // Away counterpart: the away tab opens from none or home, and this must come
                // before FAST_MODE2 is set for the same reason as on the home side.
                AwayTeamButtonAction();
            }
            BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.FAST_MODE2);

            //Close toolbars
            ToolbarController.Instance.CloseToolbars();
        }
        else
        {
            //Deactivate fast Mode
            awayTeamFastModeToggle.DeactivateToggle();
            // Both away copies are cleared, keeping the pair in step before the previous mode is
            // restored.
            sideMenu.awayFastModeToggle.DeactivateToggle();

            //Deactivate fast mode
            BoardManager.ChangeMode(BoardManager.m_PreviousBoardManagerState); //SET TO LAST MODE THAT WASN'T FASTMODE 
        }

        //Update Tool tab properties
        if (activeButton == ActiveButton.tools && UIMaster.Instance.toolsMenu.IsEditTabActive())
        {
            UIMaster.Instance.toolsMenu.editTabController.UpdateToggleStates();
        }
    }

    private void DeactivateButtons(ActiveButton prevActiveButton)
    {
        // Each case unhighlights the button and its side-menu twin and hides the tab. The tools
        // and team cases also return the board to MOVE_MODE, and the team cases clear their
        // quick-formation and fast-mode toggles. The none case recurses over all four, so the
        // toolbars close after every recursive call as well as once at the end.
        switch (prevActiveButton)
        {
            case ActiveButton.menu:
                menuButton.DeactivateButton(false);
                sideMenu.menuButton.DeactivateButton(false);
                menuTab.SetActive(false);
                break;

            case ActiveButton.tools:
                toolsButton.DeactivateButton(false);
                sideMenu.toolsButton.DeactivateButton(false);
                BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
                toolsTab.SetActive(false);
                break;

            case ActiveButton.homeTeam:
                homeTeamButton.DeactivateButton(false);
                sideMenu.homeTeamButton.DeactivateButton(false);
                homeTeamQuickFormationToggle.DeactivateToggle();
                homeTeamFastModeToggle.DeactivateToggle();
                sideMenu.homeFastModeToggle.DeactivateToggle();
                BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
                teamTab.SetActive(false);
                break;

            case ActiveButton.awayTeam:
                awayTeamButton.DeactivateButton(false);
                sideMenu.awayTeamButton.DeactivateButton(false);
                awayTeamQuickFormationToggle.DeactivateToggle();
                awayTeamFastModeToggle.DeactivateToggle();
                sideMenu.awayFastModeToggle.DeactivateToggle();
                BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.MOVE_MODE);
                teamTab.SetActive(false);
                break;

            case ActiveButton.none:
                DeactivateButtons(ActiveButton.homeTeam);
                DeactivateButtons(ActiveButton.awayTeam);
                DeactivateButtons(ActiveButton.tools);
                DeactivateButtons(ActiveButton.menu);
                break;
        }

        //Reset toolbar
        ToolbarController.Instance.CloseToolbars();
    }

    public void SetTeamLogos()
    {
        SetTeamLogo(true);
        SetTeamLogo(false);
    }

    public void SetTeamLogo(bool isHomeTeam)
    {
        // Home reads the team 1 model and away reads the team 2 model.
        Sprite teamLogo = isHomeTeam ? BoardManager.m_CurrentTeam1Model.GetTeamLogoSprite() : BoardManager.m_CurrentTeam2Model.GetTeamLogoSprite();

        //Get the appropriate logo components
        if (isHomeTeam)
        {
            homeTeamLogo.sprite = teamLogo;
        }
        else
        {
            awayTeamLogo.sprite = teamLogo;
        }

        // The side menu gets the same sprite. Menu3DButtonsController.SetLogos later copies the
        // sprites from these two images when the 3D tab starts.
        sideMenu.SetTeamLogo(teamLogo, isHomeTeam);
    }

    public void DisableButtonsForPlay()
    {
        // All eight main controls are disabled during playback. If the side menu is in use it is
        // disabled, and EnableButtonsAfterPlay returns it to Hide, not Show.
        homeTeamFastModeToggle.DisableToggle();
        awayTeamFastModeToggle.DisableToggle();

        homeTeamButton.DisableButton();
        awayTeamButton.DisableButton();

        homeTeamQuickFormationToggle.DisableToggle();
        awayTeamQuickFormationToggle.DisableToggle();

        menuButton.DisableButton();
        toolsButton.DisableButton();

        if (isSideMenuActive)
        {
            sideMenu.Disable();
        }
    }

    public void EnableButtonsAfterPlay()
    {
        //Reenable normal buttons
        homeTeamFastModeToggle.EnableToggle();
        awayTeamFastModeToggle.EnableToggle();

        homeTeamButton.EnableButton();
        awayTeamButton.EnableButton();

        homeTeamQuickFormationToggle.EnableToggle();
        awayTeamQuickFormationToggle.EnableToggle();

        menuButton.EnableButton();
        toolsButton.EnableButton();

        //Hide side menu
        if (isSideMenuActive)
        {
            // Returns the side menu to its Hide state, as SetSideMenu(true) does.
            sideMenu.Hide();
        }
    }

    //CALLBACKS
    private void InitializeCallbacks()
    {
        // Each method is converted to a delegate once here, and the same delegate instance is
        // passed on every quick-formation click.
        homeTeamQuickFormationCallback = HomeTeamQuickFormationCallback;
        awayTeamQuickFormationCallback = AwayTeamQuickFormationCallback;
    }

    public void HomeTeamQuickFormationCallback()
    {
        homeTeamQuickFormationToggle.DeactivateToggle();
    }

    public void AwayTeamQuickFormationCallback()
    {
        awayTeamQuickFormationToggle.DeactivateToggle();
    }
}
