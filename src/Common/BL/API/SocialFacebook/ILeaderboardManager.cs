/*
 * LoadLeaderboard reports through success or error callbacks; IsLeaderboardLoaded and Leaderboard
 * expose the result.
 */
using System;
using QuaneLio.Common.ML.API.SocialFacebook;

namespace QuaneLio.Common.BL.API.SocialFacebook {
    
    public interface ILeaderboardManager {
        void LoadLeaderboard(Action success, Action error);
        bool IsLeaderboardLoaded { get; }
        ILeaderboard Leaderboard { get; }
    }
    
}
