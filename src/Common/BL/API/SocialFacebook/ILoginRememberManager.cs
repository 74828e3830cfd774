/*
 * Holds a read-write flag for whether the login reminder was shown.
 */
using QuaneLio.Common.BL.API.SocialFacebook;

namespace QuaneLio.Common.BL.API.SocialFacebook {
    public interface ILoginRememberManager {

        bool LoginReminderShown {
            get;
            set;
        }

    }
}
