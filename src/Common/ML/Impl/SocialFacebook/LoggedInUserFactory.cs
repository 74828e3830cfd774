using System.Collections.Generic;
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public static class LoggedInUserFactory
	{
		/// <summary>
		/// Copies the user; no friends given means an empty friends list.
		/// </summary>
		public static LoggedInUser MakeLoggedInUser(IUser user, IList<IUser> friends)
		{
			return new LoggedInUser
			{
				ID = user.ID,
				FirstName = user.FirstName,
				Picture = user.Picture,
				Friends = friends ?? new List<IUser>()
			};
		}
	}
}
