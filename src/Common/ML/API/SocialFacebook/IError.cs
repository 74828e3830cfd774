/*
 * Error details: a message, a type, and a numeric code with a sub-code.
 */
namespace QuaneLio.Common.ML.API.SocialFacebook {

    public interface IError {
         string Message { get; }
         string Type { get; }
         int Code { get; }
         int SubCode { get; }
    }

}
