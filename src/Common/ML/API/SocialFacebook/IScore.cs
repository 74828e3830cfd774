/*
 * Score tied to an owner ID and first name; only Value is settable.
 */
namespace QuaneLio.Common.ML.API.SocialFacebook {

    public interface IScore {
        string OwnerID { get; }
        string OwnerFirstName { get; }
        int Value { get; set; }
    }

}
