/*
 * Creates, tracks and restyles the Unity objects that show a board's players, items and texts, and
 * renders the small textures those objects wear. The instance constructor fills the static tables,
 * prefab, placeholder textures and visual-data asset, so it must run before any static method here
 * is used. Each player object is held in a per-team list and in two maps: model to GameObject, and
 * GameObject to its PlayerGameObject component. Every per-player update follows model to object to
 * component. Number, name-tag and team-preview textures are made by rendering a scene camera into
 * a shared RenderTexture and copying the result with ReadPixels, and number textures are cached by
 * their display string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// All fields are static but are filled by the instance constructor. A second construction would
/// call Add on the same static dictionaries with keys already present, and Dictionary.Add throws on
/// a duplicate key.
/// </summary>
public class GameObjectManager
{
    /// <summary>
    /// Z coordinate given to every newly instantiated player object before anything else moves it.
    /// </summary>
    public static float PLAYER_HIDDEN_Z = 50f;

    /// <summary>
    /// Camera that renders the name-tag GUIText into s_PlayerNameTexture. It is found by scene name
    /// in the constructor.
    /// </summary>
    private static Camera m_PlayerTextureCamera;
    /// <summary>
    /// Prefab loaded once in the constructor and cloned by InstantiatePlayerObject for each player.
    /// </summary>
    private static GameObject m_PlayerResource;
    /// <summary>
    /// Objects of the team that is BoardManager.m_CurrentTeam1Model. After a reset, index i holds
    /// the object reused for the team's i-th player.
    /// </summary>
    private static List<GameObject> m_Team1GameObjects;
    /// <summary>
    /// Objects of any team that is not BoardManager.m_CurrentTeam1Model, kept in the same index
    /// order as that team's player list.
    /// </summary>
    private static List<GameObject> m_Team2GameObjects;
    /// <summary>
    /// Item objects added by AddItemGameObject. The list itself, not a copy, is returned by
    /// GetItemsGameObjects.
    /// </summary>
    private static List<GameObject> m_ItemsGameObjects;
    /// <summary>
    /// Text objects added by AddTextGameObject.
    /// </summary>
    private static List<GameObject> m_TextGameObjects;
    /// <summary>
    /// Used as both the number and the shadow texture for an empty number, and to blank unused
    /// texture slots on the preview material.
    /// </summary>
    public static Texture m_TransparentTexture;
    private static string TRANSPARENT_TEXTURE_PATH = "Jerseys/Transparent";
    private static string PLAYER_PICTURE_PLACEHOLDER_TEXTURE_PATH = "UIPort/PlayerPlaceholder";

    /// <summary>
    /// Filled in the constructor from every group's groupAppearances. An appearance listed by two
    /// groups makes Add throw, and an appearance listed by none makes the lookup in
    /// UpdatePreviewSprite throw.
    /// </summary>
    public static Dictionary<TeamModel.APPEARANCE, AppearanceGroup> m_AppearanceToGroup =
        new Dictionary<TeamModel.APPEARANCE, AppearanceGroup>();

    /// <summary>
    /// Maps each jersey style to its data. UpdatePreviewSprite reads the shader type from here.
    /// </summary>
    public static Dictionary<TeamModel.JERSEY_STYLE, JerseyStyleInfo> m_JerseyToData =
        new Dictionary<TeamModel.JERSEY_STYLE, JerseyStyleInfo>();

    private const string VISUAL_DATA_PATH = "Jerseys/Player Visual Data";
    /// <summary>
    /// Raw arrays from the visual-data asset. The group texture arrays are indexed by a jersey
    /// style's integer value.
    /// </summary>
    public static AppearanceGroup[] m_AppearanceGroups;
    public static JerseyStyleInfo[] m_JerseyStylesData;

    /// <summary>
    /// Caches each player object's PlayerGameObject component, so per-player updates do not call
    /// GetComponent. An entry is added when a player object is instantiated and removed when it is
    /// destroyed.
    /// </summary>
    public static Dictionary<GameObject, PlayerGameObject> m_ObjToPlayerGameObj =
        new Dictionary<GameObject, PlayerGameObject>();

    public static Texture2D m_PlayerPhotoPlaceHolder = null;

    //Texture size
    private const int PLAYER_NAME_TEXTURE_WIDTH = 64 * 4;
    /// <summary>
    /// Name tags are 64 * 4 = 256 pixels wide and 16 * 4 = 64 pixels high.
    /// </summary>
    private const int PLAYER_NAME_TEXTURE_HEIGHT = 16 * 4;
    /// <summary>
    /// 230.4 is below the 256-pixel texture width. The full-name and short-name attempts in
    /// GetPlayerNameTexture must measure no wider than this, but the last fallback is checked
    /// against the full width instead.
    /// </summary>
    private const float PLAYERNAME_TEXT_MAX_PIXELS = 230.4f;
    /// <summary>
    /// Only screens strictly wider than 1024 get the 256 by 256 preview. A width of exactly 1024
    /// gets 64 by 64.
    /// </summary>
    private const int PLAYER_HQ_MIN_SCREEN_WIDTH = 1024;
    private const int PLAYER_PREVIEW_TEXTURE_HQ_WIDTH = 64 * 4;
    private const int PLAYER_PREVIEW_TEXTURE_HQ_HEIGHT = 64 * 4;
    private const int PLAYER_PREVIEW_TEXTURE_LQ_WIDTH = 64;
    private const int PLAYER_PREVIEW_TEXTURE_LQ_HEIGHT = 64;

    //2d references
    public static RenderTexture s_PlayerNumberTexture;
    /// <summary>
    /// Shared render targets, created lazily on first use and reused by every later render of the
    /// same kind.
    /// </summary>
    public static RenderTexture s_PlayerNameTexture;
    public static RenderTexture s_PlayerPreviewTexture;
    /// <summary>
    /// Maps a player or item model, or a text view, to its GameObject. The Hashtable indexer
    /// returns null for a key it does not hold.
    /// </summary>
    public static Hashtable m_ObjectModelToObject;

    /// <summary>
    /// Number textures keyed by their display string: the number as typed, a position abbreviation,
    /// "X" or "O", or a single space for an empty number.
    /// </summary>
    public static Hashtable m_NumberToTextureTable;
    /// <summary>
    /// Shadow textures under the same keys as m_NumberToTextureTable. Every Add and Remove in this
    /// class touches both tables together.
    /// </summary>
    public static Hashtable m_NumberToOutterTextureTable;

    /// <summary>
    /// Parent of every player, item and text object created here. It is found by hierarchy path in
    /// the constructor.
    /// </summary>
    public static GameObject view2DContainer;

    /// <summary>
    /// Set from quality settings in the constructor. Half of it, truncated to an int, is the radius
    /// searched around each pixel when building number shadows.
    /// </summary>
    private static float blurSize;

    /// <summary>
    /// Both fonts are loaded on the first call to GetPlayerNameTexture.
    /// </summary>
    static Font m_SmallFont;
    static Font m_RegularFont;

    /// <summary>
    /// Loads everything the static methods depend on, then builds the two lookup dictionaries and
    /// empties the object lists. The visual-data asset must be loaded before the loops, because
    /// they read its arrays.
    /// </summary>
    public GameObjectManager()
    {
        blurSize = QualityDefines.GetNumberShadowSize();

        m_PlayerTextureCamera = GameObject.Find("PlayerTextureNameCamera").GetComponent<Camera>();

        m_NumberToTextureTable = new Hashtable();
        m_NumberToOutterTextureTable = new Hashtable();
        m_PlayerResource = (GameObject)Resources.Load("Models/Player3DPrefab_Name");

        m_PlayerPhotoPlaceHolder = Resources.Load<Texture2D>(PLAYER_PICTURE_PLACEHOLDER_TEXTURE_PATH);
        m_TransparentTexture = Resources.Load<Texture>(TRANSPARENT_TEXTURE_PATH);

        PlayerVisualInfo visualInformaton = Resources.Load<PlayerVisualInfo>(VISUAL_DATA_PATH);
        m_AppearanceGroups = visualInformaton.appearanceGroups;
        m_JerseyStylesData = visualInformaton.jerseyStyles;

        //setting jersey data
        for (int i = 0; i < m_JerseyStylesData.Length; i++)
        {
            // Each jersey style may appear only once in the asset, or Add throws.
            m_JerseyToData.Add(m_JerseyStylesData[i].jerseyStyle, m_JerseyStylesData[i]);
        }
        //setting appearances data
        for (int i = 0; i < m_AppearanceGroups.Length; i++)
        {
            // load the textures for each appearance on data
            m_AppearanceGroups[i].LoadTextures(m_JerseyStylesData);
            // LoadTextures receives the full jersey list before this group's appearances are
            // registered, so every group has its textures ready when it is looked up.
            for (int j = 0; j < m_AppearanceGroups[i].groupAppearances.Length; j++)
            {
                m_AppearanceToGroup.Add(m_AppearanceGroups[i].groupAppearances[j], m_AppearanceGroups[i]);
            }
        }

        // The lists and the model map are recreated, but m_ObjToPlayerGameObj and the two
        // dictionaries above are field-initialised once and never cleared here.
        m_Team1GameObjects = new List<GameObject>();
        m_Team2GameObjects = new List<GameObject>();
        m_ItemsGameObjects = new List<GameObject>();
        m_TextGameObjects = new List<GameObject>();
        m_ObjectModelToObject = new Hashtable();
        // A name starting with "/" makes GameObject.Find treat it as a path from the hierarchy
        // root.
        view2DContainer = GameObject.Find("/2dViewContainer/2dView");
    }

    /// <summary>
    /// Visibility is read from the collider alone, because ShowGameObject switches the collider and
    /// renderers together. An object without a collider counts as hidden.
    /// </summary>
    public static bool IsGameObjectVisible(GameObject a_GameObject)
    {
        Collider l_Collider = a_GameObject.GetComponent<Collider>();
        return l_Collider != null && l_Collider.enabled;
    }

    /// <summary>
    /// Precondition: the object must have a Collider, since its enabled flag is set without a null
    /// check. Hiding only disables the collider and renderers. Showing also adapts the object to
    /// the current board camera.
    /// </summary>
    public static void ShowGameObject(GameObject a_GameObject, bool a_Show)
    {
        // Passing true includes renderers on inactive children, so their state is already correct
        // when those children are switched on later.
        Renderer[] l_RendererArray = a_GameObject.GetComponentsInChildren<Renderer>(true); //also get inactive components
        a_GameObject.GetComponent<Collider>().enabled = a_Show;

        for (int i = 0; i < l_RendererArray.Length; i++)
        {
            l_RendererArray[i].enabled = a_Show;
        }
        ObjectGameObject objectGameObject = a_GameObject.GetComponentInChildren<ObjectGameObject>();

        if (objectGameObject != null && a_Show)
        {
            // The current board camera being perspective or orthographic decides which look every
            // shown object takes below.
            bool perspective = BoardManager.m_CurrentBoardView.m_Camera.perspective;
            if (objectGameObject.m_CurrentObjectView is PlayerView)
            {
                // Renderers and name/number placement are refreshed before the body height is
                // changed.
                SetupNumberNamePlayerGameObject((PlayerModel)objectGameObject.m_CurrentObjectView.m_ObjectModel);

                // Only the y scale changes here: 0.8 under a perspective camera and 0.5 under an
                // orthographic one, with x and z kept as they are.
                GameObject l_PlayerGameObject = a_GameObject.transform.Find("Player3DPrefab").gameObject;                
                if (l_PlayerGameObject != null)
                {
                    if (perspective)
                    {
                        l_PlayerGameObject.transform.localScale = new Vector3(l_PlayerGameObject.transform.localScale.x, 0.8f,
                            l_PlayerGameObject.transform.localScale.z);
                    }
                    else
                    {
                        l_PlayerGameObject.transform.localScale = new Vector3(l_PlayerGameObject.transform.localScale.x, 0.5f,
                            l_PlayerGameObject.transform.localScale.z);
                    }
                }
            }
            else if (objectGameObject.m_CurrentObjectView != null)
            {
                GameObject l_ObjectGameObject = a_GameObject;
                // Only objects with a child named "perspective" have two looks. Other objects keep
                // what the renderer loop above enabled.
                Transform l_PerspectiveGO = l_ObjectGameObject.transform.Find("perspective");

                if (l_PerspectiveGO != null)
                {
                    if (perspective)
                    {
                        // The flat look is either a MeshRenderer on the root or, when there is
                        // none, a child named "GameObject". Whichever is present is hidden while
                        // the perspective child is shown.
                        MeshRenderer l_ObjectsMeshRenderer = l_ObjectGameObject.GetComponent<MeshRenderer>();
                        if (l_ObjectsMeshRenderer != null)
                        {
                            l_ObjectsMeshRenderer.enabled = false;
                        }
                        else
                        {
                            Transform l_ObjectGO = l_ObjectGameObject.transform.Find("GameObject");
                            if (l_ObjectGO != null)
                                l_ObjectGO.gameObject.SetActive(false);
                        }
                        l_PerspectiveGO.gameObject.SetActive(true);

                        BoxCollider l_ObjectsBoxCollider = l_ObjectGameObject.GetComponent<BoxCollider>();
                        if (l_ObjectsBoxCollider != null)
                        {
                            // The collider height comes from PERSPECTIVE_COLLIDER_SIZE_Y indexed
                            // by the object type's integer value, so that array needs an entry for
                            // every type that can reach here.
                            l_ObjectsBoxCollider.size = new Vector3(l_ObjectsBoxCollider.size.x, ObjectModel.PERSPECTIVE_COLLIDER_SIZE_Y[(int)objectGameObject.m_CurrentObjectView.m_ObjectModel.type], l_ObjectsBoxCollider.size.z);
                        }
                    }
                    else
                    {
                        // The orthographic branch reverses the steps above: it hides the
                        // perspective child, restores the flat look and resets the collider height
                        // to DEFAULT_COLLIDER_Y.
                        l_PerspectiveGO.gameObject.SetActive(false);

                        MeshRenderer l_ObjectsMeshRenderer = l_ObjectGameObject.GetComponent<MeshRenderer>();
                        if (l_ObjectsMeshRenderer != null)
                        {
                            l_ObjectsMeshRenderer.enabled = true;
                        }
                        else
                        {
                            Transform l_ObjectGO = l_ObjectGameObject.transform.Find("GameObject");
                            if (l_ObjectGO != null)
                                l_ObjectGO.gameObject.SetActive(true);
                        }
                        BoxCollider l_ObjectsBoxCollider = l_ObjectGameObject.GetComponent<BoxCollider>();
                        if (l_ObjectsBoxCollider != null)
                        {
                            l_ObjectsBoxCollider.size = new Vector3(l_ObjectsBoxCollider.size.x, ObjectModel.DEFAULT_COLLIDER_Y, l_ObjectsBoxCollider.size.z);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scales an object uniformly by a factor of its current scale. For example, (2, 2, 2) with 0.5
    /// becomes (1, 1, 1). When an ObjectGameObject is present, its own MultiplyLocalScale does the
    /// work.
    /// </summary>
    public static void UpdateObjectScale(GameObject go, float scaleMult)
    {
        ObjectGameObject objectGameObject = go.GetComponent<ObjectGameObject>();
        // The bool cast uses Unity's object truth test, which is also false for a component that
        // has been destroyed.
        if ((bool)objectGameObject)
        {
            objectGameObject.MultiplyLocalScale(scaleMult);
        }
        else
        {
            go.transform.localScale = new Vector3(go.transform.localScale.x * scaleMult, go.transform.localScale.y * scaleMult, go.transform.localScale.z * scaleMult);
        }
    }

    /// <summary>
    /// The factor is ItemScale for items, otherwise Team2Scale for the second team, otherwise
    /// PlayerScale. Without a current view, the factor multiplies the present scale, so repeated
    /// calls compound: (1, 1, 1) with 1.5 gives (1.5, 1.5, 1.5), then (2.25, 2.25, 2.25). With a
    /// view, the view's own scaled value replaces that product.
    /// </summary>
    public static void UpdateObjectScale(GameObject go, bool isItemView = false, bool isTeam2Player = false)
    {
        ObjectGameObject objectGameObject = go.GetComponent<ObjectGameObject>();
        var scale = isItemView ? UserSettings.ItemScale : isTeam2Player ? UserSettings.Team2Scale : UserSettings.PlayerScale;
        Vector3 newScale = new Vector3(go.transform.localScale.x, go.transform.localScale.y, go.transform.localScale.z) * scale;
        if ((bool)objectGameObject)
        {
            if (objectGameObject.m_CurrentObjectView != null)
            {
                newScale = objectGameObject.m_CurrentObjectView.GetLocalScaleWithPlayerScale();
            }
            objectGameObject.SetLocalScale(newScale);
        }
        else
        {
            go.transform.localScale = newScale;
        }
    }

    /// <summary>
    /// Outer colours are set first, because UpdatePreviewSprite reads m_OutterColor when filling
    /// the preview material. Which list a team's objects join depends on whether it is
    /// BoardManager.m_CurrentTeam1Model, not on argument order.
    /// </summary>
    public void CreateGameObjectsFromTeamModels(TeamModel a_TeamModel1, TeamModel a_TeamModel2)
    {
        a_TeamModel1.m_OutterColor = GetOutterColor(a_TeamModel1);
        a_TeamModel2.m_OutterColor = GetOutterColor(a_TeamModel2);

        a_TeamModel1.ResetTeamPreviewSprite();
        a_TeamModel2.ResetTeamPreviewSprite();

        CreateGameObjectsFromTeamModel(a_TeamModel1);
        CreateGameObjectsFromTeamModel(a_TeamModel2);

        UpdateTeamPreviewSprite(a_TeamModel1);
        UpdateTeamPreviewSprite(a_TeamModel2);
    }

    public static void UpdateBallPossessionToUserSetting()
    {
        UpdateTeamBallPossessionToUserSetting(BoardManager.m_CurrentTeam1Model);
        UpdateTeamBallPossessionToUserSetting(BoardManager.m_CurrentTeam2Model);
    }

    /// <summary>
    /// Any model other than the current team 1 uses the team 2 list. Every object in that list must
    /// have an entry in m_ObjToPlayerGameObj, or the indexer throws.
    /// </summary>
    private static void UpdateTeamBallPossessionToUserSetting(TeamModel teamModel)
    {
        List<GameObject> list = teamModel == BoardManager.m_CurrentTeam1Model ? m_Team1GameObjects : m_Team2GameObjects;
        int count = list.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject go = list[i];
            m_ObjToPlayerGameObj[go].UpdateBallPossessionToUserSetting();
        }
    }

    /// <summary>
    /// Returns the number texture and hands back its shadow through the out parameter. The key is a
    /// position abbreviation, "X"/"O", the number, or a space for no number. A texture comes from
    /// the cache, a default resource for plain numbers 1 to 25, the transparent texture, or a fresh
    /// render.
    /// </summary>
    public static Texture2D GetPlayerNumberTextures(PlayerModel a_PlayerModel, out Texture2D a_ShadowTexture)
    {
        // Position and X/O appearances show text in place of the number, so the number itself is
        // ignored for them.
        bool pos = TeamModel.IsPositionAppearance(a_PlayerModel.m_TeamModel.m_Appearance);
        bool xo = TeamModel.IsXOAppearance(a_PlayerModel.m_TeamModel.m_Appearance);
        // -1 keeps the default-number branch off, unless the parse below produces a value from 1
        // to 25.
        int number = -1;
        int texDimension = QualityDefines.GetPlayerNumberDimension();
        Texture2D l_ShadowTexture;
        Texture2D l_PlayerNumberTexture;
        bool l_HasTexture;
        bool isEmptyNumber = false;
        if (pos)
        {
            string l_PositionString = PlayerModel.GetPositionAbbreviation(a_PlayerModel.m_Position);
            l_HasTexture = m_NumberToTextureTable.Contains(l_PositionString);
        }
        else if (xo)
        {
            string l_PositionString = TeamModel.IsX(a_PlayerModel.m_TeamModel.m_Appearance) ? "X" : "O";
            l_HasTexture = m_NumberToTextureTable.Contains(l_PositionString);
        }
        else
        {
            isEmptyNumber = string.IsNullOrEmpty(a_PlayerModel.m_Number);
            // An empty number is cached under a single space, matching the key added in the empty
            // branch below.
            l_HasTexture = m_NumberToTextureTable.Contains((isEmptyNumber ? " " : "" + a_PlayerModel.m_Number));
            if (!l_HasTexture && !isEmptyNumber)
            {
                // TryParse leaves j at 0 for text that is not an integer, so "A1" gives 0 and
                // falls through to rendering. A leading zero forces -1, so "07" is rendered as
                // typed instead of loading the default texture for 7.
                int.TryParse(a_PlayerModel.m_Number, out int j);
                number = j;
                if (j != -1 && a_PlayerModel.m_Number.StartsWith("0"))
                {
                    number = -1;
                }
            }
        }
        if (l_HasTexture == false)
        {
            // Prebuilt textures exist only for 1 to 25. For example, "12" loads
            // "Textures/DefaultNumbers/12" and its "_shadow" variant, while "30" goes on to the
            // render branch.
            if (number > 0 && number <= 25)
            {
                l_PlayerNumberTexture =
                    Resources.Load("Textures/DefaultNumbers/" + number, typeof(Texture2D)) as Texture2D;
                l_ShadowTexture =
                    Resources.Load("Textures/DefaultNumbers/" + number + "_shadow", typeof(Texture2D)) as Texture2D;
                m_NumberToTextureTable.Add("" + number, l_PlayerNumberTexture);
                m_NumberToOutterTextureTable.Add("" + number, l_ShadowTexture);
            }
            else if (isEmptyNumber)
            {
                // The transparent asset is cast to Texture2D, so it must load as one. Number and
                // shadow share the same texture.
                l_PlayerNumberTexture = l_ShadowTexture = (Texture2D)m_TransparentTexture;
                m_NumberToTextureTable.Add(" ", l_PlayerNumberTexture);
                m_NumberToOutterTextureTable.Add(" ", l_ShadowTexture);
            }
            else
            {
                // The render target is created once, at the quality dimension current at that
                // time, and reused by every later number render.
                if (s_PlayerNumberTexture == null)
                {
                    s_PlayerNumberTexture = new RenderTexture(texDimension, texDimension, 0);
                    s_PlayerNumberTexture.isPowerOfTwo = true;
                    s_PlayerNumberTexture.useMipMap = true;
                    s_PlayerNumberTexture.antiAliasing = 2;
                    s_PlayerNumberTexture.wrapMode = TextureWrapMode.Repeat;

                }
                // Both textures are created with mipmaps, which Apply(true, false) regenerates
                // after the pixel pass.
                l_ShadowTexture = new Texture2D(texDimension, texDimension, TextureFormat.ARGB32, true);

                l_PlayerNumberTexture = new Texture2D(texDimension, texDimension, TextureFormat.ARGB32, true);
                l_PlayerNumberTexture.anisoLevel = QualityDefines.playerNumAniso;
                l_PlayerNumberTexture.filterMode = QualityDefines.defaultHiResFilterMode;
                l_PlayerNumberTexture.wrapMode = TextureWrapMode.Repeat;

                l_ShadowTexture.anisoLevel = QualityDefines.playerNumAniso;
                l_ShadowTexture.filterMode = QualityDefines.defaultHiResFilterMode;
                l_ShadowTexture.wrapMode = TextureWrapMode.Repeat;

                // The GUIText is found by scene name and enabled only for this render. It is
                // disabled again at the end of the branch.
                GUIText guiText = GameObject.Find("PlayerTextureNumberGUIText").GetComponent<GUIText>();
                guiText.enabled = true;
                string numberString = "";
                if (a_PlayerModel != null)
                {
                    if (pos)
                    {
                        numberString = PlayerModel.GetPositionAbbreviation(a_PlayerModel.m_Position);
                    }
                    else if (xo)
                    {
                        numberString = TeamModel.IsX(a_PlayerModel.m_TeamModel.m_Appearance) ? "X" : "O";
                    }
                    else
                    {
                        numberString = string.IsNullOrEmpty(a_PlayerModel.m_Number)
                            ? " "
                            : "" + a_PlayerModel.m_Number;
                    }
                    guiText.text = numberString;
                }
                // The flag is true when the shown text has no digit, as for positions, X/O or
                // letters only. For example, "GK" gives true, while "10" and "A1" give false.
                guiText.fontSize = QualityDefines.GetPlayerNumberFontSize(pos || xo || Regex.IsMatch(numberString, "[0-9]") == false);

                Camera l_Camera = GameObject.Find("PlayerTextureCamera").GetComponent<Camera>();

                // ReadPixels copies from the active RenderTexture, so the target must stay active
                // until after ReadPixels and is cleared only at the end.
                RenderTexture.active = s_PlayerNumberTexture;
                l_Camera.targetTexture = s_PlayerNumberTexture;
                l_Camera.Render();
                l_Camera.targetTexture = null;
                //transform the render texture in 
                l_PlayerNumberTexture.ReadPixels(new Rect(0, 0, texDimension, texDimension), 0, 0);
                // Every pixel that is not white becomes transparent in the number texture. The
                // shadow gets opaque black wherever a pure white pixel lies within the blur
                // radius. Index u + texDimension * t addresses column u of row t in GetPixels
                // order.
                Color[] l_PixelArray = l_PlayerNumberTexture.GetPixels();
                Color[] l_ShadowPixelArray = l_ShadowTexture.GetPixels();
                for (int u = 0; u < texDimension; u++)
                {
                    for (int t = 0; t < texDimension; t++)
                    {
                        //calculating shadow
                        l_ShadowPixelArray[u + (texDimension * t)].a = 0.0f;
                        // All three channels must differ from 1. A pixel with one channel exactly
                        // 1 keeps its alpha and can never receive shadow.
                        if (l_PixelArray[u + (texDimension * t)].r != 1 && l_PixelArray[u + (texDimension * t)].g != 1 && l_PixelArray[u + (texDimension * t)].b != 1)
                        {
                            bool shadowFound = true;
                            l_PixelArray[u + (texDimension * t)].a = 0.0f;
                            // A border as wide as the radius is skipped, so neighbour indexes stay
                            // inside the array. With blurSize 4, the radius is 2, the window is 5
                            // by 5, and u and t run from 2 to texDimension - 3.
                            if (u >= (int)(blurSize / 2) && t >= (int)(blurSize / 2) && u < (int)(texDimension - blurSize / 2) && t < (int)(texDimension - blurSize / 2))
                                for (int i = -1 * (int)(blurSize / 2); i <= (int)(blurSize / 2) && shadowFound; i++)
                                {
                                    for (int j = -1 * (int)(blurSize / 2); j <= (int)(blurSize / 2) && shadowFound; j++)
                                    {
                                        //find a white pixel on the surroundings
                                        if (l_PixelArray[(u + i) + (texDimension * (t + j))].r == 1f && l_PixelArray[(u + i) + (texDimension * (t + j))].g == 1f &&
                                            l_PixelArray[(u + i) + (texDimension * (t + j))].b == 1f)
                                        {
                                            // The first white neighbour found ends both inner
                                            // loops through shadowFound.
                                            l_ShadowPixelArray[u + (texDimension * t)] = new Color(0f, 0f, 0f, 1f);
                                            shadowFound = false;
                                        }
                                    }
                                }
                        }
                    }
                }
                l_PlayerNumberTexture.SetPixels(l_PixelArray);
                l_ShadowTexture.SetPixels(l_ShadowPixelArray);
                // Apply(true, false) rebuilds mipmaps and keeps both textures readable on the CPU.
                l_PlayerNumberTexture.Apply(true, false);
                l_ShadowTexture.Apply(true, false);

                //save on hastable
                m_NumberToTextureTable.Add(numberString, l_PlayerNumberTexture);
                m_NumberToOutterTextureTable.Add(numberString, l_ShadowTexture);

                guiText.enabled = false;
                // Reset the active render texture
                RenderTexture.active = null;
            }
        }
        else
        {
            // On a cache hit, the key is rebuilt with the same three-way choice used for the
            // lookup.
            string position;
            if (pos)
            {
                position = PlayerModel.GetPositionAbbreviation(a_PlayerModel.m_Position);
            }
            else if (xo)
            {
                position = TeamModel.IsX(a_PlayerModel.m_TeamModel.m_Appearance) ? "X" : "O";
            }
            else
            {
                position = string.IsNullOrEmpty(a_PlayerModel.m_Number) ? " " : "" + a_PlayerModel.m_Number;
            }

            l_PlayerNumberTexture = (Texture2D)m_NumberToTextureTable[position];
            l_ShadowTexture = (Texture2D)m_NumberToOutterTextureTable[position];
        }

        a_ShadowTexture = l_ShadowTexture;
        return l_PlayerNumberTexture;
    }

    /// <summary>
    /// Frees textures made for custom strings that are not purely numeric. Blank keys, all-digit
    /// keys such as "07" or "30", position abbreviations, "X" and "O" stay cached, while "A1" or
    /// "7B" are destroyed. Each player object first drops its number textures.
    /// </summary>
    public static void ReleaseCustomNumberTextures()
    {
        foreach (GameObject go in m_Team1GameObjects)
        {
            m_ObjToPlayerGameObj[go].NullifyNumberTextures();
        }

        foreach (GameObject go in m_Team2GameObjects)
        {
            m_ObjToPlayerGameObj[go].NullifyNumberTextures();
        }

        // Keys are collected first, because a Hashtable cannot be modified while its Keys are
        // being enumerated.
        List<string> numbersToRemove = new List<string>();
        foreach (string key in m_NumberToTextureTable.Keys)
        {
            // "^[0-9]*$" matches strings made only of digits. Blank keys are excluded separately
            // by the trimmed-string test.
            if (!string.IsNullOrEmpty(key.Trim()) && !Regex.Match(key, "^[0-9]*$").Success && !PlayerModel.IsStringPositionAbbreviation(key) && !key.Equals("X") && !key.Equals("O"))
            {
                numbersToRemove.Add(key);
            }
        }

        foreach (string key in numbersToRemove)
        {
            Texture2D numberTexture = (Texture2D)m_NumberToTextureTable[key];
            Texture2D shadowTexture = (Texture2D)m_NumberToOutterTextureTable[key];
            try
            {
                // A key is removed only when both its number and shadow textures are present,
                // which keeps the two tables in step.
                if (numberTexture != null && shadowTexture != null)
                {
                    Object.DestroyImmediate(numberTexture);
                    m_NumberToTextureTable.Remove(key);
                    Object.DestroyImmediate(shadowTexture);
                    m_NumberToOutterTextureTable.Remove(key);
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("Failed to destroy texture: " + e.Message);
            }
        }
    }

    /// <summary>
    /// Builds a new name-tag texture on every call. The tag reads number, hyphen, then upper-case
    /// name, and falls back to shorter names until it fits. The result is rendered through
    /// m_PlayerTextureCamera and turned into a white mask. It also stores the chosen name on the
    /// model as displayName.
    /// </summary>
    public static Texture2D GetPlayerNameTexture(PlayerModel a_PlayerModel)
    {
        if (m_SmallFont == null)
        {
            m_SmallFont = (Font)Resources.Load("Fonts/FUTURABC_Small");
            m_RegularFont = (Font)Resources.Load("Fonts/FUTURABC2");
        }

        if (s_PlayerNameTexture == null)
        {
            // Created once at the full 256 by 64 tag size, with a 32-bit depth buffer and no
            // mipmaps.
            s_PlayerNameTexture = new RenderTexture(PLAYER_NAME_TEXTURE_WIDTH, PLAYER_NAME_TEXTURE_HEIGHT, 32);
            s_PlayerNameTexture.isPowerOfTwo = true;
            s_PlayerNameTexture.useMipMap = false;
            s_PlayerNameTexture.antiAliasing = 2;
        }

        Texture2D l_PlayerNameTexture = new Texture2D(PLAYER_NAME_TEXTURE_WIDTH, PLAYER_NAME_TEXTURE_HEIGHT, TextureFormat.ARGB32, true);
        l_PlayerNameTexture.filterMode = QualityDefines.defaultMedResFilterMode;
        l_PlayerNameTexture.anisoLevel = QualityDefines.playerNumAniso;

        GUIText guiText = GameObject.Find("PlayerTextureNameGUIText").GetComponent<GUIText>();
        guiText.enabled = true;
        guiText.font = m_RegularFont;

        // Whether the tag may show a number and a name is decided by the team, not the player.
        bool playerHasNumberAppearance = a_PlayerModel.m_TeamModel.CanShowPlayerNumberOnTag();
        bool playerHasNameAppearance = a_PlayerModel.m_TeamModel.CanShowPlayerName();

        string numberString = "";
        // A number appears only when the team allows it and the player has one. The hyphen is
        // added only when a name follows, so "10" becomes "10-" before a name, or the whole tag
        // "10" when names are off.
        if (playerHasNumberAppearance  &&  (string.IsNullOrEmpty(a_PlayerModel.m_Number) == false))
        {
            numberString = "" + a_PlayerModel.m_Number;
            if (playerHasNameAppearance)
            {
              numberString += "-";
            }
        }

        string tagText = numberString;
        string playerName = a_PlayerModel.m_Name;
        if (playerHasNameAppearance)
        {

            // Assure string will fit on the nametags texture. Try 3 options:
            // 1- Full name
            // 2- First name + Last Name Initial ("Matt S.")
            // 3- Last Name
            tagText = numberString + a_PlayerModel.m_Name.ToUpper();

            // Each candidate tag is measured in the GUIText's current font through a GUIStyle, and
            // the measured width decides the fallback.
            GUIStyle guiStyle = new GUIStyle();
            guiStyle.font = guiText.font;
            Vector2 textRectSize = guiStyle.CalcSize(new GUIContent(tagText));

            if (textRectSize.x > PLAYERNAME_TEXT_MAX_PIXELS)
            {
                tagText = numberString + a_PlayerModel.GetShortName().ToUpper();
                playerName = a_PlayerModel.GetShortName();

                textRectSize = guiStyle.CalcSize(new GUIContent(tagText));
                if (textRectSize.x > PLAYERNAME_TEXT_MAX_PIXELS)
                {
                    tagText = numberString + a_PlayerModel.GetShortestName().ToUpper();
                    playerName = a_PlayerModel.GetShortestName();

                    textRectSize = guiStyle.CalcSize(new GUIContent(tagText));
                    // The last fallback compares against the full 256-pixel width rather than
                    // 230.4, then switches to the small font without measuring again.
                    if (textRectSize.x > PLAYER_NAME_TEXTURE_WIDTH)
                    {
                        guiText.font = m_SmallFont;
                    }
                }
            }
        }

        // displayName holds the full, short or shortest name, whichever fitted. It stays the full
        // name when the team hides names.
        a_PlayerModel.displayName = playerName;
        if (a_PlayerModel != null)
        {
            guiText.text = tagText;
        }

        // Same render sequence as for numbers: the target stays active until ReadPixels has copied
        // it.
        RenderTexture.active = s_PlayerNameTexture;
        m_PlayerTextureCamera.targetTexture = s_PlayerNameTexture;
        m_PlayerTextureCamera.Render();
        m_PlayerTextureCamera.targetTexture = null;
        //transform the render texture in 
        l_PlayerNameTexture.ReadPixels(new Rect(0, 0, PLAYER_NAME_TEXTURE_WIDTH, PLAYER_NAME_TEXTURE_HEIGHT), 0, 0);
        // Pure white pixels become opaque and all others become transparent white, leaving a white
        // glyph mask on a clear background. This is done per pixel with GetPixel and SetPixel, 256
        // × 64 = 16,384 times.
        for (int u = 0; u < PLAYER_NAME_TEXTURE_WIDTH; u++)
        {
            for (int t = 0; t < PLAYER_NAME_TEXTURE_HEIGHT; t++)
            {
                Color currenColor = l_PlayerNameTexture.GetPixel(u, t);
                if (currenColor.r == 1 && currenColor.g == 1 && currenColor.b == 1)
                {
                    currenColor.a = 1.0f;
                    l_PlayerNameTexture.SetPixel(u, t, currenColor);
                }
                else
                {
                    currenColor.a = 0.0f;
                    currenColor.b = currenColor.r = currenColor.g = 1.0f;
                    l_PlayerNameTexture.SetPixel(u, t, currenColor);
                }
            }
        }
        // Mipmaps are rebuilt after the mask pass, and the texture stays readable.
        l_PlayerNameTexture.Apply(true, false);

        // Reset the active render texture
        RenderTexture.active = null;

        guiText.enabled = false;
        return l_PlayerNameTexture;
    }
    /// <summary>
    /// Reuses existing player objects instead of recreating them. The model map is cleared first,
    /// because ResetGameObjectsFromTeamModel adds every player again. Outer colours are set before
    /// the previews, which read them.
    /// </summary>
    public void ResetGameObjectsFromTeamModels(TeamModel a_TeamModel1, TeamModel a_TeamModel2)
    {
        m_ObjectModelToObject.Clear();

        //sets outter color to all players, necessary
        a_TeamModel1.m_OutterColor = GetOutterColor(a_TeamModel1);
        a_TeamModel2.m_OutterColor = GetOutterColor(a_TeamModel2);

        a_TeamModel1.ResetTeamPreviewSprite();
        a_TeamModel2.ResetTeamPreviewSprite();

        UpdateTeamPreviewSprite(a_TeamModel1);
        UpdateTeamPreviewSprite(a_TeamModel2);

        ResetGameObjectsFromTeamModel(a_TeamModel1);
        ResetGameObjectsFromTeamModel(a_TeamModel2);

        //remove objects not in teams: say we add 10 players, then remove 3, we must delete 3 GOs
        RemoveUnusedGameObjects(a_TeamModel1);
        RemoveUnusedGameObjects(a_TeamModel2);
    }
    /// <summary>
    /// Returns the existing object for an already registered model, so calling this twice for one
    /// player creates only one object.
    /// </summary>
    public static GameObject CreateGameObjectForNewPlayerModel(PlayerModel a_PlayerModel)
    {
        if (GetGameObjectFromPlayerModel(a_PlayerModel) != null)
        {
            return GetGameObjectFromPlayerModel(a_PlayerModel);
        }

        bool isHomeTeam = a_PlayerModel.m_TeamModel == BoardManager.m_CurrentTeam1Model;
        GameObject l_GameObject = InstantiatePlayerObject(isHomeTeam, a_PlayerModel.m_TeamModel.m_TeamName, a_PlayerModel.m_Name);
        m_ObjToPlayerGameObj.Add(l_GameObject, l_GameObject.GetComponent<PlayerGameObject>());

        m_ObjectModelToObject.Add(a_PlayerModel, l_GameObject);
        ResetPlayerVisuals(a_PlayerModel);

        return l_GameObject;
    }

    /// <summary>
    /// Makes one new object per player. Each model must not be registered yet, because
    /// Hashtable.Add throws on a duplicate key.
    /// </summary>
    private static void CreateGameObjectsFromTeamModel(TeamModel teamModel)
    {
        bool isHomeTeam = teamModel == BoardManager.m_CurrentTeam1Model;

        foreach (PlayerModel playerModel in teamModel.m_PlayerModelList)
        {
            GameObject l_GameObject = InstantiatePlayerObject(isHomeTeam, teamModel.m_TeamName, playerModel.m_Name);
            m_ObjToPlayerGameObj.Add(l_GameObject, l_GameObject.GetComponent<PlayerGameObject>());

            m_ObjectModelToObject.Add(playerModel, l_GameObject);
            ResetPlayerVisuals(playerModel);
        }
    }

    /// <summary>
    /// Player i takes the object at index i when one exists. Otherwise a new one is instantiated,
    /// and InstantiatePlayerObject appends it to the same list, so the index stays in step. With 7
    /// objects and 9 players, players 7 and 8 get new objects. Every object is hidden afterwards.
    /// </summary>
    private static void ResetGameObjectsFromTeamModel( TeamModel teamModel)
    {
        int objListIndex = 0;

        GameObject l_GameObject;
        bool isHomeTeam = teamModel == BoardManager.m_CurrentTeam1Model;
        List<GameObject> gameObjects = isHomeTeam ? m_Team1GameObjects : m_Team2GameObjects;

        foreach (PlayerModel playerModel in teamModel.m_PlayerModelList)
        {
            if (objListIndex < gameObjects.Count)
            {
                l_GameObject = gameObjects[objListIndex];
            }
            else
            {
                l_GameObject = InstantiatePlayerObject(isHomeTeam, teamModel.m_TeamName, playerModel.m_Name);
                m_ObjToPlayerGameObj.Add(l_GameObject, l_GameObject.GetComponent<PlayerGameObject>());
            }
            // Relies on the caller having cleared m_ObjectModelToObject, since Add throws for a
            // model already present.
            m_ObjectModelToObject.Add(playerModel, l_GameObject);
            ResetPlayerVisuals(playerModel);
            ShowGameObject(l_GameObject, false);
            objListIndex++;
        }
    }

    /// <summary>
    /// Parents the clone under the 2D view, names it "team: player", parks it at PLAYER_HIDDEN_Z,
    /// scales it with Team2Scale for the away side, and appends it to the matching team list.
    /// </summary>
    private static GameObject InstantiatePlayerObject(bool isHomeTeam, string teamName, string playerName)
    {

        GameObject l_GameObject = Object.Instantiate(m_PlayerResource) as GameObject;

        l_GameObject.transform.parent = view2DContainer.transform;

        l_GameObject.name = teamName + ": " + playerName;
        l_GameObject.transform.position = new Vector3(0, 0, PLAYER_HIDDEN_Z);
        UpdateObjectScale(l_GameObject, false, !isHomeTeam);

        if (isHomeTeam)
        {
            m_Team1GameObjects.Add(l_GameObject);
        }
        else
        {
            m_Team2GameObjects.Add(l_GameObject);
        }

        return l_GameObject;
    }

    /// <summary>
    /// Destroys the objects beyond the team's player count. With 10 objects and 7 players, objects
    /// 7, 8 and 9 leave the component map and are destroyed, then RemoveAt(7) runs three times.
    /// Object.Destroy takes effect at the end of the frame.
    /// </summary>
    private static void RemoveUnusedGameObjects(TeamModel teamModel)
    {
        List<GameObject> objList = teamModel == BoardManager.m_CurrentTeam1Model ? m_Team1GameObjects : m_Team2GameObjects;

        if (objList.Count > teamModel.m_PlayerModelList.Count)
        {
            for (int playerModelIndex = teamModel.m_PlayerModelList.Count; playerModelIndex < objList.Count; playerModelIndex++)
            {
                m_ObjToPlayerGameObj.Remove(objList[playerModelIndex]);
                Object.Destroy(objList[playerModelIndex]);
            }
            while (objList.Count > teamModel.m_PlayerModelList.Count)
            {
                objList.RemoveAt(teamModel.m_PlayerModelList.Count);
            }
        }
    }

    /// <summary>
    /// Recomputes the outer colour, rebuilds both preview sprites and fully resets every player of
    /// the view.
    /// </summary>
    public static void ResetTeamVisuals(TeamView a_TeamView)
    {
        TeamModel teamModel = a_TeamView.m_TeamModel;
        teamModel.m_OutterColor = GetOutterColor(teamModel);

        teamModel.ResetTeamPreviewSprite();
        UpdateTeamPreviewSprite(teamModel);
        foreach (PlayerView playerView in a_TeamView.m_PlayerViewList)
        {
            ResetPlayerVisuals(playerView.m_ObjectModel as PlayerModel);
        }
    }
    /// <summary>
    /// Asks each player object of both teams to release its name texture.
    /// </summary>
    public static void ReleaseAllPlayersTextures()
    {
        foreach (GameObject go in m_Team1GameObjects)
        {
            m_ObjToPlayerGameObj[go].ReleasePlayerNameTexture();
        }

        foreach (GameObject go in m_Team2GameObjects)
        {
            m_ObjToPlayerGameObj[go].ReleasePlayerNameTexture();
        }
    }

    /// <summary>
    /// Jersey, colour and goalkeeper-appearance changes share one restyle path. An appearance
    /// change also re-renders number and name textures when needed, then repositions them and
    /// refreshes the badges.
    /// </summary>
    public static void UpdateTeamVisuals(TeamView a_TeamView, bool changedJersey, bool changedColors, bool changedAppearance, bool changedGKApp = false)
    {
        TeamModel teamModel = a_TeamView.m_TeamModel;
        teamModel.m_OutterColor = GetOutterColor(teamModel);

        teamModel.ResetTeamPreviewSprite();
        UpdateTeamPreviewSprite(teamModel);
        foreach (PlayerView playerView in a_TeamView.m_PlayerViewList)
        {
            PlayerModel playerModel = playerView.m_ObjectModel as PlayerModel;

            if (changedJersey || changedColors || changedGKApp)
            {
                UpdatePlayerJerseyAndColors(playerModel);
            }

            if (changedAppearance)
            {
                UpdatePlayerAppearance(playerModel, true);
                SetupNumberNamePlayerGameObject(playerModel);
                playerView.m_AssociatedGameObject.GetComponentInChildren<PlayerObjectBadges>(true).SetBadges(playerView);
            }
        }
    }

    /// <summary>
    /// Besides restyling, rebuilds each player's name and number textures.
    /// </summary>
    public static void UpdateTeamColorsAndJersey(TeamView a_TeamView)
    {
        TeamModel teamModel = a_TeamView.m_TeamModel;
        teamModel.m_OutterColor = GetOutterColor(teamModel);

        teamModel.ResetTeamPreviewSprite();
        UpdateTeamPreviewSprite(teamModel);
        foreach (PlayerView playerView in a_TeamView.m_PlayerViewList)
        {
            PlayerModel playerModel = playerView.m_ObjectModel as PlayerModel;
            UpdatePlayerJerseyAndColors(playerModel);
            UpdatePlayerNameTexture(playerModel);
            UpdatePlayerNumberTextures(playerModel);
        }
    }

    /// <summary>
    /// Does not recompute the outer colour. Only previews and each player's appearance are
    /// refreshed.
    /// </summary>
    public static void UpdateTeamAppearance(TeamView a_TeamView)
    {
        TeamModel teamModel = a_TeamView.m_TeamModel;
        teamModel.ResetTeamPreviewSprite();
        UpdateTeamPreviewSprite(teamModel);
        foreach (PlayerView playerView in a_TeamView.m_PlayerViewList)
        {
            PlayerModel playerModel = playerView.m_ObjectModel as PlayerModel;

            UpdatePlayerAppearance(playerModel, true);
        }
    }

    public static void UpdateTeamNumberTextures(TeamView a_TeamView)
    {
        foreach (PlayerView playerView in a_TeamView.m_PlayerViewList)
        {
            PlayerModel playerModel = playerView.m_ObjectModel as PlayerModel;
            UpdatePlayerNumberTextures(playerModel);
        }
    }

    /// <summary>
    /// Textures are built before UpdatePlayerAppearance, which gets false so it does not rebuild
    /// them. The bib comes from the player's current view.
    /// </summary>
    public static void ResetPlayerVisuals(PlayerModel playerModel)
    {
        UpdatePlayerJerseyAndColors(playerModel);
        UpdatePlayerNumberTextures(playerModel);
        UpdatePlayerNameTexture(playerModel);
        UpdatePlayerAppearance(playerModel, false); // Don't recreate numbers and nametags, already done above
        UpdatePlayerBib(playerModel, null);
    }
    /// <summary>
    /// A view with overrideBibColor forces the bib update even when changedBib is false.
    /// </summary>
    public static void UpdatePlayerTextures(PlayerModel playermodel, bool changedName, bool changedNumber, bool changedBib, PlayerView pv = null)
    {
        if (changedName)
        {
            UpdatePlayerNameTexture(playermodel);
        }
        if (changedNumber)
        {
            UpdatePlayerNumberTextures(playermodel);
        }
        if (changedBib || (pv != null && pv.overrideBibColor))
        {
            UpdatePlayerBib(playermodel, pv);
        }
    }

    /// <summary>
    /// Precondition: the model must be registered. For an unknown model, the map lookup returns
    /// null, and the dictionary indexer throws on a null key.
    /// </summary>
    public static void UpdatePlayerJerseyAndColors(PlayerModel playerModel)
    {
        PlayerGameObject playerGameObject = m_ObjToPlayerGameObj[GetGameObjectFromPlayerModel(playerModel)];
        playerGameObject.UpdatePlayerVisualStyle(playerModel);
        playerGameObject.RefreshBodyAngleRotation();
    }
    /// <summary>
    /// With mayChangeNameNumber, compares the new appearance against currentShowingAppearance and
    /// re-renders only on a real change. Numbered to X changes IsXOAppearance, and X to O changes
    /// IsX, so both rebuild. The name tag is rebuilt on entering a name-tag appearance or when
    /// number-on-tag flips.
    /// </summary>
    public static void UpdatePlayerAppearance(PlayerModel playerModel, bool mayChangeNameNumber)
    {
        PlayerGameObject playerGameObject = m_ObjToPlayerGameObj[GetGameObjectFromPlayerModel(playerModel)];

        if (mayChangeNameNumber)
        {
            TeamModel.APPEARANCE appearance = playerModel.m_TeamModel.m_Appearance;

            // Re-create numbers and nametags
            bool willUseNumberTexture = TeamModel.IsAppearanceWithNumberTexture(appearance);
            bool isCurrentlyUsingNumberTexture = TeamModel.IsAppearanceWithNumberTexture(playerGameObject.currentShowingAppearance);
            if (willUseNumberTexture && !isCurrentlyUsingNumberTexture)
            {
                UpdatePlayerNumberTextures(playerModel);
            }
            else if (willUseNumberTexture && isCurrentlyUsingNumberTexture)
            {
                // Go through all Number-kind-of-apppearance switches to check for changes
                if (TeamModel.IsPositionAppearance(appearance) != TeamModel.IsPositionAppearance(playerGameObject.currentShowingAppearance) ||
                    TeamModel.IsXOAppearance(appearance) != TeamModel.IsXOAppearance(playerGameObject.currentShowingAppearance) ||
                    TeamModel.IsX(appearance) != TeamModel.IsX(playerGameObject.currentShowingAppearance) ||
                    TeamModel.IsO(appearance) != TeamModel.IsO(playerGameObject.currentShowingAppearance))
                {
                    UpdatePlayerNumberTextures(playerModel);
                }
            }

            if ((TeamModel.IsAppearanceWithNameTag(appearance) && (TeamModel.IsAppearanceWithNameTag(playerGameObject.currentShowingAppearance) == false)) ||
                (TeamModel.IsAppearanceWithNumberOnNameTag(appearance) != TeamModel.IsAppearanceWithNumberOnNameTag(playerGameObject.currentShowingAppearance)))
            {
                UpdatePlayerNameTexture(playerModel);
            }
        }
        playerGameObject.UpdatePlayerRenderers(playerModel);
    }

    /// <summary>
    /// Renders a brand-new name texture and hands it to the player object.
    /// </summary>
    public static void UpdatePlayerNameTexture(PlayerModel playerModel)
    {
        PlayerGameObject playerGameObject = m_ObjToPlayerGameObj[GetGameObjectFromPlayerModel(playerModel)];
        Texture2D playerNameTexture = GetPlayerNameTexture(playerModel);
        playerGameObject.UpdatePlayerNameTexture(playerNameTexture);
    }

    /// <summary>
    /// May be served from the number cache, so the same texture instance can be shared by several
    /// players.
    /// </summary>
    public static void UpdatePlayerNumberTextures(PlayerModel playerModel)
    {
        PlayerGameObject playerGameObject = m_ObjToPlayerGameObj[GetGameObjectFromPlayerModel(playerModel)];
        Texture2D playerNumberTexture, playerNumberShadowTexture;
        playerNumberTexture = GetPlayerNumberTextures(playerModel, out playerNumberShadowTexture);
        playerGameObject.UpdatePlayerNumberTexture(playerNumberTexture, playerNumberShadowTexture);
    }

    /// <summary>
    /// Without a view passed in, the player object's current view supplies any bib override.
    /// </summary>
    public static void UpdatePlayerBib(PlayerModel playerModel, PlayerView pv = null)
    {
        PlayerGameObject playerGameObject = m_ObjToPlayerGameObj[GetGameObjectFromPlayerModel(playerModel)];
        if (pv == null)
        {
            pv = playerGameObject.m_CurrentObjectView as PlayerView;
        }
        UpdatePlayerBib(playerGameObject, playerModel, pv);
    }
    /// <summary>
    /// The view's bib is used only when that view sets overrideBibColor. Otherwise the model's bib
    /// is used.
    /// </summary>
    public static void UpdatePlayerBib(PlayerGameObject playerGameObject, PlayerModel playerModel, PlayerView pv = null)
    {
        if (pv != null && pv.overrideBibColor)
        {
            playerGameObject.UpdatePlayerBib(pv.bib);
        }
        else
        {
            playerGameObject.UpdatePlayerBib(playerModel.bib);
        }
    }

    /// <summary>
    /// Builds the outfield preview first, then the goalkeeper preview.
    /// </summary>
    public static void UpdateTeamPreviewSprite(TeamModel teamModel)
    {
        UpdatePreviewSprite(teamModel, false);
        UpdatePreviewSprite(teamModel, true);
    }

    /// <summary>
    /// Renders one team preview, a shirt, triangle or rectangle model wearing the team's jersey,
    /// into a new texture and sprite stored on the team model. The old sprite reference is cleared
    /// first, so it is null if a step below throws.
    /// </summary>
    public static void UpdatePreviewSprite(TeamModel l_TeamModel, bool isGoalkeeper)
    {
        if (isGoalkeeper)
        {
            l_TeamModel.m_GoalkeeperPreviewSprite = null;
        }
        else
        {
            l_TeamModel.m_TeamPreviewSprite = null;
        }

        int textureWidth, textureHeight;
        // A 1280-pixel-wide screen gives 256 by 256, while 1024 gives 64 by 64.
        if (Screen.width > PLAYER_HQ_MIN_SCREEN_WIDTH)
        {
            textureWidth = PLAYER_PREVIEW_TEXTURE_HQ_WIDTH;
            textureHeight = PLAYER_PREVIEW_TEXTURE_HQ_HEIGHT;
        }
        else
        {
            textureWidth = PLAYER_PREVIEW_TEXTURE_LQ_WIDTH;
            textureHeight = PLAYER_PREVIEW_TEXTURE_LQ_HEIGHT;
        }

        // The render target is recreated when the screen width crosses 1024, so its size always
        // matches the Texture2D that ReadPixels copies into.
        if (s_PlayerPreviewTexture != null && (s_PlayerPreviewTexture.width != textureWidth || s_PlayerPreviewTexture.height != textureHeight))
        {
            s_PlayerPreviewTexture.Release();
            Object.Destroy(s_PlayerPreviewTexture);
            s_PlayerPreviewTexture = null;
        }
        if (s_PlayerPreviewTexture == null)
        {
             s_PlayerPreviewTexture = new RenderTexture(textureWidth, textureHeight, 32);
            s_PlayerPreviewTexture.anisoLevel = QualityDefines.defaultHiResAnisoLevel;
            s_PlayerPreviewTexture.filterMode = QualityDefines.defaultHiResFilterMode;
            s_PlayerPreviewTexture.isPowerOfTwo = true;
            s_PlayerPreviewTexture.useMipMap = false;
        }

        // A new Texture2D is made for each call and becomes the team's stored preview texture.
        Texture2D l_PlayerPreviewTexture = new Texture2D(textureWidth, textureHeight, TextureFormat.ARGB32, true);




        Camera l_Camera = GameObject.Find("PlayerPreviewCamera").GetComponent<Camera>();
        // The clear colour has alpha 0, so pixels the model does not cover come out transparent in
        // the copy.
        l_Camera.backgroundColor = new Color(0.3f, 0.3f, 0.3f, 0.0f);

        GameObject rectangleObject = GameObject.Find("PlayerPreviewModel");
        GameObject triangleObject = GameObject.Find("PlayerPreviewTriangleModel");
        GameObject shirtObject = GameObject.Find("PlayerPreviewShirtModel");


        Renderer l_TextureRenderer;

        var triangle = l_TeamModel.IsTriangleAppearance();
        var shirt = l_TeamModel.IsShirtAppearance();

        // The triangle check comes before the shirt check, so a team reporting both uses the
        // triangle model's renderer.
        if (triangle)
        {
            l_TextureRenderer = triangleObject.transform.GetComponentsInChildren<Renderer>()[0];
        }
        else if (shirt)
        {
            l_TextureRenderer = shirtObject.transform.GetComponentsInChildren<Renderer>()[0];
        }
        else
        {
            l_TextureRenderer = rectangleObject.transform.GetComponentsInChildren<Renderer>()[0];
        }

        // Only the chosen preview model is active during the render, so the camera sees just that
        // model.
        rectangleObject.SetActive(!triangle && !shirt);
        triangleObject.SetActive(triangle);
        shirtObject.SetActive(shirt);

        l_TextureRenderer.enabled = true;

        // Goalkeeper previews use the goalkeeper jersey style and the goalkeeper colours.
        var l_JerseyStyle = isGoalkeeper ? l_TeamModel.m_GKJerseyStyle : l_TeamModel.m_JerseyStyle;
        var c3 = isGoalkeeper ? l_TeamModel.m_GKColor3 : l_TeamModel.m_Color3;
        var c1 = isGoalkeeper ? l_TeamModel.m_GKColor1 : l_TeamModel.m_Color1;
        var jerseyStyleIndex = (int) l_JerseyStyle;
        // Both texture arrays are indexed by the jersey style's integer value, so each group needs
        // an entry at every style index.
        AppearanceGroup appGroup = m_AppearanceToGroup[l_TeamModel.m_Appearance];
        var firstTex = appGroup.firstLayerTextures[jerseyStyleIndex];
        var secondTex = appGroup.secondLayerTextures[jerseyStyleIndex];

        Material l_PreviewMaterial = l_TextureRenderer.materials[0];
        // The shader comes from the appearance group, chosen by the jersey's shader type.
        l_PreviewMaterial.shader = appGroup.GetShaderByType(m_JerseyToData[l_JerseyStyle].shaderType, true);
        l_PreviewMaterial.SetColor("_BGColor", c3);
        l_PreviewMaterial.SetColor("_Tex1Color", c1);
        l_PreviewMaterial.SetColor("_Tex2Color", isGoalkeeper ? l_TeamModel.m_GKColor2 : l_TeamModel.m_Color2);
        l_PreviewMaterial.SetColor("_OutterColor", isGoalkeeper ? GetGKOutterColor(l_TeamModel) : l_TeamModel.m_OutterColor);
        l_PreviewMaterial.SetTexture("_Tex1", firstTex);

        // Shirt shaders use different property names. A missing second layer falls back to the
        // transparent texture, and number, shadow and bib slots are blanked.
        if (shirt)
        {
            l_PreviewMaterial.SetTexture("_Tex2", secondTex == null ? m_TransparentTexture : secondTex);
            l_PreviewMaterial.SetTexture("_NumTex", m_TransparentTexture);
            l_PreviewMaterial.SetTexture("_ShadowNumTex", m_TransparentTexture);
            l_PreviewMaterial.SetTexture("_BibTex", m_TransparentTexture);
            l_PreviewMaterial.SetColor("_BibColor", Color.white);
        }
        else
        {
            l_PreviewMaterial.SetTexture("_TexFaixa2", secondTex);
            l_PreviewMaterial.SetTexture("_TexBib", m_TransparentTexture);
            l_PreviewMaterial.SetColor("_BibColor", Color.white);
        }

        // Same render, detach and ReadPixels sequence as the other textures, with the target
        // active until the copy.
        RenderTexture.active = s_PlayerPreviewTexture;
        l_Camera.targetTexture = s_PlayerPreviewTexture;
        l_Camera.Render();
        l_Camera.targetTexture = null;
        //transform the render texture in 
        l_PlayerPreviewTexture.ReadPixels(new Rect(0, 0, textureWidth, textureHeight), 0, 0);
        l_PlayerPreviewTexture.Apply();

        // Reset the active render texture
        RenderTexture.active = null;

        // After the copy, the preview renderer is hidden again and the stored texture gets
        // medium-quality filtering.
        l_TextureRenderer.enabled = false;
        l_PlayerPreviewTexture.filterMode = QualityDefines.defaultMedResFilterMode;
        l_PlayerPreviewTexture.anisoLevel = QualityDefines.defaultMedResAnisoLevel;

        
        if (isGoalkeeper)
        {
            l_TeamModel.m_GoalkeeperPreviewTexture = l_PlayerPreviewTexture;
            // The sprite covers the whole texture, with its pivot at the centre.
            l_TeamModel.m_GoalkeeperPreviewSprite = Sprite.Create(l_PlayerPreviewTexture, new Rect(0f, 0f, textureWidth, textureHeight), new Vector2(0.5f, 0.5f));
        }
        else
        {
            l_TeamModel.m_TeamPreviewTexture = l_PlayerPreviewTexture;
            l_TeamModel.m_TeamPreviewSprite = Sprite.Create(l_PlayerPreviewTexture, new Rect(0f, 0f, textureWidth, textureHeight), new Vector2(0.5f, 0.5f));
        }

        // All three preview models are switched back on after the render.
        rectangleObject.SetActive(true);
        triangleObject.SetActive(true);
        shirtObject.SetActive(true);
    }

    /// <summary>
    /// Refreshes renderers first, then repositions the number and name objects for the player's
    /// team.
    /// </summary>
    public static void SetupNumberNamePlayerGameObject(PlayerModel playerModel)
    {
        PlayerGameObject playerGameObject = m_ObjToPlayerGameObj[GetGameObjectFromPlayerModel(playerModel)];
        playerGameObject.UpdatePlayerRenderers(playerModel);
        playerGameObject.RepositionObjects(playerModel.m_TeamModel);
    }

    /// <summary>
    /// Views without an associated object are skipped, so no map lookup happens with a null key.
    /// </summary>
    public static void ShowPlayerName(PlayerView playerView)
    {
        if (playerView.m_AssociatedGameObject != null)
        {
            m_ObjToPlayerGameObj[playerView.m_AssociatedGameObject].TogglePlayerNameObject(true);
        }
    }

    public static void HidePlayerName(PlayerView playerView)
    {
        if (playerView.m_AssociatedGameObject != null)
        {
            m_ObjToPlayerGameObj[playerView.m_AssociatedGameObject].TogglePlayerNameObject(false);
        }
    }

    /// <summary>
    /// Clones the item prefab. A custom item's texture goes onto the root renderer's material. The
    /// clone is scaled by ItemScale, hidden, listed and registered under the item's model.
    /// </summary>
    public GameObject AddItemGameObject(ItemView a_ObjectView)
    { 
        GameObject l_GameObject = null;
        l_GameObject = Object.Instantiate(a_ObjectView.objectPrefab) as GameObject;

        if (a_ObjectView.m_ObjectType == OBJECT_TYPE.CUSTOM_ITEM)
        {
          l_GameObject.GetComponent<Renderer>().material.mainTexture = a_ObjectView.customProp.itemTexture;
        }
        l_GameObject.transform.parent = view2DContainer.transform;
        UpdateObjectScale(l_GameObject, true, false);

        if (l_GameObject != null)
        {
            ShowGameObject(l_GameObject, false);
            m_ItemsGameObjects.Add(l_GameObject);
            m_ObjectModelToObject.Add(a_ObjectView.m_ObjectModel, l_GameObject);
        }
        return l_GameObject;
    }
    /// <summary>
    /// The text object is not scaled. It is registered under the text view itself rather than a
    /// model.
    /// </summary>
    public GameObject AddTextGameObject(TextView a_ObjectView)
    {
        GameObject l_GameObject = null;
        l_GameObject = Object.Instantiate(a_ObjectView.textObjectPrefab) as GameObject;
        l_GameObject.transform.parent = view2DContainer.transform;

        if (l_GameObject != null)
        {
            ShowGameObject(l_GameObject, false);
            m_TextGameObjects.Add(l_GameObject);
            m_ObjectModelToObject.Add(a_ObjectView, l_GameObject);
        }
        return l_GameObject;
    }

    /// <summary>
    /// Works for any registered key type, and returns null for a key that is not registered.
    /// </summary>
    public static GameObject GetGameObjectFromPlayerModel(ObjectModel a_ObjectModel)
    {
        return (GameObject)m_ObjectModelToObject[a_ObjectModel];
    }

    /// <summary>
    /// For a registered model, removes it from both maps and from the team list chosen by isTeam1,
    /// then destroys the object. List.Remove returns false when the object is not in that list.
    /// </summary>
    public static void RemoveGameObjectOfPlayerModel(ObjectModel a_Model, bool isTeam1)
    {
        var go = GetGameObjectFromPlayerModel(a_Model);
        if (go != null)
        {
            List<GameObject> l_GameObjectVector = isTeam1 ? m_Team1GameObjects : m_Team2GameObjects;
            m_ObjectModelToObject.Remove(a_Model);
            m_ObjToPlayerGameObj.Remove(go);
            try
            {
                l_GameObjectVector.Remove(go);
            }
            catch
            {
            }

            Object.Destroy(go);
        }
    }

    public static List<GameObject> GetItemsGameObjects()
    {
        return m_ItemsGameObjects;
    }

    /// <summary>
    /// Returns null when the model has no object or the object has no ObjectGameObject.
    /// </summary>
    public static ObjectView GetAssociatedObjectView(ObjectModel a_ObjectModel)
    {
        ObjectView l_ObjectViewRet = null;
        GameObject l_GO = GetGameObjectFromPlayerModel(a_ObjectModel);
        if (l_GO != null)
        {
            ObjectGameObject l_ObjectGameObject = l_GO.GetComponentInChildren<ObjectGameObject>();
            if (l_ObjectGameObject != null)
            {
                l_ObjectViewRet = l_ObjectGameObject.m_CurrentObjectView;
            }
        }
        return l_ObjectViewRet;
    }

    /// <summary>
    /// Only the team's second colour affects the result.
    /// </summary>
    public static Color GetOutterColor(TeamModel a_TeamModel)
    {
        return GetOutterColor(a_TeamModel.m_Color1, a_TeamModel.m_Color2, a_TeamModel.m_Color3);
    }

    public static Color GetGKOutterColor(TeamModel a_TeamModel)
    {
        return GetOutterColor(a_TeamModel.m_GKColor1, a_TeamModel.m_GKColor2, a_TeamModel.m_GKColor3);
    }
    /// <summary>
    /// A dark second colour gets a white outline, and anything else gets black. For example, grey
    /// (0.2, 0.2, 0.2) gives 0.2 and white, pure red gives 0.30 and white, and pure green gives
    /// 0.59 and black.
    /// </summary>
    public static Color GetOutterColor(Color a_Color1, Color a_Color2, Color a_Color3)
    {
        return GetBrightness(a_Color2) < 0.35f ? Color.white : Color.black;
    }

    /// <summary>
    /// Weighted luma with weights summing to 1, so channels in 0 to 1 give 0 to 1. White (1, 1, 1)
    /// gives 1.0.
    /// </summary>
    public static float GetBrightness(Color a_Color)
    {
        return (.30f * a_Color.r) + (.59f * a_Color.g) + (.11f * a_Color.b);
    }
}
