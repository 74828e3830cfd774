// Stand-in for the Facebook SDK for Unity (6.x API): the global FB entry point, FBResult, the SDK delegates and
// Facebook.HttpMethod. Sign-in is the local user named by UnityStandIn.FacebookStandIn.UserName; the Graph API is
// answered from the small store in FacebookStore.cs. Answers arrive on the next frame (UnityStandIn.Engine.Defer).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using Facebook;
using UnityEngine;
using UnityStandIn;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST
	}
}

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isGameShown);

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	internal FBResult(string text, string error, Texture2D texture)
	{
		Text = text;
		Error = error;
		Texture = texture;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }

	public Texture2D Texture { get; private set; }
}

public static class FB
{
	private const string PlaceholderAppId = "YOUR_FACEBOOK_APP_ID";

	private static bool isLoggedIn;
	private static string userId = string.Empty;

	public static bool IsLoggedIn
	{
		get { return isLoggedIn; }
	}

	public static string UserId
	{
		get { return userId; }
	}

	public static string AppId
	{
		get { return PlaceholderAppId; }
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>
	/// The dialog's outcome is decided now from FacebookStandIn.UserName; the session changes and the
	/// callback runs on the next frame, as when the dialog closes. With no user set the dialog is cancelled:
	/// no error, and the session stays as it was.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback = null)
	{
		string name = FacebookStandIn.UserName;
		bool cancelled = string.IsNullOrEmpty(name);
		Engine.Record("facebook", "Login " + scope + (cancelled ? " cancelled (no user)" : " as " + name));

		Engine.Defer(() =>
		{
			var answer = new Dictionary<string, object>();
			if (cancelled)
			{
				answer["cancelled"] = true;
			}
			else
			{
				var store = FacebookStore.Open();
				var user = store.LogIn(name, SplitScope(scope));
				store.Save();
				isLoggedIn = true;
				userId = user.Id;
				answer["user_id"] = user.Id;
				answer["granted_scopes"] = string.Join(",", user.Permissions);
			}
			answer["is_logged_in"] = isLoggedIn;
			if (callback != null) callback(new FBResult(JsonSerializer.Serialize(answer), null, null));
		});
	}

	public static void Logout()
	{
		Engine.Record("facebook", isLoggedIn ? "Logout " + userId : "Logout");
		isLoggedIn = false;
		userId = string.Empty;
	}

	public static void ActivateApp()
	{
		Engine.Record("facebook", "ActivateApp");
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Engine.Record("facebook", "API " + method + " " + query + FormatFormData(formData));
		FBResult result = FacebookGraph.Answer(query, method, formData, isLoggedIn ? userId : null);
		Engine.Defer(() =>
		{
			if (callback != null) callback(result);
		});
	}

	/// <summary>
	/// Sends the request to the given IDs, or, with none given, to every friend in the store that is not
	/// excluded. With nobody to send to, the dialog is cancelled and no request is made. The game asks only
	/// while logged in.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		var store = FacebookStore.Open();
		IEnumerable<string> recipients = to;
		if (recipients == null)
		{
			var excluded = excludeIds ?? new string[0];
			recipients = store.FriendsOf(userId).Select(friend => friend.Id).Where(id => !excluded.Contains(id));
		}
		var recipientList = recipients.ToList();

		var answer = new Dictionary<string, object>();
		if (recipientList.Count == 0)
		{
			answer["cancelled"] = true;
			Engine.Record("facebook", "AppRequest \"" + title + "\" \"" + message + "\": cancelled (nobody to invite)");
		}
		else
		{
			var request = store.AddRequest(userId, recipientList, title, message, data);
			store.Save();
			answer["request"] = request.Id;
			answer["to"] = recipientList;
			Engine.Record("facebook", "AppRequest " + request.Id + " \"" + title + "\" \"" + message + "\" to " + string.Join(",", recipientList));
		}
		var result = new FBResult(JsonSerializer.Serialize(answer), null, null);

		Engine.Defer(() =>
		{
			if (callback != null) callback(result);
		});
	}

	/// <summary>
	/// Recorded only: the game passes no callback.
	/// </summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
		string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
		FacebookDelegate callback = null)
	{
		var detail = new StringBuilder("Feed");
		AppendIfSet(detail, "to", toId);
		AppendIfSet(detail, "link", link);
		AppendIfSet(detail, "name", linkName);
		AppendIfSet(detail, "caption", linkCaption);
		AppendIfSet(detail, "description", linkDescription);
		AppendIfSet(detail, "picture", picture);
		AppendIfSet(detail, "source", mediaSource);
		AppendIfSet(detail, "action", actionName);
		AppendIfSet(detail, "actionLink", actionLink);
		AppendIfSet(detail, "ref", reference);
		if (properties != null)
		{
			foreach (var property in properties)
			{
				AppendIfSet(detail, property.Key, string.Join(" ", property.Value ?? new string[0]));
			}
		}
		Engine.Record("facebook", detail.ToString());
	}

	public sealed class AppEvents
	{
		public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			var detail = new StringBuilder("AppEvent " + logEvent);
			if (valueToSum != null) detail.Append(" value=" + valueToSum.Value);
			if (parameters != null && parameters.Count > 0)
			{
				detail.Append(" {");
				detail.Append(string.Join(", ", parameters.Select(pair => pair.Key + "=" + Convert.ToString(pair.Value))));
				detail.Append("}");
			}
			Engine.Record("facebook", detail.ToString());
		}
	}

	/// <summary>
	/// Forgets the session; FacebookStandIn.Reset calls it.
	/// </summary>
	internal static void ResetSession()
	{
		isLoggedIn = false;
		userId = string.Empty;
	}

	private static List<string> SplitScope(string scope)
	{
		return (scope ?? string.Empty).Split(',').Select(permission => permission.Trim()).Where(permission => permission.Length > 0).ToList();
	}

	private static string FormatFormData(Dictionary<string, string> formData)
	{
		if (formData == null || formData.Count == 0) return string.Empty;
		return " {" + string.Join(", ", formData.Select(pair => pair.Key + "=" + pair.Value)) + "}";
	}

	private static void AppendIfSet(StringBuilder detail, string key, string value)
	{
		if (!string.IsNullOrEmpty(value)) detail.Append(" " + key + "=" + value);
	}
}
