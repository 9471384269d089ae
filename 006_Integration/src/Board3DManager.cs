/*
 * Builds and maintains the 3D view of the current board from its 2D board view. Startup creates
 * the 3D scene prefab once and reads the field collider into static bounds. It then creates 3D
 * players, items and texts from the 2D views, placing each with Convert2DPoint and registering it
 * in view3DItems, in the static playerHash or ballsHash tables and in the animation manager.
 * Cleanup destroys those objects, clears the hashes and saves the orbit camera into the board
 * view, and UpdatePlayerModels rebuilds by running Cleanup and then Startup(true). Every
 * LateUpdate pans the active orbit camera from the keyboard axes and moves the name boxes over
 * visible players. SetEightBitMode swaps the active camera for the pixel-art camera, rescales
 * objects and toggles fog and stands.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Board3DManager : MonoBehaviour
{
    public const float GENERAL_SCALE_MULTIPLIER = 1.0f;

    // World Scale
    public const float WORLD_M_TO_UNITY_METER = 2f;

    // Collider
    public const float X_OFFSET_FACTOR = 1.015f;
    /// <summary>
    /// X_OFFSET_FACTOR stretches only ball x positions in Convert2DPoint, while Z_OFFSET_FACTOR
    /// stretches every z. Convert3DPointTo2D divides both back out, so a round trip returns the
    /// same 2D point.
    /// </summary>
    public const float Z_OFFSET_FACTOR = 1.015f;

    /// <summary>
    /// Fixed yaw values that SetPlayerAngle writes for the Left and Right orientations. For
    /// example, Right sets the y euler angle to 90.
    /// </summary>
    public const float PLAYER_RIGHT_ANGLE = 90f;
    public const float PLAYER_LEFT_ANGLE = 270f;

    /// <summary>
    /// Every created player, item and text is passed to this manager through AddObject. Startup
    /// calls InitializeAnimation only after all objects exist, and Cleanup calls its CleanUp.
    /// </summary>
    public AnimatedBoard3DManager animatedBoard3dManager;

    // Settings
    public static bool isHiQuality = true;
    /// <summary>
    /// Startup compares this static setting with lastModelIsFemale to decide which prefab to load
    /// into malePlayer.
    /// </summary>
    public static bool isFemaleModel = false;

    /// <summary>
    /// Reassigned in every Startup from a child of the instantiated 3D view.
    /// </summary>
    public GameObject field;
    /// <summary>
    /// Only the localScale.x of this prefab is read, as defaultPlayerScale. The players themselves
    /// are instantiated from prefabs chosen per team model in Create3dPlayers.
    /// </summary>
    GameObject malePlayer;
    GameObject ball;
    GameObject cone;
    GameObject teamNameBox;
    GameObject playersContainer;
    GameObject itemsContainer;
    GameObject namesContainer;
    /// <summary>
    /// Maps each instantiated 3D object to the 2D view it mirrors. Scaling, texturing and name
    /// placement all iterate this map, and Startup replaces it with an empty one.
    /// </summary>
    Dictionary<GameObject, ObjectView> view3DItems;
    /// <summary>
    /// Maps each 3D player object to its name box. LateUpdate positions the boxes from this map and
    /// Cleanup destroys the boxes.
    /// </summary>
    public Dictionary<GameObject, GameObject> playerNames;

    /// <summary>
    /// Painted once per Startup by GenerateNameBoxes and shared by every name box of the same team.
    /// </summary>
    Texture2D homeNameBoxTexture;
    Texture2D awayNameBoxTexture;

    /// <summary>
    /// Base x scale of the loaded player prefab. SetObjectsScale multiplies it by the user scale
    /// for players.
    /// </summary>
    float defaultPlayerScale;
    /// <summary>
    /// Holds the value of isFemaleModel seen by the last Startup. When the two differ, the prefab
    /// is reloaded.
    /// </summary>
    public bool lastModelIsFemale;

    public RenderTextureToScreen videoExportCamera;

    /// <summary>
    /// Gates RefreshStandsVisibilty, which only looks for the stand children when this is true.
    /// </summary>
    public bool currentInstanceHasStadium;
    /// <summary>
    /// Shared materials recolored by SetStadiumColors and restored from the default colors below by
    /// ResetStadiumColors.
    /// </summary>
    public Material stadiumMaterial1;
    public Material stadiumMaterial2;
    public Material stadiumMaterial3;
    public Color defaultStadiumColor1;
    public Color defaultStadiumColor2;
    public Color defaultStadiumColor3;

    public GameObject eightBitPlayerPrefab;
    /// <summary>
    /// True while the pixel-art camera replaces the regular camera. It hides the eye-camera button,
    /// the stands and the fog.
    /// </summary>
    public bool inEightBitMode;
    /// <summary>
    /// Captured when entering eight-bit mode so that leaving it can reactivate the same camera.
    /// </summary>
    public Camera lastSelectedCamera;

    public static GameObject playerNamesCamera;
    public GUISkin mGUISkin;

    /// <summary>
    /// Half the field collider height. FloorObject uses it as the ground level that objects rest
    /// on.
    /// </summary>
    static float fieldHeight;

    /// <summary>
    /// Orientations passed to FlipTeam on non-animated boards. Animated boards always get Right for
    /// home and Left for away.
    /// </summary>
    PlayerOrientation homeOrientation = PlayerOrientation.Left;
    PlayerOrientation awayOrientation = PlayerOrientation.Right;

    /// <summary>
    /// Field bounds in 3D, filled by Startup. m_ColliderX is the minimum x and m_ColliderWidth the
    /// x size, while m_ColliderY holds the maximum z and m_ColliderHeight the z size. The two
    /// conversion methods map 2D proportions onto these values.
    /// </summary>
    public static float m_ColliderX;
    public static float m_ColliderWidth;
    public static float m_ColliderY;
    public static float m_ColliderHeight;

    /// <summary>
    /// Convert2DPoint uses this as the y value only when isPlayer is true. With isPlayer false the
    /// y is 0.
    /// </summary>
    public static float FLOOR_Y_POSITION = 0.5f;

    View3D view3D;
    /// <summary>
    /// The "Cameras" child of the 3D view. CurrentCameraGameObject scans its children for the
    /// active camera.
    /// </summary>
    public static Transform camerasParent;

    /// <summary>
    /// playerHash maps each player's unique Guid to its 3D object, and ballsHash maps a ball's
    /// unique id to its 3D object. Startup recreates both and Cleanup clears them and sets them to
    /// null.
    /// </summary>
    public static Hashtable playerHash;
    public static Hashtable ballsHash;

    public ConnectorViewer m_ConnectorViewer;
    public GodfingerViewer m_GodfingerViewer;

    public enum PlayerOrientation
    {
        Free,
        Left,
        Right,
        Front,
        Back
    }

    private static Board3DManager _instance;

    /// <summary>
    /// Looked up lazily by the object name "3dViewContainer" and cached. If no object has that
    /// name, Find returns null and the GetComponent call throws.
    /// </summary>
    public static Board3DManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("3dViewContainer").GetComponent<Board3DManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Returns the first active child of camerasParent, in child order. It returns null when
    /// camerasParent is unset or no child is active. Several callers below use the result directly,
    /// so they need an active camera.
    /// </summary>
    public static GameObject CurrentCameraGameObject 
    {
        get 
        {
            if (camerasParent != null)
            {
                GameObject go;
                for (int i = 0; i < camerasParent.childCount; i++)
                {
                    go = camerasParent.GetChild(i).gameObject;
                    if (go.activeSelf)
                    {
                        return go;
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// The TBOrbit on the active camera, or null when there is no active camera or it has no orbit
    /// component.
    /// </summary>
    public static TBOrbit GetCurrentTBOrbit
    {
        get
        {
            if (CurrentCameraGameObject != null)
            {
                return CurrentCameraGameObject.GetComponent<TBOrbit>();
            }

            return null;
        }
    }

    /// <summary>
    /// The CardboardCamera3D on the active camera, or null. UpdateEyeCameraButton only tests
    /// whether it exists.
    /// </summary>
    public static CardboardCamera3D GetCurrentCardboardCamera
    {
        get
        {
            if (CurrentCameraGameObject != null)
            {
                return CurrentCameraGameObject.GetComponent<CardboardCamera3D>();
            }

            return null;
        }
    }

    /// <summary>
    /// Instantiates the 3D view prefab at the origin, parents it under this manager and caches its
    /// Cameras child for the static camera lookups.
    /// </summary>
    void Instantiate3DView()
    {
        bool hasStadiumPre = false;
        hasStadiumPre = true;

        currentInstanceHasStadium = hasStadiumPre;
        GameObject view3D = Resources.Load<GameObject>("3DView/Prefabs/3dView");

        this.view3D = UnityEngine.Object.Instantiate(view3D, Vector3.zero, Quaternion.identity).GetComponent<View3D>();
        this.view3D.transform.SetParent(this.transform);

        camerasParent = this.view3D.transform.Find("Cameras");

        // Change default shadow distance
        QualitySettings.shadowDistance = 150;
    }

    /// <summary>
    /// Rebuilds the whole scene on every enable. If the view was in eight-bit mode,
    /// SetEightBitMode(false) switches back to the regular camera and scale. Otherwise only the
    /// default shader is applied.
    /// </summary>
    void OnEnable()
    {
        // Use the Start() initialization
        Startup();

        if (inEightBitMode)
        {
            SetEightBitMode(false);
        }
        else
        {
            view3D.SetDefaultShader(false);
        }
    }

    /// <summary>
    /// Shows the eye-camera button only while a target is selected and eight-bit mode is off, and
    /// always hides the cardboard toggle. The button is switched on when the orbit is already
    /// following or a cardboard camera is active.
    /// </summary>
    public void UpdateEyeCameraButton(bool targetSelected)
    {
        UIMaster.Instance.threeDUI.eyeCamera.gameObject.SetActive(targetSelected && !inEightBitMode);
        UIMaster.Instance.threeDUI.cardboardToggle.gameObject.SetActive(false);

        TBOrbit orbit = GetCurrentTBOrbit;
        if ((orbit != null && orbit.followCamera) || GetCurrentCardboardCamera != null)        
        {
            if(!inEightBitMode)
            {
                UIMaster.Instance.threeDUI.eyeCamera.ActivateToggle();
            }
        }      
    }

    /// <summary>
    /// Passes the orbit's current target to the FollowTap on the active camera, with following
    /// turned on or off by the eye-camera toggle. It then closes the pose, orientation and ball
    /// dialogs. Nothing happens when there is no camera, no orbit target or no FollowTap.
    /// </summary>
    public void OnEyeCameraPressed()
    {
        UIMaster.Instance.threeDUI.cardboardToggle.IsOn();

        if (CurrentCameraGameObject != null) 
        {
            TBOrbit orbit = GetCurrentTBOrbit;
            if (orbit != null && orbit.target != null) 
            {
                FollowTap followCamera = CurrentCameraGameObject.GetComponent<FollowTap>(); 
                if (followCamera != null) 
                {
                    followCamera.SetTarget(orbit.target, UIMaster.Instance.threeDUI.eyeCamera.IsOn());
                    DialogController.Instance.ClosePosesDialog();
                    DialogController.Instance.CloseBodyOrientationDialog();
                    DialogController.Instance.CloseBallManipulationDialog();
                }
            }
        }
    }

    public Camera GetEightBitModeCamera() 
    {
        return view3D.eightBitModeCamera;
    }

    /// <summary>
    /// Toggles eight-bit mode. The steps run in this order: UI and animation mode, saving the
    /// camera, hiding the current camera, showing the pixel camera, rescaling, re-posing the
    /// animation frame, shader, stands and fog.
    /// </summary>
    public void SetEightBitMode(bool active)
    {
        UIMaster.Instance.ActivateEightBitMode3D(active);
        animatedBoard3dManager.Set8bitMode(active);

        // The regular camera must be captured before the active camera is hidden below. After
        // that, CurrentCameraGameObject would no longer return it. The check on !inEightBitMode
        // stops a repeated call from overwriting it.
        if(active && !inEightBitMode)
        {
            UIMaster.Instance.threeDUI.eyeCamera.gameObject.SetActive(false);

            lastSelectedCamera = CurrentCameraGameObject.GetComponent<Camera>();

            RefreshColors();
        }

        if(active)
        {
            GoogleAnalyticsHelper.LogEvent("EightBitMode");
            RefreshColors();
        }

        inEightBitMode = active;

        // When entering, this deactivates the regular camera. When leaving, lastSelectedCamera is
        // reactivated explicitly a few lines below.
        CurrentCameraGameObject.SetActive(!active);

        view3D.eightBitModeCamera.gameObject.SetActive(active);
        
        if (!active)
        {
            // Requires an earlier entry into eight-bit mode to have set lastSelectedCamera.
            lastSelectedCamera.gameObject.SetActive(true);
            
            SetObjectsScale(UserSettings.PlayerScale3D);
        }
        else
        {
            // Eight-bit mode uses a fixed 1.27 scale, and goals keep their default scale instead
            // of being multiplied.
            SetObjectsScale(1.27f, true);
        }

        // A paused animated board is reset to its current frame, so the objects take the pose of
        // that frame after the mode and scale change.
        if (BoardManager.IsCurrentBoardAnimated() && !AnimatedBoard3DManager.instance.isPlaying)
        {
            AnimatedBoard3DManager.instance.SetFrame(((AnimatedBoardView)BoardManager.m_CurrentBoardView).CurrentFrame);
        }

        view3D.SetDefaultShader(active);

        RefreshStandsVisibilty();
        SetupFog();
    }

    /// <summary>
    /// Maps the eight compass positions to yaw angles in 45 degree steps, with up at 0 and right at
    /// 90. For example, downLeft gives -135. Any other value leaves the -1 sentinel, and the pixel
    /// camera is not rotated.
    /// </summary>
    public void SetEightBitCamera(CameraPopUpController.CameraPosition camera)
    {
        float angle = -1f;

        switch (camera)
        {
            case CameraPopUpController.CameraPosition.upRight:
                angle = 45f;
                break;
            case CameraPopUpController.CameraPosition.up:
                angle = 0f;
                break;
            case CameraPopUpController.CameraPosition.upLeft:
                angle = -45f;
                break;
            case CameraPopUpController.CameraPosition.right:
                angle = 90f;
                break;
            case CameraPopUpController.CameraPosition.left:
                angle = -90f;
                break;
            case CameraPopUpController.CameraPosition.downRight:
                angle = 135f;
                break;
            case CameraPopUpController.CameraPosition.down:
                angle = 180f;
                break;
            case CameraPopUpController.CameraPosition.downLeft:
                angle = -135f;
                break;
        }

        if(CurrentCameraGameObject.GetComponent<PixelArtCamera>() != null && angle != -1f)
            CurrentCameraGameObject.GetComponent<PixelArtCamera>().SetAngle(angle);
    }

    // Use this for initialization
    void Startup(bool refresh=false)
    {
        // Startup builds the scene for the current board view in a fixed order. The order is:
        // lighting and fog, then the view, then the field bounds, then the prefabs, then the
        // objects, then scale, animation, textures and camera.
        RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f); //default
        SetupFog();

        // The 3D view is instantiated only once, and later Startup calls reuse it.
        if (view3D == null)
        {
            if (view3D != null)
            {
                DestroyImmediate(view3D);
            }
            this.Instantiate3DView();
        }

        RefreshStandsVisibilty();
        
        // Fresh tables on every Startup, so ids registered by an earlier build do not block new
        // ones.
        playerHash = new Hashtable();
        ballsHash = new Hashtable();

        field = view3D.transform.Find("soccer/Campo").gameObject;

        BoxCollider fieldCollider = field.GetComponent<BoxCollider>();
        
        view3D.SetupCollider(fieldCollider);

        // Set Objects Container
        playersContainer = view3D.transform.Find("Players").gameObject;
        itemsContainer = view3D.transform.Find("Items").gameObject;
        
        // The names container lives under the 2D GUI camera, not inside the 3D view. Name boxes
        // are placed through the separate PlayerNamesCamera.
        namesContainer = GameObject.Find("/2dViewContainer/Gui Camera/GuiControls/PlayerNames");
        playerNamesCamera = GameObject.Find("PlayerNamesCamera");

        // Calculate collider mins and size
        m_ColliderX = fieldCollider.bounds.min.x;
        // 2D y is measured down from the top edge, so the far edge (max z) is stored as the
        // origin. For example, a collider spanning x from -50 to 50 and z from -30 to 30 gives
        // m_ColliderX -50, width 100, m_ColliderY 30 and height 60.
        m_ColliderWidth = fieldCollider.bounds.size.x;
        m_ColliderY = fieldCollider.bounds.max.z;
        m_ColliderHeight = fieldCollider.bounds.size.z;

        fieldHeight = fieldCollider.bounds.size.y/2f;

        // A changed setting loads the matching prefab. With an unchanged setting and no prefab
        // loaded yet, the male prefab is loaded. For example, the first run with isFemaleModel
        // true and lastModelIsFemale false loads the female prefab.
        if (lastModelIsFemale != isFemaleModel)
        {
            if (!isFemaleModel)
            {
                malePlayer = (GameObject)Resources.Load("Players/PlayerHi/PlayerHiPrefab");
            }
            else
            {
                malePlayer = (GameObject)Resources.Load("Players/Female/FemalePrefab");
            }
        }
        else if (lastModelIsFemale == isFemaleModel && malePlayer == null)
        {
            malePlayer = (GameObject)Resources.Load("Players/PlayerHi/PlayerHiPrefab");
        }

        lastModelIsFemale = isFemaleModel;

        if (ball == null)
        {
            ball = (GameObject)Resources.Load("Items/lowpoly_soccer");
        }

        if (cone == null)
        {
            cone = (GameObject)Resources.Load("Items/lowpoly_cone");
        }

        if (teamNameBox == null)
        {
            teamNameBox = (GameObject)Resources.Load("UI/PrefabFreeRes/NameBoxPrefab");
        }

        // Requires malePlayer to have been loaded by one of the branches above.
        defaultPlayerScale = malePlayer.transform.localScale.x;

        // UpdatePlayerModels runs Cleanup before this, so objects listed in the old dictionaries
        // are destroyed before these replace them.
        this.view3DItems = new Dictionary<GameObject, ObjectView>();
        this.playerNames = new Dictionary<GameObject, GameObject>();

        // The name box textures must exist before Create3dPlayers assigns them to each player's
        // box.
        GenerateNameBoxes();
        Create3dPlayers(BoardManager.m_CurrentBoardView.m_TeamView1.m_PlayerViewList);
        Create3dPlayers(BoardManager.m_CurrentBoardView.m_TeamView2.m_PlayerViewList);
        Create3dObjects(BoardManager.m_CurrentBoardView.m_TrainningItems.m_ObjectList);
        Create3dTextObjects(BoardManager.m_CurrentBoardView.m_TextObjects.textList.ToArray());

        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            FlipTeam(true, PlayerOrientation.Right);
            FlipTeam(false, PlayerOrientation.Left);
        }
        else
        {
            FlipTeam(true, homeOrientation);
            FlipTeam(false, awayOrientation);
        }

        // Connectors
        m_ConnectorViewer.CreateConnectorObjects(BoardManager.m_CurrentBoardView.m_Connectors);
        m_ConnectorViewer.showConnectors = true;

        // Scaling runs after all objects are registered, because it also floors each one at its
        // new size.
        SetObjectsScale(UserSettings.PlayerScale3D);

        animatedBoard3dManager.InitializeAnimation();

        // The 3D field copies the texture of the 2D field. A photo texture goes through the
        // custom-texture path.
        if (BoardManager.m_CurrentBoardView.m_FieldModel.currentTexture == FieldModel.FieldTexture.PHOTO)
        {
            view3D.SetCustomFieldTexture(FieldController.GetFieldGameObject().GetComponent<Renderer>().material.mainTexture);
        }
        else
        {
            view3D.SetFieldTexture(FieldController.GetFieldGameObject().GetComponent<Renderer>().material.mainTexture);
        }

        view3D.SetOverviewCameraRect(UIMaster.Instance.threeDUI.overviewCameraRect);

        m_GodfingerViewer.CreateGodfingers(BoardManager.m_CurrentBoardView.m_Godfingers);

        // Custom stadium colors are applied only when all three are set. Otherwise the defaults
        // are restored.
        if (UserSettings.customStadiumColors[0].HasValue && UserSettings.customStadiumColors[1].HasValue && UserSettings.customStadiumColors[2].HasValue)
        {
            SetStadiumColors(UserSettings.customStadiumColors[0].Value, UserSettings.customStadiumColors[1].Value, UserSettings.customStadiumColors[2].Value);
        }
        else
        {
            ResetStadiumColors();
        }

        UIMaster.Instance.threeDUI.eyeCamera.gameObject.SetActive(false);

        // A refresh keeps the current camera pose. A fresh open restores the pose saved on the
        // board view.
        if (!refresh)
        {
            SetCameraFromBoardView(BoardManager.m_CurrentBoardView);
        }

        GoogleAnalyticsHelper.LogEvent("3DOpen");
    }

    /// <summary>
    /// Stands are shown only when the stand setting is on and eight-bit mode is off. A missing
    /// child throws on .gameObject and is caught, which leaves the children after it unchanged.
    /// </summary>
    public void RefreshStandsVisibilty()
    {
        if(currentInstanceHasStadium)
        {
            try
            {
                view3D.transform.Find("stadium/Flaga_dens").gameObject.SetActive(UserSettings.ShowStand3D && !inEightBitMode);
                view3D.transform.Find("stadium/flagapolskys").gameObject.SetActive(UserSettings.ShowStand3D && !inEightBitMode);
                view3D.transform.Find("stadium/Stand").gameObject.SetActive(UserSettings.ShowStand3D && !inEightBitMode);
            }
            catch(Exception e)
            {
            }
        }
    }

    public void SetStadiumColors(Color color1, Color color2, Color color3)
    {
        stadiumMaterial1.color = color1;
        stadiumMaterial2.color = color2;
        stadiumMaterial3.color = color3;
    }

    public void ResetStadiumColors()
    {
        stadiumMaterial1.color = defaultStadiumColor1;
        stadiumMaterial2.color = defaultStadiumColor2;
        stadiumMaterial3.color = defaultStadiumColor3;
    }

    /// <summary>
    /// Tears down one build of the scene. It restores ambient light, turns fog off, clears the
    /// hashes and destroys the name boxes and the 3D objects. The dictionaries are not emptied,
    /// because Startup replaces them. The camera is saved last, while the orbit camera still
    /// exists.
    /// </summary>
    public void Cleanup()
    {
        RenderSettings.ambientLight = new Color(0.667f, 0.667f, 0.667f); //default
        RenderSettings.fog = false;

        if (playerHash != null)
        {
            playerHash.Clear();
        }
        
        if (ballsHash != null)
        {
            ballsHash.Clear();
        }

        playerHash = null;
        ballsHash = null;
        
        SharedTextureManager.Clear3DPlayerTextures();

        if (m_GodfingerViewer != null)
        {
            m_GodfingerViewer.DestroyGodfingers();
        }

        if (playerNames != null)
        {
            foreach(KeyValuePair<GameObject, GameObject> kv in playerNames)
            {
                if(kv.Value != null)
                {
                    // Name boxes are parented to the 2D names container, not to the players, so
                    // they have to be destroyed separately.
                    Destroy(kv.Value);
                }
            }
        }

        if(view3DItems != null)
        {
            foreach (KeyValuePair<GameObject, ObjectView> kv in view3DItems)
            {
                Destroy(kv.Key);
            }
        }
        
        UIMaster.Instance.threeDUI.eyeCamera.DeactivateToggle();
        UIMaster.Instance.threeDUI.eyeCamera.gameObject.SetActive(false);

        this.animatedBoard3dManager.CleanUp();
    
        if(this.m_ConnectorViewer != null) 
            this.m_ConnectorViewer.DestroyConnectorObjects();

        SaveCameraOnBoardView(BoardManager.m_CurrentBoardView);
    }

    static bool keyboardNavigationEnabled = true;
    /// <summary>
    /// The static flag also gates keyboard panning in LateUpdate. The gesture recognizers on the
    /// current camera are toggled too, so there must be an active camera.
    /// </summary>
    public static void Set3dNavigationEnabled(bool enabled)
    {
        keyboardNavigationEnabled = enabled;

        GestureRecognizer[] grs = CurrentCameraGameObject.GetComponents<GestureRecognizer>();
        List<GestureRecognizer> grList = new List<GestureRecognizer>(grs);

        foreach(GestureRecognizer gr in grList)
        {
            gr.enabled = enabled;
        }
    }
    
    /// <summary>
    /// Full axis input pans 500 units per second. For example, an axis of 1 over a 0.02 second
    /// frame moves the ideal pan by 10, negated and projected onto the orbit's panning plane.
    /// </summary>
    void LateUpdate()
    {
        if(keyboardNavigationEnabled)
        {
            var moveHorizontal = Input.GetAxis("Horizontal")*Time.deltaTime * 500;
            var	moveVertical = Input.GetAxis("Vertical")*Time.deltaTime * 500;

            if(CurrentCameraGameObject != null)
            {
                TBOrbit orbit = CurrentCameraGameObject.GetComponent<TBOrbit>();
                    if(orbit != null)
                orbit.IdealPanOffset = orbit.IdealPanOffset + orbit.panningPlaneProjection(new Vector2(-moveHorizontal, -moveVertical));
            }
        }

        // Runs after keyboard panning, so the name boxes follow this frame's camera.
        UpdateNamePositions();
    }

    // Generates prepainted NameBox textures based on team colors
    void GenerateNameBoxes()
    {
        // Each team's name box uses three mask colors: border, neck and border, at alpha 0.6. They
        // come from the 2D colors or the 3D colors, depending on use2dColorsIn3d.
        Color[] homeColors = new Color[3];
        Color[] awayColors = new Color[3];

        Color neckColor = BoardManager.m_CurrentTeam1Model.use2dColorsIn3d ? BoardManager.m_CurrentTeam1Model.m_Color2 : BoardManager.m_CurrentTeam1Model.m_3dColor2;
        Color borderColor = BoardManager.m_CurrentTeam1Model.use2dColorsIn3d ? BoardManager.m_CurrentTeam1Model.m_Color3 : BoardManager.m_CurrentTeam1Model.m_3dColor3;

        homeColors[2] = new Color(borderColor.r, borderColor.g, borderColor.b, 0.6f);
        homeColors[1] = new Color(neckColor.r, neckColor.g, neckColor.b, 0.6f);
        homeColors[0] = new Color(borderColor.r, borderColor.g, borderColor.b, 0.6f);

        neckColor = BoardManager.m_CurrentTeam2Model.use2dColorsIn3d ? BoardManager.m_CurrentTeam2Model.m_Color2 : BoardManager.m_CurrentTeam2Model.m_3dColor2;
        borderColor = BoardManager.m_CurrentTeam2Model.use2dColorsIn3d ? BoardManager.m_CurrentTeam2Model.m_Color3 : BoardManager.m_CurrentTeam2Model.m_3dColor3;

        awayColors[2] = new Color(borderColor.r, borderColor.g, borderColor.b, 0.6f);
        awayColors[1] = new Color(neckColor.r, neckColor.g, neckColor.b, 0.6f);
        awayColors[0] = new Color(borderColor.r, borderColor.g, borderColor.b, 0.6f);

        // The same base texture and masks are used for both teams, and only the colors differ.
        homeNameBoxTexture = UIUtils.PaintTexture("UI/Textures/name_box", "UI/Textures/name_box_c1_mask", "UI/Textures/name_box_c2_mask", null, homeColors);
        awayNameBoxTexture = UIUtils.PaintTexture("UI/Textures/name_box", "UI/Textures/name_box_c1_mask", "UI/Textures/name_box_c2_mask", null, awayColors);
    }

    /// <summary>
    /// Free uses the given yaw, while Left and Right use the fixed constants. Front and Back match
    /// no case, so the rotation is left unchanged. The x and z euler angles are always kept.
    /// </summary>
    public void SetPlayerAngle(GameObject go, PlayerOrientation orientation, float angle)
    {
        switch (orientation)
        {
            case PlayerOrientation.Free:
                go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, angle, go.transform.eulerAngles.z);
                break;
            case PlayerOrientation.Left:
                go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, PLAYER_LEFT_ANGLE, go.transform.eulerAngles.z);
                break;
            case PlayerOrientation.Right:
                go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, PLAYER_RIGHT_ANGLE, go.transform.eulerAngles.z);
                break;

        }
    }

    public void FlipTeam(bool isHomeTeam, PlayerOrientation orientation)
    {
    }

    /// <summary>
    /// Sets the static model scale, then resizes and floors every registered object by type. For
    /// example, with defaultPlayerScale 1 and newScale 1.27, a player becomes 1.27 in each axis. A
    /// KID_MALE player is then multiplied by 1.07142857, giving about 1.3607.
    /// </summary>
    public void SetObjectsScale(float newScale, bool excludeGoals = false)
    {
        Animated3DObject.modelScale = newScale;

        foreach (KeyValuePair<GameObject, ObjectView> kv in this.view3DItems)
        {
            Vector3 newSize = Vector3.one;

            ItemView spriteScript = kv.Value as ItemView;

            OBJECT_TYPE spriteType = kv.Value.m_ObjectType;

            switch (spriteType)
            {
                case OBJECT_TYPE.GOAL_LEFT:
                case OBJECT_TYPE.GOAL_RIGHT:
                case OBJECT_TYPE.GOAL_FRONT:
                case OBJECT_TYPE.GOAL_BACK:
                case OBJECT_TYPE.GOAL_45:
                case OBJECT_TYPE.GOAL_135:
                case OBJECT_TYPE.GOAL_225:
                case OBJECT_TYPE.GOAL_315:
                    // In eight-bit mode goals are passed with excludeGoals true, so they keep
                    // their default scale without the user multiplier.
                    if (!excludeGoals)
                    {
                        newSize = spriteScript.GetSizeMultiplier(true) * spriteScript.defaultScale * newScale;
                    }
                    else
                    {
                        newSize = spriteScript.defaultScale;
                    }
                    break;                
                case OBJECT_TYPE.PLAYER:
                    newSize = newSize * defaultPlayerScale * newScale;
                    
                    PlayerView pv = (PlayerView)kv.Value;
                    // The team's 3D model decides the extra factor for kid male players.
                    if(pv != null && ((PlayerModel)pv.m_ObjectModel).m_TeamModel.m_3dModel == TeamModel.PLAYER_3D_MODEL.KID_MALE)
                    {
                        newSize = newSize * 1.07142857f;
                    }

                    break;

                case OBJECT_TYPE.CUSTOM_ITEM:
                    newSize = spriteScript.defaultScale * newScale;
                    // Billboard custom items are drawn at 0.6 of the scaled size.
                    if (spriteScript.customProp.isBillboard)
                        newSize *= 0.6f;
                    break;

                // Text objects scale themselves, and continue skips both the localScale write and
                // the flooring below.
                case OBJECT_TYPE.TEXT:
                    kv.Key.GetComponent<TextObject3D>().UpdateScale(newScale);
                    continue;

                default:
                    // A non-item view is logged, and its size stays at Vector3.one.
                    if (spriteScript == null)
                    {
                        Debug.Log("Erro, " + kv.Value.m_ObjectType.ToString() + " nao eh um item");
                    }
                    else
                    {
                        newSize = spriteScript.GetSizeMultiplier(true) * spriteScript.defaultScale * newScale;
                    }
                   
                    break;
            }

            // Adjust Height so it rests on the ground
            kv.Key.transform.localScale = newSize;

            // Flooring must follow scaling, because the collider bounds change with the new scale.
            this.FloorObject(kv.Key);
        }
    }

    /// <summary>
    /// Moves an object vertically so that the bottom of its first collider rests at fieldHeight. It
    /// needs a collider in the hierarchy. For a CharacterController with height 2, center y 1 and
    /// fieldHeight 0.5, the result is 2/2 - 1 + 0.5 = 0.5.
    /// </summary>
    public void FloorObject(GameObject go)
    {
        float height;

        Collider collider = go.GetComponentInChildren<Collider>();
        if (collider is CharacterController)
        {
            CharacterController controller = (CharacterController)collider;
            height = controller.height / 2 - controller.center.y + fieldHeight;
        }
        else
        {
            // For other colliders, the shift is the gap between fieldHeight and the bounds bottom.
            // For example, position y 3 with min y 2.8 and fieldHeight 0.5 moves the object to
            // 0.7.
            Bounds b = collider.bounds;
            float heightOffset = fieldHeight - b.min.y;
            height = go.transform.position.y + heightOffset;
        }

        go.transform.position = new Vector3(go.transform.position.x, height, go.transform.position.z);
    }

    /// <summary>
    /// Retextures only the players whose model belongs to the given team. The PlayerView is passed
    /// on so that its bib override is used.
    /// </summary>
    public void SetTeamTexture(Color[] colors, TeamModel.JERSEY_STYLE style, TeamModel team)
    {
        foreach (KeyValuePair<GameObject, ObjectView> kv in this.view3DItems)
        {
            if(kv.Value.m_ObjectType == OBJECT_TYPE.PLAYER)
            {
                PlayerModel pm = (PlayerModel)kv.Value.m_ObjectModel;                
                if(pm.m_TeamModel == team)
                {
                    SetPlayerTexture(kv.Key, colors, style, team.m_3dModel, pm, kv.Value is PlayerView ? (PlayerView) kv.Value : null);   
                }
            }            
        }
    }

    /// <summary>
    /// Selects a base texture and three mask textures for the player, colors the masks on material
    /// 0 of the first renderer, applies the bib and colors the eight-bit sprite. The textures are
    /// fetched through SharedTextureManager by path. Cleanup releases them with
    /// Clear3DPlayerTextures.
    /// </summary>
    public void SetPlayerTexture(GameObject playerGameObject, Color[] colors, TeamModel.JERSEY_STYLE style, TeamModel.PLAYER_3D_MODEL model, PlayerModel pm, PlayerView pv = null, bool settings = false)
    {
        bool overrideGkColors = false;
        Texture2D _3d_player_texture = null;
        Texture2D texture1 = null;
        Texture2D texture2 = null;
        Texture2D texture3 = null;
        bool isGoalkeeper = false; 

        // The quality setting chooses the texture folder that every path below is built on.
        string playersFolder = isHiQuality ? "Players/PlayerHi/Textures/" : "Textures/Uniformes/";
        string texture3d = model == TeamModel.PLAYER_3D_MODEL.KID_FEMALE ? playersFolder + "girl_texture_GK" : model == TeamModel.PLAYER_3D_MODEL.KID_MALE ? playersFolder + "boy_texture_GK" : model == TeamModel.PLAYER_3D_MODEL.ADULT_FEMALE ? playersFolder + "female3d_texture_GK" : playersFolder + "PlayerHi_Padrao_GK";

        // Position 0 marks the goalkeeper.
        isGoalkeeper = pm.m_Position == 0;

        if (isGoalkeeper)
        {
            // Goalkeeper colors are overridden when the different-appearance setting is on and the
            // goalkeeper style is not BOCA, or when the team's goalkeeper colors were overwritten.
            if ((UserSettings.useDifferentAppearenceForGoalkeeper && pm.m_TeamModel.m_GKJerseyStyle != TeamModel.JERSEY_STYLE.BOCA) || pm.m_TeamModel.m_GKColorsOverwritten)
            {
                overrideGkColors = true;
            }
        }

        if (isGoalkeeper)
        {
            texture3d = model == TeamModel.PLAYER_3D_MODEL.KID_FEMALE ? playersFolder + "girl_texture_GK" : model == TeamModel.PLAYER_3D_MODEL.KID_MALE ? playersFolder + "boy_texture_GK" : model == TeamModel.PLAYER_3D_MODEL.ADULT_FEMALE ? playersFolder + "female3d_texture_GK" : playersFolder + "PlayerHi_Padrao_GK";
            // Goalkeepers use the team's goalkeeper jersey style instead of the style passed in.
            style = pm.m_TeamModel.m_GKJerseyStyle;
        }

        string playerTexture3D = model == TeamModel.PLAYER_3D_MODEL.KID_FEMALE ? playersFolder + "girl_texture" : model == TeamModel.PLAYER_3D_MODEL.KID_MALE ? playersFolder + "boy_texture" : model == TeamModel.PLAYER_3D_MODEL.ADULT_FEMALE ? playersFolder + "female3d_texture_padrao" : playersFolder + "PlayerHi_Padrao";
        // A positive skin tone selects a texture variant. For example, tone 2 appends "_c2" to
        // both the goalkeeper and the field-player base path.
        if (pm.m_SkinTone > 0)
        {
            texture3d += "_c" + pm.m_SkinTone;
            playerTexture3D += "_c" + pm.m_SkinTone;
        }

        // A goalkeeper without overrides gets the fixed goalkeeper masks. With overrides, the
        // goalkeeper keeps the goalkeeper base texture but uses the masks of its goalkeeper style.
        if (isGoalkeeper && !overrideGkColors)
        {
            _3d_player_texture = SharedTextureManager.Get3DPlayerTexture(texture3d);
            texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "GK/Textura_c1");
            texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "GK/Textura_c2");
            texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "GK/Textura_c3");
        }
        else
        {
            if (overrideGkColors)
            {
                _3d_player_texture = SharedTextureManager.Get3DPlayerTexture(texture3d);
            }
            else
            {
                _3d_player_texture = SharedTextureManager.Get3DPlayerTexture(playerTexture3D);
            }
            
            // Each style loads the three masks c1 to c3 from its own folder.
            switch (style)
            {
                case TeamModel.JERSEY_STYLE.AJAX:
                    texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Ajax/Textura_c1");
                    texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Ajax/Textura_c2");
                    texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Ajax/Textura_c3");
                    break;

                case TeamModel.JERSEY_STYLE.BOCA:
                    texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Boca/Textura_c1");
                    texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Boca/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Boca/Textura_c3");
                    break;

				// This style reuses the first two masks from the Boca folder and loads only its
				// third mask from its own folder.
				case TeamModel.JERSEY_STYLE.ONEFOURTH:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Boca/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Boca/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "OneFourth/Textura_c3");
					break;

				case TeamModel.JERSEY_STYLE.COXA1:
		    		texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Coxa1/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Coxa1/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Coxa1/Textura_c3");
					break;

				case TeamModel.JERSEY_STYLE.COXA2:
		    		texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Coxa2/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Coxa2/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Coxa2/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.DSTRIPED:
			    	texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Dstriped/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Dstriped/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Dstriped/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.GALA1:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Gala1/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Gala1/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Gala1/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.GALA2:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Gala2/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Gala2/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Gala2/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.GALA3:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Gala3/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Gala3/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Gala3/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.HSTRIPED:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Hstriped/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Hstriped/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Hstriped/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.SPFC:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "SPFC/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "SPFC/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "SPFC/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.TRICOLOR:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Tricolor/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Tricolor/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Tricolor/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.VASCO:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Vasco/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Vasco/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Vasco/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.VELEZ1:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Velez1/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Velez1/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Velez1/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.VELEZ2:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Velez2/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Velez2/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Velez2/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.VSTRIPED:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Vstriped/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Vstriped/Textura_c2");
        			texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Vstriped/Textura_c3");
                    break;

				case TeamModel.JERSEY_STYLE.CHESS:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Chess/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Chess/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Chess/Textura_c3");
                    break;               

                case TeamModel.JERSEY_STYLE.BARCELONA:
                    texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Barcelona/Textura_c1");
                    texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Barcelona/Textura_c2");
                    texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Barcelona/Textura_c3");
                    break;

                case TeamModel.JERSEY_STYLE.CORINTHIANS:
                    texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Corinthians/Textura_c1");
                    texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Corinthians/Textura_c2");
                    texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Corinthians/Textura_c3");
                    break;

                case TeamModel.JERSEY_STYLE.PALMEIRAS:
                    texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Palmeiras/Textura_c1");
                    texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Palmeiras/Textura_c2");
                    texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Palmeiras/Textura_c3");
                    break;

                case TeamModel.JERSEY_STYLE.PORTUGAL:
                    texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Portugal/Textura_c1");
                    texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Portugal/Textura_c2");
                    texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Portugal/Textura_c3");
                    break;


                // PLAIN and any style not listed use the masks from the Lisa folder.
                case TeamModel.JERSEY_STYLE.PLAIN:
				default:
					texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Lisa/Textura_c1");
					texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Lisa/Textura_c2");
					texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Lisa/Textura_c3");
					break;
			}
        }

        // Material changes below apply only to the first renderer found. A renderer named with
        // "Overview" is left untouched.
        Renderer rend = playerGameObject.GetComponentsInChildren<Renderer>()[0];

        if(!rend.gameObject.name.Contains("Overview"))
        {
            //teams
            if (pm.m_Position == SportsPositions.COACH_POSITION_FOR_SPORT[(int)BoardManager.m_CurrentSport])
            {
                // The coach position for the current sport gets the plain masks in black, white
                // and black, whatever the team colors are.
                texture1 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Lisa/Textura_c1");
                texture2 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Lisa/Textura_c2");
                texture3 = SharedTextureManager.Get3DPlayerTexture(playersFolder + "Lisa/Textura_c3");

                rend.materials[0].SetColor("_Tex1Color", Color.black);
                rend.materials[0].SetColor("_Tex2Color", Color.white);
                rend.materials[0].SetColor("_Tex3Color", Color.black);
            }
            else
            {
                // The color order is reversed: _Tex1Color takes colors[2] and _Tex3Color takes
                // colors[0]. With overrides, the goalkeeper colors 3, 2 and 1 are used in the same
                // reversed order.
                rend.materials[0].SetColor("_Tex1Color", overrideGkColors ? pm.m_TeamModel.m_GKColor3 : colors[2]);
                rend.materials[0].SetColor("_Tex2Color", overrideGkColors ? pm.m_TeamModel.m_GKColor2 : colors[1]);
                rend.materials[0].SetColor("_Tex3Color",  overrideGkColors ? pm.m_TeamModel.m_GKColor1 : colors[0]);
            }


            // Only a non-null base texture replaces _MainTex. The three masks are assigned
            // whatever their value.
            if (_3d_player_texture != null)
            {
                rend.materials[0].SetTexture("_MainTex", _3d_player_texture);
            }

            rend.materials[0].SetTexture("_Tex1", texture1);
            rend.materials[0].SetTexture("_Tex2", texture2);
            rend.materials[0].SetTexture("_Tex3", texture3);

            // A bib is applied when a PlayerView is given or settings is true. A PlayerView with
            // overrideBibColor takes precedence over the model. Without a bib value, the color is
            // white and the bib texture is transparent.
            if (pv != null | settings)
            {
                if (pv != null && pv.overrideBibColor)
                {
                    rend.materials[0].SetColor("_BibColor", pv.bib.HasValue ? pv.bib.Value : Color.white);
                    rend.materials[0].SetTexture("_TexBib", pv.bib.HasValue ? Resources.Load<Texture2D>(playersFolder + "Bib") : GameObjectManager.m_TransparentTexture);
                }
                else
                {
                    rend.materials[0].SetColor("_BibColor", pm.bib.HasValue ? pm.bib.Value : Color.white);
                    rend.materials[0].SetTexture("_TexBib", pm.bib.HasValue ? Resources.Load<Texture2D>(playersFolder + "Bib") : GameObjectManager.m_TransparentTexture);
                }
            }
        }

       
        // The eight-bit sprite gets the same reversed Tex1 and Tex3 colors. The _apply2 channel is
        // turned off for goalkeepers, and the skin replacement color follows the skin tone.
        if (playerGameObject.GetComponent<Animated3DPlayer>() != null)
        {
            Animated3DPlayer aPlayer = playerGameObject.GetComponent<Animated3DPlayer>();
            if (aPlayer.eightBitObject != null)
            {
                PixelObject pObject = aPlayer.eightBitObject.GetComponent<PixelObject>();
                if(pObject != null)
                {
                    pObject.spriteRenderer.materials[0].SetColor("_Tex1Color", overrideGkColors ? pm.m_TeamModel.m_GKColor3 : colors[2]);
                    pObject.spriteRenderer.materials[0].SetColor("_Tex3Color", overrideGkColors ? pm.m_TeamModel.m_GKColor1 : colors[0]);

                    if (isGoalkeeper)
                    {
                        pObject.spriteRenderer.materials[0].SetFloat("_apply1", 1f);
                        pObject.spriteRenderer.materials[0].SetFloat("_apply2", 0f);
                    }
                    else
                    {
                        pObject.spriteRenderer.materials[0].SetFloat("_apply1", 1f);
                        pObject.spriteRenderer.materials[0].SetFloat("_apply2", 1f);
                    }

                    pObject.spriteRenderer.materials[0].SetFloat("_apply3", 1f);
                    
                    if(pm.m_SkinTone > 0)
                    {                        
                        pObject.spriteRenderer.materials[0].SetColor("_TexReplaceColor3", m_DarkSkinColor8b);
                    }
                    else
                    {
                        pObject.spriteRenderer.materials[0].SetColor("_TexReplaceColor3", m_LightSkinColor8b);
                    }
                }


                // On the sprite, a bib replaces the _Tex1Color set above. The PlayerView override
                // wins over the model's bib.
                if(pv != null | settings)
                {
                    if (pv != null && pv.overrideBibColor && pv.bib.HasValue)
			        {
				        pObject.spriteRenderer.materials[0].SetColor("_Tex1Color", pv.bib.Value);                    
			        }
			        else
			        {
				        if (pm.bib.HasValue)
				        {
					        pObject.spriteRenderer.materials[0].SetColor("_Tex1Color", pm.bib.Value);
				        }
			        }
                }               
            }        
        }        
    }

    /// <summary>
    /// Rebuilds both teams' color arrays (2D or 3D colors, as each team is set) and retextures
    /// every player of each team with its 3D jersey style.
    /// </summary>
    public void RefreshColors() {
        Color[] homeColors = new Color[] {
            BoardManager.m_CurrentTeam1Model.use2dColorsIn3d ? BoardManager.m_CurrentTeam1Model.m_Color1 : BoardManager.m_CurrentTeam1Model.m_3dColor1,
            BoardManager.m_CurrentTeam1Model.use2dColorsIn3d ? BoardManager.m_CurrentTeam1Model.m_Color2 : BoardManager.m_CurrentTeam1Model.m_3dColor2,
            BoardManager.m_CurrentTeam1Model.use2dColorsIn3d ? BoardManager.m_CurrentTeam1Model.m_Color3 : BoardManager.m_CurrentTeam1Model.m_3dColor3
        };

        Color[] awayColors = new Color[] {
            BoardManager.m_CurrentTeam2Model.use2dColorsIn3d ? BoardManager.m_CurrentTeam2Model.m_Color1 : BoardManager.m_CurrentTeam2Model.m_3dColor1,
            BoardManager.m_CurrentTeam2Model.use2dColorsIn3d ? BoardManager.m_CurrentTeam2Model.m_Color2 : BoardManager.m_CurrentTeam2Model.m_3dColor2,
            BoardManager.m_CurrentTeam2Model.use2dColorsIn3d ? BoardManager.m_CurrentTeam2Model.m_Color3 : BoardManager.m_CurrentTeam2Model.m_3dColor3
        };               

        Board3DManager.instance.SetTeamTexture(homeColors, BoardManager.m_CurrentTeam1Model.m_3dJerseyStyle, BoardManager.m_CurrentTeam1Model);
        Board3DManager.instance.SetTeamTexture(awayColors, BoardManager.m_CurrentTeam2Model.m_3dJerseyStyle, BoardManager.m_CurrentTeam2Model);
    }

    /// <summary>
    /// The follow target is cleared first, because Cleanup destroys the objects it may point at.
    /// Startup(true) keeps the camera pose. If eight-bit mode was on, SetEightBitMode(true)
    /// reapplies it without recapturing lastSelectedCamera.
    /// </summary>
    public void UpdatePlayerModels()
    {
        CurrentCameraGameObject.GetComponent<FollowTap>().SetTarget(null, false);
        
        this.Cleanup();
        this.Startup(true);

        if(inEightBitMode)
        {
            SetEightBitMode(true);
        }
    }

    /// <summary>
    /// Clears the follow target, so the active camera stops tracking any object.
    /// </summary>
    public void ClearSelectionTap()
    {
        CurrentCameraGameObject.GetComponent<FollowTap>().SetTarget(null, false);
    }

    public static int PLAYER_NAME_Y_OFFSET = 4;

    /// <summary>
    /// True when any of the four name or number settings is on.
    /// </summary>
    public static bool IsPlayerNamesActive()
    {
        return UserSettings.ShowHomeTeamName3D || UserSettings.ShowHomeTeamNumber3D || UserSettings.ShowAwayTeamName3D || UserSettings.ShowAwayTeamNumber3D;
    }

    /// <summary>
    /// Sorts the name boxes by the distance of their players from the camera, using insertion into
    /// an ordered list. Each box's rank becomes a z offset used as the depth when placing it on
    /// screen. For example, players at distances 10, 5 and 20 give their boxes z values of 0.01, 0
    /// and 0.02.
    /// </summary>
    void UpdateNamePositions()
    {
        if(IsPlayerNamesActive())
        {
            List<KeyValuePair<GameObject, float>> closerToFarther = new List<KeyValuePair<GameObject,float>>();

            foreach (KeyValuePair<GameObject, GameObject> pair in playerNames)
            {
                float distanceToTarget = Vector3.Distance(pair.Key.transform.position, CurrentCameraGameObject.transform.position);
                int i = 0;
                // Equal distances stop the scan, so a later box is inserted before an earlier one
                // at the same distance.
                while (i < closerToFarther.Count && distanceToTarget > closerToFarther[i].Value)
                {
                    i++;
                }
                closerToFarther.Insert(i, new KeyValuePair<GameObject, float>(pair.Value, distanceToTarget));
            }

            int pos = 0;
            foreach (KeyValuePair<GameObject, float> pair in closerToFarther)
            {
                pair.Key.transform.position = new Vector3(0,0,pos*0.01f);
                pos++;
            }

            foreach(KeyValuePair<GameObject, GameObject> nameKv in playerNames)
            {
                GameObject nameGO = nameKv.Value;
                GameObject playerGO = nameKv.Key;

                // The indexer throws if the player is missing from view3DItems. The catch below
                // then hides its box.
                PlayerModel pm = view3DItems[playerGO] != null ? (PlayerModel) view3DItems[playerGO].m_ObjectModel : null;
                try
                {

                    // The label is "number-short name", or only the short name when the number is
                    // empty.
                    string name = pm.m_Number.ToString() + "-" + pm.GetShortName();

                    if(string.IsNullOrEmpty(pm.m_Number))
                    {
                        name = pm.GetShortName();
                    }

                    if(playerGO.activeSelf && playerGO.GetComponentInChildren<Renderer>().isVisible)
                    {
                        if(name != null)
                        {
                            //Team 1
                            if(pm.m_TeamModel == BoardManager.m_CurrentTeam1Model)
                            {
                                if(UserSettings.ShowHomeTeamName3D || UserSettings.ShowHomeTeamNumber3D)
                                {
                                    if(!nameGO.activeSelf)
                                        nameGO.SetActive(true);
                                    

                                    // Keeps the text after the first '-'. For example, "10-Name"
                                    // becomes "Name". A label without '-' gives IndexOf -1, and
                                    // the whole string is kept.
                                    if(!UserSettings.ShowHomeTeamNumber3D)
                                        name = name.Substring(name.IndexOf('-') + 1);

                                    // With names hidden, a player without a number has its box
                                    // hidden, and otherwise only the part before '-' remains. For
                                    // example, "10-Name" becomes "10".
                                    if(!UserSettings.ShowHomeTeamName3D)
                                    {
                                        if(string.IsNullOrEmpty(pm.m_Number))
                                            nameGO.SetActive(false);
                                        else
                                            name = name.Substring(0, name.IndexOf('-'));
                                    }
                                }
                                else
                                {
                                    if(nameGO.activeSelf)
                                        nameGO.SetActive(false);
                                }
                            }

                            //Team 2
                            if(pm.m_TeamModel == BoardManager.m_CurrentTeam2Model)
                            {
                                if(UserSettings.ShowAwayTeamName3D || UserSettings.ShowAwayTeamNumber3D)
                                {
                                    if(!nameGO.activeSelf)
                                        nameGO.SetActive(true);

                                    if(!UserSettings.ShowAwayTeamNumber3D)
                                        name = name.Substring(name.IndexOf('-') + 1);

                                    // When the label has no '-', IndexOf returns -1 and Substring
                                    // throws. The catch below then hides the box.
                                    if(!UserSettings.ShowAwayTeamName3D)
                                        name = name.Substring(0, name.IndexOf('-'));
                                }
                                else
                                {
                                    if(nameGO.activeSelf)
                                        nameGO.SetActive(false);
                                }
                            }

                            //Calculate 3D Head Position in 2D screen
                            CapsuleCollider capsuleCollider = playerGO.GetComponentInChildren<CapsuleCollider>();
                            // The head is the top of the capsule collider (center plus half
                            // height), scaled by the player's x scale and added to its world y.
                            Vector3 head3Dposition = new Vector3(playerGO.transform.position.x, (capsuleCollider.center.y + capsuleCollider.height/2.0f) * playerGO.transform.localScale.x  + playerGO.transform.position.y, playerGO.transform.position.z);
                            Vector3 head2Dposition = Camera.main.WorldToScreenPoint(head3Dposition);

                            //Put 3D Sprite in current position
                            PackedSprite s = nameGO.GetComponent<PackedSprite>();
                            // The screen point is raised by half the sprite height so that the box
                            // sits above the head. Its depth is the container z plus the
                            // distance-rank z, which puts nearer names in front.
                            Vector3 worldPoint =GameObject.Find("PlayerNamesCamera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(head2Dposition.x, head2Dposition.y + s.height/2f, namesContainer.transform.localPosition.z  + nameGO.transform.position.z));
                            nameGO.transform.position = worldPoint;

                            //Update Text
                            nameGO.transform.GetChild(0).gameObject.GetComponent<SpriteText>().Text = name;
                            nameGO.transform.GetChild(1).gameObject.GetComponent<TextMeshFit>().SetText(name);
                            // The box scales with the screen ratio while keeping its own z scale.
                            nameGO.transform.localScale = new Vector3(Main.scaleRatio, Main.scaleRatio, nameGO.transform.localScale.z);
                        }
                    }
                    else
                    {
                        // Hidden when the player object is inactive or its first renderer is not
                        // visible to any camera.
                        nameGO.SetActive(false);
                    }
                }
                catch (Exception) 
                {  
                    // Any failure while building or placing the label hides the box for this
                    // frame.
                    nameGO.SetActive(false);
                }
            }
        }
        else
        {
            // With all name settings off, every box is hidden.
            foreach(KeyValuePair<GameObject, GameObject> nameKv in playerNames)
            {
                GameObject nameGO = nameKv.Value;
                if(nameGO != null)
                    nameGO.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Example, with 2D bounds min x -10, size x 20, max y 5 and size y 10, and 3D values -50, 100,
    /// 30 and 60: the point (0, 0) gives proportions 0.5 and 0.5. The 3D position is x 0 and z (30
    /// - 30) * 1.015 = 0. A point on the top edge gives z 30 * 1.015 = 30.45.
    /// </summary>
    public static Vector3 Convert2DPoint(Vector3 point2d, bool isPlayer = false, bool isBall = false)
    {
        // X e Z: regra de tres para convertir de 2D pra 3D
        // Y: se eh player==0 se nao eh um brinquedo voce pode usar player y ou brinquedo y, o ideal eh manter player = 0
        Vector2 propDist = new Vector2();
        Vector3 point3d = new Vector3();

        propDist.x = (float) (point2d.x - BoardManager.m_LastColliderBounds.min.x) / BoardManager.m_LastColliderBounds.size.x;
        propDist.y = Mathf.Abs(((point2d.y - BoardManager.m_LastColliderBounds.max.y) / BoardManager.m_LastColliderBounds.size.y));

        point3d.x = m_ColliderX + propDist.x * m_ColliderWidth;
        point3d.y = isPlayer ? FLOOR_Y_POSITION : 0;
        point3d.z = (m_ColliderY - propDist.y* m_ColliderHeight)*Z_OFFSET_FACTOR;

        // Only balls are stretched in x. For example, a ball at x 40 lands at 40.6.
        if (isBall)
        {
            point3d.x *= X_OFFSET_FACTOR;            
        }

        return point3d;
    }

    /// <summary>
    /// Inverse of Convert2DPoint. The z factor and the ball x factor are divided out first. Inside
    /// the field, the z proportion is zero or negative, and adding it to max y undoes the absolute
    /// value used going forward. For example, z 0 gives (0 - 30) / 60 = -0.5 and 2D y = -0.5 * 10 +
    /// 5 = 0.
    /// </summary>
    public static Vector3 Convert3DPointTo2D(Vector3 point3d, bool isPlayer = false, bool isBall = false)
    {
        // X e Z: regra de tres para convertir de 2D pra 3D
        // Y: se eh player==0 se nao eh um brinquedo voce pode usar player y ou brinquedo y, o ideal eh manter player = 0
        Vector2 propDist = new Vector2();
        Vector3 point2d = new Vector3();

        if(isBall)
        {
            point3d.x /= X_OFFSET_FACTOR;
        }

        propDist.x = (point3d.x - m_ColliderX) / m_ColliderWidth;
        propDist.y = (point3d.z / Z_OFFSET_FACTOR - m_ColliderY) / m_ColliderHeight;
        
        point2d.x = propDist.x * BoardManager.m_LastColliderBounds.size.x + BoardManager.m_LastColliderBounds.min.x;
        point2d.y = propDist.y * BoardManager.m_LastColliderBounds.size.y + BoardManager.m_LastColliderBounds.max.y;

        return point2d;
    }

    /// <summary>
    /// Creates a 3D player for each view that is in the animation (on animated boards) or on the
    /// field (otherwise). It registers the player in view3DItems, playerHash, playerNames and the
    /// animation manager.
    /// </summary>
    private void Create3dPlayers(List<PlayerView> boardItems)
    {
        foreach (PlayerView p in boardItems)
        {
            if ((BoardManager.m_CurrentBoardView is AnimatedBoardView && p.m_AddedToAnimation) || (!(BoardManager.m_CurrentBoardView is AnimatedBoardView) && p.m_InField))
            {
                PlayerModel pm = (PlayerModel)p.m_ObjectModel;

                // The prefab follows the team's 3D model, and any model not matched falls back to
                // the PlayerHi prefab.
                GameObject player = Instantiate(pm.m_TeamModel.m_3dModel == TeamModel.PLAYER_3D_MODEL.ADULT_FEMALE ? (GameObject)Resources.Load("Players/Female/FemalePrefab") : pm.m_TeamModel.m_3dModel == TeamModel.PLAYER_3D_MODEL.KID_FEMALE ? (GameObject)Resources.Load("Players/KidFemale/meninaPrefab") : pm.m_TeamModel.m_3dModel == TeamModel.PLAYER_3D_MODEL.KID_MALE ? (GameObject)Resources.Load("Players/KidMale/meninoNewPrefab") : pm.m_TeamModel.m_3dModel == TeamModel.PLAYER_3D_MODEL.KID_FEMALE ? (GameObject)Resources.Load("Players/KidFemale/meninaPrefab") : (GameObject)Resources.Load("Players/PlayerHi/PlayerHiPrefab"));

                player.name = pm.m_ShortName + " " + pm.m_Number;
                player.transform.parent = this.playersContainer.transform;
                // Players are placed with isPlayer false, so their y starts at 0. SetObjectsScale
                // later floors them.
                player.transform.position = Convert2DPoint(new Vector3(p.m_PositionX, p.m_PositionY, p.m_PositionZ), isPlayer: false, isBall: false);

                float angle = p.m_Angle;

                player.transform.eulerAngles = new Vector3(player.transform.eulerAngles.x, angle, player.transform.eulerAngles.z);

                this.view3DItems.Add(player, p);

                // The model's own unique id is replaced when it is empty or already used in
                // playerHash in this build. Regenerated ids stay on the model.
                if (pm.m_UniqueId.Equals(Guid.Empty))
                {
                    pm.m_UniqueId = Guid.NewGuid();
                }

                // Garante UUID unico para o playerhash
                while (playerHash.ContainsKey(pm.m_UniqueId))
                {
                    pm.m_UniqueId = Guid.NewGuid();
                }

                playerHash.Add(pm.m_UniqueId, player);

                TeamModel.JERSEY_STYLE stt = pm.m_TeamModel.m_3dJerseyStyle;

                Color[] colors = new Color[] {
                    pm.m_TeamModel.use2dColorsIn3d ? pm.m_TeamModel.m_Color1 : pm.m_TeamModel.m_3dColor1,
                    pm.m_TeamModel.use2dColorsIn3d ? pm.m_TeamModel.m_Color2 : pm.m_TeamModel.m_3dColor2,
                    pm.m_TeamModel.use2dColorsIn3d ? pm.m_TeamModel.m_Color3 : pm.m_TeamModel.m_3dColor3
                };
                
                // The colors come from the 2D or 3D team colors, as use2dColorsIn3d selects, and
                // the PlayerView is passed on for its bib override.
                this.SetPlayerTexture(player, colors, stt, pm.m_TeamModel.m_3dModel, pm, p);

                Animated3DPlayer aPlayer = player.GetComponent<Animated3DPlayer>();
                if (aPlayer != null)
                {
                    if (aPlayer.eightBitObject != null)
                    {
                        PixelObject pObject = aPlayer.eightBitObject.GetComponent<PixelObject>();
                        if (pObject != null)
                        {
                            // The eight-bit sprite is initialized with its owning player after the
                            // texturing above.
                            pObject.StartUp(aPlayer);
                        }
                    }
                }
                GameObject teamName = null;
                Texture2D uvs = null;

                // Each player gets its own name box, using its team's painted texture. The text
                // color is the team's second color.
                teamName = Instantiate(this.teamNameBox);
                Color neck;
                if (pm.m_TeamModel == BoardManager.m_CurrentTeam1Model)
                {
                    uvs = this.homeNameBoxTexture;
                    neck = colors[1];
                }
                else
                {
                    uvs = this.awayNameBoxTexture;
                    neck = colors[1];
                }
                    
                PackedSprite sprite = teamName.GetComponent<PackedSprite>();
                sprite.SetTexture(uvs);
                sprite.SetUVs(new Rect(0f, 0f, 1f, 1f));

                teamName.transform.GetChild(0).gameObject.GetComponent<SpriteText>().Color = neck;
                teamName.transform.GetChild(1).gameObject.GetComponent<TextMesh>().color = neck;
                teamName.transform.parent = this.namesContainer.transform;

                playerNames.Add(player, teamName);

                // Registered with the animation manager last, after position, rotation and
                // texturing are set.
                this.animatedBoard3dManager.AddObject(player, p);
            }
        }
    }

    /// <summary>
    /// Creates the 3D items for every item view that has a 3D prefab, unless its custom properties
    /// hide it in 3D. It recolors objects with custom colors, registers balls, places and rotates
    /// each item, and sizes custom items.
    /// </summary>
    private void Create3dObjects(List<AnimatedObjectView> boardItems)
    {
        foreach (AnimatedObjectView c in boardItems)
        {
            ItemView o = c as ItemView;
            // An `as` cast failure leaves o null while c is not null. Such entries are logged
            // and skipped.
            if (c == null || o == null || o.objectPrefab3D == null)
            {
                Debug.Log("Erro, " + (c != null ? c.m_ObjectModel.type.ToString() : "null") + " nao eh um item ou nao possui modelo 3D");
            }
            else
            {
                // Items without custom properties are always shown.
                if (o.customProp == null || o.customProp.showIn3D)
                {
                    GameObject go = Instantiate(o.objectPrefab3D);
                    if (o.m_ObjectModel.HasCustomColor)
                    {
                        List<Renderer> rendererGOs = new List<Renderer>();

                        go.GetComponentsInChildren<Renderer>(true, rendererGOs);

                        foreach (Renderer rendererGO in rendererGOs)
                        {
                            // Coach items are player models: every mask color gets the same color,
                            // and so does the eight-bit sprite, which uses the light skin color.
                            // Their Overview billboard renderer gets the color directly.
                            if (o.m_ObjectModel.type == OBJECT_TYPE.COACH_BLACK || o.m_ObjectModel.type == OBJECT_TYPE.COACH_BROWN || o.m_ObjectModel.type == OBJECT_TYPE.COACH_YELLOW)

                            {
                                //Pinta player 3D
                                try
                                {
                                    rendererGO.material.SetColor("_Tex1Color", (o.overrideColor) ? o.customColor : o.defaultColor);
                                    rendererGO.material.SetColor("_Tex2Color", (o.overrideColor) ? o.customColor : o.defaultColor);
                                    rendererGO.material.SetColor("_Tex3Color", (o.overrideColor) ? o.customColor : o.defaultColor);

                                    Animated3DPlayer aPlayer = go.GetComponent<Animated3DPlayer>();
                                    if (aPlayer != null)
                                    {
                                        if (aPlayer.eightBitObject != null)
                                        {
                                            PixelObject pObject = aPlayer.eightBitObject.GetComponent<PixelObject>();
                                            if (pObject != null)
                                            {
                                                pObject.spriteRenderer.materials[0].SetColor("_Tex1Color", (o.overrideColor) ? o.customColor : o.defaultColor);
                                                pObject.spriteRenderer.materials[0].SetColor("_Tex3Color", (o.overrideColor) ? o.customColor : o.defaultColor);
                                                pObject.spriteRenderer.materials[0].SetColor("_TexReplaceColor3", m_LightSkinColor8b);
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }

                                //Pinta player billboard
                                if (rendererGO.gameObject.name.Contains("Overview"))
                                {
                                    rendererGO.material.color = (o.overrideColor) ? o.customColor : o.defaultColor;
                                }
                            }
                            else
                            {
                                // Other items set the material color, and also set _Color when the
                                // shader has it.
                                rendererGO.material.color = (o.overrideColor) ? o.customColor : o.defaultColor;

                                try
                                {
                                    if (rendererGO.material.HasProperty("_Color"))
                                    {
                                        rendererGO.material.SetColor("_Color", (o.overrideColor) ? o.customColor : o.defaultColor);
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    
                    Animated3DPlayer aPlayer1 = go.GetComponent<Animated3DPlayer>();
                    if (aPlayer1 != null)
                    {
                        if (aPlayer1.eightBitObject != null)
                        {
                            PixelObject pObject = aPlayer1.eightBitObject.GetComponent<PixelObject>();
                            if (pObject != null)
                            {
                                pObject.StartUp(aPlayer1);
                            }
                        }
                    }

                    go.transform.SetParent(this.itemsContainer.transform);

                    // These item types count as balls. They are registered in ballsHash and use
                    // the ball x stretch when placed.
                    bool isBall = c.m_ObjectType == OBJECT_TYPE.VANISHED ||
                                    c.m_ObjectType == OBJECT_TYPE.SMALL_BALL ||
                                    c.m_ObjectType == OBJECT_TYPE.LARGE_BALL ||
                                    c.m_ObjectType == OBJECT_TYPE.TENNIS_BALL ||
                                    c.m_ObjectType == OBJECT_TYPE.VOLLEY_BALL ||
                                    c.m_ObjectType == OBJECT_TYPE.RUGBY_BALL;

                    // When ids repeat, the first ball registered keeps the entry.
                    if (isBall && !ballsHash.Contains(c.m_ObjectModel.m_UniqueId))
                    {
                        ballsHash.Add(c.m_ObjectModel.m_UniqueId, go);
                    }

                    go.transform.position = Convert2DPoint(new Vector3(c.m_PositionX, c.m_PositionY, c.m_PositionZ), isPlayer: false, isBall: isBall);
                    this.view3DItems.Add(go, (ObjectView)c);

                    this.animatedBoard3dManager.AddObject(go, c);

                    go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, c.m_Angle, go.transform.eulerAngles.z);

                    // Atualiza textura dos itens customizados
                    if(o.m_ObjectType == OBJECT_TYPE.CUSTOM_ITEM)
                    {
                        go.GetComponentInChildren<Renderer>().material.mainTexture = o.customProp.GetItemTexture();
                        // The default 3D scale is stretched in x and y by the item's custom scale,
                        // then multiplied by its 3D size multiplier. The child is raised by half
                        // its height so that its base sits at the parent's origin. For example, a
                        // final y of 1.4 puts the child at 0.7.
                        Vector3 itemScale = ItemView.CustomProperties.DEFAULT_3D_LOCAL_SCALE;
                        itemScale.x *= o.customProp.scale.x;
                        itemScale.y *= o.customProp.scale.y;

                        itemScale *= o.GetSizeMultiplier3D(true);

                        Transform itemTransform = go.transform.GetChild(0);
                        itemTransform.localScale = itemScale;
                        itemTransform.SetLocalPositionY(itemScale.y*0.5f);

                        // The billboard state is refreshed after the texture and scale change.
                        go.GetComponentInChildren<Object3DManipulator>().UpdateBillboardState();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skin replacement colors for eight-bit sprites: the dark color for a skin tone above 0, and
    /// the light color otherwise and for coach items.
    /// </summary>
    readonly Color m_DarkSkinColor8b = new Color(60/255f, 39/255f, 20/255f);
    readonly Color m_LightSkinColor8b = new Color(152/255f, 102/255f, 58/255f);

    public float gizmoSize = 0.1f;
    
    /// <summary>
    /// Fog is off in eight-bit mode. Otherwise it is linear from 400 to 800. Startup and
    /// SetEightBitMode call this, and Cleanup switches fog off.
    /// </summary>
    private void SetupFog()
    {
        //Fog
        if(inEightBitMode)
        {
            RenderSettings.fog = false;
        }
        else
        {
            RenderSettings.fog = true;
            RenderSettings.fogStartDistance = 400;
            RenderSettings.fogEndDistance = 800;
            RenderSettings.fogMode = FogMode.Linear;
        }
    }

    /// <summary>
    /// Saves the orbit yaw, pitch, distance and pan on the board view, creating the info object the
    /// first time. With a target, the pan is stored as the target position plus the offset, which
    /// is a world point. Nothing is saved without an orbit camera.
    /// </summary>
    public void SaveCameraOnBoardView(BoardView bv)
    {
        TBOrbit orbit = Board3DManager.GetCurrentTBOrbit;
        if(orbit != null)
        {
            if(bv.m_Board3DCameraInfo == null)
            {
                bv.m_Board3DCameraInfo = new BoardView3DCameraInfo();
            }

            bv.m_Board3DCameraInfo.yaw = orbit.yaw;
            bv.m_Board3DCameraInfo.pitch = orbit.pitch;
            bv.m_Board3DCameraInfo.distance = orbit.distance;
            
            if(orbit.target != null)
                bv.m_Board3DCameraInfo.panOffset = orbit.target.transform.position + orbit.PanOffset;
            else        
                bv.m_Board3DCameraInfo.panOffset = orbit.PanOffset;
        }
    }

    /// <summary>
    /// Writes both the current and the ideal orbit values, so the camera starts at the saved pose
    /// instead of easing toward it. It also marks the orbit as externally set. Board views with no
    /// saved info leave the camera unchanged.
    /// </summary>
    public void SetCameraFromBoardView(BoardView bv)
    {
        TBOrbit orbit = Board3DManager.GetCurrentTBOrbit;
        if(orbit != null)
        {
            if(bv.m_Board3DCameraInfo != null)
            {
                orbit.yaw = orbit.IdealYaw = bv.m_Board3DCameraInfo.yaw;
                orbit.pitch = orbit.IdealPitch = bv.m_Board3DCameraInfo.pitch;
                orbit.distance = orbit.IdealDistance = bv.m_Board3DCameraInfo.distance;
                orbit.panOffset = orbit.IdealPanOffset = bv.m_Board3DCameraInfo.panOffset;
                orbit.externallySet = true;
            }
        }
    }

    /// <summary>
    /// Creates a 3D text for each text view that shows in 3D. It places and rotates the text like
    /// the other items, registers it for scaling and animation, and sets its content last.
    /// </summary>
    private void Create3dTextObjects(TextView[] texts)
    {
        for(int i = 0; i < texts.Length; i++)
        {
            if(texts[i].ShowsIn3D())
            {
                GameObject t = Instantiate(TextView.text3Dprefab);
                t.transform.SetParent(itemsContainer.transform);
                t.transform.position = Convert2DPoint(new Vector3(texts[i].m_PositionX, texts[i].m_PositionY, texts[i].m_PositionZ), isPlayer: false, isBall: false);
                t.transform.SetLocalEulerAngleY(texts[i].m_Angle);

                this.view3DItems.Add(t, texts[i]);
                this.animatedBoard3dManager.AddObject(t, texts[i]);
                t.GetComponent<TextObject3D>().SetText(texts[i]);

            }
        }
    }
}
