// Stand-in for the Unity engine's Resources.Load: reads TextAssets (.json/.txt/.lay/.bytes) and PNG images
// (as Texture2D or Sprite, size from the PNG header) under UnityStandIn.Engine.ResourcesRoot. Missing -> null.
using System;
using System.Collections.Generic;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly string[] TextExtensions = { ".json", ".txt", ".lay", ".bytes" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.Name + ":" + path;
			Object asset;
			if (!loaded.TryGetValue(key, out asset))
			{
				asset = Read(path, systemTypeInstance);
				loaded[key] = asset;
			}
			return asset;
		}

		internal static void Clear() { loaded.Clear(); }

		static Object Read(string path, Type type)
		{
			string file = Path.Combine(Engine.ResourcesRoot, path.Replace('/', Path.DirectorySeparatorChar));
			string name = Path.GetFileName(file);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string extension in TextExtensions)
				{
					if (File.Exists(file + extension))
					{
						return new TextAsset(File.ReadAllText(file + extension)) { name = name };
					}
				}
			}
			if (!File.Exists(file + ".png"))
			{
				return null;
			}
			if (type == typeof(Sprite))
			{
				return new Sprite { name = name };
			}
			if (type.IsAssignableFrom(typeof(Texture2D)))
			{
				// PNG: 8-byte signature, then the IHDR chunk whose data starts with big-endian width and height.
				byte[] header = new byte[24];
				using (FileStream stream = File.OpenRead(file + ".png"))
				{
					stream.ReadExactly(header, 0, header.Length);
				}
				return new Texture2D(BigEndian(header, 16), BigEndian(header, 20)) { name = name };
			}
			return null;
		}

		static int BigEndian(byte[] bytes, int offset)
		{
			return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
		}
	}
}
