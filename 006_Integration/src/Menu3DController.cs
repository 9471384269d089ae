/*
 * Drives a two-tab 3D menu with an edit tab and an animation tab. Initialize resets the toggles
 * and sub-controllers, and OpenMenu then picks a tab. The activeTab field is the state every
 * handler reads: each switch first passes the old value to DeactivateTab, then shows the new tab
 * and calls its controller's StartTab. The animation toggle gets DeactivateToggle when the board
 * view is an AnimatedBoardView and DisableToggle otherwise.
 */
using UnityEngine;

/// <summary>
/// Script to control the 3d Menu.
/// </summary>
public class Menu3DController : MonoBehaviour
{
    /// <summary>
    /// edit is 0, animation 1 and none 2; none means no tab has been selected yet, as right after
    /// Initialize.
    /// </summary>
    private enum ActiveTab
    {
        edit = 0,
        animation,
        none,
    }

    #region PublicVariables
    [Header("Tabs Controllers")]
    public Menu3DButtonsController buttons3DController;
    public Animation3DTabController animation3DController;
    [Header("Tabs Toggles")]
    public TextDualToggle editTabToggle;
    public DualToggle animationTabToggle;
    [Header("Tabs References")]
    public GameObject editTab;
    public GameObject animationTab;
    #endregion

    #region PrivateVariables
    private ActiveTab activeTab = ActiveTab.none;
    #endregion

    #region Public methods
    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public void Initialize()
    {
        // Resetting to none makes the next OpenMenu choose the edit tab, because its animation
        // branch requires activeTab to already be animation.
        activeTab = ActiveTab.none;
        editTabToggle.DeactivateToggle();
        animationTabToggle.DeactivateToggle();

        buttons3DController.Initialize();
        animation3DController.Initialize();
        // This overrides the earlier deactivation with DisableToggle whenever the board view is
        // not an AnimatedBoardView.
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            animationTabToggle.DeactivateToggle();
        }
        else
        {
            animationTabToggle.DisableToggle();
        }

        SetTabScale();
    }

    /// <summary>
    /// Sets the tab scale.
    /// </summary>
    private void SetTabScale()
    {
        RectTransform editTooth = editTabToggle.GetComponent<RectTransform>();
        RectTransform animationTooth = animationTabToggle.GetComponent<RectTransform>();

        // Casting both operands avoids integer division, which would turn 1920 / 1080 into 1
        // instead of about 1.78.
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float defaultAspect = (float)UIUtils.DEFAULT_WIDTH / (float)UIUtils.DEFAULT_HEIGHT;

        // At the default aspect each tooth is 80 by 60 and sits 27.5 from the anchor; at any other
        // aspect it is 70 by 50 at 23.5. The edit tooth is placed above and the animation tooth
        // below.
        if (UIUtils.AlmostEqual(screenAspect, defaultAspect))
        {
            editTooth.anchoredPosition = new Vector2(-465, 27.5f);
            editTooth.sizeDelta = new Vector2(80f, 60f);
            animationTooth.anchoredPosition = new Vector2(-465, -27.5f);
            animationTooth.sizeDelta = new Vector2(80f, 60f);
            return;
        }

        editTooth.anchoredPosition = new Vector2(-465, 23.5f);
        editTooth.sizeDelta = new Vector2(70f, 50f);
        animationTooth.anchoredPosition = new Vector2(-465, -23.5f);
        animationTooth.sizeDelta = new Vector2(70f, 50f);
    }

    /// <summary>
    /// Opens the menu.
    /// </summary>
    public void OpenMenu()
    {
        if(BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            animationTabToggle.DeactivateToggle();
        }
        else
        {
            animationTabToggle.DisableToggle();
        }

        // Falls back to the edit tab when the last tab was animation but the board view is no
        // longer animated.
        if (activeTab == ActiveTab.animation && BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            // Since activeTab is already animation here, this call only re-activates the toggle
            // and does not call the animation controller's StartTab.
            AnimationTabButtonClicked();
        }
        else
        {
            EditTabButtonClicked();
        }

        // Runs on every open, whichever tab was chosen.
        Board3DManager.instance.SetObjectsScale(UserSettings.PlayerScale3D, false);
        buttons3DController.StartTab();
    }


    /// <summary>
    /// Animations the tab button clicked.
    /// </summary>
    public void AnimationTabButtonClicked()
    {
        // A click on the tab that is already active, or on a toggle that is not interactable,
        // skips the switch and leaves activeTab unchanged.
        if(animationTabToggle.isInteractable && activeTab != ActiveTab.animation)
        {
            DeactivateTab(activeTab);
            activeTab = ActiveTab.animation;
            animationTabToggle.ActivateToggle();
            animationTab.SetActive(true);
            animation3DController.StartTab();
        }
        else
        {
            if(activeTab == ActiveTab.animation)
            {
                animationTabToggle.ActivateToggle();
            }
        }
    }

    /// <summary>
    /// Edits the tab button clicked.
    /// </summary>
    public void EditTabButtonClicked()
    {
        // Follows the same order as the animation handler: the old tab is deactivated before the
        // edit toggle, activeTab and the edit object change.
        if (editTabToggle.isInteractable && activeTab != ActiveTab.edit)
        {
            DeactivateTab(activeTab);
            editTabToggle.ActivateToggle();
            activeTab = ActiveTab.edit;
            editTab.SetActive(true);
            buttons3DController.StartTab();
        }
        else
        {
            if(activeTab == ActiveTab.edit)
            {
                editTabToggle.ActivateToggle();
            }
        }   
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Deactivates the tab.
    /// </summary>
    private void DeactivateTab(ActiveTab previousActiveTab)
    {
        switch (previousActiveTab)
        {
            // With no previous tab known, both tab objects are hidden so that only the newly
            // chosen tab ends up visible.
            case (ActiveTab.none):
                {
                    if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
                    {
                        animationTabToggle.DeactivateToggle();
                    }
                    else
                    {
                        animationTabToggle.DisableToggle();
                    }

                    editTab.SetActive(false);
                    animationTab.SetActive(false);
                    break;
                }
            // Leaving the edit tab resets only the edit toggle and object; the animation toggle
            // keeps its state.
            case (ActiveTab.edit):
                {
                    editTabToggle.DeactivateToggle();
                    editTab.SetActive(false);
                    break;
                }
            case (ActiveTab.animation):
                {
                    if(BoardManager.m_CurrentBoardView is AnimatedBoardView)
                    {
                        animationTabToggle.DeactivateToggle();
                    }
                    else
                    {
                        animationTabToggle.DisableToggle();
                    }
                    animationTab.SetActive(false);
                    break;
                }
        }
    }
    #endregion
}
