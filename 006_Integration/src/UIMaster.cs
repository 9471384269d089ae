/*
 * Central hub for the main UI. It starts up the menus and dialog, popup and toolbar controllers in
 * a fixed order, re-applies localized strings, and toggles UI parts for screen captures and 3D
 * animations. It keeps a counted activity blocker. It also lays out the menu button row and the
 * boards popup arrow by fixed offsets, depending on which optional buttons are available.
 */
using System;
using System.Linq;
using UnityEngine;

public class UIMaster : MonoBehaviour {
    public ActivityIndicator activityIndicator { get; private set; }

    private static string UNTAGGED_TAG = "Untagged";
    private static string EDITOR_ONLY_TAG = "EditorOnly";

    static UIMaster _instance;
    /// <summary>
    /// Found lazily by a scene search and cached; Awake uses it to keep one instance.
    /// </summary>
    public static UIMaster Instance {
        get {
            if (_instance == null)
                _instance = FindObjectOfType<UIMaster>();
            return _instance;
        }
    }

    [Header("Parent UI References")]
    public MainButtons mainButtons;
    public MenuButtons menuButtons;
    public ToolsMenu toolsMenu;
    public TeamRosterMenu teamRosterMenu;
    public Menu3DController menu3D;
    public ThreeDUI threeDUI;
    public GameObject activityBlocker;
    /// <summary>
    /// Counts outstanding BlockActivity(true) calls so nested blocks keep the blocker shown.
    /// </summary>
    int blockerCount = 0;
    public int initializationCounter;
    public GameObject bottomBarBlocker;
    public bool initialized;
    /// <summary>
    /// Any UIMaster that is not the one Instance found destroys its own game object and skips
    /// setup.
    /// </summary>
    private void Awake() {
        if (Instance != this) {
            Destroy(gameObject);
            return;
        }

        activityIndicator = GetComponentInChildren<ActivityIndicator>();
    }

    /// <summary>
    /// Child menus start before the dialog, popup and toolbar controllers. initialized is set just
    /// before HandleRemoteUpdate runs, and the register dialog opens only when no user account is
    /// stored.
    /// </summary>
    public void Initialize() {
        // Invert hierarchy here so we can assure the popups are initialized before the objects, etc
        activityIndicator.Show(false);
        mainButtons.Initialize();
        toolsMenu.Initialize();
        teamRosterMenu.Initialize();

        menu3D.Initialize();

        DialogController.Instance.Initialize();
        PopUpController.Instance.Initialize();
        ToolbarController.Instance.Initialize();

        // Update strings on all text components
        foreach (DravatiaTextComponent textComponent in this.transform.GetComponentsInChildren<DravatiaTextComponent>(true)) {
            textComponent.SetString();
        }

        if (string.IsNullOrEmpty(UserSettings.UserAccount)) {
            DialogController.Instance.OpenRegisterDialog(DravatiaText.TPMessenges.REGISTER_NEW_FEATURES_TEXT, null);
        }

        this.initialized = true;

        Main.Instance.HandleRemoteUpdate();
    }

    /// <summary>
    /// Lighter re-run that refreshes the main buttons, the roster menu and the popups without the
    /// rest of Initialize.
    /// </summary>
    public void Reinitialize() {
        // Invert hierarchy here so we can assure the popups are initialized before the objects, etc
        mainButtons.Reinitialize();
        teamRosterMenu.Reinitialize();
        PopUpController.Instance.Reinitialize();
    }

    public void UpdateLanguage() {
        foreach (DravatiaTextComponent textComponent in this.transform.GetComponentsInChildren<DravatiaTextComponent>(true)) {
            textComponent.SetString();
        }
        DialogController.Instance.UpdateLanguage();
    }

    public void Clear() {
        teamRosterMenu.Clear();
        PopUpController.Instance.Clear();
    }

    public void SetBottomBarBlockerActive(bool activeState) {
        bottomBarBlocker.SetActive(activeState);
    }

    /// <summary>
    /// HideForCapture and ShowAfterCapture toggle the same three objects; the show call sets all
    /// three active whatever their state was before the hide.
    /// </summary>
    public void HideForCapture() {
        this.mainButtons.gameObject.SetActive(false);
        this.menu3D.gameObject.SetActive(false);
        Main.Instance.bottomBar.gameObject.SetActive(false);
    }

    public void ShowAfterCapture() {
        this.mainButtons.gameObject.SetActive(true);
        this.menu3D.gameObject.SetActive(true);
        Main.Instance.bottomBar.gameObject.SetActive(true);
    }

    public void DisableFor3DAnimation() {
        menu3D.buttons3DController.DisableForAnimation();
        menu3D.animation3DController.SetPlayButton(false);
    }

    public void EnableFor3DAnimation() {
        menu3D.buttons3DController.EnableAfterAnimation();
        menu3D.animation3DController.SetPlayButton(true);
    }

    public void ActivateEightBitMode3D(bool active) {
        menu3D.buttons3DController.SetEightBitMode(active);
    }

    public void SetSharePopoverPositionExport2D() {
        RectTransform buttonRect = menuButtons.exportButton.buttonImage.rectTransform;
        SetSharePopoverPosition(buttonRect);
    }

    public void SetSharePopoverPositionExport3D() {
        RectTransform buttonRect = menu3D.buttons3DController.exportButton.buttonImage.rectTransform;
        SetSharePopoverPosition(buttonRect);
    }

    public void SetSharePopoverPositionFileDialog() {
        RectTransform shareButton = DialogController.Instance.fileDialog.exportButton;
        this.SetSharePopoverPosition(shareButton);
    }
    private void SetSharePopoverPosition(RectTransform buttonRect) {
    }

    /// <summary>
    /// Each true raises the count and shows the blocker; each false lowers it and hides the blocker
    /// only at zero or below. Example: two blocks and one unblock leave the count at 1 and the
    /// blocker shown.
    /// </summary>
    public void BlockActivity(bool block) {
        if(block) {
            blockerCount++;
            activityBlocker.gameObject.SetActive(true);
        } else {
            blockerCount--;
            if(blockerCount <= 0) {
                activityBlocker.gameObject.SetActive(false);
            }
        }
    }

    public bool IsInitializing() {
        // initializationCounter is public and is not changed in this class.
        return initializationCounter > 0;
    }

    public bool IsOnToolsEditTab() {
        return toolsMenu.isActiveAndEnabled && toolsMenu.IsEditTabActive();
    }


    /// <summary>
    /// Names the one field button kept in the row for the current sport; sports other than
    /// basketball and ice hockey use "Field Button".
    /// </summary>
    private static string GetSportFieldButton() {
        switch (BoardManager.m_CurrentSport) {
            case BoardManager.SPORTID.BASKETBALL:
                return "Basket Field Button";
            case BoardManager.SPORTID.ICE_HOCKEY:
                return "Hockey Field Button";
        }
        return "Field Button";
    }

    /// <summary>
    /// Horizontal layout offsets, in local units, for the menu button row and its optional buttons.
    /// </summary>
    private const float FIRST_BUTTON_DEFAULT_X = -458f;
    private const float BUTTON_DELTA = 93f;
    private const float BUTTON_SEPARATOR_DELTA = 112f;
    private const float BUTTON_3D_X_DIFF = 55f;

    public void RefreshMenuButtons(bool has3D, bool hasVideos, bool hasVelroTra) {
        // CYA try/catch to avoid crash since this may not work if scene has changed
        try {
            GameObject menuButtonsGO = this.menuButtons.gameObject;

            DualButton[] buttons = this.menuButtons.GetComponentsInChildren<DualButton>(true);
            // If a named button is missing, Array.Find yields null and the next access throws; the
            // catch then ends the layout at that point with nothing logged.
            RectTransform[] buttonRects = buttons.Select(b => b.GetComponent<RectTransform>()).ToArray();

            // 3D button
            RectTransform rectTransform3D = Array.Find(buttonRects, b => (b.gameObject.name.Equals("ThreeD Button")));
            rectTransform3D.gameObject.SetActive(has3D);

            // Tactic Pedia button
            RectTransform velroTraRectTransform = menuButtons.tpediaButton;
            velroTraRectTransform.gameObject.SetActive(hasVelroTra);

            // Video button
            RectTransform videoRectTransform = Array.Find(buttonRects, b => (b.gameObject.name.Equals("Video Button")));
            videoRectTransform.gameObject.SetActive(hasVideos);

            // Calculate first button X
            float firstButtonX = FIRST_BUTTON_DEFAULT_X;
            // Example: with 3D, Tactic Pedia and videos all present, x starts at −458 − (93 − 37)
            // − 93/2 = −560.5; with none of them, it starts at −458 + 55 = −403.
            firstButtonX += has3D ? 0f : BUTTON_3D_X_DIFF;
            firstButtonX -= hasVelroTra ? (BUTTON_DELTA - 37f) : 0f;
            if (hasVideos) {
                firstButtonX -= has3D ? BUTTON_DELTA / 2f : BUTTON_SEPARATOR_DELTA / 2f;
            }

            float x = firstButtonX;
            // Buttons go in hierarchy order, and field buttons for other sports are skipped.
            // Buttons hidden above are not skipped, so they still advance x.
            for (int i = 0; i < buttonRects.Length; i++) {
                // Field buttons are all inactive, except one
                if (!buttonRects[i].name.Contains("Field Button") || buttonRects[i].name.Equals(GetSportFieldButton())) {
                    buttonRects[i].SetLocalPositionX(x);

                    // Export, Save As, Help, Field button and 3D button have different widths
                    if (buttonRects[i].name.Contains("Save As Button") || 
                        buttonRects[i].name.Contains("Help Button") || 
                        buttonRects[i].name.Contains("Export Button") || 
                        buttonRects[i].name.Equals(GetSportFieldButton()) ||
                        buttonRects[i].name.Equals("ThreeD Button")) {
                        // Wide buttons advance 112 and all others 93.
                        x += BUTTON_SEPARATOR_DELTA;
                    } else {
                        x += BUTTON_DELTA;
                    }
                }
            }

            
            // Fix video when no 3D tool was selected
            if (hasVideos && !has3D) {
                // Without 3D, the video button is moved a further 112 to the left.
                float newVideoX = videoRectTransform.localPosition.x;
                newVideoX -= BUTTON_SEPARATOR_DELTA;
                videoRectTransform.SetLocalPositionX(newVideoX);
            }

            // Fix Tactic Pedia when other objects have different widths
            if (hasVelroTra) {
                // The Tactic Pedia separator is shown only when there is no video button.
                var seperatorImage = Array.Find(velroTraRectTransform.GetComponentsInChildren<UnityEngine.UI.Image>(true), g => g.name.Equals("Separator"));
                seperatorImage.gameObject.SetActive(!hasVideos);

                float newTacticalX = velroTraRectTransform.localPosition.x;

                // Shift left by 93 with 3D but no videos, by 112 with videos but no 3D, by 93 +
                // 112 = 205 with neither, and not at all with both.
                if (has3D && !hasVideos) {
                    newTacticalX -= BUTTON_DELTA;
                }
                else if (!has3D && hasVideos) {
                    newTacticalX -= BUTTON_SEPARATOR_DELTA;
                }
                else if (!has3D && !hasVideos) {
                    newTacticalX -= BUTTON_DELTA + BUTTON_SEPARATOR_DELTA;
                }
                velroTraRectTransform.SetLocalPositionX(newTacticalX);
            }

            // The arrow is looked for among the direct children of the boards popup's first child;
            // if it is missing an error is logged rather than thrown.
            var popUp = this.GetComponentInChildren<PopUpController>(true).GetComponentInChildren<BoardsPopUpController>(true);

            // Boards popup arrow
            var popupTransform = popUp.gameObject.transform.GetChild(0);
            GameObject boardArrowObject = null;
            for (int i = 0; i < popupTransform.childCount; i++) {
                if (popupTransform.GetChild(i).name.Equals("Arrow")) {
                    boardArrowObject = popupTransform.GetChild(i).gameObject;
                    break;
                }
            }

            if (boardArrowObject == null) {
                Debug.LogError("Could not find Boards Popup's arrow");
            }
            else {
                RectTransform boardArrowRect = boardArrowObject.GetComponent<RectTransform>();
                float x_value = -305f;
                // Example: with 3D and both other buttons the arrow sits at −305 + 158.5 = −146.5.
                // With videos only it sits at −249. Without 3D and without the videos-only case it
                // stays at −305.
                if (!has3D && !hasVelroTra && hasVideos) {
                    x_value += 56f;
                }
                else if (has3D) {
                    if ((hasVelroTra && !hasVideos) || (!hasVelroTra && hasVideos)) {
                        x_value += BUTTON_SEPARATOR_DELTA;
                    }
                    else if (hasVelroTra && hasVideos) {
                        x_value += 158.5f;
                    }
                    else {
                        x_value += 56f;
                    }
                }
                boardArrowRect.SetAnchoredPositionX(x_value);
            }
        }
        catch {
        }
    }
}
