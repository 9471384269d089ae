/*
 * Slides the side menu horizontally between three anchored x positions and forwards its buttons to
 * UIMaster's main buttons. Show, Hide and Disable flip and offset the handle arrow, then call
 * SetMovement. Update then moves the menu at 500 units per second until it reaches or passes the
 * target and snaps to it. HandleClicked toggles on isShowing, which Disable leaves unchanged, and
 * every other click handler calls Hide first.
 */
using EXtensionMethods;
using UnityEngine;
using UnityEngine.UI;

public class SideMenu : MonoBehaviour
{
    private const float SHOWING_POSITION = -195.95f;
    private const float HIDING_POSITION = -45f;
    private const float DISABLED_POSITION = 50f;

    private RectTransform _rectTransform;
    /// <summary>
    /// Fetched on first use and cached, so it is valid even before Start has run.
    /// </summary>
    private RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = GetComponent<RectTransform>();
            }
            return _rectTransform;
        }
    }

    public RectTransform handleArrow;

    [Header("Buttons")]
    public DualButton menuButton;
    public DualButton toolsButton;
    public DualButton homeTeamButton;
    public DualButton awayTeamButton;

    [Header("Team Logo Images")]
    public Image homeTeamLogo;
    public Image awayTeamLogo;

    [Header("Fast Mode")]
    public DualToggle homeFastModeToggle;
    public DualToggle awayFastModeToggle;

    bool isShowing = false;
    bool isMoving = false;
    float targetPosition = 0f;
    float currentSpeed = 0f;
    float movementSpeed = 500f;


    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            float speedDisp = currentSpeed * Time.deltaTime;
            float dispTotal = rectTransform.anchoredPosition.x + speedDisp;
            // Overshoot check. Example: at -100 heading to -195.95 at -500 per second with
            // deltaTime 0.2, the next x is -200, which is past the target, so the menu snaps to
            // -195.95 and stops.
            if ((dispTotal < targetPosition && currentSpeed < 0f) || (dispTotal > targetPosition && currentSpeed > 0f))
            {
                rectTransform.SetAnchoredPositionX(targetPosition);
                isMoving = false;
                return;
            }
            rectTransform.SetAnchoredPositionX(dispTotal);
        }
    }

    void SetMovement(float target)
    {
        isMoving = true;
        targetPosition = target;
        // The sign of the speed sets the direction. If the target equals the current x, the speed
        // is positive and the first Update snaps straight to it.
        currentSpeed = targetPosition > rectTransform.anchoredPosition.x ? movementSpeed : -movementSpeed;
    }

    public void Show()
    {
        isShowing = true;
        // An x scale of 1 or -1 mirrors the arrow to point in the direction the menu will move
        // next.
        handleArrow.SetLocalScaleX(1f);
        handleArrow.SetAnchoredPositionX(28f);
        SetMovement(SHOWING_POSITION);
    }

    public void Hide()
    {
        isShowing = false;
        handleArrow.SetLocalScaleX(-1f);
        handleArrow.SetAnchoredPositionX(40f);
        SetMovement(HIDING_POSITION);
    }

    /// <summary>
    /// Moves further out than Hide without clearing isShowing, so the next HandleClicked acts on
    /// whichever state came before.
    /// </summary>
    public void Disable()
    {
        handleArrow.SetLocalScaleX(-1f);
        handleArrow.SetAnchoredPositionX(40f);
        SetMovement(DISABLED_POSITION);
    }

    public void SetTeamLogo(Sprite sprite, bool isHomeTeam)
    {
        if (isHomeTeam)
        {
            homeTeamLogo.sprite = sprite;
        }
        else
        {
            awayTeamLogo.sprite = sprite;
        }
    }

    public void HandleClicked()
    {
        if (isShowing)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    public void MenuButtonClicked()
    {
        Hide();
        UIMaster.Instance.mainButtons.MenuButtonClicked();
    }

    public void ToolsButtonClicked()
    {
        Hide();
        UIMaster.Instance.mainButtons.ToolsButtonClicked();
    }

    /// <summary>
    /// Stores CollapsedWindow as false and writes the settings to file, so the choice persists.
    /// </summary>
    public void ExpandButtonClicked()
    {
        Hide();
        UIMaster.Instance.mainButtons.ToggleSideMenu();
        UserSettings.CollapsedWindow = false;
        UserSettings.SaveSettingsToFile();
    }

    public void TeamButtonClicked(bool isHomeTeam)
    {
        Hide();
        if (isHomeTeam)
        {
            UIMaster.Instance.mainButtons.HomeTeamButtonClicked();
        }
        else
        {
            UIMaster.Instance.mainButtons.AwayTeamButtonClicked();
        }
    }

    public void FastModeToggleClicked(bool isHomeTeam)
    {
        Hide();
        if (isHomeTeam)
        {
            UIMaster.Instance.mainButtons.HomeTeamFastModeClicked();
        }
        else
        {
            UIMaster.Instance.mainButtons.AwayTeamFastModeClicked();
        }
    }
}
