using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Host;
using QuaneLio.MahjongBase.Scenes;
using UnityEngine;
using UnityStandIn;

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

		/// <summary>
		/// Within a frame, as a finger would: clicks the centre of the enabled button drawn last pass whose text (else
		/// style name) is that; false if none.
		/// </summary>
		public static bool ClickButton(string textOrStyle)
		{
			GuiItem button = Engine.Gui.LastOrDefault(item => item.Kind == "button" && item.Enabled && item.Text == textOrStyle)
				?? Engine.Gui.LastOrDefault(item => item.Kind == "button" && item.Enabled && item.Style == textOrStyle);
			if (button == null)
			{
				return false;
			}
			Engine.Click(new Vector2(button.ScreenRect.x + button.ScreenRect.width / 2f, button.ScreenRect.y + button.ScreenRect.height / 2f));
			return true;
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
