using System;
using System.Collections.Generic;
using QuaneLio.Common.BL.API.SocialFacebook;
using QuaneLio.Common.ML.API.SocialFacebook;
using UnityEngine;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public static class UserFactory
	{
		/// <summary>
		/// Makes one user per row, e.g. {"uid":1002,"first_name":"Bob"} with idKey "uid"; the ID is
		/// the row's value as text, and the picture is the one already cached, if any.
		/// </summary>
		public static List<IUser> MakeUsers(string idKey, List<object> rawUsers, IProfilePictureManager profilePictureManager)
		{
			var users = new List<IUser>();
			foreach (object rawUser in rawUsers)
			{
				var fields = (IDictionary<string, object>)rawUser;
				string id = Convert.ToString(fields[idKey], System.Globalization.CultureInfo.InvariantCulture);
				object firstName;
				fields.TryGetValue("first_name", out firstName);
				users.Add(MakeUser(id, firstName as string, profilePictureManager.TryGetProfilePicture(id)));
			}
			return users;
		}

		public static IUser MakeUser(string id, string firstName, Texture picture)
		{
			return new User { ID = id, FirstName = firstName, Picture = picture };
		}
	}
}
