/*
 * Player whose Score is nullable, unlike IRankablePlayer's int Score.
 */
namespace QuaneLio.Common.ML.API.SocialFacebook {
    
    public interface IFakePlayer: IPlayer {
        int? Score { get; }
    }
}
