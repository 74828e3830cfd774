/*
 * Friend entry that can be invited. The invitable leaderboard manager sets Invited when an
 * invitation result lists this entry's ID.
 */
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public class InvitablePlayer : Player, IInvitablePlayer
	{
		public InvitablePlayer() : base()
		{
		}

		#region IInvitablePlayer implementation

		public bool Invited { get; set; }

		#endregion

		public override string ToString()
		{
			return base.ToString() + string.Format("[InvitablePlayer: Invited={0}]", Invited);
		}
	}
}
