using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the 3D tab: team label toggles, player facing arrows, export, camera and scale pop-ups, and
/// effects and exit buttons that are locked during animation.
/// </summary>
public class Menu3DButtonsController : MonoBehaviour {
    private Board3DManager board3DManager;

    [Header("Home Team Elements")]

    //Reference to home team logo
    public Image homeTeamLogo;

    //Reference to home name toggle
    public DualToggle homeNameToggle;

    //Reference to home number toggle
    public DualToggle homeNumberToggle;

    //Reference to home team right arrow button
    public DualToggle homeArrowRight;

    //Reference to home team left arrow button
    public DualToggle homeArrowLeft;

    // Away team logo reference
    [Header("Away Team Elements")]
    public Image awayTeamLogo;

    //Reference to away team right arrow button
    public DualToggle awayArrowRight;

    //Reference to away team left arrow button
    public DualToggle awayArrowLeft;

    //Reference to away name toggle
    public DualToggle awayNameToggle;

    //Reference to away number toggle
    public DualToggle awayNumberToggle;

    //Reference to ExportButton
    // pop - up elements
    [Header("Pop-Up Buttons")]
    public DualButton exportButton;

    //Reference to CameraButton
    public DualButton cameraButton;

    //Reference to ScaleButton
    public DualButton scaleButton;

    //Buttons that need to be disabled
    [Header("Buttons to Disable")]
    public DualButton effectsButton; //Reference to Effects Button
    public DualButton exitButton; //Reference to Exit Button
    public DualButton homeSettingsButton; //Reference to Home Settings Button
    public DualButton awaySettingsButton; //Reference to Away Settings Button

    private bool isAnimating;

    //Initialize all varios button components
    public void Initialize()
    {
        // The manager is looked up by type; StartTab looks it up again if the reference is
        // missing.
        board3DManager = FindObjectOfType<Board3DManager>();

        //Home Arrows
        homeArrowRight.DeactivateToggle();
        homeArrowLeft.DeactivateToggle();

        //Home Labels
        if (UserSettings.ShowHomeTeamName3D)
        {
            homeNameToggle.ActivateToggle();
        }
        else
        {
            homeNameToggle.DeactivateToggle();
        }

        if (UserSettings.ShowHomeTeamNumber3D)
        {
            homeNumberToggle.ActivateToggle();
        }
        else
        {
            homeNumberToggle.DeactivateToggle();
        }

        //Away Arrows
        awayArrowRight.DeactivateToggle();
        awayArrowLeft.DeactivateToggle();

        //Away Labels
        if (UserSettings.ShowAwayTeamName3D)
        {
            awayNameToggle.ActivateToggle();
        }
        else
        {
            awayNameToggle.DeactivateToggle();
        }

        if (UserSettings.ShowAwayTeamNumber3D)
        {
            awayNumberToggle.ActivateToggle();
        }
        else
        {
            awayNumberToggle.DeactivateToggle();
        }
    }

    //Start the tab
    public void StartTab()
    {
        //Make sure Board3DManager has been found since its no longer destroyed
        if (board3DManager == null)
        {
            board3DManager = FindObjectOfType<Board3DManager>();
        }
        
        // The first visit shows the 3D tutorial and saves the flag at once; the new-feature dialog
        // is considered only on later visits.
        if (!UserSettings.Tutorial3d)
        {
            DialogController.Instance.OpenTutorial3DDialog();
            UserSettings.Tutorial3d = true;
            UserSettings.SaveSettingsToFile();
        }
        else if (!DialogController.Instance.tutorial3D.isActiveAndEnabled && BoardManager.IsCurrentBoardAnimated()
                    && PlayerPrefs.GetInt("NEWFEATURE_8B", 0) == 0 && RemoteSettings.GetBool("showNewFeature3D", false))
        {
            DialogController.Instance.OpenNewFeatureDialog(DravatiaText.DialogLabels.NEWFEATURE_TITLE, DravatiaText.DialogLabels.NEWFEATURE_8B, Resources.Load<Sprite>("3DView/PixelArt/PlayerSprite/Fifa94"));
            PlayerPrefs.SetInt("NEWFEATURE_8B", 1);
            PlayerPrefs.Save();
        }
        
        // Logos are copied from the main buttons, so they match the 2D side.
        SetLogos();
        StartToggles();
    }

    public void DisableForAnimation()
    {
        // Also blocks team settings dialogs through TeamConfigButtonClicked while true.
        isAnimating = true;
        effectsButton.DisableButton();
        exitButton.DisableButton();
    }

    public void EnableAfterAnimation()
    {
        isAnimating = false;
        // Clears any export button state left from a click made during the animation.
        exportButton.DeactivateButton(false);
        effectsButton.EnableButton();
        exitButton.EnableButton();
    }

    /// <summary>
    /// Scaling is locked while eight-bit mode is on.
    /// </summary>
    public void SetEightBitMode(bool active)
    {
        if (active)
        {
            scaleButton.DisableButton();
        }
        else
        {
            scaleButton.EnableButton();
        }
    }

    //-----------------------------------Team Logos Set-Up-----------------------
    private void SetLogos()
    {
        homeTeamLogo.sprite = UIMaster.Instance.mainButtons.homeTeamLogo.sprite;
        awayTeamLogo.sprite = UIMaster.Instance.mainButtons.awayTeamLogo.sprite;
    }

    //----------------------------------------Button Clicks--------------------

    public void ExportButtonClicked()
    {
        if (exportButton.isInteractable)
        {
            DialogController.Instance.OpenExportDialog();
            // The button is reset as soon as the dialog opens; ExportPopUpCallback resets it the
            // same way.
            exportButton.DeactivateButton(false);
        }
    }

    public void ExportPopUpCallback()
    {
        exportButton.DeactivateButton(false);
    }

    public void CameraButtonClicked()
    {
        PopUpController.Instance.OpenCameraPopUp(CameraPopUpCallback);
    }

    public void CameraPopUpCallback()
    {
        cameraButton.DeactivateButton(false);
    }

    public void ScaleButtonClicked()
    {
        PopUpController.Instance.OpenScalePopUp(ScalePopUpCallback);
    }

    public void ScalePopUpCallback()
    {
        scaleButton.DeactivateButton(false);
    }

    public void TeamConfigButtonClicked(bool isHomeTeam)
    {
        if (!isAnimating)
        {
            DialogController.Instance.Open3DPlayerSettingsDialog(isHomeTeam);
        }
    }

    public void HelpButtonClicked()
    {
        Debug.Log("Aqui 2");
        DialogController.Instance.OpenTutorial3DDialog();
    }

    public void SettingButtonClicked()
    {
        // Clears the tapped selection before the settings dialog opens.
        board3DManager.ClearSelectionTap();
        DialogController.Instance.OpenSettings3DDialog();
    }

    public void ExitButtonClicked()
    {
        if (exitButton.isInteractable)
        {
            //Hide panel and clear the 3D Board
            board3DManager.Cleanup();

            //Close 3D View
            UIMaster.Instance.mainButtons.Close3D();
        }
    }

    public void EffectsButtonClicked()
    {
        if (effectsButton.isInteractable)
        {
            DialogController.Instance.OpenEffectsDialog();
        }
    }

    //Toggle visibility of team name
    public void NameButtonClicked(bool isHome)
    {
        if (isHome)
        {
            //Change Home Settings
            UserSettings.ShowHomeTeamName3D = !UserSettings.ShowHomeTeamName3D;
        }
        else
        {
            //Change Away Setttings
            UserSettings.ShowAwayTeamName3D = !UserSettings.ShowAwayTeamName3D;
        }
        
        //Save Settings
        UserSettings.SaveSettingsToFile();
    }

    //Toggle visibility of team number
    public void NumberButtonClicked(bool isHome)
    {
        if (isHome)
        {
            UserSettings.ShowHomeTeamNumber3D = !UserSettings.ShowHomeTeamNumber3D;
        }
        else
        {
            UserSettings.ShowAwayTeamNumber3D = !UserSettings.ShowAwayTeamNumber3D;
        }
        //Save Settings
        UserSettings.SaveSettingsToFile();
    }

    //Rotate the player to face right side
    public void RightArrowClicked(bool isHome)
    {
        Board3DManager.PlayerOrientation orientation = Board3DManager.PlayerOrientation.Right;

        if (isHome)
        {
            if (!homeArrowRight.isInteractable)
            {
                return;
            }

            //Update button and set correct orientation
            orientation = homeArrowRight.IsOn() ? Board3DManager.PlayerOrientation.Front : Board3DManager.PlayerOrientation.Right;
            homeArrowLeft.DeactivateToggle();
        }
        else
        {
            if (!awayArrowRight.isInteractable)
            {
                return;
            }

            //Update button and set correct orientation
            orientation = awayArrowRight.IsOn() ? Board3DManager.PlayerOrientation.Front : Board3DManager.PlayerOrientation.Right;
            awayArrowLeft.DeactivateToggle();
        }
        board3DManager.FlipTeam(isHome, orientation);
    }

    //Rotate the player to face left side
    public void LeftArrowClicked(bool isHome)
    {
        // A pressed left arrow turns the team to Back, releasing it goes back to Right.
        Board3DManager.PlayerOrientation orientation = Board3DManager.PlayerOrientation.Right;

        if (isHome)
        {
            if (!homeArrowLeft.isInteractable)
            {
                return;
            }

            //Update button and set correct orientation
            orientation = homeArrowLeft.IsOn() ? Board3DManager.PlayerOrientation.Back : Board3DManager.PlayerOrientation.Right;
            homeArrowRight.DeactivateToggle();
        }
        else
        {
            if (!awayArrowLeft.isInteractable)
            {
                return;
            }

            //Update button and set correct orientation
            orientation = awayArrowLeft.IsOn() ? Board3DManager.PlayerOrientation.Back : Board3DManager.PlayerOrientation.Right;
            awayArrowRight.DeactivateToggle();
        }
        board3DManager.FlipTeam(isHome, orientation);
    }

    /// <summary>
    /// Same label setup as Initialize, repeated each time the tab opens so it matches the saved
    /// settings.
    /// </summary>
    private void StartToggles()
    {
        //Set the proper values for the toggles
        if (UserSettings.ShowHomeTeamName3D)
        {
            homeNameToggle.ActivateToggle();
        }
        else
        {
            homeNameToggle.DeactivateToggle();
        }

        //Home Number Toggle
        if (UserSettings.ShowHomeTeamNumber3D)
        {
            homeNumberToggle.ActivateToggle();
        }
        else
        {
            homeNumberToggle.DeactivateToggle();
        }

        //Away Name toggle
        if (UserSettings.ShowAwayTeamName3D)
        {
            awayNameToggle.ActivateToggle();
        }
        else
        {
            awayNameToggle.DeactivateToggle();
        }

        //Away Number toggle
        if (UserSettings.ShowAwayTeamNumber3D)
        {
            awayNumberToggle.ActivateToggle();
        }
        else
        {
            awayNumberToggle.DeactivateToggle();
        }

        //Unable to use these toggles in animation mode so they disabled
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            homeArrowLeft.DisableToggle();
            homeArrowRight.DisableToggle();
            awayArrowLeft.DisableToggle();
            awayArrowRight.DisableToggle();
        }
        else
        {
            homeArrowLeft.EnableToggle();
            homeArrowRight.EnableToggle();
            awayArrowLeft.EnableToggle();
            awayArrowRight.EnableToggle();
        }
    }
}
