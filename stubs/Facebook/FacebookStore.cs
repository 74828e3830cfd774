// Stand-in for Facebook's servers behind the Facebook SDK: the users (id, first name, granted permissions, score)
// and the app requests that the Graph API answers from. Kept in memory, or in the JSON file named by
// FacebookStandIn.StorePath (read on each call, written after each change). Every other user is the player's friend.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityStandIn
{
	internal sealed class FacebookStoreUser
	{
		[JsonPropertyName("id")]
		public string Id { get; set; }

		[JsonPropertyName("first_name")]
		public string FirstName { get; set; }

		[JsonPropertyName("permissions")]
		public List<string> Permissions { get; set; } = new List<string>();

		[JsonPropertyName("score")]
		[JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
		public int? Score { get; set; }
	}

	internal sealed class FacebookStoreRequest
	{
		[JsonPropertyName("id")]
		public string Id { get; set; }

		[JsonPropertyName("from")]
		public string From { get; set; }

		[JsonPropertyName("to")]
		public List<string> To { get; set; } = new List<string>();

		[JsonPropertyName("title")]
		public string Title { get; set; }

		[JsonPropertyName("message")]
		public string Message { get; set; }

		[JsonPropertyName("data")]
		public string Data { get; set; }
	}

	internal sealed class FacebookStore
	{
		private const long FirstUserId = 100000000000000;

		private static readonly JsonSerializerOptions fileOptions = new JsonSerializerOptions { WriteIndented = true };
		private static FacebookStore memoryStore;

		[JsonPropertyName("users")]
		public List<FacebookStoreUser> Users { get; set; } = new List<FacebookStoreUser>();

		[JsonPropertyName("requests")]
		public List<FacebookStoreRequest> Requests { get; set; } = new List<FacebookStoreRequest>();

		/// <summary>
		/// The file's current content when StorePath is set (a missing file is an empty store), else the
		/// process's memory store.
		/// </summary>
		public static FacebookStore Open()
		{
			string path = FacebookStandIn.StorePath;
			if (string.IsNullOrEmpty(path))
			{
				if (memoryStore == null) memoryStore = new FacebookStore();
				return memoryStore;
			}
			if (!File.Exists(path)) return new FacebookStore();
			var store = JsonSerializer.Deserialize<FacebookStore>(File.ReadAllText(path)) ?? new FacebookStore();
			if (store.Users == null) store.Users = new List<FacebookStoreUser>();
			if (store.Requests == null) store.Requests = new List<FacebookStoreRequest>();
			return store;
		}

		public static void ForgetMemoryStore()
		{
			memoryStore = null;
		}

		public void Save()
		{
			string path = FacebookStandIn.StorePath;
			if (string.IsNullOrEmpty(path)) return;
			string directory = Path.GetDirectoryName(Path.GetFullPath(path));
			if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
			File.WriteAllText(path, JsonSerializer.Serialize(this, fileOptions));
		}

		public FacebookStoreUser FindById(string id)
		{
			return Users.FirstOrDefault(user => string.Equals(user.Id, id, StringComparison.Ordinal));
		}

		/// <summary>
		/// The user with this first name, created on first login with an ID derived from the name (the next free
		/// one on a clash); the scope's permissions are added to the granted ones.
		/// </summary>
		public FacebookStoreUser LogIn(string name, IEnumerable<string> scope)
		{
			var user = Users.FirstOrDefault(candidate => string.Equals(candidate.FirstName, name, StringComparison.Ordinal));
			if (user == null)
			{
				long id = FirstUserId + NameHash(name);
				while (FindById(id.ToString()) != null) id++;
				user = new FacebookStoreUser { Id = id.ToString(), FirstName = name };
				Users.Add(user);
			}
			if (user.Permissions == null) user.Permissions = new List<string>();
			foreach (var permission in scope)
			{
				if (!user.Permissions.Contains(permission)) user.Permissions.Add(permission);
			}
			return user;
		}

		public IEnumerable<FacebookStoreUser> FriendsOf(string userId)
		{
			return Users.Where(user => !string.Equals(user.Id, userId, StringComparison.Ordinal));
		}

		public FacebookStoreRequest AddRequest(string from, List<string> to, string title, string message, string data)
		{
			long last = Requests.Select(request => long.TryParse(request.Id, out long number) ? number : 0).DefaultIfEmpty(0).Max();
			var added = new FacebookStoreRequest
			{
				Id = (last + 1).ToString(),
				From = from,
				To = new List<string>(to),
				Title = title,
				Message = message,
				Data = data
			};
			Requests.Add(added);
			return added;
		}

		/// <summary>
		/// FNV-1a over the name's UTF-8 bytes: the same name always gives the same ID.
		/// </summary>
		private static uint NameHash(string name)
		{
			uint hash = 2166136261;
			foreach (byte b in Encoding.UTF8.GetBytes(name))
			{
				hash ^= b;
				hash *= 16777619;
			}
			return hash;
		}
	}
}
