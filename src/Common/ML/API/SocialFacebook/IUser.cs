/*
 * User identity with an ID, a first name and a settable picture; PictureChanged passes a texture
 * to subscribers.
 */
using UnityEngine;

namespace QuaneLio.Common.ML.API.SocialFacebook {

    public delegate void PictureChangedHandler(Texture picture);

    public interface IUser {
       
        event PictureChangedHandler PictureChanged;
        string ID { get; }
        string FirstName { get; }
        Texture Picture { get; set; }
    }

}
