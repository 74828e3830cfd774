/*
 * Carries the player whose Invite button was clicked in a leaderboard row, for InviteButtonPressed
 * listeners.
 */
using QuaneLio.Common.ML.API.SocialFacebook;
using System;

namespace QuaneLio.MahjongBase.Windows
{
    public class LeaderboardWindowDrawerInviteButtonEventArgs : EventArgs
    {
        public readonly IInvitablePlayer Player;

        public LeaderboardWindowDrawerInviteButtonEventArgs(IInvitablePlayer player)
        {
            Player = player;
        }
    }
}
