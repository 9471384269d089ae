/*
 * Fills one roster preview tile from a PlayerModel and keeps it current while the tile is shown.
 * SetPreviewItem first picks colours: goalkeeper colours for position 0 when the user setting
 * allows it, and black and white for the sport's coach position. It then branches on the team
 * appearance. Photo and shirt appearances switch to the masked picture image; triangle and round
 * appearances use the preview image with a number, position abbreviation or X/O label and an
 * optional bib. Each branch sizes its elements by IsWideScreen, and SetBadges then moves the
 * picture name depending on whether any badge count is above zero. associatedObjectView is set at
 * the start of SetPreviewItem and read as a PlayerView by SetBadges, SetBib,
 * SetPlayerNamePicturePosition and Update, so SetPreviewItem must run before them.
 */
using UnityEngine;
using UnityEngine.UI;
using EXtensionMethods;

public class PlayerPreviewItem : MonoBehaviour
{
    /// <summary>
    /// Y positions of the picture name text. SetPlayerNamePicturePosition takes the _169 pair when
    /// IsWideScreen is true and the _43 pair otherwise. Within a pair it takes the BADGE value when
    /// any badge count is above zero, which lifts the name a few units (for example -28 instead of
    /// -35).
    /// </summary>
    private const float NAME_TEXT_Y_NO_BADGE_43 = -35f;
    private const float NAME_TEXT_Y_BADGE_43 = -28f;
    private const float NAME_TEXT_Y_NO_BADGE_169 = -33f;
    private const float NAME_TEXT_Y_BADGE_169 = -25f;

    public Text playerName;
    public Text playerNumber;
    public Text playerNamePicture;
    public Text playerPictureNumber;
    public Outline numberOutline;
    public Outline pictureNumberOutline;
    public Image playerFrame;
    public Image playerPreviewImage;
    public Image playerPictureImage;
    public Image playerBibImage;
    public Image playerPictureBib;
    public RectTransform playerPictureMask;

    /// <summary>
    /// Looked up from the player model at the start of SetPreviewItem. The bib, badge and
    /// name-position code casts it to PlayerView and reads its model back, so it must be assigned
    /// before those methods or Update run.
    /// </summary>
    public ObjectView associatedObjectView;

    /// <summary>
    /// Filled lazily by SetBadges; the search includes inactive children, so a hidden badge
    /// component is still found.
    /// </summary>
    PlayerPreviewBadges badges;

    public void SetPreviewItem(PlayerModel playerModel)
    {
        bool isGoalkeeper = false;
        // The goalkeeper look needs both position 0 and the user setting. The result picks the
        // goalkeeper sprite and the GK colours below.
        isGoalkeeper = playerModel.m_Position == 0 && UserSettings.useDifferentAppearenceForGoalkeeper;

        bool isPositionAppearance = TeamModel.IsPositionAppearance(playerModel.m_TeamModel.m_Appearance);

        associatedObjectView = GameObjectManager.GetAssociatedObjectView(playerModel);

        // A null or empty displayName falls back to m_Name. The picture name text later copies
        // whatever ends up here.
        playerName.text = string.IsNullOrEmpty(playerModel.displayName) ? playerModel.m_Name : playerModel.displayName;

        bool isWideScreen = IsWideScreen();

        // The preview number and the picture number get the same colour and outline pair: the
        // team's second colour and outline colour, or their goalkeeper variants.
        playerNumber.color = isGoalkeeper ? playerModel.m_TeamModel.m_GKColor2 : playerModel.m_TeamModel.m_Color2;
        numberOutline.effectColor = isGoalkeeper ? GameObjectManager.GetGKOutterColor(playerModel.m_TeamModel) : playerModel.m_TeamModel.m_OutterColor;
        playerPictureNumber.color = isGoalkeeper ? playerModel.m_TeamModel.m_GKColor2 : playerModel.m_TeamModel.m_Color2;
        pictureNumberOutline.effectColor = isGoalkeeper ? GameObjectManager.GetGKOutterColor(playerModel.m_TeamModel) : playerModel.m_TeamModel.m_OutterColor;

        // Reset first because the coach branch below is the only place that tints this image.
        // Without the reset, a tile that once showed a coach would stay black.
        playerPreviewImage.color = Color.white;
        // The coach position is looked up per sport from the table indexed by the current sport. A
        // coach gets a black image, white numbers and a black number outline. The picture image is
        // tinted black only for shirt appearances.
        if (playerModel.m_Position == SportsPositions.COACH_POSITION_FOR_SPORT[(int)BoardManager.m_CurrentSport])
        {
            playerPreviewImage.color = Color.black;
            playerNumber.color = Color.white;
            playerPictureNumber.color = Color.white;
            numberOutline.effectColor = Color.black;
            if (TeamModel.IsShirtAppearance(playerModel.m_TeamModel.m_Appearance))
            {
                playerPictureImage.color = Color.black;
            }
            else
            {
                playerPictureImage.color = Color.white;
            }
        }

        if (isGoalkeeper)
        {
            playerPreviewImage.sprite = playerModel.m_TeamModel.m_GoalkeeperPreviewSprite;
        }
        else
        {
            playerPreviewImage.sprite = playerModel.m_TeamModel.m_TeamPreviewSprite;
        }

        // Photo is tested before shirt. Every other appearance takes the preview-image path, which
        // shows the number, preview and name and hides all picture elements.
        if (playerModel.m_TeamModel.IsPhotoAppearance())
        {
            SetAsPicture(playerModel, isWideScreen);
        }
        else if (TeamModel.IsShirtAppearance(playerModel.m_TeamModel.m_Appearance))
        {
            SetAsShirt(playerModel, isWideScreen);
        }
        else
        {
            playerNumber.enabled = true;
            playerPreviewImage.enabled = true;
            playerName.enabled = true;
            if (playerModel.m_TeamModel.IsTriangleAppearance())
            {
                SetAsTriangle(playerModel, isWideScreen);
            }
            else
            {
                SetAsRound(playerModel, isWideScreen);
            }
            playerPreviewImage.gameObject.SetActive(true);
            playerPictureMask.gameObject.SetActive(false);
            playerPictureImage.enabled = false;
            playerNamePicture.enabled = false;
            playerPictureNumber.enabled = false;
            playerPictureBib.enabled = false;

            PlayerView playerView = (PlayerView)associatedObjectView;
            // The view's bib replaces the model's bib when overrideBibColor is set, and the image
            // shows only if the chosen source has a value. The colour keeps its RGB but gets alpha
            // 0.7, and the sprite comes from the appearance group table.
            playerBibImage.enabled = playerView.overrideBibColor ? playerView.bib.HasValue : playerModel.bib.HasValue;
            if (playerView.overrideBibColor ? playerView.bib.HasValue : playerModel.bib.HasValue)
            {
                playerBibImage.color = playerView.overrideBibColor ? playerView.bib.Value : playerModel.bib.Value;
                playerBibImage.color = new Color(playerBibImage.color.r, playerBibImage.color.g, playerBibImage.color.b, 0.7f);
                playerBibImage.sprite = GameObjectManager.m_AppearanceToGroup[playerModel.m_TeamModel.m_Appearance].bibSprite;
            }
        }

        // Runs after the branches because it also repositions playerNamePicture, whose text the
        // photo and shirt branches have just filled.
        SetBadges();
    }

    /// <summary>
    /// Sizes the preview image (70 when wide, 80 otherwise) and picks the label: position
    /// abbreviation, X or O, or the shirt number. A null or empty number leaves the label blank.
    /// Plain numbers get larger fonts (65/75) than the other labels (55/60).
    /// </summary>
    private void SetAsTriangle(PlayerModel playerModel, bool isWideScreen)
    {
        playerPreviewImage.rectTransform.sizeDelta = isWideScreen ? new Vector2(70f, 70f) : new Vector2(80f, 80f);
        playerPreviewImage.rectTransform.SetAnchoredPositionY(isWideScreen ? -60f : -72.5f);

        if (TeamModel.IsPositionAppearance(playerModel.m_TeamModel.m_Appearance))
        {
            playerNumber.fontSize = isWideScreen ? 55 : 60;
            playerNumber.text = PlayerModel.GetPositionAbbreviation(playerModel.m_Position);
        }
        else if (TeamModel.IsXOAppearance(playerModel.m_TeamModel.m_Appearance))
        {
            playerNumber.fontSize = isWideScreen ? 55 : 60;
            playerNumber.text = TeamModel.IsX(playerModel.m_TeamModel.m_Appearance) ? "X" : "O";
        }
        else
        {
            playerNumber.fontSize = isWideScreen ? 65 : 75;
            playerNumber.text = !string.IsNullOrEmpty(playerModel.m_Number) ? playerModel.m_Number.ToString() : "";
        }
    }

    /// <summary>
    /// Same label choice as SetAsTriangle but with a smaller image and larger fonts. The bib is
    /// sized just inside the preview image: 50 inside 55 when wide, 60 inside 64 otherwise.
    /// </summary>
    private void SetAsRound(PlayerModel playerModel, bool isWideScreen)
    {
        playerPreviewImage.rectTransform.sizeDelta = isWideScreen ? new Vector2(55f, 55f) : new Vector2(64f, 64f);
        playerBibImage.rectTransform.sizeDelta = isWideScreen ? new Vector2(50f, 50f) : new Vector2(60f, 60f);
        playerPreviewImage.rectTransform.SetAnchoredPositionY(isWideScreen ? -52 : -65);

        if (TeamModel.IsPositionAppearance(playerModel.m_TeamModel.m_Appearance))
        {
            playerNumber.fontSize = isWideScreen ? 60 : 70;
            playerNumber.text = PlayerModel.GetPositionAbbreviation(playerModel.m_Position);
        }
        else if (TeamModel.IsXOAppearance(playerModel.m_TeamModel.m_Appearance))
        {
            playerNumber.fontSize = isWideScreen ? 60 : 70;
            playerNumber.text = TeamModel.IsX(playerModel.m_TeamModel.m_Appearance) ? "X" : "O";
        }
        else
        {
            playerNumber.fontSize = isWideScreen ? 75 : 80;
            playerNumber.text = !string.IsNullOrEmpty(playerModel.m_Number) ? playerModel.m_Number.ToString() : "";
        }
    }

    /// <summary>
    /// Builds a new sprite from the top part of the player's photo, or of the current picture
    /// sprite's texture when there is no photo, pivoted at bottom centre. It shows it in the
    /// picture mask with the name underneath and hides the number, the preview and both bibs.
    /// </summary>
    private void SetAsPicture(PlayerModel playerModel, bool isWideScreen)
    {
        float playerImageHeight = GetHeightForSprite(playerModel);

        playerPictureMask.gameObject.SetActive(true);
        playerPreviewImage.gameObject.SetActive(false);
        if (playerModel.m_Photo != null)
        {
            // The rect starts at height minus playerImageHeight, so it keeps the top rows, because
            // texture y runs upward from the bottom. Example: a 200-pixel-tall photo at the
            // default aspect gives height 160, so the rect spans y 40 to 200.
            playerPictureImage.overrideSprite = Sprite.Create(playerModel.m_Photo, new Rect(0, playerModel.m_Photo.height - playerImageHeight,
                                                    playerModel.m_Photo.width, playerImageHeight),
                                                    new Vector2(0.5f, 0f));
        }
        else
        {
            Sprite sprite = playerPictureImage.sprite;
            playerPictureImage.overrideSprite = Sprite.Create(sprite.texture, new Rect(0, sprite.texture.height - playerImageHeight,
                                                sprite.texture.width, playerImageHeight),
                                                new Vector2(0.5f, 0f));
        }

        if (isWideScreen)
        {
            playerPictureMask.sizeDelta = new Vector2(65f, 60f);
            playerPictureMask.SetAnchoredPositionY(-35.8f);
        }
        else
        {
            playerPictureMask.sizeDelta = new Vector2(75f, 75f);
            playerPictureMask.SetAnchoredPositionY(-45f);
        }

        playerNumber.enabled = false;
        playerName.enabled = false;
        playerPreviewImage.enabled = false;
        playerBibImage.enabled = false;
        playerPictureBib.enabled = false;

        playerPictureImage.transform.parent.gameObject.SetActive(true);
        playerPictureImage.enabled = true;
        playerNamePicture.enabled = true;
        playerNamePicture.text = playerName.text;

        // Photo tiles carry no number, unlike SetAsShirt, which shows it on the picture.
        playerPictureNumber.enabled = false;
        SetPlayerNamePicturePosition();
    }

    /// <summary>
    /// Shows the team or goalkeeper preview sprite in the masked picture, repeating the goalkeeper
    /// test from SetPreviewItem. The label goes on the picture number with the same rules as the
    /// other shapes, and SetBib then colours the picture bib.
    /// </summary>
    private void SetAsShirt(PlayerModel playerModel, bool isWideScreen)
    {
        bool isGoalkeeper = false;
        isGoalkeeper = playerModel.m_Position == 0 && UserSettings.useDifferentAppearenceForGoalkeeper;
        playerPictureImage.overrideSprite = isGoalkeeper ? playerModel.m_TeamModel.m_GoalkeeperPreviewSprite : playerModel.m_TeamModel.m_TeamPreviewSprite;

        playerPictureMask.gameObject.SetActive(true);
        playerPreviewImage.gameObject.SetActive(false);
        if (isWideScreen)
        {
            // The wide mask is 65×65 here but 65×60 in SetAsPicture; the narrow size is 75×75 in
            // both.
            playerPictureMask.sizeDelta = new Vector2(65f, 65f);
            playerPictureMask.SetAnchoredPositionY(-35.8f);
        }
        else
        {
            playerPictureMask.sizeDelta = new Vector2(75f, 75f);
            playerPictureMask.SetAnchoredPositionY(-45f);
        }

        playerNumber.enabled = false;
        playerName.enabled = false;
        playerPreviewImage.enabled = false;
        playerBibImage.enabled = false;

        playerPictureImage.transform.parent.gameObject.SetActive(true);
        playerPictureImage.enabled = true;
        playerNamePicture.enabled = true;
        playerNamePicture.text = playerName.text;

        playerPictureNumber.enabled = true;
        if (TeamModel.IsPositionAppearance(playerModel.m_TeamModel.m_Appearance))
        {
            playerPictureNumber.text = PlayerModel.GetPositionAbbreviation(playerModel.m_Position);
        }
        else if (TeamModel.IsXOAppearance(playerModel.m_TeamModel.m_Appearance))
        {
            playerPictureNumber.text = TeamModel.IsX(playerModel.m_TeamModel.m_Appearance) ? "X" : "O";
        }
        else
        {
            playerPictureNumber.text = !string.IsNullOrEmpty(playerModel.m_Number) ? playerModel.m_Number.ToString() : "";
        }
        SetPlayerNamePicturePosition();
        SetBib();
    }

    /// <summary>
    /// Called from SetPreviewItem and, while the player details pop-up is open, every frame from
    /// Update. The picture name position depends on the badge counts, so it is recomputed after the
    /// badges change.
    /// </summary>
    public void SetBadges()
    {
        PlayerView playerView = (PlayerView)associatedObjectView;
        if (badges == null)
        {
            badges = this.GetComponentInChildren<PlayerPreviewBadges>(true);
        }
        badges.SetBadges(playerView);
        SetPlayerNamePicturePosition();
    }

    /// <summary>
    /// Follows the same three cases as SetPreviewItem. Photo tiles never show a picture bib, shirt
    /// tiles colour playerPictureBib at alpha 0.6, and the other appearances colour playerBibImage
    /// at alpha 0.7. In every case the view's bib wins when overrideBibColor is set.
    /// </summary>
    public void SetBib()
    {
        PlayerView playerView = (PlayerView)associatedObjectView;
        PlayerModel playerModel = (PlayerModel)playerView.m_ObjectModel;
        if (playerModel.m_TeamModel.IsPhotoAppearance())
        {
            playerPictureBib.enabled = false;
        }
        else if (playerModel.m_TeamModel.IsShirtAppearance())
        {
            playerPictureBib.enabled = playerView.overrideBibColor ? playerView.bib.HasValue : playerModel.bib.HasValue;
            if (playerView.overrideBibColor)
            {
                // When the chosen source has no bib, the current colour is kept. The image is
                // already disabled by the line above, so only the alpha changes.
                playerPictureBib.color = playerView.bib.HasValue ? playerView.bib.Value : playerPictureBib.color;
            }
            else
            {
                playerPictureBib.color = playerModel.bib.HasValue ? playerModel.bib.Value : playerPictureBib.color;
            }
            playerPictureBib.color = new Color(playerPictureBib.color.r, playerPictureBib.color.g, playerPictureBib.color.b, 0.6f);
        }
        else 
        {
            playerBibImage.enabled = playerView.overrideBibColor ? playerView.bib.HasValue : playerModel.bib.HasValue;
            if (playerView.overrideBibColor)
            {
                playerBibImage.color = playerView.bib.HasValue ? playerView.bib.Value : playerBibImage.color;
            }
            else
            {
                playerBibImage.color = playerModel.bib.HasValue ? playerModel.bib.Value : playerBibImage.color;
            }
            playerBibImage.color = new Color(playerBibImage.color.r, playerBibImage.color.g, playerBibImage.color.b, 0.7f);
        }
        
    }

    void SetPlayerNamePicturePosition()
    {
        PlayerView playerView = (PlayerView)associatedObjectView;
        PlayerModel playerModel = (PlayerModel)playerView.m_ObjectModel;
        TeamModel.APPEARANCE appearance = playerModel.m_TeamModel.m_Appearance;

        // Only photo and shirt tiles show playerNamePicture, so the other appearances leave it
        // where it is.
        if (TeamModel.IsPhotoAppearance(appearance) || TeamModel.IsShirtAppearance(appearance))
        {
            PlayerBadges badgeCounts = playerView.badges;
            // A non-zero count of any of these four kinds counts as showing badges.
            bool isShowingBadges = badgeCounts.goalCount > 0 ||
                                    badgeCounts.ownGoalCount > 0 ||
                                    badgeCounts.yellowCardCount > 0 ||
                                    badgeCounts.redCardCount > 0;

            bool isWideScreen = IsWideScreen();
            float nameTextY_HasBadges = isWideScreen ? NAME_TEXT_Y_BADGE_169 : NAME_TEXT_Y_BADGE_43;
            float nameTextY_NoBadges = isWideScreen ? NAME_TEXT_Y_NO_BADGE_169 : NAME_TEXT_Y_NO_BADGE_43;

            float newNameTextY = isShowingBadges ? nameTextY_HasBadges : nameTextY_NoBadges;
            playerNamePicture.rectTransform.anchoredPosition = new Vector2(playerNamePicture.rectTransform.anchoredPosition.x, newNameTextY);
        }
    }

    /// <summary>
    /// Returns the number of texture rows to keep from the top. At the default aspect it keeps 0.8
    /// of a photo or 0.75 of the fallback texture; at any other aspect it keeps 0.7 or 0.65.
    /// Example: a 300-pixel photo on a wide screen gives 210.
    /// </summary>
    float GetHeightForSprite(PlayerModel playerModel)
    {
        float aspect = (float)Screen.width / Screen.height;
        float aspect_43 = (float)UIUtils.DEFAULT_WIDTH / UIUtils.DEFAULT_HEIGHT;

        float playerImageHeight;
        if (UIUtils.AlmostEqual(aspect, aspect_43))
        {
            playerImageHeight = playerModel.m_Photo != null ? playerModel.m_Photo.height * 0.8f : playerPictureImage.sprite.texture.height * 0.75f;
        }
        else
        {
            playerImageHeight = playerModel.m_Photo != null ? playerModel.m_Photo.height * 0.7f : playerPictureImage.sprite.texture.height * 0.65f;
        }

        return playerImageHeight;
    }

    void Update()
    {
        // Passes 0 while the player is on the field and 1 otherwise, re-evaluated every frame.
        playerFrame.SetColor(associatedObjectView.m_InField ? 0 : 1);

        // While the player details pop-up is open, badges and bib are refreshed every frame so
        // that changes made there appear on the tile.
        if (PopUpController.Instance.IsPopUpEnabled() && PopUpController.Instance.playerDetails.gameObject.activeInHierarchy)
        {
            SetBadges();
            SetBib();
        }
    }

    public void OnPointerDown()
    {
        Camera uiCamera = UIUtils.uiCamera;
        float z = -27f;
        // The z passed to ScreenToWorldPoint is the distance from the camera, so subtracting the
        // camera's z puts the point on the plane z = -27. Example: with the camera at z = -100 the
        // depth is 73.
        Vector3 worldPoint = uiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, z - uiCamera.transform.position.z));
        ObjectController.MouseDown(associatedObjectView.m_AssociatedGameObject, worldPoint.x, worldPoint.y, z);
    }

    /// <summary>
    /// Any aspect not almost equal to DEFAULT_WIDTH / DEFAULT_HEIGHT counts as wide, including
    /// narrower screens.
    /// </summary>
    bool IsWideScreen()
    {
        float aspect = (float)Screen.width / Screen.height;
        float aspect_43 = (float)UIUtils.DEFAULT_WIDTH / UIUtils.DEFAULT_HEIGHT;
        if (!UIUtils.AlmostEqual(aspect, aspect_43)) return true;
        else return false;
    }

    Color inFieldColor = new Color(0f, 129f, 13f);
    Color inRosterColor = new Color(255f, 255f, 255f);
}
