/*
 * Builds the single AdMob network once, at construction, and exposes it through three lists: all
 * networks, banner priority and interstitial priority. Each list is created on its first read and
 * cached, so later reads return the same list object. Because each list holds only that one
 * network, AdMob is first in every priority order.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Advertising.AdMob.Impl;
using QuaneLio.Common.Email;
using QuaneLio.Games.CasualMahjong.Advertising.AdMob;
using System.Collections.Generic;

namespace QuaneLio.Games.CasualMahjong.Advertising
{
	public class CasualMahjongAdNetworkListProvider : IAdNetworkListProvider
	{
		private IList<IAdNetwork> _adNetworks;
		
		private IList<IAdNetwork> _bannerPriorityAdNetworks;
		
		private IList<IAdNetwork> _interstitialPriorityAdNetworks;
		
		private AdMobAdNetwork adMobAdNetwork;
		
		public CasualMahjongAdNetworkListProvider()
		{
			this.InitAdNetworks();
		}
		
		private void InitAdNetworks()
		{			
			this.adMobAdNetwork = this.MakeAdMobAdNetwork();
		}
		
		/// <summary>
		/// Initialises the ad agent first, then attaches the banner and interstitial controller
		/// providers, both bound to this same network instance.
		/// </summary>
		private AdMobAdNetwork MakeAdMobAdNetwork()
		{
			var idProvider = new CasualMahjongAdMobUnitIDsProvider();
			
			var adNetwork = new AdMobAdNetwork(idProvider);
			
			adNetwork.InitAdAgent();
			
			adNetwork.BannerAdControllerProvider =
				new CasualMahjongAdMobBannerAdControllerProvider(adNetwork);
			
			adNetwork.InterstitialAdControllerProvider = 
				new AdMobInterstitialAdControllerProvider(adNetwork);
			
			return adNetwork;
		}
		
		/// <summary>
		/// Built lazily. Since adMobAdNetwork is set in the constructor, the list never holds null.
		/// </summary>
		public IList<IAdNetwork> AdNetworks
		{
			get
			{
				if (_adNetworks == null)
				{
					_adNetworks = new List<IAdNetwork>
					{
						// Order of priority.
						this.adMobAdNetwork
					};
				}
				
				return _adNetworks;
			}
		}

		public IList<IAdNetwork> BannerPriorityAdNetworks
		{
			get
			{
				if (_bannerPriorityAdNetworks == null)
				{
					_bannerPriorityAdNetworks = new List<IAdNetwork>
					{
						// Order of priority.
						this.adMobAdNetwork
					};
				}
				
				return _bannerPriorityAdNetworks;
			}
		}
		
		public IList<IAdNetwork> InterstitialPriorityAdNetworks
		{
			get
			{
				if (_interstitialPriorityAdNetworks == null)
				{
					_interstitialPriorityAdNetworks = new List<IAdNetwork>
					{
						// Order of priority.
						this.adMobAdNetwork
					};
				}
				
				return _interstitialPriorityAdNetworks;
			}
		}
	}
}
