/*
 * Wires this game's concrete parts into the shared Mahjong context through the base's factory
 * overrides: the application identity, analytics manager, game manager with its campaign version
 * manager, advertising managers, display settings and rating helper. Start lets the base start
 * first and only then builds the level unlocker from the context's string helper, analytics
 * manager and unlock manager. When a level unlocks, campaign progress is saved and an OK window
 * with the notification message is shown; pressing OK hides it.
 */
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Game;
using UnityEngine;
using QuaneLio.Common.App;
using QuaneLio.Common.Localization;
using QuaneLio.Games.CasualMahjong.Campaigns;
using QuaneLio.Games.CasualMahjong.Game;
using QuaneLio.MahjongBase.Campaigns;
using QuaneLio.Common.Advertising.API;
using QuaneLio.MahjongBase.Display;
using QuaneLio.Games.CasualMahjong.Display;
using QuaneLio.MahjongBase.Unlocker.API;
using QuaneLio.MahjongBase.Unlocker.Impl;
using QuaneLio.Games.CasualMahjong.Advertising;
using QuaneLio.Common.Campaigns;
using QuaneLio.MahjongBase.Advertising;
using QuaneLio.Common.Rating.Impl;
using QuaneLio.Common.Rating.Impl.UI;
using QuaneLio.MahjongBase.Strings;
using QuaneLio.Common.Rating.API;
using QuaneLio.Games.CasualMahjong.Rating;
using QuaneLio.MahjongBase.Analytics;
using QuaneLio.Games.CasualMahjong.Notifications;
using QuaneLio.Common.Notifications.API;
using QuaneLio.Common.ModalWindows.API;

namespace QuaneLio.Games.CasualMahjong.Context
{
	public class CasualMahjongContext : MahjongContextBase 
	{
		public CasualMahjongContext()
		{
		}
		
		/// <summary>
		/// Null until Start has run SetupLevelUnlocker; only this class sets it.
		/// </summary>
		public ILevelUnlocker Unlocker
		{
			get;
			private set;
		}
		
		/// <summary>
		/// UnlockManager and CampaignManager read through to GameManager on each get, so they
		/// follow whichever game manager the base holds.
		/// </summary>
		public UnlockManager UnlockManager
		{
			get
			{
				return GameManager.UnlockManager;
			}
		}
		
		public CampaignManager CampaignManager
		{
			get
			{
				return GameManager.CampaignManager;
			}
		}
		
		public override void Start ()
		{
			base.Start ();

			this.SetupLevelUnlocker();
		}
		
		private void SetupLevelUnlocker()
		{
			var stringProvider = this.StringHelper;

			var notificationManager = new CasualMahjongLocalNotificationManager().Make();

			this.Unlocker = LevelUnlocker.Make(
				stringProvider,
				this.MahjongAnalyticsManager,
				notificationManager,
				this.UnlockManager);
			
			// Saves campaigns first, then shows an OK window with no second argument. Pressing OK
			// hides the current modal window through ModalWindowManager.
			this.Unlocker.LevelUnlocked += delegate (object sender, LevelUnlockedEventArgs e) {
				
				this.CampaignManager.Save();
				
				var window = this.ModalWindowDrawerFactory.OkModalWindow(
					stringProvider.NotificationMessage,
					null);

				window.OkButtonPressed += (s1, e1) => 
				{
					this.ModalWindowManager.Hide();
				};
				
				this.ModalWindowManager.Show(window);
			};
		}
		
		protected override IApplication MakeApplication (LocaleHelper localeHelper)
		{
			return new CasualMahjongApplication(this.LocaleHelper);
		}
		
		protected override MahjongAnalyticsManager MakeMahjongAnalyticsManager ()
		{
			return new MahjongAnalyticsManager(
				this.FacebookManager,
				this.FlurryAnalyticsManager,
				this.GoogleAnalyticsManager);
		}
		
		protected override GameManagerBase MakeGameManager ()
		{
			return new CasualMahjongGameManager(this.MakeMahjongCampaignsVersionManager());
		}
		
		protected override MahjongCampaignsVersionManagerBase MakeMahjongCampaignsVersionManager()
		{
			return new CasualMahjongCampaignsVersionManager();
		}

		protected override IAdvertisingManager MakeAdvertisingManager()
		{
			var provider = new CasualMahjongAdNetworkListProvider();

			return new CasualMahjongAdvertisingManager(provider, this.IsLandscape);
		}

		protected override MahjongAdvertisingManager MakeMahjongAdvertisingManager()
		{
			return new MahjongAdvertisingManager(this.AdvertisingManager);
		}

		protected override IDisplaySettings MakeDisplaySettings()
		{
			var factory = new CasualMahjongDisplaySettingsFactory();

			return factory.MakeDisplaySettings();
		}

		protected override void SetupDisplaySettings()
		{
			// Only settings that allow banners get auto-loading, and among this game's four
			// settings sets only the tablet set does. The scene index 3 is zero-based, as noted in
			// CasualMahjongAdvertisingManager.
			if(this.DisplaySettings.ShouldDisplayBannerAds)
			{
				this.AdvertisingManager.BannerAdManager.AutoLoadBannerAdsInScenes = new int[]
				{
					3
				};
			}
		}

		protected override IRatingHelper MakeRatingHelper(RatingWindowDrawer ratingWindowDrawer)
		{
			return new CasualMahjongRatingHelper(this.ModalWindowManager, ratingWindowDrawer, this.Application);
		}

		/// <summary>
		/// The interstitial ad manager also serves as the ad visibility provider.
		/// </summary>
		protected override IAdVisibilitityProvider AdVisibilitityProvider
		{
			get
			{
				return this.AdvertisingManager.InterstitialAdManager;
			}
		}
	}
}
