/*
 * Player that carries an Invited flag which callers can both read and set.
 */
namespace QuaneLio.Common.ML.API.SocialFacebook {
    
    public interface IInvitablePlayer: IPlayer {
        bool Invited { get; set; }
    }

}
