/*
 * Drives the visuals and ball possession of one player token on the board. The team's appearance
 * (round, triangle, photo or shirt) decides which renderer is enabled, the name tag height, the
 * collider and an extra 0.8 scale factor applied on top of roundScale. Team colors, jersey style,
 * bib, name and number textures are written into the materials. Possession links the player to a
 * BallGameObject, stores the ball's guid either in the current animation frame or in the static
 * PlayerView, and switches the outlines of both. A held ball is unparented while the player is
 * rotated or rescaled and then reparented, so those changes do not reach the ball.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerGameObject : ObjectGameObject
{
    [Header("Player Elements")]
    public BallGameObject possessedBall;
    public GameObject[] possessionOutline;
    public Renderer roundRenderer, triangleRenderer, pictureRenderer, shirtRenderer, nameTagRenderer;
    public CameraFacing shirtFacing, pictureFacing;
    public Renderer highlightRendererRound, highlightRendererName;
    public CameraFacing nameParent, badgesRegular, badgesPicture;

    /// <summary>
    /// The scale without the 0.8 photo/shirt factor; both scale methods rebuild the shown scale
    /// from it, so the factor is never applied twice.
    /// </summary>
    private Vector3 roundScale;
    /// <summary>
    /// Degrees per second that SetBodyOrientationAngle turns toward the target angle.
    /// </summary>
    private float rotationSpeed = 900f;

    /// <summary>
    /// The appearance that UpdatePlayerRenderers last applied; the scale methods and the number
    /// shader check read it, so it trails team changes until UpdatePlayerRenderers runs again.
    /// </summary>
    public TeamModel.APPEARANCE currentShowingAppearance = TeamModel.APPEARANCE.None;
    private const float NAME_TAG_REGULAR_Y = -0.9354932f;
    private const float NAME_TAG_PICTURE_Y = -1.510f;
    private const float NAME_TAG_SHIRT_Y = -1.510f;

    public void RepositionObjects(TeamModel teamModel)
    {
        BoxCollider collider = gameObject.GetComponent<BoxCollider>();
        // Photo and shirt appearances share the picture name tag height and collider; every other
        // appearance uses the round values.
        if (teamModel.IsPhotoAppearance() || teamModel.IsShirtAppearance())
        {

            var pos = nameParent.transform.localPosition;
            nameParent.transform.localPosition = new Vector3(pos.x, NAME_TAG_PICTURE_Y, pos.z);
            collider.size = COLLIDER_PICTURE_SIZE;
            collider.center = COLLIDER_PICTURE_CENTER;
        }
        else
        {
            var pos = nameParent.transform.localPosition;
            nameParent.transform.localPosition = new Vector3(pos.x, NAME_TAG_REGULAR_Y, pos.z);
            collider.size = COLLIDER_ROUND_SIZE;
            collider.center = COLLIDER_ROUND_CENTER;
        }
    }

    private static Vector3 COLLIDER_ROUND_SIZE = new Vector3(1.116528f, 1.116397f, 0.0f);
    private static Vector3 COLLIDER_ROUND_CENTER = new Vector3(0.0020000f, 0.0000000f, -0.1000f);
    private static Vector3 COLLIDER_PICTURE_SIZE = new Vector3(1.910f, 2.474093f, 0f);
    private static Vector3 COLLIDER_PICTURE_CENTER = new Vector3(0.0000000f, 0.2375f, -0.1000f);
    private static Vector3 COLLIDER_SHIRT_SIZE = new Vector3(1.910f, 2.474093f, 0f);
    private static Vector3 COLLIDER_SHIRT_CENTER = new Vector3(0.0000000f, 0.2375f, -0.1000f);

    #region ObjectGameObject overrides
    public override void SetObjectView(AnimatedObjectView a_ObjectView)
    {
        base.SetObjectView(a_ObjectView);
        RefreshBodyAngleVisibility();
    }

    public override void SetPosition(float x, float y, float z)
    {
        base.SetPosition(x, y, z);
        // Keeps the held ball on the player's layer and moves it again after the player has moved.
        if (possessedBall)
        {
            possessedBall.gameObject.layer = gameObject.layer;
            possessedBall.SetPositionFromPossessedPlayer(possessedBall.transform.position);
        }
    }

    public void EnableFacing(bool enable)
    {
        shirtFacing.Activate(enable);
        pictureFacing.Activate(enable);
        nameParent.Activate(enable);
        badgesPicture.Activate(enable);
        badgesRegular.Activate(enable);
    }

    public override void SetPosition(AnimatedPlayerPlayBuffer animBuffer)
    {
        base.SetPosition(animBuffer);
        SetPossessionOutlineActive(false);
    }

    public override void SetRotation(Vector3 eulerAngles)
    {
        // The ball is unparented during the rotation so it does not turn with the player, then
        // reparented.
        if (possessedBall)
            possessedBall.transform.SetParent(null);
        base.SetRotation(eulerAngles);
        if (possessedBall)
            possessedBall.transform.SetParent(transform);
    }

    /// <summary>
    /// Returns float.MaxValue as "no angle" when the input is MaxValue or the view hides body
    /// orientation. Otherwise it turns the angle by the shorter way toward the target at about
    /// rotationSpeed degrees per second. Example: previous 350 and angle 10 makes previous -10, and
    /// at deltaTime 0.016 t = 0.016*900/20 = 0.72, giving 4.4. The return value is meant to be
    /// passed back as previousAngle on the next call.
    /// </summary>
    public float SetBodyOrientationAngle(float angle, float previousAngle = float.MaxValue)
    {
        if (angle == float.MaxValue || m_CurrentObjectView.m_ShowPlayerBodyOrientation == false)
        {
            return float.MaxValue;
        }

        if (angle < 0)
        {
            // Shifts negative input into 0..360 before the wrap checks, so -90 becomes 270.
            angle += 360;
        }
        roundRenderer.material.SetFloat("_showOrientation", 1);

        float lastRotationForBuffer;
        float newAngle = angle;
        if (previousAngle != float.MaxValue && angle != previousAngle)
        {
            float previousRotation = previousAngle;
            if (angle < previousRotation)
            {
                if ((previousRotation - angle) > 180)
                {
                    previousRotation -= 360;
                }
            }
            else
            {
                if ((angle - previousRotation) > 180)
                {
                    angle -= 360;
                }
            }
            // Mathf.Lerp clamps t to 1, so a gap smaller than one frame's turn snaps to the target
            // angle.
            newAngle = Mathf.Lerp(previousRotation, angle, Time.deltaTime * rotationSpeed / Math.Abs(angle - previousRotation));
            lastRotationForBuffer = newAngle;
        }
        else
        {
            lastRotationForBuffer = angle;
        }
        // Only the shader value includes the token's own z rotation; the returned value does not.
        newAngle += gameObject.transform.eulerAngles.z;
        roundRenderer.material.SetFloat("_angle", newAngle);
        return lastRotationForBuffer;
    }

    /// <summary>
    /// Applies the view's orientation flag to the shader, and only for objects of type PLAYER.
    /// </summary>
    public void RefreshBodyAngleVisibility()
    {
        if (m_CurrentObjectView != null)
        {
            if (m_CurrentObjectView.m_ObjectModel.type == OBJECT_TYPE.PLAYER)
            {
                if (m_CurrentObjectView.m_ShowPlayerBodyOrientation == false)
                {
                    RemoveBodyAngleRotation();
                }
                else
                {
                    ShowBodyAngleRotation();
                }
            }
        }
    }

    public void RefreshBodyAngleRotation()
    {
        if (m_CurrentObjectView != null)
        {
            if (m_CurrentObjectView.m_ObjectModel.type == OBJECT_TYPE.PLAYER)
            {
                // Re-evaluates the current orientation through the view, and only for objects of
                // type PLAYER.
                m_CurrentObjectView.RefreshCurrentBodyOrientation(false);
            }
        }
    }

    public void ShowBodyAngleRotation()
    {
        roundRenderer.material.SetFloat("_showOrientation", 1);
    }

    public void RemoveBodyAngleRotation()
    {
        roundRenderer.material.SetFloat("_showOrientation", 0);
        // Resets the angle as well, so the old direction does not reappear when orientation is
        // shown again.
        roundRenderer.material.SetFloat("_angle", 0);
    }

    public override void MultiplyLocalScale(float value)
    {
        // While a ball is held, the ball is detached for the rescale so it keeps its own size.
        if (possessedBall)
        {
            possessedBall.transform.SetParent(null);
            // Starts again from the unreduced scale before multiplying. Example, for a shirt
            // appearance and a base that multiplies localScale: roundScale 1 times 2 gives 2,
            // which is stored and then shown as 1.6; a second ×2 gives 4, shown as 3.2, rather
            // than 2.56.
            transform.localScale = roundScale;
            base.MultiplyLocalScale(value);
            roundScale = transform.localScale;
            if (TeamModel.IsShirtAppearance(currentShowingAppearance) || TeamModel.IsPhotoAppearance(currentShowingAppearance))
            {
                base.MultiplyLocalScale(0.8f);
            }
            possessedBall.transform.SetParent(transform);
            return;
        }

        // Same sequence as the held-ball branch above, without the detach and reattach.
        transform.localScale = roundScale;
        base.MultiplyLocalScale(value);
        roundScale = transform.localScale;
        if (TeamModel.IsShirtAppearance(currentShowingAppearance) || TeamModel.IsPhotoAppearance(currentShowingAppearance))
        {
            base.MultiplyLocalScale(0.8f);
        }
    }

    /// <summary>
    /// Stores the requested scale as roundScale and shows 0.8 of it for photo and shirt
    /// appearances.
    /// </summary>
    public override void SetLocalScale(Vector3 newScale)
    {
        if (possessedBall)
        {
            possessedBall.transform.SetParent(null);
            roundScale = newScale;
            base.SetLocalScale(TeamModel.IsShirtAppearance(currentShowingAppearance) || TeamModel.IsPhotoAppearance(currentShowingAppearance) ? newScale * 0.8f : newScale);
            possessedBall.transform.SetParent(transform);
            return;
        }

        roundScale = newScale;

        if (TeamModel.IsShirtAppearance(currentShowingAppearance) || TeamModel.IsPhotoAppearance(currentShowingAppearance))
        {
            base.SetLocalScale(newScale * 0.8f);
        }
        else
        {
            base.SetLocalScale(newScale);
        }
    }

    public override void RemoveFromField()
    {
        base.RemoveFromField();
        // The ball is dropped out of the field through its own view before the link is cleared.
        if (possessedBall)
        {
            possessedBall.m_CurrentObjectView.DropPlayerOutOfField(true);
        }
        ClearPossessedBall();
    }

    public void UpdateBallPossessionToUserSetting()
    {
        // Only on animated boards with the possession setting off: clears the link and writes
        // Guid.Empty into every frame.
        if ((!UserSettings.defineBallPossession) && BoardManager.IsCurrentBoardAnimated())
        {
            ClearPossessedBall();
            // if the user has not defined ball possession, remove the ball for all frames
            for (int i = 0; i < m_CurrentObjectView.m_FrameList.Count; i++)
            {
                SetPossessedBallGuidOnFrame(i, Guid.Empty);
            }
        }
    }
    #endregion

    #region Ball Possession

    public void OnDroppedInField()
    {
        if (possessedBall)
        {
            possessedBall.OnDroppedInFieldByPlayer();
        }
    }

    public void SetPossessedBall(BallGameObject newPossessedBall)
    {
        // Passing the ball already held only turns its outline back on.
        if (possessedBall == newPossessedBall)
        {
            SetPossessionOutlineActive(true);
            return;
        }

        var guid = GetPossessedBallGuid();
        // Without user input, a different non-empty guid stored for the current frame or view
        // keeps the change from happening; an empty guid never blocks it.
        if (!IsUserInputPresent() && guid != newPossessedBall.GetGuid() && guid != Guid.Empty)
        {
            return;
        }

        if (possessedBall)
        {
            // Clearing writes Guid.Empty first; the new ball's guid is written just below.
            ClearPossessedBall();
        }

        possessedBall = newPossessedBall;
        possessedBall.SetPossessingPlayer(this);
        SetPossessedBallGuid(newPossessedBall.GetGuid());
        SetPossessionOutlineActive(true);
    }

    public void ClearPossessedBall()
    {
        // Detaches both sides of the link and writes Guid.Empty into the current frame or the
        // static view.
        if (possessedBall)
        {
            possessedBall.ClearPossessingPlayer();
        }
        possessedBall = null;
        SetPossessionOutlineActive(false);
        SetPossessedBallGuid(Guid.Empty);
    }

    public void SetPossessedBallFromPlayerView()
    {
        var guid = GetPossessedBallGuid();
        BallGameObject foundBall = null;
        // Short-circuits, so the slow FindBallWithGuid search runs only when a guid is stored and
        // the setting is on; if no ball matches, possession is cleared.
        if (guid == Guid.Empty || !UserSettings.defineBallPossession || (foundBall = FindBallWithGuid(guid)) == null)
        {
            ClearPossessedBall();
        }
        else
        {
            SetPossessedBall(foundBall);
        }
    }

    /// <summary>
    /// ALERT! This is a very slow function! This iterates all items
    /// gameobjects and execute several comparisons. Dont use this at
    /// runtime if you don't want to suffer with frame rate problems.
    /// </summary>
    public BallGameObject FindBallWithGuid(Guid guid)
    {
        // Linear scan that skips null entries and returns the first ball whose guid matches, or
        // null.
        List<GameObject> ballCandidates = GameObjectManager.GetItemsGameObjects();
        for (int i = 0; i < ballCandidates.Count; i++)
        {
            if (ballCandidates[i] != null)
            {
                BallGameObject ball = ballCandidates[i].GetComponent<BallGameObject>();
                if (ball && ball.GetGuid() == guid)
                {
                    return ball;
                }
            }
        }
        return null;
    }

    public override void Hide()
    {
        base.Hide();
        ClearPossessedBall();
    }

    public void SetPossessedBallGuidOnFrame(int frameIndex, Guid possessedBallGuid)
    {
        // No bounds check; the caller must pass an index that exists in m_FrameList.
        m_CurrentObjectView.m_FrameList[frameIndex].m_PossessedBallId = possessedBallGuid;
    }

    /// <summary>
    /// On an animated board with frames, reads the current frame's entry and gives Guid.Empty for a
    /// negative frame index; otherwise it reads the static PlayerView.
    /// </summary>
    private Guid GetPossessedBallGuid()
    {
        Guid guid = Guid.Empty;
        if (AnimatedBoardManager.m_CurrentAnimatedBoardView != null && m_CurrentObjectView.m_FrameList != null && m_CurrentObjectView.m_FrameList.Count > 0)
        {
            int frameIndex = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();
            if (frameIndex >= 0)
            {
                guid = m_CurrentObjectView.m_FrameList[frameIndex].m_PossessedBallId;
            }
        }
        else
        {
            PlayerView staticPlayerView = (PlayerView)m_CurrentObjectView;
            guid = staticPlayerView.possessedBallId;
        }
        return guid;
    }

    /// <summary>
    /// Writes to the same place GetPossessedBallGuid reads, so both follow the same
    /// animated-or-static rule; a negative frame index writes nothing.
    /// </summary>
    private void SetPossessedBallGuid(Guid newBallGuid)
    {
        if (AnimatedBoardManager.m_CurrentAnimatedBoardView != null && m_CurrentObjectView.m_FrameList != null && m_CurrentObjectView.m_FrameList.Count > 0)
        {
            int frameIndex = AnimatedBoardManager.GetCurrentAnimatedBoardFrame();
            if (frameIndex >= 0)
            {
                m_CurrentObjectView.m_FrameList[frameIndex].m_PossessedBallId = newBallGuid;
            }
        }
        else
        {
            PlayerView staticPlayerView = (PlayerView)m_CurrentObjectView;
            staticPlayerView.possessedBallId = newBallGuid;
        }
    }

    private void SetPossessionOutlineActive(bool activeState)
    {
        for (int i = 0; i < possessionOutline.Length; i++)
        {
            // An outline is shown only if the mesh renderer of its parent is enabled, so only the
            // outline of the visible appearance lights up.
            bool isParentActive = activeState && possessionOutline[i].transform.parent.GetComponent<MeshRenderer>().enabled;
            possessionOutline[i].SetActive(isParentActive);
            if (possessionOutline[i].GetComponent<Renderer>() != null)
            {
                possessionOutline[i].GetComponent<Renderer>().enabled = isParentActive;
            }
        }

        if (possessedBall)
        {
            // The ball gets the raw state, whatever the player's outline parents show.
            possessedBall.SetOutlineActive(activeState);
        }
    }

    public void SetGodFingerOutlineActive(bool activeState)
    {
        SetGodFingerOutlineActive(activeState, Color.white);
    }
    /// <summary>
    /// Recolors each outline; every outline must carry a SpriteRenderer, unlike in
    /// SetPossessionOutlineActive.
    /// </summary>
    public void SetGodFingerOutlineActive(bool activeState, Color a_Color)
    {
        //if the player is possessing ball, only turn on the player outline god finger mode
        for (int i = 0; i < possessionOutline.Length; i++)
        {
            bool isParentActive = activeState && possessionOutline[i].transform.parent.GetComponent<MeshRenderer>().enabled;

            // While a ball is held, outlines are only turned on here and never off; turning them
            // off is left to the possession code.
            if (isParentActive || possessedBall == null)
            {
                possessionOutline[i].SetActive(isParentActive);
                possessionOutline[i].GetComponent<SpriteRenderer>().color = a_Color;
                possessionOutline[i].GetComponent<SpriteRenderer>().enabled = isParentActive;
            }
        }
    }

    [ContextMenu("Debug frames ball possession")]
    private void DebugBallPossession()
    {
        String ballString = "";
        // The cast assumes the view is a PlayerView; one line for the static guid, then one line
        // per frame.
        ballString = "Static board: " + ((PlayerView)m_CurrentObjectView).possessedBallId + "\n";
        for (int i = 0; m_CurrentObjectView.m_FrameList != null && i < m_CurrentObjectView.m_FrameList.Count; i++)
        {
            string guid = m_CurrentObjectView.m_FrameList[i].m_PossessedBallId.ToString();
            ballString += ("Frame " + i + ": " + guid + "\n");
        }
        Debug.Log(ballString);
    }
    #endregion

    #region Renderers

    /// <summary>
    /// Picks the renderers and shaders for the team's appearance and records it in
    /// currentShowingAppearance.
    /// </summary>
    public void UpdatePlayerRenderers(PlayerModel playerModel)
    {
        var team = playerModel.m_TeamModel;

        var canShowNumber = team.CanShowPlayerNumber();
        var canShowName = (team.CanShowPlayerName() || team.CanShowPlayerNumberOnTag());

        nameTagRenderer.enabled = canShowName;

        bool isPhotoAppearance = team.IsPhotoAppearance();
        bool isTriangleAppearance = team.IsTriangleAppearance();
        bool isShirtAppearance = team.IsShirtAppearance();
        // The round renderer is used only when none of photo, triangle or shirt applies.
        bool isNormalAppearance = !isPhotoAppearance && !isTriangleAppearance && !isShirtAppearance;

        roundRenderer.enabled = isNormalAppearance;
        highlightRendererRound.enabled = isNormalAppearance;
        highlightRendererName.enabled = canShowName;
        triangleRenderer.enabled = isTriangleAppearance;
        pictureRenderer.enabled = isPhotoAppearance;
        shirtRenderer.enabled = isShirtAppearance;

        // The name tag parent stays active only for photo or shirt appearances, and only while one
        // of the two facing components is active.
        nameParent.Activate((shirtFacing.isActive() || pictureFacing.isActive()) && (isPhotoAppearance || isShirtAppearance));

        if (!isPhotoAppearance)
        {
            // currentShowingAppearance still holds the previous appearance here, so the shaders
            // are swapped only when number visibility differs from what that appearance had.
            bool appearanceHasNumberTexture = TeamModel.IsAppearanceWithNumberTexture(currentShowingAppearance);
            if (canShowNumber != appearanceHasNumberTexture)
            {
                var styleInfo = GameObjectManager.m_JerseyToData[playerModel.m_TeamModel.m_JerseyStyle];
                var npGroup = GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Name_Number];
                var tnpGroup = GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Triangle_Name_Number];

                roundRenderer.material.shader = npGroup.GetShaderByType(styleInfo.shaderType, canShowNumber);
                triangleRenderer.material.shader = tnpGroup.GetShaderByType(styleInfo.shaderType, canShowNumber);
            }
            if (!canShowNumber)
            {
                // The shirt number is hidden with the transparent texture rather than with a null
                // texture.
                shirtRenderer.material.SetTexture("_NumTex", GameObjectManager.m_TransparentTexture);
                shirtRenderer.material.SetTexture("_ShadowNumTex", GameObjectManager.m_TransparentTexture);
            }
        }
        else
        {
            // Falls back to the placeholder photo when the player has none.
            pictureRenderer.material.SetTexture("_MainTex", playerModel.m_Photo != null ? playerModel.m_Photo : GameObjectManager.m_PlayerPhotoPlaceHolder);
        }
        // Updated last, so the check above compares against the previous appearance.
        currentShowingAppearance = team.m_Appearance;
    }

    public void UpdatePlayerVisualStyle(PlayerModel playerModel)
    {
        var team = playerModel.m_TeamModel;

        var team_color3 = team.m_Color3;
        var team_color1 = team.m_Color1;
        var team_outterColor = team.m_OutterColor;
        var team_color2 = team.m_Color2;
        var name_color3 = team.m_Color3;
        int team_jerseyStyle = (int)team.m_JerseyStyle;

        // The goalkeeper check runs first and uses position 0; the coach position depends on the
        // current sport and gets black and white colors with the team's jersey style.
        bool useGKStyle = (playerModel.m_Position == 0) && UserSettings.useDifferentAppearenceForGoalkeeper;
        if (useGKStyle)
        {
            team_color3 = team.m_GKColor3;
            team_color1 = team.m_GKColor1;
            team_color2 = team.m_GKColor2;
            name_color3 = team.m_GKColor3;
            team_jerseyStyle = (int)team.m_GKJerseyStyle;
            team_outterColor = GameObjectManager.GetGKOutterColor(team);
        }
        else if (playerModel.m_Position == SportsPositions.COACH_POSITION_FOR_SPORT[(int)BoardManager.m_CurrentSport])
        {
            team_color3 = Color.black;
            team_color2 = Color.white;
            team_outterColor = Color.black;
            team_color1 = Color.black;
            name_color3 = Color.black;
        }

        var npGroup = GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Name_Number];
        var tnpGroup = GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Triangle_Name_Number];
        var snpGroup = GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Shirt_Name_Number];

        var rendererMaterial = roundRenderer.materials[0];
        var triMaterial = triangleRenderer.materials[0];
        var shirtMaterial = shirtRenderer.material;

        //NP material
        bool canShowPlayerNumber = team.CanShowPlayerNumber();
        // The jersey style may be the goalkeeper's one; its int value is also the index into every
        // layer texture array below.
        JerseyStyleInfo jerseyStyleInfo = GameObjectManager.m_JerseyToData[(TeamModel.JERSEY_STYLE)team_jerseyStyle];

        rendererMaterial.shader = npGroup.GetShaderByType(jerseyStyleInfo.shaderType, canShowPlayerNumber);
        triMaterial.shader = tnpGroup.GetShaderByType(jerseyStyleInfo.shaderType, canShowPlayerNumber);

        rendererMaterial.SetColor("_BGColor", team_color3);
        rendererMaterial.SetColor("_Tex1Color", team_color1);
        rendererMaterial.SetColor("_Tex2Color", team_color2);
        rendererMaterial.SetColor("_OutterColor", team_outterColor);

        rendererMaterial.SetTexture("_Tex1", npGroup.firstLayerTextures[team_jerseyStyle]);
        rendererMaterial.SetTexture("_TexFaixa2", npGroup.secondLayerTextures[team_jerseyStyle]);

        // The orientation color always comes from the team's m_Color2, even for goalkeeper or
        // coach overrides.
        rendererMaterial.SetColor("_OrientationColor", team.m_Color2);


        //TNP material
        triMaterial.SetColor("_BGColor", team_color3);
        triMaterial.SetColor("_Tex1Color", team_color1);
        triMaterial.SetColor("_Tex2Color", team_color2);
        triMaterial.SetColor("_OutterColor", team_outterColor);

        triMaterial.SetTexture("_Tex1", tnpGroup.firstLayerTextures[team_jerseyStyle]);
        triMaterial.SetTexture("_TexFaixa2", tnpGroup.secondLayerTextures[team_jerseyStyle]);


        // picture material
        var snpSecondText = snpGroup.secondLayerTextures[team_jerseyStyle];
        shirtMaterial.SetColor("_BGColor", team_color3);
        shirtMaterial.SetColor("_Tex1Color", team_color1);
        shirtMaterial.SetColor("_Tex2Color", team_color2);
        shirtMaterial.SetColor("_OutterColor", team_outterColor);
        shirtMaterial.SetTexture("_Tex1", snpGroup.firstLayerTextures[team_jerseyStyle]);
        // A jersey style without a second shirt layer gets the transparent texture.
        shirtMaterial.SetTexture("_Tex2", snpSecondText == null ? GameObjectManager.m_TransparentTexture : snpSecondText);
        shirtMaterial.SetColor("_NumColor", team_color2);
        shirtMaterial.SetColor("_OutterColor", team_outterColor);

        pictureRenderer.material.SetColor("_FrameColor", team_color1);

        // Name Tag
        bool invertNameTagBorder = GameObjectManager.m_JerseyToData[(TeamModel.JERSEY_STYLE)team_jerseyStyle].invertNameTagBorder;
        var nameMaterial = nameTagRenderer.materials[0];

        nameMaterial.SetColor("_BGColor", name_color3);
        // With an inverted border, the border takes the background color instead of color1.
        nameMaterial.SetColor("_Tex1Color", invertNameTagBorder ? name_color3 : team_color1);
        nameMaterial.SetColor("_Tex2Color", team_color2);

        UpdateNameMesh(team, name_color3);
    }

    /// <summary>
    /// A color puts the bib textures on all three meshes (alpha 0.82 on round and triangle, the
    /// color as given on the shirt); null puts back transparent textures, white on round and
    /// triangle and fully transparent white on the shirt.
    /// </summary>
    public void UpdatePlayerBib(Color? bib)
    {
        var nRendererMaterial = roundRenderer.materials[0];
        var tRendererMaterial = triangleRenderer.materials[0];
        var picRendererMaterial = shirtRenderer.material;

        if (bib.HasValue)
        {
            //N mesh Bib
            nRendererMaterial.SetTexture("_TexBib", GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Name_Number].bibTexture);
            nRendererMaterial.SetColor("_BibColor", new Color(bib.Value.r, bib.Value.g, bib.Value.b, 0.82f));

            //tN mesh bib
            tRendererMaterial.SetTexture("_TexBib", GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Triangle_Name_Number].bibTexture);
            tRendererMaterial.SetColor("_BibColor", new Color(bib.Value.r, bib.Value.g, bib.Value.b, 0.82f));

            //pic mesh bib
            picRendererMaterial.SetTexture("_BibTex", GameObjectManager.m_AppearanceToGroup[TeamModel.APPEARANCE.Shirt_Name_Number].bibTexture);
            picRendererMaterial.SetColor("_BibColor", bib.Value);
        }
        else
        {
            nRendererMaterial.SetTexture("_TexBib", GameObjectManager.m_TransparentTexture);

            nRendererMaterial.SetColor("_BibColor", Color.white);

            tRendererMaterial.SetTexture("_TexBib", GameObjectManager.m_TransparentTexture);

            tRendererMaterial.SetColor("_BibColor", Color.white);

            picRendererMaterial.SetTexture("_BibTex", GameObjectManager.m_TransparentTexture);

            picRendererMaterial.SetColor("_BibColor", new Color(1, 1, 1, 0));
        }
    }

    public void UpdatePlayerNameTexture(Texture2D newNameTexture)
    {
        // The old _Tex2 is destroyed first, so the material owns its name texture; a texture
        // passed here is destroyed on the next call or release.
        ReleasePlayerNameTexture();
        nameTagRenderer.materials[0].SetTexture("_Tex2", newNameTexture);
    }

    public void ReleasePlayerNameTexture()
    {
        try
        {
            // Any failure while reading or destroying the texture is swallowed.
            var oldTexture = (Texture2D)nameTagRenderer.materials[0].GetTexture("_Tex2");
            if (oldTexture != null)
                DestroyImmediate(oldTexture);
        }
        catch { }
    }

    private void UpdateNameMesh(TeamModel teamModel, Color color3)
    {
        // Writes color3 into every vertex color of the name tag mesh; in Unity, reading
        // MeshFilter.mesh gives this object its own mesh instance.
        var mesh = nameTagRenderer.transform.GetComponent<MeshFilter>().mesh;
        var verts = mesh.vertices;
        var colors = new Color[verts.Length];
        for (var i = 0; i < verts.Length; i++)
            colors[i] = color3;
        mesh.colors = colors;

    }

    /// <summary>
    /// Sets the number slots to null, while UpdatePlayerRenderers hides shirt numbers with the
    /// transparent texture.
    /// </summary>
    public void NullifyNumberTextures()
    {
        var rendererMaterial = roundRenderer.materials[0];
        var triMaterial = triangleRenderer.materials[0];
        var shirtMaterial = shirtRenderer.material;

        rendererMaterial.SetTexture("_Tex2", null);
        rendererMaterial.SetTexture("_Tex3", null);

        triMaterial.SetTexture("_Tex2", null);
        triMaterial.SetTexture("_Tex3", null);

        shirtMaterial.SetTexture("_NumTex", null);
        shirtMaterial.SetTexture("_ShadowNumTex", null);
    }

    public void UpdatePlayerNumberTexture(Texture2D mainTexture, Texture2D shadowTexture)
    {
        var rendererMaterial = roundRenderer.materials[0];
        var triMaterial = triangleRenderer.materials[0];
        var shirtMaterial = shirtRenderer.material;

        rendererMaterial.SetTexture("_Tex2", mainTexture);
        rendererMaterial.SetTexture("_Tex3", shadowTexture);

        triMaterial.SetTexture("_Tex2", mainTexture);
        triMaterial.SetTexture("_Tex3", shadowTexture);

        // The triangle numbers are scaled by 1.4 and shifted by (-0.2, -0.1) so they fit that
        // shape.
        triMaterial.SetTextureScale("_Tex2", new Vector2(1.4f, 1.4f));
        triMaterial.SetTextureOffset("_Tex2", new Vector2(-0.2f, -0.1f));

        triMaterial.SetTextureScale("_Tex3", new Vector2(1.4f, 1.4f));
        triMaterial.SetTextureOffset("_Tex3", new Vector2(-0.2f, -0.1f));

        shirtMaterial.SetTexture("_NumTex", mainTexture);
        shirtMaterial.SetTexture("_ShadowNumTex", shadowTexture);

        // Only the shirt's main number texture is scaled and shifted; its shadow texture keeps the
        // default.
        shirtMaterial.SetTextureScale("_NumTex", new Vector2(1.6f, 1.6f));
        shirtMaterial.SetTextureOffset("_NumTex", new Vector2(-0.3f, -0.4f));
    }

    public void TogglePlayerNameObject(bool active)
    {
        nameTagRenderer.enabled = active;
    }
    #endregion

}
