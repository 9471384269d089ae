// Stands in for the Google Drive service behind UnityGoogleDrive: the Drive is the folder that the
// environment variable UNITY_GOOGLE_DRIVE_FOLDER names, and a file's id is its path in that folder
// ("root" is the folder itself). Without the folder every request fails.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using File = UnityGoogleDrive.Data.File;

namespace UnityGoogleDrive
{
    internal static class LocalDrive
    {
        internal const string FolderMimeType = "application/vnd.google-apps.folder";

        private static string Folder
        {
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_GOOGLE_DRIVE_FOLDER") ?? "."); }
        }

        internal static bool Reachable
        {
            get { return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_GOOGLE_DRIVE_FOLDER")) && Directory.Exists(Folder); }
        }

        internal static string Child(string parentId, string name)
        {
            return parentId == "root" ? name : parentId + "/" + name;
        }

        internal static string PathOf(string id)
        {
            if (!Reachable)
                throw new IOException("Google Drive can't be reached");
            string path = Path.GetFullPath(id == "root" ? Folder : Path.Combine(Folder, id));
            if (path != Folder && !path.StartsWith(Folder + Path.DirectorySeparatorChar))
                throw new IOException("Not in the Drive: " + id);
            return path;
        }

        internal static File Describe(string id)
        {
            string path = PathOf(id);
            bool folder = Directory.Exists(path);
            if (!folder && !System.IO.File.Exists(path))
                throw new FileNotFoundException("File not found: " + id);
            // Name and times come from the file system. The type is either the folder type or
            // application/octet-stream, whereas Drive reports the type a file was uploaded with or
            // found to have.
            return new File
            {
                Id = id,
                Name = Path.GetFileName(path),
                MimeType = folder ? FolderMimeType : "application/octet-stream",
                Size = folder ? (long?)null : new FileInfo(path).Length,
                ModifiedTime = folder ? Directory.GetLastWriteTimeUtc(path) : System.IO.File.GetLastWriteTimeUtc(path)
            };
        }

        internal static List<File> List(string parentId)
        {
            return Directory.GetFileSystemEntries(PathOf(parentId)).OrderBy(p => p, StringComparer.Ordinal)
                .Select(p => Describe(Child(parentId, Path.GetFileName(p)))).ToList();
        }

        // A second file of the same name in the same folder replaces the first.
        internal static File Write(File file)
        {
            string id = Child(file.Parents != null && file.Parents.Count > 0 ? file.Parents[0] : "root", file.Name);
            string path = PathOf(id);
            if (file.MimeType == FolderMimeType)
            {
                Directory.CreateDirectory(path);
            }
            else
            {
                System.IO.File.WriteAllBytes(path, file.Content ?? new byte[0]);
                if (file.ModifiedTime != null)
                    System.IO.File.SetLastWriteTimeUtc(path, file.ModifiedTime.Value.ToUniversalTime());
            }
            return Describe(id);
        }
    }
}
