// Stand-in for UnityEngine.Networking's download and upload handlers: they hold the bytes a
// UnityWebRequest sends and receives (DownloadHandlerFile writes them to its file).
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string text { get { return data == null ? null : Encoding.UTF8.GetString(data); } }

        public void Dispose()
        {
        }

        internal virtual void Receive(byte[] bytes)
        {
            data = bytes;
        }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Here data stays null, while the engine's DownloadHandlerFile throws
        /// NotSupportedException when its data is read.
        /// </summary>
        internal override void Receive(byte[] bytes)
        {
            File.WriteAllBytes(path, bytes);
        }
    }

    public class UploadHandler
    {
        internal byte[] data;
        public string contentType { get; set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
