// Stands in for the Dropbox service that BoxitClient calls (www.dropbox.com/oauth2/authorize,
// api.dropboxapi.com/oauth2/token and /2/files/get_metadata, list_folder(/continue),
// content.dropboxapi.com/2/files/upload and download): a small HTTP server on 127.0.0.1
// keeping the files in a folder. Like Dropbox it matches paths without regard to case and shows each
// name in the case it was stored with. Codes come from /oauth2/authorize, tokens from trading a code
// once. The program reaches it through the engine stand-in's UNITY_WEB_HOSTS map (see Hosts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DropboxServer
{
    public class DropboxServer : IDisposable
    {
        const int PageSize = 100;
        readonly string root;
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string> codes = new Dictionary<string, string>();
        readonly HashSet<string> tokens = new HashSet<string>();
        readonly Dictionary<string, string> clientModified = new Dictionary<string, string>();

        public DropboxServer(string root)
        {
            this.root = Path.GetFullPath(root);
            Directory.CreateDirectory(this.root);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        public string Hosts
        {
            get { return string.Join(";", new[] { "www.dropbox.com", "api.dropboxapi.com", "content.dropboxapi.com" }.Select(h => h + "=" + Url)); }
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context.Request, context.Response);
                }
                catch (ApiError e)
                {
                    Reply(context.Response, e.Status, e.Status == 409 ? new JObject { ["error_summary"] = e.Message }.ToString(Formatting.None) : e.Message);
                }
                catch (Exception e)
                {
                    Reply(context.Response, 400, "Error in call to API function: " + e.Message);
                }
            }
        }

        void Handle(HttpListenerRequest request, HttpListenerResponse response)
        {
            string endpoint = request.Url.AbsolutePath;
            byte[] body;
            using (MemoryStream m = new MemoryStream())
            {
                request.InputStream.CopyTo(m);
                body = m.ToArray();
            }
            if (endpoint == "/oauth2/authorize")
            {
                // The code comes back as the reply body at once, with no sign-in or consent page
                // and no redirect, unlike Dropbox, which has the user approve the app first.
                string code = Guid.NewGuid().ToString("N");
                codes[code] = request.QueryString["client_id"];
                Reply(response, 200, code);
                return;
            }
            if (endpoint == "/oauth2/token")
            {
                Dictionary<string, string> form = Encoding.UTF8.GetString(body).Split('&').Select(f => f.Split(new[] { '=' }, 2)).ToDictionary(f => Uri.UnescapeDataString(f[0]), f => f.Length > 1 ? Uri.UnescapeDataString(f[1].Replace('+', ' ')) : "");
                string client;
                if (form["grant_type"] != "authorization_code" || !codes.TryGetValue(form["code"], out client) || client != form["client_id"])
                    throw new ApiError(400, "{\"error\":\"invalid_grant\",\"error_description\":\"code doesn't exist or has expired\"}");
                codes.Remove(form["code"]);
                string token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
                tokens.Add(token);
                // The token never expires and the reply holds only access_token and token_type,
                // while Dropbox's token reply also carries account_id.
                Reply(response, 200, new JObject { ["access_token"] = token, ["token_type"] = "bearer" }.ToString(Formatting.None));
                return;
            }
            string auth = request.Headers["Authorization"] ?? request.QueryString["authorization"] ?? "";
            if (!auth.StartsWith("Bearer ") || !tokens.Contains(auth.Substring(7)))
                throw new ApiError(401, "{\"error_summary\":\"invalid_access_token/\"}");
            string argText = request.Headers["Dropbox-API-Arg"] ?? request.QueryString["arg"];
            JObject arg = JsonConvert.DeserializeObject<JObject>(argText ?? Encoding.UTF8.GetString(body), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
            string path = (string)arg["path"];
            string file = LocalPath(path ?? "");
            switch (endpoint)
            {
                case "/2/files/get_metadata":
                    Reply(response, 200, Metadata(Existing(file, "path")).ToString(Formatting.None));
                    break;
                case "/2/files/list_folder":
                case "/2/files/list_folder/continue":
                    if (path == null)
                    {
                        string[] cursor = Encoding.UTF8.GetString(Convert.FromBase64String((string)arg["cursor"])).Split('\n');
                        arg = new JObject { ["path"] = cursor[0], ["recursive"] = cursor[1] == "True", ["offset"] = int.Parse(cursor[2]) };
                        file = LocalPath(cursor[0]);
                    }
                    if (!Directory.Exists(file))
                        throw new ApiError(409, "path/not_found/");
                    int offset = (int?)arg["offset"] ?? 0;
                    List<string> all = Directory.GetFileSystemEntries(file, "*", (bool?)arg["recursive"] == true ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).OrderBy(e => e, StringComparer.Ordinal).ToList();
                    bool more = all.Count > offset + PageSize;
                    Reply(response, 200, new JObject
                    {
                        ["entries"] = new JArray(all.Skip(offset).Take(PageSize).Select(Metadata)),
                        ["cursor"] = Convert.ToBase64String(Encoding.UTF8.GetBytes((string)arg["path"] + "\n" + (bool?)arg["recursive"] + "\n" + (offset + PageSize))),
                        ["has_more"] = more
                    }.ToString(Formatting.None));
                    break;
                case "/2/files/upload":
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    // Any file at the path is overwritten whatever the mode argument says, while
                    // Dropbox's default add mode does not overwrite an existing file.
                    File.WriteAllBytes(file, body);
                    clientModified[file] = string.IsNullOrEmpty((string)arg["client_modified"]) ? null : (string)arg["client_modified"];
                    Reply(response, 200, Metadata(file).ToString(Formatting.None));
                    break;
                case "/2/files/download":
                    Existing(file, "path");
                    Send(response, 200, File.ReadAllBytes(file));
                    break;
                default:
                    throw new ApiError(404, "Unknown API function: " + endpoint);
            }
        }

        string LocalPath(string path)
        {
            if (path != "" && !path.StartsWith("/") || path.Split('/').Contains(".."))
                throw new ApiError(400, "Error in call to API function: 'path' does not match pattern");
            string local = root;
            foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                local = (Directory.Exists(local) ? Directory.GetFileSystemEntries(local).FirstOrDefault(e => string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) : null) ?? Path.Combine(local, name);
            return local;
        }

        static string Existing(string file, string field)
        {
            if (!File.Exists(file) && !Directory.Exists(file))
                throw new ApiError(409, field + "/not_found/");
            return file;
        }

        JObject Metadata(string file)
        {
            string display = "/" + file.Substring(root.Length).TrimStart('/');
            // No id, rev or content_hash is given here, though Dropbox includes them in file
            // metadata.
            JObject m = new JObject { [".tag"] = File.Exists(file) ? "file" : "folder", ["name"] = Path.GetFileName(file), ["path_lower"] = display.ToLowerInvariant(), ["path_display"] = display };
            if (File.Exists(file))
            {
                FileInfo info = new FileInfo(file);
                string serverModified = info.LastWriteTimeUtc.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "Z";
                string client;
                m["client_modified"] = clientModified.TryGetValue(file, out client) && client != null ? client : serverModified;
                m["server_modified"] = serverModified;
                m["size"] = info.Length;
            }
            return m;
        }

        static void Reply(HttpListenerResponse response, int status, string text)
        {
            Send(response, status, Encoding.UTF8.GetBytes(text));
        }

        static void Send(HttpListenerResponse response, int status, byte[] body)
        {
            response.StatusCode = status;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        class ApiError : Exception
        {
            public readonly int Status;

            public ApiError(int status, string message) : base(message)
            {
                Status = status;
            }
        }
    }
}
