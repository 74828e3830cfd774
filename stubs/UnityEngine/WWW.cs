// Stand-in for the Unity engine's WWW: the request is recorded through UnityStandIn.Engine.Record and never
// sent (no network); it is done at once, without error or response headers.
using System.Collections.Generic;
using System.Net;
using UnityStandIn;

namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url) { Engine.Record("www", url); }

		public bool isDone { get { return true; } }
		public string error { get { return null; } }
		public Dictionary<string, string> responseHeaders { get { return new Dictionary<string, string>(); } }

		/// <summary>URL encoding with a space as '+'.</summary>
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
