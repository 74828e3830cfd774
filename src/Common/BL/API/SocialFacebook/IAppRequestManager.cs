/*
 * InvitePlayers sends titled invitations, optionally limited to some players or excluding others,
 * and reports through success(bool) or error callbacks; PlayersInvited delivers the invited IDs.
 */
using System;
using System.Collections.Generic;
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.BL.API.SocialFacebook {

    public delegate void PlayersInvitedHandler(IList<string> invitedPlayersIDs);

    public interface IAppRequestManager {
        event PlayersInvitedHandler PlayersInvited;
        void InvitePlayers(String title, String message, IEnumerable<IInvitablePlayer> playersToInvite = null, IEnumerable<IPlayer> playersToExclude = null, Action<bool> success = null, Action error = null);
    }

}
