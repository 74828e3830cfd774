/*
 * User extended with IsLocal, which marks whether the player is local.
 */
namespace QuaneLio.Common.ML.API.SocialFacebook {

    public interface IPlayer: IUser {
        bool IsLocal { get; }
    }
}
