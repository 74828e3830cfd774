using System;
using System.IO;
using System.Reflection;
using System.Text.Json.Nodes;
using Host;
using QuaneLio.MahjongBase.Scenes;

namespace Tests
{
	/// <summary>
	/// Each test is a fresh run of the program, but one test process keeps the game's statics: the game manager of
	/// every earlier run stays subscribed to the GUI's static events (the context lives for the whole program, so it
	/// never unsubscribes) and the easter egg keeps its flag. They are cleared before each start.
	/// </summary>
	static class FreshRun
	{
		public static string StartFresh(this HostGame host, HostSettings settings)
		{
			ClearStatics();
			return host.Start(settings);
		}

		public static void ClearStatics()
		{
			const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic;
			typeof(GameClearGUI).GetField("OnNextLevelButtonPressed", Static).SetValue(null, null);
			typeof(GameOverGUI).GetField("OnPlayAgainButtonPressed", Static).SetValue(null, null);
			typeof(EasterEggManager).GetField("easterEggEnabled", Static).SetValue(null, false);
			typeof(EasterEggManager).GetField("currentNumberOfTries", Static).SetValue(null, 0);
		}
	}

	/// <summary>Progress set up for a test: the shipped campaigns document, edited, as PlayerPrefs "Campaigns" holds it.</summary>
	static class ShippedCampaigns
	{
		public static string Edited(Action<JsonArray> edit)
		{
			JsonNode document = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Campaigns", "CampaignsV1.json")));
			edit(document["campaigns"].AsArray());
			return document.ToJsonString();
		}
	}
}
