// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP (and file://) on a worker thread,
// polled by coroutines, which see it done from the frame after it ends, as in the engine.
// UNITY_WEB_HOSTS ("host=http://127.0.0.1:port;host2=...") sends a remote host to a local replacement
// server; a request to any other remote host fails without leaving the machine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        readonly string method;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        internal readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
        WebRequest request;
        volatile bool done;
        int doneFrame;
        volatile bool aborted;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public int timeout { get; set; }
        public bool chunkedTransfer { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get { return done && Time.frameCount > doneFrame; } }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public float downloadProgress { get; private set; }
        public float uploadProgress { get; private set; }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        }

        public static UnityWebRequest Post(string url, WWWForm form)
        {
            return new UnityWebRequest(url, "POST") { uploadHandler = new UploadHandlerRaw(form.data) { contentType = "application/x-www-form-urlencoded" }, downloadHandler = new DownloadHandlerBuffer() };
        }

        public void SetRequestHeader(string name, string value)
        {
            headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call starts a second run here, while the engine throws
            // InvalidOperationException for a request that has already been sent.
            Task.Run(() => Run());
            return new UnityWebRequestAsyncOperation(this);
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            aborted = true;
            WebRequest r = request;
            if (r != null)
                r.Abort();
        }

        public void Dispose()
        {
            Abort();
        }

        void Run()
        {
            try
            {
                request = WebRequest.Create(MapHost(url));
                request.Proxy = null;
                request.Method = method;
                if (timeout > 0)
                    request.Timeout = timeout * 1000;
                if (uploadHandler != null)
                    request.ContentType = uploadHandler.contentType;
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        request.ContentType = h.Value;
                    else
                        request.Headers[h.Key] = h.Value;
                }
                if (uploadHandler != null)
                    using (Stream s = request.GetRequestStream())
                        Copy(new MemoryStream(uploadHandler.data), s, uploadHandler.data.Length, true);
                else if (method == "POST" || method == "PUT")
                    request.ContentLength = 0;
                uploadProgress = 1f;
                if (aborted)
                    throw new WebException("Request aborted");
                WebResponse response;
                try
                {
                    response = request.GetResponse();
                }
                catch (WebException e) when (e.Response != null)
                {
                    response = e.Response;
                }
                using (response)
                {
                    HttpWebResponse http = response as HttpWebResponse;
                    responseCode = http != null ? (long)http.StatusCode : 200;
                    responseHeaders["STATUS"] = http != null ? "HTTP/1.1 " + responseCode + " " + http.StatusDescription : "HTTP/1.1 200 OK";
                    foreach (string key in response.Headers.AllKeys)
                        responseHeaders[key] = response.Headers[key];
                    MemoryStream body = new MemoryStream();
                    using (Stream s = response.GetResponseStream())
                        Copy(s, body, response.ContentLength, false);
                    if (isHttpError)
                        error = responseHeaders["STATUS"].Substring(9);
                    if (downloadHandler != null)
                        downloadHandler.Receive(body.ToArray());
                    downloadProgress = 1f;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = aborted ? "Request aborted" : e.Message;
            }
            doneFrame = Time.frameCount;
            done = true;
        }

        void Copy(Stream from, Stream to, long length, bool upload)
        {
            byte[] buffer = new byte[65536];
            long total = 0;
            int n;
            while ((n = from.Read(buffer, 0, buffer.Length)) > 0)
            {
                if (aborted)
                    throw new WebException("Request aborted");
                to.Write(buffer, 0, n);
                total += n;
                float p = length > 0 ? (float)total / length : 0f;
                if (upload)
                    uploadProgress = p;
                else
                    downloadProgress = p;
            }
        }

        static string MapHost(string url)
        {
            int start = url.IndexOf("://", StringComparison.Ordinal);
            if (start < 0)
                return url;
            start += 3;
            int end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
            if (end < 0)
                end = url.Length;
            string host = url.Substring(start, end - start);
            string name = host.Split(':')[0];
            foreach (string pair in (Environment.GetEnvironmentVariable("UNITY_WEB_HOSTS") ?? "").Split(';'))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                if (kv.Length == 2 && (kv[0].Trim().Equals(host, StringComparison.OrdinalIgnoreCase) || kv[0].Trim().Equals(name, StringComparison.OrdinalIgnoreCase)))
                    return kv[1].Trim().TrimEnd('/') + url.Substring(end);
            }
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) || name == "localhost" || name.StartsWith("127.", StringComparison.Ordinal))
                return url;
            throw new WebException("Cannot resolve destination host");
        }
    }
}
