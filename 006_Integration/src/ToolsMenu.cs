/*
 * Switches the tools panel between an edit tab and an animation tab, and records the shown tab in
 * activeTab. Clicking a tab hides the previous one through DeactivateTab, shows the new panel and
 * calls its controller's StartTab. The animation tab needs an AnimatedBoardView. For a static
 * board the code asks whether to convert it and, on Yes, converts it in a coroutine and re-enters
 * the animation tab. Each tab click ends by closing the toolbars and refreshing the fast-mode
 * toggles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToolsMenu : MonoBehaviour
{
    public EditTabController editTabController;
    public AnimationTabController animationTabController;
    [Header("Tab References")]
    public GameObject editTab;
    public GameObject animationTab;
    [Header("Tab Buttons")]
    public DualToggle editTabToggle;
    public DualToggle animationTabToggle;
    /// <summary>
    /// none means no tab has been shown since Initialize; DeactivateTab then hides both panels.
    /// </summary>
    private ActiveTab activeTab = ActiveTab.none;

    private enum ActiveTab
    {
        edit,
        animation,
        none
    }

    public void Initialize()
    {
        activeTab = ActiveTab.none;
        editTabToggle.DeactivateToggle();
        animationTabToggle.DeactivateToggle();
        editTabController.Initialize();
        animationTabController.Initialize();
        animationTabToggle.DeactivateToggle();
        // The tab buttons' layout depends on the screen aspect, using the same ratio test as the
        // roster menu.
        SetTabScale();
    }

    private void SetTabScale()
    {
        RectTransform editRT = editTabToggle.GetComponent<RectTransform>();
        RectTransform animationRT = animationTabToggle.GetComponent<RectTransform>();

        float screenRatio = (float)Screen.width / (float)Screen.height;
        float dravatiaRatio = (float)UIUtils.DEFAULT_WIDTH / (float)UIUtils.DEFAULT_HEIGHT;
        if (UIUtils.AlmostEqual(screenRatio, dravatiaRatio))
        {
            editRT.anchoredPosition = new Vector2(-465f, 27.5f);
            editRT.sizeDelta = new Vector2(70f, 50f);
            animationRT.anchoredPosition = new Vector2(-465f, -27.5f);
            animationRT.sizeDelta = new Vector2(70f, 50f);
        } else
        {
            editRT.anchoredPosition = new Vector2(-458f, 23.5f);
            editRT.sizeDelta = new Vector2(60f, 40f);
            animationRT.anchoredPosition = new Vector2(-458f, -23.5f);
            animationRT.sizeDelta = new Vector2(60f, 40f);
        }
    }

    public void OpenMenu()
    {
        animationTabToggle.DeactivateToggle();
        // The animation tab is reopened only if it was the last tab and the board is still
        // animated; otherwise the menu falls back to the edit tab.
        if (activeTab == ActiveTab.animation && BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            if (activeTab == ActiveTab.animation)
            {
                animationTabController.StartTab();
            }
            AnimationTabButtonClicked();
        }
        else
        {
            EditTabButtonClicked();
        }
    }

    public void EditTabButtonClicked()
    {
        // Switching path: the current tab is hidden first so only one panel is active.
        if (editTabToggle.isInteractable && activeTab != ActiveTab.edit)
        {
            DeactivateTab(activeTab);
            editTabToggle.ActivateToggle();
            activeTab = ActiveTab.edit;
            editTab.SetActive(true);
            editTabController.StartTab();
        }
        else if (activeTab == ActiveTab.edit)
        {
            // Clicking the already active edit tab shows the panel again and restarts the tab
            // without hiding anything.
            editTab.SetActive(true);
            editTabToggle.ActivateToggle();
            editTabController.StartTab();
        }
        ToolbarController.Instance.CloseToolbars();
        UIMaster.Instance.mainButtons.UpdateFastModeToggles();
    }

    public void AnimationTabButtonClicked()
    {
        if (animationTabToggle.isInteractable && activeTab != ActiveTab.animation)
        {
            if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
            {
                DeactivateTab(activeTab);
                activeTab = ActiveTab.animation;
                animationTabToggle.ActivateToggle();
                animationTab.SetActive(true);
                animationTabController.StartTab();
            }
            else
            {
                // A static board cannot open the animation tab; the toggle is switched back off
                // and ConvertBoardCallback handles the answer.
                DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.Confirmation.CONVERT_STATIC_BOARD_ANIM_TEXT, ConvertBoardCallback);
                animationTabToggle.DeactivateToggle();
            }
        }
        else if (activeTab == ActiveTab.animation)
        {
            animationTabToggle.ActivateToggle();
        }
        ToolbarController.Instance.CloseToolbars();
        UIMaster.Instance.mainButtons.UpdateFastModeToggles();
    }

    private void DeactivateTab(ActiveTab previousActiveTab)
    {
        switch (previousActiveTab)
        {
            case ActiveTab.animation:
                animationTabToggle.DeactivateToggle();
                animationTab.SetActive(false);
                break;
            case ActiveTab.edit:
                editTabToggle.DeactivateToggle();
                editTab.SetActive(false);
                break;
            case ActiveTab.none:
                // With no tab recorded, both panels are hidden.
                animationTabToggle.DeactivateToggle();
                editTab.SetActive(false);
                animationTab.SetActive(false);
                break;
        }
    }

    public void DisableButtonsForPlay()
    {
        editTabController.itemsToggle.DisableButton();
        editTabController.notesButton.DisableButton();
        editTabController.effectsButton.DisableButton();
        editTabController.textButton.DisableButton();
    }

    public void EnableButtonsAfterPlay()
    {
        editTabToggle.EnableToggle();
        editTabController.itemsToggle.EnableButton();
        editTabController.notesButton.EnableButton();
        editTabController.effectsButton.EnableButton();
        editTabController.textButton.EnableButton();
    }

    public void ConvertBoardCallback(ConfirmationDialog.DialogResult result)
    {
        if (result == ConfirmationDialog.DialogResult.Yes)
        {
            ToolbarController.Instance.CloseToolbars();
            StartCoroutine(ConvertBoardCoroutine());
        }
    }

    IEnumerator ConvertBoardCoroutine()
    {
        BoardManager.ShowActivity(true);
        // Waiting one frame lets the activity indicator show before the conversion runs on the
        // next frame.
        yield return 0;
        AnimatedBoardManager.CreateAnimatedBoardFromStaticBoard(BoardManager.m_CurrentBoardView);
        // After conversion the UI is reinitialized and AnimationTabButtonClicked runs again, which
        // opens the animation tab if the current view is now an AnimatedBoardView.
        UIMaster.Instance.Reinitialize();
        AnimationTabButtonClicked();
        BoardManager.ShowActivity(false);
    }
    public bool IsEditTabActive()
    {
        return activeTab == ActiveTab.edit;
    }
}
