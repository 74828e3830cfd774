/*
 * Builds an IError by copying the given message, type, code and sub-code unchanged into a new
 * Error.
 */
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public static class ErrorFactory
	{
		public static IError MakeError(string message, string type, int code, int subCode)
		{
			return new Error { Message = message, Type = type, Code = code, SubCode = subCode };
		}
	}
}
