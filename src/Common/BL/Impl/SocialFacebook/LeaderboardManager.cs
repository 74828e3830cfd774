/*
 * Builds the Facebook score leaderboard and reports load results through stored callbacks. Each
 * score update becomes ranked players, which pass through the overridable SetupPlayers and are
 * stored in the Leaderboard model; each entry then requests its profile picture. Any build that
 * throws InvalidOperationException is dropped. LoadLeaderboard stores a success and an error
 * callback. It answers after a short delay when logged out or already loaded; otherwise it waits
 * for the next build or a 15-second timeout. Invoking either callback clears both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using QuaneLio.Common.BL.API.SocialFacebook;
using QuaneLio.Common.ML.API.SocialFacebook;
using QuaneLio.Common.ML.Impl.SocialFacebook;

namespace QuaneLio.Common.BL.Impl.SocialFacebook
{
	public class LeaderboardManager : ILeaderboardManager
	{
		/// <summary>
		/// Seconds LoadLeaderboard waits before reporting an error when no build has answered it.
		/// </summary>
		private const int timeoutInSeconds = 15;
		/// <summary>
		/// Delay before answering LoadLeaderboard from state that is already known.
		/// </summary>
		private const float delayInSeconds = 0.1f;

		public const int MaxScoresEntries = 20;
		/// <summary>
		/// Board size that the subclasses trim to and fill up to.
		/// </summary>
		public const int MaxPlayersCapacity = 5;
		/// <summary>
		/// Makes ranks start at 1.
		/// </summary>
		public const int BaseEntryIndex = 1;

		private QuaneLio.Common.ML.Impl.SocialFacebook.Leaderboard leaderboard;
		/// <summary>
		/// Set by MakePlayers to the entry owned by the current Facebook user. It keeps its
		/// previous value when new scores have no such entry.
		/// </summary>
		protected IPlayer LocalPlayer;

		private bool leaderboardRemotelyUpdated = false;

		private Action leaderboardLoadSucceed;
		private Action leaderboardLoadError;

		protected readonly IFacebookManager FacebookManager;

		public LeaderboardManager(IFacebookManager facebookManager)
		{
			if (facebookManager == null)
			{
				throw new ArgumentNullException("facebookManager");
			}
			FacebookManager = facebookManager;
			leaderboard = new QuaneLio.Common.ML.Impl.SocialFacebook.Leaderboard();
			RegisterForEvents();
		}

		private void RegisterForEvents()
		{
			FacebookManager.ScoresUpdated += HandleScoresUpdated;
			FacebookManager.ProfilePictureAdded += HandleProfilePictureAdded;
			FacebookManager.LoggedOut += HandleLoggedOut;
		}

		/// <summary>
		/// Virtual so a subclass can act before the rebuild; the constructor's subscription
		/// dispatches to the override.
		/// </summary>
		protected virtual void HandleScoresUpdated(IList<IScore> scores)
		{
			UpdateLeaderboard(scores);
		}

		protected void UpdateLeaderboard(IList<IScore> scores)
		{
			try
			{
				// If SetupPlayers throws, the previous players stay, and no picture requests or
				// success notice are sent.
				leaderboard.Players = SetupPlayers(MakePlayers(scores));
				foreach (IPlayer player in leaderboard.Players)
				{
					FacebookManager.RequestProfilePicture(player.ID);					
				}
				OnLeaderboardUpdated();
			}
			catch (System.InvalidOperationException ex)
			{
				LogUpdateLeaderboardExceptionIfNeeded(ex);
			}
		}

		private void LogUpdateLeaderboardExceptionIfNeeded(System.InvalidOperationException ex)
		{
		}

		protected virtual IList<IPlayer> SetupPlayers(IList<IPlayer> players)
		{
			// Blocks every build until the Facebook manager reports remotely updated scores.
			if (!FacebookManager.ScoresRemotelyUpdated)
			{
				throw new System.InvalidOperationException("Remote scores not download yet.");
			}

			return players;
		}

		private IList<IPlayer> MakePlayers(IList<IScore> scores)
		{
			IList<IPlayer> players = new List<IPlayer>();
			foreach (IScore score in scores)
			{
				bool isLocal = score.OwnerID == FB.UserId;
				IPlayer player = PlayerFactory.MakeRankablePlayer(GetRankingPosition(scores, score), score, isLocal, FacebookManager.TryGetProfilePicture(score.OwnerID));
				players.Add(player);
				if (isLocal)
				{
					LocalPlayer = player;
				}
			}
			return players;
		}

		private int GetRankingPosition(IList<IScore> scores, IScore score)
		{
			// Rank follows list order, not score value. For example, the score at index 2 ranks 3.
			return BaseEntryIndex + scores.IndexOf(score);
		}

		private IPlayer GetLocalPlayer(IList<IPlayer> players)
		{
			foreach (IPlayer player in players)
			{
				if (player.IsLocal)
				{
					return player;
				}
			}
			return null;
		}

		private void HandleProfilePictureAdded(string userID, Texture profilePicture)
		{
			foreach(IPlayer p in leaderboard.Players)
			{
				// Sets the picture on every entry with that ID, in place.
				if(p.ID == userID)
				{
					p.Picture = profilePicture;
				}
			}
		}

		private void OnLeaderboardUpdated()
		{
			// Runs on every successful build, using whichever success callback is stored at that
			// moment.
			OnLeaderboardLoadSucceed();
			leaderboardRemotelyUpdated = true;
		}

		private void OnLeaderboardLoadSucceed(float? delayInSeconds = null)
		{
			new Task(InvokeLeaderboardLoadAction(leaderboardLoadSucceed, delayInSeconds), true);
		}

		private void OnLeaderboardLoadError(float? delayInSeconds = null)
		{
			new Task(InvokeLeaderboardLoadAction(leaderboardLoadError, delayInSeconds), true);
		}

		private IEnumerator InvokeLeaderboardLoadAction(Action action, float? delayInSeconds)
		{
			// The timeout path passes no delay, so it calls its action straight away.
			if (delayInSeconds != null)
			{
				yield return new WaitForSeconds((float)delayInSeconds);
			}
			if (action != null)
			{
				action();
			}
			// A later timeout or success then finds null and calls nothing.
			ReleaseLeaderboardActions();
		}

		private void ReleaseLeaderboardActions()
		{
			leaderboardLoadSucceed = null;
			leaderboardLoadError = null;
		}

		private void HandleLoggedOut()
		{
			leaderboardRemotelyUpdated = false;
		}

		public void LoadLeaderboard(Action success, Action error)
		{
			leaderboardLoadSucceed = success;
			leaderboardLoadError = error;
			if (!FacebookManager.IsLoggedIn)
			{
				// Passes the 0.1-second field value, not the parameter default.
				OnLeaderboardLoadError(delayInSeconds);
				return;
			}
			if (leaderboardRemotelyUpdated)
			{
				OnLeaderboardLoadSucceed(delayInSeconds);
				return;
			}
			// Success comes from the next build via OnLeaderboardUpdated. This reports an error
			// after 15 seconds if the error callback is still stored.
			new Task(LeaderboardLoadTimeout(), true);
		}

		private IEnumerator LeaderboardLoadTimeout()
		{
			yield return new WaitForSeconds(timeoutInSeconds);
			OnLeaderboardLoadError();
		}

		public ILeaderboard Leaderboard
		{
			get { return leaderboard; }
		}

		public bool IsLeaderboardLoaded
		{
			// Becomes true after a successful build and false again after logout.
			get { return leaderboardRemotelyUpdated; }
		}
	}
}
