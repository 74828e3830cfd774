// Stand-in for the Facebook Graph API server behind FB.API: computes each answer from FacebookStore for the routes
// the game requests (/me, /me/permissions, /{id}/picture, /app/scores, POST /me/scores, /fql friends query).
// Errors come back as Graph error JSON in FBResult.Error (code 2500 when logged out or for an unknown route).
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
				return AppScores(store, Parameter(parameters, "fields"));
			}
			if (method == HttpMethod.GET && segments.Length == 1 && segments[0].Length > 0)
			{
				return UserFields(store, segments[0], Parameter(parameters, "fields"));
			}
			if (method == HttpMethod.GET && segments.Length == 2 && segments[1] == "permissions" && segments[0] == me.Id)
			{
				return Permissions(me);
			}
			if (method == HttpMethod.GET && segments.Length == 2 && segments[1] == "picture")
			{
				return Picture(store, segments[0], parameters);
			}
			if (method == HttpMethod.POST && segments.Length == 2 && segments[1] == "scores" && segments[0] == me.Id)
			{
				return PostScore(store, me, formData);
			}
			return Error(2500, "Unknown path components: " + path);
		}

		public static FBResult NotLoggedInError()
		{
			return Error(2500, "An active access token must be used to query information about the current user.");
		}

		public static void Reset()
		{
			friendsOrder = new System.Random(0);
		}

		private static FBResult UserFields(FacebookStore store, string id, string fields)
		{
			var user = store.FindById(id);
			if (user == null) return UnknownObject(id);

			var answer = new Dictionary<string, object>();
			foreach (string field in SplitTopLevel(string.IsNullOrEmpty(fields) ? "id,first_name" : fields))
			{
				object value;
				if (!TryGetUserField(user, field, out value)) return UnknownField(field, "User");
				answer[field] = value;
			}
			return Success(answer);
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
		/// A blank square picture (50 x 50 unless width/height ask otherwise), named after the user.
		/// </summary>
		private static FBResult Picture(FacebookStore store, string id, Dictionary<string, string> parameters)
		{
			var user = store.FindById(id);
			if (user == null) return UnknownObject(id);

			int width = ParseSize(Parameter(parameters, "width"));
			int height = ParseSize(Parameter(parameters, "height"));
			var texture = new Texture2D(width, height);
			texture.name = "picture " + user.Id;
			return new FBResult(string.Empty, null, texture);
		}

		/// <summary>
		/// Every user with a score, highest first: {"data":[{"score":n,"user":{"id":..,"first_name":..}},...]}.
		/// fields picks the row keys; user.fields(...) picks the user's keys.
		/// </summary>
		private static FBResult AppScores(FacebookStore store, string fields)
		{
			var rowFields = SplitTopLevel(string.IsNullOrEmpty(fields) ? "score,user" : fields);
			var data = new List<object>();
			foreach (var user in store.Users.Where(user => user.Score != null).OrderByDescending(user => user.Score.Value).ThenBy(user => user.Id, StringComparer.Ordinal))
			{
				var row = new Dictionary<string, object>();
				foreach (string rowField in rowFields)
				{
					string name = FieldName(rowField);
					if (name == "score")
					{
						row["score"] = user.Score.Value;
					}
					else if (name == "user")
					{
						var userRow = new Dictionary<string, object>();
						foreach (string userField in SplitTopLevel(SubFields(rowField) ?? "id,first_name"))
						{
							object value;
							if (!TryGetUserField(user, userField, out value)) return UnknownField(userField, "User");
							userRow[userField] = value;
						}
						row["user"] = userRow;
					}
					else
					{
						return UnknownField(name, "Score");
					}
				}
				data.Add(row);
			}
			var answer = new Dictionary<string, object>();
			answer["data"] = data;
			return Success(answer);
		}

		private static FBResult PostScore(FacebookStore store, FacebookStoreUser me, Dictionary<string, string> formData)
		{
			int score;
			if (formData == null || !formData.ContainsKey("score") || !int.TryParse(formData["score"], out score))
			{
				return Error(100, "(#100) Param score must be an integer");
			}
			if (!me.Permissions.Contains("publish_actions"))
			{
				return Error(200, "(#200) Requires extended permission: publish_actions");
			}
			me.Score = score;
			store.Save();
			var answer = new Dictionary<string, object>();
			answer["success"] = true;
			return Success(answer);
		}

		/// <summary>
		/// The friends query: SELECT fields FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1 = me())
		/// [AND NOT (uid IN ('1','2'))] [ORDER BY rand()] [LIMIT n]. Friends are the other users in the store; uid
		/// comes back as a number, as FQL gave it.
		/// </summary>
		private static FBResult Fql(FacebookStore store, FacebookStoreUser me, string q)
		{
			const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
			var select = Regex.Match(q ?? string.Empty, @"^\s*SELECT\s+(.+?)\s+FROM\s+user\s+WHERE\s+(.*)$", options);
			if (!select.Success) return Error(601, "(#601) Parser error: unexpected query");
			string where = select.Groups[2].Value;
			if (!Regex.IsMatch(where, @"uid\s+IN\s*\(\s*SELECT\s+uid2\s+FROM\s+friend\s+WHERE\s+uid1\s*=\s*me\(\)\s*\)", options))
			{
				return Error(604, "(#604) Only the friends of the session user can be queried");
			}

			var excluded = new List<string>();
			var notIn = Regex.Match(where, @"NOT\s*\(\s*uid\s+IN\s*\(([^)]*)\)\s*\)", options);
			if (notIn.Success)
			{
				excluded = notIn.Groups[1].Value.Split(',')
					.Select(id => id.Trim().Trim('\'', '"'))
					.Where(id => id.Length > 0)
					.ToList();
			}

			var friends = store.FriendsOf(me.Id).Where(friend => !excluded.Contains(friend.Id)).ToList();
			if (Regex.IsMatch(where, @"ORDER\s+BY\s+rand\(\)", options))
			{
				friends = friends.OrderBy(friend => friendsOrder.Next()).ToList();
			}
			var limit = Regex.Match(where, @"LIMIT\s+(\d+)", options);
			if (limit.Success) friends = friends.Take(int.Parse(limit.Groups[1].Value)).ToList();

			var fields = select.Groups[1].Value.Split(',').Select(field => field.Trim()).ToList();
			var data = new List<object>();
			foreach (var friend in friends)
			{
				var row = new Dictionary<string, object>();
				foreach (string field in fields)
				{
					if (field == "uid")
					{
						long number;
						row["uid"] = long.TryParse(friend.Id, out number) ? (object)number : friend.Id;
					}
					else if (field == "first_name")
					{
						row["first_name"] = friend.FirstName;
					}
					else
					{
						return Error(602, "(#602) " + field + " is not a member of the user table.");
					}
				}
				data.Add(row);
			}
			var answer = new Dictionary<string, object>();
			answer["data"] = data;
			return Success(answer);
		}

		private static bool TryGetUserField(FacebookStoreUser user, string field, out object value)
		{
			value = null;
			if (field == "id") value = user.Id;
			else if (field == "first_name") value = user.FirstName;
			else return false;
			return true;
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

		private static FBResult UnknownObject(string id)
		{
			return Error(803, "(#803) Some of the aliases you requested do not exist: " + id);
		}

		private static FBResult UnknownField(string field, string node)
		{
			return Error(100, "(#100) Tried accessing nonexisting field (" + field + ") on node type (" + node + ")");
		}

		private static int ParseSize(string value)
		{
			int size;
			return int.TryParse(value, out size) && size > 0 ? size : 50;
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

		/// <summary>
		/// Splits a Graph fields list at the commas outside parentheses:
		/// "score,user.limit(20).fields(first_name,id)" gives "score" and "user.limit(20).fields(first_name,id)".
		/// </summary>
		private static List<string> SplitTopLevel(string fields)
		{
			var parts = new List<string>();
			int depth = 0;
			int start = 0;
			for (int i = 0; i <= fields.Length; i++)
			{
				if (i == fields.Length || (fields[i] == ',' && depth == 0))
				{
					string part = fields.Substring(start, i - start).Trim();
					if (part.Length > 0) parts.Add(part);
					start = i + 1;
				}
				else if (fields[i] == '(') depth++;
				else if (fields[i] == ')') depth--;
			}
			return parts;
		}

		private static string FieldName(string field)
		{
			int end = field.IndexOfAny(new[] { '.', '(' });
			return end >= 0 ? field.Substring(0, end) : field;
		}

		/// <summary>
		/// The list inside a field's .fields(...) modifier, or null when it has none.
		/// </summary>
		private static string SubFields(string field)
		{
			var match = Regex.Match(field, @"\.fields\((.*)\)");
			return match.Success ? match.Groups[1].Value : null;
		}
	}
}
