// Stand-in for the Unity engine's Application, Screen and Debug (with RuntimePlatform, SystemLanguage,
// ScreenOrientation and NetworkReachability): scene loads go through UnityStandIn.Engine's scene table, URLs and
// quitting are recorded, the platform is Android (the game's platform), the Internet's reachability comes from
// this machine's network state and the screen from Engine.SetScreen.
using System;
using System.Globalization;
using System.Net.NetworkInformation;
using UnityStandIn;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public enum ScreenOrientation
	{
		AutoRotation
	}

	public sealed class Application
	{
		/// <summary>The switch happens at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static void Quit() { Engine.Quit(); }

		public static void OpenURL(string url) { Engine.Record("url", url); }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isEditor { get { return false; } }

		/// <summary>Reachable over the local network while a network interface other than loopback is up.</summary>
		public static NetworkReachability internetReachability
		{
			get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		/// <summary>The language of CultureInfo.CurrentUICulture by its English name; English when not listed.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string englishName = CultureInfo.CurrentUICulture.EnglishName;
				string language = englishName.Split(' ', '(')[0];
				SystemLanguage result;
				return Enum.TryParse(language, out result) && result != SystemLanguage.Unknown ? result : SystemLanguage.English;
			}
		}
	}

	public sealed class Screen
	{
		public static int width { get { return Engine.screenWidth; } }
		public static int height { get { return Engine.screenHeight; } }
		public static float dpi { get { return Engine.screenDpi; } }

		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
	}

	public sealed class Debug
	{
		public static bool isDebugBuild { get { return false; } }

		public static void Log(object message) { }

		public static void LogWarning(object message) { }

		public static void LogException(Exception exception)
		{
			Engine.Record("exception", exception.GetType().Name + ": " + exception.Message);
			Console.Error.WriteLine(exception);
		}
	}
}
