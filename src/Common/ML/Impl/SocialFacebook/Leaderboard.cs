/*
 * Holds the current leaderboard entries and raises LeaderboardUpdated when a different list is
 * assigned. Editing entries inside the list raises nothing.
 */
using System.Collections.Generic;
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public class Leaderboard : ILeaderboard
	{
		private IList<IPlayer> _players = new List<IPlayer>();
		public event LeaderboardUpdatedHandler LeaderboardUpdated;

		public Leaderboard()
		{
		}

		#region ILeaderboard implementation

		public IList<IPlayer> Players
		{
			get { return _players; }
			set 
			{ 
				// Reference comparison, so reassigning the same list, even after editing it,
				// raises no event.
				if (_players != value)
				{
					_players = value;
					OnLeaderboardUpdated();
				}
			}
		}

		private void OnLeaderboardUpdated()
		{
			if (LeaderboardUpdated != null)
			{
				LeaderboardUpdated(this);
			}
		}

		#endregion

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (IPlayer player in Players)
			{
				sb.AppendLine();
				sb.Append(player);
			}
			return string.Format("[Leaderboard: Players={0}]", sb);
		}
	}
}
