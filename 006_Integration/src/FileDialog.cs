/*
 * Runs a Unity project-file dialog that works in either open or save mode over a projects folder
 * on disk. StartDialog sets up the UI for the chosen mode and fills a folder strip: the root comes
 * first, then the visible top-level subfolders. Selecting a folder rebuilds the list of saved
 * project files. Moving, renaming, deleting and creating items changes the disk and then rebuilds
 * the lists, passing the selection to keep through the one-shot fields selectSpecificFolder and
 * selectSpecificFile. OK and Cancel both end in FinishDialog, which remembers the selection per
 * mode, calls the caller's callback once and closes the dialog. A side menu handles login, logout
 * and sync with Dropbox or Google Drive through one SyncManagerProvider.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// A folder entry's index and a file entry's index are its position in folderList or fileList, and
/// every handler below uses that index to reach back into the lists.
/// </summary>
public class FileDialog : DefaultDialogController
{
    /// <summary>
    /// In open mode the callback receives the chosen file's full path, or null when nothing was
    /// chosen or the dialog was cancelled; in save mode it receives the selected folder's full
    /// path.
    /// </summary>
    public delegate void SaveFileCallback(string path = null);
    /// <summary>
    /// Both values become the negated right offset of the folder scroll area. The open value is
    /// used only when the dialog is in open mode and TPediaSettings.isTpediaAvailable is true;
    /// otherwise the save value is used.
    /// </summary>
    const float FOLDER_SCROLL_SAVE_RIGHT = 2.5f;
    const float FOLDER_SCROLL_OPEN_RIGHT = 140f;

    /// <summary>
    /// Replaced on every StartDialog call, even when the new value is null, and cleared after its
    /// single call in FinishDialog.
    /// </summary>
    SaveFileCallback saveCallback;
    /// <summary>
    /// When true, OK closes the dialog and hands the path to the callback without loading or saving
    /// a board itself.
    /// </summary>
    bool overrideAction;

    [Header("Dialog Elements")]
    public Text pathLabel;
    public InputField searchbar;
    public InputField savebar;
    public GameObject openOnlyElements;
    public GameObject saveOnlyElements;
    public GameObject velroTraButton;
    public GameObject dropboxMenu;
    public DualButton dropboxSyncButton;
    public DualButton dropboxComButton;
    public RectTransform exportButton;
    public RectTransform shareButton;
    [Header("Localized Labels")]
    public Text dialogTitle;
    public Text foldersLabel;
    public Text projectsLabel;
    public Text saveAsLabel;
    public Text cancelButtonLabel;
    public Text okButtonLabel;
    public Text dropboxLoginoutLabel;
    public Text dropboxSyncLabel;

    [Header("Configuration Components")]
    public ScrollRect folderScroll;
    [Header("Configuration Components")]
    public ScrollRect fileScroll;
    public GridLayoutGroup folderGrid;
    public GridLayoutGroup fileGrid;
    public float openScrollRectSize;
    public float saveScrollRectSize;

    [Header("List Prefabs")]
    public ListFolder folderPrefab;
    public ListFile filePrefab;

    /// <summary>
    /// Holds ListFolder components. After BuildFolderList, entry 0 is the root, and delete and
    /// rename refuse to act on it.
    /// </summary>
    ArrayList folderList = new ArrayList();
    ArrayList fileList = new ArrayList();
    /// <summary>
    /// -1 means nothing is selected. Clearing a list resets its index to -1.
    /// </summary>
    int selectedFolderIndex = -1;
    int selectedFileIndex = -1;

    /// <summary>
    /// Set once in FirstRunInitialization. Folder paths are built by appending a name directly to
    /// its FullName, which joins correctly only when that path ends with a separator.
    /// </summary>
    DirectoryInfo rootDirectory;
    /// <summary>
    /// Holds a move that is waiting for the overwrite answer, from MoveFile until
    /// MoveFileOverwriteCallback. destinationDirectoryPath holds the full destination file path,
    /// not a folder.
    /// </summary>
    FileInfo sourceFile;
    string destinationDirectoryPath;

    /// <summary>
    /// The first StartDialog runs the one-time setup and a plain build; later calls restore the
    /// remembered selection and rebuild.
    /// </summary>
    bool firstRun = true;
    bool isOpen = true;

    /// <summary>
    /// One-shot requests. BuildFolderList and BuildFileList consume them and then set them back to
    /// null, so each request applies to the next build only.
    /// </summary>
    string selectSpecificFolder = null;
    string selectSpecificFile = null;

    /// <summary>
    /// Written by FinishDialog and read by StartDialog, so the open and save modes each reopen at
    /// their own last folder. fileToSelectOnOpen is also updated when a save dialog finishes, so
    /// the next open dialog can preselect that file.
    /// </summary>
    string folderToSelectOnOpen = null;
    string folderToSelectOnSave = null;
    string fileToSelectOnOpen = null;

    /// <summary>
    /// The folder under the pointer while a file is dragged, or -1 for none; DroppedFile uses it to
    /// decide between a move and a snap-back.
    /// </summary>
    int folderWithPointerIndex = -1;

    /// <summary>
    /// Method groups are turned into delegates once in FirstRunInitialization and reused for every
    /// confirmation or text-input dialog.
    /// </summary>
    ConfirmationDialog.ConfirmationDialogCallback deleteFolderCallback;
    ConfirmationDialog.ConfirmationDialogCallback deleteFileCallback;
    ConfirmationDialog.ConfirmationDialogCallback overwriteCallback;
    ConfirmationDialog.ConfirmationDialogCallback moveFileOverwriteCallback;

    TextInputDialog.TextInputDialogCallback addFolderCallback;
    TextInputDialog.TextInputDialogCallback renameFolderCallback;
    TextInputDialog.TextInputDialogCallback renameFileCallback;

    TextInputDialog.StringValidation folderNameValidation;
    TextInputDialog.StringValidation fileNameValidation;

    DropboxManager m_DropboxManager;
    GDriveManager m_GDriveManager;

    /// <summary>
    /// Creates each manager only if none is set yet, so calling Start again keeps the existing
    /// login state.
    /// </summary>
    public void Start()
    {
        if (m_DropboxManager == null)
        {
            m_DropboxManager = new DropboxManager();
        }
        if (m_GDriveManager == null)
        {
            m_GDriveManager = new GDriveManager();
        }
    }

    /// <summary>
    /// Sets the mode first, because the element toggles, the layout, the labels and the list builds
    /// below all read isOpen. The callback and the override flag are stored last.
    /// </summary>
    public void StartDialog(bool isOpenDialog, SaveFileCallback callback = null, bool a_OverrideAction = false)
    {
        isOpen = isOpenDialog;
        dropboxMenu.SetActive(false);
        openOnlyElements.SetActive(isOpen);
        saveOnlyElements.SetActive(!isOpen);
        // The VelroTra button appears only in open mode and only when
        // TPediaSettings.isTpediaAvailable is true.
        velroTraButton.SetActive(isOpen && TPediaSettings.isTpediaAvailable);

        // sizeDelta is a Vector2 struct, so the changed copy has to be assigned back to the
        // RectTransform before it takes effect.
        var sizeDelta = folderScroll.transform.GetComponent<RectTransform>().sizeDelta;
        sizeDelta.x = isOpen ? openScrollRectSize : saveScrollRectSize;
        folderScroll.transform.GetComponent<RectTransform>().sizeDelta = sizeDelta;

        // Open mode shows export and hides share; save mode leaves both buttons as they were.
        if (isOpen)
        {
            exportButton.gameObject.SetActive(true);
            shareButton.gameObject.SetActive(false);
            sizeDelta.x = openScrollRectSize;
        }

        RectTransform folderArea = folderScroll.GetComponent<RectTransform>();
        // A negative offsetMax.x pulls the folder area's right edge inward by that many units,
        // leaving room for the buttons shown in each mode.
        folderArea.offsetMax = new Vector2(isOpen && TPediaSettings.isTpediaAvailable ? -FOLDER_SCROLL_OPEN_RIGHT : -FOLDER_SCROLL_SAVE_RIGHT, folderArea.offsetMax.y);

        SetAndLocalizeLabels();

        // Only the first run creates the delegates and the root reference, and there are no old
        // entries to clear yet. Later runs destroy the old entries before building new ones.
        if (firstRun)
        {
            FirstRunInitialization();
            BuildFolderList();
        }
        else
        {
            // Save mode never restores a file selection, so the save bar starts empty rather than
            // showing an earlier file name.
            selectSpecificFolder = isOpen ? folderToSelectOnOpen : folderToSelectOnSave;
            selectSpecificFile = isOpen ? fileToSelectOnOpen : null;
            RebuildFolderList();
        }
        overrideAction = a_OverrideAction;
        saveCallback = callback;
    }

    /// <summary>
    /// cancel only clears the remembered file. In save mode the callback is still called with the
    /// selected folder's path even when the dialog is cancelled.
    /// </summary>
    void FinishDialog(bool cancel = false)
    {
        if (isOpen)
        {
            // Remembers full paths instead of indices, because the lists are rebuilt from disk on
            // the next opening and the indices may change.
            folderToSelectOnOpen = selectedFolderIndex != -1 ? ((ListFolder)folderList[selectedFolderIndex]).directory.FullName : null;
            fileToSelectOnOpen = selectedFileIndex != -1 ? ((ListFile)fileList[selectedFileIndex]).file.FullName : null;
            if (cancel)
            {
                fileToSelectOnOpen = null;
            }

            if (saveCallback != null)
            {
                saveCallback(fileToSelectOnOpen);
                saveCallback = null;
            }
        }
        else
        {
            // Reads folderList[selectedFolderIndex] without a -1 check, so it relies on a folder
            // being selected.
            folderToSelectOnSave = ((ListFolder)folderList[selectedFolderIndex]).directory.FullName;
            fileToSelectOnOpen = selectedFileIndex != -1 ? ((ListFile)fileList[selectedFileIndex]).file.FullName : null;
            // Clears the save bar so the next save dialog starts without a name.
            savebar.text = "";

            if (cancel)
            {
                fileToSelectOnOpen = null;
            }

            if (saveCallback != null)
            {
                saveCallback(folderToSelectOnSave);
                saveCallback = null;
            }
        }
        DialogController.Instance.CloseFileDialog();
    }

    /// <summary>
    /// firstRun is cleared first, so this setup runs exactly once per dialog instance.
    /// </summary>
    void FirstRunInitialization()
    {
        firstRun = false;

        // The root of every folder and file listing is the application's projects path.
        rootDirectory = new DirectoryInfo(FileManagerSettings.GetApplicationProjectsPath());

        SetPathLabel("");

        // These fields hold the handlers passed to the confirmation and text-input dialogs later
        // on.
        deleteFolderCallback = DeleteFolderCallback;
        deleteFileCallback = DeleteFileCallback;
        addFolderCallback = AddFolderCallback;
        renameFolderCallback = RenameFolderCallback;
        renameFileCallback = RenameFileCallback;
        overwriteCallback = OverwriteFileCallback;
        moveFileOverwriteCallback = MoveFileOverwriteCallback;
        folderNameValidation = ValidateFolderName;
        fileNameValidation = ValidateFileName;
    }

    /// <summary>
    /// Only the title and the OK label depend on the mode; the cancel label is the same in both.
    /// </summary>
    void SetAndLocalizeLabels()
    {
        dialogTitle.text = isOpen ? DravatiaText.OPEN_PROJECT_LABEL : DravatiaText.SAVE_LABEL;
        cancelButtonLabel.text = DravatiaText.CANCEL_LABEL;
        if (isOpen)
        {
            okButtonLabel.text = DravatiaText.OPEN_LABEL;
        }
        else
        {
            okButtonLabel.text = DravatiaText.SAVE_LABEL;
        }
    }

    //DROPBOX RELATED STUFF [[START]]

    public void OpenDropBox()
    {

        // Any lock result other than NOT_LOCKED shows the locked message and does not open the
        // menu.
        var lockResult = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.DROPBOX);

        if (lockResult != LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED)
        {
            Demo.ShowFeatureLockedMessage(lockResult);
            return;
        }

        // Places the shared sync menu at a different x position for each provider before it is
        // shown.
        dropboxMenu.GetComponent<RectTransform>().SetLocalPositionX(11);
        OpenSyncMenu(m_DropboxManager);
    }

    public void OpenGDriveSync()
    {
        // Drive sync is gated by the same DROPBOX feature as Dropbox sync.
        var lockResult = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.DROPBOX);
        if (lockResult != LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED)
        {
            Demo.ShowFeatureLockedMessage(lockResult);
            return;
        }
        dropboxMenu.GetComponent<RectTransform>().SetLocalPositionX(-60);
        OpenSyncMenu(m_GDriveManager);
    }

    /// <summary>
    /// currentSyncProvider has to be set before RefreshSyncMenu, because the refresh reads its
    /// login and lock state.
    /// </summary>
    void OpenSyncMenu(SyncManagerProvider provider)
    {
        currentSyncProvider = provider;
        RefreshSyncMenu();
        // The button text names the provider whose web page DropboxOpencom opens.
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

    /// <summary>
    /// Logged out: the menu offers Login and disables Sync. Logged in: it offers Logout and enables
    /// Sync only while the provider is not locked.
    /// </summary>
    void RefreshSyncMenu()
    {
        dropboxSyncLabel.text = DravatiaText.SYNC_LABEL;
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

    public void CloseDropBox()
    {
        dropboxMenu.SetActive(false);
    }

    /// <summary>
    /// Opens the web page that matches whichever provider opened the menu.
    /// </summary>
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

    /// <summary>
    /// Logout shows the activity indicator until the provider calls back. Login shows an
    /// authentication error when it fails. The menu closes either way.
    /// </summary>
    public void DropboxLoginOut()
    {
        if (currentSyncProvider.IsLogged())
        {

            BoardManager.ShowActivity();
            currentSyncProvider.Logout((success) =>
            {
                BoardManager.ShowActivity(false);
                CloseDropBox();
            });
        }
        else
        {
            currentSyncProvider.Login((success) =>
            {
                if (!success)
                {
                    DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.AUTHENTICATION_FAILED);
                }
                CloseDropBox();
            }
            );
        }
    }

    /// <summary>
    /// Stays null until OpenSyncMenu runs. RefreshSyncMenu, DropboxLoginOut, DropboxSync and
    /// DropboxOpencom all rely on a menu having been opened first.
    /// </summary>
    private SyncManagerProvider currentSyncProvider;
    /// <summary>
    /// Closes the menu and starts the sync. When the sync finishes, the folder list is rebuilt so
    /// any folders the sync added show up.
    /// </summary>
    public void DropboxSync()
    {
        CloseDropBox();
        currentSyncProvider.Sync((success, failed, failedMessage) =>
        {
            if(failedMessage != null)
            {
                // A message that starts with an HTTP 400 or 401 status, for example "401 ...", is
                // treated as bad credentials: the user sees an authentication error and the
                // provider is logged out.
                if (failedMessage.StartsWith("400") || failedMessage.StartsWith("401"))
                {
                    DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.AUTHENTICATION_FAILED);
                    currentSyncProvider.Logout(null);
                }
            }
            RebuildFolderList();
        });
    }
    //DROPBOX RELATED STUFF [[END]]

    void BuildFolderList()
    {
        // Skips directories with the Hidden attribute and those named HiddenProjects or
        // .HiddenProjects. The Where query is lazy, so Count() and ElementAt(i) filter the array
        // again on each loop pass, and the entries keep the array's order.
        var rootDirectories = rootDirectory.GetDirectories().Where(dir => (dir.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden && dir.Name != "HiddenProjects" && dir.Name != ".HiddenProjects");

        // The root entry is created first and inserted at index 0. It is labelled as all projects
        // in open mode and as "/" in save mode.
        ListFolder projectsFolder = InstantiateNewFolder();
        projectsFolder.directory = rootDirectory;
        projectsFolder.index = 0;
        projectsFolder.folderText.text = isOpen ? DravatiaText.FileDialog.ALL_PROJECTS_LABEL : "/";
        folderList.Insert(0, projectsFolder);

        for (int i = 0; i < rootDirectories.Count(); i++)
        {
            ListFolder newListFolder = InstantiateNewFolder();
            newListFolder.directory = rootDirectories.ElementAt(i);
            newListFolder.folderText.text = newListFolder.directory.Name;
            // Offset by one, because index 0 belongs to the root entry.
            newListFolder.index = i + 1;
            folderList.Add(newListFolder);
        }

        // Clears the file index before a folder is selected. A requested folder that is not found
        // falls back to the root, so some folder always ends up selected as long as the root
        // exists.
        selectedFileIndex = -1;
        if (selectSpecificFolder != null)
        {
            SelectSpecificFolder(selectSpecificFolder);
            selectSpecificFolder = null;
        }
        else
        {
            SelectFolder(0);
        }
    }

    /// <summary>
    /// Returns without building anything when no folder is selected. Otherwise it lists files with
    /// the save extension, skipping those inside hidden-project folders, and then chooses a
    /// selection.
    /// </summary>
    void BuildFileList()
    {
        if (selectedFolderIndex == -1)
        {
            return;
        }

        FileInfo[] files;

        // A subfolder lists only its own files, not the files in its children.
        if (selectedFolderIndex > 0)
        {
            files = ((ListFolder)folderList[selectedFolderIndex]).directory.GetFiles("*" + FileManagerSettings.SAVE_FILE_EXT, SearchOption.TopDirectoryOnly);
        }
        else
        {
            //List files on all folders of Projects directory
            SearchOption searchOption = isOpen ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

            // The root entry lists the whole tree recursively in open mode but only the root's own
            // files in save mode, which matches where a save to the root would write.
            files = rootDirectory.GetFiles("*" + FileManagerSettings.SAVE_FILE_EXT, searchOption);
            if (isOpen)
            {
                // Sorts by file name without the extension, ignoring case. When two names tie, a
                // file directly in the root comes first and the rest follow by full path. Example:
                // root/Plan.ext, root/B/plan.ext and root/A/PLAN.ext end up ordered as root, then
                // A, then B.
                Array.Sort(files, (x, y) =>
                {
                    // Drops the last character of the root path, so a root path that ends with a
                    // separator becomes comparable with FileInfo.DirectoryName, which has no
                    // trailing separator.
                    string projectDirectoryName = rootDirectory.FullName.Remove(rootDirectory.FullName.Length - 1);
                    int savefileLength = FileManagerSettings.SAVE_FILE_EXT.Length;

                    // Both names have the extension length removed, so "Plan.ext" and "plan.ext"
                    // compare by "Plan" and "plan" and tie, since case is ignored.
                    int result = string.Compare(x.Name.Remove(x.Name.Length - savefileLength), y.Name.Remove(y.Name.Length - savefileLength), StringComparison.OrdinalIgnoreCase);

                    if (result == 0) //projects have the same name, order by path ascending, with directory projects being first on the list
                    {
                        var xIsDirectoryProject = string.Compare(x.DirectoryName, projectDirectoryName, StringComparison.OrdinalIgnoreCase);
                        var yIsDirectoryProject = string.Compare(y.DirectoryName, projectDirectoryName, StringComparison.OrdinalIgnoreCase);

                        //when only one of x and y is in the root directory, it gets the highest priority in the order list
                        if ((xIsDirectoryProject == 0) != (yIsDirectoryProject == 0))
                        {
                            result = xIsDirectoryProject == 0 ? -1 : 1;
                        }
                        else
                        {
                            result = string.Compare(x.FullName, y.FullName, StringComparison.OrdinalIgnoreCase);
                        }
                    }

                    return result;
                });
            }

        }
        // Skipped files do not take an index, so index stays equal to the entry's position in
        // fileList. Example: files [a, HiddenProjects/b, c] give a index 0 and c index 1.
        var hiddenProjectsCount = 0;
        for (int i = 0; i < files.Length; i++)
        {
            if (files[i].Directory.Name.Equals(".HiddenProjects", StringComparison.OrdinalIgnoreCase) || files[i].Directory.Name.Equals("HiddenProjects", StringComparison.OrdinalIgnoreCase))
            {

                hiddenProjectsCount++;
                continue;
            }
            ListFile newListFile = InstantiateNewFile();
            newListFile.file = files[i];
            newListFile.SetText();
            newListFile.index = i - hiddenProjectsCount;
            fileList.Add(newListFile);
        }

        // Non-empty search text reapplies the filter, and the filter picks the first match. The
        // default selection below applies only when there is no search text.
        if (searchbar.text != "" && searchbar.text != null)
        {
            //check for changes on searchbar
            SearchbarValueChanged();
        }
        else if (fileList.Count > 0)
        {
            // Priority order: the requested file, then the first file in open mode. In save mode
            // no file is selected, so the save bar keeps whatever name was typed.
            if (selectSpecificFile != null)
            {
                SelectSpecificFile(selectSpecificFile);
                selectSpecificFile = null;
            }
            else if (isOpen)
            {
                SelectFile(0);
            }
            else
            {
                SetPathLabel("");
            }
        }
        else
        {
            SetPathLabel("");
        }
    }

    /// <summary>
    /// Clearing first destroys the old entries and resets the selection to -1, so BuildFolderList
    /// starts from an empty list.
    /// </summary>
    void RebuildFolderList()
    {
        ClearFolderList();
        BuildFolderList();
    }

    /// <summary>
    /// Same order for files: clearing resets selectedFileIndex to -1 before the new entries are
    /// created.
    /// </summary>
    void RebuildFileList()
    {
        ClearFileList();
        BuildFileList();
    }

    /// <summary>
    /// Always removes index 0 a fixed number of times, taken from the count before the loop, so
    /// shrinking the list while removing never skips an entry.
    /// </summary>
    void ClearFolderList()
    {
        int count = folderList.Count;
        for (int i = 0; i < count; i++)
        {
            ListFolder toRemove = (ListFolder)folderList[0];
            folderList.RemoveAt(0);
            Destroy(toRemove.gameObject);
        }
        selectedFolderIndex = -1;
    }

    void ClearFileList()
    {
        int count = fileList.Count;
        for (int i = 0; i < count; i++)
        {
            ListFile toRemove = (ListFile)fileList[0];
            fileList.RemoveAt(0);
            Destroy(toRemove.gameObject);
        }
        selectedFileIndex = -1;
    }

    /// <summary>
    /// Selection goes through the entry's own SelectFolder rather than setting selectedFolderIndex
    /// directly.
    /// </summary>
    void SelectFolder(int folderToSelect)
    {
        ((ListFolder)folderList[folderToSelect]).SelectFolder();
    }

    void SelectFile(int fileToSelect)
    {
        ((ListFile)fileList[fileToSelect]).SelectFile();
    }

    /// <summary>
    /// Selecting the folder that is already selected does nothing. Otherwise the old entry is
    /// unselected, the scroll's inertia is stopped, and the file list is rebuilt for the new
    /// folder.
    /// </summary>
    public void FolderSelected(int folderIndex, bool hasSnapping)
    {
        if (selectedFolderIndex == folderIndex)
        {
            return;
        }
        else if (selectedFolderIndex != -1)
        {
            ((ListFolder)folderList[selectedFolderIndex]).UnselectFolder();
        }

        SnapFolderListToFolder(folderIndex);

        selectedFolderIndex = folderIndex;
        RebuildFileList();
    }

    /// <summary>
    /// Same guard as FolderSelected. It also sets the path label from the root name plus the file's
    /// folder. Example: root "Projects" and file Work/Plan.ext give "Projects/Work/Plan.ext"; a
    /// file directly in the root gives "Projects/Plan.ext". Only the immediate parent folder's name
    /// is shown.
    /// </summary>
    public void FileSelected(int fileIndex, bool hasSnapping = true)
    {
        if (selectedFileIndex == fileIndex)
        {
            return;
        }
        else if (selectedFileIndex != -1)
        {
            ((ListFile)fileList[selectedFileIndex]).UnselectFile();
        }

        SnapFileListToFile(fileIndex);

        selectedFileIndex = fileIndex;

        ListFile listFile = (ListFile)fileList[selectedFileIndex];
        string text = rootDirectory.Name + "/";
        text += (rootDirectory.Name.Equals(listFile.file.Directory.Name, StringComparison.OrdinalIgnoreCase)) ? listFile.file.Name : listFile.file.Directory.Name + "/" + listFile.file.Name;

        SetPathLabel(text);

        if (!isOpen)
        {
            // In save mode, picking a file copies its base name into the save bar. Example:
            // "Plan.ext" becomes "Plan", so OK would overwrite that project.
            savebar.text = listFile.file.Name.Remove(listFile.file.Name.Length - listFile.file.Extension.Length);
        }
    }

    /// <summary>
    /// Matching is a case-insensitive substring test on the base name: both sides are uppercased
    /// with the invariant culture. Example: "pl" becomes "PL" and matches "Plan" and "Sample".
    /// Entries that do not match are hidden but stay in fileList, so indices do not change.
    /// </summary>
    public void SearchbarValueChanged()
    {
        if (selectedFileIndex != -1)
        {
            ((ListFile)fileList[selectedFileIndex]).UnselectFile();
        }

        string searchText = searchbar.text.ToUpperInvariant();

        if (searchText == "")
        {
            // Clearing the search rebuilds the list, which brings back every entry and the default
            // selection.
            RebuildFileList();
        }
        else
        {
            int firstAvailableFileIndex = -1;
            for (int i = 0; i < fileList.Count; i++)
            {
                FileInfo file = ((ListFile)fileList[i]).file;
                if (file.Name.Remove(file.Name.Length - file.Extension.Length).ToUpperInvariant().Contains(searchText))
                {
                    ((ListFile)fileList[i]).gameObject.SetActive(true);
                    if (firstAvailableFileIndex == -1)
                    {
                        firstAvailableFileIndex = i;
                    }
                }
                else
                {
                    ((ListFile)fileList[i]).gameObject.SetActive(false);
                }
            }

            // When nothing matches, no file is selected and the path label is cleared.
            if (firstAvailableFileIndex != -1)
            {
                SelectFile(firstAvailableFileIndex);
            }
            else
            {
                SetPathLabel("");
            }
        }
    }

    public override void CancelButtonClicked()
    {
        FinishDialog(true);
    }

    /// <summary>
    /// Open mode needs a selected file. Unless the action is overridden, the board is loaded while
    /// the activity indicator is shown, and then the dialog finishes.
    /// </summary>
    public override void OkButtonClicked()
    {
        if (isOpen)
        {
            if (selectedFileIndex == -1)
            {
                DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.FileDialog.NO_FILE_SELECTED_TEXT);
            }
            else
            {
                ToolbarController.Instance.CloseToolbars();
                if (!overrideAction)
                {
                    BoardManager.ShowActivity(true, DravatiaText.Activities.LOADING.DravatiaAppend("..."));
                    BoardManager.OpenBoardFile(((ListFile)fileList[selectedFileIndex]).file.FullName);
                    BoardManager.ShowActivity(false);
                }
                FinishDialog();
            }
        }
        else
        {
            // Save mode rejects an empty name before touching the disk.
            if (savebar.text.Length == 0)
            {
                DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.Confirmation.INVALID_FILENAME_TEXT);
            }
            else
            {
                // Converts backslashes to forward slashes and adds a trailing slash. Example:
                // "C:\P\Work" becomes "C:/P/Work/", and the file name can then be appended
                // directly.
                string finalDirectory = ((ListFolder)folderList[selectedFolderIndex]).directory.FullName;
                finalDirectory = finalDirectory.Replace("\\", "/");
                if (!finalDirectory[finalDirectory.Length - 1].Equals('/'))
                {
                    finalDirectory += '/';
                }

                // Marks a target inside a folder named Samples or Exemplos anywhere in the path.
                bool isInsideSamplesFolder = finalDirectory.Contains("/Samples/") || finalDirectory.Contains("/Exemplos/");


                bool isSelectedRootFolder = Path.GetFullPath(finalDirectory).Equals(Path.GetFullPath(rootDirectory.FullName));
                // Counts every file directly in the root, of any extension, not only saved
                // projects.
                bool noProjectsOnFolder = rootDirectory.GetFiles().Length == 0;

                if (!overrideAction)
                {
                    // When saving is locked, only two cases are blocked: a target inside a samples
                    // folder, or the root when it already holds files. Example: locked with an
                    // empty root, the save to the root goes ahead.
                    var result = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.SAVE_FILE);
                    if (result != LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED)
                    {
                        if (isInsideSamplesFolder || (isSelectedRootFolder && !noProjectsOnFolder))
                        {
                            Demo.ShowFeatureLockedMessage(result);
                            return;
                        }
                    }


                    finalDirectory += savebar.text + FileManagerSettings.SAVE_FILE_EXT;

                    // An existing file is not written yet. The dialog stays open until
                    // overwriteCallback gets the answer.
                    if (File.Exists(finalDirectory))
                    {
                        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.FileDialog.OVERWRITE_PROJECT_TEXT, overwriteCallback);
                    }
                    else
                    {
                        BoardManager.SaveAsBoardFile(finalDirectory, true);
                        FinishDialog();
                    }
                }
                else
                {
                   // The override path writes nothing and only passes the selected folder path to
                   // the callback.
                   FinishDialog();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the target path from the selected folder and the save bar, deletes the existing
    /// file, saves, and finishes. Answering no leaves the dialog open.
    /// </summary>
    public void OverwriteFileCallback(ConfirmationDialog.DialogResult dialogResult)
    {
        if (dialogResult == ConfirmationDialog.DialogResult.yes)
        {
            string finalDirectory = ((ListFolder)folderList[selectedFolderIndex]).directory.FullName;
            if (!finalDirectory[finalDirectory.Length - 1].Equals("/"))
            {
                finalDirectory += '/';
            }
            finalDirectory += savebar.text + FileManagerSettings.SAVE_FILE_EXT;
            File.Delete(finalDirectory);
            BoardManager.SaveAsBoardFile(finalDirectory, true);
            FinishDialog();
        }
    }

    /// <summary>
    /// Compares full paths while ignoring case. The first match is selected, so the search stops
    /// there.
    /// </summary>
    void SelectSpecificFolder(string directoryFullName)
    {
        for (int i = 0; i < folderList.Count; i++)
        {
            if (((ListFolder)folderList[i]).directory.FullName.Equals(directoryFullName, StringComparison.OrdinalIgnoreCase))
            {
                SelectFolder(i);
                return;
            }
        }
        // A folder that no longer exists falls back to the root, so a folder is always selected.
        if (folderList.Count > 0)
        {
            SelectFolder(0);
        }
    }

    /// <summary>
    /// If no entry matches, nothing is selected and the path label keeps its previous text.
    /// </summary>
    void SelectSpecificFile(string fileFullName)
    {
        for (int i = 0; i < fileList.Count; i++)
        {
            if (((ListFile)fileList[i]).file.FullName.Equals(fileFullName, StringComparison.OrdinalIgnoreCase))
            {
                SelectFile(i);
                return;
            }
        }
    }

    /// <summary>
    /// Only stops the scroll's inertia, so the list does not keep sliding once the new folder is
    /// selected.
    /// </summary>
    void SnapFolderListToFolder(int folderIndex)
    {
        folderScroll.StopMovement();
    }

    /// <summary>
    /// Waits until the end of the frame, then moves the strip only if the folder lies outside a
    /// window seven entries wide. Example: 20 folders give a step of 0.05 and a window of 0.35. At
    /// position 0.5 the window runs from 0.325 to 0.675; folder 15 sits at 0.75, so the position
    /// moves to 0.575.
    /// </summary>
    IEnumerator SetFolderListNormalizedPosition(int folderIndex)
    {
        yield return new WaitForEndOfFrame();

        float normalizedPosStep = 1f / folderList.Count;

        float normalizedAreaSize = 7f * normalizedPosStep;
        float normalizedHalfAreaSize = normalizedAreaSize / 2f;

        float folderNormalizedPos = (float)folderIndex / (float)folderList.Count;

        float leftScrollMargin = folderScroll.horizontalNormalizedPosition - normalizedHalfAreaSize;
        float rightScrollMargin = leftScrollMargin + normalizedAreaSize;

        // Near the start the window is pinned to 0, or to the overscrolled position when it is
        // below 0. Past 1 the window ends at the current position instead.
        if (leftScrollMargin < 0)
        {
            leftScrollMargin = folderScroll.horizontalNormalizedPosition < 0 ? folderScroll.horizontalNormalizedPosition : 0;
            rightScrollMargin = leftScrollMargin + normalizedAreaSize;
        }
        else if (folderScroll.horizontalNormalizedPosition > 1)
        {
            rightScrollMargin = folderScroll.horizontalNormalizedPosition;
            leftScrollMargin = rightScrollMargin - normalizedAreaSize;
        }

        if (!(folderNormalizedPos >= leftScrollMargin && folderNormalizedPos <= rightScrollMargin))
        {
            float newNormalizedPos;
            if (folderNormalizedPos < leftScrollMargin)
            {
                float normalizedOffset = leftScrollMargin - folderNormalizedPos;
                newNormalizedPos = folderScroll.horizontalNormalizedPosition - normalizedOffset;
            }
            else
            {
                float normalizedOffset = folderNormalizedPos - rightScrollMargin;
                newNormalizedPos = folderScroll.horizontalNormalizedPosition + normalizedOffset;
            }

            folderScroll.horizontalNormalizedPosition = newNormalizedPos;
        }
        else
        {
            yield return null;
        }
    }

    void SnapFileListToFile(int fileIndex)
    {
        fileScroll.StopMovement();
    }

    /// <summary>
    /// Applies the vertical position after the frame ends, once layout has run.
    /// </summary>
    IEnumerator SetFileListNormalizedPosition(float snapPosition)
    {
        yield return new WaitForEndOfFrame();

        fileScroll.verticalNormalizedPosition = snapPosition;
    }

    void SetPathLabel(string path)
    {
        pathLabel.text = path;
    }

    /// <summary>
    /// A pointer exit clears the tracked folder only if it is the same folder that was entered. An
    /// exit from one folder that arrives after entering another therefore keeps the newer folder.
    /// </summary>
    public void PointerInOutFolder(int folderIndex, bool isPointerIn)
    {
        if (isPointerIn)
        {
            folderWithPointerIndex = folderIndex;
        }
        else
        {
            if (folderWithPointerIndex == folderIndex)
            {
                folderWithPointerIndex = -1;
            }
        }
    }

    /// <summary>
    /// Dropping outside any folder rebuilds the list with the dragged file selected, which puts it
    /// back in place. Dropping on a folder moves the currently selected file there.
    /// </summary>
    public void DroppedFile(int fileIndex)
    {
        if (folderWithPointerIndex == -1)
        {
            selectSpecificFile = ((ListFile)fileList[fileIndex]).file.FullName;
            RebuildFileList();
        }
        else
        {
            MoveFile(selectedFileIndex, folderWithPointerIndex);
        }
    }

    /// <summary>
    /// Builds the target as the folder path plus a slash plus the file name. Dropping onto the root
    /// (index 0) moves a file out of its subfolder and into the root.
    /// </summary>
    void MoveFile(int fileIndex, int destFolderIndex)
    {
        FileInfo fileInfo = ((ListFile)fileList[fileIndex]).file;
        DirectoryInfo directoryInfo = ((ListFolder)folderList[destFolderIndex]).directory;

        string destinationPath = directoryInfo.FullName;
        if (!destinationPath[destinationPath.Length - 1].Equals('/'))
        {
            destinationPath += "/";
        }
        destinationPath += fileInfo.Name;

        // Dropping a file onto its own folder moves nothing. The file stays selected and that
        // folder is shown, or the list is simply rebuilt if the folder is already the current one.
        if (destinationPath.Equals(fileInfo.FullName, StringComparison.OrdinalIgnoreCase))
        {
            selectSpecificFile = fileInfo.FullName;
            if (folderWithPointerIndex != selectedFolderIndex)
            {
                SelectFolder(folderWithPointerIndex);
            }
            else
            {
                RebuildFileList();
            }
        }
        else
        {
            // If a file with that name is already in the target folder, the move is stored in
            // sourceFile and destinationDirectoryPath and the user is asked whether to overwrite.
            if (File.Exists(destinationPath))
            {
                sourceFile = fileInfo;
                destinationDirectoryPath = destinationPath;
                DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.FileDialog.OVERWRITE_PROJECT_TEXT, moveFileOverwriteCallback);
            }
            else
            {
                File.Move(fileInfo.FullName, destinationPath);

                // selectSpecificFile is set before the folder changes, so the file list built for
                // the new folder selects the moved file.
                selectSpecificFile = destinationPath;

                SelectSpecificFolder(directoryInfo.FullName);
            }
        }
    }

    /// <summary>
    /// Yes deletes the existing target and then moves the file. No leaves the disk unchanged and
    /// rebuilds the list with the dragged file selected.
    /// </summary>
    public void MoveFileOverwriteCallback(ConfirmationDialog.DialogResult dialogResult)
    {
        if (dialogResult == ConfirmationDialog.DialogResult.yes)
        {
            File.Delete(destinationDirectoryPath);
            File.Move(sourceFile.FullName, destinationDirectoryPath);

            selectSpecificFile = sourceFile.FullName;

            // Cuts the slash and the file name off the target path to get its folder. Example:
            // ".../Work/Plan.ext" minus 9 characters ("Plan.ext" plus one) gives ".../Work".
            SelectSpecificFolder(destinationDirectoryPath.Substring(0, destinationDirectoryPath.Length - sourceFile.Name.Length - 1));
        }
        else
        {
            selectSpecificFile = sourceFile.FullName;
            RebuildFileList();
        }
    }

    /// <summary>
    /// Index 0 is the root and cannot be deleted, and -1 means no folder is selected. Each case
    /// shows its own message.
    /// </summary>
    public void DeleteFolderButtonClicked()
    {
        if (selectedFolderIndex <= 0)
        {
            string text = (selectedFolderIndex == 0) ? DravatiaText.FileDialog.CANNOT_DELETE_FOLDER_TEXT : DravatiaText.FileDialog.NO_FOLDER_SELECTED_TEXT;
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, text);
        }
        else
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.FileDialog.DELETE_FOLDER_TEXT, deleteFolderCallback);
        }
    }

    /// <summary>
    /// Deletes the folder recursively together with every project in it. selectSpecificFolder is
    /// cleared, so the rebuild selects the root.
    /// </summary>
    public void DeleteFolderCallback(ConfirmationDialog.DialogResult confirmationResult)
    {
        if (confirmationResult == ConfirmationDialog.DialogResult.yes)
        {
            ListFolder deletedFolder = (ListFolder)folderList[selectedFolderIndex];
            folderList.RemoveAt(selectedFolderIndex);
            Directory.Delete(deletedFolder.directory.FullName, true);

            Destroy(deletedFolder.gameObject);

            selectedFolderIndex = -1;
            selectSpecificFolder = null;
            RebuildFolderList();
        }
    }

    /// <summary>
    /// Subject to the ADD_FOLDER license check. folderNameValidation checks the name typed in the
    /// text-input dialog.
    /// </summary>
    public void AddFolderButtonClicked()
    {
        var result = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.ADD_FOLDER);
        if (result != LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED)
        {
            Demo.ShowFeatureLockedMessage(result);
            return;
        }
        DialogController.Instance.OpenTextInputDialog(DravatiaText.FileDialog.ADD_FOLDER_LABEL, DravatiaText.FileDialog.NEW_FOLDER_LABEL, true, addFolderCallback, folderNameValidation);
    }

    /// <summary>
    /// Creates the folder directly under the root and selects it after the rebuild. Example: root
    /// ".../Projects/" and "Work" give ".../Projects/Work".
    /// </summary>
    public void AddFolderCallback(TextInputDialog.DialogResult confirmationResult, string inputText)
    {
        if (confirmationResult == TextInputDialog.DialogResult.yes)
        {
            Directory.CreateDirectory(rootDirectory.FullName + inputText + "/");

            selectSpecificFolder = rootDirectory.FullName + inputText;

            RebuildFolderList();
        }
    }

    /// <summary>
    /// Uses the same root and no-selection guards as delete, and prefills the input with the
    /// current folder name.
    /// </summary>
    public void RenameFolderButtonClicked()
    {
        if (selectedFolderIndex <= 0)
        {
            string text = (selectedFolderIndex == 0) ? DravatiaText.FileDialog.CANNOT_EDIT_FOLDER_TEXT : DravatiaText.FileDialog.NO_FOLDER_SELECTED_TEXT;
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, text);
        }
        else
        {
            string folderName = ((ListFolder)folderList[selectedFolderIndex]).directory.Name;

            DialogController.Instance.OpenTextInputDialog(DravatiaText.FileDialog.RENAME_FOLDER_LABEL, folderName, false, renameFolderCallback, folderNameValidation);

        }
    }

    /// <summary>
    /// The new path is always built under the root, so renaming keeps the folder at the top level.
    /// </summary>
    public void RenameFolderCallback(TextInputDialog.DialogResult dialogResult, string newFolderName)
    {
        if (dialogResult == TextInputDialog.DialogResult.yes)
        {
            string newDirPath = rootDirectory.FullName + newFolderName + "/";

            Directory.Move(((ListFolder)folderList[selectedFolderIndex]).directory.FullName, newDirPath);

            selectSpecificFolder = rootDirectory.FullName + newFolderName;

            RebuildFolderList();
        }
    }

    /// <summary>
    /// Accepts a name only when no directory with that name already exists directly under the root.
    /// </summary>
    public bool ValidateFolderName(string newFolderName)
    {
        if (newFolderName[newFolderName.Length - 1].Equals(' '))
        {
            newFolderName.Substring(0, newFolderName.Length - 2);
        }

        return (!Directory.Exists(rootDirectory.FullName + newFolderName));
    }

    public void DeleteFileButtonClicked()
    {
        if (selectedFileIndex < 0)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.FileDialog.NO_FILE_SELECTED_TEXT);
        }
        else
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.yesNo, DravatiaText.Confirmation.DELETE_SELECTED_ITEM_TEXT, deleteFileCallback);
        }
    }

    /// <summary>
    /// Deletes the file from disk and rebuilds. No file is requested, so the first file is selected
    /// again in open mode.
    /// </summary>
    public void DeleteFileCallback(ConfirmationDialog.DialogResult confirmationResult)
    {
        if (confirmationResult == ConfirmationDialog.DialogResult.yes)
        {
            ListFile deletedFile = (ListFile)fileList[selectedFileIndex];
            fileList.RemoveAt(selectedFileIndex);
            FileInfo fileInfo = deletedFile.file;
            File.Delete(fileInfo.FullName);

            Destroy(deletedFile.gameObject);

            selectedFileIndex = -1;
            RebuildFileList();
        }
    }

    /// <summary>
    /// Prefills the input with the name minus its extension. The callback adds the save extension
    /// back.
    /// </summary>
    public void RenameFileButtonClicked()
    {
        if (selectedFileIndex == -1)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.FileDialog.NO_FILE_SELECTED_TEXT);
        }
        else
        {
            FileInfo fileInfo = ((ListFile)fileList[selectedFileIndex]).file;
            string fileName = fileInfo.Name.Substring(0, fileInfo.Name.Length - fileInfo.Extension.Length);

            DialogController.Instance.OpenTextInputDialog(DravatiaText.RENAME_FILE_LABEL, fileName, false, renameFileCallback, fileNameValidation);
        }
    }

    /// <summary>
    /// The new file keeps the same folder and gets the save extension. Example: "Plan2" in Work
    /// gives Work/Plan2.ext. The copy happens before the delete, so if File.Copy throws, for
    /// example because the target exists, the original is kept.
    /// </summary>
    public void RenameFileCallback(TextInputDialog.DialogResult dialogResult, string newFileName)
    {
        if (dialogResult == TextInputDialog.DialogResult.yes)
        {
            FileInfo fileInfo = ((ListFile)fileList[selectedFileIndex]).file;

            string newFilePath = string.Concat(fileInfo.Directory.FullName + "/", newFileName, FileManagerSettings.SAVE_FILE_EXT);

            File.Copy(fileInfo.FullName, newFilePath);
            File.Delete(fileInfo.FullName);

            selectSpecificFile = newFilePath;

            RebuildFileList();
        }
    }

    /// <summary>
    /// Accepts a name only when no project with that name exists in the selected file's folder.
    /// </summary>
    public bool ValidateFileName(string newFileName)
    {
        return (!File.Exists(((ListFile)fileList[selectedFileIndex]).file.Directory.FullName + "/" + newFileName + FileManagerSettings.SAVE_FILE_EXT));
    }

    /// <summary>
    /// Subject to the EXPORTANIM license check and needs a selected file. The project's path and
    /// name are passed on to be sent by email.
    /// </summary>
    public void ExportFileButtonClicked()
    {
        var result = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORTANIM);
        if (result != LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED)
        {
            Demo.ShowFeatureLockedMessage(result);
            return;
        }
        if (selectedFileIndex == -1)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.FileDialog.NO_FILE_SELECTED_TEXT);
        }
        else
        {
            FileInfo fileInfo = ((ListFile)fileList[selectedFileIndex]).file;
            BoardExportManager.ExportProjectViaEmail(fileInfo.FullName, fileInfo.Name);
        }
    }

    /// <summary>
    /// Same license and selection checks as export, but it passes only the full path to
    /// ExportProject.
    /// </summary>
    public void ShareButtonClicked()
    {
        var result = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.EXPORTANIM);
        if (result != LicenseManager.FEATURE_LOCKED_RESULT.NOT_LOCKED)
        {
            Demo.ShowFeatureLockedMessage(result);
            return;
        }
        if (selectedFileIndex == -1)
        {
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.ok, DravatiaText.FileDialog.NO_FILE_SELECTED_TEXT);
        }
        else
        {
            FileInfo fileInfo = ((ListFile)fileList[selectedFileIndex]).file;
            BoardExportManager.ExportProject(fileInfo.FullName);
        }
    }

    /// <summary>
    /// Opens the repositories dialog in GET mode.
    /// </summary>
    public void OnVelroTraButtonClicked()
    {
        DialogController.Instance.OpenRepositoriesDialog(RepositoriesDialogController.MODE.GET);
    }

    /// <summary>
    /// Makes the new entry a child of the folder grid and links it back to this dialog and to the
    /// scroll view. SetParent keeps the world transform by default, so the z position and the scale
    /// are reset to fit the grid's layout.
    /// </summary>
    ListFolder InstantiateNewFolder()
    {
        ListFolder listFolder = Instantiate(folderPrefab);
        listFolder.transform.SetParent(folderGrid.transform);
        listFolder.parentScroll = folderScroll;
        listFolder.fileDialog = this;

        RectTransform listFolderRectT = listFolder.GetComponent<RectTransform>();
        Vector3 offset = listFolderRectT.localPosition;
        listFolderRectT.localPosition = new Vector3(offset.x, offset.y, 0);
        listFolderRectT.localScale = Vector3.one;

        return listFolder;
    }

    /// <summary>
    /// Same setup as InstantiateNewFolder, but for file entries in the file grid.
    /// </summary>
    ListFile InstantiateNewFile()
    {
        ListFile listFile = Instantiate(filePrefab);
        listFile.transform.SetParent(fileGrid.transform);
        listFile.parentScroll = fileScroll;
        listFile.fileDialog = this;

        RectTransform listFiletRectT = listFile.GetComponent<RectTransform>();
        Vector3 offset = listFiletRectT.localPosition;
        listFiletRectT.localPosition = new Vector3(offset.x, offset.y, 0);
        listFiletRectT.localScale = Vector3.one;

        return listFile;
    }

    /// <summary>
    /// Casts every item to ListFolder, so it works only on folder lists, and logs each name as an
    /// error.
    /// </summary>
    void PrintList(ArrayList list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            Debug.LogError(((ListFolder)list[i]).directory.Name);
        }
    }

    /// <summary>
    /// Logs at error level and reads folderList[0], so it expects the folder list to have been
    /// built already.
    /// </summary>
    public void TestInput()
    {
        Debug.LogError("OnValueChange");
        Debug.LogError(folderList[0]);
        Debug.LogError(((ListFolder)folderList[0]).directory.Name);
    }

    /// <summary>
    /// Logs a fixed marker at error level.
    /// </summary>
    public void TestEnd()
    {
        Debug.LogError("EndString");
    }
}
