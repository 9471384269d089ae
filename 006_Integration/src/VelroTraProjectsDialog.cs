/*
 * Shows a paged, filterable grid of downloadable projects for one repository provider and opens or
 * downloads the project a user picks. OnEnable, Refresh or picking another profile starts
 * InitializeProjectList. That coroutine fetches the list from a JSON file, paged hub posts or
 * paged repository posts, falling back to an encrypted cache, and creates one item per new project
 * id. It then sizes the grid and sets isInitialized, which enables scroll-based view tracking.
 * Filter handlers store their value in public fields and ask every item to update its visibility.
 * Opening an item loads a local board or team file when one exists, otherwise it downloads into
 * the provider's save folder after a path check.
 */
using Integration.API;
using static Integration.API.InterfaceModels;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SetProvider must run before the dialog is enabled, because OnEnable reads repositoryProvider
/// straight away.
/// </summary>
public class VelroTraProjectsDialog: DefaultDialogController{

    #region Public Properties
    [System.Serializable]
    public class NewVelroTraProjectList{
        public List<NewVelroTraProject> data;
    }

    [System.Serializable]
    public class RawNewVelroTraProjectList {
        public List<Dictionary<string, object>> data;
    }

    /// <summary>
    /// Category id that GetGeneralCategory searches for.
    /// </summary>
    public const string ALL_CATEGORIES_ID = "all";
    /// <summary>
    /// Category id that GetCommunityCategory searches for, and under which it creates a category
    /// when none exists.
    /// </summary>
    public const string COMMUNITY_CATEGORIES_ID = "community";

    /// <summary>
    /// Profile picker, opened by ShowCombobox, reporting picks through ComboBoxClickCallback.
    /// </summary>
    public TextComboBox profilesCombobox;
    public UnityEngine.UI.Image profileComboboxbutton;
    /// <summary>
    /// Activated together with the combobox and hidden again in CloseCombobox.
    /// </summary>
    public GameObject comboBoxClickBlocker;
    public Text profileText;

    private RawNewVelroTraProjectList rawJsonParse;

    public const string JSON_URL = "https://downloads.example/velrotra/velrotra_projects.json";
    /// <summary>
    /// Page size for post requests. A page with fewer results than this ends paging, so 120 posts
    /// arrive as 50, 50 and 20 over three requests.
    /// </summary>
    public const int PROJECTS_PER_PAGE = 50;

    public Image filterButton;

    public Text title;
    public GameObject projectItemPrefab;

    public Image progressBar;

    /// <summary>
    /// Grid that parents every project item; ResizeProjectsScrollview sets its height.
    /// </summary>
    private GridLayoutGroup projectsScroll;

    /// <summary>
    /// One entry per created item, kept unique by project id through HasProjectId, and destroyed in
    /// ClearProjectsList and ClearButtonClicked.
    /// </summary>
    private List<VelroTraProjectItem> projectItems = new List<VelroTraProjectItem>();

    // Dropdowns
    private CategoriesDropdown categoriesDropdown;
    private DatesDropdown datesDropdown;

    private Camera guiCamera;

    [HideInInspector]
    public VelroTraProjects velroTraProjects;

    public NewVelroTraProjectList tpediaWPHubProjects;

    [Header("Filtering")]
    public string searchFilter = "";
    public Category categoryFilter;
    public bool downloadedOnlyFitler;
    /// <summary>
    /// DateTime.MinValue stands for all time; the other choices are a moment relative to now.
    /// </summary>
    public DateTime dateFilter;

    /// <summary>
    /// Taxonomies exactly as the user chose them in the taxonomies dialog; null once filters are
    /// reset.
    /// </summary>
    public List<Taxonomy> taxonomyFilter;
    /// <summary>
    /// Flattened ids of the chosen taxonomies plus all their descendants, built by
    /// AddTaxonomiesFromChildren.
    /// </summary>
    public List<int> resultingTaxonomyFilter;
    /// <summary>
    /// Becomes true only at the end of InitializeProjectList. OnScroll and ComboBoxClickCallback do
    /// nothing while it is false.
    /// </summary>
    private bool isInitialized = false;
    /// <summary>
    /// Set when a page request fails and cleared when a new fetch starts; while true, OnEnable and
    /// InitializeProjectList fetch again.
    /// </summary>
    private bool errorWP;
    
    private Integration.API.IRepositoryProvider repositoryProvider;
    /// <summary>
    /// Provider that was active before the last SetProvider; OnEnable compares the two to decide
    /// whether the list must be rebuilt.
    /// </summary>
    private Integration.API.IRepositoryProvider previousProvider;

    /// <summary>
    /// Active profile. It is set from the provider only for SUPA providers, and OnEnable falls back
    /// to TPediaSettings.currentSelected when it is unset.
    /// </summary>
    private TPediaSettings.TPediaProfile currentTpediaProfile;

    /// <summary>
    /// World corners of the viewport in Unity's order (bottom-left, top-left, top-right,
    /// bottom-right). Only the y of the first two is read.
    /// </summary>
    private Vector3[] scrollviewCorners = new Vector3[4];
    public RectTransform scrollViewport;

    /// <summary>
    /// The child lookups pass true so they also find components on inactive objects.
    /// </summary>
    private void Awake(){
        guiCamera = GameObject.Find("Gui Camera").GetComponent<Camera>();
        GetComponent<Canvas>().worldCamera = guiCamera;

        projectsScroll = GetComponentInChildren<GridLayoutGroup>(true);
        categoriesDropdown = GetComponentInChildren<CategoriesDropdown>(true);
        datesDropdown = GetComponentInChildren<DatesDropdown>(true);
    }

    public void SetProvider(IRepositoryProvider provider)
    {
        // The old provider is kept so that OnEnable can detect a change.
        previousProvider = repositoryProvider;
        repositoryProvider = provider;
        if (provider.GetProviderType() == PROVIDER_TYPE.SUPA) {
            // A SUPA provider is itself a TPediaProfile, so the same object also becomes the
            // current profile.
            currentTpediaProfile = (TPediaSettings.TPediaProfile)provider;
        }
    }

    public void ShowCombobox()
    {
        comboBoxClickBlocker.SetActive(true);
        profilesCombobox.gameObject.SetActive(true);
        profilesCombobox.SetCallback(ComboBoxClickCallback);
    }
    public void CloseCombobox()
    {
        profilesCombobox.gameObject.SetActive(false);
        comboBoxClickBlocker.SetActive(false);
    }

    private void InitializeProfilesComboBox()
    {
        int numberOfProfiles = 0;
        profilesCombobox.ClearComboBox();
        List <TPediaSettings.TPediaProfile> list = TPediaSettings.profilesContainer.profiles;
        for (int i = 0; i < list.Count; i++)
        {
            profilesCombobox.AddObjectToComboBox(list[i], list[i].name, 20);
            if (currentTpediaProfile == null)
            {
                if (list[i] == TPediaSettings.currentSelected)
                {
                    profileText.text = list[i].name;
                }   
            }
            else if (currentTpediaProfile == list[i])
            {
                profileText.text = list[i].name;
            }
            numberOfProfiles++;
        }
        profileComboboxbutton.gameObject.SetActive(numberOfProfiles > 1);
    }

    /// <summary>
    /// Ignored until the list has finished loading. A reload starts only when a different profile
    /// is picked, and the combobox closes in every case.
    /// </summary>
    public void ComboBoxClickCallback(object value, string itemText)
    {
        if (!isInitialized)
        {
            return;
        }
        //This means that we have picked another profile
        if (value is TPediaSettings.TPediaProfile && ((TPediaSettings.TPediaProfile)value) != currentTpediaProfile)
        {
            if (projectItems != null)
            {
                // A profile change drops all items and taxonomy filters, and puts the filter
                // button back to its neutral color.
                ClearProjectsList();
                taxonomyFilter = null;
                resultingTaxonomyFilter = null;
                filterButton.color = Color.white;
            }

            currentTpediaProfile = (TPediaSettings.TPediaProfile) value;
            // The picked profile also becomes the provider that later downloads use.
            repositoryProvider = (IRepositoryProvider) value;
            StartCoroutine(InitializeProjectList());
            profileText.text = currentTpediaProfile.name;
            // Taxonomy filtering is offered only for profiles that are not the default.
            filterButton.gameObject.SetActive(!repositoryProvider.isDefaultProfile());            
        }

        CloseCombobox();
    }
    public void Refresh() {
        // Sets isInitialized to false before the reload, so scroll events are ignored until
        // InitializeProjectList finishes again.
        isInitialized = false;
        ClearProjectsList();
        taxonomyFilter = null;
        resultingTaxonomyFilter = null;
        filterButton.color = Color.white;
        StartCoroutine(InitializeProjectList());
    }

    void OnEnable(){
        title.text = DravatiaText.VELROTRA_PROJECTS_LABEL + " - " + repositoryProvider.GetName();
        if (currentTpediaProfile == null)
        {
            currentTpediaProfile = TPediaSettings.currentSelected;
        }
        // Switching provider discards the old items and forces a full reload below.
        if (repositoryProvider != previousProvider)
        {
            if (projectItems != null)
            {
                ClearProjectsList();
                taxonomyFilter = null;
                resultingTaxonomyFilter = null;
                filterButton.color = Color.white;
            }
            isInitialized = false;
        }
        filterButton.gameObject.SetActive(!repositoryProvider.isDefaultProfile());
        // Reloads when nothing is loaded yet or the last fetch failed.
        if (!isInitialized || errorWP) {
            StartCoroutine(InitializeProjectList());
        }

        // When the list is already loaded, only download states are refreshed, because files may
        // have changed while the dialog was hidden.
        if(isInitialized)
            UpdateButtonsLabels();
        GoogleAnalyticsHelper.LogEvent("VelroTraDialogOpen");
    }

    /// <summary>
    /// Walks the tree depth-first and adds children before their parent, skipping ids already
    /// present. For A(1) with children B(2) and C(3), the list becomes 2, 3, 1.
    /// </summary>
    private void AddTaxonomiesFromChildren(Taxonomy t, List<int> taxonomies)
    {
        if (t.children != null)
        {
            foreach(Taxonomy child in t.children)
            {
                AddTaxonomiesFromChildren(child, taxonomies);
            }
        }
        if (!taxonomies.Contains(t.id))
            taxonomies.Add(t.id);
    }

    public void FilterClicked()
    {
        Debug.Log("Filter Clickded");
        // Passes the current selection so the taxonomies dialog starts with it checked. The
        // confirm callback rebuilds both filter lists, and the cancel callback leaves them
        // unchanged.
        DialogController.Instance.OpenTaxonomiesDialog(taxonomyFilter != null ? taxonomyFilter.ToArray() : null, (selectedTaxonomies) =>
        {
            taxonomyFilter = new List<Taxonomy>(selectedTaxonomies);
            resultingTaxonomyFilter = new List<int>();
            foreach(Taxonomy t in taxonomyFilter)
            {
                AddTaxonomiesFromChildren(t, resultingTaxonomyFilter);
            }
            // Green marks an active taxonomy filter; white marks none.
            if (taxonomyFilter == null || taxonomyFilter.Count == 0)
                filterButton.color = Color.white;
            else
                filterButton.color = Color.green;
            UpdateProjectsVisibility();
        }, () =>
        {
            return;
        }, repositoryProvider, true);
    }

    public override void OkButtonClicked(){
      CloseDialog();
    }

    /// <summary>
    /// Resets the dialog to empty: dropdown entries, items and loaded categories are cleared, and
    /// the grid shrinks to zero rows.
    /// </summary>
    private void ClearProjectsList(){
        datesDropdown.Clear();
        categoriesDropdown.Clear();

        for (int i = 0; i < projectItems.Count; i++)
        {
            Destroy(projectItems[i].gameObject);
        }
        projectItems.Clear();
        isInitialized = false;

        // velroTraProjects is null until the first load, so it is checked before its categories
        // are cleared.
        if (velroTraProjects != null)
        {
            velroTraProjects.categories.Clear();
        }

        ResizeProjectsScrollview();
    }

    /// <summary>
    /// Deletes every file in the velrotra folder, then drops the items so the next opening
    /// reloads the list.
    /// </summary>
    public void ClearButtonClicked(){
        //delete all the files in the TP folder
        string[] files = Directory.GetFiles(FileManagerSettings.GetVelroTraFolder());
        // Directory.GetFiles returns only top-level files, so subfolders and their contents stay
        // on disk.
        foreach (string s in files)
        {
            File.Delete(s);
        }

        //reset the buttons
        for (int i = 0; i < projectItems.Count; i++)
        {
            Destroy(projectItems[i].gameObject);
        }
        projectItems.Clear();
        // Setting isInitialized to false makes the next OnEnable download the list again.
        isInitialized = false;

        CloseDialog();
    }

    /// <summary>
    /// Closing also clears ThumbDownloadManager, which InitializeProjectList initializes again on
    /// the next load.
    /// </summary>
    private void CloseDialog(){
        DialogController.Instance.CloseVelroTraProjectsDialog();
        ThumbDownloadManager.Clear();
    }

    public void ShowDownloadedOnlyClicked(bool value){
        downloadedOnlyFitler = value;
        UpdateProjectsVisibility();
    }

    public void SearchBarChanged(string value){
        searchFilter = value;
        UpdateProjectsVisibility();
    }

    public void CategoryFilterUpdated(Category category){
        categoryFilter = category;
        UpdateProjectsVisibility();
    }

    public void DateFilterUpdated(DatesDropdown.Dates date){
        // Dates values not listed here leave dateFilter unchanged, but visibility is still
        // updated.
        switch (date){
        case DatesDropdown.Dates.ALL_TIME:
            dateFilter = DateTime.MinValue;
            break;
        case DatesDropdown.Dates.LAST_MONTH:
            dateFilter = DateTime.Now.AddDays(-30);
            break;
        case DatesDropdown.Dates.LAST_WEEK:
            dateFilter = DateTime.Now.AddDays(-7);
            break;
        }

        UpdateProjectsVisibility();
    }

    public void OpenDropdown(VelroTraProjectsDropdown dropdown){
        dropdown.dropdownList.SetActive(true);
        // Moving the dropdown's parent to last sibling makes the UI draw it above the other
        // controls.
        dropdown.transform.parent.SetAsLastSibling();
    }

    public void CloseDropdowns(){
        datesDropdown.dropdownList.SetActive(false);
        categoriesDropdown.dropdownList.SetActive(false);
    }

    /// <summary>
    /// Visibility changes alter the number of active items, so the grid is resized right after.
    /// </summary>
    private void UpdateProjectsVisibility(){
        for (int i = 0; i < projectItems.Count; i++){
            projectItems[i].UpdateVisibility();
        }

        ResizeProjectsScrollview();
    }

    /// <summary>
    /// Refreshes every item's downloaded status, for example after a download finishes or the
    /// dialog is shown again.
    /// </summary>
    private void UpdateButtonsLabels(){
        for (int i = 0; i < projectItems.Count; i++)
        {
            projectItems[i].UpdateDownloadedStatus();
        }
    }

    /// <summary>
    /// Counts active items and sizes the grid for three columns. With 7 active items, cell height
    /// 200 and spacing 10, the height is ceil(7/3) = 3 rows × 210 = 630.
    /// </summary>
    private void ResizeProjectsScrollview(){
        int counter = 0;
      
        for (int i = 0; i < projectItems.Count; i++){
            if (projectItems[i].gameObject.activeSelf)
                counter++;
        }

        Vector2 newViewport = projectsScroll.GetComponent<RectTransform>().sizeDelta;

        newViewport.y = Mathf.CeilToInt(counter/3f) * (projectsScroll.cellSize.y + projectsScroll.spacing.y);

        projectsScroll.GetComponent<RectTransform>().sizeDelta = newViewport;

        // Forces layout so item positions are current before OnScroll compares their corners with
        // the viewport.
        Canvas.ForceUpdateCanvases();

        OnScroll();
    }

    /// <summary>
    /// Fires EnteredView or ExitedView only when an item's in-view state changes, not on every
    /// scroll event.
    /// </summary>
    public void OnScroll(){
        if (!isInitialized)
            return;

        for (int i = 0; i < projectItems.Count; i++){
            bool inside = IsProjectInsideRect(projectItems[i]);

            if (inside && !projectItems[i].isInView)
                projectItems[i].EnteredView();
            else if (!inside && projectItems[i].isInView)
                projectItems[i].ExitedView();
        }
    }

    /// <summary>
    /// Only vertical position is tested: an item counts as visible when its bottom edge or its top
    /// edge lies strictly between the viewport's bottom and top. An item taller than the viewport
    /// with both edges outside counts as not visible.
    /// </summary>
    private bool IsProjectInsideRect(VelroTraProjectItem item){
        Vector3[] corners = new Vector3[4];
        item.rect.GetWorldCorners(corners);

        if (scrollviewCorners[0].y < corners[0].y && corners[0].y < scrollviewCorners[1].y)
            return true;

        if (scrollviewCorners[0].y < corners[1].y && corners[1].y < scrollviewCorners[1].y)
            return true;

        return false;
    }

    public void OpenButtonClicked(VelroTraProjectItem projectItem){
        // All three paths share the provider's save prefix plus the project id, so a board file, a
        // team file or a download is looked for in that order.
        string projectPathWithoutExt = repositoryProvider.GetSavePostProjectFilePath() + projectItem.project.id;
        string projectPath = repositoryProvider.GetSavePostProjectFilePath() + projectItem.project.id + FileManagerSettings.SAVE_FILE_EXT;
        string teamPath = repositoryProvider.GetSavePostProjectFilePath() + projectItem.project.id + StoredTeamsManager.m_FileExportExt;

        if (File.Exists(projectPath))
        {
            // With unsaved edits, the item and path are stored in static fields and a confirmation
            // dialog decides in OpenProjectModifiedCallback.
            if (!BoardManager.m_CurrentFileEdited)
            {
                int mediaId = -1;
                // mediaId starts at -1 and -1 is also given to ParseInt, so a non-numeric id
                // yields -1.
                FileOpenManager.ParseInt(projectItem.project.id, out mediaId, -1);
                BoardManager.OpenBoardFile(projectPath, true, mediaId, projectItem.project.tpediaBundle);
                CloseDialog();
            }
            else
            {
                tempProjectItem = projectItem;
                tempPath = projectPath;
                DialogController.Instance.OpenConfirmationDialog(ConfirmationDialog.DialogType.cancel, DravatiaText.Confirmation.SAVE_CHANGES_NEW_PROJECT_TEXT, OpenProjectModifiedCallback);
            }
        }
        else if (File.Exists(teamPath))
        {
            CloseDialog();
			// Team files are loaded asynchronously after the dialog has already closed.
			StoredTeamsManager.LoadFileAsync(teamPath, true, true, false);
        }
        else{

            LicenseManager.FEATURE_LOCKED_RESULT locked = LicenseManager.isFeatureLocked(LicenseManager.LIMITED_FEATURES.TPEDIA);
            // The license lock blocks downloads only for the default profile; other profiles
            // always download.
            if (locked != LicenseManager.FEATURE_LOCKED_RESULT.NONE && repositoryProvider.isDefaultProfile())
            {
                Demo.ShowFeatureLockedMessage(locked, null);
            }
            else {
                // The event name holds the item's title with spaces turned into underscores and
                // then URL-escaped.
                GoogleAnalyticsHelper.LogEvent("VelroTraDownload" + WWW.EscapeURL(projectItem.nameText.text.Replace(" ", "_")));
                StartCoroutine(DownloadProject(projectItem, projectPathWithoutExt));
            }
        }

    }

    /// <summary>
    /// These are static, so the pending project is shared by every dialog instance until the next
    /// confirmation overwrites it.
    /// </summary>
    private static VelroTraProjectItem tempProjectItem;
    private static string tempPath;

    public void OpenProjectModifiedCallback(ConfirmationDialog.DialogResult dialogResult)
    {
        // "Yes" only starts Save As and does not open the pending project here; "no" opens it and
        // drops the edits; any other result does nothing.
        if (dialogResult == ConfirmationDialog.DialogResult.yes)
        {
            UIMaster.Instance.menuButtons.SaveAsButtonClicked();
        }
        else if (dialogResult == ConfirmationDialog.DialogResult.no)
        {
            int mediaId = -1;
            FileOpenManager.ParseInt(tempProjectItem.project.id, out mediaId, -1);
            BoardManager.OpenBoardFile(tempPath, true, mediaId, tempProjectItem.project.tpediaBundle);
            CloseDialog();
        }
    }

    /// <summary>
    /// Order matters: fetch the list, create items, wait for layout, capture the viewport corners,
    /// initialize thumbnails and dropdowns, then mark the dialog initialized and run the first
    /// visibility check.
    /// </summary>
    private IEnumerator InitializeProjectList(){

        // For the default profile the JSON list loads first. isInitialized is still false
        // afterwards, so the provider fetch below also runs and may replace its categories.
        if (!isInitialized && currentTpediaProfile.isDefaultProfile())
        {
            yield return StartCoroutine(DownloadProjectsList());
        }

        if(!isInitialized || errorWP)
        {
            if (repositoryProvider.GetProviderType() == PROVIDER_TYPE.SUPA)
            {
                yield return StartCoroutine(DownloadTpediaHubsProjectsList());
            }
            else
            {
                yield return StartCoroutine(DownloadProjectsListFromRepository((RepositoryInstance)repositoryProvider));
            }
        }

        // Null here means nothing could be loaded, so the dialog stays uninitialized and a later
        // OnEnable tries again.
        if (velroTraProjects == null) {
            Debug.Log("Error loading projects list");
            yield break;
        }

        //load each project button
        for (int c = 0; c < velroTraProjects.categories.Count; c++){
            for (int i = 0; i < velroTraProjects.categories[c].projects.Count; i++){

                if (!HasProjectId(velroTraProjects.categories[c].projects[i].id)){
                    CreateProjectButton(velroTraProjects.categories[c].projects[i]);
                }
            }
        }

        // The viewport has zero width until the UI has laid out, so the coroutine waits frame by
        // frame before reading its corners.
        while (scrollViewport.rect.width == 0)
            yield return 0;

        scrollViewport.GetWorldCorners(scrollviewCorners);
        ResizeProjectsScrollview();

        ThumbDownloadManager.Initialize();
        categoriesDropdown.Initialize();
        datesDropdown.Initialize();

        // Waiting for the end of the frame lets the items settle in the grid before the first
        // OnScroll.
        yield return new WaitForEndOfFrame();
        isInitialized = true;
        OnScroll();
        if (repositoryProvider.GetProviderType() == PROVIDER_TYPE.SUPA)
        {
            // Community posts load after the main list is usable and add more items as they
            // arrive.
            StartCoroutine(DownloadCommunityPosts());
        }
    }

    IEnumerator DownloadCommunityPosts()
    {
        // Only profiles flagged isDefault fetch community posts; any others skip the call.
        if (currentTpediaProfile.isDefault)
        {
            yield return StartCoroutine(DownloadTpediaHubsProjectsList(true));

            // Creates the community category and its dropdown entry on first use.
            Category community = GetCommunityCategory();

            for (int i = 0; i < community.projects.Count; i++)
            {
                if (!HasProjectId(community.projects[i].id))
                {
                    CreateProjectButton(community.projects[i]);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when no category has the "all" id.
    /// </summary>
    public Category GetGeneralCategory()
    {
        for (int i = 0; i < velroTraProjects.categories.Count; i++)
        {
            if (velroTraProjects.categories[i].id == ALL_CATEGORIES_ID)
                return velroTraProjects.categories[i];
        }

        return null;
    }

    public Category GetCommunityCategory()
    {
        for (int i = 0; i < velroTraProjects.categories.Count; i++)
        {
            if (velroTraProjects.categories[i].id == COMMUNITY_CATEGORIES_ID)
                return velroTraProjects.categories[i];
        }

        // The category is created on demand and added to the dropdown at once, so later calls find
        // and return the same instance.
        velroTraProjects.categories.Add(Category.CreateCommunityCategory());
        categoriesDropdown.AddItem(velroTraProjects.categories[velroTraProjects.categories.Count - 1]);

        return velroTraProjects.categories[velroTraProjects.categories.Count - 1];
    }

    /// <summary>
    /// Linear scan over all items, so building n items costs on the order of n² comparisons.
    /// </summary>
    private bool HasProjectId(string id){

        for (int i = 0; i < projectItems.Count; i++){
            if (projectItems[i].project.id == id){
                return true;
            }
        }

        return false;
    }

    private void CreateProjectButton(Project project){
        // REST providers skip the extension check, so all of their projects get an item.
        if (VelroTraProjectItem.Validxtension(project) || repositoryProvider.GetProviderType() == PROVIDER_TYPE.REST)
        {
            GameObject go = Instantiate<GameObject>(projectItemPrefab);

            VelroTraProjectItem item = go.GetComponent<VelroTraProjectItem>();
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position under the grid.
            go.transform.SetParent(projectsScroll.transform, false);
            item.SetProject(project, repositoryProvider);
            item.projectsDialog = this;
            projectItems.Add(go.GetComponent<VelroTraProjectItem>());
        }
    }

    private IEnumerator DownloadProjectsList(){
        string path = FileManagerSettings.GetVelroTraFolder();
        path += "velrotra_projects.json";

        string fileContent = "";


        WWW www = new WWW(JSON_URL);

        progressBar.gameObject.SetActive(true);
        // Polls every frame and feeds the download progress into the bar.
        while (www.progress < 1 || !www.isDone){
            progressBar.fillAmount = www.progress;
            yield return 0;
        }
        progressBar.gameObject.SetActive(false);

        // On a download error the cached copy is used when one exists.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Error downloading .json.");
            if (File.Exists(path))
            {
                Debug.Log("Loading .json from cache");
                fileContent = File.ReadAllText(path);
            }

        }
        else
        {
            Debug.Log("Json downloaded");
            fileContent = www.text;
        }

        // The cache file is rewritten with whichever content was chosen, so a successful download
        // refreshes it.
        File.WriteAllText(path, fileContent);

        velroTraProjects = JsonUtility.FromJson<VelroTraProjects>(fileContent);
    }

    /// <summary>
    /// JsonUtility cannot serialize a bare list at the top level, so the categories are wrapped in
    /// this object.
    /// </summary>
    [System.Serializable]
    private class CacheObject
    {
        public List<Category> categories;
    }

    /// <summary>
    /// Failures are swallowed: the cache is optional and only used when a later fetch fails on its
    /// first page.
    /// </summary>
    private void SaveListToCache(IPostsProvider provider, List<Category> allCategoriesAndProjects)
    {
        CacheObject saveCache = new CacheObject();
        saveCache.categories = allCategoriesAndProjects;
        try
        {
            string cache = JsonUtility.ToJson(saveCache);
            CryptUtils.WriteJsonLocal(provider.GetPostsCachePath(), cache, true);
        }
        catch { }
    }

    /// <summary>
    /// Returns null when the file is missing, cannot be read or does not parse.
    /// </summary>
    private List<Category> LoadListFromCache(IPostsProvider provider)
    {
        string path = provider.GetPostsCachePath();
        string cache = null;
        List<Category> loadedCategories = null;

        if (File.Exists(path))
            cache = CryptUtils.ReadJsonLocal(path, true);

        if(cache != null)
        {
            try
            {
                CacheObject loadedCache = JsonUtility.FromJson<CacheObject>(cache);
                return loadedCache.categories;
            }
            catch { }
        }

        return loadedCategories;
    }

    /// <summary>
    /// Fetches pages until one is short, empty or failed. Each post goes into the "all" category in
    /// arrival order and into every known category it names. Known categories gather across pages
    /// in mapToCategory.
    /// </summary>
    private IEnumerator DownloadProjectsListFromRepository(RepositoryInstance repository)
    {
        int currentProjectIndex = 0;

        bool success = true;

        bool nextPage = true;
        int page = 1;

        if (velroTraProjects == null)
        {
            velroTraProjects = new VelroTraProjects();
        }
        else
        {
            // Existing categories are cleared up front, so a failed fetch leaves either the cached
            // list or only what this call collects.
            velroTraProjects.categories.Clear();
        }

        Dictionary<string, Category> mapToCategory = new Dictionary<string, Category>();
        Category all = Category.CreateDefaultCategory();
        mapToCategory.Add(all.id, all);

        errorWP = false;

        while (nextPage)
        {

            progressBar.gameObject.SetActive(true);
            progressBar.fillAmount = 1;
            // Yields one frame so the full progress bar appears before the request blocks the
            // coroutine.
            yield return 0;

            // The callback runs before the yield returns and sets success, errorWP and nextPage
            // for the loop to read.
            yield return repository.repositoryMethods.GetPosts(PROJECTS_PER_PAGE, page, repository.sub_repository_id, (status, result, categories) =>
            {

                if (status.result != MethodResult.OK)
                {
                    success = false;
                    errorWP = true;
                    nextPage = false;
                    return;
                }

                //gets categories rom posts
                if (categories != null && categories.Count > 0)
                {
                    foreach (PostCategoryDefinition cat in categories)
                    {
                        Category repositoryCategory = Category.CreateCategoryFromRepository(cat);
                        if (!mapToCategory.ContainsKey(repositoryCategory.id))
                            mapToCategory.Add(repositoryCategory.id, repositoryCategory);
                    }
                }

                if (result != null && result.Count > 0)
                {
                    if (result.Count < PROJECTS_PER_PAGE)
                        nextPage = false;

                    foreach (SolneVanPost post in result)
                    {
                        Project newProject = post.ConvertToDefaultTPediaProject();
                        all.projects.Insert(currentProjectIndex++, newProject);
                        if (post.CategoriesIds != null)
                        {
                            foreach (string catId in post.CategoriesIds)
                            {
                                Category category;
                                // Category ids not announced by this or an earlier page find no
                                // entry and are ignored for that post.
                                mapToCategory.TryGetValue(catId, out category);
                                if (category != null)
                                {
                                    category.projects.Add(newProject);
                                }
                            }
                        }
                    }
                }
                else
                    nextPage = false;
            });

            // The page number advances only on success; a failure has already set nextPage to
            // false.
            if (success)
                page++;
        }

        progressBar.gameObject.SetActive(false);

        // page still 1 means the very first request failed, so the cache is used. A failure on a
        // later page keeps the partial result but does not save it.
        if (!success && page == 1)
        {
            List<Category> list = LoadListFromCache(repository);
            if (list != null)
            {
                velroTraProjects.categories = list;
            }
        }
        else
        {
            velroTraProjects.categories = new List<Category>(mapToCategory.Values);
            if (success)
                SaveListToCache(repository, velroTraProjects.categories);
        }
    }

    /// <summary>
    /// Works like DownloadProjectsListFromRepository but asks the profile's general posts
    /// repository. Categories are not cleared up front, and in community mode the results go into
    /// the community category instead of replacing the list.
    /// </summary>
    private IEnumerator DownloadTpediaHubsProjectsList(bool community = false)
    {
        int currentProjectIndex = 0;

        bool success = true;

        bool nextPage = true;
        int page = 1;

        if (velroTraProjects == null)
        {
            velroTraProjects = new VelroTraProjects();
        }

        IPostsRepository repository = currentTpediaProfile.GetGeneralPostsRepository();

        Dictionary<string, Category> mapToCategory = new Dictionary<string, Category>();
        Category all = Category.CreateDefaultCategory();
        mapToCategory.Add(all.id, all);

        errorWP = false;

        while (nextPage)
        {
            progressBar.gameObject.SetActive(true);
            progressBar.fillAmount = 1;
            yield return 0;

            // The community flag chooses the feed. Categories returned in community mode are
            // gathered but only the "all" projects are used below.
            yield return repository.GetPosts(PROJECTS_PER_PAGE, page, community, "" , (status, result, categories) =>
            {

                if (status.result != MethodResult.OK)
                {
                    success = false;
                    errorWP = true;
                    nextPage = false;
                    return;
                }

                //gets categories rom posts
                if (categories != null && categories.Count > 0)
                {
                    foreach(PostCategoryDefinition cat in categories)
                    {
                        Category repositoryCategory = Category.CreateCategoryFromRepository(cat);
                        if (!mapToCategory.ContainsKey(repositoryCategory.id))
                            mapToCategory.Add(repositoryCategory.id, repositoryCategory);
                    }
                }

                if (result != null && result.Count > 0)
                {
                    if (result.Count < PROJECTS_PER_PAGE)
                        nextPage = false;

                    foreach (SolneVanPost post in result)
                    {
                        Project newProject = post.ConvertToDefaultTPediaProject();
                        all.projects.Insert(currentProjectIndex++, newProject);
                        if (post.CategoriesIds != null)
                        {
                            foreach (string cat in post.CategoriesIds) {
                                Category category;
                                mapToCategory.TryGetValue(cat, out category);
                                if(category!= null)
                                {
                                    category.projects.Add(newProject);
                                }
                            }
                        }
                    }
                }
                else
                    nextPage = false;
            });
            
            if(success)
                page++;
        }

        progressBar.gameObject.SetActive(false);

        // Only the main list replaces velroTraProjects.categories and touches the cache.
        if (!community)
        {
            if (!success && page == 1)
            {
                List<Category> list = LoadListFromCache(repository);
                if (list != null)
                {
                    velroTraProjects.categories = list;
                }
            }
            else
            {
                velroTraProjects.categories = new List<Category>(mapToCategory.Values);
                if (success)
                    SaveListToCache(repository, velroTraProjects.categories);
            }
        }
        else
        {
            // Community posts are appended without a duplicate check; duplicate items are
            // prevented later by HasProjectId.
            Category communityCategory = GetCommunityCategory();
            foreach (Project communityProject in all.projects)
                communityCategory.projects.Add(communityProject);
        }
    }

    /// <summary>
    /// Downloads through the first language's URL when it has one; otherwise, only for REST
    /// providers, asks the repository for the file. The item's button is disabled and its bar shows
    /// progress during the transfer.
    /// </summary>
    private IEnumerator DownloadProject(VelroTraProjectItem projectItem, string pathWithoutExtension){
        
        GoogleAnalyticsHelper.LogEvent("VelroTraProjectDownload");

        projectItem.progressBar.fillAmount = 0;

        if (!String.IsNullOrEmpty(projectItem.project.languages[0].downloadUrl))
        {
            WWW www = new WWW(projectItem.project.languages[0].downloadUrl);

            // The extension is taken from the last '.' in the URL, so ".../board.tpb" saves as id
            // + ".tpb".
            string extension = projectItem.project.languages[0].downloadUrl.Substring(projectItem.project.languages[0].downloadUrl.LastIndexOf("."));

            string fullPath = pathWithoutExtension + extension;

            // The target must resolve inside the provider's save folder before any bytes are
            // written; otherwise the request is disposed and nothing is saved.
            if (!IsInsideSaveFolder(fullPath, repositoryProvider.GetSavePostProjectFilePath()))
            {
                Debug.Log("Invalid project file path.");
                www.Dispose();
                yield break;
            }

            projectItem.button.interactable = false;
            projectItem.button.gameObject.GetComponentInChildren<Text>().text = DravatiaText.Activities.WAIT;

            projectItem.progressBar.gameObject.SetActive(true);
            while (!www.isDone){
                projectItem.progressBar.fillAmount = www.progress;
                yield return 0;
            }
            projectItem.progressBar.gameObject.SetActive(false);

            // An error or an empty body leaves no file and re-enables the button, so the user can
            // try again.
            if (!string.IsNullOrEmpty(www.error) || www.bytes == null || www.bytes.Length == 0)
            {
                Debug.Log("Error downloading project.");
                projectItem.button.interactable = true;
                UpdateButtonsLabels();
                yield break;
            }

            File.WriteAllBytes(fullPath, www.bytes);
            projectItem.button.interactable = true;

            UpdateButtonsLabels();
        }

        else if (repositoryProvider.GetProviderType() == PROVIDER_TYPE.REST)
        {
            // The repository call reports progress through this object, and the loop below polls
            // it each frame.
            ProgressStatus progress = new ProgressStatus();
            var success = true;

            string fullPath = pathWithoutExtension + FileManagerSettings.SAVE_FILE_EXT;

            if (!IsInsideSaveFolder(fullPath, repositoryProvider.GetSavePostProjectFilePath()))
            {
                Debug.Log("Invalid project file path.");
                yield break;
            }

            projectItem.button.interactable = false;
            projectItem.button.gameObject.GetComponentInChildren<Text>().text = DravatiaText.Activities.WAIT;

            projectItem.progressBar.gameObject.SetActive(true);

            yield return 0;
            
            // The transfer runs as a coroutine on Main.Instance, and this coroutine only watches
            // progress.done.
            Main.Instance.StartCoroutine(((RepositoryInstance)repositoryProvider).repositoryMethods.DownloadPostProjectFile(projectItem.project.id, fullPath, ((RepositoryInstance)repositoryProvider).sub_repository_id, (result) =>
            {
                success = result.result == Integration.API.InterfaceModels.MethodResult.OK;
            }, progress));
            while (!progress.done) {
                projectItem.progressBar.fillAmount = progress.progress;
                yield return 0;
            }

            projectItem.progressBar.gameObject.SetActive(false);
            projectItem.button.interactable = true;

            UpdateButtonsLabels();
        }
    }

    /// <summary>
    /// Takes the directory part of the save prefix, resolves both paths to full form and requires a
    /// prefix match with a trailing separator, so "/a/tp" does not also admit "/a/tp2". For prefix
    /// "/a/tp/" a path "/a/tp/../x.tpb" resolves to "/a/x.tpb" and is rejected. The comparison is
    /// case-sensitive, and any exception counts as outside.
    /// </summary>
    private static bool IsInsideSaveFolder(string path, string savePathPrefix)
    {
        try
        {
            string folder = string.IsNullOrEmpty(savePathPrefix) ? null : Path.GetDirectoryName(savePathPrefix);
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseFolder, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Editor-only aid: red and green mark the viewport's bottom and top corners used by
    /// IsProjectInsideRect, and cyan marks each item.
    /// </summary>
    private void OnDrawGizmos(){
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(scrollviewCorners[0], 2);
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(scrollviewCorners[1], 2);
        Gizmos.color = Color.cyan;
        for (int i = 0; i < projectItems.Count; i++){
            Gizmos.DrawSphere(projectItems[i].transform.position, 2);
        }
    }

    private void OnReferenceTaxonomiesLoaded(bool success, LoadedTaxonomyCollection taxonomies)
    {
        if (success)
        {
            referenceTaxonomies = taxonomies;
        }
        else
        {
            referenceTaxonomies = null;
        }
    }

    private LoadedTaxonomyCollection referenceTaxonomies;
    private Dictionary<string, object> rawProject;
    private object ids;
    #endregion
}
