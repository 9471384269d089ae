using System;
using System.Collections;
using static Integration.API.InterfaceModels;
using System.Collections.Generic;

namespace Integration.API {

    /// <summary>
    /// Bit flags: combine them with | and test them with &amp;. For example, DOWNLOAD_POST |
    /// UPLOAD_POSTS = 0x3. The enum is backed by short, so new flags must fit in 16 bits.
    /// </summary>
    public enum SERVICES:short {
        NONE = 0x0,
        DOWNLOAD_POST = 0x1,
        UPLOAD_POSTS = 0x2,
        PROJECT_HOST = 0x4,
        TEAM_HOST = 0x8,
        SHARE_POST = UPLOAD_POSTS,
        ALL = DOWNLOAD_POST | UPLOAD_POSTS | PROJECT_HOST | TEAM_HOST
    }

    /// <summary>
    /// VELROTRA is zero, so an unset provider type reads as VELROTRA.
    /// </summary>
    public enum PROVIDER_TYPE {
        VELROTRA = 0x0,
        REST = 0x1,
        // TPedia's profiles under the names the dialogs use for them.
        TPEDIA = VELROTRA,
        TPEDIA_SERVICE = VELROTRA,
        SUPA = VELROTRA
    }

    public interface IRepositoryProvider : ITaxonomyProvider
    {
        string GetName();
        PROVIDER_TYPE GetProviderType();
        SERVICES GetProviderServices();
        string GetLocalPath();
        string GetSavePostProjectFilePath();
        string GetSupportURL();
    }

    /// <summary>
    /// These are coroutines: each reports through its callback when run, not through a return
    /// value.
    /// </summary>
    public interface IRepositoryMethods
    {
        IEnumerator BeginSharePost(CreatePostBody body, Action<ResponseStatus,string> result);
        IEnumerator CreatePostPart(string postUploadId, SolneVanPostPart body, Action<ResponseStatus,string> result);
        IEnumerator UploadPostPartContent(string postUploadId, string partId, string filePath, Action<ResponseStatus> result);
        IEnumerator UploadPostProjectFile(string postUploadId, string filePath, Action<ResponseStatus> result);
        IEnumerator UploadPostOtherFiles(string postUploadId, string filePath, Action<ResponseStatus> result);
        /// <summary>Commit Post Data to a Remote Server.The post must be in committable state.</summary>
        /// <param name="postUploadId">Remote Post Identifier</param>
        /// <param name="result">Return Request Status and Posted Data</param>
        IEnumerator CommitPost(string postUploadId, Action<ResponseStatus, SolneVanPost> result);
        IEnumerator GetPosts(int per_page, int page, string subRepositoryId, Action<ResponseStatus, List<SolneVanPost>,
             List<PostCategoryDefinition>> result);
        IEnumerator DownloadPostProjectFile(string remotePostId, string destinationPath,string subRepositoryId, Action<ResponseStatus> result,
            ProgressStatus progress);
        IEnumerator GetFilters(string subRepositoryId, Action<ResponseStatus, List<SolneVanFilter>> result);


    }
}
