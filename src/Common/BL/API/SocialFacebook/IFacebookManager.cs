namespace QuaneLio.Common.BL.API.SocialFacebook {

    /// <summary>
    /// Every Facebook feature behind one object: app requests, friends, the logged-in user, login,
    /// profile pictures and scores.
    /// </summary>
    public interface IFacebookManager :
        IAppRequestManager,
        IFriendsManager,
        ILoggedInUserManager,
        ILoginManager,
        IProfilePictureManager,
        IScoresManager {
    }

}
