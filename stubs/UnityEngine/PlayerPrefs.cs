// Stand-in for the Unity engine's PlayerPrefs (and PlayerPrefsException): an in-memory store, written through
// to UnityStandIn.Engine.PrefsFile (a JSON file) when the host names one.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityStandIn;

namespace UnityEngine
{
	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string error) : base(error) { }
	}

	public sealed class PlayerPrefs
	{
		class Stored
		{
			public Dictionary<string, string> Strings { get; set; }
			public Dictionary<string, int> Ints { get; set; }
		}

		static Dictionary<string, string> strings = new Dictionary<string, string>();
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static bool HasKey(string key) { return strings.ContainsKey(key) || ints.ContainsKey(key); }

		public static string GetString(string key)
		{
			string value;
			return strings.TryGetValue(key, out value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			ints.Remove(key);
			strings[key] = value;
			Save();
		}

		public static int GetInt(string key)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			strings.Remove(key);
			ints[key] = value;
			Save();
		}

		public static void DeleteKey(string key)
		{
			strings.Remove(key);
			ints.Remove(key);
			Save();
		}

		internal static void Clear()
		{
			strings.Clear();
			ints.Clear();
		}

		internal static void Load(string path)
		{
			Stored stored = JsonSerializer.Deserialize<Stored>(File.ReadAllText(path));
			strings = stored.Strings ?? new Dictionary<string, string>();
			ints = stored.Ints ?? new Dictionary<string, int>();
		}

		/// <summary>
		/// Unity writes prefs to disk only on PlayerPrefs.Save or at quit. When PrefsFile is set,
		/// this stub rewrites the whole file after every SetString, SetInt or DeleteKey.
		/// </summary>
		static void Save()
		{
			if (Engine.PrefsFile != null)
			{
				File.WriteAllText(Engine.PrefsFile, JsonSerializer.Serialize(new Stored { Strings = strings, Ints = ints }));
			}
		}
	}
}
