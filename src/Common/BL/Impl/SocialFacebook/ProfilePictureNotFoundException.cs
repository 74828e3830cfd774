using System;

namespace QuaneLio.Common.BL.Impl.SocialFacebook
{
	/// <summary>
	/// No profile picture is cached for the requested user.
	/// </summary>
	public class ProfilePictureNotFoundException : Exception
	{
		public ProfilePictureNotFoundException() : base("Profile picture not found.")
		{
		}
	}
}
