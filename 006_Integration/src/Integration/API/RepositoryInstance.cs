using System;
using Newtonsoft.Json;
using System.Linq;
using RestSharp.Contrib;
using System.IO;
using Integration.API;


using UnityEngine;
using System;
using System.IO;
using Newtonsoft.Json;

namespace Integration.API
{
    /// <summary>
    /// Actual implementation of repository (Access to methods and get basic stuff)
    /// </summary>
    [Serializable]
    public class RepositoryInstance: ITaxonomyProvider, IPostsProvider, IRepositoryProvider{

        /// <summary>
        /// types of access to repository
        /// </summary>
        public enum AUTHENTICATION { NONE, BASIC, OAUTH};

        /// <summary>
        /// uniqueId for this instance ( we dont want to have same ids )
        /// </summary>
        public Guid uniqueId = Guid.NewGuid();

        /// <summary>
        /// implementation of methods for this format API
        /// </summary>
        [NonSerialized]
        [JsonIgnore]
        private IRepositoryMethods m_RepositoryMethods;

        /// <summary>
        /// Methods Object, that does job of downloading, caching and etc stuff for this API format
        /// </summary>
        [JsonIgnore]
        public IRepositoryMethods repositoryMethods
        {
            // Created lazily because the field is NonSerialized and JsonIgnore. After loading, the
            // first access rebuilds an HTTPImpl bound to this instance.
            get
            {
                if (m_RepositoryMethods == null)
                {
                    m_RepositoryMethods = new HTTPImpl(this);
                }
                return m_RepositoryMethods;
            }
        }

        /// <summary>
        /// Authorization methods, that are allowed by this API
        /// </summary>
        public AUTHENTICATION authentication_method;

        /// <summary>
        /// Services that are available for this API
        /// </summary>
        public SERVICES availableServices;

        /// <summary>
        /// url for the API ( see in manual what format it should be)
        /// </summary>
        public string host;

        /// <summary>
        /// short name, that will be displayed to user
        /// </summary>
        public string short_name;

        /// <summary>
        /// base_path on host
        /// </summary>
        public string base_path;

        /// <summary>
        /// id of sub repository, if it needs to filter out subrepository for specified location
        /// </summary>
        public string sub_repository_id = null;

        /// <summary>
        /// pass it there if it uses oauth authentication
        /// </summary>
        public string oauth2_authorization_uri;

        /// <summary>
        /// pass it there if it uses oauth authentication
        /// </summary>
        public string oauth2_token_uri;

        /// <summary>
        /// support link for API (if such support exists)
        /// </summary>
        public string support_site;

        /// <summary>
        /// pass it there if it uses oauth authentication
        /// </summary>
        public string client_id;

        /// <summary>
        /// pass it there if it uses oauth authentication
        /// </summary>
        public string client_secret;

        /// <summary>
        /// Returns Local path for this API
        /// </summary>
        /// <returns></returns>
        public string GetLocalPath()
        {
            // Each repository caches under <repositories folder>/<uniqueId>/. Plain concatenation
            // is used, so the repositories folder must end with a separator.
            string subRepositoryPath = FileManagerSettings.GetRepositoriesFolder();

            if (!Directory.Exists(subRepositoryPath))
                Directory.CreateDirectory(subRepositoryPath);

            // For example, uniqueId 5f43ab71-... gives "<repositories>/5f43ab71-.../". Both levels
            // are created on demand, so every path getter may touch the disk.
            subRepositoryPath = subRepositoryPath + uniqueId.ToString() + "/";

            if (!Directory.Exists(subRepositoryPath))
                Directory.CreateDirectory(subRepositoryPath);

            return subRepositoryPath;
        }

        /// <summary>
        /// Returns where you should save project file for post
        /// </summary>
        /// <returns></returns>
        public string GetSavePostProjectFilePath(){
            // Project files share the same per-repository folder as the JSON caches.
            return GetLocalPath();
        }

        /// <summary>
        /// Returns posts.json path, used for saving/caching posts
        /// </summary>
        /// <returns></returns>
        public string GetPostsCachePath()
        {
            // Posts cache sits beside taxonomies.json in the same folder.
            return GetLocalPath() + "posts.json";
        }

        /// <summary>
        /// Returns cache path for taxonomies
        /// </summary>
        /// <returns></returns>
        public string GetTaxonomyCachePath()
        {
            return GetLocalPath() + "taxonomies.json";
        }

        /// <summary>
        /// Returns cache id for taxonomies, usually repository id
        /// </summary>
        /// <returns></returns>
        public string GetTaxonomyCacheId()
        {
            // uniqueId is a public serialized field, so the cache id and folder stay the same
            // across sessions for a saved instance.
            return uniqueId.ToString();
        }

        /// <summary>
        /// Is this default profile that was returned from providers automatically?
        /// </summary>
        /// <returns></returns>
        public bool isDefaultProfile()
        {
            // Instances of this class are never reported as default profiles.
            return false;
        }

        /// <summary>
        /// Returns name of this instance
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            return short_name;
        }

        /// <summary>
        /// Returns provider type, used mostly for comparing performance and tracking 
        /// which provider was used most
        /// </summary>
        /// <returns></returns>
        public PROVIDER_TYPE GetProviderType()
        {
            return PROVIDER_TYPE.REST;
        }

        /// <summary>
        /// Available Services that are allowed by this API service
        /// </summary>
        /// <returns></returns>
        public SERVICES GetProviderServices()
        {
            return availableServices;
        }

        /// <summary>
        /// Returns test api
        /// </summary>
        /// <param name="name"></param>
        /// <param name="subRepId"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static RepositoryInstance GetDebugInstance(string name = "Test", string  subRepId = null, string guid = "5f43ab71-ddac-4f92-af05-31a67680802f"){
            // The fixed default guid keeps the debug instance on the same local cache folder on
            // every run.
            return new RepositoryInstance()
            {
                authentication_method = AUTHENTICATION.BASIC, availableServices = SERVICES.ALL,
                base_path = "/0/api/example/", client_id = "", client_secret = "", host = "http://localhost", oauth2_authorization_uri = "",
                oauth2_token_uri = "", short_name = name, support_site = "localhost", uniqueId = new Guid(guid),
                sub_repository_id = subRepId};

        }

        /// <summary>
        /// Customer support link
        /// </summary>
        /// <returns></returns>
        public string GetSupportURL()
        {
            return support_site;
        }

    }
}
