/*
 * Shows one repository provider with up to three action buttons and resizes its panel to fit how
 * many are visible. StartDialog stores the provider and mode, SetInfo sets the buttons from the
 * provider's service flags and the mode, and then the menu is closed. Sharing first sends an
 * unvalidated velrotra account to login. Otherwise it opens a post input dialog whose ok callback
 * closes this dialog and starts the export to the provider. Removing the provider reopens the
 * repositories list in the same mode.
 */
using Integration.API;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/*
 *  Repository Dialog
 */
public class RepositoryDialog : DefaultDialogController
{
    RepositoriesDialogController.MODE m_CurrentMode;
    IRepositoryProvider m_Provider;

    /// <summary>
    /// Panel widths for three, two and one visible action buttons.
    /// </summary>
    int WIDTH_3 = 757;
    int WIDTH_2 = 510;
    int WIDTH_1 = 410;

    public Text title;

    public GameObject sharePost;
    public GameObject getPosts;
    public GameObject fileSync;
    public GameObject menu;
    public GameObject loginOutButton;
    public GameObject removeButton;

    public RectTransform background;

    public RectTransform[] separators;

    public void Initialize()
    {

    }

    public void StartDialog(IRepositoryProvider provider, RepositoriesDialogController.MODE a_Mode, bool overrideShowButtons = false)
    {
        m_CurrentMode = a_Mode;
        m_Provider = provider;

        SetInfo( overrideShowButtons );

        CloseMenu();
    }

    private void SetInfo(bool overrideShowButtons = false)
    {
        // Counts the visible action buttons. The file sync check comes first, so it can set the
        // count to 1 directly.
        int show = 0;

        title.text = m_Provider.GetName();
        // The login/logout button is hidden for the velrotra service, and the remove button is
        // hidden for the default profile.
        loginOutButton.SetActive(m_Provider.GetProviderType() != PROVIDER_TYPE.TPEDIA_SERVICE);
        removeButton.SetActive(!m_Provider.isDefaultProfile());

        // SERVICES is tested as bit flags, so one provider can offer several services at once.
        if ((m_Provider.GetProviderServices() & SERVICES.PROJECT_HOST) == SERVICES.PROJECT_HOST)
        {
            show = 1;
            fileSync.SetActive(true);
        }
        else
        {
            fileSync.SetActive(false);
        }

        if ((m_CurrentMode == RepositoriesDialogController.MODE.GET) && (m_Provider.GetProviderServices() & SERVICES.DOWNLOAD_POST) == SERVICES.DOWNLOAD_POST)
        {
            getPosts.SetActive(true);
            show++;
        }
        else
        {
            getPosts.SetActive(false);
        }

        // overrideShowButtons shows sharing in SHARE mode even when the provider lacks
        // UPLOAD_POSTS.
        if (m_CurrentMode == RepositoriesDialogController.MODE.SHARE && (overrideShowButtons || (m_Provider.GetProviderServices() & SERVICES.UPLOAD_POSTS) == SERVICES.UPLOAD_POSTS))
        {
            sharePost.SetActive(true);
            show++;
        }
        else
        {
            sharePost.SetActive(false);
        }


        // Example: a project host in SHARE mode that also uploads gives a count of 2, a 510 panel
        // and 500 separators. With three buttons the separators are 754. With no visible buttons,
        // the sizes are left as they were.
        if (show == 1)
        {
            background.SetSizeDeltaX(WIDTH_1);
            foreach (RectTransform sep in separators)
            {
                sep.SetSizeDeltaY(WIDTH_1 - 10);
            }
        }
        else if (show == 2)
        {
            background.SetSizeDeltaX(WIDTH_2);
            foreach (RectTransform sep in separators)
            {
                sep.SetSizeDeltaY(WIDTH_2-10);
            }
        }
        else if (show == 3)
        {
            background.SetSizeDeltaX(WIDTH_3);
            foreach (RectTransform sep in separators)
            {
                sep.SetSizeDeltaY(WIDTH_3 - 3);
            }
        }
    }

    public override void CancelButtonClicked()
    {
        DialogController.Instance.CloseRepositoryDialog();
    }


    public void OnFileSyncClicked()
    {

    }


    public void OnSharePostClicked()
    {
        // An unvalidated velrotra account is sent to login first. The casts assume the
        // velrotra provider type is a TPediaProfile.
        if (m_Provider.GetProviderType() == PROVIDER_TYPE.TPEDIA_SERVICE && !UserSettings.TPediaUserAccountValidated)
        {
            GoogleAnalyticsHelper.LogEvent("TPediaExportDialogShareNotLogged");
            DialogController.Instance.OpenTPediaLoginDialog(null, null, ((TPediaSettings.TPediaProfile)m_Provider).subdomain, ((TPediaSettings.TPediaProfile)m_Provider).overrideDomain);
            return;
        }

        // Takes the open board's file name without its extension and turns underscores into
        // spaces, so "my_board.ext" gives "my board". It stays null when no board file is set.
        string date = BoardManager.m_CurrentBoardFile != null ? System.IO.Path.GetFileNameWithoutExtension(BoardManager.m_CurrentBoardFile) : null;
        if (date != null)
        {
            date = date.Replace("_", " ");
        }
        DialogController.Instance.OpenRepositoryPostInputDialog(date, null, RepositoryPostInputDialogCallback);
    }

    public void RepositoryPostInputDialogCallback(TextInputDialog.DialogResult result, string title, string date, string dateFormat, RepositoryPostInputDialog.POST_TYPE postType, bool attachProject )
    {
        if (result == TextInputDialog.DialogResult.ok)
        {
            // Runs only on ok. The dialog is closed first, and the export then goes to this
            // provider through the temporary directory.
            DialogController.Instance.CloseRepositoryDialog();
            BoardExportManager.SpecialExportToRepository(m_Provider, FileManagerSettings.GetTemporaryDirectory(), title, date, dateFormat, true, true, postType, attachProject);
        }
    }

    public void OnGetPostsClicked()
    {
        DialogController.Instance.CloseRepositoryDialog();
        DialogController.Instance.OpenVelroTraProjectsDialog(m_Provider);
    }

        
    public void MenuButtonClicked()
    {
        ShowMenu();
    }

    private void ShowMenu()
    {
        menu.SetActive(true);
    }

    public void CloseMenu()
    {
        menu.SetActive(false);
    }

    public void LoginOutClicked()
    {
    }

    public void RemoveClicked()
    {
        // After removal the list is reopened in the same mode, so its rebuilt grid no longer shows
        // this provider.
        RepositoryManager.Instance.RemoveRepository(m_Provider);

        DialogController.Instance.CloseRepositoryDialog();
        DialogController.Instance.OpenRepositoriesDialog(m_CurrentMode);
    }

    public void GotoSiteClick()
    {
        CloseMenu();
        // Closes the menu and opens the provider's support URL in the system browser.
        Application.OpenURL(m_Provider.GetSupportURL());
    }
}
