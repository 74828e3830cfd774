/*
 * User with a friend list. ToString prints each friend on its own line after the user text and
 * needs Friends to be set, because it enumerates the list.
 */
using System.Collections.Generic;
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public class LoggedInUser : User,  ILoggedInUser
	{
		public LoggedInUser() : base()
		{
		}

		#region ILoggedInUser implementation

		public IList<IUser> Friends { get; set; }

		#endregion

		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (IUser user in Friends)
			{
				sb.AppendLine();
				sb.Append(user);
			}
			return base.ToString() + string.Format("[LoggedInUser: Friends={0}]", sb);
		}
	}
}
