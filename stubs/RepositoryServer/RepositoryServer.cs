// Stands in for a content repository server that the app's Integration.API.HTTPImpl calls under a
// repository's host and base path: POST posts (begin an upload), posts/upload/{id}/part,
// part/{partId}, project, files, commit; GET posts (paged), posts/{id}/download_project, filters.
// A small HTTP server on 127.0.0.1 keeping committed posts and their files in a folder; categories
// and filters are read from categories.json and filters.json there. The program reaches it through
// the engine stand-in's UNITY_WEB_HOSTS map (repository host=Url).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RepositoryServer
{
    public class RepositoryServer : IDisposable
    {
        readonly string root;
        readonly string basePath;
        readonly string token;
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Upload> uploads = new Dictionary<string, Upload>();

        /// <summary>
        /// token: when set, requests must carry "Authorization: Basic token" or "Bearer token".
        /// </summary>
        public RepositoryServer(string root, string basePath, string token)
        {
            this.root = Path.GetFullPath(root);
            this.basePath = "/" + basePath.Trim('/');
            this.token = token;
            Directory.CreateDirectory(Path.Combine(this.root, "posts"));
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        public void Dispose()
        {
            listener.Close();
        }

        void Serve()
        {
            while (true)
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
                byte[] body;
                using (MemoryStream m = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(m);
                    body = m.ToArray();
                }
                int status = 200;
                byte[] reply;
                try
                {
                    reply = Handle(context.Request.HttpMethod, context.Request.Url, context.Request.Headers["Authorization"], body);
                }
                catch (ApiError e)
                {
                    status = e.Status;
                    reply = Json(new JObject { ["details"] = e.Message });
                }
                catch (Exception e)
                {
                    status = 400;
                    reply = Json(new JObject { ["details"] = e.Message });
                }
                context.Response.StatusCode = status;
                context.Response.ContentLength64 = reply.Length;
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        byte[] Handle(string method, Uri url, string auth, byte[] body)
        {
            string path = url.AbsolutePath;
            if (!path.StartsWith(basePath == "/" ? "/" : basePath + "/", StringComparison.Ordinal))
                throw new ApiError(404, "Not found");
            if (token != null && auth != "Basic " + token && auth != "Bearer " + token)
                throw new ApiError(401, "Authentication failed");
            string[] s = path.Substring(basePath.Length).Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            Dictionary<string, string> query = url.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(q => q.Split(new[] { '=' }, 2))
                .ToDictionary(q => Uri.UnescapeDataString(q[0]), q => q.Length > 1 ? Uri.UnescapeDataString(q[1].Replace('+', ' ')) : "");
            string subRepository, perPage, page;
            query.TryGetValue("sub_repository_id", out subRepository);
            if (method == "GET" && s.Length == 1 && s[0] == "filters")
                return Json(ReadArray("filters.json"));
            if (method == "GET" && s.Length == 1 && s[0] == "posts")
                return Json(ListPosts(subRepository, int.Parse(query.TryGetValue("per_page", out perPage) ? perPage : "10"), int.Parse(query.TryGetValue("page", out page) ? page : "1")));
            if (method == "GET" && s.Length == 3 && s[0] == "posts" && s[2] == "download_project")
                return File.ReadAllBytes(ProjectFile(s[1], subRepository));
            if (method == "POST" && s.Length == 1 && s[0] == "posts")
                return Json(new JObject { ["post_upload_id"] = BeginUpload(JObject.Parse(Encoding.UTF8.GetString(body))) });
            if (method == "POST" && s.Length >= 4 && s[0] == "posts" && s[1] == "upload")
                return Json(UploadStep(FindUpload(s[2]), s.Skip(3).ToArray(), body));
            throw new ApiError(404, "Not found");
        }

        JArray ReadArray(string name)
        {
            string file = Path.Combine(root, name);
            return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
        }

        string PostFolder(string id)
        {
            if (id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || id.Contains(".."))
                throw new ApiError(400, "Invalid post id");
            return Path.Combine(root, "posts", id);
        }

        IEnumerable<JObject> Posts(string subRepository)
        {
            return Directory.GetDirectories(Path.Combine(root, "posts"))
                .Select(d => Path.Combine(d, "post.json")).Where(File.Exists)
                .Select(f => JObject.Parse(File.ReadAllText(f)))
                .Where(p => subRepository == null || (string)p["sub_repository_id"] == subRepository);
        }

        /// <summary>
        /// Newest first; page counts from 1.
        /// </summary>
        JObject ListPosts(string subRepository, int perPage, int page)
        {
            if (perPage <= 0 || page <= 0)
                throw new ApiError(400, "per_page and page must be positive");
            List<JObject> posts = Posts(subRepository).OrderByDescending(p => (string)p["date"], StringComparer.Ordinal)
                .ThenBy(p => (string)p["remote_post_id"], StringComparer.Ordinal).Skip((page - 1) * perPage).Take(perPage).ToList();
            foreach (JObject post in posts)
                post.Remove("sub_repository_id");
            return new JObject { ["posts"] = new JArray(posts), ["categories"] = ReadArray("categories.json") };
        }

        string ProjectFile(string id, string subRepository)
        {
            string file = Path.Combine(PostFolder(id), "project");
            if (!File.Exists(file) || !Posts(subRepository).Any(p => (string)p["remote_post_id"] == id))
                throw new ApiError(404, "No project file for post " + id);
            return file;
        }

        string BeginUpload(JObject body)
        {
            if (string.IsNullOrEmpty((string)body["name"]))
                throw new ApiError(400, "A post needs a name");
            string id = Guid.NewGuid().ToString("N");
            uploads[id] = new Upload { Id = id, Body = body, Folder = Path.Combine(root, "uploads", id) };
            Directory.CreateDirectory(uploads[id].Folder);
            return id;
        }

        Upload FindUpload(string id)
        {
            Upload upload;
            if (!uploads.TryGetValue(id, out upload))
                throw new ApiError(404, "No upload " + id);
            return upload;
        }

        JObject UploadStep(Upload upload, string[] step, byte[] body)
        {
            if (step.Length == 1 && step[0] == "part")
            {
                upload.Parts.Add(JObject.Parse(Encoding.UTF8.GetString(body)));
                return new JObject { ["part_id"] = (upload.Parts.Count - 1).ToString() };
            }
            if (step.Length == 2 && step[0] == "part")
            {
                int part;
                if (!int.TryParse(step[1], out part) || part < 0 || part >= upload.Parts.Count)
                    throw new ApiError(404, "No part " + step[1]);
                File.WriteAllBytes(Path.Combine(upload.Folder, "part" + part), body);
            }
            else if (step.Length == 1 && step[0] == "project")
                File.WriteAllBytes(Path.Combine(upload.Folder, "project"), body);
            else if (step.Length == 1 && step[0] == "files")
                File.WriteAllBytes(Path.Combine(upload.Folder, "file" + Directory.GetFiles(upload.Folder, "file*").Length), body);
            else if (step.Length == 1 && step[0] == "commit")
                return new JObject { ["remote_post_reference"] = Commit(upload) };
            else
                throw new ApiError(404, "Not found");
            return new JObject();
        }

        /// <summary>
        /// A post needs its project file. It replaces previous_remote_post_id when that post exists.
        /// </summary>
        JObject Commit(Upload upload)
        {
            if (!File.Exists(Path.Combine(upload.Folder, "project")))
                throw new ApiError(400, "The post has no project file");
            string previous = (string)upload.Body["previous_remote_post_id"];
            string id = !string.IsNullOrEmpty(previous) && Directory.Exists(PostFolder(previous)) ? previous : Guid.NewGuid().ToString("N");
            JObject post = new JObject
            {
                ["remote_post_id"] = id,
                ["title"] = upload.Body["name"],
                ["date"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                ["post_url"] = Url + basePath.TrimEnd('/') + "/posts/" + id,
                ["categories_ids"] = new JArray(),
                ["filter_ids"] = new JArray(upload.Parts.SelectMany(p => p["filter_ids"] as JArray ?? new JArray()).Distinct(JToken.EqualityComparer)),
                ["keywords"] = new JArray(),
                ["solnevan_project_file_info"] = upload.Body["project_file_info"],
                ["extra"] = new JArray((upload.Body["extra"] as JArray ?? new JArray()).Select(e => new JObject { ["key"] = e["name"], ["value"] = e["value"], ["array_value"] = e["array_value"] })),
                ["sub_repository_id"] = upload.Body["sub_repository_id"]
            };
            string folder = PostFolder(id);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.Move(upload.Folder, folder);
            File.WriteAllText(Path.Combine(folder, "post.json"), post.ToString(Formatting.None));
            uploads.Remove(upload.Id);
            post.Remove("sub_repository_id");
            return post;
        }

        static byte[] Json(JToken json)
        {
            return Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
        }

        class Upload
        {
            public string Id;
            public JObject Body;
            public string Folder;
            public readonly List<JObject> Parts = new List<JObject>();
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
