/*
 * Offers document export choices and takes each from a license check to a save or folder dialog,
 * whose FileDialogListener callback receives the target path. Most handlers check the EXPORT_DOCS
 * feature and pick pdf or jpg from pdfImgToggle. Several close this card right after showing the
 * file dialog. The multi-board export is a chain: a name prompt, then a board selection, then a
 * file or folder dialog. documentName, sBoards, aBoards and sAdditionalToggle hold the choices
 * between steps until ExportBoardsDocumentStandalone uses them. Initialize must run before
 * StartDialog, because it looks up the toggles.
 */
using UnityEngine.UI;
using UnityEngine;
using System.IO;

/// <summary>
/// Dialog Card: Export document
/// </summary>
public class ExportDocumentDialog : DefaultDialogController 
{
	/// <summary>
	/// The home and away toggles decide which team's record ExportPlayerRecordDocumentStandalone
	/// exports.
	/// </summary>
	private Toggle homeToggle;
	private Toggle awayToggle;

	//PDF image
	private ImageToggle   pdfImgToggle;

	/// <summary>
	/// DocumentNameInputCallback and BoardSelectionCallback set these.
	/// ExportBoardsDocumentStandalone reads them, then clears the boards and the toggle but keeps
	/// documentName.
	/// </summary>
	private string documentName;
	private int[] sBoards;
	private int[] aBoards;
	private bool sAdditionalToggle;

	public void Initialize()
	{
		// The toggle lookups happen only once. Every Initialize call resets the toggles to home on
		// and away off.
		if (this.homeToggle == null)
		{
			this.homeToggle  = transform.Find("Background/Lower Buttons/Home Team Toggle").GetComponent<Toggle>();
		}

		if (this.awayToggle == null)
		{
			this.awayToggle  = transform.Find("Background/Lower Buttons/Away Team Toggle").GetComponent<Toggle>();
		}

		//PDF image toggle
		if (pdfImgToggle == null)
		{
			pdfImgToggle =  transform.Find("Background/PDFImg Toggle").GetComponent<ImageToggle>();
		}

		homeToggle.isOn = true;
		awayToggle.isOn = false;

		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.PDF);
		// SetState receives true when the PDF feature check returns anything other than N_A.
		pdfImgToggle.SetState(res != LicenseManager.FEATURE_LOCKED_RESULT.N_A);
		pdfImgToggle.gameObject.SetActive(true);
	}

	/// <summary>
	/// Starts the dialog.
	/// </summary>
	public void StartDialog()
	{
		// The toggle labels are refreshed from the current team names each time the dialog starts.
		this.homeToggle.GetComponentInChildren<Text>().text  = BoardManager.m_CurrentTeam1Model.m_TeamName;
		this.awayToggle.GetComponentInChildren<Text>().text  = BoardManager.m_CurrentTeam2Model.m_TeamName;

		pdfImgToggle.OnStateChanged += PdfImgToggle_OnStateChanged;
	}

	void PdfImgToggle_OnStateChanged (bool obj)
	{
	}

	private void FinishDialog()
	{
		CloseDialog();
	}

	/// <summary>
	/// Dialog cancel button clicked.
	/// </summary>
	public override void CancelButtonClicked()
	{
		CloseDialog();
	}

	private void CloseDialog()
	{
		DialogController.Instance.CloseDocumentDialog();
	}

	public void OnRegularExportButtonClicked()
	{
		// The license is checked here and checked again in ExportRegularDocumentStandalone, which
		// runs only after a path comes back.
		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORT_DOCS);
		if (res != LicenseManager.FEATURE_LOCKED_RESULT.N_A)
		{
			CloseDialog();
			Demo.ShowFeatureLockedMessage(res, DravatiaText.DemoMessenges.LIMIT_EXPORT_REACHED);
			return;
		}

		ClearExportFolder();

		FileManagerSettings.WindowsCallbackDelegate callback = new FileManagerSettings.WindowsCallbackDelegate(UnityEngine.Object.FindObjectOfType<FileDialogListener>().ExportDocumentStandalone);

		string baseDir = FileManagerSettings.GetApplicationExportPath().Replace("/","\\");

		// When IsRight is false the save dialog asks for a pdf, otherwise for a jpg. The card
		// closes without waiting for the path.
		if (!pdfImgToggle.IsRight()) //NOT img
		{
			FileManagerSettings.ShowSaveDialogInterface(baseDir, "pdf", FileManagerSettings.PDF_FILES_WIN_FILTER,true,callback);
		}
		else //THEN img
		{
			FileManagerSettings.ShowSaveDialogInterface(baseDir,"jpg", FileManagerSettings.JPG_FILES_WIN_FILTER,true,callback);
		}
		FinishDialog();
	}

	public void ExportRegularDocumentStandalone(string path)
	{
		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORT_DOCS);
		if (res != LicenseManager.FEATURE_LOCKED_RESULT.N_A)
		{
			CloseDialog();
			Demo.ShowFeatureLockedMessage(res, DravatiaText.DemoMessenges.LIMIT_EXPORT_REACHED);
			return;
		}

		// 2D passes no camera and true. 3D passes the current 3D camera and false.
		if(MainButtons.is2DView)
		{
			BoardExportManager.ExportDocument(path, null, true, false);
		}
		else
		{
			BoardExportManager.ExportDocument(path, Board3DManager.CurrentCameraGameObject.GetComponent<Camera>(), false, false);
		}
	}

	public void OnBoardsDocumentExportButtonClicked()
	{
		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORT_DOCS);
		if (res != LicenseManager.FEATURE_LOCKED_RESULT.N_A)
		{
			CloseDialog();
			Demo.ShowFeatureLockedMessage(res, DravatiaText.DemoMessenges.LIMIT_EXPORT_REACHED);
			return;
		}

		ClearExportFolder();

		// The default name is the current board file name without its directory or extension. For
		// example, a board file Drill.brd gives Drill. The name is empty when no board file is
		// set.
		string fn = (string.IsNullOrEmpty(BoardManager.m_CurrentBoardFile))? "": Path.GetFileNameWithoutExtension(BoardManager.m_CurrentBoardFile);

		DialogController.Instance.OpenTextInputDialog(DravatiaText.NAME_LABEL, fn, false, DocumentNameInputCallback,DocumentNameValidator);
	}

	public bool DocumentNameValidator(string inputName)
	{
		// Any name of at least one character passes.
		return (inputName.Length > 0);
	}

	public void DocumentNameInputCallback(TextInputDialog.DialogResult result, string inputName)
	{
		// Any result other than ok ends the chain here and leaves documentName unchanged.
		if (result == TextInputDialog.DialogResult.ok)
		{
			documentName = inputName;
			DialogController.Instance.OpenBoardSelectionDialog(BoardSelectionCallback, DravatiaText.Export.DOCUMENT_ONEPERPAGE);
		}
	}

  public void BoardSelectionCallback(int[] staticBoards, int[] animatedBoards, bool additionalToggle = false)
	{
		this.sBoards  = staticBoards;
		this.aBoards  = animatedBoards;
  	this.sAdditionalToggle = additionalToggle;

		// The arrays and toggle are stored before this check. So a selection with both arrays null
		// ends the chain after overwriting the earlier choices.
		if (staticBoards == null && animatedBoards == null)
		{
			return;
		}

		FileManagerSettings.WindowsCallbackDelegate callback = new FileManagerSettings.WindowsCallbackDelegate(UnityEngine.Object.FindObjectOfType<FileDialogListener>().ExportBoardsDocumentStandalone);
		string baseDir       =  FileManagerSettings.GetApplicationExportPath();
		baseDir = baseDir.Replace('/', '\\');

		// A pdf save dialog is used when IsRight is false or the additional toggle is set.
		// Otherwise a folder picker opens.
		if (!pdfImgToggle.IsRight() || additionalToggle) //NOT img : OR opening on (3)
		{
			FileManagerSettings.ShowSaveDialogInterface(baseDir, "pdf",FileManagerSettings.PDF_FILES_WIN_FILTER,true,callback);
		}
		else //THEN img
		{
			FileManagerSettings.ShowFolderDialog(baseDir,callback);
		}
	}

	public void ExportBoardsDocumentStandalone(string path)
	{
		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORT_DOCS);
		if (res != LicenseManager.FEATURE_LOCKED_RESULT.N_A)
		{
			CloseDialog();
			Demo.ShowFeatureLockedMessage(res, DravatiaText.DemoMessenges.LIMIT_EXPORT_REACHED);
			return;
		}

		// With the additional toggle set, ExportBoardsDocumentOnePerPage runs with true. Otherwise
		// ExportBoardsDocument runs with false. The boards and toggle are cleared afterward.
		if(sAdditionalToggle)
		{
			BoardExportManager.ExportBoardsDocumentOnePerPage(documentName, sBoards, aBoards, path, true);
		}
		else
		{
			BoardExportManager.ExportBoardsDocument(documentName, sBoards, aBoards, path, false);
		}

		sBoards = null;
		aBoards = null;
		sAdditionalToggle = false;
		FinishDialog();
	}

	public void OnVerticalBoardExportButtonClicked()
	{
		ClearExportFolder();

		FileManagerSettings.WindowsCallbackDelegate callback = new FileManagerSettings.WindowsCallbackDelegate(UnityEngine.Object.FindObjectOfType<FileDialogListener>().ExportBoardVerticalDocumentStandalone);

		var baseDir =  FileManagerSettings.GetApplicationExportPath().Replace("/","\\");
		// A pdf or jpg save dialog opens according to IsRight, and the card closes straight after.
		if (!pdfImgToggle.IsRight()) //NOT img
		{
			FileManagerSettings.ShowSaveDialogInterface(baseDir, "pdf",FileManagerSettings.PDF_FILES_WIN_FILTER,true,callback);
		}
		else //THEN img
		{
			FileManagerSettings.ShowSaveDialogInterface(baseDir, "jpg",FileManagerSettings.JPG_FILES_WIN_FILTER,true,callback);
		}

		FinishDialog();
	}

	public void ExportBoardVerticalDocumentStandalone(string path) 
	{
		BoardExportManager.ExportBoardVerticalDocument(BoardManager.m_CurrentBoardView, path, false);
	}

	public void OnHorizontalBoardExportButtonClicked()
	{
		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORT_DOCS);
		if (res != LicenseManager.FEATURE_LOCKED_RESULT.N_A)
		{
			CloseDialog();
			Demo.ShowFeatureLockedMessage(res, DravatiaText.DemoMessenges.LIMIT_EXPORT_REACHED);
			return;
		}

		ClearExportFolder();

		FileManagerSettings.WindowsCallbackDelegate callback = new FileManagerSettings.WindowsCallbackDelegate(UnityEngine.Object.FindObjectOfType<FileDialogListener>().ExportBoardHorizontalDocumentStandalone);

		var baseDir = FileManagerSettings.GetApplicationExportPath().Replace("/","\\");
		if (!pdfImgToggle.IsRight()) //NOT img
		{
			FileManagerSettings.ShowSaveDialogInterface(baseDir, "pdf",FileManagerSettings.PDF_FILES_WIN_FILTER,true,callback);
		}
		else //THEN img
		{
			FileManagerSettings.ShowSaveDialogInterface(baseDir, "jpg",FileManagerSettings.JPG_FILES_WIN_FILTER,true,callback);
		}

		FinishDialog();
	}

	public void ExportBoardHorizontalDocumentStandalone(string path) 
	{
		BoardExportManager.ExportBoardHorizontalDocument(BoardManager.m_CurrentBoardView, path, false);
	}

	public void OnPlayerRecordExportButtonClicked()
	{
		var res = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORT_DOCS);
		if (res != LicenseManager.FEATURE_LOCKED_RESULT.N_A)
		{
			CloseDialog();
			Demo.ShowFeatureLockedMessage(res, DravatiaText.DemoMessenges.LIMIT_EXPORT_REACHED);
			return;
		}

		ClearExportFolder();

		FileManagerSettings.WindowsCallbackDelegate callback = new FileManagerSettings.WindowsCallbackDelegate(UnityEngine.Object.FindObjectOfType<FileDialogListener>().ExportRecordDocumentStandalone);

		string baseDir =  FileManagerSettings.GetApplicationExportPath();
		baseDir = baseDir.Replace('/', '\\');

		// With IsRight false the record goes to a pdf save dialog. Otherwise a folder picker
		// opens.
		if (!pdfImgToggle.IsRight()) //NOT img
		{
			FileManagerSettings.ShowSaveDialogInterface(baseDir, "pdf",FileManagerSettings.PDF_FILES_WIN_FILTER,true,callback);
		}
		else //THEN img
		{
			FileManagerSettings.ShowFolderDialog(baseDir,callback);
		}
	}

	public void ExportPlayerRecordDocumentStandalone(string path)
	{
		// With the home toggle on, team 1's record is exported, otherwise team 2's. Then the card
		// closes.
		BoardExportManager.ExportRecordDocument(homeToggle.isOn?(BoardManager.m_CurrentTeam1Model):(BoardManager.m_CurrentTeam2Model), path, false);
		FinishDialog();
	}

	private void ClearExportFolder()
	{
	}
}
