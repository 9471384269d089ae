/*
 * Shows a Dropbox or Google Drive sync list, split into a download pane and an upload pane.
 * Initialize clears old rows and wires the two select-all toggles. StartDialog sorts the items,
 * stores the callback and builds one row per actionable item. Each row's toggle writes into its
 * item's performAction flag, so the caller reads the user's choices from the same list it passed
 * in. OK and Cancel both destroy the rows and then call the callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropboxDialog : DefaultDialogController
{

    /// <summary>
    /// Receives the same list given to StartDialog; canceled is true only from the Cancel button.
    /// </summary>
    public delegate void DropboxDialogFinishedCallback(bool canceled, List<DropboxItem> dropboxItems);

    public ScrollRect downloadScroll;
    public ScrollRect uploadScroll;
    public Toggle selectAllDownload;
    public Toggle selectAllUpload;
    public DropboxScrollItem dropboxItemPrefab;
    public Text title;

    List<DropboxScrollItem> downloadItems = new List<DropboxScrollItem>();
    List<DropboxScrollItem> uploadItems = new List<DropboxScrollItem>();

    DropboxDialogFinishedCallback finishCallback;

    List<DropboxItem> dropboxItems;

    public void Initialize()
    {
        ClearScrolls();

        selectAllDownload.onValueChanged.RemoveAllListeners();
        // Select-all only flips the row toggles; each row's own listener then updates its item's
        // performAction.
        selectAllDownload.onValueChanged.AddListener(
            delegate (bool active)
            {
                foreach (DropboxScrollItem dsi in downloadItems)
                {
                    dsi.toggle.isOn = active;
                }
            }
        );

        selectAllUpload.onValueChanged.RemoveAllListeners();
        selectAllUpload.onValueChanged.AddListener(
            delegate (bool active)
            {
                foreach (DropboxScrollItem dsi in uploadItems)
                {
                    dsi.toggle.isOn = active;
                }
            }
        );
    }

    public void StartDialog(List<DropboxItem> dropboxItems, bool dropbox, DropboxDialogFinishedCallback callback)
    {
        if (!dropbox)
        {
            title.text = "Google Drive";
        }
        else
        {
            title.text = "Dropbox";
        }

        this.dropboxItems = dropboxItems;
        // Sorts the caller's list in place, since the field holds the same reference.
        dropboxItems.Sort((x, y) => string.Compare(x.displayPath, y.displayPath));
        finishCallback = callback;
        BuildList(dropboxItems);
    }

    public void BuildList(List<DropboxItem> items)
    {
        // Rows are not cleared here; rows from an earlier build remain until ClearScrolls runs
        // from Initialize or CloseDialog.
        selectAllDownload.isOn = true;
        selectAllUpload.isOn = true;

        foreach (DropboxItem item in items)
        {
            // IDENTIC and UNKNOWN items get no row; DOWNLOAD goes to the download pane and every
            // other action, including DELETE, to the upload pane.
            if (item.action != DropboxItem.DROPBOX_ACTION.IDENTIC && item.action != DropboxItem.DROPBOX_ACTION.UNKNOWN)
            {
                DropboxScrollItem dsi = Instantiate(dropboxItemPrefab);
                dsi.SetDropboxItem(item);
                if (item.action == DropboxItem.DROPBOX_ACTION.DOWNLOAD)
                {
                    dsi.transform.SetParent(downloadScroll.content.transform, false);
                    dsi.parentScrollRect = downloadScroll.gameObject;
                    downloadItems.Add(dsi);
                }
                else
                {
                    dsi.transform.SetParent(uploadScroll.content.transform, false);
                    dsi.parentScrollRect = uploadScroll.gameObject;
                    uploadItems.Add(dsi);
                }
                dsi.transform.localScale = new Vector3(1f, 1f, 1f);
                dsi.GetComponent<RectTransform>().SetSizeDeltaX(310);
            }
        }
    }

    void ClearScrolls()
    {
        // Only the rows are discarded; the DropboxItem objects and their performAction flags
        // remain in the stored list for the callback.
        downloadItems.Clear();
        uploadItems.Clear();


        for (int x = downloadScroll.content.transform.childCount - 1; x >= 0; --x)
        {
            Destroy(downloadScroll.content.transform.GetChild(x).gameObject);
        }

        for (int x = uploadScroll.content.transform.childCount - 1; x >= 0; --x)
        {
            Destroy(uploadScroll.content.transform.GetChild(x).gameObject);
        }
    }

    void CloseDialog()
    {
        DialogController.Instance.CloseDropboxDialog();
        ClearScrolls();
    }

    public override void OkButtonClicked()
    {
        // The dialog is closed and emptied before the callback runs, so the callback works only
        // with the item list, not the rows.
        CloseDialog();
        if (finishCallback != null)
            finishCallback(false, dropboxItems);
    }

    public override void CancelButtonClicked()
    {
        CloseDialog();
        if (finishCallback != null)
            finishCallback(true, dropboxItems);
    }
}
