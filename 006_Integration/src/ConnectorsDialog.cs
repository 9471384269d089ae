/*
 * Runs the modal editor for the current board's connectors, showing one row per connector in a
 * ConnectorsScroll and, on animated boards, two shared frame pickers that rows open for their
 * start and end frames. StartDialog hides the live connectors of whichever viewer matches
 * MainButtons.is2DView, remembering the previous flag, and fills the scroll from the Connectors
 * passed in. OK rebuilds the board's connector list from the rows and recreates its objects before
 * closing. Cancel only closes. Both paths restore the saved visibility flag and empty the scroll,
 * so StartDialog must run again before the next use.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectorsDialog : DefaultDialogController
{
    /// <summary>
    /// Local X offsets for the two frame pickers and for the colour column header, which shifts
    /// left when the frame columns are hidden on static boards.
    /// </summary>
    const float START_FRAME_COMBOBOX_X = 106.0f;
    const float END_FRAME_COMBOBOX_X = 186.0f;
    const float COLOR_LABEL_STATIC_X = 185.0f;
    const float COLOR_LABEL_ANIMATED_X = 24.0f;

    ConnectorsScroll connectorScroll;
    /// <summary>
    /// Visibility flag of the active connector viewer captured by StartDialog and written back by
    /// EndDialog, so editing never leaves connectors permanently hidden.
    /// </summary>
    bool previousConnectorShow;

    public TextComboBox startFramesComboBox;
    public TextComboBox endFramesComboBox;
    public GameObject comboBoxBlocker;

    public Text colorLabel;
    public Text startFrameLabel;
    public Text endFrameLabel;

    /// <summary>
    /// Must run before StartDialog, because every other method uses the scroll found here; the
    /// search includes inactive children.
    /// </summary>
    public void Initialize()
    {
        connectorScroll = GetComponentInChildren<ConnectorsScroll>(true);
        connectorScroll.Initialize();
    }

    public void StartDialog(Connectors connectors)
    {
        if (MainButtons.is2DView)
        {
            previousConnectorShow = Main.Instance.connectorViewer2D.showConnectors;
            Main.Instance.connectorViewer2D.showConnectors = false;
        }
        else
        {
            previousConnectorShow = Board3DManager.instance.m_ConnectorViewer.showConnectors;
            Board3DManager.instance.m_ConnectorViewer.showConnectors = false;
        }
        connectorScroll.BuildScroll(connectors);
        // Hides any picker and blocker still active from an earlier session before the new rows
        // are shown.
        CloseFrameComboBox();
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            PopulateComboBox();
            startFrameLabel.gameObject.SetActive(true);
            endFrameLabel.gameObject.SetActive(true);
            colorLabel.transform.SetLocalPositionX(COLOR_LABEL_ANIMATED_X);
        }
        else
        {
            startFrameLabel.gameObject.SetActive(false);
            endFrameLabel.gameObject.SetActive(false);
            colorLabel.transform.SetLocalPositionX(COLOR_LABEL_STATIC_X);
        }
    }

    public void EndDialog()
    {
        // Runs for both OK and Cancel; the event name ends in "2D" or "3D" according to the view
        // active at close.
        DialogController.Instance.CloseConnectorsDialog();

        GoogleAnalyticsHelper.LogEvent("ConnectorsDialog" + (MainButtons.is2DView ? "2D" : "3D"));

        if (MainButtons.is2DView)
        {
            Main.Instance.connectorViewer2D.showConnectors = previousConnectorShow;
        }
        else
        {
            Board3DManager.instance.m_ConnectorViewer.showConnectors = previousConnectorShow; 
        }
        // Destroys every row, so Cancel drops unapplied edits and the next StartDialog starts from
        // an empty scroll.
        connectorScroll.Clear();
    }

    public override void OkButtonClicked()
    {
        ApplyConnectors();
        EndDialog();
    }

    public override void CancelButtonClicked()
    {
        EndDialog();
    }

    public void OnAddConnectorButtonClicked()
    {
        ConnectorScrollItem scrollItem = connectorScroll.AddConnector();
        // The new row is added to the scroll first and its EditedConnectorCallback is then passed
        // to the player selection dialog, with null as the first argument.
        DialogController.Instance.OpenConnectorPlayerSelectionDialog(null, scrollItem.EditedConnectorCallback);
    }

    /// <summary>
    /// Replaces rather than merges: old connector objects are destroyed and the board list cleared
    /// before it is swapped for the list built from the rows, whose objects are then created on the
    /// viewer matching the current view.
    /// </summary>
    public void ApplyConnectors()
    {
        if (MainButtons.is2DView)
        {
            Main.Instance.connectorViewer2D.DestroyConnectorObjects();
        }
        else
        {
            Board3DManager.instance.m_ConnectorViewer.DestroyConnectorObjects();
        }
        BoardManager.m_CurrentBoardView.m_Connectors.Clear();
        BoardManager.m_CurrentBoardView.m_Connectors = connectorScroll.MakeConnector();
        if (MainButtons.is2DView)
        {
            Main.Instance.connectorViewer2D.CreateConnectorObjects(BoardManager.m_CurrentBoardView.m_Connectors);
        }
        else
        {
            Board3DManager.instance.m_ConnectorViewer.CreateConnectorObjects(BoardManager.m_CurrentBoardView.m_Connectors);
        }
    }

    /// <summary>
    /// Item values are 0-based frame indices while labels are 1-based; the end picker gets an extra
    /// first entry with value -1 and the LAST_LABEL text. For 3 frames, start holds 0→"1", 1→"2",
    /// 2→"3" and end holds -1, 0, 1, 2.
    /// </summary>
    void PopulateComboBox()
    {
        startFramesComboBox.ClearComboBox();
        endFramesComboBox.ClearComboBox();

        endFramesComboBox.AddObjectToComboBox(-1, DravatiaText.LAST_LABEL);

        AnimatedBoardView animatedBoardView = (AnimatedBoardView)BoardManager.m_CurrentBoardView;
        for (int i = 0; i < animatedBoardView.m_NumberOfFrames; i++)
        {
            startFramesComboBox.AddObjectToComboBox(i, (i + 1).ToString());
            endFramesComboBox.AddObjectToComboBox(i, (i + 1).ToString());
        }
        // Records the option container's local position only after all entries are added.
        startFramesComboBox.initialPosition = startFramesComboBox.comboObjectsParent.transform.localPosition;
        endFramesComboBox.initialPosition = endFramesComboBox.comboObjectsParent.transform.localPosition;
    }

    /// <summary>
    /// Aligns the shared start picker with the clicked row's world Y at a fixed local X, routes the
    /// chosen value to that row, shows the blocker and scrolls the list back to the top (normalized
    /// 1).
    /// </summary>
    public void OpenStartFrameComboBox(ConnectorScrollItem connectorItem)
    {
        startFramesComboBox.transform.SetPositionY(connectorItem.transform.position.y);
        startFramesComboBox.transform.SetLocalPositionX(START_FRAME_COMBOBOX_X);
        startFramesComboBox.Flip();
        startFramesComboBox.SetCallback(connectorItem.OnStartFrameSelected);
        comboBoxBlocker.SetActive(true);
        startFramesComboBox.gameObject.SetActive(true);
        startFramesComboBox.comboScroll.verticalNormalizedPosition = 1.0f;
    }

    /// <summary>
    /// Same as OpenStartFrameComboBox but for the end picker, the END_FRAME_COMBOBOX_X column and
    /// the row's OnEndFrameSelected.
    /// </summary>
    public void OpenEndFrameComboBox(ConnectorScrollItem connectorItem)
    {
        endFramesComboBox.transform.SetPositionY(connectorItem.transform.position.y);
        endFramesComboBox.transform.SetLocalPositionX(END_FRAME_COMBOBOX_X);
        endFramesComboBox.Flip();
        endFramesComboBox.SetCallback(connectorItem.OnEndFrameSelected);
        comboBoxBlocker.SetActive(true);
        endFramesComboBox.gameObject.SetActive(true);
        endFramesComboBox.comboScroll.verticalNormalizedPosition = 1.0f;
    }

    /// <summary>
    /// Hides the blocker and both pickers together, whichever one is open.
    /// </summary>
    public void CloseFrameComboBox()
    {
        comboBoxBlocker.SetActive(false);
        startFramesComboBox.gameObject.SetActive(false);
        endFramesComboBox.gameObject.SetActive(false);
    }
}
