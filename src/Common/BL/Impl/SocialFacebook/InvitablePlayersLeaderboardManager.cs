/*
 * Fills the free leaderboard slots with the logged-in user's friends as invitable entries. When
 * scores arrive it counts the slots left out of five and asks the Facebook manager for that many
 * random friends. Until the friends arrive, SetupPlayers throws and the base rebuild is dropped;
 * the friends-downloaded handler then rebuilds from the manager's current scores. Invitation
 * results set Invited on the matching entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using QuaneLio.Common.BL.API.SocialFacebook;
using QuaneLio.Common.ML.API.SocialFacebook;
using QuaneLio.Common.ML.Impl.SocialFacebook;

namespace QuaneLio.Common.BL.Impl.SocialFacebook
{
	public class InvitablePlayersLeaderboardManager : LocalPlayerLeaderboardManager, IInvitablePlayersLeaderboardManager
	{
		private IList<IUser> friends;
		private int emptyEntries;
		private bool initialDownloadFriendsRequestSent = false;

		public InvitablePlayersLeaderboardManager(IFacebookManager facebookManager) : base(facebookManager)
		{
			facebookManager.FriendsDownloaded += HandleFriendsDownloaded;
			facebookManager.PlayersInvited += HandlePlayersInvited;
			facebookManager.LoggedOut += HandleLoggedOut;
		}

		protected override void HandleScoresUpdated(IList<IScore> scores)
		{
			// Slots left after the ranked players. With 2 scores, 5 - 2 = 3 friends are requested;
			// with more than 5 scores the value is negative and none are requested.
			emptyEntries = MaxPlayersCapacity - scores.Count;
			// Friends are requested only once per login; a logout clears the flag, and the scores
			// cleared while logged out ask for none, so the next login asks again.
			if (!initialDownloadFriendsRequestSent && FacebookManager.IsLoggedIn)
			{
				if (emptyEntries > 0)
				{
					FacebookManager.DownloadRandomFriends(emptyEntries);
				}
				initialDownloadFriendsRequestSent = true;
			}
			// Runs after emptyEntries is set, so HasEnoughFriends sees the new count. If friends
			// are still missing, the base rebuild throws and the exception is caught, and
			// HandleFriendsDownloaded redoes the rebuild.
			base.HandleScoresUpdated(scores);
		}

		private void HandleFriendsDownloaded(IList<IUser> newFriends)
		{
			friends = newFriends;
			UpdateLeaderboard(FacebookManager.Scores);
		}

		private void HandlePlayersInvited(ICollection<string> invitedPlayersIDs)
		{
			// Entries are changed in place and Players is not reassigned, so Leaderboard raises no
			// update event.
			foreach (IPlayer player in Leaderboard.Players)
			{
				if (invitedPlayersIDs.Contains(player.ID))
				{
					IInvitablePlayer invitablePlayer = player as IInvitablePlayer;
					if (invitablePlayer != null)
					{
						invitablePlayer.Invited = true;
					}
				}
			}
		}

		private void HandleLoggedOut()
		{
			initialDownloadFriendsRequestSent = false;
		}

		public void NotifyInvitablePlayersShown(IList<IInvitablePlayer> invitablePlayers)
		{
			// Cast throws if any entry is not an IUser.
			FacebookManager.PersistDownloadedFriends(invitablePlayers.Cast<IUser>().ToList());
		}

		protected override IList<IPlayer> SetupPlayers(IList<IPlayer> players)
		{
			if (!HasEnoughFriends())
			{
				throw new System.InvalidOperationException("Logged in user friends not downloaded yet.");
			}

			IList<IPlayer> resultingPlayers = base.SetupPlayers(players);
			// Appends friends in downloaded order after the ranked entries. It stops when there
			// are five entries, when the friend list runs out, or when remote friends become
			// unavailable, and it skips entries already on the board. For example, 2 ranked
			// entries and 4 new friends give 5 entries, using the first 3 friends.
			for (int friendIndex = 0; resultingPlayers.Count < MaxPlayersCapacity; ++friendIndex)
			{
				if (!FacebookManager.AreRemoteFriendsAvailable || friendIndex > friends.Count - 1)
				{
					break;
				}

				IInvitablePlayer invitablePlayer = PlayerFactory.MakeInvitablePlayer(friends[friendIndex], false);
				if (!resultingPlayers.Contains(invitablePlayer))
				{
					resultingPlayers.Add(invitablePlayer);
				}
			}
			return resultingPlayers;
		}

		/// <summary>
		/// Returns true when no slot is free, when remote friends are unavailable, or once a friend
		/// list has arrived; only the last case waits on the download.
		/// </summary>
		private bool HasEnoughFriends()
		{
			if (emptyEntries <= 0)
			{
				return true;
			}
			if (!FacebookManager.AreRemoteFriendsAvailable)
			{
				return true;
			}
			if (friends != null)
			{
				return true;
			}
			return false;
		}
	}
}
