/*
 * Static helpers that turn Facebook responses into plain collections and errors. Each deserializer
 * parses the JSON with MiniJSON, reads one known key and casts the nested lists and dictionaries
 * to the expected shapes. The list and profile readers return an empty result when that key is
 * absent. Permissions come in two shapes, and DeserializeJSONPermissions chooses between them.
 * GetPictureURL builds a relative picture path.
 */
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using QuaneLio.Common.ML.API.SocialFacebook;
using QuaneLio.Common.ML.Impl.SocialFacebook;

namespace QuaneLio.Common.BL.Impl.SocialFacebook
{
	public class Util
	{
		public Util ()
		{
		}

		/// <summary>
		/// Example: id 42 with width 50 and type square gives
		/// /42/picture?g&amp;width=50&amp;type=square. With no options, no query is added.
		/// </summary>
		public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
		{
			string url = string.Format("/{0}/picture", facebookID);
			string query = width != null ? "&width=" + width.ToString() : string.Empty;
			query += height != null ? "&height=" + height.ToString() : string.Empty;
			query += type != null ? "&type=" + type : string.Empty;
			
			if(query != string.Empty)
			{
				url += "?g" + query;
			}
			
			return url;
		}

		public static Dictionary<string, string> DeserializeJSONProfile(string response)
		{
			// The as cast leaves responseObject null when the top level is not a JSON object;
			// TryGetValue then throws NullReferenceException, as in the other readers.
			var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
			object nameH;
			var profile = new Dictionary<string, string>();
			if (responseObject.TryGetValue ("first_name", out nameH))
			{
				// Only first_name is copied, and it must be a string or the cast throws.
				profile ["first_name"] = (string)nameH;
			}
			return profile;
		}

		public static List<object> DeserializeJSONFriends(string response)
		{
			var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
			object friendsH;
			var friends = new List<object>();
			if (responseObject.TryGetValue("friends", out friendsH))
			{
				// Reads the list under friends.data; a friends object without data throws
				// KeyNotFoundException.
				friends = (List<object>)(((Dictionary<string, object>)friendsH) ["data"]);
			}
			return friends;
		}

		public static List<object> DeserializeJSONRandomFriends(string response)
		{
			Dictionary<string, object> responseObject = Json.Deserialize(response) as Dictionary<string, object>;
			object dataH;
			List<object> friends = new List<object>();
			// Reads the top-level data list.
			if (responseObject.TryGetValue("data", out dataH))
			{
				friends = (List<object>)dataH;
			}
			return friends;
		}

		public static List<object> DeserializeJSONScores(string response)
		{
			Dictionary<string, object> responseObject = Json.Deserialize(response) as Dictionary<string, object>;
			object dataH;
			List<object> scores = new List<object>();
			if (responseObject.TryGetValue("data", out dataH))
			{
				scores = (List<object>)dataH;
			}
			return scores;
		}

		public static IList<string> DeserializeJSONAppRequestResult(string response)
		{
			Dictionary<string, object> responseObject = Json.Deserialize(response) as Dictionary<string, object>;
			object toH;
			List<string> postResults = new List<string>();
			if (responseObject.TryGetValue("to", out toH))
			{
				// Each entry of the to list must be a string or the cast throws.
				foreach (object user in (List<object>)toH)
				{
					postResults.Add((string)user);
				}
			}
			return postResults;
		}
		/*
	{
   "data": [
      {
         "permission": "basic_info",
         "status": "granted"
      },
      {
         "permission": "install_actions",
         "status": "granted"
      },
      {
         "permission": "manage_notifications",
         "status": "declined"
      },
      {
         "permission": "install_actions",
         "status": "declined"
      }
   ]
	}
		*/

		public static List<string> DeserializeJSONPermissions(string response)
		{
			// Tries the status-based format first; when it throws or finds nothing, it falls back to
			// the flag-based format, and when that throws too the result is an empty list.
			try
			{
				List<string> permissions = DeserializeJSONPermissionsAPIv2(response);
				return permissions.Count > 0 ? permissions : DeserializeJSONPermissionsAPIv1(response);
			}
			catch (System.Exception)
			{
				try
				{
					return DeserializeJSONPermissionsAPIv1(response);
				}
				catch (System.Exception)
				{
					return new List<string>();
				}
			}
		}

		public static List<string> DeserializeJSONPermissionsAPIv1(string response)
		{
			var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
			object dataH;
			var permissions = new List<string>();
			
			if (responseObject.TryGetValue("data", out dataH))
			{
	            foreach (object orderedPermission in (List<object>)dataH)
	            {
	                foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)orderedPermission)
	                {
						// Any key with a value above 0 counts as granted; for example, an entry
						// {"email": 1} adds email. Convert.ToInt32 throws on text such as
						// "granted", so a status-style response fails here.
						int value = System.Convert.ToInt32(pair.Value);
						if(value > 0)
						{
							permissions.Add(pair.Key);
						}
	                }
	            }

			}
			return permissions;  
		}

		public static List<string> DeserializeJSONPermissionsAPIv2(string response)
		{
			var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
			object dataH;
			var permissions = new List<string>();

			if (responseObject.TryGetValue("data", out dataH))
			{
	            foreach (object orderedPermission in (List<object>)dataH)
	            {
					string permissionKey = string.Empty;
	                string permissionValue = string.Empty;
	                foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)orderedPermission)
	                {
	                    if (pair.Key == "permission")
	                    {
	                        permissionKey = pair.Value.ToString();
	                    }
	                    if (pair.Key == "status")
	                    {
	                        permissionValue = pair.Value.ToString();
	                    }
	                }
	                // Keeps only records whose status is exactly granted. The sample above yields
	                // basic_info and install_actions.
	                if (permissionValue == "granted")
	                {
	                    permissions.Add(permissionKey);
	                }
				}
			}
			return permissions;  
		}

		public static IError DeserializeJSONError(string serializedError)
		{
			//{"error":{"message":"An active access token must be used to query information about the current user.","type":"OAuthException","code":2500}}
			IError error = null;
			var responseObject = Json.Deserialize(serializedError) as Dictionary<string, object>;
			// A response that is not a JSON object is null after the cast and goes to the
			// status-line branch.
			if (responseObject != null)
			{
				object errorResponse;
				if (responseObject.TryGetValue("error", out errorResponse))
				{
					var errorObject = (Dictionary<string, object>) errorResponse;
					object subCode;
					// error_subcode is optional; when it is absent, subCode stays null and
					// Convert.ToInt32(null) gives 0.
					errorObject.TryGetValue("error_subcode", out subCode);
					// message, type and code are required; a missing one throws
					// KeyNotFoundException.
					error = ErrorFactory.MakeError((string)errorObject["message"], (string)errorObject["type"], System.Convert.ToInt32(errorObject["code"]), System.Convert.ToInt32(subCode));
				}
			}
			else if (serializedError.StartsWith("4", System.StringComparison.Ordinal))
			{
				//400 Bad Request
				string code = serializedError.Split(' ')[0];
				// For example, 400 Bad Request gives code 400, the whole text as message and an
				// empty type.
				error = ErrorFactory.MakeError(serializedError, string.Empty, System.Convert.ToInt32(code), 0);
			}

			// Null when the input is neither a JSON object with an error key nor text starting
			// with 4.
			return error;
		}
	}
}
