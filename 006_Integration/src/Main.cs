/*
 * Bootstraps the scene and routes files handed to the app by the operating system. Awake loads
 * settings and hooks error logging and file reception. The Start coroutine then initialises data,
 * licensing, UI and teams, and fits the cameras, field and bottom-bar collider to the screen
 * aspect. Each LateUpdate takes any launch path stored by OnFileReceived, keeps it in attachedFile
 * and passes it to OpenAttachedFile, which picks a loader by extension or asks to save first. The
 * Windows registry methods check and create the association between the save extension and the
 * executable.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Globalization;
using Firebase;
using Firebase.Crashlytics;
using Newtonsoft.Json;
using CsvHelper;
using Microsoft.Win32;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Instance points at the live component, and much of the shared state is static so other classes
/// can read it without a reference.
/// </summary>
public class Main: MonoBehaviour{
	// Variable that saves the colliders that make the menu happen
	public const string FIELD = "Campo";
	/// <summary>
	/// GameObject.Find returns only active objects, so this collider object must be active when
	/// SetupButtonsColliders runs.
	/// </summary>
	private const string MAIN_MENU_COLLIDER_PATH = "UIColliders/MainMenuCollider";

	public static bool initFinished;

	public static bool mayQuit = false;
	public GameObject debugCanvas;
	public static BoardManager m_BoardManager;
	public static string m_Text;
	public static bool m_TeamAppearence_JerseyStyleChanged = false;
	public static int m_TeamAppearence_JerseyStyle = 0;
	public static string[] m_TeamAppearence_JerseyStyleText;
	public static bool m_TeamAppearence_ShowEditor = false;
	public static int m_TeamAppearence_ApplyToTeam = 0;
	public static bool m_TeamAppearence_ColorChanged = false;
	public static int m_TeamAppearence_CurrentColor = 0;
	public static Color[] m_TeamAppearence_NewColors;
	public static Rect m_TeamAppearence_WindowRect;
	public static Texture2D m_ColorPicker;
	public static Color m_ColorPicker_CurrentColor;
	public static Texture2D m_TestPlayerNumberTex = null;
	public static Main Instance;
	public static float scaleRatio = 1f;
	const float FIELD_HEIGHT_LIMIT = 0.83333f;
	
	private static bool isPaused = false;
	/// <summary>
	/// Path waiting to be opened; null means nothing is pending. OpenAttachedFile or the
	/// save-confirmation callback clears it once it has been handled.
	/// </summary>
	public static string attachedFile = null;
	/// <summary>
	/// Decides whether a pending file may be deleted when importing is locked. LateUpdate sets it
	/// false for files that arrive through the launch path.
	/// </summary>
	public static bool attachedFileMayDelete = true;
	
	/// <summary>
	/// Zero makes Start lay out the camera, field and colliders at once; any other value makes
	/// waitForResolution poll until Screen.width matches it.
	/// </summary>
	int targetWidth = 0;
	public Image bottomBar;
	public ConnectorViewer connectorViewer2D;

	/// <summary>
	/// Written by OnFileReceived and read, then cleared, by LateUpdate on the main thread.
	/// </summary>
	private string appLaunchURL;

	public static bool openVelroTra = false;

	[DllImport("shell32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern void SHChangeNotify(uint wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

	/// <summary>
	/// Fills a missing shared material on the loaded prefab asset, so every instance made from that
	/// prefab gets the black coach material.
	/// </summary>
	void SetCoachBlackTexture(){
		GameObject coachObj = Resources.Load<GameObject>("Models/coach_blackPrefab");
		Material coachBlackMaterial = Resources.Load<Material>("Models/Materials/2DItems/coach_black_material");
		MeshRenderer coachMeshRenderer = coachObj.GetComponent<MeshRenderer>();
		if(coachMeshRenderer.sharedMaterial == null) {
			coachMeshRenderer.sharedMaterial = coachBlackMaterial;
		}
	}

	/// <summary>
	/// Settings load here, before Start runs, because Start reads UserSettings.SettingsLanguage and
	/// other stored values.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		new FenriRio.UniversalFileAssociation.FileAssociationProviderFactory().GetProvider(false).FileReceived += OnFileReceived;
 
		SetCoachBlackTexture();
		Application.runInBackground = true;
		Application.logMessageReceived += Application_logMessageReceived;
		DravatiaManager.InitializeEmpty();
		FileManagerSettings.LoadKeys();
		UserSettings.LoadSettingsFromFile();
		TPediaSettings.Load();
	}

	/// <summary>
	/// A file opened through the OS file association becomes the launch URL that LateUpdate checks.
	/// </summary>
	void OnFileReceived(FenriRio.UniversalFileAssociation.Data.FileInformation info)
	{
		// Only the path is used, so the stream handed over by the provider is closed straight
		// away.
		info.Stream.Close();
		appLaunchURL = "file://" + info.Path;
	}

	/// <summary>
	/// Only errors and exceptions are forwarded. Warnings and plain logs are ignored.
	/// </summary>
	void Application_logMessageReceived(string condition, string stackTrace, LogType type)
	{
		if(type == LogType.Error || type == LogType.Exception)
		{
			LogUtils.Log("Message received: " + type + "\n" + condition + "\n" + stackTrace);

			// Crashlytics is called only once CrashlyticsInit reports ready. Any failure is
			// swallowed so the log callback itself never throws.
			try
			{
				if (CrashlyticsInit.isReady)
				{
					Crashlytics.LogException(new Exception("Message received: " + type + "\n" + condition + "\n" + stackTrace));
				}
			}
			catch { }
		}
	}

	public void HandleRemoteUpdate()
	{
		LicenseManager.RemoteUpdateURLs();
	}

	IEnumerator Start ()
	{	
		QualityDefines.SetStartupQuality();

		StartCoroutine(WindowsUpdateAndLicenseCheck.CheckUpdate());

		//INITIALIZING "static" VARIABLES :(
		Instance = this;
		
		//Setup Team Appearance messagebox
		m_TeamAppearence_WindowRect = new Rect((Screen.width-550) / 2, (Screen.height-400) / 2, 550, 400);
		// The window rect just before this centres a 550 by 400 box, so on a 1920 by 1080 screen
		// it sits at x 685, y 340. These three colours hold the editor's pending picks.
		m_TeamAppearence_NewColors = new Color[3];
		// Indexed by m_TeamAppearence_JerseyStyle, so style 0 shows as the first entry.
		m_TeamAppearence_JerseyStyleText = new string[] { "Plain", "Verticaly Striped", "Horinzontaly Striped", "Diagonaly Striped" };

		DravatiaManager.SetLanguage(UserSettings.SettingsLanguage);

		StartCoroutine(FileManagerSettings.CreateSamplesFolder());

		DBUtils.CopyDBFileFromStreamingAssets(false, null);

		SportsPositions.LoadPositions();

		// The first run without this PlayerPrefs key loads the stored teams file and sets the key.
		// Every later run loads the default team models instead.
		if (!PlayerPrefs.HasKey("newTeamsChace"))
		{
			Debug.Log("Old Teams");
			StoredTeamsManager.LoadFile();
			PlayerPrefs.SetInt("newTeamsChace", 1);
			PlayerPrefs.Save();
		}
		else
		{
			Debug.Log("New Teams");
			StoredTeamsManager.LoadDefaultTeamModels();
		}
		UIUtils.Init();

		LicenseManager.instance.Initialize();

		// Setting field
		if (targetWidth == 0) { // no need to wait for resolution
            // The order matters: SetUpCamera places the field, SetupFieldBGSize measures it to
            // store the bar geometry, and SetupButtonsColliders reads that geometry.
            SetUpCamera();
			SetupFieldBGSize ();
			SetupButtonsColliders ();
        } else { // need to wait for the resolution
			StartCoroutine (waitForResolution());
        }
		
		// Setting the field
		SportsPositions.SetFieldColliderBounds(GameObject.Find(FIELD).GetComponent<BoxCollider>());

		m_BoardManager = new BoardManager ();
		
		// Ink is placed 0.01 units nearer on z than the field collider so strokes are not hidden
		// inside the field plane.
		InkUtils.DEFAULT_INK_Z = FieldController.GetFieldGameObject().GetComponent<Collider>().transform.position.z - 0.01f;

		if (!UserSettings.GuidIsNew)
		{
			GoogleAnalyticsHelper.LogEvent("StartApp");
		}
		else
		{
			GoogleAnalyticsHelper.LogEvent("NewDevice");
		}

		FormationModel.readFormationsFromFile();

		// Set only after the board manager and formations exist, so other code can wait on this
		// flag.
		initFinished = true;

		StartCoroutine(LicenseManager.PingDeviceOnServer());

		RemoteSettings.Updated += new RemoteSettings.UpdatedEventHandler(HandleRemoteUpdate);

        UIMaster.Instance.Initialize();

        // get system data for windows asociate feature
        try
        {
            // The association check runs as its own coroutine so its confirmation dialog does not
            // hold up the rest of startup.
            StartCoroutine(AssociateFiles());
        }
        catch (Exception)
        {
        }

		//Associated File use

		string[] cmdLineParams = System.Environment.GetCommandLineArgs();
		// The first argument is the executable itself. A second argument, such as the "%1" path
		// that AssociateFile registers, is opened as a board file.
		if(cmdLineParams.Length > 1 && !string.IsNullOrEmpty(cmdLineParams[1])){
			UnityEngine.Debug.Log("Opening associated file at: " + cmdLineParams[1]);
			BoardManager.OpenBoardFile(cmdLineParams[1]);
		}

		if (UserSettings.CollapsedWindow)
		{
			UIMaster.Instance.mainButtons.SetSideMenu(true);
		}

		yield return true;
	}

	/// <summary>
	/// Waits one frame before quitting so the caller's current frame can finish.
	/// </summary>
	public IEnumerator ForceQuit()
	{
		yield return 0;
		Application.Quit();
	}

	/// <summary>
	/// Nothing happens when the extension is already associated. Otherwise it waits a frame, asks
	/// the user, and writes the registry keys only if they accept.
	/// </summary>
	IEnumerator AssociateFiles()
	{
		if (!FileExtensionIsAssociated())
		{
			yield return 0;
			if(TPSettingsDialog.ShowConfirmationDialog(DravatiaText.TPMessenges.DEFAULT_VERSION_MESSAGE, string.Empty, DialogType.warning))
			{
				AssociateFile();
			}
		}

		yield return true;
	}

	/// <summary>
	/// Polls once per frame for at most 50 frames, then lays out anyway and logs the mismatch, so a
	/// wrong resolution never blocks setup.
	/// </summary>
	IEnumerator waitForResolution()
	{
		int i = 0;
		while (Screen.width != targetWidth && i < 50) {
			i++;
			yield return new WaitForEndOfFrame();
		}
		if(i==50) {
			Debug.Log("Error, screen resolution incorrect");
		}

		SetUpCamera();
		SetupFieldBGSize ();
		SetupButtonsColliders ();
	}

	/// <summary>
	/// Answering "no" discards the unsaved edits and opens the pending file. Every answer clears
	/// the dialog guard and the pending path.
	/// </summary>
	public void OpenProjectSaveConfirmation (ConfirmationDialog.DialogResult result)
	{
		if (result == ConfirmationDialog.DialogResult.no)
		{
			ToolbarController.Instance.CloseToolbars();
			BoardManager.OpenBoardFile (attachedFile);
		}

		dialogOpened = false;
		attachedFile = null;
	}

	string CheckFileParam(string launchURL)
	{
		if (launchURL != null)
		{
			if (launchURL.EndsWith(FileManagerSettings.SAVE_FILE_EXT, StringComparison.OrdinalIgnoreCase)
				&& !launchURL.ToLower(CultureInfo.InvariantCulture).Contains("/inbox")
				&& !launchURL.Contains("/code")
				&& launchURL.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				return launchURL.Substring("file://".Length);
			}
		}
		return null;
	}

    /// <summary>
    /// Always false, so LateUpdate always runs its file-path branch.
    /// </summary>
    bool CheckCustomURL()
    {
        return false;
    }

    /// <summary>
    /// Retries every half second until Start has created m_BoardManager, then opens the account
    /// dialog a frame before redeeming the token.
    /// </summary>
    IEnumerator RedeemPromocode(String token)
    {
        while (Main.m_BoardManager == null)
        {
            yield return new WaitForSeconds(.5f);
        }
        {
            DialogController.Instance.OpenAccountDialog();
        }
        yield return 0;
        LicenseManager.instance.RedeemPromocode(token);
    }

    /// <summary>
    /// Waits for m_BoardManager in the same way, then opens the projects browser only in 2D view
    /// and only when no dialog is already open.
    /// </summary>
    IEnumerator OpenProjects()
    {
        while (Main.m_BoardManager == null)
        {
            yield return new WaitForSeconds(.5f);
        }
        {
			bool dialogOpened = DialogController.Instance.IsDialogOpen();
			if (MainButtons.is2DView && !dialogOpened)
			{
				UIMaster.Instance.menuButtons.OpenButtonClicked();
			}
        }
    }

	/// <summary>
	/// The lock and isPaused act only on transitions, so a repeated pause or resume event does not
	/// hide or refresh the activity twice.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		lock (typeof(Main))
		{
			if (pause && !isPaused)
			{
				isPaused = true;
				BoardManager.ForceHideActivity();
			}
			else if (isPaused && !pause)
			{
				isPaused = false;
				BoardManager.RefreshActivity();
			}
		}
	}

    public void TemporarySave()
    {
    }

    void OpenTemporarySave()
    {
    }

	void OnApplicationQuit ()
	{
		UnityEngine.Debug.Log("app quiting");
		// With unsaved edits and mayQuit still false, the quit is cancelled and a save dialog
		// opens instead. The log is closed only when the quit goes ahead.
		if (mayQuit == false && BoardManager.m_CurrentFileEdited)
		{
			Debug.Log("Cancelled quit, unsaved project");
			Application.CancelQuit();
			DialogController.Instance.OpenConfirmationDialog (ConfirmationDialog.DialogType.cancel, DravatiaText.Confirmation.SAVE_CHANGES_QUIT_TEXT, UIMaster.Instance.menuButtons.ExitSaveConfirmation);
		}
		else{
			LogUtils.Close();
		}
	}

	/// <summary>
	/// Only waits two seconds and does nothing else.
	/// </summary>
	public IEnumerator hideActivityView() {
		yield return new WaitForSeconds (2);
	}

	private bool dialogOpened = false;

	void LogoCallback(Texture2D a_Texture)
	{
		// A null texture leaves the current team 1 logo unchanged.
		if (a_Texture != null)
		{
			BoardManager.m_CurrentTeam1Model.SetLogo(a_Texture);
		}
	}

	/// <summary>
	/// Builds a fresh w by h texture pixel by pixel on every call, so it costs w times h SetPixel
	/// calls each time. GUI calls are valid only during OnGUI.
	/// </summary>
	void Render_Colored_Rectangle(int x, int y, int w, int h, float r, float g, float b)
	{
		Texture2D texture = new Texture2D(w, h);

		Color rectangleColor = new Color(r, g, b);

		for (int i = 0; i < w; i++)
		{
			for (int j = 0; j < h; j++)
			{
				texture.SetPixel (i, j, rectangleColor);
			}
		}
		texture.Apply ();

		// Get rid of the default box style.
		GUIStyle style = new GUIStyle ();
		// This replaces the global skin's box style, so every later GUI.Box drawn with that skin
		// loses its default padding and background.
		GUI.skin.box = style;
		// Note that if you don't clear the box style, 
		// the image would get drawn inside the padding 
		// of the box style.
		GUI.Box(new Rect(x, y, w, h), texture);
	}

	/// <summary>
	/// ScreenShotName(1920, 1080) gives "&lt;dataPath&gt;/screenshots/screen_1920x1080_" plus a
	/// local-time stamp in yyyy-MM-dd_HH-mm-ss form and ".png".
	/// </summary>
	public static string ScreenShotName(int width, int height) {
		return string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png", 
			Application.dataPath,
			width, height, 
			DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	/// <summary>
	/// SetUpCamera pairs this list by index with refCameras43 or refCameras169, so all three arrays
	/// must keep the same length and order.
	/// </summary>
	public string[] destCameras = {
		"ThumbCameraVertical",
		"ThumbCamera",
		"PhotoThumbCamera",
		"ThumbCamera1",
		"PhotoThumbCamera1",
		"ThumbCamera2",
		"PhotoThumbCamera2",
		"PhotoThumbCamera1_43",
		"PhotoThumbCamera2_43",
		"Perspective0_169",
		"PhotoPerspective0_169",
		"Perspective0_169_inv",
		"PhotoPerspective0_169_inv",
		"Perspective1_169",
		"PhotoPerspective1_169",
		"Perspective1_169_inv",
		"PhotoPerspective1_169_inv",
		"Perspective2_169",
		"PhotoPerspective2_169",
		"Perspective2_169_inv",
		"PhotoPerspective2_169_inv",
		"Perspective0_43",
		"Perspective0_43_inv",
		"PhotoPerspective0_43_inv",
		"Perspective1_43",
		"PhotoPerspective1_43",
		"Perspective1_43_inv",
		"PhotoPerspective1_43_inv",
		"Perspective2_43",
		"PhotoPerspective2_43",
		"Perspective2_43_inv",
		"PhotoPerspective2_43_inv"
	};

	public string[] refCameras43 = {
		"ThumbCameraVertical",
		"ThumbCamera",
		"PhotoThumbCamera",
		"ThumbCamera1",
		"PhotoThumbCamera1",
		"ThumbCamera2",
		"PhotoThumbCamera2",
		"PhotoThumbCamera1_43",
		"PhotoThumbCamera2_43",
		"Perspective0_169",
		"PhotoPerspective0_169",
		"Perspective0_169_inv",
		"PhotoPerspective0_169_inv",
		"Perspective1_169",
		"PhotoPerspective1_169",
		"Perspective1_169_inv",
		"PhotoPerspective1_169_inv",
		"Perspective2_169",
		"PhotoPerspective2_169",
		"Perspective2_169_inv",
		"PhotoPerspective2_169_inv",
		"Perspective0_43",
		"Perspective0_43_inv",
		"PhotoPerspective0_43_inv",
		"Perspective1_43",
		"PhotoPerspective1_43",
		"Perspective1_43_inv",
		"PhotoPerspective1_43_inv",
		"Perspective2_43",
		"PhotoPerspective2_43",
		"Perspective2_43_inv",
		"PhotoPerspective2_43_inv"
	};

	/// <summary>
	/// Matches refCameras43 except for four thumbnail entries, which point at _169 reference
	/// cameras.
	/// </summary>
	public string[] refCameras169 = {
		"ThumbCameraVertical",
		"ThumbCamera_169",
		"PhotoThumbCamera_169",
		"ThumbCamera1_169",
		"PhotoThumbCamera1",
		"ThumbCamera2_169",
		"PhotoThumbCamera2",
		"PhotoThumbCamera1_43",
		"PhotoThumbCamera2_43",
		"Perspective0_169",
		"PhotoPerspective0_169",
		"Perspective0_169_inv",
		"PhotoPerspective0_169_inv",
		"Perspective1_169",
		"PhotoPerspective1_169",
		"Perspective1_169_inv",
		"PhotoPerspective1_169_inv",
		"Perspective2_169",
		"PhotoPerspective2_169",
		"Perspective2_169_inv",
		"PhotoPerspective2_169_inv",
		"Perspective0_43",
		"Perspective0_43_inv",
		"PhotoPerspective0_43_inv",
		"Perspective1_43",
		"PhotoPerspective1_43",
		"Perspective1_43_inv",
		"PhotoPerspective1_43_inv",
		"Perspective2_43",
		"PhotoPerspective2_43",
		"Perspective2_43_inv",
		"PhotoPerspective2_43_inv"
	};

	/// <summary>
	/// Set true in the non-4:3 layout branch; nothing in this class sets it back to false.
	/// </summary>
	public static bool isFieldScaleForNot43 = false;

	/// <summary>
	/// Parent of the reference cameras. It is switched on only while SetUpCamera copies from them,
	/// because GameObject.Find cannot see inactive objects.
	/// </summary>
	public GameObject refCamerasGO;

	/// <summary>
	/// Copies position, rotation and field of view from each reference camera onto its matching
	/// scene camera, choosing the 4:3 or wide set by comparing the screen aspect with
	/// UIUtils.DEFAULT_WIDTH and UIUtils.DEFAULT_HEIGHT.
	/// </summary>
	public void SetUpCamera () {
		float aspectScreen = (float) Screen.width / (float) Screen.height;

		float aspect43 = (float) UIUtils.DEFAULT_WIDTH / (float) UIUtils.DEFAULT_HEIGHT;

		string[] refCameras = null;

		String target_prefix = "2dViewContainer/2dView/";

		String refPrefix = "RefCameras/Soccer/";

		refCamerasGO.SetActive(true);
		if (UIUtils.AlmostEqual (aspectScreen, aspect43)) {
			refCameras = refCameras43;
		} else {
			refCameras =  refCameras169;
			
		}

		for (int i = 0; i < destCameras.Length; i++) {
			String path = target_prefix + destCameras[i];
			String refPath = refPrefix + refCameras[i];
			Camera cam =GameObject.Find(path).GetComponent<Camera>();
			Camera refCamera = GameObject.Find(refPath).GetComponent<Camera>();

			cam.transform.position = refCamera.transform.position;
			cam.transform.eulerAngles =  refCamera.transform.eulerAngles;
			cam.fieldOfView = refCamera.fieldOfView;
		}
		if (UIUtils.AlmostEqual (aspectScreen, aspect43)) {
			SportsPositions.SetFieldTransform (GameObject.Find (FIELD), true);
		} else {
			SportsPositions.SetFieldTransform (GameObject.Find (FIELD), false);
			isFieldScaleForNot43 = true;
		}
		refCamerasGO.SetActive(false);

		// Integer division sets the orthographic size to half the screen height, so one world unit
		// equals one pixel; at 1080 rows the size is 540.
		GameObject.Find ("Gui Camera").GetComponent<Camera> ().orthographicSize = Screen.height / 2;
		GameObject.Find ("PlayerNamesCamera").GetComponent<Camera> ().orthographicSize = Screen.height / 2;
	}

	/// <summary>
	/// Runs every frame: a valid launch path becomes the pending attachedFile, and any other launch
	/// URL is dropped. Either way the pending file is then processed.
	/// </summary>
	private void LateUpdate ()
	{
		//General Library Activity: receives deeplink
		if (!CheckCustomURL())
		{
			string validUrl;
			if ((validUrl = CheckFileParam(appLaunchURL)) != null)
			{
				attachedFile = validUrl;
                attachedFileMayDelete = false;
                appLaunchURL = null;
				OpenAttachedOrTemporary();
			}
			else
			{
				appLaunchURL = null;
				OpenAttachedOrTemporary();
			}
		}
	}

	/// <summary>
	/// Alternates between frames so that a pending file opens on the second LateUpdate call after
	/// it appears, not the first.
	/// </summary>
	bool load = false;

	void OpenAttachedOrTemporary()
	{
		if (attachedFile != null && !UIMaster.Instance.IsInitializing())
		{
			// Clears this sport's TemporarySave PlayerPrefs flag whenever an attached file is
			// about to be handled.
			PlayerPrefs.SetInt("TemporarySave" + ((int)BoardManager.m_CurrentSport), 0);
			
			if (load == false)
			{
				Debug.Log("Closing");
				load = true;
				return;
			}
			load = false;
			UIMaster.Instance.mainButtons.MenuButtonClicked();
			OpenAttachedFile();
		}
	
		// A one-shot request: the flag is cleared before the projects dialog opens, so the dialog
		// opens only once per request.
		if (openVelroTra){
			openVelroTra = false;

			DialogController.Instance.OpenVelroTraProjectsDialog(TPediaSettings.GetDefaultTpediaProfile());
		}
	}

	void OpenAttachedFile(bool internalFile = false)
	{
		// Import is refused when the IMPORT_ATTACHMENT feature is limited, unless the path is
		// recognised as a promocode.
		LicenseManager.FEATURE_LOCKED_RESULT lockResult = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.IMPORT_ATTACHMENT);
		if ((lockResult != LicenseManager.FEATURE_LOCKED_RESULT.NO_LIMIT) && !BoardManager.pathIsPromocode(attachedFile))
		{
			try
			{
				// Files that came through the launch path have attachedFileMayDelete set false, so
				// a refused import leaves them on disk.
				if (attachedFileMayDelete)
				{
					File.Delete(attachedFile);
				}
				attachedFile = null;
			} catch { }
			Demo.ShowFeatureLockedMessage(lockResult);
			return;
		}
		string ext = System.IO.Path.GetExtension(attachedFile);
		// The team export extension is compared case-sensitively, while the profile extensions in
		// the next branch ignore case.
		if(ext.Equals(StoredTeamsManager.m_FileExportExt))
		{
			ToolbarController.Instance.CloseToolbars();
			StoredTeamsManager.LoadFileAsync(attachedFile, true, false, false);

			attachedFile = null;
		}
		else if (ext.Equals(FileManagerSettings.TPEDIA_PROFILE_FILE_EXT, StringComparison.OrdinalIgnoreCase)
			|| ext.Equals(FileManagerSettings.REPOSITORY_PROFILE_FILE_EXT, StringComparison.OrdinalIgnoreCase))
		{
			// Profile files are deleted after loading whatever attachedFileMayDelete says, and
			// errors from the delete are ignored.
			FileDialogListener.LoadTPediaProfileDelegateStatic(attachedFile);
			try
			{
				File.Delete(attachedFile);
			}
			catch { }
			attachedFile = null;
		}
		else if (!BoardManager.m_CurrentFileEdited)
		{
			// With no unsaved edits the board opens at once. Otherwise a single confirmation
			// dialog opens, guarded by dialogOpened, while attachedFile stays pending until
			// OpenProjectSaveConfirmation runs.
			ToolbarController.Instance.CloseToolbars();
			BoardManager.OpenBoardFile (attachedFile);
			attachedFile = null;
		}
		else if (!dialogOpened)
		{
			DialogController.Instance.OpenConfirmationDialog (ConfirmationDialog.DialogType.cancel, DravatiaText.Confirmation.SAVE_CHANGES_TEXT, OpenProjectSaveConfirmation);
			dialogOpened = true;
		}
	}

	/// <summary>
	/// Field corners in world space, written by SetupFieldBGSize.
	/// </summary>
	static Vector3 bottomRight;
	static Vector3 topLeft;

	/// <summary>
	/// Bottom-bar geometry in UI camera space. SetupFieldBGSize writes it and SetupButtonsColliders
	/// reads it, so that order must hold.
	/// </summary>
	static Vector3 barPosition;
	static Vector2 barSize;

	/// <summary>
	/// Projects the bar's corners through the UI camera to screen pixels, then through the main
	/// camera to world points at the collider's depth, and fits the box collider to that rectangle.
	/// </summary>
	public static void SetupButtonsColliders () {
		
		GameObject colliders = GameObject.Find(MAIN_MENU_COLLIDER_PATH);

		Vector3 barTL = UIUtils.uiCamera.WorldToScreenPoint(new Vector3(barPosition.x - barSize.x / 2f, barPosition.y, UIUtils.uiCamera.transform.position.z - barPosition.z));
		Vector3 barBR = UIUtils.uiCamera.WorldToScreenPoint(new Vector3(barPosition.x + barSize.x / 2f, barPosition.y - barSize.y / 2f, UIUtils.uiCamera.transform.position.z - barPosition.z));

		Vector3 colliderTL = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(barTL.x, barTL.y, colliders.transform.position.z - UnityEngine.Camera.main.transform.position.z));
		// The lower corner is raised by 2 screen pixels, which makes the collider slightly shorter
		// than the bar.
		Vector3 colliderBR = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(barBR.x, barBR.y + 2, colliders.transform.position.z - UnityEngine.Camera.main.transform.position.z));

		// The collider sits at the midpoint of the two corners and 0.5 units nearer than the field
		// on z, so it takes clicks before the field does. Its size is made positive with Mathf.Abs
		// because the corner order can flip.
		colliders.transform.position = new Vector3(colliderTL.x + (colliderBR.x - colliderTL.x) / 2, colliderTL.y + (colliderBR.y - colliderTL.y) / 2, GameObject.Find(FIELD).transform.position.z - 0.5f);
		colliders.GetComponent<BoxCollider>().size = new Vector3(Mathf.Abs(colliderBR.x - colliderTL.x), Mathf.Abs(colliderBR.y - colliderTL.y), 0);
	}

    /// <summary>
    /// Sets the global scaleRatio from the screen size and measures the field edge to size the
    /// bottom bar. On wide screens it also pulls the bottom bar's top offset to -25.
    /// </summary>
    private void SetupFieldBGSize () {
		
		float aspectScreen = (float) Screen.width / (float) Screen.height;

		float aspect43 = (float) UIUtils.DEFAULT_WIDTH / (float) UIUtils.DEFAULT_HEIGHT;

		GameObject field = GameObject.Find(FIELD);
		Bounds bounds = field.GetComponent<MeshFilter>().sharedMesh.bounds;

		// The two corners come from the field mesh's local bounds, transformed into world space.
		bottomRight = field.transform.TransformPoint (bounds.center.x + bounds.min.x, 0, bounds.center.z + bounds.max.z);
		topLeft = field.transform.TransformPoint (bounds.center.x + bounds.max.x, 0, bounds.center.z + bounds.min.z);

		if (UIUtils.AlmostEqual (aspectScreen, aspect43)) {
			scaleRatio = (float) Screen.width / (float) UIUtils.DEFAULT_WIDTH;
		} else {
			bottomBar.rectTransform.offsetMax = new Vector2 (bottomBar.rectTransform.offsetMax.x, -25f);

			RectTransform canvasRect = UIMaster.Instance.threeDUI.cameraOverview.GetComponent<RectTransform>();

			// On a 4:3 screen the ratio follows width, for example 2048 over a default width of
			// 1024 gives 2. On wide screens it follows height scaled by WIDE_RES_FIELD_SCALE.
			scaleRatio = (float) Screen.height / (float) UIUtils.DEFAULT_HEIGHT * UIUtils.WIDE_RES_FIELD_SCALE;
		}

		Camera cam = UnityEngine.Camera.main;

		Vector3 screenTopRight = cam.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, cam.transform.position.z - field.transform.position.z));
		screenTopRight.z = field.transform.position.z;
		Vector2 topLeftCornerPos = UIUtils.CalculateRelativePos (new Vector3 (topLeft.x, topLeft.y + (bottomRight.y - topLeft.y) * UIUtils.FIELD_BOTTOM_BAR_RELATIVE_YPOS, field.transform.position.z), UnityEngine.Camera.main);
		Vector2 relativePos = UIUtils.CalculateRelativePos (screenTopRight, UnityEngine.Camera.main) - topLeftCornerPos;

		// The bar is two pixels wider than the screen. Its height is the screen-fraction gap
		// between the field edge and the screen top, converted to pixels and rounded outward.
		barSize = new Vector2 (Screen.width + 2, Mathf.Abs(Mathf.Ceil(- relativePos.y * Screen.height - 0.5f)));
		barPosition = new Vector3 (-1, Mathf.Floor(topLeftCornerPos.y * Screen.height - barSize.y / 2f), 0);

	}

	/// <summary>
	/// Whole seconds since the Unix epoch in UTC, truncated to an int.
	/// </summary>
	public int GetEpochTime () {
		System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		return (int) (System.DateTime.UtcNow - epochStart).TotalSeconds;
	}

	/// <summary>
	/// Writes per-user registry classes that map the save extension to an application key whose
	/// open command passes the file path as "%1". It then clears Explorer's per-user choice so the
	/// new mapping takes effect.
	/// </summary>
	public void AssociateFile()
	{
		string FileExt = FileManagerSettings.SAVE_FILE_EXT;
		string appName = "SolneVanNew";
		string appApplication = FileManagerSettings.GetApplicationPath().Replace("/", "\\") + "\\SolneVanNew.exe";
		string appIcon = FileManagerSettings.GetApplicationPath().Replace("/", "\\") + "\\SolneVanNew_0.ico";

		RegistryKey BaseKey = Registry.CurrentUser.CreateSubKey("Software");
		BaseKey = BaseKey.CreateSubKey("Classes");
		
		// Any existing key for the extension is deleted with its whole subtree before it is
		// recreated, so stale subkeys do not survive.
		if (BaseKey.OpenSubKey(FileExt, true) != null)
		{
			BaseKey.DeleteSubKeyTree(FileExt);
		}

		BaseKey = BaseKey.CreateSubKey(FileExt);
		BaseKey.SetValue("", appName);
		BaseKey = BaseKey.CreateSubKey(appName);
		BaseKey.CreateSubKey("ShellNew");
		BaseKey.Close();

		BaseKey = Registry.CurrentUser.OpenSubKey ("Software", true);
		BaseKey = BaseKey.OpenSubKey("Classes", true);
		BaseKey = BaseKey.CreateSubKey (appName);
		BaseKey.SetValue ("", appName);

		BaseKey = BaseKey.CreateSubKey ("shell");
		BaseKey.SetValue ("", "open");
		BaseKey = BaseKey.CreateSubKey ("open");
		BaseKey.SetValue ("", "&Open");
		BaseKey = BaseKey.CreateSubKey ("command");
		// The executable path and "%1" are each quoted so that paths containing spaces arrive as a
		// single argument.
		BaseKey.SetValue ("", "\"" + appApplication + "\" \"%1\"");
		BaseKey.Close ();

		BaseKey = Registry.CurrentUser.OpenSubKey ("Software\\Classes\\" + appName, true);
		BaseKey = BaseKey.CreateSubKey ("DefaultIcon");
		BaseKey.SetValue ("", appIcon);
		BaseKey.Close ();

		// Removing UserChoice and OpenWithProgids makes Explorer fall back to the class mapping
		// written above. The key may not exist, hence the null check.
		BaseKey = Registry.CurrentUser.OpenSubKey ("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\" + FileExt, true);

		if (BaseKey != null) {
			if (BaseKey.OpenSubKey ("UserChoice") != null) {
				BaseKey.DeleteSubKey ("UserChoice");
			}
			if (BaseKey.OpenSubKey ("OpenWithProgids") != null) {
				BaseKey.DeleteSubKey ("OpenWithProgids");
			}
			BaseKey.Close ();
		}

        // Tells the shell that an association changed so Explorer reloads it without a restart.
        SHChangeNotify (0x08000000, 0x0000, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>
    /// A per-user UserChoice whose ProgId lacks the app name returns false at once. Otherwise a
    /// match in either the per-user classes or HKEY_CLASSES_ROOT counts as associated.
    /// </summary>
    public bool FileExtensionIsAssociated()
    {
        string FileExt = FileManagerSettings.SAVE_FILE_EXT;
        string appName = "SolneVanNew";
        string keyFileExt = @"Software\Classes\" + @FileExt;
        string keyAppName = @"Software\Classes\" + @appName;
        string defaultUsedFileExt = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\" + @FileExt + @"\UserChoice";

        bool extensionIsAssociated = false;

        RegistryKey regWin10UserOpenWith = Registry.CurrentUser.OpenSubKey(@defaultUsedFileExt);
        if (regWin10UserOpenWith != null)
        {
            string keyValueRaw = regWin10UserOpenWith.GetValue("ProgId").ToString();
            regWin10UserOpenWith.Close();
            if (keyValueRaw.Contains(appName))
            {
                extensionIsAssociated = true;
            }
            else
            {
                return false;
            }
        }
        // The extension's default value is checked only when the application key itself exists
        // under the per-user classes.
        RegistryKey regTargetApp = Registry.CurrentUser.OpenSubKey(keyAppName);
        if (regTargetApp != null)
        {
            regTargetApp.Close();

            RegistryKey regExtApp = Registry.CurrentUser.OpenSubKey(keyFileExt);
            if (regExtApp != null)
            {
                string value = regExtApp.GetValue("").ToString();

                if (value.Equals(appName))
                {
                    extensionIsAssociated = true;
                }
                regExtApp.Close();
            }
        }

        // HKEY_CLASSES_ROOT merges per-user and machine-wide classes, so a machine-wide mapping
        // also counts here.
        RegistryKey regExtAppClassed = Registry.ClassesRoot.OpenSubKey(FileExt);
        if (regExtAppClassed != null)
        {
            string value = regExtAppClassed.GetValue("").ToString();

            if (value.Equals(appName))
            {
                extensionIsAssociated = true;
            }
        }

        return extensionIsAssociated;
    }
}
