/*
 * Leaderboard holding a player list; LeaderboardUpdated passes the leaderboard itself to its
 * handlers.
 */
using System.Collections.Generic;

namespace QuaneLio.Common.ML.API.SocialFacebook {

    public delegate void LeaderboardUpdatedHandler(ILeaderboard leaderboard);

    public interface ILeaderboard {
        event LeaderboardUpdatedHandler LeaderboardUpdated;
        IList<IPlayer> Players { get; }
    }
    
}
