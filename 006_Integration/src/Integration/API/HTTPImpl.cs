/*
 * Talks to a remote post repository over HTTP with UnityWebRequest, running each operation as a
 * coroutine that reports its outcome through a callback. Every public method builds a request with
 * CreateWebRequest, which joins the repository's host, base path and endpoint and adds an auth
 * header from the stored token. It then may attach a JSON body, a file body or query parameters
 * and hands the request to one of three runners: one for status-only calls, one that deserializes
 * a JSON reply, and one that streams a download to disk while reporting progress. The upload
 * methods share an upload id returned by BeginSharePost, end with CommitPost, and refuse to run
 * unless the repository lists UPLOAD_POSTS. SetUserToken must be called before requests are built,
 * because the token is read when each request is created.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;
using AssemblyCSharp;

namespace Integration.API
{
    public class HTTPImpl : IRepositoryMethods
    {
        /// <summary>
        /// Token placed in the Authorization header; CreateWebRequest reads it when a request is
        /// built, so a later SetUserToken call does not change requests already created.
        /// </summary>
        private string authToken;
        /// <summary>
        /// Supplies host, base_path, authentication_method and availableServices, all read afresh
        /// on each call rather than cached.
        /// </summary>
        private RepositoryInstance repository;

        public HTTPImpl(RepositoryInstance repositoryInstance)
        {
            this.repository = repositoryInstance;
        }


        //-------------------------------------------------------------
        //Auxiliary methods
        //-------------------------------------------------------------
        #region Auxiliary methods
        private void SetAuthHeaders(UnityWebRequest request, string authToken)
        {
            // NONE adds no header and BASIC prefixes "Basic ", while every other method value
            // falls through to "Bearer "; in both header cases the token is appended exactly as
            // stored.
            if (repository.authentication_method == RepositoryInstance.AUTHENTICATION.NONE)
                return;
            else if (repository.authentication_method == RepositoryInstance.AUTHENTICATION.BASIC)
                request.SetRequestHeader("Authorization", "Basic " + authToken);
            else
                request.SetRequestHeader("Authorization", "Bearer " + authToken);
        }

        private UnityWebRequest CreateWebRequest(string method, string endPoint)
        {
            // Uri combining resolves base_path against host, so a base_path starting with "/"
            // replaces any path already in host.
            string urlStr = new Uri(new Uri(repository.host), repository.base_path).ToString();

            // Trimming one trailing slash here and one leading slash from the endpoint below lets
            // the join use exactly one "/"; with base_path "api/" and endpoint "/posts" the two
            // parts become "api" and "posts", giving ".../api/posts".
            if (urlStr.EndsWith("/") == true)
                urlStr = urlStr.Substring(0, urlStr.Length - 1);

            if (endPoint.StartsWith("/") == true)
                endPoint = endPoint.Substring(1);

            UnityWebRequest request = new UnityWebRequest(urlStr + "/" + endPoint, method);

            // The header is set now, so the token must already be set when a request is created.
            SetAuthHeaders(request, authToken);

            // Ten-second limit for ordinary calls; SetFileRequestBody and
            // RunHTTPRequestAndSaveToFile later set it to 0.
            request.timeout = 10;

            return request;
        }

        private void SetJsonRequestBody(UnityWebRequest request, string content)
        {
            // The JSON text is sent as UTF-8 bytes.
            byte[] bytes = new UTF8Encoding().GetBytes(content);

            request.uploadHandler = new UploadHandlerRaw(bytes);
            // The content type goes on both the upload handler and the request header.
            request.uploadHandler.contentType = "application/json";
            request.SetRequestHeader("Content-Type" , "application/json");

        }

        private bool SetFileRequestBody(UnityWebRequest request, string filePath)
        {
            try
            {
                // The whole file is read into memory before sending; if this throws (missing or
                // unreadable file), nothing on the request is changed.
                byte[] bytes = File.ReadAllBytes(filePath);

                request.uploadHandler = new UploadHandlerRaw(bytes);
                request.uploadHandler.contentType = "application/octet-stream";
                request.SetRequestHeader("Content-Type" , "application/octet-stream");
                // A file may take longer to send than the 10 s limit of the other requests.
                request.timeout = 0;

                return true;
            }
            catch
            {
                // Any exception becomes false, and each upload caller then reports INTERNAL_ERROR
                // without sending anything.
                return false;
            }

        }

        /// <summary>
        /// Appends the parameters as a query string, assuming the URL has no query yet; each key
        /// and value is URL-escaped and every value is turned into text with ToString, so a null
        /// value would throw.
        /// </summary>
        private void SetQueryParams(UnityWebRequest request, Dictionary<string, System.Object> queryParams)
        {
            string paramStr = null;

            foreach (KeyValuePair<string, System.Object> entry in queryParams)
            {
                // The first pair is prefixed with "?" and the rest with "&"; per_page 20 and page
                // 2 give a query such as "?per_page=20&page=2".
                if (paramStr == null)
                    paramStr = "?" + WWW.EscapeURL(entry.Key) + "=" + WWW.EscapeURL(entry.Value.ToString());
                else
                    paramStr += "&" + WWW.EscapeURL(entry.Key) + "=" + WWW.EscapeURL(entry.Value.ToString());
            }

            // With an empty dictionary paramStr stays null, and concatenating null leaves the URL
            // unchanged.
            request.url = request.url = request.url + paramStr;
        }


        /// <summary>
        /// Used for requests whose reply body is not needed, so no download handler is attached and
        /// only the outcome is reported.
        /// </summary>
        private System.Collections.IEnumerator RunHTTPRequest(UnityWebRequest request, Action<InterfaceModels.ResponseStatus> callback)
        {
            InterfaceModels.ResponseStatus responseStatus = new InterfaceModels.ResponseStatus();
            // Starts as OK and stays so unless a network or HTTP error is seen below.
            responseStatus.result = InterfaceModels.MethodResult.OK;

            // The coroutine resumes only once the request has finished.
            yield return request.SendWebRequest();
            if (request.isNetworkError)
            {
                responseStatus.result = InterfaceModels.MethodResult.CONNECTION_ERROR;
                // Network failures keep the request's error text as details.
                responseStatus.errorDetails = request.error;
            }
            else if (request.isHttpError)
            {
                // HTTP error codes are mapped to a MethodResult by
                // RepositoryUtils.ConvertErrorCode, with empty details.
                responseStatus.result = RepositoryUtils.ConvertErrorCode((int)request.responseCode);
                responseStatus.errorDetails = "";
            }

            // The callback runs once, after completion, whatever the outcome.
            callback(responseStatus);
       }

       /// <summary>
       /// Static and independent of instance state, so it can run requests built anywhere in the
       /// assembly; the callback receives default(T) unless a 200 reply parses.
       /// </summary>
       internal static System.Collections.IEnumerator RunHTTPRequest<T>(UnityWebRequest request, Action<InterfaceModels.ResponseStatus, T> callback)
        {
            T result = default(T);
            InterfaceModels.ResponseStatus responseStatus = new InterfaceModels.ResponseStatus();
            responseStatus.result = InterfaceModels.MethodResult.OK;


            // A buffer handler is needed so the reply body can be read after the request finishes.
            request.downloadHandler = new DownloadHandlerBuffer();

            yield return request.SendWebRequest();
        
            // Unlike the status-only runner, HTTP errors are not tested by flag; they are handled
            // below by response code.
            if (request.isNetworkError)
            {
                responseStatus.result = InterfaceModels.MethodResult.CONNECTION_ERROR;
                responseStatus.errorDetails = request.error;
            }
            else
            {
                byte[] data = request.downloadHandler.data;
            
                string downloadedString = null;

                // With no body data the status stays OK and the result stays default(T).
                if (data != null) 
                    downloadedString = System.Text.Encoding.UTF8.GetString(data);
                                
                if (downloadedString != null) 
                {
                    // Only 200 is parsed; any other code, including other 2xx codes, is passed to
                    // ConvertErrorCode.
                    if (request.responseCode == 200)
                    {
                        try
                        {
                            result = JsonConvert.DeserializeObject<T>(downloadedString);
                            Debug.Log("DATA: " + result);
                        }
                        catch
                        {
                            // A body that fails to deserialize yields INVALID_DATA with the result
                            // left at default(T).
                            responseStatus.result = InterfaceModels.MethodResult.INVALID_DATA;
                        }
                    }
                    else
                    {
                        responseStatus.result = RepositoryUtils.ConvertErrorCode((int)request.responseCode);
                        responseStatus.errorDetails = "";
                    }
                
                }
            }

            callback(responseStatus, result);
        }

        /// <summary>
        /// Streams the reply straight to destPath instead of memory and publishes progress into the
        /// caller's ProgressStatus while the transfer runs.
        /// </summary>
        private System.Collections.IEnumerator RunHTTPRequestAndSaveToFile(UnityWebRequest request, string destPath, Action<InterfaceModels.ResponseStatus> callback, InterfaceModels.ProgressStatus progress)
        {
            InterfaceModels.ResponseStatus responseStatus = new InterfaceModels.ResponseStatus();
            responseStatus.result = InterfaceModels.MethodResult.OK;

            string dest_path = destPath;

            request.downloadHandler = new DownloadHandlerFile(dest_path);
            // A file may take longer to arrive than the 10 s limit of the other requests.
            request.timeout = 0;

            // Cleared before sending so a caller polling progress sees the download as running.
            progress.done = false;
            var operation = request.SendWebRequest();
            // Polls once per frame, copying the operation's progress (0 to 1) into the shared
            // object.
            while(!operation.isDone)
            {                
                progress.progress = operation.progress;
                // Yielding here waits until the next frame before polling again.
                yield return 0;
            }
            if (request.isNetworkError)
            {
                responseStatus.result = InterfaceModels.MethodResult.CONNECTION_ERROR;
                responseStatus.errorDetails = request.error;
            }
            else if (request.isHttpError)
            {
                responseStatus.result = RepositoryUtils.ConvertErrorCode((int)request.responseCode);
                responseStatus.errorDetails = "";
                // The handler is disposed first so the file is released before it is deleted,
                // which removes the error reply written to disk.
                request.downloadHandler.Dispose();
                File.Delete(dest_path);
            }

            // Set after both success and failure, and before the callback runs.
            progress.done = true;

            callback(responseStatus);
        }
        #endregion

        //-------------------------------------------------------------
        //Methods implementation
        //-------------------------------------------------------------
        #region Methods implementation

        public void SetUserToken(string a_AuthToken)
        {
            // Stored for later use by CreateWebRequest; requests already built keep the header
            // they were given.
            this.authToken = a_AuthToken;
        }

        /// <summary>
        /// Opens an upload; the PostUploadId in the reply is the id that the part, file and commit
        /// calls place in their paths.
        /// </summary>
        public System.Collections.IEnumerator BeginSharePost(InterfaceModels.CreatePostBody body, Action<InterfaceModels.ResponseStatus, string> resultAction)
        {
            InterfaceModels.ResponseStatus status = new InterfaceModels.ResponseStatus();
            string post_upload_id = null;

            //BeginSharePost
            
            if ((repository.availableServices & SERVICES.UPLOAD_POSTS) != SERVICES.UPLOAD_POSTS)
            {
                status.result = InterfaceModels.MethodResult.SERVICE_UNAVAILABLE;
                status.errorDetails = "Unsupported Service";
                resultAction(status, null);

                yield break;
            }

            Debug.Log("BeginSharePost" + body.ToJson());

            UnityWebRequest request = CreateWebRequest("POST", "/posts");

            SetJsonRequestBody(request, body.ToJson());

            // Yielding the nested runner waits for it to finish; the lambda copies its status and
            // id into locals so resultAction can report them afterwards, with a null id when the
            // reply did not parse.
            yield return RunHTTPRequest<Responses.BeginSharePost200>(request, (responseStatus, result) => {status = responseStatus; post_upload_id = result != null ? result.PostUploadId : null;});

            resultAction(status, post_upload_id);
        }

        /// <summary>
        /// Adds one part to an open upload; the returned part id is what UploadPostPartContent
        /// takes as partId.
        /// </summary>
        public System.Collections.IEnumerator CreatePostPart(string postUploadId, SolneVanPostPart body, Action<InterfaceModels.ResponseStatus, string> resultAction)
        {
            InterfaceModels.ResponseStatus status = new InterfaceModels.ResponseStatus();
            string part_id = null;

            //CreatePostPart
            if ((repository.availableServices & SERVICES.UPLOAD_POSTS) != SERVICES.UPLOAD_POSTS)
            {
                status.result = InterfaceModels.MethodResult.SERVICE_UNAVAILABLE;
                status.errorDetails = "Unsupported Service";
                resultAction(status, part_id);

                yield break;
            }

            Debug.Log("CreatePostPart: " + body.ToJson());

            // The upload id is URL-escaped before it goes into the path.
            UnityWebRequest request = CreateWebRequest("POST", "/posts/upload/" + WWW.EscapeURL(postUploadId) + "/part");

            SetJsonRequestBody(request, body.ToJson());

            yield return RunHTTPRequest<Responses.CreatePostPart200>(request, (responseStatus, result) => {status = responseStatus; part_id = result != null ? result.PartId : null;});

            resultAction(status, part_id);
        }

        /// <summary>
        /// Sends one file as raw bytes to the upload's files endpoint, reporting status only.
        /// </summary>
        public System.Collections.IEnumerator UploadPostOtherFiles(string postUploadId, string filePath, Action<InterfaceModels.ResponseStatus> resultAction)
        {
            InterfaceModels.ResponseStatus status = new InterfaceModels.ResponseStatus();

            // UploadPostOtherFiles
            if ((repository.availableServices & SERVICES.UPLOAD_POSTS) != SERVICES.UPLOAD_POSTS)
            {
                status.result = InterfaceModels.MethodResult.SERVICE_UNAVAILABLE;
                status.errorDetails = "Unsupported Service";
                resultAction(status);

                yield break;
            }

            Debug.Log("UploadPostOtherFiles: " + postUploadId + " - " + filePath);

            UnityWebRequest request = CreateWebRequest("POST", "/posts/upload/" + WWW.EscapeURL(postUploadId) + "/files");

            // If the file can't be read, the caller gets INTERNAL_ERROR and no request is sent.
            if (!SetFileRequestBody(request, filePath))
            {
                status.result = InterfaceModels.MethodResult.INTERNAL_ERROR;
                status.errorDetails = "Can't read file data";
                resultAction(status);
            }
            else
            {
                yield return RunHTTPRequest(request, (responseStatus) => {status = responseStatus;});

                resultAction(status);
            }
        }

        /// <summary>
        /// Sends a file as the content of the part named by partId within the given upload.
        /// </summary>
        public System.Collections.IEnumerator UploadPostPartContent(string postUploadId, string partId, string filePath, Action<InterfaceModels.ResponseStatus> resultAction)
        {
            InterfaceModels.ResponseStatus status = new InterfaceModels.ResponseStatus();

            //UploadPostPartContent
            if ((repository.availableServices & SERVICES.UPLOAD_POSTS) != SERVICES.UPLOAD_POSTS)
            {
                status.result = InterfaceModels.MethodResult.SERVICE_UNAVAILABLE;
                status.errorDetails = "Unsupported Service";
                resultAction(status);

                yield break;
            }

            Debug.Log("UploadPostPartContent: " + postUploadId + "/" + partId + " - " + filePath);

            // Both ids are URL-escaped into the path.
            UnityWebRequest request = CreateWebRequest("POST", "/posts/upload/" + WWW.EscapeURL(postUploadId) + "/part/" + WWW.EscapeURL(partId));

            if (!SetFileRequestBody(request, filePath))
            {
                status.result = InterfaceModels.MethodResult.INTERNAL_ERROR;
                status.errorDetails = "Can't read file data";
                resultAction(status);
            }
            else
            {
                yield return RunHTTPRequest(request, (responseStatus) => {status = responseStatus;});

                resultAction(status);
            }
        }


        /// <summary>
        /// Sends the project file for the upload, in the same way as the other file uploads.
        /// </summary>
        public System.Collections.IEnumerator UploadPostProjectFile(string postUploadId, string filePath, Action<InterfaceModels.ResponseStatus> resultAction)
        {
            InterfaceModels.ResponseStatus status = new InterfaceModels.ResponseStatus();

            //UploadPostProjectFile
            if ((repository.availableServices & SERVICES.UPLOAD_POSTS) != SERVICES.UPLOAD_POSTS)
            {
                status.result = InterfaceModels.MethodResult.SERVICE_UNAVAILABLE;
                status.errorDetails = "Unsupported Service";
                resultAction(status);

                yield break;
            }

            Debug.Log("UploadPostProjectFile: " + postUploadId + " - " + filePath);

            UnityWebRequest request = CreateWebRequest("POST", "/posts/upload/" + WWW.EscapeURL(postUploadId) + "/project");

            if (!SetFileRequestBody(request, filePath))
            {
                status.result = InterfaceModels.MethodResult.INTERNAL_ERROR;
                status.errorDetails = "Can't read file data";
                resultAction(status);
            }
            else
            {
                yield return RunHTTPRequest(request, (responseStatus) => {status = responseStatus;});

                resultAction(status);
            }
        }

        /// <summary>
        /// Completes the upload; on a 200 reply the callback receives the remote post reference,
        /// otherwise null.
        /// </summary>
        public System.Collections.IEnumerator CommitPost(string postUploadId, Action<InterfaceModels.ResponseStatus, SolneVanPost> resultAction)
        {
            InterfaceModels.ResponseStatus status = new InterfaceModels.ResponseStatus();
            SolneVanPost remote_post_reference = null;

            //CommitPost
            if ((repository.availableServices & SERVICES.UPLOAD_POSTS) != SERVICES.UPLOAD_POSTS)
            {
                status.result = InterfaceModels.MethodResult.SERVICE_UNAVAILABLE;
                status.errorDetails = "Unsupported Service";
                resultAction(status, null);

                yield break;
            }

            UnityWebRequest request = CreateWebRequest("POST", "/posts/upload/" + WWW.EscapeURL(postUploadId) + "/commit");

            // No body is attached, so the POST goes out empty.
            yield return RunHTTPRequest<Responses.CommitPost200>(request, (responseStatus, result) => {status = responseStatus; remote_post_reference = result != null ? result.RemotePostReference : null;});

            resultAction(status, remote_post_reference);
        }


        /// <summary>
        /// Lists filters; unlike the upload methods it makes no service check.
        /// </summary>
        public System.Collections.IEnumerator GetFilters(string subRepositoryId, Action<InterfaceModels.ResponseStatus, List<SolneVanFilter>> resultAction)
        {
            InterfaceModels.ResponseStatus status = new InterfaceModels.ResponseStatus();
            List<SolneVanFilter> filterList = null;


            UnityWebRequest request = CreateWebRequest("GET", "/filters");

            // A null subRepositoryId leaves the query out entirely.
            if (subRepositoryId != null)
            {
                Dictionary<string, System.Object> queryParams = new Dictionary<string, System.Object>();

                queryParams.Add("sub_repository_id", subRepositoryId);

                SetQueryParams(request, queryParams);
            }

            yield return RunHTTPRequest<List<SolneVanFilter>>(request, (responseStatus, result) => {status = responseStatus; filterList = result;});

            resultAction(status, filterList);
        }


        /// <summary>
        /// Fetches one page of posts together with the category definitions returned in the same
        /// reply.
        /// </summary>
        public System.Collections.IEnumerator GetPosts(int per_page, int page, string subRepositoryId, Action<InterfaceModels.ResponseStatus, List<SolneVanPost>, List<PostCategoryDefinition>> resultAction)
        {
            InterfaceModels.ResponseStatus status = new InterfaceModels.ResponseStatus();
            List<SolneVanPost> projectsList = null;
            List<PostCategoryDefinition> categories = null;


            Dictionary<string, System.Object> queryParams = new Dictionary<string, System.Object>();
            
            UnityWebRequest request = CreateWebRequest("GET", "/posts");

            // per_page and page are always sent, and their ints become text through ToString in
            // SetQueryParams.
            queryParams.Add("per_page", per_page);

            queryParams.Add("page", page);
            
            if (subRepositoryId != null)
                queryParams.Add("sub_repository_id", subRepositoryId);

            SetQueryParams(request, queryParams);

            // Both lists are null when the reply did not parse.
            yield return RunHTTPRequest<Responses.GetPosts200>(request, (responseStatus, result) => {status = responseStatus; projectsList = result != null ? result.Posts : null; categories = result != null ? result.Categories : null;});

            resultAction(status, projectsList, categories);
        }

        /// <summary>
        /// Downloads a post's project file to destinationPath, updating the caller's progress
        /// object while it runs; no service check is made.
        /// </summary>
        public System.Collections.IEnumerator DownloadPostProjectFile(string remotePostId, string destinationPath, string subRepositoryId, Action<InterfaceModels.ResponseStatus> resultAction,InterfaceModels.ProgressStatus progress)
        {
            InterfaceModels.ResponseStatus status = new InterfaceModels.ResponseStatus();
            
            UnityWebRequest request = CreateWebRequest("GET", "/posts/" + remotePostId +"/download_project");

            if (subRepositoryId != null)
            {
                Dictionary<string, System.Object> queryParams = new Dictionary<string, System.Object>();

                queryParams.Add("sub_repository_id", subRepositoryId);

                SetQueryParams(request, queryParams);
            }

            // Error cleanup and progress completion happen in RunHTTPRequestAndSaveToFile before
            // this status is copied out.
            yield return RunHTTPRequestAndSaveToFile(request, destinationPath, (responseStatus) => {status = responseStatus;}, progress);

            resultAction(status);
        }

        #endregion
    }
}
