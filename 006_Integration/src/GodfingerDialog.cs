/*
 * Runs the dialog for editing the board's godfingers. Initialize finds the child scroll and player
 * combo box once. StartDialog fills the player list and the frame pickers, then builds one row per
 * godfinger. OK copies every row into a new Godfingers object on the current board view before
 * closing. Each row opens a shared picker (player, start frame or end frame) placed at its height,
 * and that row's own callback receives the choice. Frame ranges are used only when the current
 * board view is an AnimatedBoardView. Initialize must run before StartDialog, since both depend on
 * the godfingerScroll and comboBox it looks up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GodfingerDialog : DefaultDialogController
{
    /// <summary>
    /// Players offered in the player combo box, filled by StartDialog and set to null by EndDialog;
    /// the entry id given to the combo box is the index into this array.
    /// </summary>
    [HideInInspector]
    public PlayerModel[] availablePlayers;

    private GodfingerScroll godfingerScroll;

    private TextComboBox comboBox; // main comboBox, for players
    /// <summary>
    /// Activated whenever any picker opens and deactivated only by CloseComboBox, so its active
    /// state follows whether a picker is open.
    /// </summary>
    public GameObject comboBoxClicker;
    /// <summary>
    /// Local X positions for the start and end frame pickers; each picker takes its Y from the row
    /// that opened it.
    /// </summary>
    private const float START_FRAME_COMBOBOX_X = 140f;
    private const float END_FRAME_COMBOBOX_X = 235f;

    public TextComboBox startFramesComboBox;
    public TextComboBox endFramesComboBox;
    public Text startFrameLabel;
    public Text endFrameLabel;


    /// <summary>
    /// The true flag lets both lookups find inactive objects, which the combo box is after
    /// CloseComboBox hides it.
    /// </summary>
    public void Initialize()
    {
        godfingerScroll = GetComponentInChildren<GodfingerScroll>(true);
        godfingerScroll.Initialize();

        comboBox = GetComponentInChildren<TextComboBox>(true);

        CloseComboBox();
    }

    /// <summary>
    /// Expects a dialog emptied by EndDialog: player entries and scroll rows are only removed
    /// there, so calling StartDialog twice in a row would append duplicates.
    /// </summary>
    public void StartDialog(Godfingers godfingers)
    {
        availablePlayers = GetPlayerModels();

        // Frame labels are shown only for animated boards, matching ApplyGodfingers, which reads
        // frame ranges only in that case.
        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            startFrameLabel.gameObject.SetActive(true);
            endFrameLabel.gameObject.SetActive(true);
        }
        else
        {
            startFrameLabel.gameObject.SetActive(false);
            endFrameLabel.gameObject.SetActive(false);
        }

        PopulateComboBox();
        godfingerScroll.BuildScroll(godfingers);
        // Frame pickers start hidden even though PopulateComboBox has just refilled them.
        CloseFrameComboBox();
    }

    /// <summary>
    /// Shared by OK and Cancel. It drops the player list and destroys the rows before asking
    /// DialogController to close, so the next StartDialog starts empty.
    /// </summary>
    public void EndDialog()
    {
        GoogleAnalyticsHelper.LogEvent("GodFingerDialog");

        availablePlayers = null;
        comboBox.ClearComboBox();
        godfingerScroll.Clear();
        DialogController.Instance.CloseGodfingerDialog();
    }
    
    /// <summary>
    /// Apply must come first because EndDialog destroys the rows that ApplyGodfingers reads.
    /// </summary>
    public override void OkButtonClicked()
    {
        ApplyGodfingers();
        EndDialog();
    }

    public override void CancelButtonClicked()
    {
        EndDialog();
    }

    public void OnAddGodfingerButtonClicked()
    {
        godfingerScroll.AddGodfinger();
    }

    /// <summary>
    /// Row i becomes the i-th GodfingerView with its player guid, colour and visibility. Alpha is
    /// always forced to GodfingerView.DEFAULT_ALPHA whatever the row's colour held. Frame indices
    /// are copied only on animated boards; otherwise startIndex and endIndex keep what AddGodfinger
    /// gave them.
    /// </summary>
    public void ApplyGodfingers()
    {
        BoardManager.m_CurrentBoardView.m_Godfingers.Clear();

        Godfingers godfingers = new Godfingers();
        for (int i = 0; i < godfingerScroll.godfingerItems.Count; i++)
        {
            GodfingerView godfinger = godfingers.AddGodfinger();
            godfinger.playerGuid = godfingerScroll.godfingerItems[i].GetGuid();

            godfinger.color = godfingerScroll.godfingerItems[i].GetColor();
            godfinger.color.a = GodfingerView.DEFAULT_ALPHA;
            godfinger.isVisible = godfingerScroll.godfingerItems[i].GetVisibility();

            if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
            {
                godfinger.startIndex = godfingerScroll.godfingerItems[i].GetStartFrame();
                godfinger.endIndex = godfingerScroll.godfingerItems[i].GetEndFrame();
            }
        }

        BoardManager.m_CurrentBoardView.m_Godfingers = godfingers;
        if (!MainButtons.is2DView) // 3D
        {
            // Existing 3D godfinger objects are destroyed before new ones are built from the new
            // set, so deleted rows disappear.
            Board3DManager.instance.m_GodfingerViewer.DestroyGodfingers();
            Board3DManager.instance.m_GodfingerViewer.CreateGodfingers(godfingers);
        }
        else // 2D
        {
            if (BoardManager.m_CurrentBoardView is AnimatedBoardView) // godfingers are frame dependent
            {
                // In 2D only animated boards are redrawn here, by reselecting the frame they
                // already show.
                AnimatedBoardManager.SelectFrame(((AnimatedBoardView)BoardManager.m_CurrentBoardView).m_CurrentFrame); // apply changes to current frame
            }
        }
    }

    /// <summary>
    /// Each player gets an entry whose id is its array index. The list's local position is saved as
    /// initialPosition, which OnComboBoxCalled restores after a flip. The end picker gets a first
    /// entry with id -1 labelled DravatiaText.LAST_LABEL. Frame entries use zero-based ids with
    /// one-based labels: a 3-frame board gives ids 0,1,2 shown as 1,2,3. On non-animated boards the
    /// start picker stays empty and the end picker holds only the -1 entry.
    /// </summary>
    public void PopulateComboBox()
    {
        for (int i = 0; i < availablePlayers.Length; i++)
        {
            comboBox.AddObjectToComboBox(i, availablePlayers[i].m_Name);
        }

        comboBox.initialPosition = comboBox.comboObjectsParent.transform.localPosition;

        startFramesComboBox.ClearComboBox();
        endFramesComboBox.ClearComboBox();
        endFramesComboBox.AddObjectToComboBox(-1, DravatiaText.LAST_LABEL);

        if (BoardManager.m_CurrentBoardView is AnimatedBoardView)
        {
            AnimatedBoardView animatedView = (AnimatedBoardView)BoardManager.m_CurrentBoardView;
            
            for (int i = 0; i < animatedView.m_NumberOfFrames; i++)
            {
                startFramesComboBox.AddObjectToComboBox(i, (i + 1).ToString());
                endFramesComboBox.AddObjectToComboBox(i, (i + 1).ToString());
            }

            startFramesComboBox.initialPosition = startFramesComboBox.comboObjectsParent.transform.localPosition;
            endFramesComboBox.initialPosition = endFramesComboBox.comboObjectsParent.transform.localPosition;
        }
    }


    /// <summary>
    /// callerIndex must be a valid index into godfingerItems; it gives both the Y position and the
    /// row whose OnPlayerSelected receives the choice.
    /// </summary>
    public void OnComboBoxCalled(int callerIndex)
    {
        Vector3 pos = comboBox.transform.position;
        pos.y = godfingerScroll.ItemPosition(callerIndex);
        comboBox.transform.position = pos;

        RectTransform rect = comboBox.GetComponent<RectTransform>();

        // check if comboBox is located under screen border
        if (UIUtils.uiCamera.WorldToScreenPoint(pos).y - rect.rect.height < 0)
        {
            // If the box's top sits at screen y 100 and the box is 300 tall, 100 - 300 < 0, so it
            // is mirrored on Y to open upward. The item list is detached first and reattached
            // keeping world position, so it is not mirrored itself, then reset to initialPosition.
            // The scrollbar direction is reversed to match.
            comboBox.comboObjectsParent.transform.SetParent(null);

            Vector3 scale = comboBox.transform.localScale;
            comboBox.transform.localScale = new Vector3(scale.x, -scale.y, scale.z); // flip scale on Y axis

            comboBox.comboObjectsParent.transform.SetParent(comboBox.comboScroll.transform, true);
            comboBox.comboObjectsParent.transform.localPosition = comboBox.initialPosition;

            comboBox.comboScroll.verticalScrollbar.direction = Scrollbar.Direction.TopToBottom;
            comboBox.comboScroll.verticalNormalizedPosition = 1;
        }
        else
        {
            comboBox.comboScroll.verticalScrollbar.direction = Scrollbar.Direction.BottomToTop;
            comboBox.comboScroll.verticalNormalizedPosition = 1;
        }

        // reseta Left e Right (sem isso, os valores ficariam muito escalonados)
        RectTransform rt = comboBox.comboScroll.content;
        rt.SetLeft(0);
        rt.SetRight(0);

        // The callback is replaced each time, so only the row that opened the box receives the
        // selection.
        comboBox.SetCallback(godfingerScroll.godfingerItems[callerIndex].OnPlayerSelected);
        comboBoxClicker.SetActive(true);
        comboBox.gameObject.SetActive(true);
    }

    /// <summary>
    /// Places the start picker at the item's world Y and fixed local X and routes the choice to the
    /// item's OnStartFrameSelected; a normalized position of 1 shows the top of the list.
    /// </summary>
    public void OpenStartFrameComboBox(GodfingerScrollItem godfingerItem)
    {
        startFramesComboBox.transform.SetPositionY(godfingerItem.transform.position.y);
        startFramesComboBox.transform.SetLocalPositionX(START_FRAME_COMBOBOX_X);

        startFramesComboBox.Flip();
        startFramesComboBox.SetCallback(godfingerItem.OnStartFrameSelected);
        comboBoxClicker.SetActive(true);
        startFramesComboBox.gameObject.SetActive(true);

        startFramesComboBox.comboScroll.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Same steps as the start picker, for the end column and the item's OnEndFrameSelected.
    /// </summary>
    public void OpenEndFrameComboBox(GodfingerScrollItem godfingerItem)
    {
        endFramesComboBox.transform.SetPositionY(godfingerItem.transform.position.y);
        endFramesComboBox.transform.SetLocalPositionX(END_FRAME_COMBOBOX_X);

        endFramesComboBox.Flip();
        endFramesComboBox.SetCallback(godfingerItem.OnEndFrameSelected);
        comboBoxClicker.SetActive(true);
        endFramesComboBox.gameObject.SetActive(true);

        endFramesComboBox.comboScroll.verticalNormalizedPosition = 1;
    }

    public void CloseFrameComboBox()
    {
        startFramesComboBox.gameObject.SetActive(false);
        endFramesComboBox.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides all pickers and undoes a Y mirror made by OnComboBoxCalled. It uses the same detach,
    /// rescale and reattach order so the item list keeps its on-screen placement, and Mathf.Abs
    /// makes the Y scale positive again.
    /// </summary>
    public void CloseComboBox()
    {
        CloseFrameComboBox();
        comboBoxClicker.SetActive(false);
        comboBox.gameObject.SetActive(false);
        if (comboBox.transform.localScale.y < 0)
        {
            comboBox.comboObjectsParent.transform.SetParent(null);

            Vector3 scale = comboBox.transform.localScale;
            comboBox.transform.localScale = new Vector3(scale.x, Mathf.Abs(scale.y), scale.z);

            comboBox.comboObjectsParent.transform.SetParent(comboBox.comboScroll.transform, true);
        }
    }

    /// <summary>
    /// Collects on-field players, team 1 then team 2. Only when both teams have nobody on the field
    /// does it fall back to every player of both teams: 0 and 3 on field gives those 3, while 0 and
    /// 0 gives both full rosters. Team 1 always comes first, which fixes the combo box ids.
    /// </summary>
    private PlayerModel[] GetPlayerModels()
    {
        PlayerModel[] team1Players = BoardManager.m_CurrentTeam1Model.GetPlayerModelArray().Where(p => ((PlayerView)GameObjectManager.GetAssociatedObjectView(p)).m_InField).ToArray(); // verifica os jogadores que estão em quadra
        PlayerModel[] team2Players = BoardManager.m_CurrentTeam2Model.GetPlayerModelArray().Where(p => ((PlayerView)GameObjectManager.GetAssociatedObjectView(p)).m_InField).ToArray();

        if (team1Players == null || team1Players.Length < 1) // caso nao haja ninguem em nenhum time, pega todos os jogadores
        {
            if (team2Players == null || team2Players.Length < 1)
            {
                team1Players = BoardManager.m_CurrentTeam1Model.GetPlayerModelArray();
                team2Players = BoardManager.m_CurrentTeam2Model.GetPlayerModelArray();
            }
        }

        PlayerModel[] players = new PlayerModel[team1Players.Length + team2Players.Length];
        team1Players.CopyTo(players, 0);
        team2Players.CopyTo(players, team1Players.Length);

        return players;
    }
}
