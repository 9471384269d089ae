/*
 * Routes an incoming file path or URI by file extension or by URI content. Team export files go to
 * StoredTeamsManager, profile files are loaded and then deleted, and every other file is opened as
 * a board project after an optional save prompt and a license check. If Main.m_BoardManager does
 * not exist yet, the work is either deferred to coroutines that poll every half second or only
 * stored in Main.attachedFile. androidImportedFilePath carries the path from
 * AndroidProjectImported to OpenImportedProject, because the dialog callbacks that reach
 * OpenImportedProject do not pass it along.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
public class AndroidImportManager : MonoBehaviour
{
    /// <summary>
    /// Set by AndroidProjectImported before any dialog opens, and read later by
    /// OpenImportedProject, which ignores its own path argument.
    /// </summary>
    private string androidImportedFilePath;
    private void AndroidProjectImported(string projectPath)
    {
        string ext = Path.GetExtension(projectPath);
        // The team export extension is compared case-sensitively, while the profile extensions
        // below ignore case.
        if (ext.Equals(StoredTeamsManager.m_FileExportExt))
        {
            if (Main.m_BoardManager == null)
            {
                // The board manager is not created yet, so the load waits in LoadTeamsAsync.
                StartCoroutine(LoadTeamsAsync(projectPath));
            }
            else
            {
                StoredTeamsManager.LoadFileAsync(projectPath, true, false, false);
            }
        }
        else if (ext.Equals(FileManagerSettings.TPEDIA_PROFILE_FILE_EXT, StringComparison.OrdinalIgnoreCase) || ext.Equals(FileManagerSettings.REPOSITORY_PROFILE_FILE_EXT, StringComparison.OrdinalIgnoreCase))
        {
            if (Main.m_BoardManager == null)
            {
                // Without a board manager the profile is not loaded here; its path is only stored
                // in Main.attachedFile.
                Main.attachedFile = projectPath;
            }
            else  //import profile sent by email
            {
                FileDialogListener.LoadTPediaProfileDelegateStatic(projectPath);
                // The profile file is removed once it has been loaded, and any failure to delete
                // it is swallowed.
                try
                {
                    File.Delete(projectPath);
                }
                catch { }
            }
        }
        else
        {
            if (Main.m_BoardManager == null)
            {
                Main.attachedFile = projectPath;
            }
            else
            {
                // Stored before the save dialog can open, so OpenImportedProject still finds the
                // path when it runs as a callback.
                androidImportedFilePath = projectPath;
                if (MainButtons.is2DView == false)
                {
                    UIMaster.Instance.mainButtons.Close3D();
                }

                // With unsaved changes, opening waits for the user's answer in
                // AndroidOpenProjectSaveConfirmation.
                if (BoardManager.m_CurrentFileEdited == true)
                {
                    // the current working file has outstanding changes.  ask the user if they want to save it before cont
                    DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.cancel, DravatiaText.Confirmation.SAVE_CHANGES_TEXT, AndroidOpenProjectSaveConfirmation);
                }
                else
                {
                    OpenImportedProject();
                }
            }
        }
    }

    /// <summary>
    /// Polls every 0.5 s with no time limit and loads the file only once Main.m_BoardManager is
    /// set.
    /// </summary>
    IEnumerator LoadTeamsAsync(string path)
    {
        while (Main.m_BoardManager == null)          
        {
            yield return new WaitForSeconds(0.5f);
        }
        StoredTeamsManager.LoadFileAsync(path, true, false, false);
    }



    private void UriScheme( string uri)
    {
        if (uri.Contains("code/"))
        {
            // Takes everything after the last '/', so ".../code/ABC123" yields the token "ABC123";
            // a URI that ends in '/' yields an empty token.
            string token = uri.Substring(uri.LastIndexOf("/") + 1);
            StartCoroutine(RedeemAndroid(token));
        }
        else if(uri.Contains("/projects"))
        { 
            StartCoroutine(OpenProjects());
        }
    }

    IEnumerator OpenProjects()
    {
        while (Main.m_BoardManager == null)
        {
            yield return new WaitForSeconds(0.5f);
        }
        // Opens the projects menu only in the 2D view and only when no other dialog is showing.
        bool isDialogOpen = DialogController.Instance.IsDialogOpen();
        //ignore if it's already open
        if (MainButtons.is2DView && isDialogOpen == false)
        {
            UIMaster.Instance.menuButtons.OpenButtonClicked();
        }

    }

    IEnumerator RedeemAndroid(string token)
    {
        while (Main.m_BoardManager == null)
        {
            yield return new WaitForSeconds(0.5f);
        }

        DialogController.Instance.OpenAccountDialog();
        // Waits one frame after opening the account dialog before the promocode is redeemed.
        yield return 0;
        LicenseManager.instance.RedeemPromocode(token);
    }

    /// This method handles the cancel and save of the project opening upon the dismissal of the 'save before open' dialog.
    private void AndroidOpenProjectSaveConfirmation(ConfirmationDialog.DialogResult result)
    {
        // Any result other than no or yes does nothing, and androidImportedFilePath stays set.
        if (result == ConfirmationDialog.DialogResult.no)
        {
            // if user selects no, then sorry.  we are going overwrite stuffs
            OpenImportedProject();
        }
        else if (result == ConfirmationDialog.DialogResult.yes)
        {
            if (BoardManager.m_CurrentBoardFile != null)
            {
                BoardManager.SaveBoardFile();
                OpenImportedProject();
            }
            else
            {
                // The board has never been saved, so the file dialog runs first and calls
                // OpenImportedProject as its callback; the path it passes is ignored.
                DialogController.Instance.OpenFileDialog(false, OpenImportedProject, false);
            }
        }
    }

    private void OpenImportedProject(string path = null)
    {
        LicenseManager.FEATURE_LOCKED_RESULT lockResult = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.IMPORT_ATTACHMENT);
        // Opens the file when the import feature is enabled or the path counts as a promocode;
        // otherwise the file is deleted and the lock message is shown.
        if (lockResult == LicenseManager.FEATURE_LOCKED_RESULT.FEATURE_ENABLED || BoardManager.pathIsPromocode(androidImportedFilePath))
        {
            BoardManager.OpenBoardFile(androidImportedFilePath);
        }
        else
        {
            try
            {
                File.Delete(androidImportedFilePath);
            }
            catch { }
            Demo.ShowFeatureLockedMessage(lockResult);
        }
    }
}
