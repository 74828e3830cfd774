/*
 * Data holder for the error message, type, code and subcode that Util.DeserializeJSONError reads;
 * ToString prints all four.
 */
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.ML.Impl.SocialFacebook
{
	public class Error : IError
	{
		public Error()
		{
		}

		#region IError implementation

		public string Message { get; set; }

		public string Type { get; set; }

		public int Code { get; set; }

		public int SubCode { get; set; }

		#endregion

		public override string ToString()
		{
			return string.Format("[Error: Message={0}, Type={1}, Code={2}, SubCode={3}]", Message, Type, Code, SubCode);
		}
	}
}
