using System;
using System.Collections.Generic;
using System.Globalization;
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public static class ScoreFactory
	{
		/// <summary>
		/// Reads a scores row such as {"score":1200,"user":{"id":"1001","first_name":"Ann"}}; null
		/// when the row has no score, no user or no user id, or the score is not a number.
		/// </summary>
		public static IScore TryMakeScore(IDictionary<string, object> rawScore)
		{
			object rawValue;
			object rawUser;
			if (rawScore == null || !rawScore.TryGetValue("score", out rawValue) || rawValue == null || !rawScore.TryGetValue("user", out rawUser))
			{
				return null;
			}

			var user = rawUser as IDictionary<string, object>;
			object id;
			if (user == null || !user.TryGetValue("id", out id) || id == null)
			{
				return null;
			}

			int value;
			try
			{
				value = Convert.ToInt32(rawValue, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return null;
			}
			catch (InvalidCastException)
			{
				return null;
			}
			catch (OverflowException)
			{
				return null;
			}

			object firstName;
			user.TryGetValue("first_name", out firstName);
			return MakeScore(Convert.ToString(id, CultureInfo.InvariantCulture), firstName as string, value);
		}

		public static IScore MakeScore(string ownerID, string ownerFirstName, int value)
		{
			return new Score { OwnerID = ownerID, OwnerFirstName = ownerFirstName, Value = value };
		}
	}
}
