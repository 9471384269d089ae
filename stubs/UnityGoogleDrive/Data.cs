// Stands in for UnityGoogleDrive's data classes (Elringus): a Drive file and a page of files.
using System;
using System.Collections.Generic;

namespace UnityGoogleDrive.Data
{
    public class File
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string MimeType { get; set; }
        public long? Size { get; set; }
        public DateTime? ModifiedTime { get; set; }
        public List<string> Parents { get; set; }
        public byte[] Content { get; set; }
    }

    public class FileList
    {
        public List<File> Files { get; set; }
        public string NextPageToken { get; set; }
    }
}
