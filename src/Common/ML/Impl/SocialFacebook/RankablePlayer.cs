/*
 * Leaderboard entry carrying a rank and a score value; ToString appends both after the player
 * text.
 */
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public class RankablePlayer : Player, IRankablePlayer
	{
		public RankablePlayer() : base()
		{
		}

		#region IRankablePlayer implementation

		public int Ranking { get; set; }

		public int Score { get; set; }

		#endregion

		public override string ToString()
		{
			return base.ToString() + string.Format("[RankablePlayer: Ranking={0}, Score={1}]", Ranking, Score);
		}
	}
}
