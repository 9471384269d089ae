/*
 * Wraps Dropbox HTTP endpoints in a Unity component. Each public call builds headers and a JSON
 * argument, creates a BoxitRequest registered in _requests, and runs one of its coroutines with
 * the caller's callbacks plus _Log and RemoveRequest. The access token is obtained by GetToken
 * after Authorize opens the consent page, and it is kept in PlayerPrefs under a key prefixed by
 * boxitClientId, where the requests read it. Sync chains calls: it records a SyncMap, fetches
 * remote metadata, then uploads, downloads or finishes by comparing times. Each callback is
 * matched to its map through the request ids those calls return.
 */
using UnityEngine;
using Boxit2.Requests;
using Boxit2.Responses;
using Boxit2.Complex_Requests;
using System.Collections.Generic;
using System.IO;
using System;

namespace Boxit2 {
	public class BoxitClient : MonoBehaviour {
		/// <summary>
		/// Holds only one pending token callback, so a second GetToken before the first returns
		/// replaces it.
		/// </summary>
		private Action<long, Token> _getTokenSuccess;
		private Action<long> _revokeTokenSuccess;
		/// <summary>
		/// Requests in flight, keyed by RequestId; entries are added in _AddRequest and dropped in
		/// RemoveRequest.
		/// </summary>
		Dictionary<long, BoxitRequest> _requests = new Dictionary<long, BoxitRequest>();
		/// <summary>
		/// Syncs still waiting on a metadata, upload or download callback; searched linearly by
		/// request id.
		/// </summary>
		List<SyncMap> _syncMaps = new List<SyncMap>();

		public string boxitClientId;

		public string appKey;
		public string appSecret;
		public bool disableSignup = false;

		public LogLevelEnum logLevel;
		public enum LogLevelEnum {
			WarningsAndErrors,
			All,
		}

		/// <summary>
		/// Fallback returned by the Token getter when PlayerPrefs has no entry for this client's
		/// key.
		/// </summary>
		public string TokenCache = "";
		/// <summary>
		/// The PlayerPrefs key includes boxitClientId, so several clients in one app keep separate
		/// tokens. Reads always go to PlayerPrefs, and writes update both the cache and
		/// PlayerPrefs.
		/// </summary>
		public string Token {
			get { return PlayerPrefs.GetString(string.Format("{0}_BoxitClient_Token", boxitClientId), TokenCache); }
			set { TokenCache = value; PlayerPrefs.SetString(string.Format("{0}_BoxitClient_Token", boxitClientId), value); }
		}

		/// <summary>
		/// True once a non-empty token is stored; RevokeToken clears it back to false.
		/// </summary>
		public bool IsAuthorized { get { return !string.IsNullOrEmpty(Token); } }

		public void Authorize() {
			// bool.ToString gives "True"/"False", so it is lowered to the form the query expects.
			// response_type=code asks for an authorization code, which the caller later passes to
			// GetToken.
			string url = string.Format("{0}?response_type={1}&client_id={2}&disable_signup={3}", "https://www.dropbox.com/oauth2/authorize", "code", appKey, disableSignup.ToString().ToLower());
			_Log("Authorizing: " + url);
			Application.OpenURL(url);
		}

		/// <summary>
		/// Exchanges an authorization code for a token by posting form fields with the app key and
		/// secret. The reply is routed through _GetTokenSuccess so the token is stored before the
		/// caller's callback runs.
		/// </summary>
		public void GetToken(string code, Action<long, Token> success, Action<long, string> failure) {
			_getTokenSuccess = success;

			string url = "https://api.dropboxapi.com/oauth2/token";
			Debug.Log("url: " + url);

			ParameterCollection data = new ParameterCollection();
			data.AddField("code", code);
			data.AddField("grant_type", "authorization_code");
			data.AddField("client_id", appKey);
			data.AddField("client_secret", appSecret);

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.Post<Token>(url, data, "", _GetTokenSuccess, failure, _Log, RemoveRequest));
		}

		void _GetTokenSuccess(long requestId, Token token) {
			// Stores only access_token, so IsAuthorized becomes true before the caller is
			// notified.
			Token = token.access_token;
			_getTokenSuccess(requestId, token);
		}

		/// <summary>
		/// Makes no network request: it clears the stored token at once and reports success with
		/// request id -1.
		/// </summary>
		public void RevokeToken(Action<long> success) {
			_revokeTokenSuccess = success;
			_RevokeTokenSuccess(-1);
		}

		void _RevokeTokenSuccess(long requestId) {
			Token = "";
			_revokeTokenSuccess(requestId);
		}

		/// <summary>
		/// Returns the request id so Sync can recognise which pending SyncMap a metadata callback
		/// belongs to.
		/// </summary>
		public long GetMetaData(string path, bool includeMediaInfo, bool includeDeleted, bool includeHasExplicitSharedMembers, bool list, Action<long, Metadata> success, Action<long, string> failure) {
			string url = "https://api.dropboxapi.com/2/files/get_metadata";

			ParameterCollection header = new ParameterCollection();
			header.AddHeader("Authorization", "Bearer " + Token);
			header.AddHeader("Content-Type", "application/json");

			GetMetadataArg arg = new GetMetadataArg();
			arg.path = path;
			arg.include_media_info = includeMediaInfo;
			arg.include_deleted = includeDeleted;
			arg.include_has_explicit_shared_members = includeHasExplicitSharedMembers;

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.Post<Metadata>(url, header, JsonUtility.ToJson(arg), success, failure, _Log, RemoveRequest));
			return request.RequestId;
		}

		public void Copy(string fromPath, string toPath, Action<long, Metadata> success, Action<long, string> failure) {
			string url = "https://api.dropboxapi.com/2/files/copy";

			ParameterCollection header = new ParameterCollection();
			header.AddHeader("Authorization", "Bearer " + Token);
			header.AddHeader("Content-Type", "application/json");

			RelocationArg arg = new RelocationArg();
			arg.from_path = fromPath;
			arg.to_path = toPath;

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.Post<Metadata>(url, header, JsonUtility.ToJson(arg), success, failure, _Log, RemoveRequest));
		}

		public void GetCopyReference(string path, Action<long, GetCopyReferenceResult> success, Action<long, string> failure) {
			string url = "https://api.dropboxapi.com/2/files/copy_reference/get";

			ParameterCollection header = new ParameterCollection();
			header.AddHeader("Authorization", "Bearer " + Token);
			header.AddHeader("Content-Type", "application/json");

			GetCopyReferenceArg arg = new GetCopyReferenceArg();
			arg.path = path;

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.Post<GetCopyReferenceResult>(url, header, JsonUtility.ToJson(arg), success, failure, _Log, RemoveRequest));
		}

		public void SaveCopyReference(string copyReference, string path, Action<long, SaveCopyReferenceResult> success, Action<long, string> failure) {
			string url = "https://api.dropboxapi.com/2/files/copy_reference/save";

			ParameterCollection header = new ParameterCollection();
			header.AddHeader("Authorization", "Bearer " + Token);
			header.AddHeader("Content-Type", "application/json");

			SaveCopyReferenceArg arg = new SaveCopyReferenceArg();
			arg.copy_reference = copyReference;
			arg.path = path;

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.Post<SaveCopyReferenceResult>(url, header, JsonUtility.ToJson(arg), success, failure, _Log, RemoveRequest));
		}
    
		/// <summary>
		/// Always lists recursively. The request coroutine receives both the first and the continue
		/// endpoint and reports one CombinedList.
		/// </summary>
		public void ListFolder(string path, Action<long, CombinedList> success, Action<long, string> failure){
			string url = "https://api.dropboxapi.com/2/files/list_folder";
			string continueUrl = "https://api.dropboxapi.com/2/files/list_folder/continue";

			ParameterCollection header = new ParameterCollection();
			header.AddHeader("Authorization", "Bearer " + Token);
			header.AddHeader("Content-Type", "application/json");

			ListFolderArg arg = new ListFolderArg();
			arg.path = path;
			arg.recursive = true;

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.ListAllFoldersAndFiles(url, continueUrl, header, JsonUtility.ToJson(arg), success, failure, _Log, RemoveRequest));
		}

		public void CreateFolder(string path, Action<long, Metadata> success, Action<long, string> failure) {
			string url = "https://api.dropboxapi.com/2/files/create_folder";

			ParameterCollection header = new ParameterCollection();
			header.AddHeader("Authorization", "Bearer " + Token);
			header.AddHeader("Content-Type", "application/json");

			CreateFolderArg arg = new CreateFolderArg();
			arg.path = path;

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.Post<Metadata>(url, header, JsonUtility.ToJson(arg), success, failure, _Log, RemoveRequest));
		}

		public void Delete(string path, Action<long, Metadata> success, Action<long, string> failure) {
			string url = "https://api.dropboxapi.com/2/files/delete";

			ParameterCollection header = new ParameterCollection();
			header.AddHeader("Authorization", "Bearer " + Token);
			header.AddHeader("Content-Type", "application/json");

			DeleteArg arg = new DeleteArg();
			arg.path = path;

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.Post<Metadata>(url, header, JsonUtility.ToJson(arg), success, failure, _Log, RemoveRequest));
		}

		/// <summary>
		/// Returns the request id, which Sync stores as syncRequestId to match
		/// _SyncDownloadSuccess. The optional cancelFlag is handed to the request coroutine.
		/// </summary>
		public long Download(string remotePath, string localPath, DownloadTypeEnum downloadType, bool overwriteLocal, bool getPreview, Action<long, string> success, Action<long, float> progress, Action<long, string> warning, Action<long, string> failure, CancelFlag cancelFlag = null) {
			// Prefixes the reference so the server treats it as an id or revision. For example, Id
			// with "abc" sends "id:abc", while Path leaves the value unchanged.
			switch (downloadType) {
				case DownloadTypeEnum.Id: remotePath = "id:" + remotePath; break;
				case DownloadTypeEnum.Rev: remotePath = "rev:" + remotePath; break;
				case DownloadTypeEnum.Path: break;
			}

			// The token and a percent-encoded JSON argument carrying the path go in the query
			// string instead of headers. getPreview switches the endpoint name.
			string url = string.Format("https://content.dropboxapi.com/2/files/{0}?authorization=Bearer%20{1}&arg=%7B%22path%22%3A%22{2}%22%7D", getPreview ? "get_preview" : "download", Token, _UrlEncode(remotePath));

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.DownloadFile(url, remotePath, localPath, overwriteLocal, success, progress, warning, failure, _Log, RemoveRequest, cancelFlag));
			return request.RequestId;
		}

		public void GetTemporaryLink(string path, Action<long, GetTemporaryLinkResult> success, Action<long, string> failure) {
			string url = "https://api.dropboxapi.com/2/files/get_temporary_link";

			ParameterCollection header = new ParameterCollection();
			header.AddHeader("Authorization", "Bearer " + Token);
			header.AddHeader("Content-Type", "application/json");

			GetTemporaryLinkArg arg = new GetTemporaryLinkArg();
			arg.path = path;

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.Post<GetTemporaryLinkResult>(url, header, JsonUtility.ToJson(arg), success, failure, _Log, RemoveRequest));
		}

		public void DownloadThumbnail(string remotePath, DownloadTypeEnum downloadType, ThumbnailFormatEnum thumbnailFormat, ThumbnailSizeEnum thumbnailSize, Action<long, Texture2D> success, Action<long, float> progress, Action<long, string> failure) {
			switch (downloadType) {
				case DownloadTypeEnum.Id: remotePath = "id:" + remotePath; break;
				case DownloadTypeEnum.Rev: remotePath = "rev:" + remotePath; break;
				case DownloadTypeEnum.Path: break;
			}

			// Format and size are sent as their enum names, so those names must match the values
			// the endpoint accepts.
			string url = string.Format("https://content.dropboxapi.com/2/files/get_thumbnail?authorization=Bearer%20{0}&arg=%7B%22path%22%3A%22{1}%22%2C%22format%22%3A%22{2}%22%2C%22size%22%3A%22{3}%22%7D", Token, _UrlEncode(remotePath), thumbnailFormat.ToString(), thumbnailSize.ToString());

			int width = 0;
			int height = 0;
			// Gives the coroutine the pixel size of the requested thumbnail. For example, w640h480
			// yields 640 by 480, and a size outside these cases leaves both at 0.
			switch (thumbnailSize) {
				case ThumbnailSizeEnum.w32h32:
					width = 32;
					height = 32;
					break;
				case ThumbnailSizeEnum.w64h64:
					width = 64;
					height = 64;
					break;
				case ThumbnailSizeEnum.w128h128:
					width = 128;
					height = 128;
					break;
				case ThumbnailSizeEnum.w640h480:
					width = 640;
					height = 480;
					break;
				case ThumbnailSizeEnum.w1024h768:
					width = 1024;
					height = 768;
					break;
			}

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.DownloadThumbnail(url, remotePath, width, height, success, progress, failure, _Log, RemoveRequest));
		}

		public long Upload(string localPath, string remotePath, UploadModeEnum mode, string updateRev, bool autoRename, string clientModified, bool mute, Action<long, Metadata> success, Action<long, float> progress, Action<long, string> failure, CancelFlag cancelFlag = null) {
			UploadArg arg = new UploadArg();
			arg.path = remotePath;
			arg.mode = mode.ToString();
			arg.autorename = autoRename;
			arg.client_modified = clientModified;
			arg.mute = mute;

			// JsonUtility always writes every field, so the string is patched afterwards to match
			// the argument shape the upload endpoint needs.
			string argstr = JsonUtility.ToJson(arg);

			if (string.IsNullOrEmpty(clientModified)) {
				// Drops an empty client_modified pair together with its following comma, so no
				// empty timestamp is sent.
				argstr = argstr.Replace("\"client_modified\":\"\",", "");
			}

			if (mode == UploadModeEnum.update) {
				// Turns the plain mode string into a tagged object carrying the revision. For
				// example, rev "abc" gives "mode":{".tag":"update","update":"abc"}.
				argstr = argstr.Replace("\"mode\":\"update\"", "\"mode\":{\".tag\":\"update\",\"update\":\"" + updateRev + "\"}");
			}

			string url = string.Format("https://content.dropboxapi.com/2/files/upload");

			ParameterCollection header = new ParameterCollection();
			header.AddHeader("Authorization", "Bearer " + Token);
			header.AddHeader("Content-Type", "application/octet-stream");
			// The upload argument travels in this header because the body carries the raw file
			// bytes as octet-stream.
			header.AddHeader("Dropbox-API-Arg", argstr);
			_Log("Upload arg: " + argstr);

			BoxitRequest request = _AddRequest();
			StartCoroutine(request.UploadFile(url, header, localPath, remotePath, success, progress, failure, _Log, RemoveRequest, cancelFlag));
			return request.RequestId;
		}

		public void Sync(string localPath, string remotePath, Action aboutToDownload, Action aboutToUpload, Action<long, Metadata, SyncResultEnum> success, Action<long, float> progress, Action<long, string> failure) {
			_Log("syncing...");

			SyncMap syncMap = new SyncMap();
			syncMap.localPath = localPath;
			syncMap.remotePath = remotePath;
			syncMap.aboutToDownload = aboutToDownload;
			syncMap.aboutToUpload = aboutToUpload;

			// Remembers the metadata request id so _SyncGetMetadataSuccess and
			// _SyncGetMetadataFailure can find this map.
			syncMap.getMetadataRequestId = GetMetaData(remotePath, false, false, false, true, _SyncGetMetadataSuccess, _SyncGetMetadataFailure);

			syncMap.success = success;
			syncMap.progress = progress;
			syncMap.failure = failure;

			_AddSyncMap(syncMap);
		}
		/// <summary>
		/// Chooses the sync direction. If the local file exists, a missing remote or a later
		/// LatestTime uploads, an earlier one downloads, and equal times finish with None. If the
		/// local file is missing, a remote file is downloaded, otherwise the sync finishes with
		/// None.
		/// </summary>
		void _SyncGetMetadataSuccess(long requestId, Metadata result) {
			var syncMap = _GetSyncMapByGetMetadataRequestId(requestId);
			if (syncMap != null) {
				_Log("Sync:GetMetadata success");
				syncMap.remoteMetadata = result;
				// Kept on the map so the comparison below can use LatestTime.
				syncMap.localFile = new FileInfo(syncMap.localPath);

				if (syncMap.localFile.Exists) {
					if (result == null || (syncMap.LatestTime > result.ServerLocalTime)) {
						_Log("Sync: Local file exists, but the remote file does not exist or the local file is newer. Uploading...");
						syncMap.aboutToUpload();
						// Overwrite mode replaces the remote copy without a revision check, and
						// the returned id lets _SyncUploadSuccess find this map.
						syncMap.syncRequestId = Upload(syncMap.localPath, syncMap.remotePath, UploadModeEnum.overwrite, "", false, "", false, _SyncUploadSuccess, syncMap.progress, syncMap.failure);
					} else if (syncMap.LatestTime < result.ServerLocalTime) {
						_Log("Sync: Local file exists, but the remote file is newer. Downloading...");
						syncMap.aboutToDownload();
						// overwriteLocal is true so the newer remote copy replaces the local file.
						// No warning callback is passed.
						syncMap.syncRequestId = Download(syncMap.remotePath, syncMap.localPath, DownloadTypeEnum.Path, true, false, _SyncDownloadSuccess, syncMap.progress, null, syncMap.failure);
					} else {
						_Log("Sync: Local file exists, but the time stamps are equal. Done.");
						syncMap.success(requestId, result, SyncResultEnum.None);
						_RemoveSyncMap(syncMap);
					}
				} else {
					if (result == null) {
						_Log("Sync: Local file is missing and so is the remote file. No Sync performed.");
						syncMap.success(requestId, result, SyncResultEnum.None);
						_RemoveSyncMap(syncMap);
					} else {
						_Log("Sync: Local file is missing. Downloading...");
						syncMap.aboutToDownload();
						syncMap.syncRequestId = Download(syncMap.remotePath, syncMap.localPath, DownloadTypeEnum.Path, true, false, _SyncDownloadSuccess, syncMap.progress, null, syncMap.failure);
					}
				}
			}
		}
		/// <summary>
		/// A path/not_found error means the remote file is missing and starts an upload if the local
		/// file exists, else finishes with None; any other error ends the sync through failure.
		/// </summary>
		void _SyncGetMetadataFailure(long requestId, string message) {
			var syncMap = _GetSyncMapByGetMetadataRequestId(requestId);
			if (syncMap != null) {
				// Checks the disk directly because the success path, which builds localFile, did
				// not run here.
				if (message.Contains("path/not_found") && !File.Exists(syncMap.localPath)) {
					_Log("Sync: Local file is missing and so is the remote file. No Sync performed.");
					syncMap.success(requestId, null, SyncResultEnum.None);
					_RemoveSyncMap(syncMap);
				} else if (message.Contains("path/not_found")) {
					_Log("Sync: Remote file is missing. Uploading...");
					syncMap.aboutToUpload();
					syncMap.syncRequestId = Upload(syncMap.localPath, syncMap.remotePath, UploadModeEnum.overwrite, "", false, "", false, _SyncUploadSuccess, syncMap.progress, syncMap.failure);
				} else {
					syncMap.failure(requestId, message);
					_RemoveSyncMap(syncMap);
				}
			}
		}
		/// <summary>
		/// Records the server's time for the uploaded file as LatestTime, then reports BackedUp and
		/// forgets the map.
		/// </summary>
		void _SyncUploadSuccess(long requestId, Metadata result) {
			var syncMap = _GetSyncMapBySyncRequestId(requestId);
			if (syncMap != null) {
				_Log("Sync: Upload success");
				syncMap.LatestTime = result.ServerLocalTime;
				syncMap.success(requestId, result, SyncResultEnum.BackedUp);
				_RemoveSyncMap(syncMap);
			}
		}
		/// <summary>
		/// The download result carries no metadata, so the remote metadata captured in the earlier
		/// metadata step supplies both LatestTime and the object passed to success.
		/// </summary>
		void _SyncDownloadSuccess(long requestId, string result) {
			var syncMap = _GetSyncMapBySyncRequestId(requestId);
			if (syncMap != null) {
				_Log("Sync: Download success");
				syncMap.LatestTime = syncMap.remoteMetadata.ServerLocalTime;
				syncMap.success(requestId, syncMap.remoteMetadata, SyncResultEnum.Restored);
				_RemoveSyncMap(syncMap);
			}
		}

		/// <summary>
		/// The request also receives RemoveRequest through its constructor. Dictionary.Add throws
		/// if a RequestId is already present.
		/// </summary>
		BoxitRequest _AddRequest() {
			BoxitRequest request = new BoxitRequest(RemoveRequest);
			_requests.Add(request.RequestId, request);
			return request;
		}

		SyncMap _GetSyncMapByGetMetadataRequestId(long requestId) {
			for (int i = 0; i < _syncMaps.Count; i++) {
				if (_syncMaps[i].getMetadataRequestId == requestId) {
					return _syncMaps[i];
				}
			}
			return null;
		}

		SyncMap _GetSyncMapBySyncRequestId(long requestId) {
			for (int i = 0; i < _syncMaps.Count; i++) {
				if (_syncMaps[i].syncRequestId == requestId) {
					return _syncMaps[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Tolerates a request that was already removed, yet disposes it on every call.
		/// </summary>
		public void RemoveRequest(BoxitRequest request) {
			if (_requests.ContainsKey(request.RequestId)) {
				_requests.Remove(request.RequestId);
			} 
			request.Dispose();
			request = null;
		}

		void _AddSyncMap(SyncMap syncMap) {
			_syncMaps.Add(syncMap);
		}

		void _RemoveSyncMap(SyncMap syncMap) {
			_syncMaps.Remove(syncMap);
			syncMap = null;
		}

		/// <summary>
		/// Only the All level prints; WarningsAndErrors silences every message routed through here.
		/// </summary>
		void _Log(string text) {
			if (logLevel == LogLevelEnum.All) {
				Debug.Log(text);
			}
		}

		/// <summary>
		/// EscapeURL encodes spaces as '+', which is swapped for %20. For example, "my file.txt"
		/// becomes "my+file.txt" and then "my%20file.txt".
		/// </summary>
		string _UrlEncode(string value) {
			return WWW.EscapeURL(value).Replace("+", "%20");
		}
	}
}
