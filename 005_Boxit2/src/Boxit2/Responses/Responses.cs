using System;
using System.Collections.Generic;
using System.Globalization;

namespace Boxit2.Responses {
	public class Token {
		public string access_token;
	}

	/// <summary>
	/// The service's ".tag" key is read into tag.
	/// </summary>
	public class Metadata {
		public string tag;
		public string path_lower;
		public string path_display;
		public string client_modified;
		public string server_modified;
		public long size;

		public DateTime ServerLocalTime { get { return DateTime.Parse(server_modified, CultureInfo.InvariantCulture); } }
	}

	/// <summary>
	/// One page of a folder listing; ListAllFoldersAndFiles adds every page's entries to one.
	/// </summary>
	public class CombinedList {
		public List<Metadata> entries = new List<Metadata>();
		public string cursor;
		public bool has_more;
	}

	public class GetCopyReferenceResult {
	}

	public class SaveCopyReferenceResult {
	}

	public class GetTemporaryLinkResult {
	}
}
