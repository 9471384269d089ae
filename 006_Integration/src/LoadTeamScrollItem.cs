/*
 * Drives one row of the load-team list: it shows a team's name, logo, favorite markers and a
 * player preview, and keeps the row's child elements in the same visual state. Each child element
 * reports presses and clicks back here. This item then moves every element to the pressed, active
 * or idle look and, on a click, tells the load-teams dialog which row was chosen before running
 * the action for the clicked element type. Initialize must run first, since SetScrollParent, the
 * press and click handlers and DeactivateItem all loop over the element array it fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadTeamScrollItem : MonoBehaviour
{
    /// <summary>
    /// Identifies which part of the row was touched; only delete, favorite and favoriteOpp trigger
    /// an extra dialog action on click, while logo and name only select the row.
    /// </summary>
    public enum ElementTypes
    {
        logo,
        name,
        delete,
        favorite,
        favoriteOpp
    };

    public TeamModel teamModel;

    public Text nameText;
    public Image favoriteIcon;
    public Image favoriteOppIcon;
    public Image logoImage;
    public Sprite favoriteSprite;
    public PlayerPreview playerPreview;
    /// <summary>
    /// Position of this row in the dialog's team list, passed to TeamSelected on every click so the
    /// dialog can map the row back to its team.
    /// </summary>
    [HideInInspector]
    public int indexInList;

    private bool isFavorite, isOppFavorite;

    /// <summary>
    /// Child elements of this row, including inactive ones, collected once in Initialize.
    /// </summary>
    LoadTeamScrollItemElement[] elements;
    
    public void Start()
    {
        Initialize();
    }

    public void Initialize()
    {
        elements = transform.GetComponentsInChildren<LoadTeamScrollItemElement>(true);
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].parentItem = this;
            elements[i].pointerDragThreshold = 40;
        }

		playerPreview.SetInteractable (false);

    }

    public void SetTeamModel(TeamModel model)
    {
        teamModel = model;
        // Prefers the stored name and falls back to the team name when it is null or empty; e.g. a
        // stored name of "" shows m_TeamName.
        nameText.text = string.IsNullOrEmpty(model.m_TeamStoredName) ? model.m_TeamName : model.m_TeamStoredName;
        logoImage.sprite = model.GetTeamLogoSprite();

        Color outlineColor = GameObjectManager.GetOutterColor(model);

        playerPreview.SetAppearance(model.m_Appearance, true);
        playerPreview.SetJerseyStyle(model.m_JerseyStyle);
        playerPreview.SetColors(model.m_Color1,model.m_Color2, model.m_Color3, outlineColor);
        playerPreview.SetBibColor(null);
        playerPreview.SetNameTag(false,"");
        playerPreview.SetCustomNumber(false,null);
    }

    /// <summary>
    /// Stores the favorite state used by the press, click and idle handlers and swaps the star
    /// sprite; false removes the override so the icon's own sprite shows.
    /// </summary>
    public void SetFavorite (bool favorite)
    {
        isFavorite = favorite;
        favoriteIcon.overrideSprite = favorite ? favoriteSprite : null;
    }

    public void SetOppFavorite (bool favorite)
    {
        isOppFavorite = favorite;
        favoriteOppIcon.overrideSprite = favorite ? favoriteSprite : null;
    }

    /// <summary>
    /// Gives every element the scroll view GameObject that receives drag-end events.
    /// </summary>
    public void SetScrollParent(GameObject scrollParent)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].parentScrollRect = scrollParent;
        }
    }

    /// <summary>
    /// Called on pointer down by any element: the whole row, not just the touched element, switches
    /// to the pressed look.
    /// </summary>
    public void OnElementPressed(ElementTypes type)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].OnItemPressed();
        }
        // Restores the star for favorites in case an element's background or foreground image is
        // the favorite icon and was just overwritten.
        if (isFavorite)
        {
            favoriteIcon.overrideSprite = favoriteSprite;
        }
    }

    /// <summary>
    /// Called when an element is released without dragging: every element takes the active look,
    /// the dialog is told this row is selected, and then the type's action runs, so the dialog
    /// already knows the target row when it handles delete or favorite.
    /// </summary>
    public void OnElementClicked(ElementTypes type)
    {        
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].OnItemClicked();
        }
        if (isFavorite)
        {
            favoriteIcon.overrideSprite = favoriteSprite;
        }    

        DialogController.Instance.loadTeamsDialog.TeamSelected(indexInList);

        switch(type)
        {
            case ElementTypes.delete:
                DialogController.Instance.loadTeamsDialog.DeleteButtonClicked();
                break;
            case ElementTypes.favorite:
                DialogController.Instance.loadTeamsDialog.FavoriteButtonClicked();
                break;
            case ElementTypes.favoriteOpp:
                DialogController.Instance.loadTeamsDialog.FavoriteOppButtonClicked();
                break;
            default:
                break;
                                   
        }

    }

    /// <summary>
    /// Returns every element to idle while keeping the star on favorites; an element calls this
    /// after a drag ends, so a press that turned into a scroll does not count as a click.
    /// </summary>
    public void DeactivateItem()
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].OnItemIdle();

        }
        if (isFavorite)
        {
            favoriteIcon.overrideSprite = favoriteSprite;
        }
    }
}
