/*
 * Player with a nullable score, which ToString prints as empty when unset, after the base player
 * text.
 */
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public class FakePlayer : Player, IFakePlayer
	{
		public FakePlayer() : base()
		{
		}

		#region IFakePlayer implementation

		public int? Score { get; set; }

		#endregion

		public override string ToString()
		{
			return base.ToString() + string.Format("[FakePlayer:  Score={0}]", Score);
		}
	}
}
