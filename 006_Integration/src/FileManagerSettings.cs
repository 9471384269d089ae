/*
 * Gathers the program's file-system conventions: mutable static strings for extensions, dialog
 * filters and named keys, plus helpers that build storage paths under a folder in the user's
 * Documents (GetWindowsRootPath) and create them on demand. SaveLastUsedPath stores the last
 * folder for each PathType in PlayerPrefs, and the Get...Path helpers read it back, falling back
 * to the root's Data folder. File dialogs try a native plugin first and, if that call throws, the
 * Win32 common dialogs through P/Invoke. Other helpers validate names, move incoming files into
 * the projects folder, copy sample projects and fill the Key and IV buffers from a bundled
 * resource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

/// <summary>
/// All fields, properties and methods declared directly in this class are static, and the fields
/// are plain statics rather than const, so an assignment anywhere changes the value for every
/// reader.
/// </summary>
public class FileManagerSettings
{
    #region Enums

    /// <summary>
    /// Members take the values 0 to 3 in declared order; inserting or reordering members changes
    /// the number of every member after the change.
    /// </summary>
    public enum InkFormatVersion
    {
        MSINK,
        TPINK,
        TPINK_COMPRESSED,
        PXI
    }

    /// <summary>
    /// Each member's name, from ToString("G"), is the PlayerPrefs key under which SaveLastUsedPath
    /// stores a folder, so renaming a member loses the folder stored under the old name.
    /// </summary>
    public enum PathType
    {
        Export,
        Project,
        ImageImport,
        Dropbox
    }

    #endregion

    /// <summary>
    /// Win32 flag that makes the save dialog ask before overwriting an existing file;
    /// ShowSaveDialogAlternative sets it only when isSave is true.
    /// </summary>
    static int OFN_OVERWRITEPROMPT = 0x00000002;
    public static bool m_Encrypt = true;
    public static string TPEDIA_PROFILE_FILE_EXT = ".ptpedia";
    public static string REPOSITORY_PROFILE_FILE_EXT = ".tprep";
    /// <summary>
    /// Filters use the form "label | pattern"; ShowSaveDialogAlternative turns each '|' and ';'
    /// into a NUL and keeps the spaces around them.
    /// </summary>
    public static string TPEDIA_PROFILE_FILE_FILTER = "VelroTra | *.ptpedia";
    /// <summary>
    /// This filter offers both the .tprep and the .ptpedia extensions.
    /// </summary>
    public static string REPOSITORY_PROFILE_FILE_FILTER = "SolneVan Repository | *.tprep;*.ptpedia";

    /// <summary>
    /// Project file extension: FileSharingMoveToDocuments, InboxMoveToDocuments, the name
    /// validators and CreateSamplesFolder all build or match file names with it.
    /// </summary>
    public static string SAVE_FILE_EXT = ".pej2";
    public static string SAVE_FILE_FILTER = "SolneVan v2 | *.pej2";

    #region BOARD

    public static string BOARD_TAG = "Board";
    public static string BOARD_ATTR_SPORT = "sport";
    public static string BOARD_ATTR_FILENAME = "filename";
    public static string BOARD_LAST_OPENED_BOARD_TYPE = "lastBoardType";
    public static string BOARD_LAST_OPENED_BOARD_INDEX = "lastBoardIndex";
    public static string BOARD_TPEDIA_ID = "tpedia_id";
    public static string BOARD_TPEDIA_BUNDLE = "tpedia_bundle";

    #endregion

    #region MODELS

    public static string MODELS_TAG = "Models";

    public static string TEAM_MODEL_TAG = "Team";
    public static string TEAM_MODEL_ATTR_NAME = "name";
    public static string TEAM_MODEL_ATTR_STORED_NAME = "stored_name";
    public static string TEAM_MODEL_ATTR_ID = "id";
    public static string TEAM_MODEL_ATTR_LOGO_PATH = "logo";
    public static string TEAM_MODEL_ATTR_STRIPED = "striped";
    public static string TEAM_MODEL_ATTR_GK_STYLE = "styleGK";
    public static string TEAM_MODEL_ATTR_APPEARANCE = "appearence";

    public static string TEAM_MODEL_ORDER_TAG = "Order";
    public static string TEAM_MODEL_SORTING = "Sorting";

    public static string TEAM_MODEL_3D_STYLE = "jerseyStyle3d";
    public static string TEAM_MODEL_3D_COLOR_1 = "color3d1";
    public static string TEAM_MODEL_3D_COLOR_2 = "color3d2";
    public static string TEAM_MODEL_3D_COLOR_3 = "color3d3";
    public static string TEAM_MODEL_3D_USE_2D_COLORS = "Use2dColorsIn3d";
    public static string TEAM_MODEL_3D_ANIMATE_GOALKEEPER = "AnimateGoalkeeper";
    public static string TEAM_MODEL_PLAYER_3D_MODEL = "player3dModel";

    public static string TEAM_MODEL_GUID = "Team_GUID";
    public static string TEAM_MODEL_LAST_MODIFIED = "last_modified";

    public static string COLOR_TAG = "Color";
    public static string GK_COLOR_TAG = "GKColor";
    public static string COLOR_ATTR_R = "r";
    public static string COLOR_ATTR_G = "g";
    public static string COLOR_ATTR_B = "b";

    #endregion

    #region PLAYERMODEL

    public static string PLAYER_MODEL_TAG = "Player";
    public static string PLAYER_MODEL_ATTR_ID = "id";
    public static string PLAYER_MODEL_UNIQUE_ID = "uid";
    public static string PLAYER_MODEL_INTERNAL_ID = "internalid";
    public static string PLAYER_MODEL_ATTR_NAME = "name";
    public static string PLAYER_MODEL_ATTR_NUMBER = "number";	
    public static string PLAYER_MODEL_ATTR_STLINEUP = "stlineup";
    public static string PLAYER_MODEL_ATTR_LINEUP = "lineup";
    public static string PLAYER_MODEL_ATTR_POSITION = "position";
    public static string PLAYER_MODEL_ATTR_AGE = "age";
    public static string PLAYER_MODEL_ATTR_SKINTONE = "skin";
    public static string PLAYER_MODEL_ATTR_WEIGHT = "weight";
    public static string PLAYER_MODEL_ATTR_HEIGHT = "height";
    public static string PLAYER_MODEL_ATTR_NOTES = "notes";
    public static string PLAYER_MODEL_ATTR_PHOTO = "photo";
    public static string PLAYER_MODEL_ATTR_BIB = "bib";
    public static int PLAYER_MODEL_PHOTO_WIDTH = 320;
    public static int PLAYER_MODEL_PHOTO_HEIGHT = 505;

    #endregion

    #region PLAYERS

    public static string PLAYERS_TAG = "Players";
    public static string PLAYERS_PIC_TAG = "PlayerPicture";
    public static string TEAMLOGO_TAG = "TeamLogo";

    #endregion

    #region BOARDLIST

    public static string BOARDLIST_TAG = "BoardList";

    #endregion

    #region BOARDVIEW

    public static string BOARD_VIEW_TAG = "BoardView";
    public static string BOARD_VIEW_NAME_TAG = "name";
    public static string BOARD_VIEW_CAMERA_TAG = "camera";
    public static string BOARD_VIEW_CAMERA_PERSPECTIVE_TAG = "cameraPerspective";
    public static string BOARD_VIEW_CAMERA_REVERSE_TAG = "cameraReverse";
    public static string BOARD_VIEW_CAMERAX_TAG = "Camera_X";
    public static string BOARD_VIEW_CAMERAY_TAG = "Camera_Y";
    public static string BOARD_VIEW_CAMERAFOV_TAG = "Camera_FOV";
    public static string BOARD_VIEW_COMMENTS_TAG = "comments";
    public static string BOARD_VIEW_FIELD_TEXTURE = "fieldTexture";
    public static string BOARD_VIEW_NEWFIELD = "newFieldTexture";
    public static string BOARD_VIEW_FIELD_PHOTO_TEXTURE = "ImageField";
    public static string BOARD_VIEW_FIELD_PHOTO_TEXTURE_BLACK_BG = "ImageFieldBlackBG";
    public static string BOARD_VIEW_FIELD_PHOTO_TEXTURE_BG_COLOR = "ImageFieldBGColor";
    public static string BOARD_VIEW_FIELD_BLACK_WHITE = "fieldBlackWhite";
    public static string BOARD_VIEW_FIELD_BLACK_WHITE_BACK = "fieldBlackWhiteCustomBG";
    public static string BOARD_VIEW_FIELD_BLACK_WHITE_FORE = "fieldBlackWhiteCustomFore";
    public static string BOARD_VIEW_NOTES_PLAYERS = "notes_players";
    public static string BOARD_VIEW_NOTES_SPACE = "notes_space";
    public static string BOARD_VIEW_NOTES_INTENSITY = "notes_intensity";
    public static string BOARD_VIEW_NOTES_TIME = "notes_time";
    public static string BOARD_VIEW_NOTES_REST = "notes_rest";
    public static string BOARD_VIEW_NOTES_REPETITIONS = "notes_repetitions";
    public static string BOARD_VIEW_CONNECTORS = "connectors";
    public static string BOARD_VIEW_CONNECTORS_COLORS = "connectors_colors";
    public static string BOARD_VIEW_CONNECTORS_VISIBILITY = "connectors_visibility";
    public static string BOARD_VIEW_CONNECTORS_START_END_FRAMES = "connectors_frames";
    public static string BOARD_VIEW_TRAILS = "trails";
    public static string BOARD_VIEW_GODFINGER = "godfinger";
    public static string BOARD_VIEW_VIDEOS = "videos"; 
    public static string BOARD_VIEW_TAXONOMIES = "taxonomies"; 

    // 3D
    public static string BOARD_VIEW_3DPAN = "cam3DPan";
    public static string BOARD_VIEW_3DYAW = "cam3DYaw";
    public static string BOARD_VIEW_3DDIST = "cam3DDist";
    public static string BOARD_VIEW_3DPITCH = "cam3DPitch";
    
    #endregion

    #region BOARDNOTES

    public static string BOARD_NOTES_TAG = "BoardNotes";
    /// <summary>
    /// Holds the same string as BOARD_NOTES_TAG; the two are separate fields, so changing one
    /// leaves the other as it is.
    /// </summary>
    public static string BOARD_NOTES_INKLENGTH_TAG = "BoardNotes";
    public static string BOARD_NOTES_FC1 = "FC1";
    public static string BOARD_NOTES_FC2 = "FC2";
    public static string BOARD_NOTES_FC3 = "FC3";
    public static string BOARD_NOTES_FC4 = "FC4";

    #endregion

    #region TEAMVIEW

    public static string TEAM_VIEW_TAG = "TeamView";

    #endregion

    #region ITEMSVIEW

    public static string ITEMS_VIEW_TAG = "ItemsView";

    #endregion

    #region PLAYERVIEW

    public static string PLAYER_VIEW_TAG = "PlayerView";
    public static string PLAYER_VIEW_ATTR_INDEX = "index";
    public static string PLAYER_VIEW_ATTR_X = "X";
    public static string PLAYER_VIEW_ATTR_Y = "Y";
    public static string PLAYER_VIEW_ATTR_A = "A";
    public static string PLAYER_VIEW_IN_FIELD = "In_Field";
    public static string PLAYER_VIEW_BADGES = "Badges";
    public static string PLAYER_VIEW_FRAME_BODY_ORIENTATION = "bodyOrientation";
    public static string PLAYER_VIEW_FRAME_ACTION_ANIMATION_3D = "playerAction3d";
    public static string PLAYER_VIEW_FRAME_GKBLOCK_ANIMATION_3D = "gkBlockAction3d";
    public static string PLAYER_VIEW_FRAME_ACTION_ANIMATION_3D_MIRRORED = "playerAction3dMirrored";
    public static string PLAYER_VIEW_FRAME_SHOW_BODY_ORIENTATION_2D = "showBodyOrientation2D";

    #endregion

    #region OBJECTVIEW

    public static string OBJECT_VIEW_TAG = "ObjectView";
    public static string OBJECT_VIEW_TYPE_TAG = "type";
    public static string OBJECT_VIEW_HEIGHT = "objectHeight";
    public static string OBJECT_VIEW_IS_FLYING = "flying";
    public static string OBJECT_VIEW_POSE = "pose";
    public static string OBJECT_VIEW_IS_MIRRORED = "isMirrored";
    public static string OBJECT_VIEW_POSSESSED_BALL = "possessedBall";
    public static string OBJECT_VIEW_ROTATION = "rotation";
    public static string OBJECT_VIEW_CUSTOM_COLOR = "customColor";
    public static string OBJECT_VIEW_CUSTOM_IMAGE = "customImage";
    public static string OBJECT_VIEW_CUSTOM_NAME = "customName";
    public static string OBJECT_VIEW_SIZE = "size";
    public static string OBJECT_VIEW_CUSTOM_IMAGE_WIDTH = "customImageWidth";
    public static string OBJECT_VIEW_CUSTOM_IMAGE_HEIGHT = "customImageHeight";
    public static string OBJECT_VIEW_CUSTOM_SHOW_3D = "customShowIn3D";
    public static string OBJECT_VIEW_CUSTOM_IS_BILLBOARD = "customIsBillboard";
    
    #endregion

    #region INK

    public static string INK_TAG = "Ink";
    public static string INK_ATTR_LENGTH = "length";
    public static string INK_ATTR_FORMAT = "InkFormat";

    #endregion

    #region MULTIPLE KEY FRAMES

    public static string ANIMATED_BOARDLIST_TAG = "AnimBoardList";
    public static string ANIMATED_BOARDVIEW_TAG = "AnimBoardView";
    public static string CONNECTORSLIST_TAG = "ConnectorsList";
    public static string CONNECTORS_TAG = "Connector";
    public static string CONNECTORS_PLAYERS_TAG = "players";
    public static string CONNECTORS_COLOR_TAG = "color";
    public static string CONNECTORS_VISIBILITY_TAG = "visible";
    public static string CONNECTORS_WIDTH_TAG = "width";
    public static string ANIMATED_BOARDVIEW_SPEED_TAG = "speed";
    public static string ANIMATED_BOARDVIEW_SPEED_FLOAT_TAG = "speedFloat";
    public static string ANIMATED_FRAME_TAG = "AnimFrame";
    public static string ANIMATED_PLAYERVIEW_TAG = "AnimPlayerView";	
    public static string ANIMATED_PLAYER_VIEW_INFIELD_ATTR = "infield";										
    public static string ANIMATED_PLAYER_VIEW_SHOWINKPATH_ATTR = "showinkpath";
    public static string ANIMATED_OBJECT_VIEW_TAG = "AnimObjectView";

    #endregion

    #region TEXT

    public static string TEXT_VIEW_ATTR_TEXT = "text";
    public static string TEXT_VIEW_ATTR_FONT_SIZE = "textFontSize";
    public static string TEXT_VIEW_ATTR_WIDTH = "textViewWidth";
    public static string TEXT_VIEW_ATTR_HEIGHT = "textViewHeight";
    public static string TEXT_VIEW_ATTR_FONT_COLOR = "fontColor";
    public static string TEXT_VIEW_ATTR_BG_ACTIVE = "transparentBG";
    public static string TEXT_VIEW_ATTR_BG_COLOR = "bgColor";
    public static string TEXT_VIEW_ATTR_ROTATION = "textRotation";
    public static string TEXT_VIEW_ATTR_ANGLE_2D = "angle2D";
    public static string TEXT_VIEW_ATTR_SHOWS_IN_3D = "showsIn3D";
    public static string TEXT_VIEW_ATTR_IS_BILLBOARD = "isBillboard";
    public static string TEXT_VIEW_ATTR_PINNED = "pinned";

    #endregion

	#region USER SETTINGS

   	public static string USER_SETTINGS_SHOW_HOME_NAME_3D = "showHomeName3D"; 
   	public static string USER_SETTINGS_REALISTIC_EYE_3D = "eye3D";         
   	public static string USER_SETTINGS_SHOW_HOME_NUMBER_3D = "showHomeNumber3D";
    public static string USER_SETTINGS_SHOW_AWAY_NAME_3D = "showAwayName3D";
    public static string USER_SETTINGS_SHOW_AWAY_NUMBER_3D = "showAwayNumber3D";
    public static string USER_SETTINGS_PLAYER_SCALE_3D = "playerScale3D";
    public static string USER_SETTINGS_PLAYER_SCALE = "playerScale"; 
    public static string USER_SETTINGS_ITEM_SCALE = "itemScale"; 
    public static string USER_SETTINGS_TEAM2_SCALE = "team2Scale"; 
    public static string USER_SETTINGS_GOAL_PERSPECTIVE_3D = "hideGoalsPerspective";
 	public static string USER_SETTINGS_BALL_DASHED = "ballDashed";

	#endregion

    public static float a_MultiplierX = 1.0f;
    public static float a_MultiplierY = 1.0f;

    public static float DELTA_COLLIDER_SIZE_X = 0.0f;
    public static float DELTA_COLLIDER_SIZE_Y = 0.0f;

    #region Import/Export

    /// <summary>
    /// Fixed 16-byte buffers; SetKey and SetIV copy into them rather than replacing them, so any
    /// reference taken earlier sees the new bytes.
    /// </summary>
    public static byte[] Key = new byte[16];
    public static byte[] IV = new byte[16];


    /// <summary>
    /// Mirrors the Win32 OPENFILENAME structure for GetOpenFileName and GetSaveFileName; with
    /// sequential layout the field order is the native order, so fields must not be reordered, and
    /// structSize must hold Marshal.SizeOf of the object before a call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class OpenFileName
    {
        public int structSize = 0;
        public IntPtr hwnd = IntPtr.Zero;
        public IntPtr hinst = IntPtr.Zero;
        public string filter = null;
        public string custFilter = null;
        public int custFilterMax = 0;
        public int filterIndex = 0;
        public string file = null;
        public int maxFile = 0;
        public string fileTitle = null;
        public int maxFileTitle = 0;
        public string initialDir = null;
        public string title = null;
        public int flags = 0;
        public short fileOffset = 0;
        public short fileExtMax = 0;
        public string defExt = null;
        public int custData = 0;
        public IntPtr pHook = IntPtr.Zero;
        public string template = null;
    }

    /// <summary>
    /// The [In][Out] attributes make the marshaler copy the fields the dialog fills in, such as
    /// file, filterIndex and fileExtMax, back into the managed object after the call returns.
    /// </summary>
    public class LibWrap
    {
        [DllImport("Comdlg32.dll", CharSet = CharSet.Auto)]
        public static extern bool
            GetOpenFileName([In][Out] FileManagerSettings.OpenFileName ofn);
        [DllImport("Comdlg32.dll", CharSet = CharSet.Auto)]
        public static extern bool
            GetSaveFileName([In][Out] FileManagerSettings.OpenFileName ofn);
    }



    /// <summary>
    /// Native plugin entry point; the chosen path comes back through callBackFunc, not as a return
    /// value. ShowSaveDialogInterface wraps it and adds the fallback.
    /// </summary>
    [DllImport("SaveFileDialog", CallingConvention = CallingConvention.StdCall, EntryPoint = "ShowSaveDialog")]
    extern static void ShowSaveDialog([MarshalAs(UnmanagedType.LPWStr)] String defaultPath, [MarshalAs(UnmanagedType.LPWStr)] String extension, [MarshalAs(UnmanagedType.LPWStr)] String filter, bool isSave, WindowsCallbackDelegate callBackFunc);

    [DllImport("SaveFileDialog", CallingConvention = CallingConvention.StdCall, EntryPoint = "ShowFolderDialog")]
    public extern static void ShowFolderDialog([MarshalAs(UnmanagedType.LPWStr)] String defaultPath, WindowsCallbackDelegate callBackFunc);

    /// <summary>
    /// Receives the chosen path; ShowSaveDialogAlternative passes null on cancel. If native code
    /// keeps the function pointer and calls it later, the delegate instance must stay referenced
    /// from managed code until then, or the garbage collector may collect it.
    /// </summary>
    public delegate void WindowsCallbackDelegate([MarshalAs(UnmanagedType.LPWStr)] string filePath);

    /// <summary>
    /// Each of these imports returns a native pointer, not a managed string; turning it into usable
    /// data is up to the caller.
    /// </summary>
    [DllImport("OSXBundle", EntryPoint = "_getTemporaryFolder2")]
    public extern static IntPtr _getTemporaryFolder2();

    [DllImport("OSXBundle", EntryPoint = "_getReceiptPath")]
    public extern static IntPtr _getReceiptPath();

    [DllImport("OSXBundle", EntryPoint = "_getReceiptPath2")]
    public extern static IntPtr _getReceiptPath2();

    [DllImport("OSXBundle", EntryPoint = "_getReceipt64")]
    public extern static IntPtr _getReceipt64();

    [DllImport("OSXBundle", EntryPoint = "_refreshReceipt")]
    public extern static void _refreshReceipt();

    /// <summary>
    /// Tries the plugin first; any exception from it, such as the library failing to load, is
    /// logged and the Comdlg32 fallback runs with the same arguments. If the fallback also throws,
    /// that is only logged, so callBackFunc may never be called.
    /// </summary>
    public static void ShowSaveDialogInterface(string defaultPath, string extension, string filter, bool isSave, WindowsCallbackDelegate callBackFunc)
    {
        try
        {
            ShowSaveDialog(defaultPath, extension, filter, isSave, callBackFunc);
        }
        catch(Exception ex)
        {
            LogUtils.Log("Dialog error " + ex.Message, false);
            try 
            {
                ShowSaveDialogAlternative(defaultPath, extension, filter, isSave, callBackFunc);    
            }
            catch(Exception ex2)
            {
                LogUtils.Log("Alternative Dialog error " + ex2.Message, false);
            }
        }        
    }
    /// <summary>
    /// Shows the Win32 dialog synchronously and reports through callBackFunc: the chosen path with
    /// backslashes, or null when the dialog returns false.
    /// </summary>
    static private void ShowSaveDialogAlternative(string defaultPath, string extension, string filter, bool isSave, WindowsCallbackDelegate callBackFunc)
    {
        LogUtils.Log("Alternative Dialog", false);

        OpenFileName ofn = new OpenFileName();

        ofn.structSize = Marshal.SizeOf(ofn);

  		// The Win32 filter is label/pattern pairs separated by NULs and ended by a double NUL:
  		// "Images | *.png" becomes "Images \0 *.png\0", and the marshaled string's own terminator
  		// supplies the second NUL.
  		ofn.filter = filter.Replace('|', '\0').Replace(';', '\0') + "\0";
              
        // A string of 1024 NUL characters serves as the output buffer; maxFile gives the dialog
        // its capacity in characters, and the selected path is written back into file.
        ofn.file = new string(new char[1024]);
        ofn.maxFile = ofn.file.Length;          
        ofn.fileTitle = new string(new char[64]);
           
        ofn.maxFileTitle = ofn.fileTitle.Length;
        ofn.initialDir = defaultPath;
        ofn.title = null;            
        ofn.defExt = null;
          
        if(!isSave)
        {
            // A false return, on cancel or dialog error, reports null; otherwise forward slashes
            // are turned into backslashes before the callback.
            if(LibWrap.GetOpenFileName(ofn))
                callBackFunc(ofn.file.Replace("/", "\\"));
            else
                callBackFunc(null);
        }
        else
        {
            ofn.flags = OFN_OVERWRITEPROMPT;
            if(LibWrap.GetSaveFileName(ofn)) 
            {
                // A false return from GetSaveFileName also reports null, through the else branch
                // below.
                string result = ofn.file;

                // Even when the dialog shows the chosen extension,
                // "fileExtMax" property may return 0.
                // In that case, we should concat the extension to the result manually.
                if(ofn.fileExtMax == 0)
                {
                    // filterIndex is 1-based and the split filter alternates label and pattern, so
                    // entry n's pattern sits at index (n-1)*2+1. For "A | *.x|B | *.y" with
                    // filterIndex 2 that is index 3, " *.y", and the text from its first '.' is
                    // ".y". Any failure, such as a pattern without '.' or a zero filterIndex, is
                    // swallowed and the path is returned as typed.
                    try
                    {
                        // Gets the extension
                        string fileFilter = filter.Split('|')[(ofn.filterIndex-1)*2 + 1];
                        string resultExtension = fileFilter.Substring(fileFilter.IndexOf("."));
                        if(resultExtension != ".*") // Ignore it if user selected All type of files.
                            result += resultExtension;
                    }
                    catch {}
                }
                 
                // Return the chosen dir path.
                callBackFunc(result.Replace("/", "\\"));
            }
            else
                callBackFunc(null);

        }
    }
    #endregion

    /// <summary>
    /// Picks the tutorial matching the language: the Portuguese file when the language name
    /// contains "Portugu", the English one otherwise, each falling back to the other file name when
    /// missing. The fallback path is returned without checking that it exists.
    /// </summary>
    public static string GetTutorialProjectPath()
    {
        bool pt = DravatiaManager.GetCurrentLanguage().Contains("Portugu");

        string defaultPath = GetApplicationDefaultProjectsPath();
        string tutorialBR = defaultPath + "/Tutorial_Funcionalidades.pej2";
        string tutorialEN = defaultPath + "/Tutorial_Features.pej2";
        if(pt)
        {            
            if(System.IO.File.Exists(tutorialBR))
                return tutorialBR;
            else
                return tutorialEN;
        }        
        else
        {
            if(System.IO.File.Exists(tutorialEN))
                return tutorialEN;
            else
                return tutorialBR;
        }            
    }

    /// <summary>
    /// Stores a folder, not a file: slashes become '/', and if the path is not an existing
    /// directory the part after the last '/' is dropped. "C:\Proj\game.pej2" becomes "C:/Proj",
    /// saved under the key "Project" when type is PathType.Project. Null or empty input leaves the
    /// stored value unchanged.
    /// </summary>
    public static void SaveLastUsedPath(string path, PathType type)
    {
        if(string.IsNullOrEmpty(path))
            return;

        path = path.Replace("\\", "/");
       
       if (!System.IO.Directory.Exists(path))
        {
            int a = path.LastIndexOf('/');
            path = path.Substring(0, a);
        }
	
        PlayerPrefs.SetString(type.ToString("G"), path);
        // Writes the preferences out at once instead of waiting for the application to quit.
        PlayerPrefs.Save();
    }

   	/// <summary>
   	/// Returns an empty string when nothing has been saved for type.
   	/// </summary>
   	private static string GetLastUsedPath(PathType type)
    {
        return PlayerPrefs.GetString(type.ToString("G"), "");
    }

   	/// <summary>
   	/// A stored folder comes back with a trailing '/'; when none is stored, the root's Data folder
   	/// is returned without a trailing '/' and is not created here.
   	/// </summary>
   	public static string GetImagesUploadPath()
   	{
   		string path = GetLastUsedPath(PathType.ImageImport);
   	
   		if(!string.IsNullOrEmpty(path) && !path.EndsWith("/"))
       		path += "/";
       	else if(string.IsNullOrEmpty(path))
       		path = GetWindowsRootPath() + "/Data";
   			
       	return path;
   	}

   	/// <summary>
   	/// Same rule as GetImagesUploadPath, keyed on PathType.Dropbox.
   	/// </summary>
   	public static string GetLastUsedDropboxPath()
    {
        string path = GetLastUsedPath(PathType.Dropbox);
   	
   		if(!string.IsNullOrEmpty(path) && !path.EndsWith("/"))
       		path += "/";
       	else if(string.IsNullOrEmpty(path))
       		path = GetWindowsRootPath() + "/Data";
   			
       	return path;
    }

    /// <summary>
    /// Parent folder of Application.dataPath, with forward slashes.
    /// </summary>
    public static string GetApplicationPath()
    {
        return Directory.GetParent(Application.dataPath).FullName.Replace("\\", "/");
    }

    /// <summary>
    /// Returns Settings/db under the root, creating it if missing; Path.Combine adds no extra
    /// separator because GetApplicationSettingsPath already ends in '/'.
    /// </summary>
    public static string GetDBPath()
    {
        string path = Path.Combine(GetApplicationSettingsPath(), "db");            
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }                

        return path;
    }
    
    /// <summary>
    /// The root's Data folder with a trailing '/', created if missing; unlike
    /// GetApplicationProjectsPath it ignores any stored project folder.
    /// </summary>
    public static string GetApplicationDefaultProjectsPath()
    {
        string path = GetWindowsRootPath() + "/Data/";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        
        return path;
    }

    /// <summary>
    /// A stored project path and the default Data folder are both returned with a trailing "/", so
    /// callers can append a file name straight onto the result.
    /// </summary>
    public static string GetApplicationProjectsPath()
    {
        string path = "";

        path = GetLastUsedPath(PathType.Project);
        
        if(!string.IsNullOrEmpty(path))
        {
            if(!path.EndsWith("/"))
                return path + "/";
            else
                return path;
        }
        else
        {
            // Only this fallback folder is created here; a stored project folder is returned
            // without checking that it exists.
            path = GetWindowsRootPath() + "/Data";
            string dataPath = path;
            if (!System.IO.Directory.Exists(dataPath))
            {
                System.IO.Directory.CreateDirectory(dataPath);
            }                
            
            return dataPath + "/";
        }                
    }

    /// <summary>
    /// Settings folder under the desktop root, with a trailing '/', created on first use; GetDBPath
    /// and InboxMoveToDocuments build on it.
    /// </summary>
    public static string GetApplicationSettingsPath()
    {
        string path = GetWindowsRootPath() + "/Settings/";
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }                

        return path;
    }

	/// <summary>
	/// Same steps as GetApplicationSettingsPath, but under GetiPhoneRootPath.
	/// </summary>
	public static string GetApplicationSettingsPathOSX()
    {        
        string path = GetiPhoneRootPath() + "/Settings/";
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }                

        return path;
    }    



    #region Export
    /// <summary>
    /// A new, uniquely named folder under the system temp path, created on each call and returned
    /// without a trailing separator; nothing in this class deletes it.
    /// </summary>
    public static string GetTemporaryDirectory()
    {
        string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(tempDirectory);
        return tempDirectory;
    }

    /// <summary>
    /// Builds a .Temp folder inside the last export folder, or inside the root's Data folder when
    /// none is stored, and creates it if missing.
    /// </summary>
    public static string GetTemporaryRoot()
    {
        string path = GetLastUsedPath(PathType.Export);
        
        path = string.IsNullOrEmpty(path)? GetWindowsRootPath() + "/Data/":path;

        if(!path.EndsWith("/"))
            path += "/";
 
        path += "/.Temp/";
   
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);            
        }                
        
        return path;
    }

    /// <summary>
    /// Gives each call its own folder: Data/.Temp/ under the root, then a new GUID-named folder
    /// inside it, both created if missing. The result has no trailing '/', and the stored export
    /// folder is not consulted.
    /// </summary>
    public static string GetTemporaryPath()
    {            
        Guid newGUID = Guid.NewGuid();

        string path = "";

        path = string.IsNullOrEmpty(path)? GetWindowsRootPath() + "/Data/":path;

        if(!path.EndsWith("/"))
            path += "/";
 
        path += ".Temp/";
   
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);            
        }                

        path += newGUID.ToString();

        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);            
        }                

        return path;
    }

    /// <summary>
    /// Last export folder, or the root's Data folder when none is stored, ending in '/' in both
    /// cases; neither is created or checked. GetApplicationExportPath and
    /// GetApplicationExportGallery follow the same steps.
    /// </summary>
    public static string GetApplicationExportPDFPath()
    {
        string path = GetLastUsedPath(PathType.Export);
        
        path = string.IsNullOrEmpty(path)? GetWindowsRootPath() + "/Data/":path;

        if(!path.EndsWith("/"))
            return path + "/";
        else
            return path;
    }
    
    public static string GetApplicationExportPath()
    {
        string path = GetLastUsedPath(PathType.Export);           
        
        path = string.IsNullOrEmpty(path)? GetWindowsRootPath() + "/Data/":path;

        if(!path.EndsWith("/"))
            return path + "/";
        else
            return path;
    }

    public static string GetApplicationExportGallery()
    {
        string path = GetLastUsedPath(PathType.Export);
        
        path = string.IsNullOrEmpty(path)? GetWindowsRootPath() + "/Data/":path;

        if(!path.EndsWith("/"))
            return path + "/";
        else
            return path;
    }

    #endregion

    /// <summary>
    /// Fixed subfolder of Data under the root, returned with a trailing '/' and created if missing.
    /// </summary>
    public static string GetVelroTraFolder()
    {
        string path = GetWindowsRootPath() + "/Data" +  "/VelroTraProjects/";
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);            
        }                
        
        return path;
    }
    /// <summary>
    /// Same steps as GetVelroTraFolder, for a different fixed subfolder of Data.
    /// </summary>
    public static string GetRepositoriesFolder()
    {
        string path = GetWindowsRootPath() + "/Data" +  "/Repositories/";
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);            
        }

        return path;
    }

    public static void ClearExportAndTempFolder()
    {
    }

    /// <summary>
    /// Moves each project file lying directly in GetiPhoneRootPath into the projects folder. A
    /// clash is settled by numbering: if "a.pej2" exists, "a(1).pej2", then "a(2).pej2" are tried
    /// until a free name turns up. A failed move leaves that file in place and the loop goes on; an
    /// error listing the folder ends the call silently.
    /// </summary>
    public static void FileSharingMoveToDocuments()
    {        
        try
        {
            string[] files = System.IO.Directory.GetFiles(GetiPhoneRootPath(), "*" + SAVE_FILE_EXT);
            if (files != null)
            {
                foreach (string file in files)
                {
                    bool found = false;
                    string newPath = GetApplicationProjectsPath() + System.IO.Path.GetFileName(file);
                    int fileCount = 0;

                    while(!found)
                    {
                        if(!System.IO.File.Exists(newPath))
                            found = true;
                        else
                            newPath = GetApplicationProjectsPath() + System.IO.Path.GetFileNameWithoutExtension(file) + "(" + ++fileCount + ")" + SAVE_FILE_EXT;
                    }

                    try
                    {
                        System.IO.File.Move(file, newPath);
                    }
                    catch { }
                }
            }
        }
        catch
        {
        }
    }


    /// <summary>
    /// Moves at most one file per call out of Inbox and returns its new path; null means nothing
    /// was moved, because no file matched, every move failed, or Inbox could not be read. Calling
    /// it again picks up the next file.
    /// </summary>
    public static string InboxMoveToDocuments()
    { 
        string newPath = "";      
       try
       {            
            // Walks the Inbox and all its subfolders, and keeps only project, exported team,
            // VelroTra and repository files. The match is by suffix and is case sensitive.
            var files = System.IO.Directory.GetFiles(GetiPhoneRootPath() + "/Inbox", "*.*", SearchOption.AllDirectories)
                .Where(s => s.EndsWith(SAVE_FILE_EXT)||s.EndsWith(StoredTeamsManager.m_FileExportExt)||s.EndsWith(TPEDIA_PROFILE_FILE_EXT)||s.EndsWith(REPOSITORY_PROFILE_FILE_EXT));
            if (files != null)
            {
                foreach (string file in files)
                {
                    bool found = false;
                    // Files with the team export extension go to the Settings folder and the rest
                    // to the projects folder; this extension comparison is exact.
                    bool isReposition = System.IO.Path.GetExtension(file).Equals(StoredTeamsManager.m_FileExportExt);
                    string basePath = isReposition ? GetApplicationSettingsPath() : GetApplicationProjectsPath();
                    string fileExt = Path.GetExtension(file);
                    newPath = basePath + Path.GetFileName(file); 

                    // Same numbering as in FileSharingMoveToDocuments, but the file keeps its own
                    // extension, e.g. "t.tprep" then "t(1).tprep".
                    int fileCount = 0;

                    while(!found)
                    {                        
                        if(!System.IO.File.Exists(newPath))
                        {
                            found = true;                                
                        }
                        else
                        {
                            newPath = basePath + Path.GetFileNameWithoutExtension(file) + "(" + ++fileCount + ")" + fileExt;
                        }
                    }

                   try
                   {
                        System.IO.File.Move(file, newPath);   
                        return newPath;                     
                   }
                   catch
                   {
                        // A file that cannot be moved is deleted and the loop goes on to the next
                        // match; a failed delete is ignored.
                        try
                        {
                            File.Delete(file);
                        }
                        catch{}
                   }
                }
            }            
            
        }
        catch
        {
           
        }

        return null;
    }

    /// <summary>Gets a string with all J-PEG files formats supported by FileManager.</summary>
    public static string JPG_FILES_WIN_FILTER
    {
        // The trimmed localized text is encoded with Encoding.Default and the bytes are decoded as
        // UTF-8, which gives the text back unchanged where Encoding.Default is UTF-8. The empty
        // setter ignores assignments; the three filter properties below follow the same steps.
        get { return Encoding.UTF8.GetString(Encoding.Default.GetBytes(DravatiaText.FileManagerSettings.JPG_FORMATS.Trim())); }
        private set { }
    }

    /// <summary>Gets a string with all MP4 files formats supported by FileManager.</summary>
    public static string MP4_FILES_WIN_FILTER
    {
        get { return Encoding.UTF8.GetString(Encoding.Default.GetBytes(DravatiaText.FileManagerSettings.VIDEO_FORMATS.Trim())); }
        private set { }
    }

    /// <summary>Gets a string with all image files formats supported by FileManager.</summary>
    public static string IMAGE_FILES_WIN_FILTER
    {
        get { return Encoding.UTF8.GetString(Encoding.Default.GetBytes(DravatiaText.FileManagerSettings.IMAGE_FORMATS.Trim())); }
        private set { }
    }
    
    /// <summary>Gets a string with all PDF files formats supported by FileManager.</summary>
    public static string PDF_FILES_WIN_FILTER
    {
        get { return Encoding.UTF8.GetString(Encoding.Default.GetBytes(DravatiaText.FileManagerSettings.PDF_FORMATS.Trim())); }
        private set { }
    }

    

    /// <summary>
    /// Loads a TextAsset from Resources and passes its raw bytes to SetKeysFromStream.
    /// </summary>
    public static void LoadKeys()
    {
        SetKeysFromStream(((TextAsset)Resources.Load("Textures/TopBar_CenterTex")).bytes);       
    }

    /// <summary>
    /// Takes the 16 bytes at offsets 160 to 175 of a_Bytes and copies the same bytes into both Key
    /// and IV; input shorter than 176 bytes throws IndexOutOfRangeException before either array
    /// changes.
    /// </summary>
    public static void SetKeysFromStream(byte[] a_Bytes)
    {
        byte[] test = new byte[16];
        for(int i = 160; i < 160 + 16; i++)
            test[i - 160] = a_Bytes[i];        
        SetKey(test);       
        SetIV(test);
    }

    /// <summary>
    /// Copies into the existing 16-byte array: a longer a_Key throws ArgumentException, and a
    /// shorter one overwrites only the leading bytes.
    /// </summary>
    public static void SetKey(byte[] a_Key)
    {               
        a_Key.CopyTo(Key, 0);
    }
    public static void SetIV(byte[] a_IV)
    {               
        a_IV.CopyTo(IV, 0);
    }

    /// <summary>
    /// A "Documents" folder inside the user's MyDocuments folder; it is not created here and,
    /// unlike GetWindowsRootPath, its backslashes are left as they are.
    /// </summary>
    public static string GetiPhoneRootPath()
    {
        return Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Documents";
    }

    /// <summary>
    /// persistentDataPath plus "/Documents/", with a trailing '/'; not created here.
    /// </summary>
    public static string GetAndroidRootPath()
    {
        return Application.persistentDataPath + "/Documents/";
    }

    /// <summary>
    /// All desktop storage lives under Documents/Lorsalix/SolneVan, with forward slashes.
    /// </summary>
    public static string GetWindowsRootPath()
    {
        // Not created here; helpers such as GetApplicationSettingsPath create their subfolders,
        // and Directory.CreateDirectory also creates any missing parents.
        return Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments).Replace("\\", "/") + "/Lorsalix/SolneVan";
    }

    /// <summary>
    /// Checks in order and stops at the first failure: empty name, a character from
    /// Path.GetInvalidFileNameChars, then an existing project file in the projects folder. value is
    /// the bare name, so "match" is tested as "match.pej2". The first two checks share one message.
    /// </summary>
    public static bool ValidateFileName(string value, out string errorMessage)
    {
        bool valid = true;
        errorMessage = "";

        if (string.IsNullOrEmpty(value))
        {
            valid = false;
            errorMessage = (DravatiaText.Confirmation.INVALID_FILENAME_TEXT);
            return valid;
        }

        if (value.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1)
        {
            valid = false;
            errorMessage = (DravatiaText.Confirmation.INVALID_FILENAME_TEXT);
            return valid;
        }

        if(System.IO.File.Exists( Path.Combine(GetApplicationProjectsPath(), value + SAVE_FILE_EXT) ))
        {            
            valid = false;
            errorMessage = (DravatiaText.Confirmation.NAME_ALREADY_EXISTS_LABEL);
            return valid;
        }

        return valid;        
    }

    /// <summary>
    /// Same checks as ValidateFileName, but the clash test looks for directoryName + "/" + value +
    /// the project extension.
    /// </summary>
    public static bool ValidateFileFullName(string value, string directoryName, out string errorMessage)
    {
        bool valid = true;
        errorMessage = "";

        if (string.IsNullOrEmpty(value))
        {
            valid = false;
            errorMessage = (DravatiaText.Confirmation.INVALID_FILENAME_TEXT);
            return valid;
        }

        if (value.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1)
        {
            valid = false;
            errorMessage = (DravatiaText.Confirmation.INVALID_FILENAME_TEXT);
            return valid;
        }

        if(System.IO.File.Exists( directoryName + "/" + value + SAVE_FILE_EXT ))
        {            
            valid = false;
            errorMessage = (DravatiaText.Confirmation.NAME_ALREADY_EXISTS_LABEL);
            return valid;
        }

        return valid;        
    }

    /// <summary>
    /// Empty or invalid names fail with the folder message; otherwise the name fails if a folder of
    /// that name exists in the projects folder, whose path already ends in '/'.
    /// </summary>
    public static bool ValidateFolderName(string value, out string errorMessage)
    {
        bool valid = true;
        errorMessage = "";

        if (string.IsNullOrEmpty(value) ||  value.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1)
        {
            valid = false;
            errorMessage = (DravatiaText.FileDialog.INVALID_FOLDER_NAME_TEXT);
            return valid;
        }
        
        if(System.IO.Directory.Exists( GetApplicationProjectsPath() + value ))
        {
            valid = false;
            errorMessage = (DravatiaText.Confirmation.NAME_ALREADY_EXISTS_LABEL);
            return valid;
        }

        return valid;        
    }

    public static string GetApplicationSupportPath()
    {            
        return "";
    }

    #region Sample Projects   

    /// <summary>
    /// Coroutine whose work all runs in the first MoveNext, before its single yield. The copied
    /// flag is set first, so it is set even when the language folder is missing or copies fail.
    /// </summary>
    public static IEnumerator CreateSamplesFolder()
    {     
        UserSettings.SampleProjectsCopied = true;  

        bool pt = DravatiaManager.GetCurrentLanguage().Contains("Portugu");
        string defaultPath = GetApplicationDefaultProjectsPath();

        // Sample projects are copied one file at a time.

        string sampleFolderPath = (Application.streamingAssetsPath + "/SampleProjects"); 

        // "/pt" when the language name contains "Portugu", "/en" otherwise.
        sampleFolderPath += (pt ? "/pt" : "/en") ;

        if(Directory.Exists(sampleFolderPath))
        {   
            if(!System.IO.Directory.Exists(defaultPath))
                System.IO.Directory.CreateDirectory(defaultPath);   
            DirectoryInfo di = new DirectoryInfo(sampleFolderPath);
            // Only top-level files of the language folder are scanned; files without the project
            // extension are skipped.
            foreach(FileInfo sampleFile in di.GetFiles())
            {                
                // Ignore any incompatible project format
                if(sampleFile.Name.EndsWith(SAVE_FILE_EXT, StringComparison.OrdinalIgnoreCase))
                {

                    // If file exists, check if the file size is different to Streaming's file. 
                    // If there is an inconsistence of length, it means the user has updated Streaming's files.
                    FileInfo targetPath = new FileInfo(defaultPath + "/" + sampleFile.Name);
                    // A sample is copied when missing, or, overwriting the copy in Data, when the
                    // two lengths differ; an edited copy of a different size is therefore
                    // replaced, while an edit of the same size survives. Copy errors are ignored.
                    if(!targetPath.Exists)
                    {
                        try
                        {
                            File.Copy(sampleFile.FullName, defaultPath + "/" + sampleFile.Name, true);
                        }
                        catch{}
                    }
                    else if(targetPath.Length != sampleFile.Length)
                    {
                        try
                        {
                            File.Copy(sampleFile.FullName, defaultPath + "/" + sampleFile.Name, true);
                        }
                        catch{}
                    }
                }
            }
        }

        yield return null;
    }
	#endregion

    /// <summary>
    /// Removes or replaces characters invalid in file names. They are escaped and put in a regex
    /// character class, so each one is replaced on its own.
    /// </summary>
    public static string ReplaceInvalidFileNameChars(string s, string replacement = "")
    {
        // The character set comes from Path.GetInvalidFileNameChars on the running platform. On
        // Windows, "a:b?c" with replacement "_" gives "a_b_c", and with the default empty
        // replacement it gives "abc".
        return System.Text.RegularExpressions.Regex.Replace(s, string.Format(@"[{0}]", System.Text.RegularExpressions.Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()))), replacement, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    }
}
