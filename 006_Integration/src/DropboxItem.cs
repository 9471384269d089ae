/*
 * Holds one sync entry: its remote and local locations, a display name, the chosen action, and
 * whether the user keeps it selected (performAction, true by default).
 */
using System;
using UnityEngine;

public class DropboxItem
{
    public string remoteFileId;
    public string remotePath;
    public string localPath;
    public string displayPath;
    public bool performAction = true;
    public DateTime localModificationTime = DateTime.MinValue;

    public DROPBOX_ACTION action;

    public DropboxItem(string remotePath, string localPath, string displayPath, DROPBOX_ACTION a_Action, string aRemoteId = null)
    {
        remoteFileId = aRemoteId;
        this.remotePath = remotePath;
        this.localPath = localPath;
        // Every occurrence of the save-file extension is removed, not only a trailing one.
        this.displayPath = displayPath.Replace(FileManagerSettings.SAVE_FILE_EXT, "");
        this.action = a_Action;
    }

    public enum DROPBOX_ACTION { UPLOAD, DOWNLOAD, DELETE, IDENTIC, UNKNOWN };

}
