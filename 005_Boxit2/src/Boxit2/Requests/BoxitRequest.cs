/*
 * Each service call is an iterator that yields once per frame while _Done polls the web request.
 * _Failed then checks the result, and _Parse reads the JSON reply. Results go to callbacks tagged
 * with RequestId. _www holds the request in flight, and each _Send replaces it. Dispose releases
 * whichever request is held last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Boxit2.Responses;
using UnityEngine;
using UnityEngine.Networking;

namespace Boxit2.Requests {
	/// <summary>
	/// One call to the service, run as a coroutine over the engine's web requests. Every call ends
	/// with exactly one of success, warning or failure and then hands the request to remove.
	/// </summary>
	public class BoxitRequest {
		/// <summary>
		/// One counter for all requests; Interlocked gives concurrent constructors distinct ids,
		/// the first being 1.
		/// </summary>
		static long _lastId;
		UnityWebRequest _www;

		public long RequestId { get; private set; }

		public BoxitRequest(Action<BoxitRequest> remove) {
			RequestId = Interlocked.Increment(ref _lastId);
		}

		public IEnumerator Post<T>(string url, ParameterCollection parameters, string body, Action<long, T> success, Action<long, string> failure, Action<string> log, Action<BoxitRequest> remove) {
			// When fields were added, they are posted as a form; otherwise body is sent as raw
			// UTF-8 bytes. parameters is dereferenced, so it must not be null.
			_Send(parameters.form != null ? UnityWebRequest.Post(url, parameters.form) : _Raw(url, Encoding.UTF8.GetBytes(body)), parameters);
			while (!_Done(null, false, null)) {
				yield return null;
			}
			// On failure the failure callback has already run inside _Failed.
			if (!_Failed(failure, log)) {
				success(RequestId, _Parse<T>());
			}
			_End(remove);
		}

		public IEnumerator ListAllFoldersAndFiles(string url, string continueUrl, ParameterCollection header, string body, Action<long, CombinedList> success, Action<long, string> failure, Action<string> log, Action<BoxitRequest> remove) {
			CombinedList all = new CombinedList();
			CombinedList page;
			do {
				// The first page goes to url with the caller's body; every later page goes to
				// continueUrl with a body holding only the previous page's cursor.
				_Send(_Raw(url, Encoding.UTF8.GetBytes(body)), header);
				while (!_Done(null, false, null)) {
					yield return null;
				}
				// A failure on any page discards the pages already collected, and success is never
				// called.
				if (_Failed(failure, log)) {
					_End(remove);
					yield break;
				}
				page = _Parse<CombinedList>();
				all.entries.AddRange(page.entries);
				url = continueUrl;
				// A cursor of "abc" gives the body {"cursor":"abc"}.
				body = "{\"cursor\":\"" + page.cursor + "\"}";
			} while (page.has_more);
			success(RequestId, all);
			_End(remove);
		}

		/// <summary>
		/// The file is written only when the whole download succeeded; an existing file that may not
		/// be overwritten ends the call with a warning.
		/// </summary>
		public IEnumerator DownloadFile(string url, string remotePath, string localPath, bool overwriteLocal, Action<long, string> success, Action<long, float> progress, Action<long, string> warning, Action<long, string> failure, Action<string> log, Action<BoxitRequest> remove, CancelFlag cancelFlag) {
			// Checked before any network traffic, so nothing is downloaded.
			if (!overwriteLocal && File.Exists(localPath)) {
				log("Not downloading " + remotePath + ": " + localPath + " exists");
				if (warning != null) {
					warning(RequestId, "File exists: " + localPath);
				}
				_End(remove);
				yield break;
			}
			_Send(UnityWebRequest.Get(url), null);
			while (!_Done(progress, false, cancelFlag)) {
				yield return null;
			}
			if (!_Failed(failure, log)) {
				try {
					// Missing parent folders are created; a relative localPath resolves against
					// the current directory.
					Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(localPath)));
					File.WriteAllBytes(localPath, _www.downloadHandler.data);
					success(RequestId, localPath);
				} catch (IOException e) {
					failure(RequestId, e.Message);
				} catch (UnauthorizedAccessException e) {
					failure(RequestId, e.Message);
				}
			}
			_End(remove);
		}

		public IEnumerator DownloadThumbnail(string url, string remotePath, int width, int height, Action<long, Texture2D> success, Action<long, float> progress, Action<long, string> failure, Action<string> log, Action<BoxitRequest> remove) {
			log("Thumbnail of " + remotePath);
			_Send(UnityWebRequest.Get(url), null);
			while (!_Done(progress, false, null)) {
				yield return null;
			}
			if (!_Failed(failure, log)) {
				// LoadImage resizes the texture to the decoded image, so width and height only set
				// its starting size.
				Texture2D texture = new Texture2D(width, height);
				texture.LoadImage(_www.downloadHandler.data);
				success(RequestId, texture);
			}
			_End(remove);
		}

		public IEnumerator UploadFile(string url, ParameterCollection header, string localPath, string remotePath, Action<long, Metadata> success, Action<long, float> progress, Action<long, string> failure, Action<string> log, Action<BoxitRequest> remove, CancelFlag cancelFlag) {
			byte[] data = null;
			try {
				// The whole file is read into memory before sending, and a read error is reported
				// before any request exists.
				data = File.ReadAllBytes(localPath);
			} catch (Exception e) {
				failure(RequestId, e.Message);
				_End(remove);
				yield break;
			}
			log("Uploading " + localPath + " to " + remotePath);
			_Send(_Raw(url, data), header);
			// upload is true, so progress reports uploadProgress rather than downloadProgress.
			while (!_Done(progress, true, cancelFlag)) {
				yield return null;
			}
			if (!_Failed(failure, log)) {
				success(RequestId, _Parse<Metadata>());
			}
			_End(remove);
		}

		/// <summary>
		/// _www is set to null, so a second call does nothing.
		/// </summary>
		public void Dispose() {
			if (_www != null) {
				_www.Dispose();
				_www = null;
			}
		}

		static UnityWebRequest _Raw(string url, byte[] body) {
			// The buffered download handler keeps the reply's text for _Failed and _Parse.
			return new UnityWebRequest(url, "POST") { uploadHandler = new UploadHandlerRaw(body), downloadHandler = new DownloadHandlerBuffer() };
		}

		void _Send(UnityWebRequest www, ParameterCollection header) {
			// Set before sending, so _Done, _Failed and _Parse all read this request.
			_www = www;
			if (header != null) {
				foreach (KeyValuePair<string, string> h in header.headers) {
					www.SetRequestHeader(h.Key, h.Value);
				}
			}
			www.SendWebRequest();
		}

		/// <summary>
		/// Reports progress while the request runs, and aborts it once the flag asks to cancel.
		/// </summary>
		bool _Done(Action<long, float> progress, bool upload, CancelFlag cancelFlag) {
			// The flag is read on every poll, so a cancel takes effect by the next frame.
			if (cancelFlag != null && cancelFlag.cancel) {
				_www.Abort();
			}
			if (progress != null) {
				// Reported on every poll, even before any bytes have moved.
				progress(RequestId, upload ? _www.uploadProgress : _www.downloadProgress);
			}
			return _www.isDone;
		}

		/// <summary>
		/// The failure message carries the service's answer, e.g. its error_summary "path/not_found/".
		/// </summary>
		bool _Failed(Action<long, string> failure, Action<string> log) {
			if (!_www.isNetworkError && !_www.isHttpError) {
				return false;
			}
			// A network error has no reply body, so only _www.error is reported.
			string message = _www.error + (_www.isHttpError ? ": " + _www.downloadHandler.text : "");
			log(_www.url + " failed: " + message);
			failure(RequestId, message);
			return true;
		}

		T _Parse<T>() {
			// The rename is plain text over the whole reply, so it also renames the ".tag" key
			// inside every entry of a CombinedList page.
			return JsonUtility.FromJson<T>(_www.downloadHandler.text.Replace("\".tag\"", "\"tag\""));
		}

		void _End(Action<BoxitRequest> remove) {
			remove(this);
		}
	}
}
