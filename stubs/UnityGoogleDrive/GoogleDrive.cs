// Stands in for UnityGoogleDrive (Elringus): sign-in, settings, the Files requests and the path
// helper, answered by the local Drive folder (LocalDrive.cs); the real service is never reached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityGoogleDrive.Data;
using File = UnityGoogleDrive.Data.File;

namespace UnityGoogleDrive
{
    public class GoogleDriveSettings
    {
        public string LoopbackResponseHtml { get; set; }

        public static GoogleDriveSettings LoadFromResources()
        {
            return new GoogleDriveSettings();
        }

        public bool IsAnyAuthTokenCached()
        {
            return AuthController.signedIn;
        }

        public void DeleteCachedAuthTokens()
        {
            AuthController.signedIn = false;
        }
    }

    public static class AuthController
    {
        internal static bool signedIn;

        public static event Action<bool> OnAccessTokenRefreshed;

        // Signs in at once where the Drive's folder is there; no browser is opened.
        public static void RefreshAccessToken()
        {
            signedIn = LocalDrive.Reachable;
            if (OnAccessTokenRefreshed != null)
                OnAccessTokenRefreshed(signedIn);
        }

        // Sign-in never waits, so there is nothing to cancel.
        public static void CancelAuth()
        {
        }
    }

    public abstract class GoogleDriveRequest<T> : IDisposable
    {
        public List<string> Fields { get; set; }
        public T ResponseData { get; private set; }
        public string Error { get; private set; }
        public bool IsDone { get; private set; }

        public bool IsError
        {
            get { return Error != null; }
        }

        public float Progress
        {
            get { return IsDone ? 1f : 0f; }
        }

        protected abstract T Run();

        // The folder answers at once; the null returned lets a coroutine that yields it wait a frame.
        public object Send()
        {
            try
            {
                ResponseData = Run();
            }
            catch (Exception e)
            {
                Error = e.Message;
            }
            IsDone = true;
            return null;
        }

        public void Dispose()
        {
            ResponseData = default(T);
        }
    }

    public static class GoogleDriveFiles
    {
        // Reads the query's "'id' in parents", "name = '...'" and "mimeType = '...'" terms; a page
        // token is the index of the page's first file.
        public class ListRequest : GoogleDriveRequest<FileList>
        {
            public string Q { get; set; }
            public int PageSize { get; set; } = 100;
            public string PageToken { get; set; }

            protected override FileList Run()
            {
                string name = Term("name"), mimeType = Term("mimeType");
                List<File> found = LocalDrive.List(Term("in parents") ?? "root")
                    .Where(f => (name == null || f.Name == name) && (mimeType == null || f.MimeType == mimeType)).ToList();
                int start = PageToken == null ? 0 : int.Parse(PageToken);
                return new FileList
                {
                    Files = found.Skip(start).Take(PageSize).ToList(),
                    NextPageToken = start + PageSize < found.Count ? (start + PageSize).ToString() : null
                };
            }

            private string Term(string field)
            {
                Match m = Regex.Match(Q ?? "", field == "in parents" ? "'([^']*)' in parents" : "\\b" + field + " = '([^']*)'");
                return m.Success ? m.Groups[1].Value : null;
            }
        }

        public class CreateRequest : GoogleDriveRequest<File>
        {
            private readonly File file;

            internal CreateRequest(File file)
            {
                this.file = file;
            }

            protected override File Run()
            {
                return LocalDrive.Write(file);
            }
        }

        public class DownloadRequest : GoogleDriveRequest<File>
        {
            private readonly string fileId;

            internal DownloadRequest(string fileId)
            {
                this.fileId = fileId;
            }

            protected override File Run()
            {
                File file = LocalDrive.Describe(fileId);
                file.Content = System.IO.File.ReadAllBytes(LocalDrive.PathOf(fileId));
                return file;
            }
        }

        // The folder keeps no content types: a file's type is told from whether it is a folder.
        public static CreateRequest Create(File file, string uploadMimeType = null)
        {
            return new CreateRequest(file);
        }

        public static DownloadRequest Download(string fileId)
        {
            return new DownloadRequest(fileId);
        }
    }

    public static class Helpers
    {
        public class ProgressRefRequest
        {
            public GoogleDriveFiles.CreateRequest request;
        }

        // Writes the file at a "/"-separated path from the Drive's root (or its app data folder),
        // replacing a file already there; the task's result is the file's id.
        public static Task<string> CreateOrUpdateFileAtPathAsync(File file, string path, ProgressRefRequest progress, bool appData, bool createMissingFolders, string uploadMimeType)
        {
            return Task.Run(() =>
            {
                string[] names = path.Trim('/').Split('/');
                string parentId = appData ? "appDataFolder" : "root";
                foreach (string name in names.Take(names.Length - 1))
                    parentId = LocalDrive.Child(parentId, name);
                if (createMissingFolders)
                    Directory.CreateDirectory(LocalDrive.PathOf(parentId));
                file.Name = names.Last();
                file.Parents = new List<string> { parentId };
                progress.request = GoogleDriveFiles.Create(file, uploadMimeType);
                progress.request.Send();
                if (progress.request.IsError)
                    throw new IOException(progress.request.Error);
                return progress.request.ResponseData.Id;
            });
        }
    }
}
