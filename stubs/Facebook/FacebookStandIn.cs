// Settings of the Facebook SDK stand-in (no Facebook counterpart): who signs in, and where the stand-in's Graph
// store (users, scores, app requests) is kept.
using System;

namespace UnityStandIn
{
	public static class FacebookStandIn
	{
		/// <summary>
		/// The local user that FB.Login signs in (created in the store on first login). Null or empty: the login
		/// dialog is cancelled.
		/// </summary>
		public static string UserName { get; set; }

		/// <summary>
		/// JSON file holding the store, read on each call and written after each change. Null: kept in memory.
		/// </summary>
		public static string StorePath { get; set; }

		/// <summary>
		/// Logs out, forgets the memory store and clears both settings.
		/// </summary>
		public static void Reset()
		{
			UserName = null;
			StorePath = null;
			FB.ResetSession();
			FacebookStore.ForgetMemoryStore();
			FacebookGraph.Reset();
		}
	}
}
