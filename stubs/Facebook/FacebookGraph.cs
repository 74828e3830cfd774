// Stand-in for the Facebook Graph API server behind FB.API: computes each answer from FacebookStore for the routes
// the game requests (/me?fields=id,first_name, /me/permissions, /{id}/picture, /app/scores, POST /me/scores, the
// /fql friends query). Errors come back as Graph error JSON in FBResult.Error (code 2500 when logged out or for an
// unknown route).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Facebook;
using UnityEngine;

namespace UnityStandIn
{
	internal static class FacebookGraph
	{
		private static System.Random friendsOrder = new System.Random(0);

		public static FBResult Answer(string query, HttpMethod method, Dictionary<string, string> formData, string userId)
		{
			if (userId == null) return NotLoggedInError();

			var store = FacebookStore.Open();
			var me = store.FindById(userId);
			if (me == null) return NotLoggedInError();

			string path = query ?? string.Empty;
			string queryString = string.Empty;
			int questionMark = path.IndexOf('?');
			if (questionMark >= 0)
			{
				queryString = path.Substring(questionMark + 1);
				path = path.Substring(0, questionMark);
			}
			var parameters = ParseQueryString(queryString);
			var segments = path.Trim('/').Split('/');
			if (segments[0] == "me") segments[0] = me.Id;

			if (method == HttpMethod.GET && segments.Length == 1 && segments[0] == "fql")
			{
				return Fql(store, me, Parameter(parameters, "q"));
			}
			if (method == HttpMethod.GET && segments.Length == 2 && segments[0] == "app" && segments[1] == "scores")
			{
				return AppScores(store);
			}
			if (method == HttpMethod.GET && segments.Length == 1 && segments[0] == me.Id)
			{
				return Success(UserRow(me));
			}
			if (method == HttpMethod.GET && segments.Length == 2 && segments[1] == "permissions" && segments[0] == me.Id)
			{
				return Permissions(me);
			}
			if (method == HttpMethod.GET && segments.Length == 2 && segments[1] == "picture")
			{
				return Picture(segments[0], parameters);
			}
			if (method == HttpMethod.POST && segments.Length == 2 && segments[1] == "scores" && segments[0] == me.Id)
			{
				return PostScore(store, me, formData);
			}
			return Error(2500, "Unknown path components: " + path);
		}

		private static FBResult NotLoggedInError()
		{
			return Error(2500, "An active access token must be used to query information about the current user.");
		}

		public static void Reset()
		{
			friendsOrder = new System.Random(0);
		}

		private static FBResult Permissions(FacebookStoreUser me)
		{
			var data = new List<object>();
			foreach (string permission in me.Permissions)
			{
				var row = new Dictionary<string, object>();
				row["permission"] = permission;
				row["status"] = "granted";
				data.Add(row);
			}
			var answer = new Dictionary<string, object>();
			answer["data"] = data;
			return Success(answer);
		}

		/// <summary>
		/// A blank picture of the width and height the game asks for, named after the user.
		/// </summary>
		private static FBResult Picture(string id, Dictionary<string, string> parameters)
		{
			int width = int.Parse(Parameter(parameters, "width"));
			int height = int.Parse(Parameter(parameters, "height"));
			var texture = new Texture2D(width, height);
			texture.name = "picture " + id;
			return new FBResult(string.Empty, null, texture);
		}

		/// <summary>
		/// Every user with a score, highest first: {"data":[{"score":n,"user":{"id":..,"first_name":..}},...]}, the
		/// fields the game asks for.
		/// </summary>
		private static FBResult AppScores(FacebookStore store)
		{
			var data = new List<object>();
			foreach (var user in store.Users.Where(user => user.Score != null).OrderByDescending(user => user.Score.Value).ThenBy(user => user.Id, StringComparer.Ordinal))
			{
				var row = new Dictionary<string, object>();
				row["score"] = user.Score.Value;
				row["user"] = UserRow(user);
				data.Add(row);
			}
			var answer = new Dictionary<string, object>();
			answer["data"] = data;
			return Success(answer);
		}

		private static FBResult PostScore(FacebookStore store, FacebookStoreUser me, Dictionary<string, string> formData)
		{
			me.Score = int.Parse(formData["score"]);
			store.Save();
			var answer = new Dictionary<string, object>();
			answer["success"] = true;
			return Success(answer);
		}

		/// <summary>
		/// The game's friends query: SELECT uid, first_name FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE
		/// uid1 = me()) AND NOT (uid IN (ids)) ORDER BY rand() LIMIT n. Friends are the other users in the store; uid
		/// comes back as a number, as FQL gave it.
		/// </summary>
		private static FBResult Fql(FacebookStore store, FacebookStoreUser me, string q)
		{
			const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
			var notIn = Regex.Match(q, @"NOT\s*\(\s*uid\s+IN\s*\(([^)]*)\)\s*\)", options);
			var excluded = notIn.Groups[1].Value.Split(',')
				.Select(id => id.Trim().Trim('\'', '"'))
				.Where(id => id.Length > 0)
				.ToList();
			int limit = int.Parse(Regex.Match(q, @"LIMIT\s+(\d+)", options).Groups[1].Value);
			var friends = store.FriendsOf(me.Id).Where(friend => !excluded.Contains(friend.Id))
				.OrderBy(friend => friendsOrder.Next()).Take(limit).ToList();

			var data = new List<object>();
			foreach (var friend in friends)
			{
				var row = new Dictionary<string, object>();
				long number;
				row["uid"] = long.TryParse(friend.Id, out number) ? (object)number : friend.Id;
				row["first_name"] = friend.FirstName;
				data.Add(row);
			}
			var answer = new Dictionary<string, object>();
			answer["data"] = data;
			return Success(answer);
		}

		private static Dictionary<string, object> UserRow(FacebookStoreUser user)
		{
			var row = new Dictionary<string, object>();
			row["id"] = user.Id;
			row["first_name"] = user.FirstName;
			return row;
		}

		private static FBResult Success(Dictionary<string, object> answer)
		{
			return new FBResult(JsonSerializer.Serialize(answer), null, null);
		}

		/// <summary>
		/// {"error":{"message":..,"type":"OAuthException","code":n}} as both the body and the error.
		/// </summary>
		private static FBResult Error(int code, string message)
		{
			var error = new Dictionary<string, object>();
			error["message"] = message;
			error["type"] = "OAuthException";
			error["code"] = code;
			var answer = new Dictionary<string, object>();
			answer["error"] = error;
			string json = JsonSerializer.Serialize(answer);
			return new FBResult(json, json, null);
		}

		private static string Parameter(Dictionary<string, string> parameters, string key)
		{
			string value;
			return parameters.TryGetValue(key, out value) ? value : null;
		}

		private static Dictionary<string, string> ParseQueryString(string queryString)
		{
			var parameters = new Dictionary<string, string>();
			foreach (string pair in queryString.Split('&'))
			{
				if (pair.Length == 0) continue;
				int equals = pair.IndexOf('=');
				string key = equals >= 0 ? pair.Substring(0, equals) : pair;
				string value = equals >= 0 ? pair.Substring(equals + 1) : string.Empty;
				parameters[Decode(key)] = Decode(value);
			}
			return parameters;
		}

		private static string Decode(string text)
		{
			return Uri.UnescapeDataString(text.Replace('+', ' '));
		}
	}
}
