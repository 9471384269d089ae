/*
 * Drives a UI preview of one player token from a team appearance and jersey style, by toggling and
 * positioning stacked Image layers plus number and name Text elements. SetAppearance is the hub:
 * when the new appearance maps to a different AppearanceGroup, it re-lays out the layers through
 * one of four private layout helpers, then sets per-appearance visibility and placeholder texts.
 * The non-photo helpers end by calling SetJerseyStyle, so sprites follow the new group while the
 * stored style stays the same. SetNameTag, SetCustomNumber and the orientation toggle store their
 * flags and then re-run SetAppearance with the current appearance, so those overrides are applied
 * after the per-appearance defaults.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPreview : MonoBehaviour
{
    /// <summary>
    /// Stored so that layout helpers and SetColors can re-apply the last chosen style after the
    /// appearance group changes.
    /// </summary>
    private TeamModel.JERSEY_STYLE itemJerseyStyle;
    /// <summary>
    /// Starts at the enum's default value; SetAppearance compares this value's group with the
    /// incoming one to decide whether layout must be rebuilt.
    /// </summary>
    private TeamModel.APPEARANCE itemAppearance;
    /// <summary>
    /// Gate for SetBibColor: without it the bib layer is never enabled and its sprite is never
    /// reassigned.
    /// </summary>
    public bool hasBib;

    /// <summary>
    /// Applied over the placeholder name text only when non-empty and texts are being updated.
    /// </summary>
    private string customName;
    private bool showNameTag = true;
    /// <summary>
    /// When true, customNumber replaces whatever number text the appearance switch wrote.
    /// </summary>
    private bool showCustomNumber = false;
    private string customNumber;

    /// <summary>
    /// Base layer of the stack; in photo layout its sprite is cleared so it draws as a plain
    /// colored rectangle behind the photo.
    /// </summary>
    public Image plainLayer;
    public Image firstLayer;
    public Image secondLayer;

    public Image nameTagBase;
    public Image nameTagFront;
    public Image bibLayer;
    /// <summary>
    /// Shown only for round appearances through ShowSetBodyOrientation; rotated and tinted by
    /// SetBodyOrientationRotation.
    /// </summary>
    public GameObject orientationLayer;

    public Text itemNumber;
    public Text itemName;

    public Outline numberOutline;

    public Canvas badgeCanvas;

    /// <summary>
    /// Only the plain layer and the name tag base are toggled as raycast targets.
    /// </summary>
    public void SetInteractable(bool interactable)
    {
        this.plainLayer.raycastTarget = interactable;
        this.nameTagBase.raycastTarget = interactable;
    }

    /// <summary>
    /// Records the style and, for non-photo appearances, swaps sprites from the current
    /// appearance's group and enables the matching layers; for photo appearances only the stored
    /// style changes.
    /// </summary>
    public void SetJerseyStyle(TeamModel.JERSEY_STYLE jerseyStyle)
    {
        this.itemJerseyStyle = jerseyStyle;

        if (!TeamModel.IsPhotoAppearance(itemAppearance))
        {

            AppearanceGroup nextAppearanceGroup = GameObjectManager.m_AppearanceToGroup[this.itemAppearance];
            // The style's enum value is used directly as an index, so firstLayerSprites and
            // secondLayerSprites need an entry for every style value.
            int styleIndex = (int)this.itemJerseyStyle;

            this.plainLayer.sprite = nextAppearanceGroup.plainSprite;
            this.firstLayer.sprite = nextAppearanceGroup.firstLayerSprites[styleIndex];
            this.secondLayer.sprite = nextAppearanceGroup.secondLayerSprites[styleIndex];

            // PLAIN shows only the base layer, the five listed styles use all three layers, and
            // every other style uses the base and first layers.
            switch (this.itemJerseyStyle)
            {
                case TeamModel.JERSEY_STYLE.PLAIN:
                    this.plainLayer.enabled = true;
                    this.firstLayer.enabled = false;
                    this.secondLayer.enabled = false;
                    break;
                case TeamModel.JERSEY_STYLE.COXA2:
                case TeamModel.JERSEY_STYLE.GALA1:
                case TeamModel.JERSEY_STYLE.SPFC:
                case TeamModel.JERSEY_STYLE.VELEZ2:
                case TeamModel.JERSEY_STYLE.TRICOLOR:
                    this.plainLayer.enabled = true;
                    this.firstLayer.enabled = true;
                    this.secondLayer.enabled = true;
                    break;
                default:
                    this.plainLayer.enabled = true;
                    this.firstLayer.enabled = true;
                    this.secondLayer.enabled = false;
                    break;
            }
        }

    }

    /// <summary>
    /// Rotates the orientation indicator about Z and tints it with a lightened version of the
    /// team's second color.
    /// </summary>
    public void SetBodyOrientationRotation(float angle, Color teamColor2)
    {
        this.orientationLayer.GetComponent<RectTransform>().SetEulerAngleZ(angle);
        // Each channel maps c to (c + 1) / 1.66; for example 0 becomes about 0.60 and 0.5 becomes
        // about 0.90, while values above 0.66 exceed 1. The three-argument Color constructor
        // leaves alpha at 1.
        this.orientationLayer.GetComponent<Image>().color = new Color((teamColor2.r + 1f) / 1.66f, (teamColor2.g + 1f) / 1.66f,
            (teamColor2.b + 1f) / 1.66f);

    }

    /// <summary>
    /// For round appearances, showing the orientation hides the name tag, badge and name text while
    /// orientationActivated decides whether the indicator itself appears; otherwise the indicator
    /// is hidden and normal visibility is restored.
    /// </summary>
    public void ShowSetBodyOrientation(bool show, bool orientationActivated = true)
    {
        if (show && TeamModel.IsRoundAppearance(itemAppearance))
        {
            this.orientationLayer.SetActive(orientationActivated);
            nameTagBase.enabled = false;
            nameTagFront.enabled = false;
            badgeCanvas.enabled = false;
            itemName.enabled = false;
        }
        else
        {
            this.orientationLayer.SetActive(false);
            // Re-running SetAppearance with the same appearance skips relayout because the group
            // is unchanged, and updateTexts false keeps current texts while restoring the element
            // toggles and the showNameTag override.
            this.SetAppearance(itemAppearance, false);
            badgeCanvas.enabled = true;
        }
    }

    /// <summary>
    /// color2 goes to the texts, color1 to the name tag base, color3 to the name tag front, and the
    /// layer colors depend on the appearance and the stored jersey style.
    /// </summary>
    public void SetColors(Color color1, Color color2, Color color3, Color outlineColor)
    {
        this.itemNumber.color = color2;
        this.itemName.color = color2;
        this.numberOutline.effectColor = outlineColor;
        this.nameTagBase.color = color1;
        this.nameTagFront.color = color3;

        // In photo mode the plain layer is the colored frame and the first layer is kept white so
        // the photo sprite is not tinted.
        if (TeamModel.IsPhotoAppearance(this.itemAppearance))
        {
            this.plainLayer.color = color1;
            this.firstLayer.color = Color.white;
        }
        else
        {
            this.plainLayer.color = color3;
            // Uses the same case list as SetJerseyStyle, so the second layer is only colored for
            // the styles where it is enabled.
            switch (this.itemJerseyStyle)
            {
                case TeamModel.JERSEY_STYLE.COXA2:
                case TeamModel.JERSEY_STYLE.GALA1:
                case TeamModel.JERSEY_STYLE.SPFC:
                case TeamModel.JERSEY_STYLE.VELEZ2:
                case TeamModel.JERSEY_STYLE.TRICOLOR:
                    this.firstLayer.color = color1;
                    this.secondLayer.color = color2;
                    break;
                default:
                    this.firstLayer.color = color1;
                    break;
            }
        }
    }

    /// <summary>
    /// A null color means no bib: the layer is disabled and its color falls back to white.
    /// </summary>
    public void SetBibColor(Color? bibColor)
    {
        // Visible only when the preview has a bib, a color was given and the appearance is not a
        // photo one.
        this.bibLayer.enabled = hasBib && bibColor.HasValue && !TeamModel.IsPhotoAppearance(itemAppearance);
        this.bibLayer.color = bibColor.HasValue ? bibColor.Value : Color.white;

        // The sprite is taken from the current appearance's group even for photo appearances,
        // where the layer nevertheless stays disabled.
        if (hasBib && bibColor.HasValue)
        {
            bibLayer.sprite = GameObjectManager.m_AppearanceToGroup[itemAppearance].bibSprite;
        }
    }

    /// <summary>
    /// Applies an appearance: rebuilds layout when its group differs from the current one, then
    /// sets element visibility and, when updateTexts is true, placeholder texts followed by custom
    /// name and number overrides.
    /// </summary>
    public void SetAppearance(TeamModel.APPEARANCE appearance, bool updateTexts = true)
    {
        AppearanceGroup nextAppearanceGroup = GameObjectManager.m_AppearanceToGroup[appearance];
        // The previous group has to be read before itemAppearance is overwritten on the next line.
        AppearanceGroup prevAppearanceGroup = GameObjectManager.m_AppearanceToGroup[this.itemAppearance];
        // Assigned before the layout helpers run because the triangle and shirt helpers read
        // itemAppearance to pick number sizes, and SetJerseyStyle reads it to choose sprites.
        this.itemAppearance = appearance;

        // Switching between appearances of the same group skips the size, position and sprite
        // changes below and only updates visibility and texts.
        if (nextAppearanceGroup != prevAppearanceGroup)
        {
            if (TeamModel.IsPhotoAppearance(appearance))
            {
                SetAsPhotoPreview();
            }
            else if (TeamModel.IsTriangleAppearance(appearance))
            {
                SetAsTrianglePreview();
            }
            else if (TeamModel.IsShirtAppearance(appearance))
            {
                SetAsShirtPreview();
            }
            else
            {
                SetAsJerseyPreview();
            }
        }

        switch (appearance)
        {
            case TeamModel.APPEARANCE.Name_Number:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = true;
                this.nameTagBase.enabled = true;
                this.nameTagFront.enabled = true;
                if (updateTexts)
                {
                    this.itemNumber.text = "10";
                }
                break;
            case TeamModel.APPEARANCE.Name:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.itemName.enabled = true;
                this.nameTagBase.enabled = true;
                this.nameTagFront.enabled = true;
                break;
            case TeamModel.APPEARANCE.Number:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = "10";
                }
                break;
            case TeamModel.APPEARANCE.None:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                break;
            // Photo appearances hide the second layer and the number text; any number is shown
            // through the name text instead.
            case TeamModel.APPEARANCE.Photo_Name_Number:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.nameTagBase.enabled = true;
                this.nameTagFront.enabled = true;
                this.secondLayer.enabled = false;
                this.itemName.enabled = true;
                if (updateTexts)
                {
                    this.itemName.text = "9-SOLNEVAN";
                }
                break;
            case TeamModel.APPEARANCE.Photo_Name:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.nameTagBase.enabled = true;
                this.nameTagFront.enabled = true;
                this.secondLayer.enabled = false;
                this.itemName.enabled = true;
                if (updateTexts)
                {
                    this.itemName.text = "SOLNEVAN";
                }
                break;
            // The number is placed into itemName, with the name tag visible and itemNumber hidden.
            case TeamModel.APPEARANCE.Photo_Number:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.nameTagBase.enabled = true;
                this.nameTagFront.enabled = true;
                this.secondLayer.enabled = false;
                this.itemName.enabled = true;
                if (updateTexts)
                {
                    this.itemName.text = "9";
                }
                break;
            case TeamModel.APPEARANCE.Photo_None:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                this.secondLayer.enabled = false;
                this.itemName.enabled = false;
                break;
            // Position appearances show the abbreviation returned for position index 0 in the
            // number slot.
            case TeamModel.APPEARANCE.Position:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = PlayerModel.GetPositionAbbreviation(0);
                }
                break;
            case TeamModel.APPEARANCE.X:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = "X";
                }
                break;
            case TeamModel.APPEARANCE.O:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = "O";
                }
                break;
            case TeamModel.APPEARANCE.Triangle_Name_Number:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = true;
                this.nameTagBase.enabled = true;
                this.nameTagFront.enabled = true;
                if (updateTexts)
                {
                    this.itemName.text = "SOLNEVAN";
                    this.itemNumber.text = "9";
                }
                break;
            case TeamModel.APPEARANCE.Triangle_Name:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.itemName.enabled = true;
                this.nameTagBase.enabled = true;
                this.nameTagFront.enabled = true;
                if (updateTexts)
                {
                    this.itemName.text = "SOLNEVAN";
                }
                break;
            case TeamModel.APPEARANCE.Triangle_Number:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = "9";
                }
                break;
            case TeamModel.APPEARANCE.Triangle_None:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                break;
            case TeamModel.APPEARANCE.Triangle_Position:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = PlayerModel.GetPositionAbbreviation(0);
                }
                break;
            case TeamModel.APPEARANCE.Triangle_X:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = "X";
                }
                break;
            case TeamModel.APPEARANCE.Triangle_O:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = "O";
                }
                break;
            case TeamModel.APPEARANCE.Shirt_Name_Number:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = true;
                this.nameTagBase.enabled = true;
                this.nameTagFront.enabled = true;
                if (updateTexts)
                {
                    this.itemName.text = "SOLNEVAN";
                    this.itemNumber.text = "9";
                }
                break;
            case TeamModel.APPEARANCE.Shirt_Name:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.itemName.enabled = true;
                this.nameTagBase.enabled = true;
                this.nameTagFront.enabled = true;
                if (updateTexts)
                {
                    this.itemName.text = "SOLNEVAN";
                }
                break;
            case TeamModel.APPEARANCE.Shirt_Number:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = "9";
                }
                break;
            case TeamModel.APPEARANCE.Shirt_None:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                break;
            case TeamModel.APPEARANCE.Shirt_Position:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = PlayerModel.GetPositionAbbreviation(0);
                }
                break;
            case TeamModel.APPEARANCE.Shirt_X:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = "X";
                }
                break;
            case TeamModel.APPEARANCE.Shirt_O:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = true;
                numberOutline.enabled = true;
                this.itemName.enabled = false;
                this.nameTagBase.enabled = false;
                this.nameTagFront.enabled = false;
                if (updateTexts)
                {
                    this.itemNumber.text = "O";
                }
                break;
            // Here the number is combined into the name text rather than shown in itemNumber.
            case TeamModel.APPEARANCE.Shirt_Name_Number_Below:
                this.plainLayer.enabled = true;
                this.itemNumber.enabled = false;
                numberOutline.enabled = false;
                this.itemName.enabled = true;
                this.nameTagBase.enabled = true;
                this.nameTagFront.enabled = true;
                if (updateTexts)
                {
                    this.itemName.text = "9-SOLNEVAN";
                }
                break;
            // Appearances not listed keep whatever visibility the elements already have.
            default:
                break;
        }

        // Hiding the name tag overrides every case above; otherwise a non-empty custom name
        // replaces the placeholder, but only when texts are being updated.
        if (!this.showNameTag)
        {
            this.nameTagBase.enabled = false;
            this.nameTagFront.enabled = false;
            this.itemName.enabled = false;
        }
        else if (!string.IsNullOrEmpty(this.customName) & updateTexts)
        {
            this.itemName.text = this.customName;
        }

        // A null custom number becomes an empty string, so enabling the custom number without a
        // value blanks the number text.
        if (this.showCustomNumber & updateTexts)
        {
            this.itemNumber.text = this.customNumber == null ? "" : this.customNumber.ToString();
        }
    }

    /// <summary>
    /// Photo layout: the photo sprite goes on the first layer, with the cleared plain layer drawn
    /// slightly larger behind it as a frame.
    /// </summary>
    private void SetAsPhotoPreview()
    {
        // A null sprite makes the Image render as a solid rectangle in its color, which SetColors
        // sets to color1 for photos.
        this.plainLayer.sprite = null;
        // 103 by 61 against the first layer's 101 by 60 leaves a margin of 2 units in width and 1
        // in height for the frame.
        this.plainLayer.rectTransform.sizeDelta = new Vector2(103f, 61f);
        this.plainLayer.rectTransform.anchoredPosition = new Vector2(0.5f, -32f);
        // The photo sprite is always the plain sprite of the Photo_Name_Number group, whatever
        // photo appearance is requested.
        this.firstLayer.sprite = GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Photo_Name_Number].plainSprite;
        this.firstLayer.color = Color.white;
        this.firstLayer.enabled = true;
        this.firstLayer.rectTransform.sizeDelta = new Vector2(101f, 60f);
        this.firstLayer.rectTransform.anchoredPosition = new Vector2(0, 0 - 1.5f);
        this.secondLayer.enabled = false;
        // No bib sprite in photo layout; SetBibColor also keeps the bib layer disabled for photo
        // appearances.
        this.bibLayer.sprite = null;
        this.nameTagBase.rectTransform.SetAnchoredPositionY(-73f);
    }

    /// <summary>
    /// Jersey layout: 64-unit square layers, the Name_Number group's bib, and a large number placed
    /// near the bottom.
    /// </summary>
    private void SetAsJerseyPreview()
    {
        this.plainLayer.rectTransform.sizeDelta = new Vector2(64f, 64f);
        this.plainLayer.rectTransform.anchoredPosition = new Vector2(0f, -32f);
        this.firstLayer.rectTransform.sizeDelta = new Vector2(64f, 64f);
        this.firstLayer.rectTransform.anchoredPosition = new Vector2(0f, 0f);
        this.secondLayer.rectTransform.sizeDelta = new Vector2(64f, 64f);
        this.secondLayer.rectTransform.anchoredPosition = new Vector2(0f, 0f);
        // The bib sprite is fixed to the Name_Number group's bib here, while SetBibColor later
        // assigns the current appearance's bib.
        this.bibLayer.sprite = GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Name_Number].bibSprite;
        this.bibLayer.rectTransform.SetLocalPositionY(0);
        this.itemNumber.rectTransform.SetBottom(-18);
        this.itemNumber.fontSize = 80;

        this.nameTagBase.rectTransform.SetAnchoredPositionY(-73f);
        // Reloads the sprites for the new group with the stored style; this also resets the second
        // layer, which photo layout disabled.
        SetJerseyStyle(this.itemJerseyStyle);
    }

    /// <summary>
    /// Triangle layout: 96-unit layers, a bib shifted down 4 units, and number sizing that depends
    /// on whether the appearance shows a position.
    /// </summary>
    private void SetAsTrianglePreview()
    {
        this.plainLayer.rectTransform.sizeDelta = new Vector2(96f, 96f);
        this.plainLayer.rectTransform.anchoredPosition = new Vector2(0f, -28f);
        this.firstLayer.rectTransform.sizeDelta = new Vector2(96f, 96f);
        this.firstLayer.rectTransform.anchoredPosition = new Vector2(0f, 0f);
        this.secondLayer.rectTransform.sizeDelta = new Vector2(96f, 96f);
        this.secondLayer.rectTransform.anchoredPosition = new Vector2(0f, 0f);

        this.bibLayer.sprite = GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Triangle_Name_Number].bibSprite;
        this.bibLayer.rectTransform.SetLocalPositionY(-4f);

        // Position abbreviations get a smaller font, 70 instead of 80, and sit 5 units lower.
        if (TeamModel.IsPositionAppearance(this.itemAppearance))
        {
            this.itemNumber.rectTransform.SetBottom(-30);
            this.itemNumber.fontSize = 70;
        }
        else
        {
            this.itemNumber.rectTransform.SetBottom(-25);
            this.itemNumber.fontSize = 80;
        }

        this.nameTagBase.rectTransform.SetAnchoredPositionY(-73f);
        SetJerseyStyle(this.itemJerseyStyle);
    }

    /// <summary>
    /// Shirt layout: 70-unit layers, a smaller number near the bottom, and a name tag 2 units lower
    /// than in the other layouts.
    /// </summary>
    private void SetAsShirtPreview()
    {
        this.plainLayer.rectTransform.sizeDelta = new Vector2(70f, 70f);
        this.plainLayer.rectTransform.anchoredPosition = new Vector2(0f, -32f);
        this.firstLayer.rectTransform.sizeDelta = new Vector2(70f, 70f);
        this.firstLayer.rectTransform.anchoredPosition = new Vector2(0f, 0f);
        this.secondLayer.rectTransform.sizeDelta = new Vector2(70f, 70f);
        this.secondLayer.rectTransform.anchoredPosition = new Vector2(0f, 0f);

        this.bibLayer.sprite = GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Name_Number].bibSprite;
        this.bibLayer.rectTransform.SetLocalPositionY(0);

        this.itemNumber.rectTransform.SetBottom(-7.5f);
        // 60 for position appearances and 65 otherwise.
        this.itemNumber.fontSize = TeamModel.IsPositionAppearance(itemAppearance) ? 60 : 65;

        this.nameTagBase.rectTransform.SetAnchoredPositionY(-75f);
        SetJerseyStyle(this.itemJerseyStyle);
    }

    /// <summary>
    /// The default empty name leaves the placeholder text in place, because only non-empty custom
    /// names are applied.
    /// </summary>
    public void SetNameTag(bool active, string name = "")
    {
        this.showNameTag = active;
        this.customName = name;
        // Re-applies the current appearance with updateTexts true, so placeholders are rewritten
        // first and the new name override is applied afterwards.
        SetAppearance(itemAppearance);
    }

    /// <summary>
    /// Storing the flag and value and then re-running SetAppearance makes the custom number replace
    /// the placeholder number right away.
    /// </summary>
    public void SetCustomNumber(bool showsCustomNumber, string number = null)
    {
        this.showCustomNumber = showsCustomNumber;
        this.customNumber = number;
        SetAppearance(itemAppearance);
    }
}
