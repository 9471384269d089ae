/*
 * Loads taxonomy trees (id, text id, parent link, tag, description, depth) and hands them out per
 * taxonomy provider. A bundled CSV resource fills defaultTaxonomies, which is reloaded whenever
 * the current language index changes. Other providers are served from an in-memory cache keyed by
 * provider cache id. On a cache miss they are read from a local JSON file, and if that also fails
 * they are downloaded, either as repository filters or as a two-level web taxonomy. Every loader
 * builds the id map, the text-id map and the root list, then calls processTaxonomyTree to link
 * parents, children and depths. Download results arrive through
 * DownloadTaxonomyDefinitionCallback.
 */
using Integration.API;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;


public class TaxonomyManager
{
	/// <summary>
	/// Callback for every asynchronous lookup; on failure the collection passed is null.
	/// </summary>
	public delegate void DownloadTaxonomyDefinitionCallback(bool success, LoadedTaxonomyCollection taxonomies);

    /// <summary>
    /// Language index that defaultTaxonomies was last loaded for; RefreshIfNecessary compares it
    /// with the current one.
    /// </summary>
    private int loadedLanguage;

    /// <summary>
    /// Collection served to the default profile when the current sport is Sport.DEFAULT;
    /// LoadFromCSV replaces its maps only after a fully successful parse.
    /// </summary>
    public LoadedTaxonomyCollection defaultTaxonomies = new LoadedTaxonomyCollection();

    /// <summary>
    /// Cache of non-default collections, keyed by provider cache id, or by subdomain ("." when
    /// empty) for web profiles; each load replaces the existing entry under its key.
    /// </summary>
    public Dictionary<string, LoadedTaxonomyCollection> taxonomiesForTpedia = new Dictionary<string, LoadedTaxonomyCollection>();

    public TaxonomyManager()
	{;
		LoadTaxonomies();
	}

    public void RefreshIfNecessary()
    {
        // A language switch is the only trigger for reloading the bundled list; otherwise the
        // already loaded collection stays in place.
        if(loadedLanguage != DravatiaManager.GetCurrentLanguageIndex())
            LoadTaxonomies();
    }

    void LoadTaxonomies()
    {
        
        try
        {
			// The language is recorded before loading, so a failed load is not retried until the
			// language changes again.
			loadedLanguage = DravatiaManager.GetCurrentLanguageIndex();

			// If the resource is missing, Json is null and the next line throws; the catch below
			// logs it and leaves defaultTaxonomies as it was.
			TextAsset Json = Resources.Load<TextAsset>(DravatiaText.FILE_DEFINES.TAXONOMY_LIST_FILE);
		
			MemoryStream stream = new MemoryStream(Json.bytes);
			stream.Seek(0, SeekOrigin.Begin);

            // The first CSV line is a header, so it is skipped.
            if (!LoadFromCSV(new StreamReader(stream, System.Text.Encoding.UTF8), true))
            {
                Debug.LogError("Error reading taxonomies file!");
            }
		}
		catch
        {
			Debug.Log("Failed to open taxonomies");
		}

	}

	/// <summary>
	/// Resolves ids against the provider's collection and keeps the ids it cannot find. For
	/// example, ids [3, 8] with only 3 known return [taxonomy 3], and indexesFromOtherProfiles is
	/// [8]. When the provider has no collection, both the return value and the out array are null.
	/// A null index array gives an empty list and an empty out array.
	/// </summary>
	public List<Taxonomy> ConvertTaxonomyIndexesToTaxonomyList(IRepositoryProvider provider, int[] taxonomiesIndexes, out int[] indexesFromOtherProfiles)
	{
        List<int> missingTaxonomies = new List<int>();

        LoadedTaxonomyCollection taxonomies = GetSyncTaxonomiesFromProvider(provider);

		if (taxonomies != null)
		{
			List<Taxonomy> list = new List<Taxonomy>();
			if (taxonomiesIndexes != null)
			{
				for (int i = 0; i < taxonomiesIndexes.Length; i++)
				{
                    if (taxonomies.m_MapIdToTaxonomy.ContainsKey(taxonomiesIndexes[i]))
                        list.Add(taxonomies.m_MapIdToTaxonomy[taxonomiesIndexes[i]]);
                    else
                        missingTaxonomies.Add(taxonomiesIndexes[i]);
				}
			}
            indexesFromOtherProfiles = missingTaxonomies.ToArray();
			return list;
		}

        indexesFromOtherProfiles = null;
		return null;
	}

	public int[] ConvertTaxonomyListToTaxonomyIndexes(List<Taxonomy> taxonomiesList)
	{
		if (taxonomiesList == null || taxonomiesList.Count == 0)
		{
			return null;
		}
		// Returns the ids in ascending order, keeping duplicates: taxonomies with ids 5, 2, 9 give
		// [2, 5, 9]. A null or empty list gives null rather than an empty array.
		return taxonomiesList.Select((Taxonomy t) => t.id).ToList<int>().OrderBy((int t) => t).ToArray<int>();
	}


	/// <summary>
	/// Parses a comma-separated id list. int.TryParse tolerates surrounding spaces, so "3, x,7"
	/// gives [3, 7], with "x" logged and dropped. A null or empty string gives null, while ","
	/// gives an empty array after two errors are logged.
	/// </summary>
	public int[] ParseTaxonomyIndexesString(string taxonomies)
	{
		if (string.IsNullOrEmpty(taxonomies))
		{
			return null;
		}
		string[] vals = taxonomies.Split(new char[]
		{
			','
		});
		List<int> resultList = new List<int>();
		for (int i = 0; i < vals.Length; i++)
		{
			int val = 0;
			if (int.TryParse(vals[i], out val))
			{
				resultList.Add(val);
			}
			else
			{
				Debug.LogError("Unable to parse taxonomy: " + vals[i]);
			}
		}
		return resultList.ToArray();
	}

    /// <summary>
    /// Each line is "id;textId;parentTextId;tag[;description]". Every line is validated on its own,
    /// and bad lines are dropped. The collected maps only become the default collection if reading
    /// and tree processing both succeed. The reader is always closed.
    /// </summary>
    public bool LoadFromCSV(StreamReader inputStream, bool ignoreFirstLine)
    {
        Dictionary<int, Taxonomy> taxonomiesMap = new Dictionary<int, Taxonomy>();
        Dictionary<string, Taxonomy> taxonomiesMapByTextId = new Dictionary<string, Taxonomy>();
        List<Taxonomy> rootElements = new List<Taxonomy>();

        bool success = true;
        bool needFlush = false;

        try
        {
            if (ignoreFirstLine)
                needFlush = inputStream.ReadLine() == null;

            while (!needFlush)
            {
                string input = inputStream.ReadLine();

                if (input == null)
                    break;

                try
                {
                    string[] vals = input.Split(';');

                    // Fewer than four fields, a non-numeric id or a blank textId throws into the
                    // inner catch, so only that line is lost.
                    if (vals.Length < 4)
                        throw new System.Exception("Invalid line: " + input);

                    Taxonomy current = new Taxonomy();

                    if (!int.TryParse(vals[0], out current.id))
                        throw new System.Exception("Invalid id line: " + input);

                    current.textId = vals[1];
                    if (current.textId.Trim().Length == 0)
                        throw new System.Exception("Invalid textId line: " + input);

                    current.parentTextId = vals[2];
                    // A blank parent text id marks a root.
                    if (current.parentTextId.Trim().Length == 0)
                        rootElements.Add(current);

                    current.tag = vals[3];

                    if (vals.Length > 4)
                        current.description = vals[4];

                    // A repeated id or textId makes Add throw, and the inner catch absorbs it.
                    taxonomiesMap.Add(current.id, current);
                    taxonomiesMapByTextId.Add(current.textId, current);
                }
                catch
                {
                    // a line that cannot be parsed is skipped instead of failing the whole file
                }
            }
        }
        catch
        {
            // Only an I/O failure while reading lines reaches this point; the default collection
            // is then left untouched.
            success = false;
        }

        if (success)
            success = processTaxonomyTree(taxonomiesMapByTextId);

        if (success)
        {
            defaultTaxonomies.m_MapIdToTaxonomy = taxonomiesMap;
            defaultTaxonomies.m_MapNameIdToTaxonomy = taxonomiesMapByTextId;
            defaultTaxonomies.m_RootElements = rootElements;
        }

        try
        {
            inputStream.Close();
        }
        catch
        {
        }

        return success;
    }

    /// <summary>
    /// Synchronous lookup in three steps: the default collection for the default profile under
    /// Sport.DEFAULT, then the cache, then the local file. Null means none of these produced a
    /// collection. It never starts a download.
    /// </summary>
    public LoadedTaxonomyCollection GetSyncTaxonomiesFromProvider(ITaxonomyProvider provider)
    {
        if (provider.isDefaultProfile() && BoardManager.m_CurrentSport == Sport.DEFAULT)
        {
            return defaultTaxonomies;
        }
        else if (taxonomiesForTpedia.ContainsKey(provider.GetTaxonomyCacheId()))
        {
            return taxonomiesForTpedia[provider.GetTaxonomyCacheId()];
        }
        else
        {
            // On success this fills the cache under the provider's cache id, which the check below
            // then finds.
            GetTaxonomiesFromFile(provider.GetTaxonomyCachePath(), provider.GetTaxonomyCacheId(), null);
            if (taxonomiesForTpedia.ContainsKey(provider.GetTaxonomyCacheId()))
            {
                return taxonomiesForTpedia[provider.GetTaxonomyCacheId()];
            }
        }
        return null;
    }

    /// <summary>
    /// Same lookup order as GetSyncTaxonomiesFromProvider, but it falls back to a coroutine
    /// download. The callback can therefore run synchronously, from a cache hit or a file load, or
    /// later. When the file is missing and downloadIfNotFound is false, or the provider is neither
    /// a TPedia profile nor a RepositoryInstance, the callback is never called.
    /// </summary>
    public void GetTaxonomiesForProfile(ITaxonomyProvider provider, DownloadTaxonomyDefinitionCallback callback, bool downloadIfNotFound = true, bool silentMode = false)
    {
        if (provider.isDefaultProfile() && BoardManager.m_CurrentSport == Sport.DEFAULT)
        {
            callback(true, defaultTaxonomies);
        }
        else if (taxonomiesForTpedia.ContainsKey(provider.GetTaxonomyCacheId()))
        {
            callback(true, taxonomiesForTpedia[provider.GetTaxonomyCacheId()]);
        }
        else if (!GetTaxonomiesFromFile(provider.GetTaxonomyCachePath(), provider.GetTaxonomyCacheId(), callback) && downloadIfNotFound)
        {
            if (provider is TPediaSettings.TPediaProfile)
            {
                Main.Instance.StartCoroutine(DownloadTaxonomiesForProfile((TPediaSettings.TPediaProfile)provider, callback, silentMode));
            }
            else if (provider is RepositoryInstance)
            {
                Main.Instance.StartCoroutine(DownloadTaxonomiesFromRepository((RepositoryInstance)provider, callback, silentMode));
            }
        }
    }

    /// <summary>
    /// Like GetSyncTaxonomiesFromProvider, a true result from the file step also loads that file
    /// into the cache.
    /// </summary>
    public bool IsTaxonomiesForProfileAvailable(ITaxonomyProvider provider)
    {
        if (provider.isDefaultProfile() && BoardManager.m_CurrentSport == Sport.DEFAULT)
        {
            return true;
        }
        else if (taxonomiesForTpedia.ContainsKey(provider.GetTaxonomyCacheId()))
        {
            return true;
        }
        return GetTaxonomiesFromFile(provider.GetTaxonomyCachePath(), provider.GetTaxonomyCacheId(), null);
    }

    /// <summary>
    /// Reads a serialized taxonomy list, rebuilds the maps, the root list and the tree, then stores
    /// the result under profileId. It returns false when the file is missing or anything in the try
    /// block throws: a read or parse error, a repeated id or textId, or an exception from the
    /// callback. The callback is only called on success.
    /// </summary>
    public bool GetTaxonomiesFromFile(string path, string profileId, DownloadTaxonomyDefinitionCallback callback)
    {
        bool success = true;

        // Checks if the file exists
        if(File.Exists(path))
        {
            try
            {
                List<Taxonomy> tpediaTaxonomiesList = JsonConvert.DeserializeObject<List<Taxonomy>>(CryptUtils.ReadJsonLocal(path, true));

                LoadedTaxonomyCollection taxonomies = new LoadedTaxonomyCollection();
                taxonomies.m_MapIdToTaxonomy = new Dictionary<int, Taxonomy>();
                taxonomies.m_MapNameIdToTaxonomy = new Dictionary<string, Taxonomy>();
                taxonomies.m_RootElements = new List<Taxonomy>();

                foreach (Taxonomy t in tpediaTaxonomiesList)
                {
                    // Roots are the entries whose parentTextId is null or empty, since files
                    // written by the download methods store the parent link by text id.
                    if (string.IsNullOrEmpty(t.parentTextId))
                        taxonomies.m_RootElements.Add(t);
                    taxonomies.m_MapIdToTaxonomy.Add(t.id, t);
                    taxonomies.m_MapNameIdToTaxonomy.Add(t.textId, t);
                }

                // The bool result is ignored here, so a collection is cached even if tree building
                // fails partway.
                processTaxonomyTree(taxonomies.m_MapNameIdToTaxonomy);

                
                if(taxonomiesForTpedia.ContainsKey(profileId))
                    taxonomiesForTpedia.Remove(profileId);


                taxonomiesForTpedia.Add(profileId, taxonomies);
                
                if (callback != null)
                    callback(true, taxonomies);
                
            }
            catch
            {
                return false;
            }
        }
        else
        {
            return false;
        }

        return success;
    }


    public void RefreshTaxonomiesForProfile(TPediaSettings.TPediaProfile profile, DownloadTaxonomyDefinitionCallback callback, bool silentMode = false)
    {
        Main.Instance.StartCoroutine(DownloadTaxonomiesForProfile(profile, callback, silentMode));
    }

    public void RefreshTaxonomiesForRepository(RepositoryInstance repository, DownloadTaxonomyDefinitionCallback callback, bool silentMode = false)
    {
        Main.Instance.StartCoroutine(DownloadTaxonomiesFromRepository(repository, callback, silentMode));
    }

    /// <summary>
    /// Maps repository filters onto taxonomies, using the numeric filter id as both id and text id
    /// so that parent links resolve by text id. For example, FilterId 12 with ParentId 4 becomes
    /// textId "12" and parentTextId "4", and ParentId -1 makes it a root. A repeated FilterId makes
    /// Add throw out of this method.
    /// </summary>
    LoadedTaxonomyCollection ConvertToCollectionFromTPFilter(List<SolneVanFilter> filters)
    {
        List<Taxonomy> listToConvert = new List<Taxonomy>();
        foreach (SolneVanFilter filter in filters)
        {
            Taxonomy taxonomy = new Taxonomy()
            {
                description = filter.Description,
                textId = filter.FilterId.ToString(),
                id = filter.FilterId,
                parentTextId = filter.ParentId == -1? null : filter.ParentId.ToString(),
                restBase = null,
                tag = filter.Description
            };

            listToConvert.Add(taxonomy);
        }

        LoadedTaxonomyCollection collection = new LoadedTaxonomyCollection();
        collection.m_MapIdToTaxonomy = new Dictionary<int, Taxonomy>();
        collection.m_MapNameIdToTaxonomy = new Dictionary<string, Taxonomy>();
        collection.m_RootElements = new List<Taxonomy>();

        foreach (Taxonomy item in listToConvert)
        {
            if (string.IsNullOrEmpty(item.parentTextId))
                collection.m_RootElements.Add(item);
            collection.m_MapIdToTaxonomy.Add(item.id, item);
            collection.m_MapNameIdToTaxonomy.Add(item.textId, item);
        }

        processTaxonomyTree(collection.m_MapNameIdToTaxonomy);

        return collection;
    }

    /// <summary>
    /// Fetches the repository's filters, turns them into a collection and writes it to
    /// taxonomies.json under the repository's local path, ignoring write errors. On success the
    /// callback gets the collection before the activity indicator is hidden. This path does not add
    /// the result to taxonomiesForTpedia.
    /// </summary>
    public IEnumerator DownloadTaxonomiesFromRepository(RepositoryInstance repository, DownloadTaxonomyDefinitionCallback callback, bool silentMode = false)
    {
        bool success = true;

        List<SolneVanFilter> resultFilters = null;

        if (!silentMode)
            BoardManager.ShowActivity(true, DravatiaText.Activities.LOADING);

        // The yield waits for the nested GetFilters coroutine to finish. Its lambda is what sets
        // resultFilters or success before the check below.
        yield return Main.Instance.StartCoroutine(repository.repositoryMethods.GetFilters(repository.sub_repository_id, (status, filters) =>
        {
            if (status.result == Integration.API.InterfaceModels.MethodResult.OK)
            {
                resultFilters = filters;
            }
            else
                success = false;
        }));

        if (success)
        {
            LoadedTaxonomyCollection resultCollection = ConvertToCollectionFromTPFilter(resultFilters);

            if (resultCollection != null)
            {
                try
                {
                    string taxLocation = repository.GetLocalPath() + "taxonomies.json";
                    // Only the taxonomy values are saved. GetTaxonomiesFromFile rebuilds the
                    // parent links and depths from parentTextId when it reads them back.
                    string jsonToSave = JsonConvert.SerializeObject(resultCollection.m_MapNameIdToTaxonomy.Values);
                    CryptUtils.WriteJsonLocal(taxLocation, jsonToSave, true);
                }
                catch
                {
                }

                callback(true, resultCollection);
            }
        }

        if (!silentMode)
            BoardManager.ShowActivity(false);

        if (!success && callback != null)
            callback(false, null);
    }

    /// <summary>
    /// Downloads in two stages. The root request lists the taxonomy heads, then one request per
    /// head that has a restBase fetches its terms. Heads and terms go into one collection, which is
    /// linked, cached under the subdomain (or "."), saved locally and passed to the callback. A
    /// failed HTTP request or a null root URL ends the coroutine at once with callback(false,
    /// null). A parse failure only clears success, so the loop keeps going but the result is
    /// finally discarded.
    /// </summary>
    public IEnumerator DownloadTaxonomiesForProfile(TPediaSettings.TPediaProfile profile, DownloadTaxonomyDefinitionCallback callback, bool silentMode = false)
    {
        bool success = true;

        if (!silentMode)
            BoardManager.ShowActivity(true, DravatiaText.Activities.LOADING);

        List<Taxonomy> taxonomyHeads = null;
        LoadedTaxonomyCollection resultCollection = new LoadedTaxonomyCollection();
        resultCollection.m_MapIdToTaxonomy = new Dictionary<int, Taxonomy>();
        resultCollection.m_MapNameIdToTaxonomy = new Dictionary<string, Taxonomy>();

        string taxUrl = profile.GetTaxonomiesRootURL();
        if(taxUrl == null)
        {
            BoardManager.ShowActivity(false);

            if (callback != null)
                callback(false, null);
            yield break;
        }

        UnityWebRequest www = UnityWebRequest.Get(taxUrl);
        AsyncOperation ao = www.SendWebRequest();

        // Polls the request every 0.1 seconds instead of yielding the operation itself.
        while (!ao.isDone)
            yield return new WaitForSeconds(0.1f);

        if (!string.IsNullOrEmpty(www.error))
        {
            BoardManager.ShowActivity(false);

            if (callback != null)
                callback(false, null);
            yield break;
        }

        
        try
        {
            taxonomyHeads = TaxonomyManager.ParseTPediaRootJSON(www.downloadHandler.text);
        }
        catch
        {
            success = false;
        }

        if (taxonomyHeads != null && success)
        {
            foreach (Taxonomy taxonomy in taxonomyHeads)
            {
                // A head without restBase has no term endpoint. It is left out of both maps,
                // though it is still listed in m_RootElements below.
                if (taxonomy.restBase != null)
                {
                    resultCollection.m_MapIdToTaxonomy.Add(taxonomy.id, taxonomy);
                    resultCollection.m_MapNameIdToTaxonomy.Add(taxonomy.textId, taxonomy);

                    taxUrl = profile.GetTaxonomyURL(taxonomy.restBase);
                    www = UnityWebRequest.Get(taxUrl);
                    ao = www.SendWebRequest();

                    while (!ao.isDone)
                        yield return new WaitForSeconds(0.1f);

                    if (!string.IsNullOrEmpty(www.error))
                    {
                        if (!silentMode)
                            BoardManager.ShowActivity(false);
                        if (callback != null)
                            callback(false, null);
                        yield break;
                    }

                    try
                    {
                        var resultList = TaxonomyManager.ParseTPediaTaxonomyJSON(taxonomy, www.downloadHandler.text);
                        foreach (var t in resultList)
                        {
                            // A term whose id or textId is already present, for example one
                            // appearing under two heads, is kept only the first time it is seen.
                            if (!resultCollection.m_MapIdToTaxonomy.ContainsKey(t.id) && !resultCollection.m_MapNameIdToTaxonomy.ContainsKey(t.textId))
                            {
                                resultCollection.m_MapIdToTaxonomy.Add(t.id, t);
                                resultCollection.m_MapNameIdToTaxonomy.Add(t.textId, t);
                            }
                        }
                    }
                    catch
                    {
                        success = false;
                    }
                }
            }
        }
        else
        {
            if (!silentMode)
                BoardManager.ShowActivity(false);
            if (callback != null)
                callback(false, null);
            yield break;
        }

        if (success)
        {
            // The tree is built before m_RootElements is set, because processTaxonomyTree works
            // only from the text-id map.
            processTaxonomyTree(resultCollection.m_MapNameIdToTaxonomy);

            if (taxonomiesForTpedia.ContainsKey(!string.IsNullOrEmpty(profile.subdomain) ? profile.subdomain : "."))
                taxonomiesForTpedia.Remove(!string.IsNullOrEmpty(profile.subdomain) ? profile.subdomain : ".");
            taxonomiesForTpedia.Add(!string.IsNullOrEmpty(profile.subdomain) ? profile.subdomain : ".", resultCollection);

            // Root elements are all parsed heads, including those without restBase.
            resultCollection.m_RootElements = taxonomyHeads;

            try
            {
                string taxLocation = profile.GetLocalPath() + "taxonomies.json";
                string jsonToSave = JsonConvert.SerializeObject(resultCollection.m_MapNameIdToTaxonomy.Values);
                CryptUtils.WriteJsonLocal(taxLocation, jsonToSave, true);
            }
            catch
            {
            }

            if (!silentMode)
                BoardManager.ShowActivity(false);

            if (callback != null)
                callback(true, resultCollection);
        }
        else
        {
            if (!silentMode)
                BoardManager.ShowActivity(false);
            if (callback != null)
                callback(false, null);
        }
    }


    /// <summary>
    /// Each head in the root JSON object becomes a depth-0 root, with negative ids assigned in
    /// enumeration order. With three heads, they get ids -1, -2 and -3.
    /// </summary>
    public static List<Taxonomy> ParseTPediaRootJSON(string json)
    {
        //root elements come first
        Dictionary<string, TaxonomyHead> taxonomyHeads = JsonConvert.DeserializeObject<Dictionary<string, TaxonomyHead>>(json);
        List<Taxonomy> resultList = new List<Taxonomy>();
        int taxonomyIndentifier = -1;
        foreach (var tax in taxonomyHeads)
        {
            resultList.Add(new Taxonomy
            {
                id = taxonomyIndentifier,
                textId = tax.Value.slug,
                tag = tax.Value.name,
                description = tax.Value.description,
                depth = 0,
                parentTextId = null,
                restBase = tax.Value.rest_base
            });
            taxonomyIndentifier--;
        }
        return resultList;
    }

    /// <summary>
    /// Turns a head's term list into taxonomies with depth set directly. A term with parent 0 hangs
    /// under the head; any other term hangs under the sibling whose id matches its parent, and
    /// falls back to the head if none matches. For example, under head "topics", {id 10, parent 0,
    /// slug "a"} gets parent "topics" and depth 1, and {id 11, parent 10, slug "b"} gets parent "a"
    /// and depth 2.
    /// </summary>
    public static List<Taxonomy> ParseTPediaTaxonomyJSON(Taxonomy parent, string json)
    {
        List<Taxonomy> list = new List<Taxonomy>();
        List<TaxonomyChild> taxonomiesChilds = new List<TaxonomyChild>();
        taxonomiesChilds = JsonConvert.DeserializeObject<List<TaxonomyChild>>(json);
        foreach (TaxonomyChild tax in taxonomiesChilds)
        {

            string taxonomyParent = parent.textId;
            if(tax.parent != 0)
            {
                // Parents are looked up only within this same response.
                TaxonomyChild parentTaxonomy = taxonomiesChilds.Where(x => x.id == tax.parent).FirstOrDefault();
                if(parentTaxonomy != null)
                    taxonomyParent = parentTaxonomy.slug;
            }

            Taxonomy taxonomy = new Taxonomy
            {
                id = tax.id,
                textId = tax.slug,
                tag = tax.name,
                description = tax.description,
                depth = tax.parent == 0? 1 : 2, // we are supossing we have only two depths
                parentTextId = taxonomyParent
            };
            list.Add(taxonomy);
        }
        return list;
    }

    /// <summary>
    /// Writes the collection as a flat filter list to tax_new.json in the application settings
    /// path, with ParentId -1 for roots and the tag used as the description.
    /// </summary>
    private void SaveNewTaxonomiesAsJson(Dictionary<string, Taxonomy> taxonomiesMap)
    {
        List<Taxonomy> tempList = (from t in taxonomiesMap.Values select t).ToList<Taxonomy>();
        TaxonomiesCache taxCache = new TaxonomiesCache();
        List<SolneVanFilter> tempListTac = new List<SolneVanFilter>();
        foreach (Taxonomy current in tempList)
        {
            SolneVanFilter tacticalFilter = new SolneVanFilter();
            tacticalFilter.FilterId = current.id;
            if (current.parent != null)
                tacticalFilter.ParentId = current.parent.id;
            else
                tacticalFilter.ParentId = -1;
            tacticalFilter.Description = current.tag;
            tempListTac.Add(tacticalFilter);
        }
        taxCache.filters = tempListTac;
        CryptUtils.WriteJsonLocal(FileManagerSettings.GetApplicationSettingsPath() + "/tax_new.json", JsonConvert.SerializeObject(tempListTac), false);
    }

	[System.Serializable]
	private class TaxonomiesCache
	{
        public List<SolneVanFilter> filters;
	}

    /// <summary>
    /// Takes a snapshot of the values, then links each entry to its parent through parentTextId.
    /// After that it fills depth for every entry whose depth is still -1. An unknown parent text id
    /// leaves parent null, and that entry then gets depth 0. Any exception returns false, and the
    /// links made before it stay in place.
    /// </summary>
    private bool processTaxonomyTree(Dictionary<string, Taxonomy> taxonomiesMap)
    {
        try
        {
            //build the tree
            foreach (Taxonomy current in taxonomiesMap.Values.ToList<Taxonomy>())
            {
                if (current.parentTextId != null && current.parentTextId.Trim().Length > 0)
                {
                    Taxonomy parent;
                    taxonomiesMap.TryGetValue(current.parentTextId, out parent);

                    if (parent != null)
                    {
                        current.parent = parent;

                        if (parent.children == null)
                            parent.children = new List<Taxonomy>();

                        parent.children.Add(current);
                    }
                }
            }

            //calculate depth
            foreach (Taxonomy current in taxonomiesMap.Values.ToList<Taxonomy>())
            {
                if (current.depth == -1)
                    current.depth = calculteDepth(current);
            }
        }
        catch
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Recursive and memoized through t.depth. Each entry is resolved once, and the chain walks up
    /// parents until it reaches a known depth or a root.
    /// </summary>
    private int calculteDepth(Taxonomy t)
    {
        if (t.depth == -1)
        {
            if (t.parent != null)
                t.depth = calculteDepth(t.parent) + 1;
            else
                t.depth = 0;
        }

        return t.depth;
    }
}
