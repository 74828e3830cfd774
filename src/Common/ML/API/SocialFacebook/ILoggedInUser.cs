/*
 * Logged-in user: an IUser that also exposes a list of friends.
 */
using System.Collections.Generic;

namespace QuaneLio.Common.ML.API.SocialFacebook {

    public interface ILoggedInUser: IUser {
        IList<IUser> Friends { get; }
    }

}
