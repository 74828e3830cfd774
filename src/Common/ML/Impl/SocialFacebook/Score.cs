/*
 * Score record with its owner's ID and first name; LeaderboardManager builds ranked players from
 * these.
 */
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public class Score : IScore
	{
		public Score()
		{
		}

		#region IScore implementation

		public string OwnerID { get; set; }
		public string OwnerFirstName { get; set; }

		public int Value { get; set; }

		#endregion
	}
}
