/*
 * DownloadRandomFriends requests friends with a limit and FriendsDownloaded delivers the list;
 * PersistDownloadedFriends stores such a list, and AreRemoteFriendsAvailable reports availability.
 */
using System.Collections.Generic;

namespace QuaneLio.Common.BL.API.SocialFacebook {

    public delegate void FriendsDownloadedHandler(IList<QuaneLio.Common.ML.API.SocialFacebook.IUser> friends);

    public interface IFriendsManager {
        event FriendsDownloadedHandler FriendsDownloaded;
        void DownloadRandomFriends(int limit);
        void PersistDownloadedFriends(IList<QuaneLio.Common.ML.API.SocialFacebook.IUser> friends);
        bool AreRemoteFriendsAvailable { get; }
    }

}
