using System;
using System.IO;
using Boxit2.Responses;

namespace Boxit2.Complex_Requests {
	public enum SyncResultEnum {
		None,
		BackedUp,
		Restored,
	}

	public class SyncMap {
		public string localPath;
		public string remotePath;
		public Action aboutToDownload;
		public Action aboutToUpload;
		public Action<long, Metadata, SyncResultEnum> success;
		public Action<long, float> progress;
		public Action<long, string> failure;
		public long getMetadataRequestId;
		public long syncRequestId;
		public Metadata remoteMetadata;
		public FileInfo localFile;

		/// <summary>
		/// The local file's write time; setting it stamps the file, so both sides then carry the
		/// same time.
		/// </summary>
		public DateTime LatestTime {
			get { return File.GetLastWriteTime(localPath); }
			set { File.SetLastWriteTime(localPath, value); }
		}
	}
}
