/*
 * Publishes the logged-in user when it is loaded and again when it is unloaded, through two events
 * with the same signature.
 */
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.BL.API.SocialFacebook {

    public delegate void LoggedInUserLoaded(ILoggedInUser user);
    public delegate void LoggedInUserUnloaded(ILoggedInUser user);

    public interface ILoggedInUserManager {
        event LoggedInUserLoaded LoggedInUserLoaded;
        event LoggedInUserUnloaded LoggedInUserUnloaded;
    }

}
