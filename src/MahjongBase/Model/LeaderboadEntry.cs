/*
 * Turns one social player into the display strings a leaderboard row shows: its rank, name,
 * points, picture, whether it is highlighted and whether it can be invited. Each text property
 * checks the player's kind in the same order, fake first, then invitable, then rankable, so a
 * player that implements several of these interfaces is shown by the first match. The constructor
 * accepts only those three kinds, so the trailing null returns in the getters are not reached for
 * entries it builds.
 */
using QuaneLio.Common.ML.API.SocialFacebook;
using System;
using UnityEngine;

namespace QuaneLio.MahjongBase.Model
{
    public class LeaderboadEntry
    {
        /// <summary>
        /// Set only in the constructor, where it is checked for null, so the getters can read it
        /// without a null check.
        /// </summary>
        public readonly IPlayer Player;

        /// <summary>
        /// Shown as the name of a fake player who is the local user; the constructor rejects null.
        /// </summary>
        private readonly string txtMe;

        /// <summary>
        /// Rankings at or above this value get a trailing "+".
        /// </summary>
        private readonly int maxRankingEntries;

        public string Rank
        {
            get
            {
                // Fake and invitable players have no real ranking, so they show a placeholder.
                if (this.Player is IFakePlayer || this.Player is IInvitablePlayer)
                {
                    return "?";
                }
                if (this.Player is IRankablePlayer)
                {
                    int ranking = (this.Player as IRankablePlayer).Ranking;
                    // With maxRankingEntries 100, ranking 42 gives "42" and ranking 100 gives
                    // "100+", so the cap reads as "this many or more".
                    return string.Format("{0}{1}", ranking, (ranking < this.maxRankingEntries) ? string.Empty : "+");
                }
                return null;
            }
        }

        public string Name
        {
            get
            {
                if (this.Player is IFakePlayer)
                {
                    // A fake player shows the caller's own label when it stands for the local
                    // user, and "???" otherwise.
                    if (this.Player.IsLocal)
                    {
                        return this.txtMe;
                    }
                    return "???";
                }
                if (this.Player is IInvitablePlayer || this.Player is IRankablePlayer)
                {
                    return this.Player.FirstName;
                }
                return null;
            }
        }

        public string Points
        {
            get
            {
                if (this.Player is IFakePlayer)
                {
                    IFakePlayer fakePlayer = this.Player as IFakePlayer;
                    // A fake player may carry an optional score; without one its points show as
                    // "???", as an invitable player's do.
                    if (fakePlayer.Score.HasValue)
                    {
                        return fakePlayer.Score.Value.ToString();
                    }
                    return "???";
                }
                if (this.Player is IInvitablePlayer)
                {
                    return "???";
                }
                if (this.Player is IRankablePlayer)
                {
                    return (this.Player as IRankablePlayer).Score.ToString();
                }
                return null;
            }
        }

        public bool Highlighted
        {
            get
            {
                // Marks the local user's row.
                return this.Player.IsLocal;
            }
        }

        public Texture Picture
        {
            get
            {
                return this.Player.Picture;
            }
        }

        public bool Invitable
        {
            get
            {
                if (this.Player is IInvitablePlayer)
                {
                    IInvitablePlayer invitablePlayer = this.Player as IInvitablePlayer;
                    // An invitable player stays invitable only until it has been invited.
                    return !invitablePlayer.Invited;
                }
                return false;
            }
        }

        public LeaderboadEntry(IPlayer player, int maxRankingEntries, string txtMe)
        {
            if (player == null)
            {
                throw new ArgumentNullException("player");
            }
            if (txtMe == null)
            {
                throw new ArgumentNullException("txtMe");
            }
            // Only the three supported kinds are accepted, so every getter has a branch for any
            // entry that gets built.
            if (!(player is IFakePlayer) && !(player is IInvitablePlayer) && !(player is IRankablePlayer))
            {
                throw new InvalidOperationException("Unsupported 'player' instance " + player);
            }
            this.Player = player;
            this.txtMe = txtMe;
            this.maxRankingEntries = maxRankingEntries;
        }
    }
}
