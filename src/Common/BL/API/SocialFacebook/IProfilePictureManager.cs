/*
 * Profile pictures keyed by user ID: RequestProfilePicture asks for one, ProfilePictureAdded
 * announces it with its texture, and TryGetProfilePicture reads it directly.
 */
using UnityEngine;

namespace QuaneLio.Common.BL.API.SocialFacebook {

    public delegate void ProfilePictureAddedHandler(string userID, Texture profilePicture);
    
    public interface IProfilePictureManager {
        event ProfilePictureAddedHandler ProfilePictureAdded;
        void RequestProfilePicture(string userID);
        Texture TryGetProfilePicture(string userID);
    }

}
