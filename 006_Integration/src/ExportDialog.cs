/*
 * Runs the export card: it shows and enables its export buttons to suit the current board and
 * view, then sends each button to a save or folder dialog, a follow-up dialog or a cloud sync
 * menu. File exports pass a FileDialogListener method to FileManagerSettings as the callback, so
 * the export itself runs only once that callback gets a path; the Standalone methods here take
 * such a path and do the export. Initialize must run before StartDialog, because StartDialog
 * indexes exportButtons. The sync menu methods share currentSyncProvider, which OpenDropBox or
 * OpenGDriveSync set through OpenSyncMenu before the menu's other buttons use it.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.ComponentModel;
using CsvHelper;
using System.Collections.Generic;
using Integration.API;

/// <summary>
/// Dialog Card: Form Export
/// </summary>
public class ExportDialog : DefaultDialogController
{
	public RectTransform buttonsGrid					= null;

	public ImageToggle verticalVideoToggle = null;
	public ImageToggle verticalImageToggle	= null;
	/// <summary>
	/// Every DualButton under buttonsGrid, in hierarchy order. StartDialog addresses them by index
	/// 0 to 5, so reordering the grid's children changes which button each index controls.
	/// </summary>
	private DualButton[] exportButtons;

	public GameObject dropboxMenu 						= null;
	public GameObject dropboxContainer 				= null;
	public RectTransform   bg 								= null;
	public RectTransform   separator1 				= null;
	public RectTransform   separator2				  = null;
	public Text dropboxSyncLabel 							= null;
	public Text dropboxLoginoutLabel 					= null;
	public DualButton dropboxSyncButton				= null;
	public DualButton dropboxComButton 				= null;

	/// <summary>
	/// The provider the sync menu currently acts on. It is null until OpenSyncMenu runs, and
	/// RefreshSyncMenu, DropboxOpencom, DropboxLoginOut and SyncFolder all dereference it.
	/// </summary>
	private SyncManagerProvider currentSyncProvider   = null;
	private DropboxManager      m_DropboxManager      = null;
	private GDriveManager       m_GDriveManager       = null;
	private string tpediaPath                         = null;

	public void Start()
	{
	}

	public void Initialize()
	{
		// Passing true includes inactive children, so buttons hidden by an earlier StartDialog
		// keep their index.
		exportButtons = buttonsGrid.GetComponentsInChildren<DualButton>(true);

		verticalVideoToggle.SetState(true);
		verticalImageToggle.SetState(true);

		// Each manager is created only once and reused on later Initialize calls, so its state
		// stays with this dialog instance.
		if (m_DropboxManager == null)
		{
			m_DropboxManager = new DropboxManager();
		}

		if (m_GDriveManager == null)
		{
			m_GDriveManager = new GDriveManager();
		}
	}

	/////////////////////////////////////////////////////////////////

	public void StartDialog()
	{	
		// Buttons 0 and 2 are enabled first because the 3D block below may disable them again, so
		// this reset must come before it.
		exportButtons[0].EnableButton();
		exportButtons[2].EnableButton();

		dropboxContainer.SetActive(true);
		// StartDialog hides button 3 in every layout.
		exportButtons[3].gameObject.SetActive(false);

		// Button 1 is the one ExportVideoButtonClicked tests for interactability. On boards that
		// are not AnimatedBoardView it is disabled.
		if (BoardManager.m_CurrentBoardView is AnimatedBoardView)// Animation Board
		{
			exportButtons[1].DeactivateButton(false);
		}
		else
		{
			exportButtons[1].DisableButton();
		}

		// Three layouts follow. In 2D, when the share repository dialog is due, button 4 is shown.
		// In 3D, when VersionUtils rates Application.version at or above 5.5.0, button 5 is shown.
		// Otherwise neither is shown. The background width and both separator heights are resized
		// to match each layout.
		if (RepositoryManager.Instance.ShallShowDialog(RepositoriesDialogController.MODE.SHARE) 
			&& MainButtons.is2DView)
		{
			exportButtons[5].gameObject.SetActive(false);
			bg.SetSizeDeltaX(900);
			separator1.SetSizeDeltaY(890);
			separator2.SetSizeDeltaY(890);
			exportButtons[4].gameObject.SetActive(true);
		}
		else if (!MainButtons.is2DView && VersionUtils.CompareVersionAToB(Application.version,"5.5.0") >= 0)
		{
			exportButtons[5].gameObject.SetActive(true);	
			bg.SetSizeDeltaX(924);
			separator1.SetSizeDeltaY(914);
			separator2.SetSizeDeltaY(914);
			exportButtons[4].gameObject.SetActive(false);
		}
		else
		{
			exportButtons[5].gameObject.SetActive(false);
			bg.SetSizeDeltaX(757.66f);
			separator1.SetSizeDeltaY(748);
			separator2.SetSizeDeltaY(748);
			exportButtons[4].gameObject.SetActive(false);
		}

		if (!MainButtons.is2DView)
		{
			Board3DManager.Set3dNavigationEnabled(false);

			// In 3D on an animated board, button 1 is disabled while playback runs. Buttons 0 and
			// 2 stay enabled only if playback is paused. When nothing plays, button 1 is enabled.
			if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
			{
				if (AnimatedBoard3DManager.instance.isPlaying)
				{
					exportButtons[1].DisableButton();

					if (Animated3DObject.isPaused)
					{
						exportButtons[0].EnableButton();
						exportButtons[2].EnableButton();
					}
					else
					{
						exportButtons[0].DisableButton();
						exportButtons[2].DisableButton();
					}
				}
				else
				{
					exportButtons[1].EnableButton();
				}
			}
		}

		// The vertical toggles appear only for camera index 0 without perspective. The image
		// toggle needs 2D, and the video toggle needs 2D and an animated board.
		if (BoardManager.m_CurrentBoardView.m_Camera.cameraIndex == 0 && !BoardManager.m_CurrentBoardView.m_Camera.perspective)
		{
			verticalImageToggle.gameObject.SetActive(MainButtons.is2DView);
			verticalVideoToggle.gameObject.SetActive(MainButtons.is2DView && (BoardManager.m_CurrentBoardView is AnimatedBoardView));
		}
		else
		{
			verticalImageToggle.gameObject.SetActive(false);
			verticalVideoToggle.gameObject.SetActive(false);
		}

		// A hidden toggle is reset to state true, so a choice made while it was visible does not
		// reach StandaloneExportImage or StandaloneExportVideo when the toggle can no longer be
		// seen.
		if (!verticalImageToggle.isActiveAndEnabled)
		{
			verticalImageToggle.SetState(true);
		}

		if(!verticalVideoToggle.isActiveAndEnabled)
		{
			verticalVideoToggle.SetState(true);
		}
	}

	/// <summary>
	/// Closing the card turns 3D navigation back on, which StartDialog turned off in 3D view.
	/// </summary>
	private void CloseDialog()
	{
		DialogController.Instance.CloseExportDialog();
		if (!MainButtons.is2DView)
		{
			Board3DManager.Set3dNavigationEnabled(true);
		}
	}

	/// <summary>
	/// Dialog Cancel button Clicked.
	/// </summary>
	public override void CancelButtonClicked()
	{
		CloseDialog();
	}

	//Image
	public void SettingsButtonClick()
	{
		DialogController.Instance.OpenExportQualitySettingsDialog(this);
	}

	private void ClearExportFolder()
	{
	}

	public void ExportImageButtonClicked()
	{
		ClearExportFolder();

		// The save dialog gets a Windows-style start folder, with forward slashes turned into
		// backslashes, plus the jpg extension and filter and a callback on the scene's
		// FileDialogListener. The card closes straight after, without waiting for the chosen path.
		FileManagerSettings.WindowsCallbackDelegate callback = new FileManagerSettings.WindowsCallbackDelegate(UnityEngine.Object.FindObjectOfType<FileDialogListener>().StandaloneExportImage);
		FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationExportGallery().Replace("/","\\"), "jpg",FileManagerSettings.JPG_FILES_WIN_FILTER,true,callback);

		CloseDialog();
	}


	public void ExportImage360ButtonClicked()
	{
		ClearExportFolder();

		FileManagerSettings.WindowsCallbackDelegate callback = new FileManagerSettings.WindowsCallbackDelegate(UnityEngine.Object.FindObjectOfType<FileDialogListener>().StandaloneExportImage360);
		FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationExportGallery().Replace("/","\\"),"jpg",FileManagerSettings.JPG_FILES_WIN_FILTER,true,callback);
		CloseDialog();
	}

	public void StandaloneExportImage360(string path)
	{
		// A null or empty path ends the call with nothing exported or logged.
		if (string.IsNullOrEmpty(path))
		{
			return;
		}
		// The 360 image is taken only from the current 3D camera.
		BoardExportManager.ExportSshot360(new List<Camera>{Board3DManager.CurrentCameraGameObject.GetComponent<Camera>()}, path, null);
		GoogleAnalyticsHelper.LogEvent("Export360Image"); 
	}

	public void StandaloneExportImage(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return;
		}

		List<Camera> cameras = new List<Camera>();
		//2D view
		if (MainButtons.is2DView)
		{
			// In 2D the thumbnail camera is looked up by the name the board camera reports. The
			// last export argument is the inverse of the vertical image toggle's IsRight.
			cameras.Add(GameObject.Find(BoardManager.m_CurrentBoardView.m_Camera.GetThumbCameraName(false)).GetComponent<Camera>());
			Debug.Log(path);
			BoardExportManager.ExportSshotToCameraRollStandalone(cameras, false,false, path, !verticalImageToggle.IsRight());
			GoogleAnalyticsHelper.LogEvent("Export2DImage");
		}
		//3D view
		else
		{
			cameras.Add(Board3DManager.CurrentCameraGameObject.GetComponent<Camera>());

			if(Board3DManager.IsPlayerNamesActive())
			{
				cameras.Add(Board3DManager.playerNamesCamera.GetComponent<Camera>());
			}
				
			// PrepareForExport runs before the overview UI and overview cameras join the list,
			// after the main camera and the optional player-name camera.
			if (UIMaster.Instance.threeDUI.isOverviewEnabled)
			{
				UIMaster.Instance.threeDUI.PrepareForExport();
				cameras.Add(UIMaster.Instance.threeDUI.uiCamera.GetComponent<Camera>());
				cameras.Add(UIMaster.Instance.threeDUI.overviewCamera.GetComponent<Camera>());
			}
			BoardExportManager.ExportSshotToCameraRollStandalone(cameras, true,true, path,false);
			GoogleAnalyticsHelper.LogEvent("Export3DImage");
		}
	}

	//Video
	public void ExportVideoAfterMessage (ConfirmationDialog.DialogResult result)
	{
		// The dialog result is ignored. Re-entering ExportVideoButtonClicked now finds the tip key
		// set and goes on to the save dialog.
		ExportVideoButtonClicked();
	}

	//Video
	public void ExportVideoButtonClicked()
	{
		// The checks run in order. If button 1 is not interactable, the call ends silently. If
		// EXPORTANIM is locked, the card closes and the lock message shows. If the animation has
		// one frame, the card closes with a message asking for more frames.
		if (!exportButtons[1].isInteractable)
		{
			return;
		}

		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORTANIM);
		if (res != LicenseManager.FEATURE_LOCKED_RESULT.N_A)
		{
			CloseDialog();
			Demo.ShowFeatureLockedMessage(res, null);
			return;
		}

		if (AnimatedBoardManager.m_CurrentAnimatedBoardView.m_NumberOfFrames == 1)
		{
			CloseDialog();
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.ANIMATION_MORE_FRAMES_TEXT, null);
			return;
		}
		
		// On the first 3D video export the tip is shown and the key is saved at once, so the tip
		// appears only once. The card stays open until ExportVideoAfterMessage calls this method
		// again.
		if (!PlayerPrefs.HasKey("3dexportvideotip") && !MainButtons.is2DView)
		{
			DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.TPMessenges.EXPORT_3D_TIP, ExportVideoAfterMessage);
			PlayerPrefs.SetInt("3dexportvideotip", 1);
			PlayerPrefs.Save();
		}
		else
		{
			FileManagerSettings.WindowsCallbackDelegate callback = new FileManagerSettings.WindowsCallbackDelegate(UnityEngine.Object.FindObjectOfType<FileDialogListener>().StandaloneExportVideo);
			FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationExportGallery().Replace("/","\\"), "mp4", FileManagerSettings.MP4_FILES_WIN_FILTER,true,callback);
			CloseDialog();
		}
	}

	public void ExportToRepository(IRepositoryProvider rep, string folder, bool deleteFiles = true, bool exportToFTP = true)
	{

	}

	public void StandaloneExportVideo(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return;
		}

		if (MainButtons.is2DView)
		{
			// 2D exports through AnimatedBoardManager with the inverse of the vertical video
			// toggle's IsRight. 3D starts RecordVideo as a coroutine on Main.Instance.
			AnimatedBoardManager.ExportAnimVideoToCamera(path,!verticalVideoToggle.IsRight());
		}
		else
		{
			Main.Instance.StartCoroutine(AnimatedBoard3DManager.instance.RecordVideo(path));
		}
	}

	//Document
	public void ExportDocumentButtonClicked()
	{
		// In 2D the document choices come from a separate document dialog. In 3D a pdf save dialog
		// opens on the export path, not the gallery used for images and video.
		if (MainButtons.is2DView)
		{
			CloseDialog();
			DialogController.Instance.OpenDocumentDialog();
		}
		else
		{
			FileManagerSettings.WindowsCallbackDelegate callback = new FileManagerSettings.WindowsCallbackDelegate(UnityEngine.Object.FindObjectOfType<FileDialogListener>().ExportDocumentStandalone3D);
			FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationExportPath().Replace("/","\\"), "pdf",FileManagerSettings.PDF_FILES_WIN_FILTER,true,callback);
			CloseDialog();
		}
	}

	public void ExportRegularDocument3DStandalone(string path) 
	{
		BoardExportManager.ExportDocument(path, Board3DManager.CurrentCameraGameObject.GetComponent<Camera>(),false, false);
	}


	public void ExportTpediaClicked()
	{
		CloseDialog();
		DialogController.Instance.OpenTPediaExportDialog();
	}

	//Repository
	public void ExportToRepository()
	{
		CloseDialog();
		DialogController.Instance.OpenRepositoriesDialog(RepositoriesDialogController.MODE.SHARE);
	}

	//Project
	public void ExportProjectButtonClicked()
	{
		// Project export is gated by the same EXPORTANIM feature as video export.
		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORTANIM);
		if (res != LicenseManager.FEATURE_LOCKED_RESULT.N_A)
		{
			CloseDialog();
			Demo.ShowFeatureLockedMessage(res, null);
			return;
		}
		BoardExportManager.ExportCurrentProjct();
	}

	//Cloud Storage
	public void OpenDropBox()
	{
		// Both cloud menus are gated by the DROPBOX feature. The menu is placed at x 0 here and at
		// x -60 for GDriveManager.
		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.DROPBOX);
		if (res != LicenseManager.FEATURE_LOCKED_RESULT.N_A)
		{
			Demo.ShowFeatureLockedMessage(res, null);
			return;
		}

		dropboxMenu.GetComponent<RectTransform>().SetLocalPositionX(0);
		OpenSyncMenu(m_DropboxManager);
	}

	public void OpenGDriveSync()
	{
		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.DROPBOX);
		if (res != LicenseManager.FEATURE_LOCKED_RESULT.N_A)
		{
			Demo.ShowFeatureLockedMessage(res, null);
			return;
		}

		dropboxMenu.GetComponent<RectTransform>().SetLocalPositionX(-60);
		OpenSyncMenu(m_GDriveManager);
	}

	private void OpenSyncMenu(SyncManagerProvider provider)
	{
		// The provider is stored before RefreshSyncMenu, which reads it.
		currentSyncProvider = provider;
		RefreshSyncMenu();

		if (provider is DropboxManager)
		{
			dropboxComButton.buttonText.text = "dropbox.com";
		}
		else
		{
			dropboxComButton.buttonText.text = "drive.google";
		}
			
		dropboxMenu.SetActive(true);
	}

	private void RefreshSyncMenu()
	{
		dropboxSyncLabel.text = DravatiaText.SYNC_LABEL;
		// The login/logout label follows IsLogged. The sync button is enabled only when the
		// provider is logged in and not locked.
		if (!currentSyncProvider.IsLogged())
		{
			dropboxLoginoutLabel.text = DravatiaText.LOGIN_LABEL;
			dropboxSyncButton.DisableButton();
		}
		else
		{
			dropboxLoginoutLabel.text = DravatiaText.LOGOUT_LABEL;
			if (!currentSyncProvider.IsLocked())
			{
				dropboxSyncButton.EnableButton();
			}
			else
			{
				dropboxSyncButton.DisableButton();
			}
		}
	}

	public void DropboxOpencom()
	{
		if (currentSyncProvider is DropboxManager)
		{
			Application.OpenURL("https://www.dropbox.com/home");
		}
		else
		{
			Application.OpenURL("https://drive.google.com/");
		}
	}

	public void CloseDropBox()
	{
		dropboxMenu.SetActive(false);
	}

	public void DropboxLoginOut()
	{
		// Both branches close the sync menu in their completion callback, whatever the success
		// flag. Logout is wrapped in the activity indicator, and only a failed login shows a
		// message.
		if (currentSyncProvider.IsLogged())
		{
			BoardManager.ShowActivity(true,false);
			currentSyncProvider.Logout((bool success)=>
				{
					BoardManager.ShowActivity(false,false);
					CloseDropBox();
				});
		}
		else
		{
			currentSyncProvider.Login((bool success)=>
				{
					if (!success)
					{
						DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.AUTHENTICATION_FAILED, null);
					}
					CloseDropBox();
				});
		}
	}

	public void DropboxSyncClicked()
	{
		FileManagerSettings.WindowsCallbackDelegate callback = new FileManagerSettings.WindowsCallbackDelegate(UnityEngine.Object.FindObjectOfType<FileDialogListener>().SyncFolder);
		// The folder picker starts from the last used sync path, in Windows form.
		FileManagerSettings.ShowFolderDialog(FileManagerSettings.GetLastUsedDropboxPath().Replace("/","\\"),callback);
	}

	public void SyncFolder(string folder)
	{
		CloseDropBox();

		// Only failedMessage is inspected. Text starting with 400 or 401, the HTTP bad request and
		// unauthorized codes, shows the authentication failure and logs out with no callback. Any
		// other message shows nothing here.
		currentSyncProvider.Sync((int success, int failed, string failedMessage)=>
			{
				if (failedMessage != null)
				{
					if (failedMessage.StartsWith("400") || failedMessage.StartsWith("401"))
					{
						DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.AUTHENTICATION_FAILED, null);
						currentSyncProvider.Logout(null);
					}
				}
			}, folder);
	}
}
