using UnityEngine;
using UnityEngine.UI;

public class DropboxScrollItem : VerticalScrollItem
{

    [Header("Dropbox Item")]
    public Toggle toggle;
    public Text filenameText;
    public DropboxItem dropboxItem;

    /// <summary>
    /// Binds a row to an item; ticking the row changes that item's performAction directly.
    /// </summary>
    public void SetDropboxItem(DropboxItem dropboxItem)
    {
        this.dropboxItem = dropboxItem;
        // Rows may be reused, so old listeners are removed before the toggle is set and the new one is added.
        toggle.onValueChanged.RemoveAllListeners();
        toggle.isOn = dropboxItem.performAction;
        // Falls back to the remote path when there is no display path.
        filenameText.text = dropboxItem.displayPath != null ? dropboxItem.displayPath : dropboxItem.remotePath;

        toggle.onValueChanged.AddListener(
            delegate (bool a)
            {
                if (dropboxItem != null)
                {
                    dropboxItem.performAction = toggle.isOn;
                }
            }
        );
    }
}
