/*
 * Keeps a static, saved list of TPedia server profiles, stored as JSON in profiles.tpedia under
 * the application settings path. Load tries the encrypted file, then plain text, then builds a
 * fresh list holding only the default profile. It also refreshes the default profile's signal and
 * post-server fields from RemoteSettings, marks the selected profile as current and starts a
 * server request. That request's probability decides whether the default profile offers sharing.
 * Each profile resolves URLs and credentials from its own value, then its default_ value, then
 * UserSettings. Adding, removing, resetting and a new probability all save at once. Load must run
 * before anything reads profilesContainer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Integration.API;
using UnityEngine;
using UnityEngine.Networking;

public class TPediaSettings {
    public static bool isTpediaAvailable = true;
    /// <summary>
    /// True only while Save runs; it is reset even when serialising or writing fails, because Save
    /// catches its own exceptions.
    /// </summary>
    public static bool isSaving = false;

    private const string SETTINGS_FILENAME = "profiles.tpedia";

    /// <summary>
    /// Null until Load or CreateDefaulList assigns it; nearly every static member below
    /// dereferences it without a check.
    /// </summary>
    public static TPediaProfilesContainer profilesContainer;

    [Serializable]
    public class TPediaProfilesContainer {
        public List<TPediaProfile> profiles;
        public bool showTpediaOnShare;
        /// <summary>
        /// Remembers the last probability the server sent, so the same value does not trigger a new
        /// random roll on every load.
        /// </summary>
        public float lastTPediaOnShareProb;

        public TPediaProfilesContainer() {
            profiles = new List<TPediaProfile>();
        }
    }

    /// <summary>
    /// Built selected and marked as default, with each current field equal to its default_ field.
    /// The getters then return the current value, and UpdateSignal and UpdateFTP can overwrite both
    /// together.
    /// </summary>
    public class TPediaDefaultProfile : TPediaProfile {
        public TPediaDefaultProfile() {
            selected = true;
            isDefault = true;
            name = "VelroTra.example";
            default_post_server_url = "203.0.113.10/walker/eden";
            post_server_url = default_post_server_url;
            default_signal_server_url = "https://velrotra.example/signal.php";
            signal_server_url = default_signal_server_url;
            default_projects_database_server_address = "https://velrotra.example/wp-json/wp/v2/hubs";
            projects_database_server_address = default_projects_database_server_address;
            default_ftp_account = "FTP_ACCOUNT_PLACEHOLDER";
            ftp_account = default_ftp_account;
            default_ftp_password = "FTP_PASSWORD_PLACEHOLDER";
            ftp_password = default_ftp_password;
            tpedia_email_account = null;
            tpedia_oauth_token = null;
            default_tpedia_validate_token_url = null;
            tpedia_validate_token_url = default_tpedia_validate_token_url;
        }

        /// <summary>
        /// Returns true when the default signal URL was changed, so Load knows to save. A value
        /// under the remote key tpedia_signal wins. Without one, the URL is forced to a fixed
        /// value. The comparison ignores case, so a difference in case only counts as unchanged.
        /// Both the default and the current field are overwritten, so an edited signal URL on the
        /// default profile is replaced whenever a change is detected.
        /// </summary>
        public static bool UpdateSignal(TPediaProfile profileDefault) {
            bool profileModified = false;
            string remoteSignalUrl = RemoteSettings.GetString("tpedia_signal", null);
            if (remoteSignalUrl != null) {
                if (!profileDefault.default_signal_server_url.Equals(remoteSignalUrl, StringComparison.OrdinalIgnoreCase)) {
                    profileModified = true;
                    profileDefault.default_signal_server_url = remoteSignalUrl;
                    profileDefault.signal_server_url = profileDefault.default_signal_server_url;

                    UnityEngine.Debug.Log("TPedia Signal Updated from Remote");
                }
            }
            else {
                if (!profileDefault.default_signal_server_url.Equals("https://velrotra.example/signal_v2.php", StringComparison.OrdinalIgnoreCase)) {
                    profileModified = true;
                    profileDefault.default_signal_server_url = "https://velrotra.example/signal_v2.php";
                    profileDefault.signal_server_url = profileDefault.default_signal_server_url;
                }
            }

            UnityEngine.Debug.Log("Signal updated:" + profileModified);
            return profileModified;
        }

        public static bool UpdateFTP(TPediaProfile profileDefault) {
            bool profileModified = false;
            string remotePostUrl = RemoteSettings.GetString("tpedia_ftp", null);
            if (remotePostUrl != null) {
                // A remote tpedia_ftp value replaces only the post URL; the account and password
                // stay as stored.
                if (!profileDefault.default_post_server_url.Equals(remotePostUrl, StringComparison.OrdinalIgnoreCase)) {
                    profileModified = true;
                    profileDefault.default_post_server_url = remotePostUrl;
                    profileDefault.post_server_url = profileDefault.default_post_server_url;
                    UnityEngine.Debug.Log("TPedia FTP Updated from remote");
                }
            }
            else {
                // Without a remote value, the stored account decides, not the URL. When the
                // account differs, the post URL, account and password are reset together. When the
                // account already matches, the stored post URL is kept even if it differs.
                if (!profileDefault.default_ftp_account.Equals("FTP_ACCOUNT_PLACEHOLDER")) {
                    profileModified = true;
                    profileDefault.default_post_server_url = "203.0.113.11/walker/eden";
                    profileDefault.post_server_url = profileDefault.default_post_server_url;
                    profileDefault.default_ftp_account = "FTP_ACCOUNT_PLACEHOLDER";
                    profileDefault.ftp_account = profileDefault.default_ftp_account;
                    profileDefault.default_ftp_password = "FTP_PASSWORD_PLACEHOLDER";
                    profileDefault.ftp_password = profileDefault.default_ftp_password;
                }
            }

            UnityEngine.Debug.Log("FTP updated:" + profileModified);
            return profileModified;
        }
    }

    [Serializable]
    public class TPediaProfile : ITaxonomyProvider, IPostsProvider, IRepositoryProvider {
        public bool selected = false;
        public bool isDefault = false;

        public string name;
        public string subdomain;
        public string overrideDomain;
        public string default_post_server_url;
        public string post_server_url;
        public string default_signal_server_url;
        public string signal_server_url;
        public string default_projects_database_server_address;
        public string projects_database_server_address;
        public string default_ftp_account;
        public string ftp_account;
        public string default_ftp_password;
        public string ftp_password;
        public string tpedia_email_account;
        public string tpedia_oauth_token;
        public string default_tpedia_validate_token_url;
        public string tpedia_validate_token_url;

        public string GetUserAccount() {
            return UserSettings.TPediaUserAccount;
        }

        public string GetPostURL() {
            // An empty string counts as unset, the same as null, at both levels before the
            // fallback to UserSettings.
            if (string.IsNullOrEmpty(post_server_url)) {
                if (string.IsNullOrEmpty(default_post_server_url)) {
                    return UserSettings.TPediaServerAddress;
                }
                else {
                    return default_post_server_url;
                }
            }
            else {
                return post_server_url;
            }
        }

        public string GetSignalServerURL() {
            if (string.IsNullOrEmpty(signal_server_url)) {
                if (string.IsNullOrEmpty(default_signal_server_url)) {
                    return UserSettings.TPediaServerSignal;
                }
                else {
                    return default_signal_server_url;
                }
            }
            else {
                return signal_server_url;
            }
        }

        /// <summary>
        /// overrideDomain is returned exactly as stored, so it needs its own scheme. A subdomain is
        /// placed under the fixed domain, which is also the last resort.
        /// </summary>
        string GetDomain() {
            if (!string.IsNullOrEmpty(overrideDomain))
                return overrideDomain;
            if (!string.IsNullOrEmpty(subdomain))
                return "https://" + subdomain + ".velrotra.example";
            return "https://velrotra.example";
        }

        public string GetSupportURL() {
            return GetDomain();
        }

        public string GetReminderURL() {
            return GetDomain() + "/wp-login.php";
        }

        public string GetProjectsURL(bool community = false) {
            // Priority runs: explicit projects address, its default, a host-based URL when
            // overrideDomain or subdomain is set, then UserSettings.TPediaProjectsURL.
            string url = !string.IsNullOrEmpty(projects_database_server_address) ? projects_database_server_address
                : !string.IsNullOrEmpty(default_projects_database_server_address) ? default_projects_database_server_address
                : !string.IsNullOrEmpty(overrideDomain) ?  "https://" + GetHost() + "/wp-json/wp/v2/hubs"
                : !string.IsNullOrEmpty(subdomain) ? "https://" + GetHost() + "/wp-json/wp/v2/hubs"
                : UserSettings.TPediaProjectsURL;

            if (community) {
                // Replace changes every occurrence of "hubs" in the URL, including any inside the
                // host or path.
                url = url.Replace("hubs", "comhubs");
            }

            return url;
        }

        public string GetHost() {
            string host = "";
            if (!string.IsNullOrEmpty(overrideDomain)) {
                try {
                    host = new Uri(overrideDomain).Host;
                } catch {
                    // ignore
                }
            }
            if (projects_database_server_address != null) {
                try {
                    host = new Uri(projects_database_server_address).Host;
                } catch {
                    // ignore
                }
            }

            return host;
        }

        public string GetFTPAccount() {
            // Same fallback order as GetPostURL: current, default, then the UserSettings login.
            if (string.IsNullOrEmpty(ftp_account)) {
                if (string.IsNullOrEmpty(default_ftp_account)) {
                    return UserSettings.TPediaServerFTPLogin;
                }
                else {
                    return default_ftp_account;
                }
            }
            else {
                return ftp_account;
            }
        }

        public string GetFTPPwd() {
            if (string.IsNullOrEmpty(ftp_password)) {
                if (string.IsNullOrEmpty(default_ftp_password)) {
                    return UserSettings.TPediaServerFTPPWD;
                }
                else {
                    return default_ftp_password;
                }
            }
            else {
                return ftp_password;
            }
        }

        /// <summary>
        /// A host from GetHost comes first; otherwise the URL is built from the subdomain or the
        /// fixed domain. The query asks for up to 100 entries per page.
        /// </summary>
        public string GetTaxonomiesRootURL() {
            string host = GetHost();
            if (!string.IsNullOrEmpty(host)) {
                return "https://"+host+"/wp-json/wp/v2/taxonomies?per_page=100";
            }

            return !string.IsNullOrEmpty(subdomain)
                ? "https://" + subdomain + ".velrotra.example/wp-json/wp/v2/taxonomies?per_page=100"
                : "https://velrotra.example/wp-json/wp/v2/taxonomies?per_page=100";
        }

        public string GetSavePostProjectFilePath() {
            return FileManagerSettings.GetVelroTraFolder();
        }

        /// <summary>
        /// Each profile gets its own cache folder under the app folder, created on first use.
        /// overrideDomain and subdomain are tested for null, not for empty. So an empty
        /// overrideDomain still selects the GetHost branch.
        /// </summary>
        public string GetLocalPath() {
            string path = FileManagerSettings.GetVelroTraFolder();
            if (overrideDomain != null) {
                path += GetHost() + "/";
            }
            else if (subdomain != null) {
                path += subdomain + "/";
            }
            else {
                path += "/";
            }

            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            return path;
        }

        public string GetTaxonomyURL(string slug) {
            string host = GetHost();
            if (!string.IsNullOrEmpty(host)) {
                return "https://" + host + "/wp-json/wp/v2/" + slug + "?per_page=100";
            }

            return !string.IsNullOrEmpty(subdomain)
                ? "https://" + subdomain + ".velrotra.example/wp-json/wp/v2/" + slug + "?per_page=100"
                : "https://velrotra.example/wp-json/wp/v2/" + slug + "?per_page=100";
        }

        public void Debug() {
            return;
        }

        public string GetTaxonomyCachePath() {
            return GetLocalPath() + "taxonomies.json";
        }

        /// <summary>
        /// The default profile and any profile without a subdomain or overrideDomain share the id
        /// "."; otherwise overrideDomain takes precedence over subdomain.
        /// </summary>
        public string GetTaxonomyCacheId() {
            return isDefault
                ? "."
                : overrideDomain != null
                    ? overrideDomain
                    : string.IsNullOrEmpty(subdomain) ? "." : subdomain;
        }

        public bool isDefaultProfile() {
            return isDefault;
        }

        public string GetPostsCachePath() {
            return GetLocalPath() + "posts.json";
        }

        public IPostsRepository GetGeneralPostsRepository() {
            // A new repository object is created on every call and holds this profile.
            return new TPediaPostsRepository(this);
        }

        public string GetName() {
            return isDefault ? "VelroTra" : name;
        }

        public PROVIDER_TYPE GetProviderType() {
            return PROVIDER_TYPE.VELROTRA;
        }

        public SERVICES GetProviderServices() {
            // The default profile offers sharing only while showTpediaOnShare is set; any other
            // profile always offers download and share. The services are combined as bit flags.
            return isDefault
                ? (TPediaSettings.profilesContainer.showTpediaOnShare
                    ? SERVICES.DOWNLOAD_POST | SERVICES.SHARE_POST
                    : SERVICES.DOWNLOAD_POST)
                : SERVICES.DOWNLOAD_POST | SERVICES.SHARE_POST;
        }
    }

    public static TPediaProfile currentSelected {
        get {
            return m_currentSelected;
        }
        // Clearing the old profile's flag keeps at most one profile selected through this
        // property. When the taxonomy manager exists and has nothing for the new profile, a fetch
        // starts; its empty callback means the result is not awaited here.
        set {
            if (m_currentSelected != null) {
                m_currentSelected.selected = false;
            }
            m_currentSelected = value;
            m_currentSelected.selected = true;

            if (BoardManager.m_TaxonomyManager != null
                && !BoardManager.m_TaxonomyManager.IsTaxonomiesForProfileAvailable(m_currentSelected)) {
                BoardManager.m_TaxonomyManager.GetTaxonomiesForProfile(m_currentSelected,  (bool success, LoadedTaxonomyCollection taxonomies) => {
                }, true, false);
            }
        }
    }

    private static TPediaProfile m_currentSelected;

    /// <summary>
    /// Plain concatenation, so the application settings path must already end with a separator.
    /// </summary>
    static string TPediaSettingsPath {
        get { return FileManagerSettings.GetApplicationSettingsPath() + SETTINGS_FILENAME; }
    }

    public static void RemoveProfile(TPediaProfile profile) {
        // The default profile can never be removed. Removal does not change currentSelected, so a
        // removed selected profile stays current until another is assigned.
        if (!profile.isDefault) {
            try {
                profilesContainer.profiles.Remove(profile);
                Save();
            } catch {
                //ignore
            }
        }
    }

    public static void Reset() {
        // Only showTpediaOnShare survives the rebuild; lastTPediaOnShareProb goes back to 0, so
        // the next server probability always counts as new.
        bool showTPediaOnShare = profilesContainer.showTpediaOnShare;
        CreateDefaulList();
        profilesContainer.showTpediaOnShare = showTPediaOnShare;
        Save();
    }

    public static IEnumerator GetTPediaEnabledOnShareFromServer() {
        // Posts the user's email and platform SKU and reads a single number from the reply. Any
        // failure leaves the stored share setting as it was.
        const string tPediaSkuUri = "https://www.solnevan.example/support/tpedia_remote_enabled.php";
        var email = UserSettings.UserAccount;
        var sku = LicenseManager.GetPlatformSku();

        var form = new WWWForm();
        form.AddField("email", email);
        form.AddField("sku", sku);

        var www = UnityWebRequest.Post(tPediaSkuUri, form);
        www.chunkedTransfer = false;

        #pragma warning disable 612
        // Counts down about three seconds of frame time while the request is not done, then gives
        // up.
        float timeCounter = 3f;
        bool timeout = false;
        yield return www.Send();
        #pragma warning restore 612
        
        while (!www.isDone) {
            timeCounter -= Time.deltaTime;
            if (timeCounter < 0f) {
                timeout = true;
                break;
            }
            yield return 0;
        }

        // A network error or timeout ends the coroutine quietly. HTTP error codes are not checked,
        // so an error body goes to float.Parse and is only logged.
        if (www.isNetworkError || timeout) {
            yield break;
        } else {
            if (www.downloadHandler != null && www.downloadHandler.text != null && !string.IsNullOrEmpty(www.downloadHandler.text)) {
                try {
                    // The body must be a plain number in invariant format, such as "0.25". A roll
                    // happens only when the value differs from the last one or is 0, and only
                    // while sharing is off or the value is 0. So sharing, once on, stays on until
                    // the server sends 0. With a last value of 0.25 and sharing off, another 0.25
                    // changes nothing, while 0.5 rolls again.
                    var prob = float.Parse(www.downloadHandler.text, CultureInfo.InvariantCulture);
                    if (prob != profilesContainer.lastTPediaOnShareProb
                        || prob == 0f) {
                        if (!profilesContainer.showTpediaOnShare
                            || prob == 0f) {
                            ApplyNewTPediaProb(prob);
                        }
                    }
                }
                catch (Exception ex) {
                    Debug.Log(ex.Message);
                }
            }
        }
    }

    static void ApplyNewTPediaProb(float prob = 0f) {
        // Random.Range with floats can return both ends, and the test is <=. So 1 always turns
        // sharing on, and 0 turns it on only when the roll is exactly 0.
        var rnd = UnityEngine.Random.Range(0f, 1f);
        profilesContainer.showTpediaOnShare = rnd <= prob;
        profilesContainer.lastTPediaOnShareProb = prob;

        // Only turning sharing on logs an event with the account and notifies Main; the result is
        // saved either way.
        if (profilesContainer.showTpediaOnShare) {
            GoogleAnalyticsHelper.LogEvent("TPediaUserAuthorized" + (UserSettings.UserAccount != null ? UserSettings.UserAccount : ""));
            Main.Instance.HandleRemoteUpdate();
        }
            
        Save();
    }

    /// <summary>
    /// The encrypted read is tried first; any exception retries once as plain text, and a second
    /// failure builds a fresh default list without saving it.
    /// </summary>
    public static void Load(bool encrypted = true) {
        Stream fileStream = null;
        bool profileModified = false;
        try {
            if (File.Exists(TPediaSettingsPath)) {
                if (encrypted) {
                    string content = CryptUtils.ReadJsonLocal(TPediaSettingsPath, true);
                    profilesContainer = JsonUtility.FromJson<TPediaProfilesContainer>(content);
                }
                else {
                    string content = File.ReadAllText(TPediaSettingsPath);
                    profilesContainer = JsonUtility.FromJson<TPediaProfilesContainer>(content);
                }

                // A null result is turned into an exception, so it takes the same fallback as a
                // read or parse error.
                if (profilesContainer == null) {
                    throw new Exception("Invalid Json");
                }

                // The loop stops at the first selected profile. A default profile listed after it
                // gets no remote update on this load; for example, [custom (selected), default]
                // leaves the default untouched.
                foreach (TPediaProfile profile in profilesContainer.profiles) {
                    if (profile.isDefault) {
                        profileModified = TPediaDefaultProfile.UpdateSignal(profile);
                        profileModified = TPediaDefaultProfile.UpdateFTP(profile) || profileModified;
                    }
                    if (profile.selected) {
                        currentSelected = profile;
                        break;
                    }
                }
            } else {
                // With no file at all, the default list is written straight away.
                CreateDefaulList(true);
            }
        }
        catch (Exception ex) {
            LogUtils.Log("Failed to load tpedia settings: " + ex.Message, false);
            if (fileStream != null) {
                try {
                    fileStream.Close();
                }
                catch {
                    // ignore
                }
            }

            if (encrypted) {
                Load(false);
            }
            else {
                CreateDefaulList();
            }
            // Returning here skips both Save and the server request in this call. A successful
            // nested Load(false) has already run them; the fresh default list runs neither.
            return;
        }

        if (profileModified) {
            Save();
        }

        // Each successful load starts a server check, which needs Main.Instance to exist.
        Main.Instance.StartCoroutine(GetTPediaEnabledOnShareFromServer());
    }

    public static void Save() {
        isSaving = true;
        try {
            string json = JsonUtility.ToJson(profilesContainer);
            // Writing is always encrypted, so a file read as plain text is stored encrypted the
            // next time Save runs.
            CryptUtils.WriteJsonLocal(TPediaSettingsPath, json, true);
        }
        catch (Exception ex) {
            LogUtils.Log("Failed to save tpedia settings: " + ex.Message, false);
        }
        isSaving = false;
    }

    /// <summary>
    /// Reads one profile and returns it without adding it to the container; the caller passes it to
    /// AddProfile. A profile without a name, a missing file or two failed reads gives null.
    /// </summary>
    public static TPediaProfile AddProfileFromFile(string path, bool encrypted = true) {
        string json = "";
        try {
            if (File.Exists(path)) {
                if (encrypted)
                    json = CryptUtils.ReadJsonLocal(path, true);
                else
                    json = File.ReadAllText(path);

                TPediaProfile profile = JsonUtility.FromJson<TPediaProfile>(json);
                if (profile != null && profile.name != null) {
                    return profile;
                }
                return null;
            }
            return null;
        }
        catch (Exception ex) {
            LogUtils.Log("Failed to load tpedia profile: " + ex.Message, false);
            if (encrypted) {
                return AddProfileFromFile(path, false);
            }
            return null;
        }
    }

    public static void AddProfile(TPediaProfile profile) {
        // No duplicate check: adding the same profile twice lists it twice.
        profilesContainer.profiles.Add(profile);
        Save();
    }

    private static void CreateDefaulList(bool save = false) {
        // Replaces the whole container. Assigning currentSelected then marks the new default
        // profile selected and may start a taxonomy fetch.
        profilesContainer = new TPediaProfilesContainer();
        profilesContainer.profiles.Add(new TPediaDefaultProfile() {
            tpedia_email_account = UserSettings.TPediaUserAccount
        });
        currentSelected = profilesContainer.profiles[0];
        if (save)
            Save();
    }

    public static TPediaProfile GetDefaultTpediaProfile() {
        // Returns the first profile marked as default, or null when the list has none.
        foreach (TPediaProfile profile in profilesContainer.profiles) {
            if (profile.isDefault)
                return profile;
        }
        return null;
    }

    public static void UpdateDefaultTpediaProfile(bool saveAfter) {
        bool isModified = false;
        TPediaProfile profileDefault = GetDefaultTpediaProfile();
        if (profileDefault == null)
            return;

        // Remote keys end with the current sport's number; a sport value of 2 reads
        // "tpediaprojectsurl2". A remote value that differs from the current projects address
        // overwrites both the default and the current field.
        string value = RemoteSettings.GetString("tpediaprojectsurl" + ((int)BoardManager.m_CurrentSport), "https://velrotra.example/wp-json/wp/v2/hubs");
        if (value != null) {
            if (!value.Equals(profileDefault.projects_database_server_address)) {
                isModified = true;
                profileDefault.default_projects_database_server_address = value;
                profileDefault.projects_database_server_address = value;
            }
        }

        value = RemoteSettings.GetString("tpediasuburl" + ((int)BoardManager.m_CurrentSport), "");
        if (value != null) {
            // Compared with Equals, so an empty remote subdomain replaces a null one and counts as
            // a change.
            if (!value.Equals(profileDefault.subdomain)) {
                isModified = true;
                profileDefault.subdomain = value;
            }
        }

        if (isModified) {
            // Any change refreshes taxonomies for the default profile even when saveAfter is
            // false, so the in-memory profile and the saved file can differ until the next Save.
            BoardManager.m_TaxonomyManager.RefreshTaxonomiesForProfile(profileDefault, null, true);
        }

        if (isModified && saveAfter) {
            Save();
        }
    }
}
