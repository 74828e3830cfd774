/*
 * Login reports through success or error callbacks and Logout takes none; the LoggedIn and
 * LoggedOut events and IsLoggedIn track the state.
 */
using System;

namespace QuaneLio.Common.BL.API.SocialFacebook {
   
    public delegate void LoggedInHandler();
    public delegate void LoggedOutHandler();

    public interface ILoginManager {
        event LoggedInHandler LoggedIn;
        event LoggedOutHandler LoggedOut;
        void Login(Action success, Action error);
        void Logout();
        bool IsLoggedIn { get; }
    }
    
}
