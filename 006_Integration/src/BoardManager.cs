using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Collections;
using System.Linq;

public class BoardManager
{
    public enum SPORTID
    {
        SOCCER = 0,
        SOCIETY_SOCCER,
        HANDBALL,
        BASKETBALL,
        FUTSAL,
        ICE_HOCKEY,
        INLINE_HOCKEY,
        RUGBY,
        VOLLEY,
        NUM_OF_SPORTS
    };

    public static SPORTID m_CurrentSport = SPORTID.SOCCER;

    public static class Sport
    {
        public const SPORTID Basketball = SPORTID.BASKETBALL;
    }

    public enum APPLY_SCALE_TO
    {
        all = 0,
        team1,
        items,
        team2
    };

    public enum BOARDMANAGER_STATE
    {
        MOVE_MODE = 0,
        DRAGGING,
        INK,
        INK_ERASE,
        FAST_MODE1,
        FAST_MODE2,
        CAMERA_NAVIGATION,
        LOADING,
        DIALOG,
        TEXT_MODE,
        // The mode in which a press on an object drags it.
        COLOR_MODE = MOVE_MODE
    };

    public delegate void BoardManagerModeChangedHandler(BoardManagerModeChangedArgs args);

    public delegate void ProjectSavedCallback(bool success);
    public delegate void ProjectOpenedCallback(bool success);
    private static BOARDMANAGER_STATE m_BoardManagerStateBeforeDialog;

    public static int[] NUMBER_OF_PLAYERS_BY_SPORT;
    public static int m_LastOpenedBoardIndex = 0;
    public static bool m_LastOpenedBoardIsAnimated = false;

    public static GameObject m_DraggingObject;
    public static SelectableObjectBehaviour m_DraggingSelectableObjectReference;
    public static bool m_DraggingObjectOnUI = false;
    public static ObjectView m_DraggingObjectView;
    public static Vector2 m_DraggingObjectInitialDeltaFromCenter = Vector2.zero;
    public static CameraNavigation m_CameraNavigation;
    public static Vector3 m_MultipleObjectsTotalDrag = (Vector3)Vector2.zero;
    private static BOARDMANAGER_STATE m_DraggingStateBefore;

    //Stored to be used on initial modal
    private static TeamModel m_InitialTeam1Model = null;
    private static TeamModel m_InitialTeam2Model = null;

    //Current team models being used on CURRENT SELECTED SPORT.
    public static TeamModel m_CurrentTeam1Model = null;
    public static TeamModel m_CurrentTeam2Model = null;
    public static List<BoardView> m_BoardViewList = null;
    public static List<BoardView> m_AnimationBoardViewList = null;
    public static BoardView m_CurrentBoardView = null;
    public static GameObjectManager m_GameObjectManager = null;
    public static bool m_CurrentFileEdited = true;

    public static int m_CurrentBoardIndex = -1;
    public static int m_CurrentAnimationBoardIndex = -1;
    public static string m_CurrentBoardFile = null;
    public static int m_CurrentProjectTPediaId = -1;
    public static string m_CurrentProjectTPediaBundleId = null;

    private static int THUMB_WIDTH = 256;
    private static int THUMB_HEIGHT = 160;
    private static int curThumbWidth;
    private static int curThumbHeight;
    private static int BOARD_IMAGE_WIDTH = 512;
    private static int BOARD_IMAGE_HEIGHT = 320;
    public const bool THUMB_WITH_MIPMAP = true;
    public const float THUMB_MIPMAP_BIAS = -0.5f;

    public class TPCamera
    {
        public int cameraIndex;
        public bool perspective;
        public bool reverse;

        public Vector3 GetRotation()
        {
            if (!perspective)
                return SportsPositions.CamerasRotation[cameraIndex];
            else
            {
                if (!reverse)
                    return SportsPositions.CamerasRotationPerspective[cameraIndex];
                else
                    return SportsPositions.CamerasRotationPerspectiveInv[cameraIndex];
            }
        }
        public float GetFar()
        {
            if (!perspective)
                return SportsPositions.CameraFar[cameraIndex];
            else
            {
                if (!reverse)
                    return SportsPositions.CameraFarPerspective[cameraIndex];
                else
                    return SportsPositions.CameraFarPerspectiveInv[cameraIndex];
            }
        }
        public Vector3 GetPosition()
        {
            bool is43 = !Main.isFieldScaleForNot43;
            if (BoardManager.m_CurrentBoardView.m_FieldModel.IsNewPhotoBoard())
            {
                if (!is43)
                {
                    if (!perspective)
                        return SportsPositions.PhotoCamerasPositions169[cameraIndex];
                    else
                    {
                        if (!reverse)
                            return SportsPositions.CamerasPositions169Perspective[cameraIndex];
                        else
                            return SportsPositions.CamerasPositions169PerspectiveInv[cameraIndex];
                    }
                }
                else
                {
                    if (!perspective)
                        return SportsPositions.PhotoCamerasPositions43[cameraIndex];
                    else
                    {
                        if (!reverse)
                            return SportsPositions.CamerasPositions43Perspective[cameraIndex];
                        else
                            return SportsPositions.CamerasPositions43PerspectiveInv[cameraIndex];
                    }
                }
            }
            else
            {
                if (!is43)
                {
                    if (!perspective)
                        return SportsPositions.CamerasPositions169[cameraIndex];
                    else
                    {
                        if (!reverse)
                            return SportsPositions.CamerasPositions169Perspective[cameraIndex];
                        else
                            return SportsPositions.CamerasPositions169PerspectiveInv[cameraIndex];
                    }
                }
                else
                {
                    if (!perspective)
                        return SportsPositions.CamerasPositions43[cameraIndex];
                    else
                    {
                        if (!reverse)
                            return SportsPositions.CamerasPositions43Perspective[cameraIndex];
                        else
                            return SportsPositions.CamerasPositions43PerspectiveInv[cameraIndex];
                    }
                }
            }
        }

        public Vector3 GetPlayerRotation()
        {
            if (!perspective)
                return SportsPositions.CameraPlayerRotation[cameraIndex];
            else
            {
                if (!reverse)
                    return SportsPositions.CameraPlayerRotation[cameraIndex];
                else
                    return SportsPositions.CameraPlayerRotationInv[cameraIndex];
            }
        }
        public Vector3 GetObjectRotation()
        {
            if (!perspective)
                return SportsPositions.CameraObjectsRotation[cameraIndex];
            else
            {
                if (!reverse)
                    return SportsPositions.CameraObjectsRotation[cameraIndex];
                else
                    return SportsPositions.CameraObjectsRotationInv[cameraIndex];
            }
        }
        public Vector3 GetTextRotation()
        {
            if (!perspective)
                return SportsPositions.CameraTextRotation[cameraIndex];
            else
            {
                if (!reverse)
                    return SportsPositions.CameraTextRotation[cameraIndex];
                else
                    return SportsPositions.CameraTextRotation[cameraIndex];
            }
        }
        public float GetFov()
        {
            if (Main.isFieldScaleForNot43)
            {
                if (!perspective)
                    return SportsPositions.CameraFov169[cameraIndex];
                else
                {
                    if (!reverse)
                        return SportsPositions.CameraFov169Perspective[cameraIndex];
                    else
                        return SportsPositions.CameraFov169PerspectiveInv[cameraIndex];
                }
            }
            else
            {
                if (!perspective)
                    return SportsPositions.CameraFov43[cameraIndex];
                else
                {
                    if (!reverse)
                        return SportsPositions.CameraFov43Perspective[cameraIndex];
                    else
                        return SportsPositions.CameraFov43PerspectiveInv[cameraIndex];
                }
            }
        }
        public string GetThumbCameraName(bool validateIndex = false)
        {

            int l_CamIndex = validateIndex ? ValidateCameraIndex(cameraIndex) : cameraIndex;
            bool is43 = !Main.isFieldScaleForNot43;
            if (BoardManager.m_CurrentBoardView.m_FieldModel.IsNewPhotoBoard())
            {
                if (is43)
                {
                    if (!perspective)
                        return SportsPositions.PhotoCameraThumbs43[l_CamIndex];
                    else
                    {
                        if (!reverse)
                            return SportsPositions.PhotoCameraThumbs169Perspective[l_CamIndex];
                        else
                            return SportsPositions.PhotoCameraThumbs169PerspectiveInv[l_CamIndex];
                    }
                }
                else
                {
                    if (!perspective)
                        return SportsPositions.PhotoCameraThumbs169[l_CamIndex];
                    else
                    {
                        if (!reverse)
                            return SportsPositions.PhotoCameraThumbs43Perspective[l_CamIndex];
                        else
                            return SportsPositions.PhotoCameraThumbs43PerspectiveInv[l_CamIndex];
                    }
                }
            }
            else
            {
                if (!is43)
                {
                    if (!perspective)
                        return SportsPositions.CameraThumbs[l_CamIndex];
                    else
                    {
                        if (!reverse)
                            return SportsPositions.CameraThumbs169Perspective[l_CamIndex];
                        else
                            return SportsPositions.CameraThumbs169PerspectiveInv[l_CamIndex];
                    }
                }
                else
                {
                    if (!perspective)
                        return SportsPositions.CameraThumbs[l_CamIndex];
                    else
                    {
                        if (!reverse)
                            return SportsPositions.CameraThumbs43Perspective[l_CamIndex];
                        else
                            return SportsPositions.CameraThumbs43PerspectiveInv[l_CamIndex];
                    }
                }
            }
        }
        public int GetRotationAngle()
        {
            if (!perspective)
                return SportsPositions.CameraTextAngle[cameraIndex];
            else
            {
                if (!reverse)
                    return SportsPositions.CameraTextAnglePerspective[cameraIndex];
                else
                    return SportsPositions.CameraTextAnglePerspectiveInv[cameraIndex];
            }
        }
    }

    public static TPCamera lastGlobalCamera = new TPCamera();

    //Threading.
    public static bool holdThumb = false;

    //Thumbnail render texture.
    private static RenderTexture m_ThumbnailRenderTexture;
    private static Camera m_ThumCamera;

    //Manager events.
    public static BoardManagerModeChangedHandler OnBoardManagerModeChanged;

    //Collider details.
    public static float m_ColliderX;
    public static float m_ColliderWidth;
    public static float m_ColliderY;
    public static float m_ColliderHeight;
    public static Rect m_ColliderBounds;
    public static Bounds m_LastColliderBounds;

    //Taxonomy.
    public static TaxonomyManager m_TaxonomyManager = null;

    public static int act_refcount = 0;
    public static bool act_visible = false;
    private static string lastText = "";

    public static BOARDMANAGER_STATE m_BoardManagerState
    {
        get;
        private set;
    }
    public static BOARDMANAGER_STATE m_PreviousBoardManagerState
    {
        get;
        private set;
    }




    //Return the field collider position.
    public static Collider Field2DCollider
    {
        get
        {
            return FieldController.GetFieldGameObject().GetComponent<BoxCollider>();
        }
    }

    public BoardManager()
    {
        m_ColliderX = FieldController.GetFieldGameObject().GetComponent<Collider>().bounds.min.x + FileManagerSettings.DELTA_COLLIDER_SIZE_X / 2;
        m_ColliderWidth = FieldController.GetFieldGameObject().GetComponent<Collider>().bounds.size.x - FileManagerSettings.DELTA_COLLIDER_SIZE_X;
        m_ColliderY = FieldController.GetFieldGameObject().GetComponent<Collider>().bounds.max.y - FileManagerSettings.DELTA_COLLIDER_SIZE_Y / 2;
        m_ColliderHeight = FieldController.GetFieldGameObject().GetComponent<Collider>().bounds.size.y - FileManagerSettings.DELTA_COLLIDER_SIZE_Y;
        m_ColliderBounds = Rect.MinMaxRect(m_ColliderX, m_ColliderY - m_ColliderHeight, m_ColliderX + m_ColliderWidth, m_ColliderY);

        //Create a thumbnail render texture.
        if (UIUtils.IsCapableiOSDevice())
        {
            curThumbWidth = THUMB_WIDTH;
            curThumbHeight = THUMB_HEIGHT;
        }
        else
        {
            curThumbWidth = THUMB_WIDTH / 2;
            curThumbHeight = THUMB_HEIGHT / 2;
        }

        m_ThumbnailRenderTexture = new RenderTexture(curThumbWidth, curThumbHeight, 24);

        NUMBER_OF_PLAYERS_BY_SPORT = new int[] { 11, 7, 7, 5, 5, 6, 6, 15, 6 };

        //Navigation Camera.
        m_CameraNavigation = new CameraNavigation();
        m_CameraNavigation.SetMainCamera(Camera.main);

        m_BoardManagerState = BOARDMANAGER_STATE.MOVE_MODE;

        m_BoardViewList = new List<BoardView>();
        m_AnimationBoardViewList = new List<BoardView>();

        // Cria um objeto inicial com os times default.
        m_InitialTeam1Model = StoredTeamsManager.GetCopyOfDefaultTeam();
        m_InitialTeam2Model = StoredTeamsManager.GetCopyOfOppDefaultTeam();

        // Caso os times salvos estiverem nulos. Cria teams dummies.
        if (m_InitialTeam1Model == null)
        {
            m_InitialTeam1Model = TeamModel.GenerateDummyTeam(true);
            m_InitialTeam1Model.m_TeamGuid = System.Guid.NewGuid();
            m_InitialTeam1Model.m_LastModified = Main.Instance.GetEpochTime();
            TeamModelSort.ResetOrder(m_InitialTeam1Model);
        }
        else
        {
            m_InitialTeam1Model.LoadPlayersPictures();
        }
        if (m_InitialTeam2Model == null)
        {
            m_InitialTeam2Model = TeamModel.GenerateDummyTeam(false);
            m_InitialTeam2Model.m_TeamGuid = System.Guid.NewGuid();
            m_InitialTeam2Model.m_LastModified = Main.Instance.GetEpochTime();
            TeamModelSort.ResetOrder(m_InitialTeam2Model);
        }
        else
        {
            m_InitialTeam2Model.LoadPlayersPictures();
        }
        m_CurrentTeam1Model = m_InitialTeam1Model;
        m_CurrentTeam2Model = m_InitialTeam2Model;

        // Create game object manager.
        m_GameObjectManager = new GameObjectManager();

        //Create game objects from team models.
        m_GameObjectManager.CreateGameObjectsFromTeamModels(m_CurrentTeam1Model, m_CurrentTeam2Model);

        m_TaxonomyManager = new TaxonomyManager();

        //Create project with empty boards.
        CreateEmptyInitialProject();

        SetEdited(false);
    }

    //Create a project with nothing on it.
    void CreateEmptyInitialProject()
    {
        //Create a regular and an animated board.
        BoardView l_RegularBoardView = new RegularBoardView(m_InitialTeam1Model, m_InitialTeam2Model);
        BoardManager.AddBoardView(l_RegularBoardView);
        BoardManager.AddBoardView(BoardManager.CreateBoardViewFromBoardView(l_RegularBoardView, true, true, false, false, false));

        AnimatedBoardView l_AnimatedBoardView = new AnimatedBoardView(m_InitialTeam1Model, m_InitialTeam2Model);
        BoardManager.AddAnimationBoardView(l_AnimatedBoardView);

        AnimatedBoardView l_ClonedAnimatedBoardView = AnimatedBoardManager.CloneAnimatedBoard(l_AnimatedBoardView, false);
        BoardManager.SelectBoard(1);
        l_ClonedAnimatedBoardView.UpdateThumbnail();

    }


    //Set the team model for all board views.
    public static void SetTeamModels(TeamModel a_TeamModel1, TeamModel a_TeamModel2)
    {
        if (m_CurrentTeam1Model != null)
        {
            m_CurrentTeam1Model.SetLogo(null);
        }
        if (m_CurrentTeam2Model != null)
        {
            m_CurrentTeam2Model.SetLogo(null);
        }

        //Destroy player models.
        for (int i = 0; i < m_CurrentTeam1Model.m_PlayerModelList.Count; i++)
        {
            m_CurrentTeam1Model.m_PlayerModelList[i].DestroyPhoto();
        }
        m_CurrentTeam1Model.m_PlayerModelList.Clear();

        for (int i = 0; i < m_CurrentTeam2Model.m_PlayerModelList.Count; i++)
        {
            m_CurrentTeam2Model.m_PlayerModelList[i].DestroyPhoto();
        }
        m_CurrentTeam2Model.m_PlayerModelList.Clear();


        m_CurrentTeam1Model = null;
        m_CurrentTeam2Model = null;

        //Seta os novos times.
        m_CurrentTeam1Model = a_TeamModel1;
        m_CurrentTeam2Model = a_TeamModel2;

        // Atualiza os logos dos times na main toolbar.
        UIMaster.Instance.mainButtons.SetTeamLogos();

        m_CurrentTeam1Model.LoadPlayersPictures();
        m_CurrentTeam2Model.LoadPlayersPictures();

        //Destroi o GameObjectManager e recriar os times.
        m_GameObjectManager.ResetGameObjectsFromTeamModels(a_TeamModel1, a_TeamModel2);
    }

    public static int AddBoardView(BoardView l_NewBoardView)
    {
        m_BoardViewList.Add(l_NewBoardView);
        SetEdited(true);
        return m_BoardViewList.Count - 1;
    }
    public static int AddAnimationBoardView(BoardView a_AnimationBoard)
    {
        m_AnimationBoardViewList.Add(a_AnimationBoard);
        return m_AnimationBoardViewList.Count - 1;
    }

    public static void SwapBoardViews(int fromIndex, int toIndex, bool isAnimated)
    {
        if (isAnimated)
            m_AnimationBoardViewList.Swap(fromIndex, toIndex);
        else
            m_BoardViewList.Swap(fromIndex, toIndex);
    }
    public static void MoveBoardView(int fromIndex, int toIndex, bool isAnimated)
    {
        if (isAnimated)
            m_AnimationBoardViewList.Move(fromIndex, toIndex);
        else
            m_BoardViewList.Move(fromIndex, toIndex);
    }

    //Return the copy of a board view.
    public static BoardView CreateBoardViewFromBoardView(BoardView a_OriginalBoard, bool a_CopyTeam1, bool a_CopyTeam2, bool a_CopyItems, bool a_CopyInk, bool a_CopyText, bool a_GenerateName = false)
    {
        //Create a new board view.
        BoardView l_BoardView = new RegularBoardView(a_OriginalBoard.m_TeamView1.m_TeamModel, a_OriginalBoard.m_TeamView2.m_TeamModel);
        if (a_GenerateName)
        {
            l_BoardView.m_BoardName = GetBoardCopyName(a_OriginalBoard, m_BoardViewList);
        }
        //Copy camera.
        l_BoardView.m_Camera.cameraIndex = a_OriginalBoard.m_Camera.cameraIndex;
        l_BoardView.m_Camera.perspective = a_OriginalBoard.m_Camera.perspective;
        l_BoardView.m_Camera.reverse = a_OriginalBoard.m_Camera.reverse;

        //Copy comment.
        l_BoardView.m_BoardComments = a_OriginalBoard.m_BoardComments;

        //Copy new photo
        l_BoardView.m_FieldModel.isNewPhotoColider = a_OriginalBoard.m_FieldModel.isNewPhotoColider;

        //Copy notes.
        l_BoardView.m_NotesPlayers = a_OriginalBoard.m_NotesPlayers;
        l_BoardView.m_FC1 = a_OriginalBoard.m_FC1;
        l_BoardView.m_FC2 = a_OriginalBoard.m_FC2;
        l_BoardView.m_FC3 = a_OriginalBoard.m_FC3;
        l_BoardView.m_FC4 = a_OriginalBoard.m_FC4;
        l_BoardView.m_NotesSpace = a_OriginalBoard.m_NotesSpace;
        l_BoardView.m_NotesIntensity = a_OriginalBoard.m_NotesIntensity;
        l_BoardView.m_NotesTime = a_OriginalBoard.m_NotesTime;
        l_BoardView.m_NotesRest = a_OriginalBoard.m_NotesRest;
        l_BoardView.m_NotesRepetition = a_OriginalBoard.m_NotesRepetition;

        //Copy field photo.
        l_BoardView.m_FieldModel.fieldPhotoTextureBytes = a_OriginalBoard.m_FieldModel.fieldPhotoTextureBytes;
        l_BoardView.m_FieldModel.fieldPhotoBGIsBlack = a_OriginalBoard.m_FieldModel.fieldPhotoBGIsBlack;
        l_BoardView.m_FieldModel.photoBGColor = a_OriginalBoard.m_FieldModel.photoBGColor;
        l_BoardView.m_FieldModel.ChangeFieldTexture(a_OriginalBoard.m_FieldModel.currentTexture);
        l_BoardView.m_FieldModel.SetBlackAndWhite(a_OriginalBoard.m_FieldModel.isBlackWhite);

        //Copy field.
        if (a_CopyTeam1)
            a_OriginalBoard.m_TeamView1.CopyTeamViewTo(l_BoardView.m_TeamView1);
        if (a_CopyTeam2)
            a_OriginalBoard.m_TeamView2.CopyTeamViewTo(l_BoardView.m_TeamView2);
        if (a_CopyItems)
            a_OriginalBoard.CopyItems(l_BoardView);
        if (a_CopyText)
            a_OriginalBoard.CopyText(l_BoardView);

        if (a_CopyInk)
        {
            l_BoardView.m_InkOverlay.Ink = (TaldeLin.Prancheta.TPInk.Ink)a_OriginalBoard.m_InkOverlay.Ink.Clone();
            FileOpenManager.RestoreAssociations(l_BoardView);
        }

        a_OriginalBoard.CopyConnectors(l_BoardView);
        a_OriginalBoard.CopyTrails(l_BoardView);

        if (a_OriginalBoard.m_ActiveTaxonomyIndexes != null)
        {
            var l_Length = a_OriginalBoard.m_ActiveTaxonomyIndexes.Length;
            var l_Temp = new int[l_Length];
            a_OriginalBoard.m_ActiveTaxonomyIndexes.CopyTo(l_Temp, 0);
            l_BoardView.m_ActiveTaxonomyIndexes = l_Temp;
        }

        a_OriginalBoard.CopyGodfingers(l_BoardView);
        return l_BoardView;
    }

    public static void RefreshCurrentBoard()
    {
        if (m_CurrentBoardView is AnimatedBoardView)
            SelectAnimationBoard(m_CurrentBoardView);
        else
            SelectBoard(m_CurrentBoardView);
    }

    //Select a board view to be edited.
    public static bool SelectBoard(int index)
    {
        //Create a reference to the new board.
        if (index == 0)
        {
            //The first board view stores the current staus, so we never edit him directly, instead create a copy of it.
            BoardView l_DefaultBoardView = BoardManager.CreateBoardViewFromBoardView(m_BoardViewList[0], true, true, false, false, false);
            BoardManager.AddBoardView(l_DefaultBoardView);
            SelectBoard(l_DefaultBoardView);
        }
        else if (index < m_BoardViewList.Count)
        {
            BoardView l_PreviousBoardView = m_CurrentBoardView;

            m_CurrentBoardIndex = index;
            m_CurrentBoardView = m_BoardViewList[index];

            m_CurrentAnimationBoardIndex = -1;

            m_CurrentBoardView.m_FieldModel.ChangeFieldTexture(m_CurrentBoardView.m_FieldModel.currentTexture);
            m_CurrentBoardView.m_FieldModel.SetBlackAndWhite(m_CurrentBoardView.m_FieldModel.isBlackWhite);

            if (m_BoardManagerState == BOARDMANAGER_STATE.FAST_MODE1 || m_BoardManagerState == BOARDMANAGER_STATE.FAST_MODE2)
            {
                ChangeMode(BOARDMANAGER_STATE.MOVE_MODE);
            }
            else if (m_BoardManagerState == BOARDMANAGER_STATE.INK_ERASE)
            {
                ChangeMode(BOARDMANAGER_STATE.INK);
            }
            else
            {
                ChangeMode(m_BoardManagerState);
            }

            SelectBoardUpdateGameObjects(l_PreviousBoardView);

            if (BoardManager.m_CurrentBoardView.m_ThumbnailImage == null)
                m_CurrentBoardView.UpdateThumbnail();

            ChangeCamera(m_CurrentBoardView.m_Camera.cameraIndex, m_CurrentBoardView.m_Camera.perspective, m_CurrentBoardView.m_Camera.reverse);

            m_CurrentBoardView.OnSelected();
        }
        else
        {
            //Board index is bigger then the list size.
            return false;
        }

        //Delete all unused assets from RAM.
        Resources.UnloadUnusedAssets();

        return true;
    }
    public static bool SelectBoard(BoardView a_BoardView)
    {
        int l_Index = m_BoardViewList.IndexOf(a_BoardView);

        if (l_Index == -1)
            return false;

        return SelectBoard(l_Index);
    }

    //Select a animation to be edited.
    public static bool SelectAnimationBoard(int index)
    {
        return SelectAnimationBoard(index, 0);
    }

    static bool SelectAnimationBoard(int index, int frame)
    {
        ToolbarController.Instance.CloseToolbars();

        if (index == 0)
        {
            //Board view structure is created before player objects.
            SelectAnimationBoard(AddAnimationBoardView(new AnimatedBoardView(m_CurrentTeam1Model, m_CurrentTeam2Model)));
        }
        else
        {
            BoardView l_PreviousBoard = m_CurrentBoardView;

            m_CurrentAnimationBoardIndex = index;
            m_CurrentBoardView = m_AnimationBoardViewList[index];
            m_CurrentBoardView.OnSelected();

            //Not longer a regular board.
            m_CurrentBoardIndex = -1;

            m_CurrentBoardView.m_FieldModel.ChangeFieldTexture(m_CurrentBoardView.m_FieldModel.currentTexture);
            m_CurrentBoardView.m_FieldModel.SetBlackAndWhite(m_CurrentBoardView.m_FieldModel.isBlackWhite);

            SelectBoardUpdateGameObjects(l_PreviousBoard);

            //Set the first frame in case animation board already has frames, the selected frame should be the first one.
            ((AnimatedBoardView)m_CurrentBoardView).SelectFrame(frame);

            if (m_BoardManagerState == BOARDMANAGER_STATE.FAST_MODE1 || m_BoardManagerState == BOARDMANAGER_STATE.FAST_MODE2)
            {
                ChangeMode(BOARDMANAGER_STATE.MOVE_MODE);
            }
            else if (m_BoardManagerState == BOARDMANAGER_STATE.INK_ERASE)
            {
                ChangeMode(BOARDMANAGER_STATE.INK);
            }
            else
            {
                ChangeMode(m_BoardManagerState);
            }
            ChangeCamera(m_CurrentBoardView.m_Camera.cameraIndex, m_CurrentBoardView.m_Camera.perspective, m_CurrentBoardView.m_Camera.reverse);
        }
        return false;
    }

    public static bool SelectAnimationBoard(BoardView a_BoardView)
    {
        return SelectAnimationBoard(a_BoardView, 0);
    }

    public static bool SelectAnimationBoard(BoardView a_BoardView, int a_Frame)
    {
        int l_Index = m_AnimationBoardViewList.IndexOf(a_BoardView);

        if (l_Index == -1)
            return false;

        return SelectAnimationBoard(l_Index, a_Frame);
    }

    static void SelectBoardUpdateGameObjects(BoardView a_PreviousBoard)
    {
        //Hide player objects from previous animation.
        HideGameObjects(a_PreviousBoard);

        //Show player game objects.
        ShowGameObjects(BoardManager.m_CurrentBoardView);

        //Update connectors.
        UpdateConnectors();

        //Update GodFinger.
        UpdateFinger();
    }


    //Duplicates a board and select it.
    public static void DuplicateBoardAndSelect(BoardView a_OriginalBoard)
    {
        BoardView l_Duplicated = BoardManager.CreateBoardViewFromBoardView(
            a_OriginalBoard, true, true, true, true, true, true);
        BoardManager.AddBoardView(l_Duplicated);
        BoardManager.SelectBoard(l_Duplicated);
    }

    //Insert formation.
    public static void ApplyFormationToTeam(BoardView formationBoardView, bool isHomeTeam)
    {
        // Starts with a valid lineup.
        PlayerModel.LineupEnum expectedLineup = isHomeTeam ?
                (m_CurrentTeam1Model.IsPositionAppearance() ? PlayerModel.LineupEnum.FIRST_PHOTO : PlayerModel.LineupEnum.STARTER) :
                (m_CurrentTeam2Model.IsPositionAppearance() ? PlayerModel.LineupEnum.FIRST_PHOTO : PlayerModel.LineupEnum.STARTER);

        ArrayList remainingFormationPositions = new ArrayList();
        var currentTeamView = isHomeTeam ? m_CurrentBoardView.m_TeamView1 : m_CurrentBoardView.m_TeamView2;
        // First takes off the team from the field
        foreach (PlayerView playerView in currentTeamView.m_PlayerViewList)
        {
            if (playerView.m_InField)
                playerView.DropPlayerOutOfField(false);
        }
        foreach (PlayerView playerView in formationBoardView.m_TeamView1.m_PlayerViewList)
        {
            if (playerView.m_InField)
            {
                // If it doesn't found a valid position, the position is added to the positions that needs to be filled.
                if (!FindAndPlacePlayerInFormationPosition(currentTeamView, playerView, expectedLineup, 0))
                    remainingFormationPositions.Add(playerView);
            }
        }
        // After the valid players, the remaining positions are filled with other players, widening the lineup and the related position tolerance.
        int deltaPosition = 1;
        for (int lineupIndex = 0; lineupIndex <= 6; lineupIndex++)
        {
            for (int i = remainingFormationPositions.Count, j = 0; j < i; j++)
            {
                PlayerView playerView = (PlayerView)remainingFormationPositions[j];
                if (FindAndPlacePlayerInFormationPosition(currentTeamView, playerView, expectedLineup,
                    deltaPosition))
                {
                    remainingFormationPositions.Remove(playerView);
                    // Go back one forward to check the remaining one there.
                    i = remainingFormationPositions.Count;
                    j--;
                }
            }
            switch (lineupIndex)
            {
                case 0:
                    expectedLineup = PlayerModel.LineupEnum.STARTER;
                    deltaPosition = 10;
                    break;
                case 1:
                    expectedLineup = PlayerModel.LineupEnum.SUBS;
                    deltaPosition = 0;
                    break;
                case 2:
                    expectedLineup = PlayerModel.LineupEnum.SUBS;
                    deltaPosition = 10;
                    break;
                case 3:
                    expectedLineup = PlayerModel.LineupEnum.LAST_INDEX;
                    deltaPosition = 0;
                    break;
                case 4:
                    expectedLineup = PlayerModel.LineupEnum.LAST_INDEX;
                    deltaPosition = 1;
                    break;
                case 5:
                    expectedLineup = PlayerModel.LineupEnum.LAST_INDEX;
                    deltaPosition = 10;
                    break;
            }
        }
        BoardManager.SetEdited(true);
    }


    private static bool FindAndPlacePlayerInFormationPosition(TeamView currentTeam, PlayerView formationPosition,
        PlayerModel.LineupEnum expectedLineup, int maxPositionDelta)
    {
        PlayerModel formationPositionModel = (PlayerModel)formationPosition.m_ObjectModel;
        bool anyLineup = expectedLineup == PlayerModel.LineupEnum.LAST_INDEX;

        // GK is only present in the starters list, so if it isn't the normal flow and formationPosition is a GK, it will always return false
        if (formationPositionModel.m_Position == 0 && maxPositionDelta > 0)
            return false;
        foreach (PlayerView playerView in currentTeam.m_PlayerViewList)
        {
            PlayerModel playerModel = (PlayerModel)playerView.m_ObjectModel;
            if (anyLineup || playerModel.m_Lineup == expectedLineup)
            {
                // We just use a position out of the field
                if (!playerView.m_InField && Math.Abs(playerModel.m_Position - formationPositionModel.m_Position) <= maxPositionDelta)
                {
                    if (playerModel.m_Position != 0 || maxPositionDelta == 0)
                    {
                        // Puts the player in the same position of the formation player Y is inverted if team 2
                        float posX = currentTeam == m_CurrentBoardView.m_TeamView1 ? formationPosition.m_PositionX : -formationPosition.m_PositionX;
                        float posY = currentTeam == m_CurrentBoardView.m_TeamView1 ? formationPosition.m_PositionY : -1.0f * (formationPosition.m_PositionY - 1.3f) + 1.3f;
                        playerView.DropPlayerInField(true, posX, posY, true);
                        return true;
                    }
                }
            }
        }
        return false;
    }
    
    //This is used to find the PlayerModels that are in the positions of a formation board
    //used when the demo board is being opening and there is a demo formation board
    //the find is used to find the player that occupies the same formation position of the formation board.
    public static int FindPlayerInFormationPosition(TeamModel currentTeam, PlayerModel formationPosition, PlayerModel.LineupEnum expectedLineup, int maxPositionDelta)
    {
        bool anyLineup = expectedLineup == PlayerModel.LineupEnum.LAST_INDEX;
        if (formationPosition.m_Position == 0 && maxPositionDelta > 0)
            return -1;

        for (int i = 0; i < currentTeam.m_PlayerModelList.Count; i++)
        {
            PlayerModel playerModel = currentTeam.m_PlayerModelList[i];
            if (anyLineup || playerModel.m_Lineup == expectedLineup)
            {
                if (Math.Abs(playerModel.m_Position - formationPosition.m_Position) <= maxPositionDelta)
                {
                    if (playerModel.m_Position != 0 || maxPositionDelta == 0)
                    {
                        return i;
                    }
                }
            }
        }

        return -1;
    }

    //Delete a board view.
    public static void DeleteBoard(BoardView a_BoardView)
    {
        int index = m_BoardViewList.IndexOf(a_BoardView);
        BoardView l_PreviousBoardView = m_CurrentBoardView;

        //Never delete the default board view.
        if (index != 0)
        {
            a_BoardView.Clear();
            m_BoardViewList.Remove(a_BoardView);

            //Try select another board.
            if (m_CurrentBoardIndex == index && l_PreviousBoardView is RegularBoardView)
            {
                if (m_CurrentBoardIndex > 1)
                {
                    SelectBoard(m_CurrentBoardIndex - 1);
                }
                else
                {
                    if (m_BoardViewList.Count == 1)
                    {
                        SelectBoard(0);
                    }
                    else
                    {
                        SelectBoard(m_CurrentBoardIndex);
                    }
                }
            }
            else if (index < m_CurrentBoardIndex && l_PreviousBoardView is RegularBoardView)
            {
                m_CurrentBoardIndex--;
            }

            SetEdited(true);
        }
    }

    public static void DeleteAnimationBoard(BoardView a_BoardView)
    {
        int index = m_AnimationBoardViewList.IndexOf(a_BoardView);
        BoardView l_PreviousBoardView = m_CurrentBoardView;

        //Never delete the default board view.
        if (index != 0)
        {
            a_BoardView.Clear();
            m_AnimationBoardViewList.Remove(a_BoardView);

            //Try select another board.
            if (m_CurrentAnimationBoardIndex == index && l_PreviousBoardView is AnimatedBoardView)
            {
                if (m_CurrentAnimationBoardIndex > 1)
                {
                    SelectAnimationBoard(m_CurrentAnimationBoardIndex - 1);
                }
                else
                {
                    if (m_AnimationBoardViewList.Count == 1)
                    {
                        SelectAnimationBoard(0);
                    }
                    else
                    {
                        SelectAnimationBoard(m_CurrentAnimationBoardIndex);
                    }
                }
            }
            else if (index < m_CurrentAnimationBoardIndex && l_PreviousBoardView is AnimatedBoardView)
            {
                m_CurrentAnimationBoardIndex--;
            }

            SetEdited(true);
        }
    }


    private static void HideGameObjects(BoardView a_Board)
    {
        if (a_Board == null) return;
        // Hide item game objects.
        foreach (AnimatedObjectView l_Object in a_Board.m_TrainningItems.m_ObjectList)
        {
            l_Object.m_AssociatedGameObject.GetComponentInChildren<ObjectGameObject>().Hide();
            l_Object.m_AssociatedGameObject.transform.SetPositionZ(GameObjectManager.PLAYER_HIDDEN_Z);
        }

        // Hide text game objects.
        foreach (TextView l_Object in a_Board.m_TextObjects.textList)
        {
            l_Object.m_AssociatedGameObject.GetComponentInChildren<ObjectGameObject>().Hide();
            l_Object.m_AssociatedGameObject.transform.SetPositionZ(GameObjectManager.PLAYER_HIDDEN_Z);
        }
        //Hide ink renderer.
        a_Board.m_InkOverlay.Visible = false;

        // Deselect animation.
        if (a_Board.m_BoardType == BoardView.BOARD_TYPE.ANIMATION)
        {
            ((AnimatedBoardView)a_Board).CurrentFrame = -1;
        }
    }

    public static void RefreshPlayer2DRotationsForCurrentBoard()
    {
        foreach (PlayerView view in m_CurrentBoardView.m_TeamView1.m_PlayerViewList)
        {
            view.RefreshCurrentBodyOrientation(false);
        }
        foreach (PlayerView view in m_CurrentBoardView.m_TeamView2.m_PlayerViewList)
        {
            view.RefreshCurrentBodyOrientation(false);
        }
    }

    public static void RefreshPespectiveGoals()
    {
        bool lightBg = false;
        if (m_CurrentBoardView.m_FieldModel.isBlackWhite && GameObjectManager.GetBrightness(m_CurrentBoardView.m_FieldModel.backgroundColor) > 0.8f)
        {
            lightBg = true;
        }

        GameObject goal1, goal2;

        bool haveGoals = m_CurrentBoardView.m_Camera.perspective && m_CurrentBoardView.m_FieldModel.fieldHasGoal();
        goal1 = FieldController.GetPerspectiveGoal(true);
        goal2 = FieldController.GetPerspectiveGoal(false);
        goal2.SetActive(haveGoals && !UserSettings.HidePerspectiveGoals);
        goal1.SetActive(haveGoals && !UserSettings.HidePerspectiveGoals);
        if (haveGoals && !UserSettings.HidePerspectiveGoals)
        {
            List<Renderer> l_Rs = new List<Renderer>();
            goal1.GetComponentsInChildren<Renderer>(true, l_Rs);

            foreach (Renderer r in l_Rs)
            {
                r.material.color = lightBg ? Color.black : Color.white;
            }

            goal1.GetComponentsInChildren<Renderer>(true, l_Rs);

            goal2.GetComponentsInChildren<Renderer>(true, l_Rs);

            foreach (Renderer r in l_Rs)
            {
                Material m = r.material;
                m.color = lightBg ? Color.black : Color.white;
            }
        }

        if (lightBg)
            UIMaster.Instance.mainButtons.UpdateButtonBrightness(lightBg);
    }


    private static void ShowGameObjects(BoardView a_Board)
    {
        //Player game objects.
        ShowGameObjectsFromTeamView(a_Board.m_TeamView1);
        ShowGameObjectsFromTeamView(a_Board.m_TeamView2);

        //Item game objects.
        foreach (AnimatedObjectView l_Object in a_Board.m_TrainningItems.m_ObjectList)
        {
            l_Object.m_AssociatedGameObject.GetComponentInChildren<ObjectGameObject>().SetObjectView(l_Object);
            l_Object.m_AssociatedGameObject.transform.SetPositionZ(l_Object.m_ObjectModel.defaultZ);
        }

        // Text game objects
        foreach (AnimatedObjectView l_Object in a_Board.m_TextObjects.textList)
        {
            l_Object.m_AssociatedGameObject.GetComponentInChildren<ObjectGameObject>().SetObjectView(l_Object);
            l_Object.m_AssociatedGameObject.transform.SetPositionZ(l_Object.m_ObjectModel.defaultZ);
        }

        // Show ink rendered.
        if (a_Board.m_BoardType == BoardView.BOARD_TYPE.REGULAR)
        {
            a_Board.m_InkOverlay.Visible = true;
        }
        else
        {
            GameObjectManager.UpdateBallPossessionToUserSetting();
            ((AnimatedBoardView)a_Board).SelectFrame(0);
            a_Board.m_InkOverlay.VisibleEnableWithoutRendering();
        }
    }

    private static void ShowGameObjectsFromTeamView(TeamView teamView)
    {
        for (int j = 0; j < teamView.m_PlayerViewList.Count; j++)
        {
            PlayerView pv = teamView.m_PlayerViewList[j];

            if (pv.m_AssociatedGameObject == null)
            {
                pv.m_AssociatedGameObject = GameObjectManager.CreateGameObjectForNewPlayerModel((PlayerModel)pv.m_ObjectModel);
            }

            pv.m_AssociatedGameObject.GetComponentInChildren<ObjectGameObject>().SetObjectView(pv);
            pv.m_AssociatedGameObject.GetComponentInChildren<PlayerObjectBadges>(true).SetBadges(pv);

            //Define the back/front view of a player.
            if (!pv.m_Animated)
                pv.RefreshCurrentBodyOrientation(false);

            GameObjectManager.UpdatePlayerBib(pv.m_AssociatedGameObject.GetComponentInChildren<PlayerGameObject>(), (PlayerModel)pv.m_ObjectModel, pv);
        }
    }

    private static void SetPlayersPossessedBalls(TeamView teamView)
    {
        for (int j = 0; j < teamView.m_PlayerViewList.Count; j++)
        {
            if (teamView.m_PlayerViewList[j].m_InField)
            {
                GameObjectManager.m_ObjToPlayerGameObj[teamView.m_PlayerViewList[j].m_AssociatedGameObject].SetPossessedBallFromPlayerView();
            }
        }
    }


    //Reset all team objects, set default colors.
    public static void ResetTeamObjects(bool isHomeTeam)
    {
        if (isHomeTeam)
            GameObjectManager.ResetTeamVisuals(m_CurrentBoardView.m_TeamView1);
        else
            GameObjectManager.ResetTeamVisuals(m_CurrentBoardView.m_TeamView2);
    }

    public static void UpdatePlayerGameObject(PlayerModel playerModel, bool changedName, bool changedNumber, bool changedBib, PlayerView pv = null)
    {
        //Update bib.
        GameObjectManager.UpdatePlayerTextures(playerModel, changedName, changedNumber, changedBib, pv);
    }

    public static void UpdateObjectsScale(float a_OldScale, float a_NewScale, APPLY_SCALE_TO applyTo = APPLY_SCALE_TO.all)
    {
        float l_Mult = a_NewScale / a_OldScale;
        //Select only item objects.
        var l_ObjList = GameObject.FindGameObjectsWithTag("ObjectView").
            Select(obj => obj.GetComponent<ObjectGameObject>()).Where(obj => !(obj.m_CurrentObjectView is TextView));

        if (l_ObjList != null)
        {
            foreach (ObjectGameObject obj in l_ObjList)
            {
                if (!(obj.m_CurrentObjectView is ItemView) || applyTo == APPLY_SCALE_TO.all || applyTo == APPLY_SCALE_TO.items)
                {
                    if (obj.m_CurrentObjectView.m_ObjectType == OBJECT_TYPE.PLAYER && applyTo != APPLY_SCALE_TO.all)
                    {
                        PlayerModel pm = (PlayerModel)obj.m_CurrentObjectView.m_ObjectModel;
                        if (pm.m_TeamModel == BoardManager.m_CurrentTeam1Model)
                        {
                            if (applyTo != APPLY_SCALE_TO.team1)
                                continue;
                        }
                        else if (applyTo != APPLY_SCALE_TO.team2)
                            continue;
                    }

                    float l_SellectedMult = l_Mult;

                    if (obj.m_CurrentObjectView is ItemView)
                    {
                        ItemView l_ItemView = (ItemView)obj.m_CurrentObjectView;
                        l_SellectedMult *= (l_ItemView.GetSizeMultiplier(true) / l_ItemView.GetSizeMultiplier(false));
                    }

                    //Update player object.
                    GameObjectManager.UpdateObjectScale(obj.gameObject, l_Mult);
                }
            }
        }
    }
    static void UpdateObjectsScaleForNewCamera(float a_OldScale, float a_NewScale, Vector3 playerRotation, Vector3 objectRotation, bool isPerspective = false)
    {
        float l_Mult = a_NewScale / a_OldScale;
        //This get all objects with the tag player, ball and items.

        GameObject[] l_Objects = GameObject.FindGameObjectsWithTag("ObjectView");
        if (l_Objects != null)
        {
            foreach (GameObject obj in l_Objects)
            {
                ObjectGameObject l_ObjectGameObject = obj.GetComponentInChildren<ObjectGameObject>();

                if (l_ObjectGameObject != null)
                {
                    if (l_ObjectGameObject.m_CurrentObjectView is PlayerView)
                    {
                        GameObjectManager.UpdateObjectScale(obj, l_Mult);
                        l_ObjectGameObject.SetRotation(playerRotation);
                        var camRef = obj.transform.Find("Player3DPrefab").gameObject;
                        if (camRef != null)
                        {
                            if (isPerspective)
                                camRef.transform.localScale = new Vector3(camRef.transform.localScale.x, .8f, camRef.transform.localScale.z);
                            else
                                camRef.transform.localScale = new Vector3(camRef.transform.localScale.x, .5f, camRef.transform.localScale.z);
                        }

                    }
                    else
                    {
                        TextView textView = l_ObjectGameObject.m_CurrentObjectView as TextView;
                        if (textView != null)
                        {
                            GameObjectManager.UpdateObjectScale(obj, l_Mult);
                            textView.currentScale2D = a_NewScale;
                            textView.m_AssociatedGameObject.transform.SetLocalEulerAngleZ(textView.GetRotationAngle());
                        }
                        else if (l_ObjectGameObject.m_CurrentObjectView != null)
                        {
                            var ref3d = obj.transform.Find("perspective");

                            //Update player object.
                            if (l_ObjectGameObject.m_CurrentObjectView.m_ObjectModel.KeepSizeWithcamera)
                                GameObjectManager.UpdateObjectScale(obj, l_Mult);

                            obj.transform.localEulerAngles = objectRotation;

                            if (l_ObjectGameObject.m_CurrentObjectView.m_ObjectModel.RotatesWithCamera)
                            {
                                obj.transform.Rotate(((ItemView)l_ObjectGameObject.m_CurrentObjectView).GetRotationVector());
                            }

                            if (ref3d != null)
                            {
                                if (isPerspective)
                                {
                                    var ref2dmesh = obj.GetComponent<MeshRenderer>();
                                    if (ref2dmesh != null)
                                    {
                                        // 2D Only
                                        ref2dmesh.enabled = false;
                                    }
                                    else
                                    {
                                        // 3D Only
                                        var gameObjRef = obj.transform.Find("GameObject");
                                        if (gameObjRef != null && gameObjRef.gameObject != null)
                                            gameObjRef.gameObject.SetActive(false);
                                    }
                                    ref3d.gameObject.SetActive(true);

                                    var boxCollider = obj.GetComponent<BoxCollider>();
                                    if (boxCollider != null)
                                    {
                                        boxCollider.size = new Vector3 { x = boxCollider.size.x, y = ObjectModel.PERSPECTIVE_COLLIDER_SIZE_Y[(int)l_ObjectGameObject.m_CurrentObjectView.m_ObjectModel.type], z = boxCollider.size.z };
                                    }
                                }
                                else
                                {
                                    // Could be a 2D only item.
                                    ref3d.gameObject.SetActive(false);

                                    var ref2dmesh = obj.GetComponent<MeshRenderer>();
                                    if (ref2dmesh != null)
                                    {
                                        // 2D Only
                                        ref2dmesh.enabled = true;
                                    }
                                    else
                                    {
                                        // 3D Only
                                        var gameObjRef = obj.transform.Find("GameObject");
                                        if (gameObjRef != null)
                                            gameObjRef.gameObject.SetActive(true);
                                    }

                                    var boxCollider = obj.GetComponent<BoxCollider>();
                                    if (boxCollider != null)
                                    {
                                        boxCollider.size = new Vector3 { x = boxCollider.size.x, y = ObjectModel.DEFAULT_COLLIDER_Y, z = boxCollider.size.z };
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    public static void RotateObjects(Vector3 playerRotation, Vector3 objectRotation, Vector3 textRotation, bool rotateText = false)
    {
        GameObject[] l_Objects = GameObject.FindGameObjectsWithTag("ObjectView");
        if (l_Objects != null)
        {
            foreach (GameObject obj in l_Objects)
            {
                ObjectGameObject l_ObjectGameObject = obj.GetComponentInChildren<ObjectGameObject>();

                if (l_ObjectGameObject != null)
                {
                    if (l_ObjectGameObject.m_CurrentObjectView is PlayerView)
                    {
                        obj.transform.localEulerAngles = playerRotation;
                    }
                    else if (l_ObjectGameObject.m_CurrentObjectView is TextView)
                    {
                        if (rotateText)
                        {
                            obj.transform.localEulerAngles = textRotation;
                            ((TextView)l_ObjectGameObject.m_CurrentObjectView).SetText(((TextView)l_ObjectGameObject.m_CurrentObjectView).GetText());
                        }
                    }
                    else if (!l_ObjectGameObject.m_CurrentObjectView.m_ObjectModel.RotatesWithCamera)
                    {
                        obj.transform.localEulerAngles = objectRotation;
                    }
                }
            }
        }
    }

    static void UpdateConnectors()
    {
        Main.Instance.connectorViewer2D.DestroyConnectorObjects();
        Main.Instance.connectorViewer2D.CreateConnectorObjects(m_CurrentBoardView.m_Connectors);
        Main.Instance.connectorViewer2D.showConnectors = true;
    }

    static void UpdateFinger()
    {
        if (m_CurrentBoardView is RegularBoardView)
        {
            //Hide finger for team 1.
            foreach (PlayerView pv in m_CurrentBoardView.m_TeamView1.m_PlayerViewList)
            {
                PlayerGameObject playerGameObject = GameObjectManager.m_ObjToPlayerGameObj[pv.m_AssociatedGameObject];
                playerGameObject.SetGodFingerOutlineActive(false);
            }

            //Hide finger for team 2.
            foreach (PlayerView pv in m_CurrentBoardView.m_TeamView2.m_PlayerViewList)
            {
                PlayerGameObject playerGameObject = GameObjectManager.m_ObjToPlayerGameObj[pv.m_AssociatedGameObject];
                playerGameObject.SetGodFingerOutlineActive(false);
            }
        }
    }

    //Add a new player model to board views.
    public static void AddNewPlayerModelToProject(PlayerModel a_PlayerModel, TeamModel a_TeamModel, bool a_FirstTeam)
    {
        //Add player modelo to team.
        PlayerModel l_PlayerModel = a_PlayerModel;
        a_TeamModel.AddPlayerModel(l_PlayerModel);
        TeamModelSort.AddPlayerToOrder(a_FirstTeam ? m_CurrentTeam1Model : m_CurrentTeam2Model, 1);

        //Add create board views for all regular views.
        for (int i = 0; i < m_BoardViewList.Count; i++)
        {
            if (m_BoardViewList[i] != m_CurrentBoardView)
            {
                if (a_FirstTeam)
                {
                    m_BoardViewList[i].m_TeamView1.AddPlayerViewFromPlayerModel(false, l_PlayerModel);
                }
                else
                {
                    m_BoardViewList[i].m_TeamView2.AddPlayerViewFromPlayerModel(false, l_PlayerModel);
                }
            }
        }

        //Add create board views for all animated views.
        for (int i = 0; i < m_AnimationBoardViewList.Count; i++)
        {
            if (m_AnimationBoardViewList[i] != m_CurrentBoardView)
            {
                if (a_FirstTeam)
                {
                    m_AnimationBoardViewList[i].m_TeamView1.AddPlayerViewFromPlayerModel(true, l_PlayerModel);
                }
                else
                {
                    m_AnimationBoardViewList[i].m_TeamView2.AddPlayerViewFromPlayerModel(true, l_PlayerModel);
                }
            }
        }

        if (a_FirstTeam)
        {
            m_CurrentBoardView.m_TeamView1.AddPlayerViewFromPlayerModel(m_CurrentBoardView is AnimatedBoardView, l_PlayerModel);
        }
        else
        {
            m_CurrentBoardView.m_TeamView2.AddPlayerViewFromPlayerModel(m_CurrentBoardView is AnimatedBoardView, l_PlayerModel);
        }
    }

    public static void RemovePlayerFromAllBoards(PlayerModel a_PlayerModel, bool a_FirstTeam, bool a_Invalidate)
    {
        int index;

        if (a_FirstTeam)
            index = m_CurrentTeam1Model.m_PlayerModelList.IndexOf(a_PlayerModel);
        else
            index = m_CurrentTeam2Model.m_PlayerModelList.IndexOf(a_PlayerModel);

        if (index == -1)
            return;

        //Delete associated player views.
        for (int i = 0; i < m_BoardViewList.Count; i++)
        {
            if (a_FirstTeam)
            {
                m_BoardViewList[i].DeletePlayer(m_BoardViewList[i].m_TeamView1.m_PlayerViewList[index], a_FirstTeam);
            }
            else
            {
                m_BoardViewList[i].DeletePlayer(m_BoardViewList[i].m_TeamView2.m_PlayerViewList[index], a_FirstTeam);
            }
        }
        for (int i = 0; i < m_AnimationBoardViewList.Count; i++)
        {
            if (a_FirstTeam)
            {
                m_AnimationBoardViewList[i].DeletePlayer(m_AnimationBoardViewList[i].m_TeamView1.m_PlayerViewList[index], a_FirstTeam);
            }
            else
            {
                m_AnimationBoardViewList[i].DeletePlayer(m_AnimationBoardViewList[i].m_TeamView2.m_PlayerViewList[index], a_FirstTeam);
            }
        }

        TeamModelSort.RemovePlayerFromOrderList(a_FirstTeam ? m_CurrentTeam1Model : m_CurrentTeam2Model, index);

        a_PlayerModel.m_TeamModel.RemovePlayerModel(a_PlayerModel);
        GameObjectManager.RemoveGameObjectOfPlayerModel(a_PlayerModel, a_FirstTeam);

        a_PlayerModel.DestroyPhoto();

        m_CurrentBoardView.m_Connectors.RemovePlayerFromAllConnectors(a_PlayerModel.m_UniqueId);
    }

    public static void FastMode_AddPlayer(float a_X, float a_Y)
    {
        ObjectView l_NewPlayerView;
        if (m_BoardManagerState == BOARDMANAGER_STATE.FAST_MODE1)
            l_NewPlayerView = m_CurrentBoardView.GetFirstAvailablePlayer(m_CurrentBoardView.m_TeamView1);
        else
            l_NewPlayerView = m_CurrentBoardView.GetFirstAvailablePlayer(m_CurrentBoardView.m_TeamView2);

        if (l_NewPlayerView != null)
        {
            l_NewPlayerView.DropPlayerInField(true, a_X, a_Y, true);
        }
        SetEdited(true);
    }

    public static void TextMode_AddText(float a_X, float a_Y)
    {
        TextView.TextProperties l_TextProperties = new TextView.TextProperties();
        TextView l_NewTextView = m_CurrentBoardView.m_TextObjects.AddNewText(new ObjectModel(OBJECT_TYPE.TEXT), m_CurrentBoardView, l_TextProperties, false);
        l_NewTextView.m_PositionX = a_X;
        l_NewTextView.m_PositionY = a_Y;
        // set text above everything else
        l_NewTextView.m_PositionZ = -0.15f;

        l_NewTextView.DropPlayerInField(true, l_NewTextView.m_PositionX, l_NewTextView.m_PositionY, true);

        TextToolbarController.Instance.SetInputFieldPosition(l_NewTextView);
        ToolbarController.Instance.OpenTextToolbar(l_NewTextView, true, null);
        ChangeMode(BOARDMANAGER_STATE.MOVE_MODE);

        if (UIMaster.Instance.IsOnToolsEditTab())
            UIMaster.Instance.toolsMenu.editTabController.UpdateToggleStates();

        SetEdited(true);
    }
    public static void AddText(string a_Text)
    {
        TextView.TextProperties l_TextProperties = new TextView.TextProperties();
        l_TextProperties.text = a_Text;
        TextView l_NewTextView = m_CurrentBoardView.m_TextObjects.AddNewText(new ObjectModel(OBJECT_TYPE.TEXT), m_CurrentBoardView, l_TextProperties, false);
        l_NewTextView.m_PositionX = 0f;
        l_NewTextView.m_PositionY = 0f;
        // set text above everything else
        l_NewTextView.m_PositionZ = -0.15f;

        l_NewTextView.DropPlayerInField(true, l_NewTextView.m_PositionX, l_NewTextView.m_PositionY, true);

        TextToolbarController.Instance.SetInputFieldPosition(l_NewTextView);
        ToolbarController.Instance.OpenTextToolbar(l_NewTextView, true, null);
        ChangeMode(BOARDMANAGER_STATE.MOVE_MODE);

        if (UIMaster.Instance.IsOnToolsEditTab())
            UIMaster.Instance.toolsMenu.editTabController.UpdateToggleStates();

        SetEdited(true);
    }


    public static void UpdatePlayerShowNumber()
    {
        BoardView l_BoardView = m_CurrentBoardView;

        foreach (PlayerView pv in l_BoardView.m_TeamView1.m_PlayerViewList)
        {
            pv.SetShowNumber();
        }
        foreach (PlayerView pv in l_BoardView.m_TeamView2.m_PlayerViewList)
        {
            pv.SetShowNumber();
        }
    }

    public static void UpdatePlayerShowName()
    {
        BoardView l_BoardView = m_CurrentBoardView;

        foreach (PlayerView pv in l_BoardView.m_TeamView1.m_PlayerViewList)
        {
            pv.SetShowName();
        }

        foreach (PlayerView pv in l_BoardView.m_TeamView2.m_PlayerViewList)
        {
            pv.SetShowName();
        }
    }

    public static void ShowPlayerNames()
    {
        BoardView l_BoardView = m_CurrentBoardView;

        if (l_BoardView.m_TeamView1.m_TeamModel.CanShowPlayerName() || l_BoardView.m_TeamView1.m_TeamModel.CanShowPlayerNumberOnTag())
        {
            for (int i = 0; i < l_BoardView.m_TeamView1.m_PlayerViewList.Count; i++)
            {
                GameObjectManager.ShowPlayerName(l_BoardView.m_TeamView1.m_PlayerViewList[i]);
            }
        }
        if (l_BoardView.m_TeamView2.m_TeamModel.CanShowPlayerName() || l_BoardView.m_TeamView2.m_TeamModel.CanShowPlayerNumberOnTag())
        {
            for (int i = 0; i < l_BoardView.m_TeamView2.m_PlayerViewList.Count; i++)
            {
                GameObjectManager.ShowPlayerName(l_BoardView.m_TeamView2.m_PlayerViewList[i]);
            }
        }
    }

    public static void HidePlayerNames()
    {
        BoardView l_BoardView = m_CurrentBoardView;

        for (int i = 0; i < l_BoardView.m_TeamView1.m_PlayerViewList.Count; i++)
        {
            GameObjectManager.HidePlayerName(l_BoardView.m_TeamView1.m_PlayerViewList[i]);
        }
        for (int i = 0; i < l_BoardView.m_TeamView2.m_PlayerViewList.Count; i++)
        {
            GameObjectManager.HidePlayerName(l_BoardView.m_TeamView2.m_PlayerViewList[i]);
        }
    }

    //Apply team from another board.
    public static void ApplyTeamToBoard(BoardView a_OriginalBoard, bool a_TeamOne)
    {
        if (a_OriginalBoard != m_CurrentBoardView)
        {
            TeamView l_OriginalTeamView;
            TeamView l_DestinyTeamView;
            if (a_TeamOne)
            {
                l_OriginalTeamView = a_OriginalBoard.m_TeamView1;
                l_DestinyTeamView = m_CurrentBoardView.m_TeamView1;
            }
            else
            {
                l_OriginalTeamView = a_OriginalBoard.m_TeamView2;
                l_DestinyTeamView = m_CurrentBoardView.m_TeamView2;
            }
            for (int i = 0; i < l_OriginalTeamView.m_PlayerViewList.Count; i++)
            {
                if (l_DestinyTeamView.m_PlayerViewList[i].m_InField != l_OriginalTeamView.m_PlayerViewList[i].m_InField)
                {
                    if (l_OriginalTeamView.m_PlayerViewList[i].m_InField)
                    {
                        l_DestinyTeamView.m_PlayerViewList[i].DropPlayerInField(
                            true, l_OriginalTeamView.m_PlayerViewList[i].m_PositionX, l_OriginalTeamView.m_PlayerViewList[i].m_PositionY, true);
                    }
                    else
                    {
                        l_DestinyTeamView.m_PlayerViewList[i].DropPlayerOutOfField(true);
                    }
                }
                else if (l_DestinyTeamView.m_PlayerViewList[i].m_InField)
                {
                    l_DestinyTeamView.m_PlayerViewList[i].DropPlayerInField(
                        true, l_OriginalTeamView.m_PlayerViewList[i].m_PositionX, l_OriginalTeamView.m_PlayerViewList[i].m_PositionY, true);
                }
            }
            SetEdited(true);
        }
    }

    //Apply ink from another board.
    public static void ApplyInkToBoard(BoardView a_OriginalBoard)
    {
        if (a_OriginalBoard != m_CurrentBoardView)
        {
            m_CurrentBoardView.m_InkOverlay.Ink = (TaldeLin.Prancheta.TPInk.Ink)a_OriginalBoard.m_InkOverlay.Ink.Clone();
            FileOpenManager.RestoreAssociations(m_CurrentBoardView);
            SetEdited(true);
        }
    }

    public static void ChangeCamera(int nextCameraIndex, bool perspective = false, bool reverse = false)
    {
        // Save new camera and old camera index.
        int previousCameraIndex = lastGlobalCamera.cameraIndex;

        // Next camera index.
        int l_NextCamera = nextCameraIndex;

        bool is43 = !Main.isFieldScaleForNot43;

        bool isNewPhoto = m_CurrentBoardView.m_FieldModel.IsNewPhotoBoard();

        // Select the camera and set the rotation.
        Camera l_SelectedCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        l_SelectedCamera.transform.localEulerAngles = perspective ?
            (reverse ? SportsPositions.CamerasRotationPerspectiveInv[l_NextCamera] : SportsPositions.CamerasRotationPerspective[l_NextCamera]) :
            SportsPositions.CamerasRotation[l_NextCamera];

        if (isNewPhoto)
        {
            if (!is43)
            {
                l_SelectedCamera.fieldOfView = perspective ?
            (reverse ? SportsPositions.CameraFov169PerspectiveInv[l_NextCamera] : SportsPositions.CameraFov169Perspective[l_NextCamera]) :
            SportsPositions.CameraFov169[l_NextCamera];

                l_SelectedCamera.transform.position = perspective ?
                    (reverse ? SportsPositions.PhotoCamerasPositions169PerspectiveInv[l_NextCamera] :
                    SportsPositions.PhotoCamerasPositions169Perspective[l_NextCamera]) :
                    SportsPositions.PhotoCamerasPositions169[l_NextCamera];

                l_SelectedCamera.farClipPlane = perspective ? (reverse ? SportsPositions.CameraFarPerspectiveInv[l_NextCamera] : SportsPositions.CameraFarPerspective[l_NextCamera]) : SportsPositions.CameraFarPerspective[l_NextCamera];
            }
            else
            {
                l_SelectedCamera.fieldOfView = perspective ?
            (reverse ? SportsPositions.CameraFov43PerspectiveInv[l_NextCamera] : SportsPositions.CameraFov43Perspective[l_NextCamera]) :
            SportsPositions.CameraFov43[l_NextCamera];

                l_SelectedCamera.transform.position = perspective ?
                     (reverse ? SportsPositions.PhotoCamerasPositions43PerspectiveInv[l_NextCamera] :
                     SportsPositions.PhotoCamerasPositions43Perspective[l_NextCamera]) :
                     SportsPositions.PhotoCamerasPositions43[l_NextCamera];

                l_SelectedCamera.farClipPlane = perspective ? (reverse ? SportsPositions.CameraFarPerspectiveInv[l_NextCamera] : SportsPositions.CameraFarPerspective[l_NextCamera]) : SportsPositions.CameraFarPerspective[l_NextCamera];
            }
        }
        else
        {
            if (!is43)
            {
                l_SelectedCamera.fieldOfView = perspective ?
            (reverse ? SportsPositions.CameraFov169PerspectiveInv[l_NextCamera] : SportsPositions.CameraFov169Perspective[l_NextCamera]) :
            SportsPositions.CameraFov169[l_NextCamera];

                l_SelectedCamera.transform.position = perspective ?
                    (reverse ? SportsPositions.CamerasPositions169PerspectiveInv[l_NextCamera] :
                    SportsPositions.CamerasPositions169Perspective[l_NextCamera]) :
                    SportsPositions.CamerasPositions169[l_NextCamera];

                l_SelectedCamera.farClipPlane = perspective ? (reverse ? SportsPositions.CameraFarPerspectiveInv[l_NextCamera] : SportsPositions.CameraFarPerspective[l_NextCamera]) : SportsPositions.CameraFarPerspective[l_NextCamera];
            }
            else
            {
                l_SelectedCamera.fieldOfView = perspective ?
            (reverse ? SportsPositions.CameraFov43PerspectiveInv[l_NextCamera] : SportsPositions.CameraFov43Perspective[l_NextCamera]) :
            SportsPositions.CameraFov43[l_NextCamera];

                l_SelectedCamera.transform.position = perspective ?
                     (reverse ? SportsPositions.CamerasPositions43PerspectiveInv[l_NextCamera] :
                     SportsPositions.CamerasPositions43Perspective[l_NextCamera]) :
                     SportsPositions.CamerasPositions43[l_NextCamera];

                l_SelectedCamera.farClipPlane = perspective ? (reverse ? SportsPositions.CameraFarPerspectiveInv[l_NextCamera] : SportsPositions.CameraFarPerspective[l_NextCamera]) : SportsPositions.CameraFarPerspective[l_NextCamera];
            }
        }

        // Save camera on current board.
        m_CurrentBoardView.m_Camera.cameraIndex = l_NextCamera;
        m_CurrentBoardView.m_Camera.perspective = perspective;
        m_CurrentBoardView.m_Camera.reverse = reverse;

        // Update the scale of the objects and their current rotation
        UpdateObjectsScaleForNewCamera(SportsPositions.CameraObjectScales[previousCameraIndex], SportsPositions.CameraObjectScales[l_NextCamera],
            reverse ? SportsPositions.CameraPlayerRotationInv[l_NextCamera] : SportsPositions.CameraPlayerRotation[l_NextCamera],
            reverse ? SportsPositions.CameraObjectsRotationInv[l_NextCamera] : SportsPositions.CameraObjectsRotation[l_NextCamera], perspective);

        //Update preview shirts rotation
        RefreshPlayer2DRotationsForCurrentBoard();

        // Update current global camera.
        lastGlobalCamera.cameraIndex = l_NextCamera;
        lastGlobalCamera.perspective = perspective;
        lastGlobalCamera.reverse = reverse;

        Main.SetupButtonsColliders();

        if (BoardManager.m_CurrentBoardView.m_FieldModel.currentTexture == FieldModel.FieldTexture.PHOTO)
        {
            SportsPositions.SetPhotoFieldColliderBounds(GameObject.Find("Campo").GetComponent<BoxCollider>(),
                BoardManager.m_CurrentBoardView.m_FieldModel.isNewPhotoColider);
        }
        else
        {
            SportsPositions.SetFieldColliderBounds(GameObject.Find("Campo").GetComponent<BoxCollider>());
        }
        RefreshPespectiveGoals();
    }

    public static void NextCamera()
    {
        // Camera index for current board.
        int cameraIndex = lastGlobalCamera.cameraIndex;

        // Increment camera index.
        int currentBoardCamera_AfterChange = (cameraIndex + 1) % SportsPositions.CamerasPositions169.Length;
        int currentMappedCamera = SportsPositions.CameraMapOldIndexes[currentBoardCamera_AfterChange];
        while (currentMappedCamera == cameraIndex)
        {
            currentBoardCamera_AfterChange = (currentBoardCamera_AfterChange + 1) % SportsPositions.CamerasPositions169.Length;
            currentMappedCamera = SportsPositions.CameraMapOldIndexes[currentBoardCamera_AfterChange];
        }
        ChangeCamera(currentMappedCamera, false, false);
    }

    static int ValidateCameraIndex(int cameraIndex)
    {
        if (cameraIndex > SportsPositions.CameraThumbs.Length)
            return 0; // Default to first camera.

        return cameraIndex;
    }

    public static void SaveBoardFile(ProjectSavedCallback saveCallback = null)
    {
        Main.Instance.StartCoroutine(InternalSaveBoardFile(saveCallback));
    }

    static IEnumerator InternalSaveBoardFile(ProjectSavedCallback saveCallback = null)
    {
        bool l_Success = true;
        ShowActivity(true, DravatiaText.Activities.SAVING.DravatiaAppend("..."));

        //If we are here, always save the board file.
        yield return 0;
        try
        {
            l_Success = FileSaveManager.SaveBoards(m_CurrentBoardFile);

            try
            {
                StandaloneUtils.ChangeWindowTitle("SolneVan - " + Path.GetFileNameWithoutExtension(m_CurrentBoardFile));
            }
            catch
            {
                StandaloneUtils.ChangeWindowTitle("SolneVan");
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            l_Success = false;
        }

        ShowActivity(false);
        if (l_Success)
            SetEdited(false);
        else
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.SAVE_FAILED_TEXT);

        if (saveCallback != null)
        {
            saveCallback.Invoke(l_Success);
        }
    }

    public static void SaveAsBoardFile(string filename, bool setAsCurrentBoardFile = true)
    {
        Main.Instance.StartCoroutine(InternalSaveAsBoardFile(filename, setAsCurrentBoardFile));
    }

    static IEnumerator InternalSaveAsBoardFile(string fileName, bool setAsCurrentBoardFile = true)
    {
        bool l_Success = true;
        ShowActivity(true, DravatiaText.Activities.SAVING.DravatiaAppend("..."));

        string l_PreviousFileName = BoardManager.m_CurrentBoardFile;
        string l_Path = fileName;
        yield return 0;
        if (l_Path.Length != 0)
        {
            l_Success = FileSaveManager.SaveBoards(l_Path);

            if (l_Success)
            {
                if (setAsCurrentBoardFile)
                {
                    BoardManager.m_CurrentBoardFile = l_Path;
                }
                try
                {
                    StandaloneUtils.ChangeWindowTitle("SolneVan - " + Path.GetFileNameWithoutExtension(l_Path));
                }
                catch
                {
                    StandaloneUtils.ChangeWindowTitle("SolneVan");
                }

                if (setAsCurrentBoardFile)
                {
                    //Folder of the project to save.
                    var l_NewPath = Path.GetDirectoryName(BoardManager.m_CurrentBoardFile);

                    var l_NewProjName = BoardManager.m_CurrentBoardFile.Substring(BoardManager.m_CurrentBoardFile.LastIndexOf('\\') + 1, BoardManager.m_CurrentBoardFile.LastIndexOf('.') - BoardManager.m_CurrentBoardFile.LastIndexOf('\\') - 1);

                    if (l_PreviousFileName != null)
                    {
                        //Path to the old video.
                        string l_OldPath = Path.GetDirectoryName(l_PreviousFileName);
                        string l_OldProjName = l_PreviousFileName.Substring(l_PreviousFileName.LastIndexOf('\\') + 1, l_PreviousFileName.LastIndexOf('.') - l_PreviousFileName.LastIndexOf('\\') - 1);
                        string l_OriginalVideosPath = BoardManager.GetVideoProjectFile(l_OldPath, l_OldProjName);


                        if (File.Exists(l_OriginalVideosPath))
                        {
                            try
                            {
                                //Rewrite new videos.
                                var l_NewVideosPath = BoardManager.GetVideoProjectFile(l_NewPath, l_NewProjName);

                                if(!l_OriginalVideosPath.Equals(l_NewVideosPath, StringComparison.InvariantCultureIgnoreCase))
                                    File.Copy(l_OriginalVideosPath, l_NewVideosPath, true);
                            }
                            catch { /*not permitted, ignore it.*/ }
                        }
                    }
                    else
                    {
                        var l_OriginalVideosPath = BoardManager.GetVideoProjectFile(l_NewPath, l_NewProjName);

                        if (File.Exists(l_OriginalVideosPath))
                        {
                            try
                            {
                                File.Delete(l_OriginalVideosPath);
                            }
                            catch { /*not permitted, ignore it.*/ }
                        }
                    }

                    BoardManager.SetEdited(false);
                }
            }
        }
        ShowActivity(false);
        if (!l_Success)
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.SAVE_FAILED_TEXT);
        
        GoogleAnalyticsHelper.LogEvent("ProjectSavedAs");
    }

    //Get arborescence xml path.
    public static string GetVideoProjectFile(string a_projectPath, string a_projectName)
    {
        return a_projectPath + "\\" + a_projectName + "_videos.xml";
    }


    //Open a board file.
    public static void OpenBoardFile(string a_Path, bool deleteIfFailed = false, int velroTraId = -1, string tpediaBundle = null)
    {
        Main.Instance.StartCoroutine(InternalOpenBoardFile(a_Path, deleteIfFailed, velroTraId, tpediaBundle));
    }


    public static bool pathIsPromocode(string path) 
    {
        // Very simple check, any path that contains \.token.* is considered a
        // promocode.
        if (path.Contains(".token.") || path.Contains(".token("))
        {
            return true;
        }
        return false;
    }

    //Open a board file and select the last opened board.
    static IEnumerator InternalOpenBoardFile(string a_Path, bool deleteIfFailed = false, int velroTraId = -1, string tpediaBundle = null)
    {
        bool l_Success = true;

        ShowActivity(true, DravatiaText.Activities.LOADING.DravatiaAppend("..."));

        UIMaster.Instance.Clear();

        yield return new WaitForEndOfFrame();

        yield return 0;
        ChangeCamera(0);
        var l_Path = a_Path;
        if (l_Path.Length != 0)
        {
            ResetAll();

            try
            {
                bool l_ShouldUpdateDynthumbs;
                l_Success = FileOpenManager.OpenBoardFile(l_Path, new ArrayList(m_BoardViewList), m_AnimationBoardViewList, false, out l_ShouldUpdateDynthumbs);
            }
            catch
            {
                l_Success = false;
            }

            if (l_Success)
            {
                if (velroTraId != -1)
                {
                    m_CurrentProjectTPediaId = velroTraId;
                    if (tpediaBundle != null) m_CurrentProjectTPediaBundleId = tpediaBundle;
                }

                //Aguarda um frame para atualizar o grid em BW.
                yield return new WaitForEndOfFrame();
                BoardManager.m_CurrentBoardFile = l_Path;
                try
                {
                    StandaloneUtils.ChangeWindowTitle("SolneVan - " + Path.GetFileNameWithoutExtension(l_Path));
                }
                catch
                {
                    StandaloneUtils.ChangeWindowTitle("SolneVan");
                }
                BoardManager.SetEdited(false);

                if (BoardManager.m_AnimationBoardViewList.Count == 0)
                {
                    BoardManager.AddAnimationBoardView(
                        new AnimatedBoardView(BoardManager.m_BoardViewList[0].m_TeamView1.m_TeamModel,
                            BoardManager.m_BoardViewList[0].m_TeamView2.m_TeamModel)
                    );
                }

                if (BoardManager.m_BoardViewList.Count == 1)
                {
                    BoardManager.AddBoardView(BoardManager.CreateBoardViewFromBoardView(BoardManager.m_BoardViewList[0]
                        , true, true, false, false, false));
                }

                BoardManager.m_CurrentBoardIndex = 0;
                BoardManager.m_CurrentBoardView = BoardManager.m_BoardViewList[0];

                //Espera o thread terminar de gerar os thumbnails.
                while (BoardManager.holdThumb)
                    yield return 0;

                //Atualiza a thumbnail dos boards.
                BoardView lastOpenedBoard;
                try
                {
                    if (m_LastOpenedBoardIsAnimated)
                    {
                        lastOpenedBoard = m_AnimationBoardViewList[m_LastOpenedBoardIndex];
                    }
                    else
                    {
                        lastOpenedBoard = m_BoardViewList[m_LastOpenedBoardIndex];
                    }
                }
                catch
                {
                    lastOpenedBoard = BoardManager.m_CurrentBoardView;
                }

                GenerateAllThumbnailsAndSelectBoard(lastOpenedBoard);
            }
            else
            {
                //If open fail, create new board file.
                NewBoardFile();
                SetEdited(true);

                BoardManager.holdThumb = false;

                //Show modal.
                DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.PROJECT_OPEN_FAIL_TEXT);
                if (deleteIfFailed)
                {
                    try
                    {
                        File.Delete(l_Path);
                    }
                    catch { /*no need to delete failed*/}
                }
            }
        }

        yield return new WaitForEndOfFrame();

        //Delete all unused assets from RAM.
        AsyncOperation ao = Resources.UnloadUnusedAssets();
        while (!ao.isDone || BoardManager.holdThumb)
            yield return 0;

        UIMaster.Instance.Reinitialize();

        ShowActivity(false);
    }



    //Open a board file and select the given board.
    public static void OpenBoardAndSelect(string path, bool animation, int boardIndex, bool silent = false)
    {
        Main.Instance.StartCoroutine(InternalOpenBoardAndSelect(path, animation, boardIndex, silent));
    }

    //Open a board file and select the given board.
    static IEnumerator InternalOpenBoardAndSelect(string path, bool isAnimated, int boardIndex, bool silent = false)
    {
        bool l_Success = true;

        ShowActivity(true, DravatiaText.Activities.LOADING.DravatiaAppend("..."));

        UIMaster.Instance.Clear();

        yield return new WaitForEndOfFrame();

        yield return 0;
        ChangeCamera(0);
        var l_Path = path;
        if (l_Path.Length != 0)
        {
            ResetAll();

            try
            {
                bool l_ShouldUpdateDynthumbs;
                l_Success = FileOpenManager.OpenBoardFile(l_Path, new ArrayList(m_BoardViewList), m_AnimationBoardViewList, false, out l_ShouldUpdateDynthumbs);
            }
            catch
            {
                l_Success = false;
            }

            if (l_Success)
            {
                //Aguarda um frame para atualizar o grid em BW.
                yield return new WaitForEndOfFrame();

                try
                {
                    if (BoardManager.m_AnimationBoardViewList.Count == 0)
                    {
                        BoardManager.AddAnimationBoardView(
                            new AnimatedBoardView(BoardManager.m_BoardViewList[0].m_TeamView1.m_TeamModel,
                                BoardManager.m_BoardViewList[0].m_TeamView2.m_TeamModel)
                        );
                    }

                    BoardManager.m_CurrentBoardIndex = 0;
                    BoardManager.m_CurrentBoardView = BoardManager.m_BoardViewList[0];
                }
                catch
                {
                    l_Success = false;
                }

                //Espera o thread terminar de gerar os thumbnails.
                while (BoardManager.holdThumb && l_Success)
                    yield return 0;

                if (l_Success)
                {
                    //Atualiza a thumbnail dos boards.
                    BoardView lastOpenedBoard = null;
                    try
                    {
                        if (isAnimated)
                        {
                            lastOpenedBoard = m_AnimationBoardViewList[boardIndex];
                        }
                        else
                        {
                            lastOpenedBoard = m_BoardViewList[boardIndex];
                        }
                    }
                    catch
                    {
                        lastOpenedBoard = BoardManager.m_CurrentBoardView;
                    }
                    try
                    {
                        GenerateAllThumbnailsAndSelectBoard(lastOpenedBoard);
                    }
                    catch
                    {
                        l_Success = false;
                    }
                }

            }

            if (!l_Success)
            {
                //If open fail, create new board file.
                NewBoardFile();
                SetEdited(true);

                BoardManager.holdThumb = false;

                //Show modal.
                if (!silent)
                    DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.PROJECT_OPEN_FAIL_TEXT);
            }
        }

        yield return new WaitForEndOfFrame();

        //Delete all unused assets from RAM.
        AsyncOperation ao = Resources.UnloadUnusedAssets();
        while (!ao.isDone || BoardManager.holdThumb)
            yield return 0;

        UIMaster.Instance.Reinitialize();

        ShowActivity(false);
    }

    public static void NewBoardFile()
    {
        Main.Instance.StartCoroutine(InternalNewBoardFile());
    }

    //Create all base of board file.
    static IEnumerator InternalNewBoardFile()
    {
        ShowActivity(true, DravatiaText.Activities.CREATING_PROJECT.DravatiaAppend("..."));
        UIMaster.Instance.Clear();

        yield return new WaitForEndOfFrame();
        yield return 0;

        BoardManager.ResetAll();

        BoardManager.m_CurrentProjectTPediaId = -1;
        BoardManager.m_CurrentProjectTPediaBundleId = null;

        // Cria um objeto inicial com os times default.
        m_InitialTeam1Model = StoredTeamsManager.GetCopyOfDefaultTeam();
        m_InitialTeam2Model = StoredTeamsManager.GetCopyOfOppDefaultTeam();

        // Caso os times salvos estiverem nulos. Cria teams dummies.
        if (m_InitialTeam1Model == null)
        {
            m_InitialTeam1Model = TeamModel.GenerateDummyTeam(true);
            TeamModelSort.ResetOrder(m_InitialTeam1Model);
        }
        if (m_InitialTeam2Model == null)
        {
            m_InitialTeam2Model = TeamModel.GenerateDummyTeam(false);
            TeamModelSort.ResetOrder(m_InitialTeam2Model);
        }

        BoardManager.SetTeamModels(m_InitialTeam1Model, m_InitialTeam2Model);

        //Create a new project.
        BoardView l_RegularBoardView = new RegularBoardView(BoardManager.m_CurrentTeam1Model, BoardManager.m_CurrentTeam2Model);
        BoardManager.AddBoardView(l_RegularBoardView);
        BoardManager.AddBoardView(BoardManager.CreateBoardViewFromBoardView(l_RegularBoardView, true, true, false, false, false));
        AnimatedBoardView l_AnimatedBoardView = new AnimatedBoardView(BoardManager.m_CurrentTeam1Model, BoardManager.m_CurrentTeam2Model);
        BoardManager.AddAnimationBoardView(l_AnimatedBoardView);
        AnimatedBoardView l_AnimatedClonedBoardView = AnimatedBoardManager.CloneAnimatedBoard(l_AnimatedBoardView, false);
        BoardManager.SelectBoard(1);
        l_AnimatedClonedBoardView.UpdateThumbnail();

        // Update title.
        BoardManager.m_CurrentBoardFile = null;
        StandaloneUtils.ChangeWindowTitle("SolneVan");
        BoardManager.SetEdited(false);

        UIMaster.Instance.Reinitialize();

        //Delete all unused assets from RAM.
        AsyncOperation ao = Resources.UnloadUnusedAssets();
        while (!ao.isDone)
            yield return 0;

        ShowActivity(false);
    }

    //Reset all
    public static void ResetAll()
    {
        ChangeMode(BOARDMANAGER_STATE.MOVE_MODE);

        m_CurrentBoardIndex = -1;
        m_CurrentBoardView.m_BoardComments = "";

        if (m_BoardViewList.Count > 0)
        {
            m_CurrentBoardView = m_BoardViewList[0];
        }

        // Erase all animation variables.
        AnimatedBoardManager.m_CurrentAnimatedBoardView = null;

        // Reseta a textura dos player users.
        GameObjectManager.ReleaseAllPlayersTextures();

        // Reseta a textura dos cutsom numbers das bibs.
        GameObjectManager.ReleaseCustomNumberTextures();

        //Reter todos os boards.
        foreach (BoardView l_BoardView in m_BoardViewList)
        {
            l_BoardView.Clear();
            l_BoardView.m_InkOverlay.ReleaseAll();
        }

        foreach (BoardView l_BoardView in m_AnimationBoardViewList)
        {
            l_BoardView.Clear();
            l_BoardView.m_InkOverlay.ReleaseAll();
        }

        while (m_BoardViewList.Count > 0)
        {
            m_BoardViewList.RemoveAt(0);
        }

        while (m_AnimationBoardViewList.Count > 0)
        {
            m_AnimationBoardViewList.RemoveAt(0);
        }
    }

    //Change mode methods.
    public static bool ChangeMode(BOARDMANAGER_STATE newMode)
    {
        if (newMode != m_BoardManagerState && newMode != BOARDMANAGER_STATE.DRAGGING && m_BoardManagerState != BOARDMANAGER_STATE.DRAGGING)
        {
            m_PreviousBoardManagerState = m_BoardManagerState;
        }

        m_BoardManagerState = newMode;

        if (m_BoardManagerState == BOARDMANAGER_STATE.INK)
        {
            m_CurrentBoardView.m_InkOverlay.EditingMode = InkOverlay.InkOverlayEditingMode.Ink;
        } 
        else
        {
            m_CurrentBoardView.m_InkOverlay.EditingMode = InkOverlay.InkOverlayEditingMode.None;
        }

        if (OnBoardManagerModeChanged != null)
        {
            OnBoardManagerModeChanged(new BoardManagerModeChangedArgs(newMode));
        }
        return true;
    }




    //Mode methods.
    public static void DragObject(GameObject a_ObjectView, float a_X, float a_Y, float a_Z)
    {
        if (a_ObjectView == null)
            return;

        m_DraggingObject = a_ObjectView;

        m_DraggingObjectInitialDeltaFromCenter = Vector2.zero;
        m_MultipleObjectsTotalDrag = Vector3.zero;
        m_DraggingObjectOnUI = false;
        m_DraggingStateBefore = m_BoardManagerState;

        var l_PieceOfContent = a_ObjectView.GetComponentInChildren<SelectableObjectBehaviour>();
        if (l_PieceOfContent == null || !l_PieceOfContent.canMove())
        {
            m_DraggingObjectView = null;
            m_DraggingObject = null;
            return;
        }
           

        m_DraggingSelectableObjectReference = l_PieceOfContent;

        var l_AssociatedObject = l_PieceOfContent.GetAssociatedObject();
        if(l_AssociatedObject is ObjectView)
        {
            m_DraggingObjectView = (ObjectView)l_AssociatedObject;
        }
        else
        {
            m_DraggingObjectView = null;
        }

        if(m_DraggingObjectView != null)
        {
            if (!m_DraggingObjectView.m_InField)
            {
                //Means that this object is being dragged from the UI.
                m_DraggingObjectOnUI = true;
                InputController.SetGameObjectLayer(a_ObjectView, "GUILayer");
                ((ObjectGameObject)l_PieceOfContent).SetPosition(a_X, a_Y, a_Z);

                // Permit dragging in the Y direction.
                m_DraggingObjectView.m_InField = true;

                ToolbarController.Instance.CloseToolbars();

            }
            else
            {
                // In Standalone version, if the user selects an ObjectView in the game, open them toolbar.
                if (l_PieceOfContent is ObjectGameObject && !ToolbarController.Instance.IsEditingThisObject(m_DraggingObjectView))
                {
                    bool wasClosingPopup = PopUpController.Instance.WasJustEditingPlayer();
                    if (ToolbarController.Instance.HasToolbarOpened() || wasClosingPopup)
                    {
                        if (InputController.SelectionKeyPressed())
                        {
                            if (m_DraggingObjectView is PlayerView)
                            {
                                PopUpController.Instance.OpenPlayerDetailsPopUp((PlayerView)m_DraggingObjectView, null);
                            } else
                            {
                                ToolbarController.Instance.PressedOnObject(m_DraggingObjectView, true);
                            }
                        }
                        else
                        {
                            ToolbarController.Instance.CloseToolbars();
                        }
                    }
                }

                //Calculates the initial delta between dragging object position and mouse cursor.
                m_DraggingObjectInitialDeltaFromCenter = new Vector2(m_DraggingObject.transform.position.x - a_X, m_DraggingObject.transform.position.y - a_Y);
            }

            if (m_DraggingObjectView is TextView)
            {
                ((TextView)m_DraggingObjectView).SetShadowActive(false);
            }

            if (m_DraggingObjectView is PlayerView)
            {
                if (m_DraggingObjectOnUI)
                {
                    PlayerGameObject playerObjGameObj = (PlayerGameObject)l_PieceOfContent;

                    playerObjGameObj.EnableFacing(false);
                    m_DraggingObject.transform.localEulerAngles = SportsPositions.CameraPlayerRotation[0];
                }
                //Disable all lines from this player view, getting this information before dropping the player in field.
                Main.Instance.connectorViewer2D.DisableLinesWithPlayer(((PlayerModel)m_DraggingObjectView.m_ObjectModel).m_UniqueId, m_CurrentBoardView.m_Connectors);
            }
            //Rotates item objects
            else if (m_DraggingObjectView.m_ObjectModel.RotatesWithCamera)
            {
                if (m_DraggingObjectOnUI)
                {
                    m_DraggingObject.transform.Rotate(0f, -180f - lastGlobalCamera.GetObjectRotation().y, 0f);
                }
            }
            else
            {
                if (m_DraggingObjectOnUI)
                {
                    m_DraggingObject.transform.localEulerAngles = SportsPositions.CameraObjectsRotation[0];
                }
            }

        }
        else
        {

            //If the drag ink is not enabled in standalone, return before toolbar controller.
            bool l_ItemToolbarOpened = ToolbarController.Instance.IsToolbarOpen(ToolbarController.ToolbarTypes.item);
            if (!RemoteSettings.GetBool("DRAG_INK_STANDALONE", true) && !l_ItemToolbarOpened)
            {
                return;
            }


			if (l_PieceOfContent is InkSelectableObject && !ToolbarController.Instance.IsEditingThisObject(l_AssociatedObject)) {
				ToolbarController.Instance.PressedOnInk (a_ObjectView, InputController.SelectionKeyPressed (), true);
			}


			m_DraggingObjectInitialDeltaFromCenter = new Vector2(a_X, a_Y);
			m_DraggingObjectOnUI = false;
        }

        ChangeMode(BOARDMANAGER_STATE.DRAGGING);
    }

    public static Vector3 MoveObject(float a_X, float a_Y)
    {
        Vector3 deltaDragging = Vector3.zero;

        if (m_DraggingObject == null)
            return deltaDragging;

        if (m_DraggingObjectOnUI)
        {
            //Scales the item object when the item is on the UI.
            Vector3 l_OriginalScale = m_DraggingObjectView.GetLocalScaleWithPlayerScale();
            if (m_DraggingObjectView is PlayerView)
            {
                m_DraggingObject.GetComponent<ObjectGameObject>().SetLocalScale(
                        l_OriginalScale * UIUtils.PLAYER_DRAGGING_SCALE);
            }
            else
            {
                m_DraggingObject.transform.localScale = l_OriginalScale * UIUtils.PLAYER_DRAGGING_SCALE;
            }
            //Check if the dragging object parent doesn't have the same scale of the original object.
            if (m_DraggingObject.transform.parent != null)
                m_DraggingObject.transform.localScale /= m_DraggingObject.transform.parent.localScale.x;

        }
        SelectableObjectBehaviour l_ObjectToUpdate = m_DraggingObject.GetComponentInChildren<SelectableObjectBehaviour>();
        if (l_ObjectToUpdate is ObjectGameObject)
        {
            Vector3 previousPos = (l_ObjectToUpdate as ObjectGameObject).gameObject.transform.position;

            ((ObjectGameObject)l_ObjectToUpdate).SetPosition(a_X + m_DraggingObjectInitialDeltaFromCenter.x, a_Y + m_DraggingObjectInitialDeltaFromCenter.y);


            return (l_ObjectToUpdate as ObjectGameObject).gameObject.transform.position - previousPos;

        }
        else if (l_ObjectToUpdate != null)
        {

            Vector3 desiredDelta = new Vector3(a_X - m_DraggingObjectInitialDeltaFromCenter.x, a_Y - m_DraggingObjectInitialDeltaFromCenter.y, 0);

            //Only move when the object stays on the board.
            if (!l_ObjectToUpdate.WouldMoveRemoveObject(desiredDelta))
            {
                l_ObjectToUpdate.Move(desiredDelta);
                m_DraggingObjectInitialDeltaFromCenter = new Vector2(a_X, a_Y);

                return desiredDelta;
            }
        }
        return Vector3.zero;
    }

    public static Vector3 DesiredDeltaToApplyToMovingObject(float a_X, float a_Y)
    {
        SelectableObjectBehaviour l_ObjectToUpdate = m_DraggingObject.GetComponentInChildren<SelectableObjectBehaviour>();
        if (l_ObjectToUpdate == null)
        {
            return Vector3.zero;
        }

        if (l_ObjectToUpdate is ObjectGameObject)
        {
            var currentPos = (l_ObjectToUpdate as ObjectGameObject).gameObject.transform.position;
            Vector3 desiredDelta = new Vector3(a_X + m_DraggingObjectInitialDeltaFromCenter.x, a_Y + m_DraggingObjectInitialDeltaFromCenter.y, currentPos.z) - currentPos;

            return desiredDelta;
        }
        else
        {
            return new Vector3(a_X - m_DraggingObjectInitialDeltaFromCenter.x, a_Y - m_DraggingObjectInitialDeltaFromCenter.y, 0);
        }

    }

    public static bool DraggingOverCollider(BoxCollider collider)
    {
        BoxCollider originalCollider = m_DraggingObject.GetComponent<Collider>() as BoxCollider;
        //Find if the new position is valid - it's over the inside collider
        RaycastHit hit;

        return collider.Raycast( new Ray((originalCollider.bounds.max + originalCollider.bounds.min) / 2, Vector3.forward), out hit, 50);
    }


    public static bool IsDraggingOnUI()
    {
        return m_DraggingObjectOnUI;
    }

    public static void DefaultFinishDrag()
    {
        BoardManager.SetEdited(true);
        ChangeMode(m_DraggingStateBefore);
    }


    public static void DropPlayer(float a_X, float a_Y, bool a_InField, AnimatedObjectView l_OverrideObjectView = null)
    {
        if (m_DraggingObject == null && l_OverrideObjectView == null)
            return;

        GameObject l_DraggingObjectCopy = null;
        if (l_OverrideObjectView != null)
            l_DraggingObjectCopy = l_OverrideObjectView.m_AssociatedGameObject;
        else
            l_DraggingObjectCopy = m_DraggingObject;

        if (l_DraggingObjectCopy == null) return;

        //Scales the player or item.
        var l_CurrObjectView = (l_OverrideObjectView == null) ? l_DraggingObjectCopy.GetComponentInChildren<ObjectGameObject>().m_CurrentObjectView : l_OverrideObjectView;

        Vector3 l_PreviousLocalScale = l_CurrObjectView.GetLocalScaleWithPlayerScale();

        var l_TextView = l_CurrObjectView as TextView;
        if (l_TextView != null)
        {
            //This is how the TextView scales - fontSize/10+1
            float textViewScale = l_TextView.GetFontSize() / 10f;
            textViewScale++;
            textViewScale *= SportsPositions.CameraObjectScales[m_CurrentBoardView.m_Camera.cameraIndex];
            l_DraggingObjectCopy.transform.localScale = new Vector3(textViewScale, textViewScale, 1);
            l_TextView.SetShadowActive(true);
        }
        else if (l_CurrObjectView.m_ObjectModel.KeepSizeWithcamera)
        {
            l_DraggingObjectCopy.GetComponent<ObjectGameObject>().SetLocalScale(
                l_PreviousLocalScale * SportsPositions.CameraObjectScales[m_CurrentBoardView.m_Camera.cameraIndex]);
        }
        else
        {
            l_DraggingObjectCopy.GetComponent<ObjectGameObject>().SetLocalScale(l_PreviousLocalScale);
        }

        InputController.SetGameObjectLayer(l_DraggingObjectCopy, "ObjectView");

        if (l_CurrObjectView is PlayerView)
        {
            ((PlayerGameObject)l_CurrObjectView.m_AssociatedGameObject.GetComponentInChildren<ObjectGameObject>()).EnableFacing(true);
            l_DraggingObjectCopy.transform.localEulerAngles = m_CurrentBoardView.m_Camera.GetPlayerRotation();
            
        }
        else if (l_CurrObjectView.m_ObjectModel.RotatesWithCamera)
        {
            if (m_DraggingObjectOnUI)
            {
                l_DraggingObjectCopy.transform.Rotate(0f, 180f + lastGlobalCamera.GetObjectRotation().y, 0f);
            }
        }
        else
        {
            if (m_DraggingObjectOnUI)
            {
                l_DraggingObjectCopy.transform.localEulerAngles = m_CurrentBoardView.m_Camera.GetObjectRotation();
            }
        }


        if (a_InField)
        {
            l_DraggingObjectCopy.GetComponentInChildren<ObjectGameObject>().m_CurrentObjectView.DropPlayerInField(true, a_X, a_Y, true);

            if(l_TextView != null)
                TextToolbarController.Instance.SetInputFieldPosition(l_TextView);
        }

        else
        {
            l_CurrObjectView.DropPlayerOutOfField(true);

            if (l_CurrObjectView.m_ObjectType != OBJECT_TYPE.PLAYER)
            {
                //Remove item/text views that were only being created.
                var l_ItemView = l_CurrObjectView;
                if (l_ItemView != null && !l_ItemView.m_AddedToAnimation || l_ItemView == null)
                {
                    ToolbarController.Instance.RemovedObject(l_CurrObjectView);
                    l_CurrObjectView.ReleaseGameObject();
                    
                    if(l_TextView != null)
                    {
                        BoardManager.m_CurrentBoardView.m_TextObjects.textList.Remove(l_TextView);
                        TextToolbarController.ReleaseTextView(l_TextView);
                    }
                    else
                    {
                        BoardManager.m_CurrentBoardView.m_TrainningItems.m_ObjectList.Remove(l_CurrObjectView);
                    }
                }
            }
        }
        BoardManager.SetEdited(true);
        ChangeMode(m_DraggingStateBefore);

        if (l_CurrObjectView.m_DecideAerial)
        {
            //Ask user to show item aerial.
            l_CurrObjectView.m_DecideAerial = false;
            PopUpController.Instance.OpenAerialPopUp(l_CurrObjectView, true);
        }

    }


    //Generate the thumbnails all board views of the project.
    public static void GenerateAllThumbnailsAndSelectBoard(BoardView a_BoardView)
    {
        int l_BoardIndex;
        //Board index thumbnail to be loaded later.
        try
        {
            if (a_BoardView is AnimatedBoardView)
            {
                l_BoardIndex = m_AnimationBoardViewList.IndexOf(a_BoardView);
            }
            else
            {
                l_BoardIndex = m_BoardViewList.IndexOf(a_BoardView);
            }
        }
        catch
        {
            l_BoardIndex = 0;
        }
        Main.Instance.StartCoroutine(InternalGenerateAllThumbnails(l_BoardIndex, a_BoardView is AnimatedBoardView));
    }

    //Generate the thumbnail of current board view.
    public static void GenerateThumbnail(BoardView a_BoardView)
    {
        if (a_BoardView != m_CurrentBoardView)
        {
            Main.Instance.StartCoroutine(GenerateThumbnail_Async(a_BoardView));
        }
        else
        {
            //The camera cannot be enabled without be the currentCamera.
            InternalGenerateThumbnail_Sync(a_BoardView);
        }
    }

    //Generate the thumbnails of all boards, then select the given board.
    static IEnumerator InternalGenerateAllThumbnails(int a_BoardToSelect, bool a_IsAnimated)
    {
        holdThumb = true;

        ShowActivity(true);

        //Select Default Board View.
        BoardView l_Original;
        if (m_CurrentBoardView != null)
        {
            l_Original = m_CurrentBoardView;
        }
        else
        {
            l_Original = m_BoardViewList[0];
        }

        if (m_ThumbnailRenderTexture == null)
        {
            m_ThumbnailRenderTexture = new RenderTexture(curThumbWidth, curThumbHeight, 24);
            m_ThumbnailRenderTexture.isPowerOfTwo = false;
            m_ThumbnailRenderTexture.useMipMap = RemoteSettings.GetBool("THUMB_WITH_MIPMAP", true);
            m_ThumbnailRenderTexture.mipMapBias = THUMB_MIPMAP_BIAS;
        }

        int previousMask = m_CameraNavigation.m_MainCamera.cullingMask;
        CameraClearFlags flags = m_CameraNavigation.m_MainCamera.clearFlags;

        //Create the render only mask.
        int layer_mask = LayerMask.GetMask("ObjectView", "PlayerTextureCameraLayer", "Ink", "PlayerNames", "Connectors");
        layer_mask = ~layer_mask;
        m_CameraNavigation.m_MainCamera.cullingMask = layer_mask;

        yield return 0;

        //Generate regular board thumbs.
        BoardView l_PrevBoardView = l_Original;
        for (int j = 0; j < m_BoardViewList.Count; j++)
        {
            BoardView l_BoardView = m_BoardViewList[j];

            //Set it to be the render only camera, with the update texture.
            m_CurrentBoardView = l_BoardView;
            l_BoardView.m_FieldModel.ChangeFieldTexture(l_BoardView.m_FieldModel.currentTexture);
            l_BoardView.m_FieldModel.SetBlackAndWhite(l_BoardView.m_FieldModel.isBlackWhite);

            m_ThumCamera = GameObject.Find(m_CurrentBoardView.m_Camera.GetThumbCameraName(true)).GetComponent<Camera>();
            m_ThumCamera.enabled = true;
            m_ThumCamera.targetTexture = m_ThumbnailRenderTexture;

            //Change the selected view, and wait a frame for the objects to update.
            SelectBoardUpdateGameObjects(l_PrevBoardView);
            yield return 0;

            l_PrevBoardView = m_CurrentBoardView;

            Texture2D l_Texture = l_BoardView.m_ThumbnailImage;
            if (l_Texture == null)
            {
                l_Texture = new Texture2D(curThumbWidth, curThumbHeight, TextureFormat.RGB24, RemoteSettings.GetBool("THUMB_WITH_MIPMAP", true));
                l_Texture.mipMapBias = THUMB_MIPMAP_BIAS;
                l_BoardView.m_ThumbnailImage = l_Texture;
            }

            //Generate the icons.
            RenderTexture.active = m_ThumbnailRenderTexture;
            l_Texture.ReadPixels(new Rect(0, 0, curThumbWidth, curThumbHeight), 0, 0);
            l_Texture.Apply();

            // Disable the render only camera.
            m_ThumCamera.enabled = false;
        }

        //Generate animated board thumbs.
        for (int j = 0; j < m_AnimationBoardViewList.Count; j++)
        {
            BoardView l_BoardView = m_AnimationBoardViewList[j];

            //Set it to be the render only camera, with the update texture.
            m_CurrentBoardView = l_BoardView;
            l_BoardView.m_FieldModel.ChangeFieldTexture(l_BoardView.m_FieldModel.currentTexture);
            l_BoardView.m_FieldModel.SetBlackAndWhite(l_BoardView.m_FieldModel.isBlackWhite);

            m_ThumCamera = GameObject.Find(m_CurrentBoardView.m_Camera.GetThumbCameraName(true)).GetComponent<Camera>();
            m_ThumCamera.enabled = true;
            m_ThumCamera.targetTexture = m_ThumbnailRenderTexture;
            //Change the selected view, and wait a frame for the objects to update.
            SelectBoardUpdateGameObjects(l_PrevBoardView);
            yield return 0;

            l_PrevBoardView = m_CurrentBoardView;

            Texture2D l_Texture = l_BoardView.m_ThumbnailImage;
            if (l_Texture == null)
            {
                l_Texture = new Texture2D(curThumbWidth, curThumbHeight, TextureFormat.RGB24, RemoteSettings.GetBool("THUMB_WITH_MIPMAP", true));
                l_Texture.mipMapBias = THUMB_MIPMAP_BIAS;
                l_BoardView.m_ThumbnailImage = l_Texture;
            }

            //Generate the icons.
            RenderTexture.active = m_ThumbnailRenderTexture;
            l_Texture.ReadPixels(new Rect(0, 0, curThumbWidth, curThumbHeight), 0, 0);
            l_Texture.Apply();

            // Disable the render only camera.
            m_ThumCamera.enabled = false;
        }

        RenderTexture.active = null;
        m_ThumCamera.enabled = false;

        yield return 0;

        //Restore previous camera
        m_CameraNavigation.m_MainCamera.clearFlags = flags;
        m_CameraNavigation.m_MainCamera.cullingMask = previousMask;
        m_CurrentBoardView = l_Original;
        SelectBoardUpdateGameObjects(l_PrevBoardView);
        if (a_IsAnimated)
        {
            SelectAnimationBoard(a_BoardToSelect);
        }
        else
        {
            SelectBoard(a_BoardToSelect);
        }

        ShowActivity(false);

        holdThumb = false;
    }

    //Generate thumbnail async (should not move the camera, should not select the board).
    public static IEnumerator GenerateThumbnail_Async(BoardView a_BoardView)
    {
        if (m_ThumbnailRenderTexture == null)
        {
            m_ThumbnailRenderTexture = new RenderTexture(curThumbWidth, curThumbHeight, 24);
            m_ThumbnailRenderTexture.isPowerOfTwo = false;
            m_ThumbnailRenderTexture.useMipMap = RemoteSettings.GetBool("THUMB_WITH_MIPMAP", true);
            m_ThumbnailRenderTexture.mipMapBias = THUMB_MIPMAP_BIAS;
        }

        BoardView l_PreviousView = m_CurrentBoardView;

        //Set it to be the render only camera, with the update texture.
        m_CurrentBoardView = a_BoardView;
        m_CurrentBoardView.m_FieldModel.ChangeFieldTexture(m_CurrentBoardView.m_FieldModel.currentTexture);
        m_CurrentBoardView.m_FieldModel.SetBlackAndWhite(m_CurrentBoardView.m_FieldModel.isBlackWhite);

        if (l_PreviousView != a_BoardView)
            //Change the selected view, and wait a frame for the objects to update.
            SelectBoardUpdateGameObjects(l_PreviousView);

        m_ThumCamera = GameObject.Find(m_CurrentBoardView.m_Camera.GetThumbCameraName(true)).GetComponent<Camera>();
        m_ThumCamera.enabled = true;
        m_ThumCamera.targetTexture = m_ThumbnailRenderTexture;

        Texture2D l_Texture = a_BoardView.m_ThumbnailImage;
        if (l_Texture == null)
        {
            l_Texture = new Texture2D(curThumbWidth, curThumbHeight, TextureFormat.RGB24, RemoteSettings.GetBool("THUMB_WITH_MIPMAP", true));
            l_Texture.mipMapBias = THUMB_MIPMAP_BIAS;
            l_Texture.filterMode = FilterMode.Trilinear;
            a_BoardView.m_ThumbnailImage = l_Texture;
        }

        //Generate the icons.
        RenderTexture.active = m_ThumbnailRenderTexture;
        m_ThumCamera.targetTexture = m_ThumbnailRenderTexture;
        m_ThumCamera.Render();
        l_Texture.ReadPixels(new Rect(0, 0, curThumbWidth, curThumbHeight), 0, 0);
        l_Texture.Apply();

        RenderTexture.active = null;
        m_ThumCamera.enabled = false;

        if (l_PreviousView != a_BoardView)
        {
            m_CurrentBoardView = l_PreviousView;
            //Change the selected view back, and wait a frame for the objects to update.
            SelectBoardUpdateGameObjects(a_BoardView);
        }
        yield break;
    }

    //Generate thumbnail sync (should not move the camera, should not select the board).
    public static void GenerateThumbnail_Sync(BoardView a_BoardView)
    {
        InternalGenerateThumbnail_Sync(a_BoardView);
    }

    static void InternalGenerateThumbnail_Sync(BoardView a_BoardView)
    {
        if (m_ThumbnailRenderTexture == null)
        {
            m_ThumbnailRenderTexture = new RenderTexture(curThumbWidth, curThumbHeight, 24);
            m_ThumbnailRenderTexture.isPowerOfTwo = false;
            m_ThumbnailRenderTexture.format = RenderTextureFormat.ARGB32;
            m_ThumbnailRenderTexture.useMipMap = RemoteSettings.GetBool("THUMB_WITH_MIPMAP", true);
            m_ThumbnailRenderTexture.mipMapBias = THUMB_MIPMAP_BIAS;
        }

        BoardView l_PreviousView = m_CurrentBoardView;

        //Set it to be the render only camera, with the update texture.
        m_CurrentBoardView = a_BoardView;
        if (l_PreviousView != a_BoardView)
            //Change the selected view, and wait a frame for the objects to update.
            SelectBoardUpdateGameObjects(l_PreviousView);

        m_ThumCamera = GameObject.Find(m_CurrentBoardView.m_Camera.GetThumbCameraName(true)).GetComponent<Camera>();
        m_ThumCamera.enabled = true;
        m_ThumCamera.targetTexture = m_ThumbnailRenderTexture;

        Texture2D l_Texture = a_BoardView.m_ThumbnailImage;
        if (l_Texture == null)
        {
            l_Texture = new Texture2D(curThumbWidth, curThumbHeight, TextureFormat.RGB24, RemoteSettings.GetBool("THUMB_WITH_MIPMAP", true));
            l_Texture.filterMode = QualityDefines.defaultLoResFilterMode;
            l_Texture.anisoLevel = QualityDefines.defaultLoResAnisoLevel;
            a_BoardView.m_ThumbnailImage = l_Texture;
            l_Texture.mipMapBias = THUMB_MIPMAP_BIAS;
        }

        //Generate the icons.
        RenderTexture.active = m_ThumbnailRenderTexture;
        m_ThumCamera.targetTexture = m_ThumbnailRenderTexture;
        m_ThumCamera.Render();

        l_Texture.ReadPixels(new Rect(0, 0, curThumbWidth, curThumbHeight), 0, 0);
        l_Texture.Apply();

        RenderTexture.active = null;
        m_ThumCamera.enabled = false;

        if (l_PreviousView != a_BoardView)
        {
            m_CurrentBoardView = l_PreviousView;
            //Change the selected view back, and wait a frame for the objects to update.
            SelectBoardUpdateGameObjects(a_BoardView);
        }
    }


    public static Texture2D GenerateBoardImage(BoardView a_BoardView, int width = -1, int height = -1)
    {

        if (width == -1 || height == -1)
        {
            width = BOARD_IMAGE_WIDTH;
            height = BOARD_IMAGE_HEIGHT;
        }

        RenderTexture l_ImageRenderTexture = new RenderTexture(width, height, 24);
        l_ImageRenderTexture.isPowerOfTwo = false;
        l_ImageRenderTexture.useMipMap = false;
        l_ImageRenderTexture.antiAliasing = 2;

        BoardView l_PreviousView = m_CurrentBoardView;

        //Set it to be the render only camera, with the update texture.
        m_CurrentBoardView = a_BoardView;
        if (l_PreviousView != a_BoardView)
            //Change the selected view, and wait a frame for the objects to update.
            SelectBoardUpdateGameObjects(l_PreviousView);

        m_ThumCamera = GameObject.Find(m_CurrentBoardView.m_Camera.GetThumbCameraName(true)).GetComponent<Camera>();
        m_ThumCamera.enabled = true;
        m_ThumCamera.targetTexture = l_ImageRenderTexture;

        Texture2D l_Texture = new Texture2D(width, height, TextureFormat.RGB24, false);

        //Generate the icons.
        RenderTexture.active = l_ImageRenderTexture;
        m_ThumCamera.targetTexture = l_ImageRenderTexture;
        m_ThumCamera.Render();

        l_Texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        l_Texture.Apply();

        RenderTexture.active = null;
        m_ThumCamera.enabled = false;

        UnityEngine.Object.Destroy(l_ImageRenderTexture);

        if (l_PreviousView != a_BoardView)
        {
            m_CurrentBoardView = l_PreviousView;
            //Change the selected view back, and wait a frame for the objects to update.
            SelectBoardUpdateGameObjects(a_BoardView);
        }

        l_Texture.filterMode = QualityDefines.defaultHiResFilterMode;
        l_Texture.anisoLevel = QualityDefines.defaultHiResAnisoLevel;

        return l_Texture;
    }


    public static void SetEdited(bool a_Edited)
    {
        m_CurrentFileEdited = a_Edited;
    }


    public static void DialogShown(bool a_Opened)
    {
        if (a_Opened)
        {
            m_BoardManagerStateBeforeDialog = m_BoardManagerState;
            ChangeMode(BOARDMANAGER_STATE.DIALOG);
        }
        else
        {
            ChangeMode(m_BoardManagerStateBeforeDialog);
        }
    }


    public static void SaveThumbToFile(BoardView a_BoardView, string a_AdditionalString)
    {
        GenerateThumbnail(a_BoardView);
        byte[] l_Png = a_BoardView.m_ThumbnailImage.EncodeToPNG();
        var file = File.Create(a_BoardView.m_BoardName + a_AdditionalString + ".png");
        file.Write(l_Png, 0, l_Png.Length);
        file.Close();
    }

    public static void ShowActivity(bool a_Show = true, bool a_AndroidNotNative = false)
    {
        UIMaster.Instance.BlockActivity(a_Show);
        if (a_Show)
        {
            act_refcount++;
            if (act_refcount == 1 && !act_visible)
            {
                UIMaster.Instance.activityIndicator.Show(true, DravatiaText.Activities.WAIT.DravatiaAppend("..."));
                act_visible = true;
                lastText = "";
            }
        }
        else
        {
            if (act_refcount > 0)
                act_refcount--;
            if (act_refcount == 0)
            {
                UIMaster.Instance.activityIndicator.Show(false, "");
                act_visible = false;
            }
        }
    }

    public static bool ShowingActivity()
    {
        return act_visible;
    }

    public static void ForceHideActivity()
    {
        UIMaster.Instance.activityIndicator.Show(false, "");
        act_visible = false;
    }

    public static void RefreshActivity()
    {
        if (act_refcount > 0 && !act_visible)
        {
            act_visible = true;
            UIMaster.Instance.activityIndicator.Show(true, lastText);
        }
        else
            ForceHideActivity();
    }

    public static void UpdateActivityLabel(string a_Txt)
    {
        if (act_refcount > 0)
        {
            lastText = a_Txt;
            UIMaster.Instance.activityIndicator.UpdateText(a_Txt);
        }
    }

    public static void ShowActivity(bool a_Show, string a_Txt, bool ignore3DGestures = false)
    {
        UIMaster.Instance.BlockActivity(a_Show);
        if (a_Show)
        {
            act_refcount++;
            if (act_refcount == 1 && !act_visible)
            {
                act_visible = true;
                lastText = a_Txt;
                UIMaster.Instance.activityIndicator.Show(true, a_Txt, ignore3DGestures);
            }
        }
        else
        {
            if (act_refcount > 0)
                act_refcount--;
            if (act_refcount == 0)
            {
                act_visible = false;
                UIMaster.Instance.activityIndicator.Show(false, "", ignore3DGestures);
            }
        }
    }

    //Get the playermodel based on player guid.
    //Note that, since VelroTra merge, player Guids of original prancheta
    //playermodels were changed to positive numbers in case of multiple team photos
    //from the same exact player, and are negative if the player does not exist in the database at this moment.
    public static PlayerModel[] GetPlayerModelsByGuid(Guid[] playerGuids)
    {

        if (playerGuids == null)
            return null;

        List<PlayerModel> m = new List<PlayerModel>();

        for (int i = 0; i < playerGuids.Length; i++)
        {
            PlayerModel l_PlayerModel = m_CurrentTeam1Model.GetPlayerByGuid(playerGuids[i]);

            if (l_PlayerModel == null)
            {
                l_PlayerModel = m_CurrentTeam2Model.GetPlayerByGuid(playerGuids[i]);
                if (l_PlayerModel == null)
                {
                    continue;
                }
            }
            m.Add(l_PlayerModel);
        }
        return m.ToArray();
    }

    public static PlayerModel GetPlayerModelByGuid(Guid playerGuid)
    {
        PlayerModel l_PlayerModel = m_CurrentTeam1Model.GetPlayerByGuid(playerGuid);

        if (l_PlayerModel == null)
        {
            l_PlayerModel = m_CurrentTeam2Model.GetPlayerByGuid(playerGuid);
        }

        return l_PlayerModel;
    }

    public static bool IsCurrentBoardAnimated()
    {
        return m_CurrentBoardView is AnimatedBoardView;
    }

    public static AnimatedBoardView GetCurrentBoardAsAnimated()
    {
        return (AnimatedBoardView)m_CurrentBoardView;
    }

    public static bool IsCurrentCameraForPhotoThumb()
    {

        int cameraIndex = ValidateCameraIndex(m_CurrentBoardView.m_Camera.cameraIndex);
        if (
            (m_CurrentBoardView.m_FieldModel.currentTexture == FieldModel.FieldTexture.PHOTO) &&
            (cameraIndex == 0) && !m_CurrentBoardView.m_Camera.perspective)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static string GetBoardCopyName(BoardView board, List<BoardView> refList)
    {

        int numberOfBoard = 1;
        bool found = false;
        string boardName = "";

        while (!found)
        {
            boardName = "(" + numberOfBoard + ") " + board.m_BoardName;
            found = true;
            foreach (BoardView b in refList)
            {
                if (b.m_BoardName.Equals(boardName))
                {
                    found = false;
                    numberOfBoard += 1;
                    break;
                }
            }
        }
        return boardName;
    }
}
