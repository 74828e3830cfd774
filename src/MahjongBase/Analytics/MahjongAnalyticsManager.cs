/*
 * Turns Mahjong screen changes and game outcomes into analytics calls. Each public method reads a
 * name from a protected virtual property and passes it to the inherited LogPageView or LogEvent.
 * Game clear and game over also send a parameter dictionary that the inherited
 * MakeTotalTimeEventParameters builds from the elapsed seconds. A subclass can rename any screen
 * or event by overriding the matching property, without changing the logging methods.
 */
using System.Collections.Generic;
using UnityEngine;
using QuaneLio.Common.BL.Impl.SocialFacebook;
using QuaneLio.Common.Analytics;

namespace QuaneLio.MahjongBase.Analytics
{
	public class MahjongAnalyticsManager : GameAnalyticsManager
	{
		/// <summary>
		/// The three analytics managers go straight to the base class, and this class keeps no
		/// state of its own.
		/// </summary>
		public MahjongAnalyticsManager(FacebookManager facebookManager, FlurryAnalyticsManager flurryAnalyticsManager, GoogleAnalyticsManager googleAnalyticsManager)
			: base (facebookManager,  flurryAnalyticsManager, googleAnalyticsManager)
		{

		}

		#region PageView

		public void LogPageViewMainMenu()
		{
			LogPageView(PageNameMainMenu);
		}

		/// <summary>
		/// Although it uses the LogPageName prefix, this logs a page view in the same way as
		/// LogPageViewMainMenu.
		/// </summary>
		public void LogPageNameCampaigns()
		{
			LogPageView(PageNameCampaigns);
		}
		
		public void LogPageNameCampaign()
		{
			LogPageView(PageNameCampaign);
		}

		public void LogPageNameGameplay()
		{
			LogPageView(PageNameGameplay);
		}
		
		public void LogPageNameGameClear()
		{
			LogPageView(PageNameGameClear);
		}

		public void LogPageNameGameOver()
		{
			LogPageView(PageNameGameOver);
		}

		public void LogPageNameLeaderboard()
		{
			LogPageView(PageNameLeaderboard);
		}

		public void LogPageNameCongratulations()
		{
			LogPageView(PageNameCongratulations);
		}

		#endregion

		/// <summary>
		/// Clear and over build their parameters the same way, so only the event name tells them
		/// apart.
		/// </summary>
		public void LogGameClear(float totalTimeInSeconds)
		{
			Dictionary<string, object> parameters = MakeTotalTimeEventParameters(totalTimeInSeconds);
			LogEvent(GameClearEvent, parameters);
		}

		public void LogGameOver(float totalTimeInSeconds)
		{
			Dictionary<string, object> parameters = MakeTotalTimeEventParameters(totalTimeInSeconds);
			LogEvent(GameOverEvent, parameters);
		}

		/// <summary>
		/// Sends the event name alone, with no parameter dictionary.
		/// </summary>
		public void LogLevelUnlocked()
		{
			LogEvent(GameEventLevelUnlocked);
		}

		/// <summary>
		/// Overriding an event name changes what every call to the matching Log method sends.
		/// </summary>
		protected virtual string GameClearEvent { get { return "GameClear"; } }
		protected virtual string GameOverEvent { get { return "GameOver"; } }
		protected virtual string GameEventLevelUnlocked { get { return "LevelUnlocked"; } }

		/// <summary>
		/// Each default screen name starts with the Screen. prefix, which sets it apart from the
		/// event names above.
		/// </summary>
		protected virtual string PageNameMainMenu { get { return "Screen.MainMenu"; } }
		protected virtual string PageNameCampaigns { get { return "Screen.Campaigns"; } }
		protected virtual string PageNameCampaign { get { return "Screen.Campaign"; } }
		protected virtual string PageNameGameplay { get { return "Screen.Gameplay"; } }
		protected virtual string PageNameGameClear { get { return "Screen.GameClear"; } }
		protected virtual string PageNameGameOver { get { return "Screen.GameOver"; } }
		protected virtual string PageNameLeaderboard { get { return "Screen.Leaderboard"; } }
		protected virtual string PageNameCongratulations { get { return "Screen.Congratulations"; } }
	}
}
