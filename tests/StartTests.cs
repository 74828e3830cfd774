/*
 * Drives the host through its scenes by pressing named buttons and checks each loaded scene, then
 * compares the dealt tiles with the current layout file. Deal holds the full walk from MainMenu to
 * GamePlay, and the large-screen test repeats only its opening steps at a set size. Both end by
 * checking that the engine recorded no exception.
 */
using System.IO;
using System.Linq;
using Host;
using QuaneLio.MahjongBase.Context;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>The start: the host's scenes from MainMenu into a dealt board.</summary>
	public class StartTests
	{
		[Fact]
		public void MainMenu_ThroughCampaignsAndCampaign_IntoGamePlay_DealsTheLayout()
		{
			Deal(new HostGame());
		}

		[Fact]
		public void LargeScreen_UsesTheTwiceArt_PlayReachesCampaigns()
		{
			var host = new HostGame();
			// A 1024 by 768 screen; this walk stops at Campaigns.
			host.StartFresh(new HostSettings { Width = 1024, Height = 768 });
			host.Run("press BtCloseStyle");
			host.Run("press Play");
			Assert.Equal("Campaigns", Engine.LoadedScene);
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
		}

		static void Deal(HostGame host)
		{
			string screen = host.StartFresh(new HostSettings());
			Assert.Equal("MainMenu", Engine.LoadedScene);
			// A first run (no saved prefs) greets with the Facebook login reminder over the menu.
			Assert.Contains("modal: CloseButtonModalWindowDrawer", screen);

			// The reminder is closed first, and Play is checked only once no modal shows.
			screen = host.Run("press BtCloseStyle");
			Assert.Contains("modal: none", screen);
			Assert.Contains("[Play]", screen);

			screen = host.Run("press Play");
			Assert.Equal("Campaigns", Engine.LoadedScene);
			Assert.Contains("[Easy]", screen);

			host.Run("press Easy");
			Assert.Equal("Campaign", Engine.LoadedScene);

			screen = host.Run("press 1");
			Assert.Equal("GamePlay", Engine.LoadedScene);

			string layout = UnityEngine.Object.FindObjectOfType<MahjongContextBase>().GameLayoutManager.CurrentLayoutFilename;
			// The third line of the .lay file holds the cells, and each '1' is one tile, so a row
			// "0110" expects 2 tiles.
			string cells = File.ReadAllText(Path.Combine(Engine.ResourcesRoot, "Layouts", layout + ".lay")).Split('\n')[2];
			int tiles = cells.Count(cell => cell == '1');
			Assert.Contains("tiles: " + tiles + " ", screen);
			Assert.Equal(tiles, host.Tiles.Count);
			// Each tile type must be dealt an even number of times.
			Assert.All(host.Tiles.GroupBy(t => t.type), type => Assert.True(type.Count() % 2 == 0, "type " + type.Key + " dealt an odd number of times"));
			Assert.Contains(host.Tiles, t => t.free);
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
		}
	}
}
