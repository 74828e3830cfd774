/*
 * Owns the campaign and unlock managers and reacts to outside events. GUI buttons load scenes, and
 * social login changes sync the campaigns, reset them, or clear the score. The constructor builds
 * CampaignManager from the version manager, then UnlockManager over it, then subscribes.
 * Subscribing reaches the Facebook manager through a MahjongContextBase found in the scene, so
 * that context has to exist when this object is created. The GUI button events are static, so an
 * instance stays subscribed to them after it is no longer referenced elsewhere.
 */
using System;
using QuaneLio.Common;
using QuaneLio.Common.BL.API.SocialFacebook;
using QuaneLio.Common.BL.SocialFacebook;
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.ML.API.SocialFacebook;
using QuaneLio.Common.Score.API;
using QuaneLio.MahjongBase.Campaigns;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Scenes;
using UnityEngine;

namespace QuaneLio.MahjongBase.Game
{
	public abstract class GameManagerBase
	{
		private CampaignManager campaignManager;
		private UnlockManager unlockManager;
		private MahjongContextBase _mahjongContext;

		protected GameManagerBase(MahjongCampaignsVersionManagerBase versionManager)
		{
			if (versionManager == null)
			{
				throw new ArgumentNullException("versionManager");
			}
			campaignManager = new CampaignManager(versionManager);
			unlockManager = new UnlockManager(campaignManager);
			RegisterForEvents();
		}
		
		/// <summary>
		/// Nothing happens when pausing; on resume, campaigns are synced only if a user is logged
		/// in.
		/// </summary>
		public void OnApplicationPause(bool applicationPaused)
		{
			if (applicationPaused)
			{
				return;
			}
			if (facebookManager.IsLoggedIn)
			{
				campaignManager.Sync();
			}
		}
		
		private void RegisterForEvents()
		{
			GameOverGUI.OnPlayAgainButtonPressed += HandlePlayAgainButtonPressed;
			GameClearGUI.OnNextLevelButtonPressed += HandleNextLevelButtonPressed;
			
			facebookManager.LoggedIn += HandleLoggedIn;
			facebookManager.LoggedOut += HandleLoggedOut;
			facebookManager.LoggedInUserUnloaded += HandleLoggedInUserUnloaded;
		}
		
		private void HandleMenuButtonPressed()
		{
			Application.LoadLevel("Campaign");
		}
		
		private void HandlePlayAgainButtonPressed()
		{
			Application.LoadLevel("GamePlay");
		}
		
		/// <summary>
		/// The Congratulations scene is loaded only when the current level is the last one and the
		/// campaign is completed. In every other case the current level advances to NextLevel and
		/// gameplay reloads.
		/// </summary>
		private void HandleNextLevelButtonPressed()
		{
			if (currentCampaign.CurrentLevel == currentCampaign.LastLevel && currentCampaign.IsCompleted)
			{
				Application.LoadLevel("Congratulations");
			}
			else
			{
				currentCampaign.CurrentLevel = currentCampaign.NextLevel;
				Application.LoadLevel("GamePlay");
			}
		}
		
		private void HandleLoggedIn()
		{
			campaignManager.Sync();
		}
		
		/// <summary>
		/// Virtual so subclasses can extend logout handling; the base version resets campaign
		/// progress.
		/// </summary>
		protected virtual void HandleLoggedOut()
		{
			campaignManager.Reset();
		}
		
		private void HandleLoggedInUserUnloaded(ILoggedInUser user)
		{
			scoreManager.ResetScore();	
		}

		private Campaign currentCampaign
		{
			get { return campaignManager.CurrentCampaign; }
		}
		
		public CampaignManager CampaignManager
		{
			get { return campaignManager; }
		}
		
		public UnlockManager UnlockManager
		{
			get { return unlockManager; }
		}
		
		private IScoreManager scoreManager
		{
			get { return MahjongContext.MahjongScoreManager; }
		}

		private IFacebookManager facebookManager
		{
			get { return MahjongContext.FacebookManager; }
		}
		
		private MahjongContextBase MahjongContext
		{
			get
			{
				if (_mahjongContext == null)
				{
					_mahjongContext = UnityEngine.Object.FindObjectOfType<MahjongContextBase>();
				}
				return _mahjongContext;
			}
		}
	}
}
