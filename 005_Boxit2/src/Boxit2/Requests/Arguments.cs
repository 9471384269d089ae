/*
 * Plain argument types for the storage service's requests. Their public field names are the keys
 * the requests carry, so renaming a field changes what is sent. The enums give the string tags
 * that some requests take.
 */
namespace Boxit2.Requests {
	public class GetMetadataArg {
		public string path;
		public bool include_media_info;
		public bool include_deleted;
		public bool include_has_explicit_shared_members;
	}

	public class RelocationArg {
		public string from_path;
		public string to_path;
	}

	public class GetCopyReferenceArg {
		public string path;
	}

	public class SaveCopyReferenceArg {
		public string copy_reference;
		public string path;
	}

	public class ListFolderArg {
		public string path;
		public bool recursive;
	}

	public class CreateFolderArg {
		public string path;
	}

	public class DeleteArg {
		public string path;
	}

	public class GetTemporaryLinkArg {
		public string path;
	}

	/// <summary>
	/// Field order matters: BoxitClient strips "client_modified" together with the comma that
	/// follows it.
	/// </summary>
	public class UploadArg {
		public string path;
		/// <summary>
		/// Takes an UploadModeEnum name, such as "overwrite" or "update".
		/// </summary>
		public string mode;
		public bool autorename;
		/// <summary>
		/// This must stay followed by another field, here mute, because the comma removed with it
		/// has to exist.
		/// </summary>
		public string client_modified;
		public bool mute;
	}

	public class CancelFlag {
		public bool cancel;
	}

	public enum DownloadTypeEnum {
		Path,
		Id,
		Rev,
		File,
	}

	// The names are sent as the service's mode tags.
	public enum UploadModeEnum {
		overwrite,
		update,
	}

	public enum ThumbnailFormatEnum {
		jpeg,
		png,
	}

	public enum ThumbnailSizeEnum {
		w32h32,
		w64h64,
		w128h128,
		w640h480,
		w1024h768,
	}
}
