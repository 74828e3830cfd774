/*
 * Abstract base for leaderboard entries. IsLocal marks the entry owned by the current Facebook
 * user.
 */
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public abstract class Player : User, IPlayer
	{

		protected Player()
		{
		}

		#region IPlayer implementation

		public bool IsLocal { get; set; }

		#endregion

		public override string ToString()
		{
			return base.ToString() + string.Format("[Player: IsLocal={0}]", IsLocal);
		}
	}
}
