/*
 * Leaderboard manager that is also notified with the invitable players that were shown.
 */
using System.Collections.Generic;
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.BL.API.SocialFacebook {

    public interface IInvitablePlayersLeaderboardManager: ILeaderboardManager {
        void NotifyInvitablePlayersShown(IList<IInvitablePlayer> invitablePlayers);
    }
}
