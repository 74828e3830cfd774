/*
 * Facebook requestor states; None comes first and is the default value.
 */
namespace QuaneLio.Common.BL.Impl.SocialFacebook {

    public enum FBRequestorState {
        None,
        Performing,
        Retrying,
        Error,
        Done,
        Canceled
    }
}
