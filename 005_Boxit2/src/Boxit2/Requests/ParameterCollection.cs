using System.Collections.Generic;
using UnityEngine;

namespace Boxit2.Requests {
	/// <summary>
	/// Headers go on the request; fields, when any are added, make the body a URL-encoded form.
	/// </summary>
	public class ParameterCollection {
		internal readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		internal WWWForm form;

		public void AddField(string name, string value) {
			if (form == null) {
				form = new WWWForm();
			}
			form.AddField(name, value);
		}

		public void AddHeader(string name, string value) {
			headers[name] = value;
		}
	}
}
