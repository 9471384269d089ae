/*
 * Keeps every modal dialog found under this object and opens and closes them while tracking a
 * stack of the dialogs currently open. Most Open methods push their dialog through SaveBoardState,
 * which switches the board to DIALOG mode, then activate it, show the smokescreen and pass the
 * caller's arguments to the dialog's start method. Each Close method checks that its dialog is
 * showing, then calls ReturnBoardState, which pops the top entry and puts back the board mode
 * recorded for it. OK and Cancel clicks go to whichever dialog is on top of the stack. Initialize
 * must run before any Open or Close call, because the dialog properties stay null until it fills
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DialogController : MonoBehaviour
{

    /// <summary>
    /// Overlay shown behind blocking dialogs. Only ToggleSmokescreen changes it, so every show and
    /// hide goes through that method.
    /// </summary>
    public GameObject smokescreen;

    /// <summary>
    /// Set in OnEnable only while it is still null, so the first controller to be enabled keeps it
    /// and any later one leaves it alone.
    /// </summary>
    public static DialogController Instance { get; private set; }

    // Dialog controllers
    public AccountDialog accountDialog { get; private set; }
    /// <summary>
    /// Like every dialog property here, this stays null until Initialize assigns it from the
    /// children, so calling an Open or Close method before Initialize throws a null reference.
    /// </summary>
    public BoardSelectionDialog boardSelectionDialog { get; private set; }
    public ConfirmationDialog confirmationDialog { get; private set; }
    public ConnectorsDialog connectorsDialog { get; private set; }
    public ConnectorPlayerSelectionDialog connectorPlayerSelectionDialog { get; private set; }
    public SubstitutionDialog substitutionDialog { get; private set; }
    public CreateItemDialog createItemDialog { get; private set; }
    public EffectsDialog effectsDialog { get; private set; }
    public ExportDialog exportDialog { get; private set; }
    public ExportDocumentDialog documentDialog { get; private set; }
    public FieldDialog fieldDialog { get; private set; }
    public FileDialog fileDialog { get; private set; }
    public GodfingerDialog godfingerDialog { get; private set; }
    public ImageCropDialog imageCropDialog { get; private set; }
    public LoadTeamsDialogController loadTeamsDialog { get; private set; }
    public NotesDialog notesDialog { get; private set; }
    public NotesInputDialog notesInputDialog { get; private set; }
    public ObjectManipulationDialog ballManipulationDialog { get; private set; }
    public BodyOrientationDialog bodyOrientationDialog { get; private set; }
    public PlayerSettings3DDialog playerSettings3d { get; private set; }
    public PosesDialog posesDialog { get; private set; }
    public RegisterDialog registerDialog { get; private set; }
    public RosterConfigDialog rosterConfigDialog { get; private set; }
    public RosterRecordDialog recordDialog { get; private set; }
    public SettingsDialog settingsDialog { get; private set; }
    public Settings3DDialog settings3DDialog { get; private set; }
    /// <summary>
    /// Initialize finds and hides this dialog but does not call Initialize on it.
    /// OpenVelroTraProjectsDialog hands it a provider instead of calling a start method.
    /// </summary>
    public VelroTraProjectsDialog velroTraProjectsDialog { get; private set; }
    public TeamSettingsDialogController teamSettingsDialog { get; private set; }
    public TextInputDialog textInputDialog { get; private set; }
    public RepositoryPostInputDialog repPostInputDialog { get; private set; }
    public TPSettingsDialog tpSettingsDialog { get; private set; }
    public QualitySettingsDialog qualitySettingsDialog { get; private set; }
    public ExportQualitySettings exportQualitySettingsDialog { get; private set; }
    public TaxonomiesDialog taxonomiesDialog { get; private set; }
    public DropboxDialog dropboxDialog { get; private set; }
    public TrailDialog trailDialog { get; private set; }
    public Tutorial3D tutorial3D { get; private set; }
    public NewFeatureDialog newFeatureDialog { get; private set; }
    public VideoDialog videoDialog { get; private set; }
    public HelpDialog helpDialog { get; private set; }
    public VelroTraExportDialog tpediaExportDialog { get; private set; }
    public VelroTraExportSettingsDialog tpediaExportSettingsDialog { get; private set; }
    public TPediaLoginDialog tpediaLoginDialog { get; private set; }
    //-------------------------
    public RepositoriesDialogController repositoriesDialog { get; private set; }
    //-------------------------
    public RepositoryDialog repositoryDialog { get; private set; }
    //-------------------------

    private Stack<DefaultDialogController> dialogStack = new Stack<DefaultDialogController>();
    BoardManager.BOARDMANAGER_STATE previousState;
    private bool previousInputState;

    /// <summary>
    /// Finds each dialog with GetComponentInChildren(true), deactivates it and, for many of them,
    /// runs its own Initialize. If a dialog type is not among the children, the lookup returns null
    /// and the next line throws, so the dialogs after that point stay unassigned.
    /// </summary>
    public void Initialize()
    {
        // Hides the overlay first so the scene starts with nothing covering the board.
        ToggleSmokescreen(false);
        // Passing true lets the search find children that are inactive in the scene. Without it, a
        // dialog saved as inactive would not be found.
        confirmationDialog = GetComponentInChildren<ConfirmationDialog>(true);
        confirmationDialog.gameObject.SetActive(false);
        textInputDialog = GetComponentInChildren<TextInputDialog>(true);
        textInputDialog.gameObject.SetActive(false);
        repPostInputDialog = GetComponentInChildren<RepositoryPostInputDialog>(true);
        repPostInputDialog.gameObject.SetActive(false);
        newFeatureDialog = GetComponentInChildren<NewFeatureDialog>(true);
        newFeatureDialog.gameObject.SetActive(false);
        tutorial3D = GetComponentInChildren<Tutorial3D>(true);
        tutorial3D.gameObject.SetActive(false);
        playerSettings3d = GetComponentInChildren<PlayerSettings3DDialog>(true);
        playerSettings3d.gameObject.SetActive(false);
        // The dialog's own setup runs after its object has been deactivated. Unity does not run
        // Awake on an object that has never been active, so that setup cannot rely on Awake having
        // run.
        playerSettings3d.Initialize();
        fileDialog = GetComponentInChildren<FileDialog>(true);
        fileDialog.gameObject.SetActive(false);
        teamSettingsDialog = GetComponentInChildren<TeamSettingsDialogController>(true);
        teamSettingsDialog.gameObject.SetActive(false);
        teamSettingsDialog.Initialize();
        loadTeamsDialog = GetComponentInChildren<LoadTeamsDialogController>(true);
        loadTeamsDialog.gameObject.SetActive(false);
        loadTeamsDialog.Initialize();
        rosterConfigDialog = GetComponentInChildren<RosterConfigDialog>(true);
        rosterConfigDialog.gameObject.SetActive(false);
        rosterConfigDialog.Initialize();
        notesDialog = GetComponentInChildren<NotesDialog>(true);
        notesDialog.gameObject.SetActive(false);
        notesDialog.Initialize();
        registerDialog = GetComponentInChildren<RegisterDialog>(true);
        registerDialog.gameObject.SetActive(false);
        tpSettingsDialog = GetComponentInChildren<TPSettingsDialog>(true);
        tpSettingsDialog.gameObject.SetActive(false);
        tpSettingsDialog.Initialize();
        qualitySettingsDialog = GetComponentInChildren<QualitySettingsDialog>(true);
        qualitySettingsDialog.gameObject.SetActive(false);
        qualitySettingsDialog.Initialize();
        exportQualitySettingsDialog = GetComponentInChildren<ExportQualitySettings>(true);
        exportQualitySettingsDialog.gameObject.SetActive(false);
        exportQualitySettingsDialog.Initialize();
        fieldDialog = GetComponentInChildren<FieldDialog>(true);
        fieldDialog.gameObject.SetActive(false);
        fieldDialog.Initialize();
        exportDialog = GetComponentInChildren<ExportDialog>(true);
        exportDialog.gameObject.SetActive(false);
        exportDialog.Initialize();
        documentDialog = GetComponentInChildren<ExportDocumentDialog>(true);
        documentDialog.gameObject.SetActive(false);
        documentDialog.Initialize();
        recordDialog = GetComponentInChildren<RosterRecordDialog>(true);
        recordDialog.gameObject.SetActive(false);
        recordDialog.Initialize();
        velroTraProjectsDialog = GetComponentInChildren<VelroTraProjectsDialog>(true);
        velroTraProjectsDialog.gameObject.SetActive(false);
        boardSelectionDialog = GetComponentInChildren<BoardSelectionDialog>(true);
        boardSelectionDialog.gameObject.SetActive(false);
        boardSelectionDialog.Initialize();
        effectsDialog = GetComponentInChildren<EffectsDialog>(true);
        effectsDialog.gameObject.SetActive(false);
        effectsDialog.Initialize();
        connectorsDialog = GetComponentInChildren<ConnectorsDialog>(true);
        connectorsDialog.gameObject.SetActive(false);
        connectorsDialog.Initialize();
        connectorPlayerSelectionDialog = GetComponentInChildren<ConnectorPlayerSelectionDialog>(true);
        connectorPlayerSelectionDialog.gameObject.SetActive(false);
        connectorPlayerSelectionDialog.Initialize();
        substitutionDialog = GetComponentInChildren<SubstitutionDialog>(true);
        substitutionDialog.gameObject.SetActive(false);
        substitutionDialog.Initialize();
        trailDialog = GetComponentInChildren<TrailDialog>(true);
        trailDialog.gameObject.SetActive(false);
        trailDialog.Initialize();
        godfingerDialog = GetComponentInChildren<GodfingerDialog>(true);
        godfingerDialog.gameObject.SetActive(false);
        godfingerDialog.Initialize();
        accountDialog = GetComponentInChildren<AccountDialog>(true);
        accountDialog.gameObject.SetActive(false);
        settingsDialog = GetComponentInChildren<SettingsDialog>(true);
        settingsDialog.gameObject.SetActive(false);
        settings3DDialog = GetComponentInChildren<Settings3DDialog>(true);
        settings3DDialog.gameObject.SetActive(false);
        posesDialog = GetComponentInChildren<PosesDialog>(true);
        posesDialog.gameObject.SetActive(false);
        posesDialog.Initialize();
        videoDialog = GetComponentInChildren<VideoDialog>(true);
        videoDialog.gameObject.SetActive(false);
        videoDialog.Initialize();
        ballManipulationDialog = GetComponentInChildren<ObjectManipulationDialog>(true);
        ballManipulationDialog.gameObject.SetActive(false);
        ballManipulationDialog.Initialize();
        bodyOrientationDialog = GetComponentInChildren<BodyOrientationDialog>(true);
        bodyOrientationDialog.gameObject.SetActive(false);
        bodyOrientationDialog.Initialize();
        imageCropDialog = GetComponentInChildren<ImageCropDialog>(true);
        imageCropDialog.gameObject.SetActive(false);
        notesInputDialog = GetComponentInChildren<NotesInputDialog>(true);
        notesInputDialog.gameObject.SetActive(false);
        notesInputDialog.Initialize();
        helpDialog = GetComponentInChildren<HelpDialog>(true);
        helpDialog.gameObject.SetActive(false);
        helpDialog.Initialize();
        createItemDialog = GetComponentInChildren<CreateItemDialog>(true);
        createItemDialog.gameObject.SetActive(false);
        taxonomiesDialog = GetComponentInChildren<TaxonomiesDialog>(true);
        taxonomiesDialog.gameObject.SetActive(false);
        taxonomiesDialog.Initialize();
        dropboxDialog = GetComponentInChildren<DropboxDialog>(true);
        dropboxDialog.gameObject.SetActive(false);
        dropboxDialog.Initialize();
        tpediaExportDialog = GetComponentInChildren<VelroTraExportDialog>(true);
        tpediaExportDialog.gameObject.SetActive(false);
        tpediaExportDialog.Initialize();
        tpediaExportSettingsDialog = GetComponentInChildren<VelroTraExportSettingsDialog>(true);
        tpediaExportSettingsDialog.gameObject.SetActive(false);
        tpediaExportSettingsDialog.Initialize();
        tpediaLoginDialog = GetComponentInChildren<TPediaLoginDialog>(true);
        tpediaLoginDialog.gameObject.SetActive(false);
        tpediaLoginDialog.Initialize();
        repositoriesDialog = GetComponentInChildren<RepositoriesDialogController>(true);
        repositoriesDialog.gameObject.SetActive(false);
        repositoriesDialog.Initialize();
        repositoryDialog = GetComponentInChildren<RepositoryDialog>(true);
        repositoryDialog.gameObject.SetActive(false);
        repositoryDialog.Initialize();

    }

    /// <summary>
    /// Passes the language change to only these two dialogs. The other dialogs are not refreshed
    /// from here.
    /// </summary>
    public void UpdateLanguage()
    {
        rosterConfigDialog.UpdateLanguage();
        recordDialog.UpdateLanguage();
    }

    public void Clear()
    {

    }

    /// <summary>
    /// Sends the click to the dialog on top of the stack and does nothing when no dialog is open.
    /// For example, with a confirmation stacked over the file dialog, only the confirmation
    /// receives OK.
    /// </summary>
    public void OkButtonClicked()
    {
        if (dialogStack.Count > 0)
        {
            dialogStack.Peek().OkButtonClicked();
        }
    }

    /// <summary>
    /// Routes Cancel the same way as OK, to the top dialog only, and ignores the click when the
    /// stack is empty.
    /// </summary>
    public void CancelButtonClicked()
    {
        if (dialogStack.Count > 0)
        {
            dialogStack.Peek().CancelButtonClicked();
        }
    }

    /// <summary>
    /// Registration happens on enable rather than in Awake, so Instance stays null until this
    /// object has been active at least once.
    /// </summary>
    void OnEnable()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Records the current board mode on the dialog, then switches the board to DIALOG mode. When
    /// one dialog is opened over another, the second records DIALOG as its previous mode. For
    /// example, opening a file dialog from mode A and then a confirmation stores A and then DIALOG.
    /// Closing the confirmation keeps the board in DIALOG, and closing the file dialog returns it
    /// to A. Reopening the top dialog keeps the mode it recorded first.
    /// </summary>
    private void SaveBoardState(DefaultDialogController dialog)
    {
        // Skips the push only when this exact dialog is already on top, so reopening the top
        // dialog adds no second entry. A dialog that sits deeper in the stack gets pushed again as
        // a new entry above the others.
        if (dialogStack.Count == 0 || dialogStack.Peek() != dialog)
        {
            dialog.previousState = BoardManager.m_BoardManagerState;
            dialogStack.Push(dialog);

        }
        // Runs whether or not a push happened, so the board is in DIALOG mode after every open.
        BoardManager.ChangeMode(BoardManager.BOARDMANAGER_STATE.DIALOG);
    }
    /// <summary>
    /// Pops the top entry, whichever dialog it belongs to, and restores the board mode recorded for
    /// it. It can turn the smokescreen off but never on. For example, with a confirmation over a
    /// poses dialog, closing the confirmation leaves poses on the stack. Poses does not need the
    /// overlay, so the overlay is hidden.
    /// </summary>
    private void ReturnBoardState()
    {
        // On an empty stack no mode changes, and only the final check below hides the overlay.
        if (dialogStack.Count > 0)
        {
            bool disableSmoke = false;
            var currentClosedDialog = dialogStack.Pop();
            // With nested dialogs the popped entry usually recorded DIALOG, so the board stays in
            // DIALOG until the outermost dialog closes.
            BoardManager.ChangeMode(currentClosedDialog.previousState);
            // if there are still dialogs on the stack - see if they need smokescreen
            foreach (var dialog in dialogStack)
            {
                if (dialog.NeedsSmokescreen() == false)
                {
                    disableSmoke = true;
                    break;
                }
            }
            if (disableSmoke)
            {
                ToggleSmokescreen(false);
            }
        }
    // Once nothing is left open, the overlay is always hidden.
    if( dialogStack.Count == 0)
        {
            ToggleSmokescreen(false);
        }
    }
    /// <summary>
    /// Opens only when the dialog is not already showing. A second call while it is up is ignored,
    /// so the first caller's text and callback stay in place, unlike the other Open methods, which
    /// start their dialog again.
    /// </summary>
    public void OpenConfirmationDialog(ConfirmationDialog.DialogType dialogType, string text, ConfirmationDialog.ConfirmationDialogCallback callback = null)
    {
        if (!confirmationDialog.gameObject.activeSelf)
        {
            // The board mode is recorded before the dialog is activated, so the entry holds the
            // mode from before the dialog appeared.
            SaveBoardState(confirmationDialog);
            confirmationDialog.gameObject.SetActive(true);
            ToggleSmokescreen(true);
            confirmationDialog.StartDialog(dialogType, text, callback);
        }
    }

    /// <summary>
    /// The activeInHierarchy guard turns repeated close calls into no-ops, so one close pops the
    /// stack only once.
    /// </summary>
    public void CloseConfirmationDialog()
    {
        if (confirmationDialog.gameObject.activeInHierarchy)
        {
            // ReturnBoardState pops whatever is on top, so closes must come in the reverse order
            // of opens to restore the matching mode.
            ReturnBoardState();
            confirmationDialog.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// This method has no guard against the dialog already showing. Calling it again reruns
    /// StartDialog with the new message, field text and validation, and SaveBoardState adds no
    /// second entry while this dialog is still on top.
    /// </summary>
    public void OpenTextInputDialog(string dialogMessage, string fieldString, bool isPlaceholder, TextInputDialog.TextInputDialogCallback callback, TextInputDialog.StringValidation stringValidation = null)
    {
        SaveBoardState(textInputDialog);
        textInputDialog.gameObject.SetActive(true);
        ToggleSmokescreen(true);
        textInputDialog.StartDialog(dialogMessage, fieldString, isPlaceholder, callback, stringValidation);
    }

    /// <summary>
    /// Pops the stack before hiding the dialog, so the board mode is back before the dialog object
    /// goes inactive.
    /// </summary>
    public void CloseTextInputDialog()
    {
        if (textInputDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            textInputDialog.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Passes the title and date values straight to the dialog. The callback receives whatever the
    /// user enters.
    /// </summary>
    public void OpenRepositoryPostInputDialog(string titleInputValue, string dateInputValue, RepositoryPostInputDialog.RepositoryPostInputDialogCallback callback)
    {
        SaveBoardState(repPostInputDialog);
        repPostInputDialog.gameObject.SetActive(true);
        ToggleSmokescreen(true);
        repPostInputDialog.StartDialog(titleInputValue, dateInputValue, callback);
    }

    public void CloseRepositoryPostInputDialog()
    {
        if (repPostInputDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            repPostInputDialog.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Unlike most Open methods, this one starts the dialog before showing the overlay. Both happen
    /// in the same call, so nothing can run in between.
    /// </summary>
    public void OpenTutorial3DDialog()
    {
        SaveBoardState(tutorial3D);
        tutorial3D.gameObject.SetActive(true);
        tutorial3D.StartDialog();
        ToggleSmokescreen(true);
    }

    public void CloseTutorial3DDialog()
    {
        if (tutorial3D.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            tutorial3D.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// The text, description and sprite go to the dialog unchanged.
    /// </summary>
    public void OpenNewFeatureDialog(string text, string desc, Sprite img)
    {
        SaveBoardState(newFeatureDialog);
        newFeatureDialog.gameObject.SetActive(true);
        newFeatureDialog.StartDialog(text, desc, img);
        ToggleSmokescreen(true);
    }

    public void CloseNewFeatureDialog()
    {
        if (newFeatureDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            newFeatureDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// isOpen, callback and overrideAction are passed through as they are. Two other Open methods
    /// close this dialog before they open their own.
    /// </summary>
    public void OpenFileDialog(bool isOpen, FileDialog.SaveFileCallback callback = null, bool overrideAction = false)
    {
        SaveBoardState(fileDialog);
        fileDialog.gameObject.SetActive(true);
        ToggleSmokescreen(true);
        fileDialog.StartDialog(isOpen, callback, overrideAction);
    }

    /// <summary>
    /// This is a no-op when the file dialog is hidden. That lets OpenVelroTraProjectsDialog and
    /// OpenRepositoryDialog call it without first checking whether it is open.
    /// </summary>
    public void CloseFileDialog()
    {
        if (fileDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            fileDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Takes no arguments. The team settings dialog loads its own state in StartDialog.
    /// </summary>
    public void OpenTeamSettingsDialog()
    {
        SaveBoardState(teamSettingsDialog);
        teamSettingsDialog.gameObject.SetActive(true);
        ToggleSmokescreen(true);
        teamSettingsDialog.StartDialog();
    }

    public void CloseTeamSettingsDialog()
    {
        if (teamSettingsDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            teamSettingsDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The home or away flag, the callback for the loaded team and the team model all go to the
    /// dialog unchanged.
    /// </summary>
    public void OpenLoadTeamsDialog(bool isHomeTeam, LoadTeamsDialogController.LoadedTeamCallback loadTeamCallback, TeamModel teamModel)
    {
        SaveBoardState(loadTeamsDialog);
        loadTeamsDialog.gameObject.SetActive(true);
        ToggleSmokescreen(true);
        loadTeamsDialog.StartDialog(isHomeTeam, loadTeamCallback, teamModel);
    }

    public void CloseLoadTeamsDialog()
    {
        if (loadTeamsDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            loadTeamsDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Forwards the home flag and the callback that receives the roster configuration.
    /// </summary>
    public void OpenRosterConfigDialog(bool isHome, RosterConfigDialog.RosterConfigCallback callback)
    {
        SaveBoardState(rosterConfigDialog);
        rosterConfigDialog.gameObject.SetActive(true);
        ToggleSmokescreen(true);
        rosterConfigDialog.StartDialog(isHome, callback);
    }

    public void CloseRosterConfigDialog()
    {
        if (rosterConfigDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            rosterConfigDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Here the overlay is turned on before the dialog object is activated. The result is the same
    /// as the other order, because both happen in this one call.
    /// </summary>
    public void OpenNotesDialog(NotesDialog.NotesDialogCallback callback)
    {
        SaveBoardState(notesDialog);
        ToggleSmokescreen(true);
        notesDialog.gameObject.SetActive(true);
        notesDialog.StartDialog(callback);
    }

    public void CloseNotesDialog()
    {
        if (notesDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            notesDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The label argument is not passed to the dialog, so this overload opens the dialog exactly as
    /// the overload below does.
    /// </summary>
    public void OpenRegisterDialog(string label, RegisterDialog.RegisterDialogCallback callback)
    {
        SaveBoardState(registerDialog);
        ToggleSmokescreen(true);
        registerDialog.gameObject.SetActive(true);
        registerDialog.StartDialog(callback);
    }

    public void OpenRegisterDialog(RegisterDialog.RegisterDialogCallback callback)
    {
        SaveBoardState(registerDialog);
        ToggleSmokescreen(true);
        registerDialog.gameObject.SetActive(true);
        registerDialog.StartDialog(callback);
    }


    public void CloseRegisterDialog()
    {
        if (registerDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            registerDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Follows the usual sequence: push, overlay, activate, then start.
    /// </summary>
    public void OpenTPSettingsDialog()
    {
        SaveBoardState(tpSettingsDialog);
        ToggleSmokescreen(true);
        tpSettingsDialog.gameObject.SetActive(true);
        tpSettingsDialog.StartDialog();
    }

    public void CloseTPSettingsDialog()
    {
        if (tpSettingsDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            tpSettingsDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The calling dialog is hidden but not closed, so its stack entry stays below this one. For
    /// example, if the board is in mode A and the export dialog is open (it recorded A), opening
    /// quality settings pushes an entry that records DIALOG. Closing it restores DIALOG and shows
    /// the export dialog again.
    /// </summary>
    public void OpenQualitySettingsDialog(DefaultDialogController currentDialog)
    {
        SaveBoardState(qualitySettingsDialog);
        ToggleSmokescreen(true);
        // Only the caller's GameObject is switched off. No Close method runs for it, so its stack
        // entry and board mode are left untouched.
        currentDialog.gameObject.SetActive(false);
        qualitySettingsDialog.gameObject.SetActive(true);
        qualitySettingsDialog.StartDialog(currentDialog);
    }

    /// <summary>
    /// Shows the given dialog again without calling its start method, so it comes back in the state
    /// it was in when it was hidden.
    /// </summary>
    public void CloseQualitySettingsDialog(DefaultDialogController previousDialog)
    {
        if (qualitySettingsDialog.gameObject.activeInHierarchy)
        {
            // Pops the quality settings entry before showing the earlier dialog again, so the
            // caller's entry is back on top.
            ReturnBoardState();
            previousDialog.gameObject.SetActive(true);
            qualitySettingsDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Works like the quality settings pair: the calling dialog stays on the stack but is hidden
    /// until CloseExportQualitySettingsDialog shows it again.
    /// </summary>
    public void OpenExportQualitySettingsDialog(DefaultDialogController currentDialog)
    {
        SaveBoardState(exportQualitySettingsDialog);
        ToggleSmokescreen(true);
        currentDialog.gameObject.SetActive(false);
        exportQualitySettingsDialog.gameObject.SetActive(true);
        exportQualitySettingsDialog.StartDialog(currentDialog);
    }

    public void CloseExportQualitySettingsDialog(DefaultDialogController previousDialog)
    {
        if (exportQualitySettingsDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            previousDialog.gameObject.SetActive(true);
            exportQualitySettingsDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// No arguments. The field dialog starts from its own state.
    /// </summary>
    public void OpenFieldDialog()
    {
        SaveBoardState(fieldDialog);
        ToggleSmokescreen(true);
        fieldDialog.gameObject.SetActive(true);
        fieldDialog.StartDialog();
    }

    public void CloseFieldDialog()
    {
        if (fieldDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            fieldDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the export dialog. QualitySettings and ExportQualitySettings can then hide it and
    /// later show it again as the dialog underneath.
    /// </summary>
    public void OpenExportDialog()
    {
        SaveBoardState(exportDialog);
        ToggleSmokescreen(true);
        exportDialog.gameObject.SetActive(true);
        exportDialog.StartDialog();
    }

    public void CloseExportDialog()
    {
        if (exportDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            exportDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Follows the same push, overlay, activate and start order as most simple dialogs.
    /// </summary>
    public void OpenDocumentDialog()
    {
        SaveBoardState(documentDialog);
        ToggleSmokescreen(true);
        documentDialog.gameObject.SetActive(true);
        documentDialog.StartDialog();
    }

    public void CloseDocumentDialog()
    {
        if (documentDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            documentDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// StartDialog is called with no arguments, so the isHome and callback parameters do not reach
    /// the dialog.
    /// </summary>
    public void OpenRecordDialog(bool isHome, RosterConfigDialog.RosterConfigCallback callback)
    {
        SaveBoardState(recordDialog);
        ToggleSmokescreen(true);
        recordDialog.gameObject.SetActive(true);
        recordDialog.StartDialog();
    }

    public void CloseRecordDialog()
    {
        if (recordDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            recordDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 3D navigation is switched off before the dialog opens, so camera input does not act on the
    /// scene while the player settings are up.
    /// </summary>
    public void Open3DPlayerSettingsDialog(bool isHome)
    {
        Board3DManager.Set3dNavigationEnabled(false);
        SaveBoardState(playerSettings3d);
        ToggleSmokescreen(true);
        playerSettings3d.gameObject.SetActive(true);
        playerSettings3d.StartDialog(isHome);
    }

    /// <summary>
    /// Turns 3D navigation back on and deactivates the dialog before popping the stack, the reverse
    /// of the order used when opening.
    /// </summary>
    public void Close3DPlayerSettingsDialog()
    {
        if (playerSettings3d.gameObject.activeInHierarchy)
        {
            Board3DManager.Set3dNavigationEnabled(true);
            playerSettings3d.gameObject.SetActive(false);
            ReturnBoardState();
        }
    }

    /// <summary>
    /// Closes the file dialog first. If it is showing and on top, its entry is popped and its mode
    /// restored, so this dialog records that mode instead of DIALOG. For example, from mode A: the
    /// file dialog recorded A, closing it returns the board to A, and the projects dialog records
    /// A.
    /// </summary>
    public void OpenVelroTraProjectsDialog(Integration.API.IRepositoryProvider repositoryProvider)
    {
        CloseFileDialog();
        SaveBoardState(velroTraProjectsDialog);
        // The provider is set before the object is activated. No start method is called for this
        // dialog.
        velroTraProjectsDialog.SetProvider(repositoryProvider);
        ToggleSmokescreen(true);
        velroTraProjectsDialog.gameObject.SetActive(true);
    }

    /// <summary>
    /// Deactivates the dialog before popping the stack.
    /// </summary>
    public void CloseVelroTraProjectsDialog()
    {
        if (velroTraProjectsDialog.gameObject.activeInHierarchy)
        {
            velroTraProjectsDialog.gameObject.SetActive(false);
            ReturnBoardState();
        }
    }

    /// <summary>
    /// This overload leaves out the board name lists. Both overloads pass the optional extra toggle
    /// label, which defaults to null.
    /// </summary>
    public void OpenBoardSelectionDialog(BoardSelectionDialog.BoardSelectionCallback callback, string additionalToogle = null)
    {
        SaveBoardState(boardSelectionDialog);
        ToggleSmokescreen(true);
        boardSelectionDialog.gameObject.SetActive(true);
        boardSelectionDialog.StartDialog(callback, additionalToogle);
    }

    /// <summary>
    /// Passes the caller's static and animated board name arrays so the dialog lists those boards.
    /// </summary>
    public void OpenBoardSelectionDialog(string[] staticboardNames, string[] animatedBoardNames, BoardSelectionDialog.BoardSelectionCallback callback, string additionalToogle = null)
    {
        SaveBoardState(boardSelectionDialog);
        ToggleSmokescreen(true);
        boardSelectionDialog.gameObject.SetActive(true);
        boardSelectionDialog.StartDialog(staticboardNames, animatedBoardNames, callback, additionalToogle);
    }

    public void CloseBoardSelectionDialog()
    {
        if (boardSelectionDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            boardSelectionDialog.gameObject.SetActive(false);
        }
    }

    public void OpenEffectsDialog()
    {
        SaveBoardState(effectsDialog);
        ToggleSmokescreen(true);
        effectsDialog.gameObject.SetActive(true);
        effectsDialog.StartDialog();
    }

    public void CloseEffectsDialog()
    {
        if (effectsDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            effectsDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The Connectors object goes to the dialog as it is, so changes made in the dialog apply to
    /// the caller's instance.
    /// </summary>
    public void OpenConnectorsDialog(Connectors connectors)
    {
        SaveBoardState(connectorsDialog);
        ToggleSmokescreen(true);
        connectorsDialog.gameObject.SetActive(true);
        connectorsDialog.StartDialog(connectors);
    }

    public void CloseConnectorsDialog()
    {
        if (connectorsDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            connectorsDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hands over the players already selected and the callback that receives the new selection.
    /// </summary>
    public void OpenConnectorPlayerSelectionDialog(PlayerModel[] selectedPlayers, ConnectorPlayerSelectionDialog.ConnectorPlayerSelectionCallback callback)
    {
        SaveBoardState(connectorPlayerSelectionDialog);
        ToggleSmokescreen(true);
        connectorPlayerSelectionDialog.gameObject.SetActive(true);
        connectorPlayerSelectionDialog.StartDialog(selectedPlayers, callback);
    }

    public void CloseConnectorPlayerSelectionDialog()
    {
        if (connectorPlayerSelectionDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            connectorPlayerSelectionDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// firstTeam chooses which team the substitution dialog works on.
    /// </summary>
    public void OpenSubsitutionDialog(bool firstTeam, SubstitutionDialog.SubstitutionPlayerSelectionCallback callback)
    {
        SaveBoardState(substitutionDialog);
        ToggleSmokescreen(true);
        substitutionDialog.gameObject.SetActive(true);
        substitutionDialog.StartDialog(firstTeam, callback);
    }

    public void CloseSubstitutionDialog()
    {
        if (substitutionDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            substitutionDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern as the connectors dialog, with the caller's Trails instance passed in.
    /// </summary>
    public void OpenTrailDialog(Trails trails)
    {
        SaveBoardState(trailDialog);
        ToggleSmokescreen(true);
        trailDialog.gameObject.SetActive(true);
        trailDialog.StartDialog(trails);
    }

    public void CloseTrailDialog()
    {
        if (trailDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            trailDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Passes the caller's Godfingers instance to the dialog.
    /// </summary>
    public void OpenGodfingerDialog(Godfingers godfingers)
    {
        SaveBoardState(godfingerDialog);
        ToggleSmokescreen(true);
        godfingerDialog.gameObject.SetActive(true);
        godfingerDialog.StartDialog(godfingers);
    }

    public void CloseGodfingerDialog()
    {
        if (godfingerDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            godfingerDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replaces the register dialog when it is anywhere in the stack. CloseRegisterDialog then pops
    /// the top entry only if the register dialog is showing, so the account dialog records the mode
    /// that close restored.
    /// </summary>
    public void OpenAccountDialog()
    {
        if (dialogStack.Contains(registerDialog))
            CloseRegisterDialog();

        SaveBoardState(accountDialog);
        ToggleSmokescreen(true);
        accountDialog.gameObject.SetActive(true);
        accountDialog.StartDialog();
    }

    public void CloseAccountDialog()
    {
        if (accountDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            accountDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This is the only Open method here that activates its dialog without calling any start
    /// method. The dialog shows whatever state it already holds.
    /// </summary>
    public void OpenSettingsDialog()
    {
        SaveBoardState(settingsDialog);
        ToggleSmokescreen(true);
        settingsDialog.gameObject.SetActive(true);
    }

    public void CloseSettingsDialog()
    {
        if (settingsDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            settingsDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Follows the usual sequence: push, overlay, activate, start.
    /// </summary>
    public void OpenSettings3DDialog()
    {
        SaveBoardState(settings3DDialog);
        ToggleSmokescreen(true);
        settings3DDialog.gameObject.SetActive(true);
        settings3DDialog.StartDialog();
    }

    public void CloseSettings3DDialog()
    {
        if (settings3DDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            settings3DDialog.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// If the poses dialog is already open it is closed first, which pops its entry and restores
    /// the earlier mode, and then pushed again. From mode A, reopening therefore records A again
    /// rather than DIALOG. No overlay is shown, and OpenDialog on the dialog itself decides how it
    /// appears.
    /// </summary>
    public void OpenPosesDialog(PoseController playerPoseController)
    {
        if (posesDialog.gameObject.activeSelf)
        {
            ClosePosesDialog();
        }
        SaveBoardState(posesDialog);
        posesDialog.OpenDialog(playerPoseController);
    }

    /// <summary>
    /// Uses activeSelf and the dialog's own CloseDialog rather than deactivating the object here.
    /// </summary>
    public void ClosePosesDialog()
    {
        if (posesDialog.gameObject.activeSelf)
        {
            ReturnBoardState();
            posesDialog.CloseDialog();
        }
    }

    /// <summary>
    /// Uses the same close-then-reopen pattern as poses, but activates the object itself before
    /// handing the manipulator to OpenDialog. It shows no overlay.
    /// </summary>
    public void OpenBallManipulationDialog(Object3DManipulator objectManipulator)
    {
        if (ballManipulationDialog.gameObject.activeSelf)
        {
            CloseBallManipulationDialog();
        }
        SaveBoardState(ballManipulationDialog);
        ballManipulationDialog.gameObject.SetActive(true);
        ballManipulationDialog.OpenDialog(objectManipulator);

    }

    /// <summary>
    /// Pops the stack, then lets the dialog hide itself through CloseDialog.
    /// </summary>
    public void CloseBallManipulationDialog()
    {
        if (ballManipulationDialog.gameObject.activeSelf)
        {
            ReturnBoardState();
            ballManipulationDialog.CloseDialog();
        }
    }

    /// <summary>
    /// Closes and reopens like poses. The player, the frame index and the optional callback, which
    /// defaults to null, all go to OpenDialog.
    /// </summary>
    public void OpenBodyOrientationDialog(AnimatedObjectView player, int frame, BodyOrientationDialog.OnBodyOrientationSetDelegate callbackFunc = null)
    {
        if (bodyOrientationDialog.gameObject.activeSelf)
        {
            CloseBodyOrientationDialog();
        }
        SaveBoardState(bodyOrientationDialog);
        bodyOrientationDialog.gameObject.SetActive(true);
        bodyOrientationDialog.OpenDialog(player, frame, callbackFunc);
    }

    /// <summary>
    /// Uses activeSelf, like the other non-blocking 3D dialogs, and leaves hiding to the dialog's
    /// CloseDialog.
    /// </summary>
    public void CloseBodyOrientationDialog()
    {
        if (bodyOrientationDialog.gameObject.activeSelf)
        {
            ReturnBoardState();
            bodyOrientationDialog.CloseDialog();
        }
    }

    /// <summary>
    /// No arguments. The video dialog starts from its own state.
    /// </summary>
    public void OpenVideoDialog()
    {
        SaveBoardState(videoDialog);
        ToggleSmokescreen(true);
        videoDialog.gameObject.SetActive(true);
        videoDialog.StartDialog();
    }

    public void CloseVideoDialog()
    {
        if (videoDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            videoDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The texture, crop mode and callback go to the dialog. The callback receives the crop result.
    /// </summary>
    public void OpenImageCropDialog(Texture2D textureToCrop, ImageCropDialog.Mode mode, ImageCropDialog.CropCallback callback)
    {
        SaveBoardState(imageCropDialog);
        ToggleSmokescreen(true);
        imageCropDialog.gameObject.SetActive(true);
        imageCropDialog.StartDialog(textureToCrop, mode, callback);
    }
    public void CloseImageCropDialog()
    {
        if (imageCropDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            imageCropDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// startingText fills the input at first, and the callback receives the edited text.
    /// </summary>
    public void OpenNotesInputDialog(string startingText, NotesInputDialog.InputCallback callback)
    {
        SaveBoardState(notesInputDialog);
        ToggleSmokescreen(true);
        notesInputDialog.gameObject.SetActive(true);
        notesInputDialog.StartDialog(startingText, callback);
    }

    public void CloseNotesInputDialog()
    {
        if (notesInputDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            notesInputDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Follows the same sequence as the other argument-free dialogs.
    /// </summary>
    public void OpenCreateItemDialog()
    {
        SaveBoardState(createItemDialog);
        ToggleSmokescreen(true);
        createItemDialog.gameObject.SetActive(true);
        createItemDialog.StartDialog();
    }

    public void CloseCreateItemDialog()
    {
        if (createItemDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            createItemDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens help with the usual push, overlay, activate and start order.
    /// </summary>
    public void OpenHelpDialog()
    {
        SaveBoardState(helpDialog);
        ToggleSmokescreen(true);
        helpDialog.gameObject.SetActive(true);
        helpDialog.StartDialog();
    }

    public void CloseHelpDialog()
    {
        if (helpDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            helpDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Everything after the active taxonomies is optional: both callbacks and the provider default
    /// to null, and the delete option is hidden unless showDelete is true.
    /// </summary>
    public void OpenTaxonomiesDialog(Taxonomy[] activeTaxonomies, TaxonomiesDialog.TaxonomiesSetCallback a_CallbackOk = null, TaxonomiesDialog.TaxonomiesCancelCallback a_CancelCallback = null, Integration.API.IRepositoryProvider aProfile = null, bool showDelete = false)
    {
        SaveBoardState(taxonomiesDialog);
        ToggleSmokescreen(true);
        taxonomiesDialog.gameObject.SetActive(true);
        taxonomiesDialog.StartDialog(activeTaxonomies, a_CallbackOk, a_CancelCallback, aProfile, showDelete);
    }

    public void CloseTaxonomiesDialog()
    {
        if (taxonomiesDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            taxonomiesDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Passes the item list, the dropbox flag and the callback that runs when the dialog finishes.
    /// </summary>
    public void OpenDropboxDialog(List<DropboxItem> dropBoxItems, bool dropbox, DropboxDialog.DropboxDialogFinishedCallback callback)
    {
        SaveBoardState(dropboxDialog);
        ToggleSmokescreen(true);
        dropboxDialog.gameObject.SetActive(true);
        dropboxDialog.StartDialog(dropBoxItems, dropbox, callback);
    }

    public void CloseDropboxDialog()
    {
        if (dropboxDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            dropboxDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// No arguments. The export dialog starts from its own state.
    /// </summary>
    public void OpenTPediaExportDialog()
    {
        SaveBoardState(tpediaExportDialog);
        ToggleSmokescreen(true);
        tpediaExportDialog.gameObject.SetActive(true);
        tpediaExportDialog.StartDialog();
    }

    public void CloseTPediaExportDialog()
    {
        if (tpediaExportDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            tpediaExportDialog.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The optional subdomain and overrideDomain default to null and are passed to StartDialog as
    /// they are.
    /// </summary>
    public void OpenTPediaLoginDialog(Integration.API.IRepositoryProvider profile, TPediaLoginDialog.TpediaDialogCallback callback, string subdomain = null, string overrideDomain = null)
    {
        SaveBoardState(tpediaLoginDialog);
        ToggleSmokescreen(true);
        tpediaLoginDialog.gameObject.SetActive(true);
        tpediaLoginDialog.StartDialog(profile, callback, subdomain, overrideDomain);
    }
    public void CloseTPediaLoginDialog()
    {
        if (tpediaLoginDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            tpediaLoginDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The mode chooses how the repositories dialog starts.
    /// </summary>
    public void OpenRepositoriesDialog(RepositoriesDialogController.MODE mode)
    {
        SaveBoardState(repositoriesDialog);
        ToggleSmokescreen(true);
        repositoriesDialog.gameObject.SetActive(true);
        repositoriesDialog.StartDialog(mode);
    }
    public void CloseRepositoriesDialog()
    {
        if (repositoriesDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            repositoriesDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Closes the file dialog first, in the same way as OpenVelroTraProjectsDialog, so this dialog
    /// takes the file dialog's place rather than stacking over it.
    /// </summary>
    public void OpenRepositoryDialog(Integration.API.IRepositoryProvider provider, RepositoriesDialogController.MODE mode, bool overrideShowButtons = false)
    {
        CloseFileDialog();
        SaveBoardState(repositoryDialog);
        ToggleSmokescreen(true);
        repositoryDialog.gameObject.SetActive(true);
        repositoryDialog.StartDialog(provider, mode, overrideShowButtons);
    }
    public void CloseRepositoryDialog()
    {
        if (repositoryDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            repositoryDialog.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Reads TPediaSettings.currentSelected at the moment the dialog opens, so later changes to
    /// that setting do not reach a dialog that is already open.
    /// </summary>
    public void OpenTPediaExportSettingsDialog(VelroTraExportSettingsDialog.DialogClosedCallback callback)
    {
        SaveBoardState(tpediaExportSettingsDialog);
        ToggleSmokescreen(true);
        tpediaExportSettingsDialog.gameObject.SetActive(true);
        tpediaExportSettingsDialog.StartDialog(TPediaSettings.currentSelected, callback);
    }
    public void CloseTPediaExportSettingsDialog()
    {
        if (tpediaExportSettingsDialog.gameObject.activeInHierarchy)
        {
            ReturnBoardState();
            tpediaExportSettingsDialog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The only place that changes the overlay. Open methods turn it on, and Initialize,
    /// ReturnBoardState and ForceEndOfConfirmationDialogStack turn it off.
    /// </summary>
    public void ToggleSmokescreen(bool on)
    {
        smokescreen.SetActive(on);
    }

    /// <summary>
    /// Returns true for any open dialog, including ones that show no overlay such as poses.
    /// </summary>
    public bool IsDialogOpen()
    {
        return dialogStack.Count > 0;
    }

    /// <summary>
    /// Returns true as soon as one dialog on the stack needs the overlay, and false for an empty
    /// stack.
    /// </summary>
    public bool IsDialogOpenAndBlocking()
    {
        foreach (var dialog in dialogStack)
        {
            if (dialog.NeedsSmokescreen())
                return true;
        }
        return false;
    }

    /// <summary>
    /// Closes the confirmation, which pops the top entry if the confirmation is showing, and then
    /// empties the stack. Other dialogs stay active and their recorded modes are dropped. For
    /// example, with mode A, then the file dialog, then a confirmation, the board is left in DIALOG
    /// and the file dialog is still visible.
    /// </summary>
    public void ForceEndOfConfirmationDialogStack()
    {
        CloseConfirmationDialog();
        dialogStack.Clear();
        ToggleSmokescreen(false);
    }
}
