using System.Collections.Generic;
using System.Linq;
using QuaneLio.Common.BL.API.SocialFacebook;
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.BL.Impl.SocialFacebook
{
	public class LocalPlayerLeaderboardManager : LeaderboardManager
	{

		public LocalPlayerLeaderboardManager(IFacebookManager facebookManager) : base(facebookManager)
		{
		}

		protected override IList<IPlayer> SetupPlayers(IList<IPlayer> players)
		{
			IList<IPlayer> resultingPlayers = base.SetupPlayers(players);

			// Keeps the top 5; if the local player is not among them, the fifth of a full board is
			// swapped out so the local player is always shown last.
			resultingPlayers = System.Linq.Enumerable.Take(resultingPlayers, MaxPlayersCapacity).ToList();
			if (!resultingPlayers.Contains(LocalPlayer))
			{
				if (resultingPlayers.Count >= MaxPlayersCapacity)
				{
					resultingPlayers.RemoveAt(resultingPlayers.Count - 1);
				}
				// When the local player has no score, LocalPlayer is null or left from an earlier
				// build, and that is what gets added.
				resultingPlayers.Add(LocalPlayer);
			}
			return resultingPlayers;
		}
	}
}
