/*
 * Player that also has an int Ranking and an int Score.
 */
namespace QuaneLio.Common.ML.API.SocialFacebook {

    public interface IRankablePlayer: IPlayer {
        int Ranking { get; }
        int Score { get; }
    }
}
