/*
 * Lists repository providers as a grid of buttons and lets the user add new ones from a file or a
 * URL. StartDialog stores the mode, and the mode decides whether LoadRefreshRespositoriesGrid asks
 * RepositoryManager for download providers, upload providers or all of them. The grid is cleared
 * and rebuilt from that list on each refresh. Providers from a velrotra profile import, a local
 * repository file or a downloaded profile are registered with RepositoryManager before the grid is
 * rebuilt. Clicking an item closes this dialog and, in GET or SHARE mode, opens the
 * single-repository dialog for that provider.
 */
using Integration.API;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/*
 *  Repositories dialog controller
 */ 

public class RepositoriesDialogController : DefaultDialogController
{
    public GameObject repositoriesGrid;
    public GameObject addMenu;
    public RepositoryInstanceItem repositoryInstancePrefab;
    public Sprite velroTraLogo;
    public Sprite velroTraLogoPressed;
    public Sprite repositoryLogo;
    public Sprite repositoryLogoPressed;

    public GameObject fromFileButton;

    /// <summary>
    /// DOWNLOAD has the same value as GET, so every switch on MODE treats the two alike.
    /// </summary>
    public enum MODE { GET, SHARE, SETTINGS, DOWNLOAD = GET };
    /// <summary>
    /// Set by StartDialog and read by the grid refresh and by click handling.
    /// </summary>
    MODE m_CurrentMode;

    public void Initialize()
    {
    }

    public override void CancelButtonClicked()
    {
        // The items are cleared before the dialog is closed, so a later start begins with an empty
        // grid.
        ClearGrid();
        DialogController.Instance.CloseRepositoriesDialog();
    }


    public void StartDialog( MODE a_Mode )
    {
        fromFileButton.SetActive(true);

        m_CurrentMode = a_Mode;

        CloseAddMenu();
        
        LoadRefreshRespositoriesGrid();
    }

    void LoadRefreshRespositoriesGrid()
    {
        List<IRepositoryProvider> list;
        // SETTINGS, and any value not listed, shows every provider.
        switch( m_CurrentMode )
        {
            case MODE.GET:
                list = RepositoryManager.Instance.GetDownloadPostProviders();
                break;
            case MODE.SHARE:
                list = RepositoryManager.Instance.GetUploadPostProviders();
                break;
            default:
                list = RepositoryManager.Instance.GetAllRepositoryProviders();
                break;
        }

        ClearGrid();
        
        foreach (IRepositoryProvider provider in list)
        {
            InstantiateRepositoryPrefab(provider);
        }
    }



    public void AddButtonClicked()
    {
        ShowAddMenu();
    }

    private void ShowAddMenu()
    {
        addMenu.SetActive(true);
    }
    public void CloseAddMenu()
    {
        addMenu.SetActive(false);
    }

    public void AddFromFile()
    {
        CloseAddMenu();

        // The projects path is converted to backslash separators before it goes to the file
        // dialog. The chosen file is delivered to the static import delegate on
        // FileDialogListener, not to this instance.
        FileManagerSettings.ShowSaveDialogInterface(
            FileManagerSettings.GetApplicationProjectsPath().Replace("/", "\\"), FileManagerSettings.TPEDIA_PROFILE_FILE_EXT, FileManagerSettings.REPOSITORY_PROFILE_FILE_FILTER, false,
            FileDialogListener.ImportRepositoryFileDelegateStatic);
    }

    /// <summary>
    /// Dispatches on the file extension. Velrotra profiles go through the export dialog's
    /// import and login flow. Repository profiles are read locally and parsed as JSON. Any other
    /// extension, or a null path, is ignored with no message.
    /// </summary>
    public void ImportFile(string path)
    {
        if ( path != null && path.EndsWith(FileManagerSettings.TPEDIA_PROFILE_FILE_EXT))
        {
            DialogController.Instance.tpediaExportDialog.ImportFile(path, TPediaProfileImportCallback);
        }
        else if (path != null && path.EndsWith(FileManagerSettings.REPOSITORY_PROFILE_FILE_EXT))
        {
            // A null result from the local read counts as an invalid profile.
            string jsonString = CryptUtils.ReadJsonLocal(path);

            if (jsonString != null)
            {
                try
                {
                    // A deserialization exception shows the invalid-profile message. A null result
                    // is dropped with no message.
                    RepositoryInstance profile = JsonConvert.DeserializeObject<RepositoryInstance>(jsonString);
                    if (profile != null)
                    {
                        string UID = profile.uniqueId.ToString();
                        AddRepositoryCallback(profile);
                    }
                }
                catch
                {
                    RepositoryUtils.ShowErrorMessage(DravatiaText.Repositories.INVALID_PROFILE);
                    return;
                }
            }
            else
            {
                RepositoryUtils.ShowErrorMessage(DravatiaText.Repositories.INVALID_PROFILE);
            }
        }
    }

    private void TPediaProfileImportCallback(IRepositoryProvider provider, bool hasLoggedIn)
    {
        // The provider is added only when it is non-null and the login succeeded.
        if (provider != null & hasLoggedIn)
        {
            AddRepositoryCallback(provider);
        }
    }

    public void AddFromURL()
    {
        CloseAddMenu();

        DialogController.Instance.OpenTextInputDialog(DravatiaText.Repositories.ENTER_URL, "", true, UrlEnterCallback);
    }

    public void UrlEnterCallback(TextInputDialog.DialogResult result, string inputString)
    {
        if (result == TextInputDialog.DialogResult.ok)
        {
            // Runs the download on Main.Instance's coroutine runner, with the typed text used as
            // the URL.
            Main.Instance.StartCoroutine(DownloadProfile(inputString));
        }
    }

    IEnumerator DownloadProfile(string path)
    {
        // Tracks whether the activity indicator is still showing, so that the check after the
        // request hides it on the one path that does not: a 200 response whose body decrypts to
        // null.
        bool activityShown = true;
        BoardManager.ShowActivity(true, DravatiaText.Activities.WAIT, false);

        // The using block disposes the request when the coroutine reaches the end or leaves
        // through yield break.
        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(path))
        {
            yield return www.SendWebRequest();

            // Network and HTTP errors both show the same connect-to-server message.
            if (www.isNetworkError || www.isHttpError)
            {
                BoardManager.ShowActivity(false);
                activityShown = false;
                RepositoryUtils.ShowErrorMessage(DravatiaText.SubscriptionLabels.ERROR_CONNECT_TO_SERVER);
            }
            else
            {
                long responseCode = www.responseCode;

                // Only 200 bodies are parsed. Any other code that was not flagged as an error is
                // passed to the code-specific error message.
                if (responseCode == 200)
                {
                    string jsonString = CryptUtils.ReadCrypto(www.downloadHandler.data, true);

                    if (jsonString != null)
                    {
                        // First tries the body as a velrotra profile. If that parse throws,
                        // it falls through and tries a repository profile. The invalid-profile
                        // message is shown only when both attempts fail.
                        try
                        {
                            // This Newtonsoft call is only a strict check, and its result is
                            // discarded. With MissingMemberHandling.Error, JSON that has a
                            // property the velrotra profile type lacks throws here and moves on to
                            // the repository attempt. JsonUtility then builds the profile that is
                            // used.
                            JsonConvert.DeserializeObject<TPediaSettings.TPediaProfile>(jsonString, new JsonSerializerSettings { MissingMemberHandling = MissingMemberHandling.Error });
                            TPediaSettings.TPediaProfile profile = JsonUtility.FromJson<TPediaSettings.TPediaProfile>(jsonString);
                            BoardManager.ShowActivity(false);
                            activityShown = false;
                            DialogController.Instance.tpediaExportDialog.ImportProfile( profile, TPediaProfileImportCallback);
                            yield break;
                        }
                        catch
                        {
                        }

                        try
                        {
                            RepositoryInstance profile = JsonUtility.FromJson<RepositoryInstance>(jsonString);

                            // Adds the profile the same way AddRepositoryCallback does: it
                            // registers it with the manager and then rebuilds the grid.
                            RepositoryManager.Instance.AddRepository(profile );
                            BoardManager.ShowActivity(false);
                            activityShown = false;
                            LoadRefreshRespositoriesGrid();
                            yield break;
                        }
                        catch
                        {
                        }

                        BoardManager.ShowActivity(false);
                        activityShown = false;
                        RepositoryUtils.ShowErrorMessage(DravatiaText.Repositories.INVALID_PROFILE);
                    }
                }
                else
                {
                    BoardManager.ShowActivity(false);
                    activityShown = false;
                    RepositoryUtils.ShowErrorMessageForCode((int)responseCode, null);
                }
            }
        }

        if (activityShown)
        {
            BoardManager.ShowActivity(false);
        }
    }

    public void AddManual()
    {
        CloseAddMenu();
    }

    private void ClearGrid()
    {
        // Destroy is deferred to the end of the frame, so the destroyed items still sit under the
        // grid for the rest of this frame, next to any items added right after.
        for (int i = repositoriesGrid.transform.childCount - 1; i >= 0; --i)
        {
            Object.Destroy(repositoriesGrid.transform.GetChild(i).gameObject);
        }
    }

    RepositoryInstanceItem InstantiateRepositoryPrefab(IRepositoryProvider provider)
    {
        RepositoryInstanceItem repositoryInstance = Instantiate(repositoryInstancePrefab);
        repositoryInstance.label.text = provider.GetName();
        // Velrotra service providers get their own logo and pressed sprite; every other
        // provider type uses the generic repository sprites.
        repositoryInstance.logo.sprite = provider.GetProviderType() == PROVIDER_TYPE.TPEDIA_SERVICE ? velroTraLogo : repositoryLogo;
        repositoryInstance.buttonRef.buttonPressed = provider.GetProviderType() == PROVIDER_TYPE.TPEDIA_SERVICE ? velroTraLogoPressed : repositoryLogoPressed;
        // worldPositionStays false makes the item take the grid's layout space instead of keeping
        // its world position.
        repositoryInstance.transform.SetParent(repositoriesGrid.transform, false);
        // Links the item's click to OnRepositoryClicked with this provider.
        repositoryInstance.Initialize(provider, OnRepositoryClicked);

        return repositoryInstance;
    }

    public void OnRepositoryClicked(IRepositoryProvider provider)
    {
        // The dialog is closed and the grid cleared before the mode is checked, so in SETTINGS
        // mode a click only closes the list.
        DialogController.Instance.CloseRepositoriesDialog();
        ClearGrid();
        switch (m_CurrentMode)
        {
            case MODE.GET:
                {
                    DialogController.Instance.CloseRepositoriesDialog();
                    DialogController.Instance.OpenRepositoryDialog(provider, m_CurrentMode);
                    break;
                }
            case MODE.SHARE:
                {
                    DialogController.Instance.CloseRepositoriesDialog();
                    DialogController.Instance.OpenRepositoryDialog(provider, m_CurrentMode);
                    break;
                }
            case MODE.SETTINGS:
                break;
        }
    }

    /// <summary>
    /// Called after a successful import. It registers the provider and rebuilds the grid, so the
    /// new item appears in the current mode's list if it qualifies.
    /// </summary>
    public void AddRepositoryCallback(IRepositoryProvider a_Provider)
    {
        RepositoryManager.Instance.AddRepository(a_Provider);
        LoadRefreshRespositoriesGrid();
    }
}
