/*
 * Two-way sync of local save files under a project folder with an app folder on Google Drive,
 * through the UnityGoogleDrive library. Sync starts a coroutine that finds or creates the Drive
 * root folder, then recursively lists every file under it. _FolderListSuccess merges that list
 * with the local files into items marked upload, download or identical and shows them in a dialog.
 * After confirmation, RunNextSyncAction runs the items one at a time, and each transfer coroutine
 * calls it again when it ends. The lock, the caller's callback, the item list, the counters and
 * the cancel flag live in fields shared by these steps, and InternalSyncOperationFinished ends
 * most runs.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using CsvHelper.Configuration;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using UnityGoogleDrive;
using UnityGoogleDrive.Data;
using System.Threading.Tasks;
using UnityEngine.Events;
using File = UnityGoogleDrive.Data.File;

public class GDriveManager : SyncManagerProvider
{
    /// <summary>
    /// One Drive file with its path relative to the app folder, built by ListFolderFiles; for
    /// example, "/sub/a.ext" for a file inside the "sub" folder.
    /// </summary>
    public class RemoteFile
    {
        public string fileid;
        public string fullpath;
        public string name;
        public DateTime remoteModifiedDate;
        public long fileSize;
    }

    /// <summary>
    /// Accumulator shared by every recursive ListFolderFiles call; success becomes false as soon as
    /// any listing request fails, and the recursion then stops.
    /// </summary>
    public class FileListResult
    {
        public bool success;
        public List<RemoteFile> foundFiles = new List<RemoteFile>();
        public int errorCode = -1;
    }

    /// <summary>
    /// A reference type, so the progress dialog callback and the running sync steps all see one
    /// shared cancel value.
    /// </summary>
    public class CancelFlag
    {
        public bool cancel;
    }
    /// <summary>
    /// Reset to false by Sync and set to true by ProgressSyncDialogCallback; RunNextSyncAction
    /// checks it before starting each item.
    /// </summary>
    public CancelFlag syncCancelFlag = new CancelFlag();

    public override bool IsLocked()
    {
        return syncLocked;
    }
    /// <summary>
    /// Settings asset with application id, application secret, etc.<br/>
    /// See <see cref="GoogleDriveSettings"/> for details.
    /// </summary>
    private GoogleDriveSettings mSettings = null;
    /// <summary>
    /// Loads the settings asset on first use, but sets the loopback response HTML on every access.
    /// </summary>
    private GoogleDriveSettings settings
    {
        get
        {
            if (mSettings == null)
                mSettings = GoogleDriveSettings.LoadFromResources();
            mSettings.LoopbackResponseHtml = "<b>" + DravatiaText.DialogLabels.RETURN_SOLNEVAN + "</b>";
            return mSettings;
        }
    }

    /// <summary>
    /// Reports only whether a token is cached, not whether that token is still valid.
    /// </summary>
    public override bool IsLogged()
    {
        return settings.IsAnyAuthTokenCached();
    }

    SyncManagerProvider.LoginOperationFinished loginOperationCallback;
    /// <summary>
    /// Deletes the cached tokens so RefreshAccessToken must authorize from scratch. The handler is
    /// detached before CancelAuth, so no event raised while the old attempt is cancelled reaches
    /// the new callback. It is then attached once, so repeated logins never stack handlers.
    /// </summary>
    public override void Login(LoginOperationFinished callback)
    {
        loginOperationCallback = callback;
        // Reset state.
        settings.DeleteCachedAuthTokens();
        AuthController.OnAccessTokenRefreshed -= HandleAccessTokenRefreshed;
        // Cancel any unfinished auth (opened in browser).
        AuthController.CancelAuth();
        AuthController.OnAccessTokenRefreshed += HandleAccessTokenRefreshed;
        AuthController.RefreshAccessToken();
    }

    /// <summary>
    /// One-shot handler: it detaches itself, so only the first refresh result after Login reaches
    /// the stored callback.
    /// </summary>
    void HandleAccessTokenRefreshed(bool success)
    {
        AuthController.OnAccessTokenRefreshed -= HandleAccessTokenRefreshed;
        if (loginOperationCallback != null)
            loginOperationCallback.Invoke(success);
    }

    /// <summary>
    /// Clearing the cached folder id makes the next sync look the root folder up again for
    /// whichever account signs in.
    /// </summary>
    public override void Logout(LoginOperationFinished callback)
    {
        SolneVanRootFolderOnGDriveId = null;
        settings.DeleteCachedAuthTokens();
        if (callback != null)
            callback.Invoke(true);
    }

    private SyncManagerProvider.SyncOperationFinished m_SyncCallback;
    private string baseSyncFolder;
    private const string SOLNEVAN_ROOT_FOLDER_GDRIVE = "SolneVanApp";
    private bool syncLocked;
    /// <summary>
    /// Returns at once; the work runs as a coroutine on Main.Instance, so Main.Instance must exist.
    /// The lock stays set until InternalSyncOperationFinished or a cancelled or empty dialog clears
    /// it.
    /// </summary>
    public override void Sync(SyncOperationFinished callback, string baseFolder = null)
    {
        syncLocked = true;
        m_SyncCallback = callback;
        this.baseSyncFolder = baseFolder;
        this.syncCancelFlag.cancel = false;
        this.syncLocked = true;

        BoardManager.ShowActivity(true);
        Main.Instance.StartCoroutine(SyncCoroutine());
    }

    private IEnumerator SyncCoroutine()
    {
        // Looks for a folder with the fixed app name directly under the Drive root, ignoring
        // trashed items.
        GoogleDriveFiles.ListRequest request = new GoogleDriveFiles.ListRequest();
        request.Fields = new List<string> { "files(id)" };
        request.Q = "'root' in parents and name = '"+SOLNEVAN_ROOT_FOLDER_GDRIVE + "' and mimeType = 'application/vnd.google-apps.folder' and trashed = false";

        yield return request.Send();
        // Three outcomes: the request failed, it succeeded with no match (the folder is created),
        // or one or more folders matched.
        if ( request.IsError || request.ResponseData.Files == null || request.ResponseData.Files.Count == 0)
        {
            UnityEngine.Debug.Log("No SolneVanApp folder");
            if (!request.IsError)
            {
                // Creation sets SolneVanRootFolderOnGDriveId only when the create request
                // succeeds; the null check below handles a failed creation.
                yield return CreateSolneVanFolderOnGDrive();
            }
            else
            {
                if (this.m_SyncCallback != null)
                {
                    // In this branch IsError is true, so the reported succeeded count is 0.
                    InternalSyncOperationFinished(request.IsError ? 0 : 1, 0, request.Error);
                }
                BoardManager.ShowActivity(false);
                yield break;
            }
        }
        else
        {
            if (request.ResponseData.Files.Count > 1)
            {
                UnityEngine.Debug.LogWarning("Multiple folder found");
            }
            // When several folders share the name, the first one returned is used.
            SolneVanRootFolderOnGDriveId = request.ResponseData.Files[0].Id;
        }

        // Only reachable when the lookup request itself did not fail, so the succeeded count
        // passed below is 1.
        if(SolneVanRootFolderOnGDriveId == null)
        {
            if (this.m_SyncCallback != null)
            {
                InternalSyncOperationFinished(request.IsError ? 0 : 1, 0, "Root folder not found");
            }
            BoardManager.ShowActivity(false);
            yield break;
        }

        FileListResult filesFoundOnGDrive = new FileListResult();
        // Listing starts at "/", so every found path begins with a slash and uses "/" between
        // folder names.
        yield return ListFolderFiles(SolneVanRootFolderOnGDriveId, "/", filesFoundOnGDrive);

        if (!filesFoundOnGDrive.success)
        {
            // InternalSyncOperationFinished also hides the activity indicator and releases the
            // lock on this path.
            InternalSyncOperationFinished(0, 1, "error listing files");
        }
        else
        {
            this._FolderListSuccess(filesFoundOnGDrive);
        }
    }

    private string SolneVanRootFolderOnGDriveId = null;

    /// <summary>
    /// Pages through one folder's direct children 100 at a time, gathering all pages before it
    /// descends into subfolders depth first. Files are added to listResult with paths built from
    /// folderPath; for example, file "a.ext" in child "sub" of "/" becomes "/sub/a.ext".
    /// </summary>
    private IEnumerator ListFolderFiles(string folderId, string folderPath, FileListResult listResult)
    {
        var listedFiles = new List<File>();
        string nextPageToken = null;
        listResult.success = true;
        do
        {
            var request = new GoogleDriveFiles.ListRequest();
            request.Fields = new List<string> { "nextPageToken, files(id, name, size, mimeType, modifiedTime)" };
            request.Q = "'" + folderId + "' in parents and trashed = false";
            request.PageSize = 100;
            if (nextPageToken != null)
                request.PageToken = nextPageToken; 
            // The request is polled once per frame until it completes.
            request.Send();
            while (!request.IsDone) yield return 0;

            if (request.IsError)
            {
                listResult.success = false;
                UnityEngine.Debug.Log("error message: " + request.Error);
                request.Dispose();
                break;
            }

            // An empty page ends paging even if a page token came back.
            if (request.ResponseData.Files != null && request.ResponseData.Files.Count > 0)
            {
                listedFiles.AddRange(request.ResponseData.Files);
                // The token is null on the last page, and that ends the do-while loop.
                nextPageToken = request.ResponseData.NextPageToken;
                request.Dispose();
            }
            else
            {
                request.Dispose();
                break;
            }
        }
        while (nextPageToken != null);

        if (!listResult.success)
            yield break;

        foreach (File f in listedFiles)
        {
            // Drive marks folders with this MIME type; all other entries are treated as files.
            if (f.MimeType == "application/vnd.google-apps.folder")
            {
                //Folder
                string childFolderPath = folderPath + f.Name + "/";
                
                // Yielding the nested coroutine runs the whole subtree listing before the next
                // sibling is handled.
                yield return ListFolderFiles(f.Id, childFolderPath, listResult);
                if (!listResult.success)
                    yield break;
            }
            else
            {
                // A missing Size becomes 0, while a missing ModifiedTime throws on the cast, so
                // that file is left out of the result.
                try
                {
                    RemoteFile remoteFile = new RemoteFile
                    {
                        name = f.Name,
                        fileSize = f.Size==null ? 0 : (long)f.Size,
                        fullpath = folderPath + f.Name,
                        fileid = f.Id,
                        remoteModifiedDate = (DateTime)f.ModifiedTime
                    };
                    listResult.foundFiles.Add(remoteFile);
                }
                catch
                {

                }
            }
        }


    }

    /// <summary>
    /// No parents are given, so Drive creates the folder in the user's root, where the lookup in
    /// SyncCoroutine will find it next time.
    /// </summary>
    private IEnumerator CreateSolneVanFolderOnGDrive()
    {
        global::UnityGoogleDrive.Data.File folderMetadata = new global::UnityGoogleDrive.Data.File() { Name = SOLNEVAN_ROOT_FOLDER_GDRIVE, MimeType = "application/vnd.google-apps.folder" };

        using (var request = GoogleDriveFiles.Create(folderMetadata))
        {
            request.Fields = new List<string> { "id" };
            request.Send();
            while (!request.IsDone && !request.IsError) yield return null;

            if (!request.IsError)
            {
                SolneVanRootFolderOnGDriveId = request.ResponseData.Id;
                // On success, a Readme.txt is placed in the new folder, and only then does control
                // return to SyncCoroutine.
                yield return CreateTestFileOnGDrive();
            }
            else
            {
                UnityEngine.Debug.Log("Failed creating folder "+ SOLNEVAN_ROOT_FOLDER_GDRIVE +": " + request.Error);
            }
        }
    }
    private IEnumerator CreateTestFolderOnGDrive()
    {

        global::UnityGoogleDrive.Data.File folderToCreateFolder = new global::UnityGoogleDrive.Data.File() { Name = "TestFolder", MimeType = "application/vnd.google-apps.folder", Parents = new List<string> { SolneVanRootFolderOnGDriveId } };

        using (var request = GoogleDriveFiles.Create(folderToCreateFolder))
        {
            request.Fields = new List<string> { "id" };
            request.Send();
            while (!request.IsDone && !request.IsError) yield return null;

            if (!request.IsError)
            {
                yield return CreateTestFileOnGDrive(request.ResponseData.Id);
            }
            else
            {
                UnityEngine.Debug.Log("Failed creating folder TestFolder: " + request.Error);
            }
            request.Dispose();
        }
    }
    /// <summary>
    /// With no parentId, the file goes into the app root folder. The result of the create request
    /// is not checked.
    /// </summary>
    private IEnumerator CreateTestFileOnGDrive(string parentId = null)
    {
        if (parentId == null) parentId = this.SolneVanRootFolderOnGDriveId;
        global::UnityGoogleDrive.Data.File fileGDriveCreation = new global::UnityGoogleDrive.Data.File()
        {
            Name = "Readme.txt",
            Content = System.Text.Encoding.UTF8.GetBytes("SolneVan test file"),
            Parents = new List<string>() { parentId },
            MimeType = "application/octet-stream"
        };
        using (var fileCreateRequest = GoogleDriveFiles.Create(fileGDriveCreation, "application/octet-stream"))
        {
            fileCreateRequest.Fields = new List<string> { "id" };

            fileCreateRequest.Send();
            while (!fileCreateRequest.IsDone && !fileCreateRequest.IsError) yield return null;
            fileCreateRequest.Dispose();
        }
    }

    /// <summary>
    /// Builds the sync plan. Local files become UPLOAD items keyed by their lowercased relative
    /// path, and remote files are then merged into that map. A remote file with no local match
    /// becomes DOWNLOAD, while a match is compared by date and size. The whole list goes to the
    /// confirmation dialog.
    /// </summary>
    private void _FolderListSuccess(FileListResult remoteFiles)
    {
        BoardManager.ShowActivity(false);

        // Normalized to forward slashes with a trailing slash, so the substring arithmetic below
        // holds.
        string rootSync = this.baseSyncFolder == null ? FileManagerSettings.GetApplicationDefaultProjectsPath() : this.baseSyncFolder;
        rootSync = rootSync.Replace("\\","/");
        if (!rootSync.EndsWith("/")) rootSync += "/";

        Dictionary<string, DropboxItem> dropboxItems = new Dictionary<string, DropboxItem>();

        // Only files with the save extension are collected, including those in subfolders.
        string[] localFiles = Directory.GetFiles(rootSync, "*" + FileManagerSettings.SAVE_FILE_EXT, SearchOption.AllDirectories);

        foreach (string localFile in localFiles)
        {
            bool skip = false;
            // Cutting at Length - 1 keeps the root's trailing slash as a leading one; rootSync
            // "C:/p/" and "C:/p/sub/a.ext" give "/sub/a.ext", matching the remote path format.
            string relativePath = localFile.Substring(rootSync.Length - 1).Replace("\\", "/");
            if (!relativePath.StartsWith("/")) relativePath = "/" + relativePath;
            // Each ignoreSync entry is a path prefix compared case-insensitively; any match drops
            // the local file from the plan.
            foreach (var ignoreDir in ignoreSync)
            {
                if (relativePath.Replace("\\", "/").StartsWith(ignoreDir, StringComparison.InvariantCultureIgnoreCase))
                {
                    skip = true;
                    break;
                }
            }
            if (skip) continue;

            DropboxItem item = new DropboxItem(relativePath, localFile, relativePath, DropboxItem.DROPBOX_ACTION.UPLOAD);
            // Keys are lowercased, so a remote path that differs only in letter case matches the
            // local entry.
            dropboxItems.Add(relativePath.ToLower(System.Globalization.CultureInfo.InvariantCulture), item);
        }

        foreach (RemoteFile remoteFile in remoteFiles.foundFiles)
        {
            string path = remoteFile.fullpath;

            string itemPath = path.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            if (path.EndsWith(FileManagerSettings.SAVE_FILE_EXT))
            {
                {
                    DropboxItem localItem = null;

                    if (dropboxItems.ContainsKey(itemPath))
                    {
                        localItem = dropboxItems[itemPath];
                    }
                    // A remote-only file becomes a download, with its remote time kept to stamp
                    // the written file.
                    if (localItem == null)
                    {
                        DateTime modifiedTime = DateTime.MinValue;
                        try
                        {
                            modifiedTime = remoteFile.remoteModifiedDate;
                        }
                        catch { }
                        //new item, to download
                        string finalPath = rootSync + remoteFile.fullpath;
                        finalPath = finalPath.Replace("\\", "/");
                        // Drops remote paths that resolve outside the sync folder; for example,
                        // "/../x.ext" resolves above rootSync and is skipped.
                        if (!IsInsideFolder(finalPath, rootSync))
                        {
                            UnityEngine.Debug.LogWarning("Skipping remote file outside sync folder: " + remoteFile.fullpath);
                            continue;
                        }
                        localItem = new DropboxItem(remoteFile.fullpath, finalPath, remoteFile.fullpath, DropboxItem.DROPBOX_ACTION.DOWNLOAD, remoteFile.fileid);
                        localItem.localModificationTime = modifiedTime;
                        // Added under the same lowercased key, so a later remote file with a
                        // case-only difference finds this entry.
                        dropboxItems.Add(itemPath, localItem);
                    }
                    else
                    {
                        // Any failure while reading file info leaves the item as the UPLOAD it was
                        // created as.
                        try
                        {
                            FileInfo fi = new FileInfo(localItem.localPath);
                            long localSize = fi.Length;
                            long remoteSize = remoteFile.fileSize;
                            DateTime localDate = fi.LastWriteTime.ToUniversalTime();
                            DateTime remoteDate = DateTime.MinValue;
                            try
                            {
                                remoteDate = remoteFile.remoteModifiedDate.ToUniversalTime();
                            }
                            catch { }
                            // 10,000,000 ticks is one second; for example, times 12:00:00.4 and
                            // 12:00:00.9 UTC count as identical and no transfer is done.
                            if (Math.Abs(localDate.Ticks - remoteDate.Ticks) < 10000000) //1 sec
                            {
                                localItem.action = DropboxItem.DROPBOX_ACTION.IDENTIC;
                                localItem.performAction = false;
                            }
                            else
                            {
                                // A newer remote copy is downloaded only when the sizes also
                                // differ; the same size with a newer date is treated as identical.
                                if (remoteDate > localDate)
                                {
                                    if (remoteSize != localSize && remoteDate != localDate)
                                    {
                                        localItem.action = DropboxItem.DROPBOX_ACTION.DOWNLOAD;
                                        localItem.remoteFileId = remoteFile.fileid;
                                        localItem.localModificationTime = remoteDate;
                                    }
                                    else
                                    {
                                        localItem.action = DropboxItem.DROPBOX_ACTION.IDENTIC;
                                        localItem.performAction = false;
                                    }
                                }
                                else
                                {
                                    // When the local copy is newer, the item keeps the UPLOAD
                                    // action it was created with.
                                    if (localSize != remoteSize)
                                        localItem.action = DropboxItem.DROPBOX_ACTION.UPLOAD;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
        // The dialog receives every item, including the identical ones, and reports back through
        // SyncDialogFinished.
        DialogController.Instance.OpenDropboxDialog(dropboxItems.Values.ToList(), false, SyncDialogFinished);
    }

    /// <summary>
    /// Resolves both paths to absolute form and compares them by ordinal prefix. The added trailing
    /// slash stops "/p" from matching "/p2/x". Any exception from path resolution counts as
    /// outside.
    /// </summary>
    private static bool IsInsideFolder(string path, string baseFolder)
    {
        try
        {
            string fullBase = Path.GetFullPath(baseFolder).Replace("\\", "/");
            if (!fullBase.EndsWith("/")) fullBase += "/";
            string fullPath = Path.GetFullPath(path).Replace("\\", "/");
            return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Index of the next item to examine in currentSyncItems; it only moves forward during a run.
    /// </summary>
    private int currentActionIndex;
    /// <summary>
    /// Number of items flagged performAction when the run starts; used for the "n/total" text and
    /// the final success count.
    /// </summary>
    private int totalOfFiles;
    private List<DropboxItem> currentSyncItems;
    private int operationsExecuted;
    private int operationsFailed;

    /// <summary>
    /// A cancelled or empty dialog releases the lock without calling the sync callback.
    /// </summary>
    private void SyncDialogFinished(bool canceled, List<DropboxItem> dropboxItems)
    {
        if (!canceled && dropboxItems.Count > 0)
        {
            Main.Instance.StartCoroutine(RunGDriveSync(dropboxItems));
        }
        else
        {
            syncLocked = false;
        }
    }

    /// <summary>
    /// Only raises the flag; the running transfer goes on, and RunNextSyncAction ends the run
    /// before the next item starts.
    /// </summary>
    private void ProgressSyncDialogCallback(ConfirmationDialog.DialogResult result)
    {
        if (result == ConfirmationDialog.DialogResult.cancel)
        {
            this.syncCancelFlag.cancel = true;
        }
    }

    /// <summary>
    /// Calls with progress 0 leave the text as it is. The text is built as "(n+1)/total", the path
    /// without its leading slash, and a whole percentage; for example, "2/5", "sub/a.ext" and
    /// "50%".
    /// </summary>
    private void UpdateProgressSyncDialog(DropboxItem item, float progress)
    {
        if (progress > 0)
        {
            DialogController.Instance.confirmationDialog.UpdateText((operationsExecuted + 1) + "/" + totalOfFiles + "\n" +
                                                item.displayPath.Substring(1) + "\n" +
                                                String.Format("{0:P0}", progress));
        }
    }

    private IEnumerator RunGDriveSync(List<DropboxItem> dropboxItems)
    {
        GoogleAnalyticsHelper.LogEvent("GSync");
        this.currentActionIndex = 0;
        this.currentSyncItems = dropboxItems;
        totalOfFiles = 0;
        operationsExecuted = 0;
        operationsFailed = 0;
        foreach (DropboxItem item in this.currentSyncItems)
        {
            // Identical items are not counted, so the total matches the number of transfers.
            if (item.performAction) totalOfFiles++;
        }

        DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.progress, DravatiaText.Activities.WAIT, ProgressSyncDialogCallback);

        // Waits one frame so the progress dialog can appear before the first transfer starts.
        yield return 0; //needed to update the progress bar

        this.currentActionIndex = 0;
        this.RunNextSyncAction();
    }

    /// <summary>
    /// Drives the transfers one after another. Each success or failure callback calls this method
    /// again, so only one transfer runs at a time. The run ends when the index reaches the end of
    /// the list or the cancel flag is set.
    /// </summary>
    private void RunNextSyncAction()
    {
        //Check for non action items
        while (currentActionIndex < currentSyncItems.Count && !currentSyncItems[currentActionIndex].performAction)
        {
            currentActionIndex++;
        }
        // Checked after skipping non-action items, so a cancel raised during the last transfer
        // still reports zero results.
        if (this.syncCancelFlag.cancel)
        {
            this.currentActionIndex = 0;
            this.currentSyncItems.Clear();
            InternalSyncOperationFinished(0, 0);
            return;
        }
        if (this.currentActionIndex == this.currentSyncItems.Count)
        { //last one
            // Succeeded is derived as total minus failed; for example, 5 transfers with 1 failure
            // report 4 and 1.
            InternalSyncOperationFinished(totalOfFiles - operationsFailed, operationsFailed);
        }
        else
        {
            DropboxItem currentActionItem = this.currentSyncItems[this.currentActionIndex];
            // Cleared before the transfer starts, so the next call skips this item in the loop
            // above.
            currentActionItem.performAction = false;
            if (currentActionItem.action == DropboxItem.DROPBOX_ACTION.DOWNLOAD) //remote -> local
            {
                UpdateProgressSyncDialog(currentActionItem, 0f);
                // Copied into locals so the callbacks use this item's values even after
                // currentActionIndex moves on.
                DateTime overwriteDate = currentActionItem.localModificationTime;
                string finalPath = currentActionItem.localPath;
                string fileId = currentActionItem.remoteFileId;
                Main.Instance.StartCoroutine(DownloadGDrive(fileId, finalPath, () =>
                {
                    try
                    {
                        // Stamps the file with the remote time, so the next sync sees both sides
                        // within one second and marks the file identical.
                        System.IO.File.SetLastWriteTime(finalPath, overwriteDate);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.Log("Failed to SetLastWriteTime 1 " + e.Message);
                    }
                    RunNextSyncAction();
                    // Raised after the next transfer has started. That transfer only reports
                    // progress on a later frame, so the number it shows is already current.
                    operationsExecuted++;
                }, delegate (float progress)
                {
                    UpdateProgressSyncDialog(currentActionItem, progress);
                }, delegate (string error)
                {
                    // Once cancelled, a failure ends the run at once with one failure and skips
                    // the remaining items.
                    if (this.syncCancelFlag.cancel)
                    {
                        InternalSyncOperationFinished(operationsExecuted, 1, "Cancel");
                    }
                    else
                    {
                        operationsFailed++;
                        RunNextSyncAction();
                        operationsExecuted++;
                    }
                }, this.syncCancelFlag));
            }
            else if (currentActionItem.action == DropboxItem.DROPBOX_ACTION.UPLOAD)
            {
                UpdateProgressSyncDialog(currentActionItem, 0f);
                Main.Instance.StartCoroutine(UploadGDrive(currentActionItem.localPath, currentActionItem.remotePath, currentActionItem.localModificationTime, () =>
                {
                    RunNextSyncAction();
                    operationsExecuted++;
                }, delegate (float progress)
                {
                    UpdateProgressSyncDialog(currentActionItem, progress);
                }, delegate (string error)
                {
                    if (this.syncCancelFlag.cancel)
                    {
                        InternalSyncOperationFinished(operationsExecuted, 1, "Cancel");
                    }
                    else
                    {
                        operationsFailed++;
                        RunNextSyncAction();
                        operationsExecuted++;
                    }
                }, this.syncCancelFlag));
            }
            else
            {
                // Identical items, or any other action, are passed over without a transfer.
                currentActionItem.performAction = false;
                RunNextSyncAction();
            }
        }
    }


    private void _FolderListFailed(long requestId, string error)
    {
        {
            this.InternalSyncOperationFinished(0, 0, error);
        }
    }

    /// <summary>
    /// Logs an analytics event such as "GDriveSyncFinished_4_1", or the failed form with the
    /// message appended. It then hides the activity indicator and the progress dialog, releases the
    /// lock and passes the counts to the caller's callback.
    /// </summary>
    private void InternalSyncOperationFinished(int succeeded, int failed, string errorMessage="")
    {
        if (string.IsNullOrEmpty(errorMessage))
        {
            GoogleAnalyticsHelper.LogEvent("GDriveSyncFinished_" + succeeded + "_" + failed);
        }
        else
        {
            GoogleAnalyticsHelper.LogEvent("GDriveSyncFinishedFailed_" + succeeded + "_" + failed + "_" + errorMessage);
        }
        BoardManager.ShowActivity(false);
        DialogController.Instance.CloseConfirmationDialog();
        syncLocked = false;

        if (this.m_SyncCallback != null)
        {
            this.m_SyncCallback(succeeded, failed, errorMessage);
        }
    }

    /// <summary>
    /// Waits a frame, then downloads the whole file into memory while reporting progress each
    /// frame. It creates any missing folders and overwrites the local file. Empty content still
    /// produces an empty file and counts as success. Exceptions and request errors go to failure.
    /// </summary>
    private IEnumerator DownloadGDrive(string fileId, string localPath, Action success, Action<float> progress, Action<string> failure, CancelFlag cancel)
    {
        yield return 0;
        UnityGoogleDrive.GoogleDriveFiles.DownloadRequest request = GoogleDriveFiles.Download(fileId);
        request.Fields = new List<string> { "modifiedTime" };
        request.Send();
        while (!request.IsDone && !request.IsError)
        {
            yield return 0;
            progress(request.Progress);
        }
        if (!request.IsError)
        {
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(localPath))) Directory.CreateDirectory(Path.GetDirectoryName(localPath));
                FileStream fs = new FileStream(localPath, FileMode.Create, FileAccess.Write);
                if (request.ResponseData != null && request.ResponseData.Content != null && request.ResponseData.Content.Length > 0)
                {
                    fs.Write(request.ResponseData.Content, 0, request.ResponseData.Content.Length);
                }
                else
                {
                    UnityEngine.Debug.Log("Downloaded file is null");
                }
                fs.Close();
                // Dropping the content array releases the downloaded bytes before the request is
                // disposed.
                if (request.ResponseData != null) request.ResponseData.Content = null;
                success();
            }
            catch (Exception e)
            {
                failure("Failed downloading file SolneVanApp: " + e.Message);
            }
        }
        else
        {
            failure("Failed downloading file SolneVanApp: " + request.Error);
        }
        request.Dispose();
    }
    /// <summary>
    /// Uploads a file to the matching path under the app folder, through a task-based helper that
    /// is polled once per frame. The Drive modified time is set to the local last-write time, so
    /// the next comparison finds the two copies within one second. A faulted task reports failure.
    /// </summary>
    private IEnumerator UploadGDrive(string localPath, string remotePath, DateTime localPathTime, Action success, Action<float> progress, Action<string> failure, CancelFlag cancel)
    {
        bool error = false;
        // The current time is used only if reading the file info fails.
        DateTime date = DateTime.Now;
        // Remote paths are rooted at the app folder, e.g. "/a.tpd" becomes
        // "/SolneVanApp/a.tpd".
        remotePath = "/SolneVanApp" + remotePath;

        try
        {
            FileInfo fileInfo = new FileInfo(localPath);
            date = fileInfo.LastWriteTime;
        }
        catch (Exception)
        {
            error = true;
        }
        if (error)
        {
            failure("upload failed due to file info");
        }

        Helpers.ProgressRefRequest refProgress = new Helpers.ProgressRefRequest();

        File gFile = new File()
        {
            Content = System.IO.File.ReadAllBytes(localPath),
            ModifiedTime = date
        };

        Task<string> task = Helpers.CreateOrUpdateFileAtPathAsync(gFile, remotePath, refProgress, false, true, "application/octet-stream");

        while (!task.IsCompleted)
        {
            yield return 0;
            // The helper fills refProgress.request once its request exists; until then, 0 is
            // reported as progress.
            if (refProgress.request != null)
            {
                progress(refProgress.request.Progress);
            }
            else
            {
                progress(0);
            }
        }
        if (!task.IsFaulted)
        {
            success();
        }
        else
        {
            failure("upload failed");
        }
    }
}
