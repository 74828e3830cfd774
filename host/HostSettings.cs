/*
 * Settings come from MAHJONG_* environment variables first and then from command-line arguments,
 * both passed through Set under the same option names, so an argument overrides its variable.
 * Parse accepts "name=value" or "name value".
 */
using System;
using System.Globalization;

namespace Host
{
	/// <summary>
	/// What the host sets up before the first scene: the screen, where PlayerPrefs and the Facebook stand-in's store
	/// are kept, who logs in to Facebook, and the random seed. Environment variables first, arguments override them.
	/// </summary>
	public class HostSettings
	{
		public int Width = 480;
		public int Height = 320;
		public float Dpi = 160f;
		public string PrefsFile;
		public string FacebookUser;
		public string FacebookStore;
		public int Seed;

		public const string Usage =
			"arguments: [--screen WxH] [--dpi N] [--prefs FILE] [--fb-user NAME] [--fb-store FILE] [--seed N]\n" +
			"environment: MAHJONG_SCREEN, MAHJONG_DPI, MAHJONG_PREFS, MAHJONG_FB_USER, MAHJONG_FB_STORE, MAHJONG_SEED";

		/// <summary>Reads MAHJONG_* environment variables, then the arguments; throws ArgumentException on a bad one.</summary>
		public static HostSettings Parse(string[] args)
		{
			var settings = new HostSettings();
			// An unset or empty variable changes nothing, because Set returns true for a null or
			// empty value.
			settings.Set("--screen", Environment.GetEnvironmentVariable("MAHJONG_SCREEN"));
			settings.Set("--dpi", Environment.GetEnvironmentVariable("MAHJONG_DPI"));
			settings.Set("--prefs", Environment.GetEnvironmentVariable("MAHJONG_PREFS"));
			settings.Set("--fb-user", Environment.GetEnvironmentVariable("MAHJONG_FB_USER"));
			settings.Set("--fb-store", Environment.GetEnvironmentVariable("MAHJONG_FB_STORE"));
			settings.Set("--seed", Environment.GetEnvironmentVariable("MAHJONG_SEED"));
			for (int i = 0; i < args.Length; i++)
			{
				string argument = args[i];
				string name = argument;
				string value = null;
				int equals = name.IndexOf('=');
				// Requiring equals > 0 means an argument that starts with "=" is read as a name.
				// For example, "--seed=7" gives name "--seed" and value "7", while "--seed 7"
				// takes the next argument as the value.
				if (equals > 0)
				{
					value = name.Substring(equals + 1);
					name = name.Substring(0, equals);
				}
				else if (i + 1 < args.Length)
				{
					value = args[++i];
				}
				// A final argument with no value, or an unknown name, is rejected. "--prefs=" is
				// accepted and leaves the field as it was.
				if (value == null || !settings.Set(name, value))
				{
					throw new ArgumentException("bad argument " + argument);
				}
			}
			return settings;
		}

		bool Set(string name, string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return true;
			}
			switch (name)
			{
				case "--screen":
					// Lower-casing lets "800X600" parse the same as "800x600".
					string[] size = value.ToLowerInvariant().Split('x');
					if (size.Length != 2 || !int.TryParse(size[0], out Width) || !int.TryParse(size[1], out Height))
					{
						throw new ArgumentException("screen must be WIDTHxHEIGHT: " + value);
					}
					return true;
				case "--dpi":
					// A bad number here throws FormatException or OverflowException, not
					// ArgumentException.
					Dpi = float.Parse(value, CultureInfo.InvariantCulture);
					return true;
				case "--prefs":
					PrefsFile = value;
					return true;
				case "--fb-user":
					FacebookUser = value;
					return true;
				case "--fb-store":
					FacebookStore = value;
					return true;
				case "--seed":
					Seed = int.Parse(value, CultureInfo.InvariantCulture);
					return true;
				// Parse turns this false into an ArgumentException.
				default:
					return false;
			}
		}
	}
}
