/*
 * Syncs local save files both ways with a Dropbox account through a cached BoxitClient, and
 * handles login and logout. Sync lists the remote root. _FolderListSuccess merges that listing
 * with a scan of the local projects folder into one DropboxItem per path, marked UPLOAD, DOWNLOAD
 * or IDENTIC, and shows the list in a dialog. DropboxSync then runs the chosen items one at a
 * time: each transfer's callbacks call RunNextDropboxAction again, so currentActionIndex and the
 * counters carry state from one callback to the next. syncLocked is set when Sync starts and
 * cleared when the chain finishes, the listing fails or the dialog is cancelled.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Linq;
using System.Globalization;
using System.Collections;
using System.Diagnostics;
using Integration.API;
using Boxit2;
using Boxit2.Responses;
using Boxit2.Requests;

public class DropboxManager : SyncManagerProvider {

    /// <summary>
    /// Position in currentDropboxItems, moved forward only by the skip loop in
    /// RunNextDropboxAction.
    /// </summary>
    private int currentActionIndex = 0;
    private bool syncLocked = false;
    /// <summary>
    /// When false, a progress dialog is shown, and InternalSyncOperationFinished closes it and the
    /// activity indicator.
    /// </summary>
    private bool runInBG = false;
    private List<DropboxItem> currentDropboxItems;
    /// <summary>
    /// Number of items flagged performAction when DropboxSync starts; used as the total in the
    /// "n/total" progress text.
    /// </summary>
    private int totalOfFiles = 0;
    /// <summary>
    /// Local root to sync; null means the application's default projects path.
    /// </summary>
    private string baseSyncFolder = null;
    private int operationsExecuted = 0;
    private int operationsFailed = 0;
    /// <summary>
    /// Static, so every instance shares one client; each constructor call looks it up again and
    /// overwrites it.
    /// </summary>
    static private BoxitClient _cachedBoxitClient;
    private SyncOperationFinished m_SyncCallback = null;
    private LoginOperationFinished m_LoginCallback = null;
    private LoginOperationFinished m_LogoutCallback = null;
    /// <summary>
    /// Passed to every Download and Upload so a cancel from the progress dialog reaches the running
    /// transfer; Sync resets it.
    /// </summary>
    public CancelFlag syncCancelFlag = new CancelFlag();

    public DropboxManager() {
        // Needs a scene object named "Boxit Client" with a BoxitClient component; GameObject.Find
        // returns null otherwise and this line throws.
        _cachedBoxitClient = GameObject.Find("Boxit Client").GetComponent<BoxitClient>();
    }

    public override bool IsLocked() {
        return syncLocked;
    }

    public override bool IsLogged() {
        return _cachedBoxitClient.IsAuthorized;
    }

    public override void Login(LoginOperationFinished callback) {
        m_LoginCallback = callback;
        // Starts authorization, then asks for the code; m_LoginCallback fires only once
        // DropboxCodeEntered's token request succeeds or fails.
        _cachedBoxitClient.Authorize();
        DialogController.Instance.OpenTextInputDialog(DravatiaText.DROPBOX_ENTER_CODE, "", false, this.DropboxCodeEntered);
    }

    public override void Logout(LoginOperationFinished callback) {
        m_LogoutCallback = callback;
        // Only a success handler is passed; m_LogoutCallback is invoked from RevokeTokenSuccess.
        _cachedBoxitClient.RevokeToken(RevokeTokenSuccess);
    }

    /**
     * Retrieves the Dropbox files to be synchronized with a local path and
     * synchronizes the files with that Dropbox account if they were modified.
     */
    public override void Sync(SyncOperationFinished callback, string baseFolder = null) {
        m_SyncCallback = callback;
        baseSyncFolder = baseFolder;
        syncCancelFlag.cancel = false;

        // Cleared again by InternalSyncOperationFinished or DropboxDialogFinished; IsLocked
        // reports it to callers.
        syncLocked = true;
        BoardManager.ShowActivity(true);
        // An empty path lists the Dropbox root; the result goes to _FolderListSuccess or
        // _FolderListFailed.
        _cachedBoxitClient.ListFolder("", _FolderListSuccess, _FolderListFailed);
    }

    private void _FolderListSuccess(long requestId, CombinedList result) {
        BoardManager.ShowActivity(false);
        string localPath = (baseSyncFolder == null) ? FileManagerSettings.GetApplicationDefaultProjectsPath() : baseSyncFolder;
        // Forward slashes and exactly one trailing slash make the Substring below start each
        // relative path at the right character.
        localPath = localPath.Replace("\\", "/");
        if (!localPath.EndsWith("/")) {
            localPath += "/";
        }

        Dictionary<string, DropboxItem> dropboxDictionary = new Dictionary<string, DropboxItem>();
        // Populate the dropboxDictionary with files in the local folder.
        foreach (string filePath in Directory.GetFiles(localPath, "*" + FileManagerSettings.SAVE_FILE_EXT, SearchOption.AllDirectories)) {
            bool canBeIgnored = false;
            // Keeping localPath's last character gives a relative path with a leading slash, in
            // Dropbox style. Example: localPath "C:/P/" and file "C:/P/a/b.ext" give "/a/b.ext".
            string displayPath = filePath.Substring(localPath.Length - 1).Replace("\\", "/");
            if (!displayPath.StartsWith("/")) {
                displayPath = "/" + displayPath;
            }
            // A local file whose relative path starts with any ignoreSync prefix, compared
            // case-insensitively, gets no local entry.
            foreach (string ignoreDir in ignoreSync) {
                if (displayPath.Replace("\\", "/").StartsWith(ignoreDir, System.StringComparison.OrdinalIgnoreCase)) {
                    canBeIgnored = true;
                    break;
                }
            }
            if (!canBeIgnored) {
                DropboxItem dropboxItem = new DropboxItem(displayPath, filePath, displayPath, DropboxItem.DROPBOX_ACTION.UPLOAD);
                // Keyed by the invariant lowercase path so it can match metadata.path_lower below;
                // local-only files keep the UPLOAD action.
                dropboxDictionary.Add(displayPath.ToLower(CultureInfo.InvariantCulture), dropboxItem);
            }
        }
        // Set the files in the dropbox folder with the appropriate action.
        foreach (Metadata metadata in result.entries) {
            // Folders and files without the save extension are skipped.
            if (!metadata.tag.Equals("folder", System.StringComparison.OrdinalIgnoreCase) &&
                metadata.path_lower.EndsWith(FileManagerSettings.SAVE_FILE_EXT)) {
                DropboxItem dropboxItem = null;
                if (dropboxDictionary.ContainsKey(metadata.path_lower)) {
                    dropboxItem = dropboxDictionary[metadata.path_lower];
                }
                // Remote-only file: becomes a DOWNLOAD under the local root. client_modified is
                // stored (MinValue if it fails to parse) so the downloaded file's write time can
                // be set to it.
                if (dropboxItem == null) {
                    DateTime localLastModificationDate = DateTime.MinValue;
                    try {
                        localLastModificationDate = DateTime.Parse(metadata.client_modified, CultureInfo.InvariantCulture);
                    } catch { }

                    string localPath2 = (localPath + metadata.path_display);
                    localPath2 = localPath2.Replace("\\", "/");

                    dropboxItem = new DropboxItem(metadata.path_lower, localPath2, metadata.path_display, DropboxItem.DROPBOX_ACTION.DOWNLOAD);
                    dropboxItem.localModificationTime = localLastModificationDate;
                    dropboxDictionary.Add(metadata.path_lower, dropboxItem);
                } else {
                    // Any I/O or parse failure in here is swallowed, and the item keeps the UPLOAD
                    // action it was created with.
                    try {
                        FileInfo info = new FileInfo(dropboxItem.localPath);

                        long localSize = info.Length;
                        long dropboxSize = metadata.size;

                        DateTime localLastModificationDate = info.LastWriteTime;
                        DateTime dropboxLastModificationDate = DateTime.MinValue;
                        try {
                            dropboxLastModificationDate = DateTime.Parse(metadata.client_modified, CultureInfo.InvariantCulture);
                        } catch { }

                        // 10,000,000 ticks is one second, so times less than a second apart count
                        // as equal. Example: a difference of 0.4 s is 4,000,000 ticks, so the item
                        // becomes IDENTIC and is not transferred.
                        if (Math.Abs((localLastModificationDate.Ticks - dropboxLastModificationDate.Ticks)) < 10000000)
                        {
                            dropboxItem.action = DropboxItem.DROPBOX_ACTION.IDENTIC;
                            dropboxItem.performAction = false;
                        } 
                        else if (dropboxLastModificationDate > localLastModificationDate) {
                            // Remote is newer: download only if the sizes also differ, and keep
                            // the remote time to apply after the download. An equal size with a
                            // newer remote time counts as identical.
                            if (dropboxLastModificationDate != localLastModificationDate && (localSize != dropboxSize)) {
                                dropboxItem.action = DropboxItem.DROPBOX_ACTION.DOWNLOAD;
                                dropboxItem.localModificationTime = dropboxLastModificationDate;   
                            } else {
                                dropboxItem.action = DropboxItem.DROPBOX_ACTION.IDENTIC;
                                dropboxItem.performAction = false;
                            }
                        } else if (localSize != dropboxSize) {
                            dropboxItem.action = DropboxItem.DROPBOX_ACTION.UPLOAD;
                        }
                    } catch (Exception) {
                    }
                }
            }
        }
        // The user reviews every entry, IDENTIC ones included, and DropboxDialogFinished receives
        // the outcome.
        DialogController.Instance.OpenDropboxDialog(dropboxDictionary.Values.ToList(), true, DropboxDialogFinished);
    }

    private void DropboxDialogFinished(bool canceled, List<DropboxItem> dropboxItems) {
        // Cancelling, or an empty list, only clears the lock and does not call m_SyncCallback;
        // otherwise the transfers run as a coroutine on Main.Instance with a progress dialog.
        if (!canceled && dropboxItems.Count > 0) {
            Main.Instance.StartCoroutine(DropboxSync(dropboxItems, false));
        } else {
            syncLocked = false;
        }
    }


    private void _FolderListFailed(long requestId, string error) {
        // Reports zero counts with the error text, which also clears the lock.
        InternalSyncOperationFinished(0, 0, error);
    }

    /**
     * Synchronizes the files in the list of DropboxItem with a Dropbox account.
     */
    private IEnumerator DropboxSync(List<DropboxItem> dropboxItems, bool runInBG) {
        GoogleAnalyticsHelper.LogEvent("DropboxSync");
        // All per-run counters are reset so a new sync starts from zero.
        this.runInBG = runInBG;
        currentActionIndex = 0;
        this.currentDropboxItems = dropboxItems;
        totalOfFiles = 0;
        operationsExecuted = 0;
        operationsFailed = 0;
        foreach (DropboxItem dropboxItem in dropboxItems) {
            if (dropboxItem.performAction)
                totalOfFiles++;
        }
        if (!runInBG)
            DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.progress, DravatiaText.Activities.WAIT, this.ProgressDialogCallback);
        // Waiting one frame lets the progress dialog open before the first transfer reports
        // progress.
        yield return 0;
        currentActionIndex = 0;
        RunNextDropboxAction();
    }

    void ProgressDialogCallback(ConfirmationDialog.DialogResult result) {
        if (result == ConfirmationDialog.DialogResult.cancel) {
            // Only sets the flag; the transfer in progress and its error callback act on it.
            syncCancelFlag.cancel = true;
        }
    }

    void UpdateProgressDialog(DropboxItem item, float progress) {
        // The 0 calls made before each transfer leave the text unchanged. Otherwise it shows e.g.
        // "2/5", the path without its leading slash, and 0.5 as a whole percentage.
        if (progress > 0) {
            DialogController.Instance.confirmationDialog.UpdateText((operationsExecuted + 1) + "/" + totalOfFiles + "\n" + item.displayPath.Substring(1) + "\n" + String.Format("{0:P0}", progress));
        }
    }

    /// <summary>
    /// One step of the callback-driven chain: each transfer's completion or error callback calls
    /// this again, so only one transfer runs at a time.
    /// </summary>
    void RunNextDropboxAction() {

        //Skip actions not set to perform
        while (currentActionIndex < currentDropboxItems.Count && !currentDropboxItems[currentActionIndex].performAction) {
            // The current item's performAction was cleared when it started, so on the next call
            // this loop also moves past it.
            currentActionIndex++;
        }

        //SyncFinished
        if (currentActionIndex == currentDropboxItems.Count) {
            // Successes are totalOfFiles minus failures. Example: 5 chosen items with 1 failure
            // report 4 and 1.
            InternalSyncOperationFinished(totalOfFiles - operationsFailed, operationsFailed);
            return;
        }

        DropboxItem item = currentDropboxItems[currentActionIndex];
        // Cleared before the transfer starts, so a re-entrant call skips this item.
        item.performAction = false;
        if (item.action == DropboxItem.DROPBOX_ACTION.DOWNLOAD) {
            UpdateProgressDialog(item, 0);
            // After a successful download the file's write time is set to localModificationTime,
            // so the next comparison sees matching times. The third callback also moves the chain
            // on.
            _cachedBoxitClient.Download(item.remotePath, item.localPath, DownloadTypeEnum.File, true, false, (long requestId, string message) => {
                try {
                    File.SetLastWriteTime(item.localPath, item.localModificationTime);
                } catch (Exception e) {
                    UnityEngine.Debug.Log("Failed to SetLastWriteTime 1 " + e.Message);
                }
                RunNextDropboxAction();
                operationsExecuted++;
            }, (long requestId, float progress) => {
                UpdateProgressDialog(item, progress);                
            }, (long requestId, string message) => {
                RunNextDropboxAction();
            }, (long requestId, string error) => {
                // On cancel the chain stops and reports operationsExecuted successes, one failure
                // and "Cancel". Otherwise the failure is counted and the chain continues.
                if (syncCancelFlag.cancel) {
                    InternalSyncOperationFinished(operationsExecuted, 1, "Cancel");                    
                } else {
                    operationsFailed++;
                    RunNextDropboxAction();
                    operationsExecuted++;
                }
            } , syncCancelFlag);
        } else if (item.action == DropboxItem.DROPBOX_ACTION.UPLOAD) {
            UpdateProgressDialog(item, 0);
            // Local-only items have no stored time, so the file's write time is read here; if that
            // fails, the upload is sent without a client_modified value.
            if (item.localModificationTime == DateTime.MinValue) {
                try {
                    FileInfo info = new FileInfo(item.localPath);
                    item.localModificationTime = info.LastWriteTime;
                } catch {

                }
            }
            string clientModified = "";
            if (item.localModificationTime != DateTime.MinValue) {
                // Converted to UTC in the form yyyy-MM-ddTHH:mm:ssZ, with fractional seconds
                // dropped.
                clientModified = item.localModificationTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "Z";
            }
            // Overwrite mode replaces any remote file already at remotePath.
            _cachedBoxitClient.Upload(item.localPath, item.remotePath, UploadModeEnum.overwrite, "", false, clientModified, false, (long requestId, Metadata metadata) => {
                RunNextDropboxAction();
                operationsExecuted++;
            }, (long requestId, float progress) => {
                UpdateProgressDialog(item, progress);
            }, (long requestId, string error) => {
                if (syncCancelFlag.cancel) {
                    InternalSyncOperationFinished(operationsExecuted, 1, "Cancel");
                } else {
                    operationsFailed++;
                    RunNextDropboxAction();
                    operationsExecuted++;
                }
            }, syncCancelFlag);
        } else {
            //Identic does not perform action
            item.performAction = false;
            // Any other action is only marked done and the chain moves on.
            RunNextDropboxAction();
        }
    }

    /// <summary>
    /// Every sync run ends here. It logs an analytics event whose name carries the counts (e.g.
    /// "DropboxSyncFinished_4_1"), closes the progress UI unless running in the background, clears
    /// the lock and calls m_SyncCallback.
    /// </summary>
    private void InternalSyncOperationFinished(int succeeded, int failed, string errorMessage = "") {
        if (string.IsNullOrEmpty(errorMessage)) {
            GoogleAnalyticsHelper.LogEvent("DropboxSyncFinished_" + succeeded + "_" + failed);
        } else {
            GoogleAnalyticsHelper.LogEvent("DropboxSyncFinishedFailed_" + succeeded + "_" + failed + "_" + errorMessage);
        }

        if (!runInBG) {
            BoardManager.ShowActivity(false);
            DialogController.Instance.CloseConfirmationDialog();
        }
        syncLocked = false;
        if (m_SyncCallback != null)
            m_SyncCallback(succeeded, failed, errorMessage);
    }

    private void DropboxCodeEntered(TextInputDialog.DialogResult dialogResult, string code) {
        // Only OK starts the token exchange; cancelling the code dialog never calls
        // m_LoginCallback.
        if (dialogResult == TextInputDialog.DialogResult.ok) {
            BoardManager.ShowActivity(true);
            _cachedBoxitClient.GetToken(code, this.GetTokenSuccess, this.GetTokenFailure);
        }
    }

    private void GetTokenSuccess(long requestId, Boxit2.Responses.Token token) {
        GoogleAnalyticsHelper.LogEvent("DropboxLoggedIn");
        BoardManager.ShowActivity(false);
        if (m_LoginCallback != null)
            m_LoginCallback(true);
    }

    private void GetTokenFailure(long requestId, string error) {
        // The error text is added to the analytics event name before the failure is reported to
        // the login callback as false.
        GoogleAnalyticsHelper.LogEvent("DropboxLogInFailed_" + error);
        UnityEngine.Debug.LogError("Failed to get token: " + error);
        BoardManager.ShowActivity(false);
        if (m_LoginCallback != null)
            m_LoginCallback(false);
    }

    private void RevokeTokenSuccess(long requestId) {
        GoogleAnalyticsHelper.LogEvent("DropboxLoggedOut");
        BoardManager.ShowActivity(false);
        if (m_LogoutCallback != null)
            m_LogoutCallback(true);
    }
}
