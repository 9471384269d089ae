/*
 * Serves a TPedia profile's posts through IPostsRepository. GetPosts builds the profile's projects
 * URL with paging parameters and runs the GET through HTTPImpl.RunHTTPRequest. It then hands the
 * status and the parsed posts to the caller's callback, with null for the categories. The cache
 * path is taken from the profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Integration.API
{
    /// <summary>
    /// The posts of a TPedia profile's projects list (GetProjectsURL), read page by page; the list
    /// carries no categories.
    /// </summary>
    public class TPediaPostsRepository : IPostsRepository
    {
        private TPediaSettings.TPediaProfile profile;

        public TPediaPostsRepository(TPediaSettings.TPediaProfile a_Profile)
        {
            profile = a_Profile;
        }

        public IEnumerator GetPosts(int perPage, int page, bool community, string search,
            Action<InterfaceModels.ResponseStatus, List<SolneVanPost>, List<PostCategoryDefinition>> result)
        {
            // For example, perPage 20 and page 2 append "?per_page=20&page=2" to the profile's
            // URL.
            string url = profile.GetProjectsURL(community) + "?per_page=" + perPage + "&page=" + page;

            yield return HTTPImpl.RunHTTPRequest<List<SolneVanPost>>(UnityWebRequest.Get(url), (status, posts) => result(status, posts, null));
        }

        public string GetPostsCachePath()
        {
            return profile.GetPostsCachePath();
        }
    }
}
