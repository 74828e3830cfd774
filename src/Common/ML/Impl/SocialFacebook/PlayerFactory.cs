using QuaneLio.Common.ML.API.SocialFacebook;
using UnityEngine;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public static class PlayerFactory
	{
		/// <summary>
		/// A leaderboard entry for the score's owner.
		/// </summary>
		public static IPlayer MakeRankablePlayer(int ranking, IScore score, bool isLocal, Texture picture)
		{
			return new RankablePlayer
			{
				ID = score.OwnerID,
				FirstName = score.OwnerFirstName,
				Picture = picture,
				IsLocal = isLocal,
				Ranking = ranking,
				Score = score.Value
			};
		}

		/// <summary>
		/// A friend without a score, shown so that they can be invited.
		/// </summary>
		public static IInvitablePlayer MakeInvitablePlayer(IUser friend, bool invited)
		{
			return new InvitablePlayer
			{
				ID = friend.ID,
				FirstName = friend.FirstName,
				Picture = friend.Picture,
				Invited = invited
			};
		}
	}
}
