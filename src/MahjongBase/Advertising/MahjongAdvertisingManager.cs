using System;
using QuaneLio.Common.Advertising.API;

namespace QuaneLio.MahjongBase.Advertising
{
	/// <summary>
	/// The game's ad policy: each game event asks for an interstitial, and the advertising manager
	/// decides through its own display rules whether one is shown. The easter egg lifts the ads
	/// blocking period.
	/// </summary>
	public class MahjongAdvertisingManager
	{
		private readonly IAdvertisingManager advertisingManager;

		public MahjongAdvertisingManager(IAdvertisingManager advertisingManager)
		{
			if (advertisingManager == null)
			{
				throw new ArgumentNullException("advertisingManager");
			}
			this.advertisingManager = advertisingManager;
		}

		public void NotifyGameOver()
		{
			advertisingManager.ShowInterstitialAd();
		}

		public void NotifyGameAbandon()
		{
			advertisingManager.ShowInterstitialAd();
		}

		public void NotifyGameClearScreenLoaded()
		{
			advertisingManager.ShowInterstitialAd();
		}

		public void NotifyGameShuffle()
		{
			advertisingManager.ShowInterstitialAd();
		}

		public void NotifyGameHintUsed()
		{
			advertisingManager.ShowInterstitialAd();
		}

		public void NotifyEasterEggUsed()
		{
			advertisingManager.DisableBlockingPeriod();
		}
	}
}
