/*
 * Receives paths picked in file dialogs and hands each one to the matching board, export, import
 * or dialog handler. Most handlers ignore a null or empty path (a cancelled dialog). They store
 * the path as the last used location for its FileManagerSettings.PathType category, pass it on,
 * and then call ResolutionSetter.RefreshResolution whether or not a path was given. The static
 * ...DelegateStatic methods can be called without an instance and check only for null; their
 * instance wrappers also reject empty strings.
 */
using Integration.API;
using System.Collections;
using System.IO;
using UnityEngine;

public class FileDialogListener : MonoBehaviour {

    public void OpenBoardFile(string path) {
        // An empty path only refreshes the resolution; otherwise the path is stored as the last
        // project path before the board opens.
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Project);
            BoardManager.OpenBoardFile(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void SaveBoardFile(string path) {
        // Saves only into a folder that exists. For an empty path the helper returns null,
        // Directory.Exists(null) is false, and the check below skips the invalid-folder message.
        if (Directory.Exists(GetFolderFromFilePath(path))) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Project);
            BoardManager.SaveAsBoardFile(path);
        } else if (!string.IsNullOrEmpty(path)) {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.INVALID_FOLDER_TEXT);
        }
        ResolutionSetter.RefreshResolution();
    }

    /// <summary>
    /// Returns the absolute folder containing path, or null for null or empty input.
    /// </summary>
    private string GetFolderFromFilePath(string path) {
        if (string.IsNullOrEmpty(path)) {
            return null;
        } else {
            return ((new FileInfo(path))).Directory.FullName;
        }
    }

    public void WinSaveAndOpenBoardFile(string pathToSave) {
        // Runs on Main.Instance's coroutine runner; RefreshResolution below runs at once, before
        // the coroutine's wait ends.
        Main.Instance.StartCoroutine(SaveAndOpenBoardFile(pathToSave));
        ResolutionSetter.RefreshResolution();
    }

    public IEnumerator SaveAndOpenBoardFile(string path) {
        SaveBoardFile(path);
        // Half-second pause between saving and showing the next dialog.
        yield return new WaitForSeconds(0.5f);        
        FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Project);
        // Drops the leading dot, e.g. ".ext" becomes "ext", for the dialog's extension argument.
        string boardExtWithoutDot = FileManagerSettings.SAVE_FILE_EXT.Remove(0,1);
        FileManagerSettings.WindowsCallbackDelegate fileDialogListener = OpenBoardFile;
        // The projects path is switched to backslash separators, and OpenBoardFile receives the
        // path picked in this dialog.
        FileManagerSettings.ShowSaveDialogInterface(FileManagerSettings.GetApplicationProjectsPath().Replace("/", "\\"), boardExtWithoutDot, FileManagerSettings.SAVE_FILE_FILTER, false, fileDialogListener);
    }

    public void StandaloneExportImage(string path) {
        // Stores and forwards the path without an empty check.
        FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
        DialogController.Instance.exportDialog.StandaloneExportImage(path);
        ResolutionSetter.RefreshResolution();
    }

    public void StandaloneExportImage360(string path) {
        FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
        DialogController.Instance.exportDialog.StandaloneExportImage360(path);
        ResolutionSetter.RefreshResolution();
    }

    public void StandaloneExportVideo(string path) {
        // The license check runs before the path is used, with no empty check, so it also runs for
        // an empty path.
        WindowsUpdateAndLicenseCheck.CheckLicense();
        FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
        DialogController.Instance.exportDialog.StandaloneExportVideo(path);
        ResolutionSetter.RefreshResolution();
    }

    public void StandaloneExportAllVideo(string path) {
        if (!string.IsNullOrEmpty(path)) {
            // Passes TPediaSettings.currentSelected with the path; this path is not stored as a
            // last used location.
            DialogController.Instance.exportDialog.ExportToRepository(TPediaSettings.currentSelected, path, true, true);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ExportDocumentStandalone3D(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            DialogController.Instance.exportDialog.ExportRegularDocument3DStandalone(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ExportDocumentStandalone(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            DialogController.Instance.documentDialog.ExportRegularDocumentStandalone(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ExportBoardsDocumentStandalone(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            DialogController.Instance.documentDialog.ExportBoardsDocumentStandalone(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ExportBoardsDocumentStandalonePDF(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            // Calls the same documentDialog.ExportBoardsDocumentStandalone as the handler above.
            DialogController.Instance.documentDialog.ExportBoardsDocumentStandalone(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ExportBoardVerticalDocumentStandalone(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            DialogController.Instance.documentDialog.ExportBoardVerticalDocumentStandalone(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ExportBoardHorizontalDocumentStandalone(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            DialogController.Instance.documentDialog.ExportBoardHorizontalDocumentStandalone(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ExportRecordDocumentStandalone(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            DialogController.Instance.documentDialog.ExportPlayerRecordDocumentStandalone(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ExportRecordDocumentRecordDialogStandalone(string path) {
        if (!string.IsNullOrEmpty(path)) {
            // The slash is added before storing, so both the stored path and the record dialog get
            // the folder form, e.g. "C:/Out" becomes "C:/Out/".
            path += "/";
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            DialogController.Instance.recordDialog.FileDialogListenerCallback(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void SetHomeTeamImage(string path) {
        if (!string.IsNullOrEmpty(path)) {
            // Image paths are stored under the ImageImport category, separate from project and
            // export locations.
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.ImageImport);
            DialogController.Instance.teamSettingsDialog.HomeOpenFile(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void SetAwayTeamImage(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.ImageImport);
            DialogController.Instance.teamSettingsDialog.AwayOpenFile(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void SetFieldPhotoImage(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.ImageImport);
            DialogController.Instance.fieldDialog.GetPhotoFromPath(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void StandaloneExportVideo3D(string path) {
        if (!string.IsNullOrEmpty(path)) {
            // Here the license is checked only for a non-empty path, and recording runs as a
            // coroutine on this component.
            WindowsUpdateAndLicenseCheck.CheckLicense();
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            StartCoroutine(AnimatedBoard3DManager.instance.RecordVideo(path));
        }        
        ResolutionSetter.RefreshResolution();
    }

    public void StandaloneExportDocument3D(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            // Exports through the Camera component on Board3DManager's current camera object.
            BoardExportManager.ExportDocument(path, Board3DManager.CurrentCameraGameObject.GetComponent<Camera>(), false, false);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void SetCurrentRecordDialogPlayerPhoto(string photoPath) {
        if (!string.IsNullOrEmpty(photoPath)) {
            FileManagerSettings.SaveLastUsedPath(photoPath, FileManagerSettings.PathType.ImageImport);
            DialogController.Instance.recordDialog.SetCurrentPlayerPhoto(photoPath);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void SetCustomItemImage(string imagePath) {
        if (!string.IsNullOrEmpty(imagePath)) {
            FileManagerSettings.SaveLastUsedPath(imagePath, FileManagerSettings.PathType.ImageImport);
            DialogController.Instance.createItemDialog.ImageSelected(imagePath);
        }
        ResolutionSetter.RefreshResolution();
    }

    public static void ImportProjectDelegateStatic(string a_Path) {
        // Checks only for null, so an empty string still starts the import; ImportProjectDelegate
        // filters empty strings first.
        if (null != a_Path) {
            Main.Instance.StartCoroutine(BoardImportManager.ImportProjectAndShowDialog(a_Path));
        }
        ResolutionSetter.RefreshResolution();
    }

    public static void LoadTPediaProfileDelegateStatic(string a_Path) {
        LogUtils.Log("Load Tpedia path " + a_Path);
        if (null != a_Path) {
            // The export dialog is opened before ImportFile is called on it.
            DialogController.Instance.OpenTPediaExportDialog();
            DialogController.Instance.tpediaExportDialog.ImportFile(a_Path, null);
        }
        ResolutionSetter.RefreshResolution();
    }

    public static void ImportRepositoryFileDelegateStatic(string a_Path) {
        if (null != a_Path) {
            // Opens the repositories dialog in GET mode only if it is not already active, then
            // imports into it.
            if (!DialogController.Instance.repositoriesDialog.isActiveAndEnabled) {
                DialogController.Instance.OpenRepositoriesDialog(RepositoriesDialogController.MODE.GET);
            }            
            DialogController.Instance.repositoriesDialog.ImportFile(a_Path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ImportRepositoryFileDelegate(string a_Path) {
        if (!string.IsNullOrEmpty(a_Path)) {
            // The static method refreshes the resolution itself, so for a non-empty path
            // RefreshResolution runs twice.
            ImportRepositoryFileDelegateStatic(a_Path);
        }        
        ResolutionSetter.RefreshResolution();
    }

    public void ImportProjectDelegate(string a_Path) {
        if (!string.IsNullOrEmpty(a_Path)) {
            ImportProjectDelegateStatic(a_Path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void LoadTPediaProfileDelegate(string a_Path) {
        if (!string.IsNullOrEmpty(a_Path)) {
            LoadTPediaProfileDelegateStatic(a_Path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ImportTeamsStandalone(string path) {
        if (!string.IsNullOrEmpty(path)) {
            // Imported team files are stored under the Export category, the same one the export
            // handlers use.
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            DialogController.Instance.loadTeamsDialog.StandaloneImportTeamCallback(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void ExportTeamsStandalone(string path) {
        if (!string.IsNullOrEmpty(path)) {
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Export);
            DialogController.Instance.loadTeamsDialog.StandaloneExportTeamCallback(path);
        }
        ResolutionSetter.RefreshResolution();
    }

    public void SyncFolder(string path) {
        if (!string.IsNullOrEmpty(path)) {
            // Stored under the Dropbox category and passed to the export dialog's SyncFolder; no
            // resolution refresh follows.
            FileManagerSettings.SaveLastUsedPath(path, FileManagerSettings.PathType.Dropbox);
            DialogController.Instance.exportDialog.SyncFolder(path);
        }
    }
}
