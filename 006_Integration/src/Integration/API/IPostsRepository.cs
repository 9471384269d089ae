using System;
using System.Collections;
using System.Collections.Generic;

namespace Integration.API {

    /// <summary>
    /// A source of posts read page by page (a coroutine that reports through its callback), with
    /// the cache path of IPostsProvider for the list it last read.
    /// </summary>
    public interface IPostsRepository : IPostsProvider
    {
        IEnumerator GetPosts(int perPage, int page, bool community, string search,
            Action<InterfaceModels.ResponseStatus, List<SolneVanPost>, List<PostCategoryDefinition>> result);
    }
}
