/*
 * Draws a leaderboard box with one row per entry: rank, profile picture, name, then either the
 * score or an Invite button. A click on that button raises InviteButtonPressed with the entry's
 * player. The constructor computes every size once from the screen width, the placeholder picture
 * and the small button texture, so Draw only positions rows. Rows are stacked in list order from
 * startY at a fixed pitch inside LeaderboardRect, which sits at the GUI origin.
 */
using QuaneLio.Common.ML.API.SocialFacebook;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Model;
using QuaneLio.MahjongBase.Strings;
using QuaneLio.MahjongBase.UIProviders;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows
{
    public class LeaderboardWindowDrawer
    {
        readonly GUISkin gameGUISkin;
        readonly GUITextureProvider guiTextureProvider;
        readonly GUIHelper guiHelper;

        readonly StringHelper stringHelper;
        readonly List<LeaderboadEntry> entries;
        readonly Texture profilePicPlaceholder;

        readonly float spaceWidth;
        readonly float rankWidth;
        readonly float pictureWidth;
        readonly float pictureHeight;
        readonly float nameWidth;
        readonly float pointsWidth;
        readonly float yOffset;
        readonly float entryHeight;
        readonly float startY;
        readonly float verticalCenteringOffset;
        readonly int btFacebookSmallWidth, btFacebookSmallHeight;

        GUIStyle _LeaderboardBoxStyle;
        GUIStyle _leaderboardTextStyle;
        GUIStyle _leaderboardHighlightedTextStyle;
        GUIStyle _btFacebookSmallStyle;

        public LeaderboardWindowDrawer(
            GUISkin gameGUISkin, GUITextureProvider guiTextureProvider, StringHelper stringHelper, List<LeaderboadEntry> entries, GUIHelper guiHelper)
        {
            // A null or empty list is rejected, so Draw always has at least one row.
            if (entries == null)
                throw new ArgumentNullException("entries");
            if (entries.Count == 0)
                throw new ArgumentException("entries.Count == 0");

            this.gameGUISkin = gameGUISkin;
            this.guiTextureProvider = guiTextureProvider;
            this.guiHelper = guiHelper;
            this.stringHelper = stringHelper;
            this.entries = entries;

            var btFacebookSmall = guiTextureProvider.BtFacebookSmall();
            profilePicPlaceholder = guiTextureProvider.ProfilePlaceholder();

            // Total width Leaderboard.
            var width = Screen.width * 0.65f;
            // Total height Leaderboard.
            var height = profilePicPlaceholder.height * (1f - 0.1f) * 7f;

            // Picture height.
            var entryHeight = profilePicPlaceholder.height * (1f - 0.1f);
            // Picture width.
            var entryWidth = profilePicPlaceholder.width * (1f - 0.1f);

            // Invite button size.
            btFacebookSmallWidth = btFacebookSmall.width;
            btFacebookSmallHeight = btFacebookSmall.height;

            // Its width comes from Screen.width at construction only; callers use its size to
            // place the drawer.
            LeaderboardRect = new Rect(0, 0, width, height);

            // Space width 10%.
            var spaceWidthRelative = 0.1f;
            var pictureWidthRelative = entryWidth / LeaderboardRect.width;
            var pointsWidthRelative = btFacebookSmallWidth / LeaderboardRect.width;
            // Whatever is left after the picture, the points column and the 10% for gaps is split
            // between rank (17.5%) and name (82.5%). For example, with a 650-wide board, 90-wide
            // pictures and a 130-wide button: picture 0.138, points 0.2, remainder 0.562, rank
            // about 64 px, name about 301 px.
            var variableWidthRelative = 1f - pictureWidthRelative - pointsWidthRelative - spaceWidthRelative;
            var rankWidthRelative = variableWidthRelative * 0.175f;
            var nameWidthRelative = variableWidthRelative - rankWidthRelative;

            // Gap between rows, 1% of the board height.
            yOffset = LeaderboardRect.height * 0.01f;
            pictureHeight = entryHeight;
            this.entryHeight = pictureHeight;

            // Y per l'elemento centrale.
            var middle = LeaderboardRect.height / 2f;

            // Totale entrate.
            var totalEntriesHeight = this.entryHeight * entries.Count + yOffset * (entries.Count - 1);
            // With a 100-px placeholder (rows 90 high, board 630 high, yOffset 6.3) and three
            // entries, the block is 282.6 high. So startY = 315 - 141.3 + 45 = 218.7, and the rows
            // begin at 218.7, 315 and 411.3.
            startY = middle - totalEntriesHeight / 2f + this.entryHeight / 2f;

            // Offset to search a better y center.
            verticalCenteringOffset = this.entryHeight * 0.1f;

            // Widths.
            spaceWidth = LeaderboardRect.width * spaceWidthRelative / 5f;
            // The gap budget is divided by five. A row places up to four such gaps: before the
            // rank, after the rank, after the picture, and before the points.
            rankWidth = LeaderboardRect.width * rankWidthRelative;
            pictureWidth = entryWidth;
            nameWidth = LeaderboardRect.width * nameWidthRelative;
            pointsWidth = LeaderboardRect.width * pointsWidthRelative;
        }

        public event EventHandler<LeaderboardWindowDrawerInviteButtonEventArgs> InviteButtonPressed;

        protected virtual void OnInviteButtonPressed(LeaderboardWindowDrawerInviteButtonEventArgs e)
        {
            var handler = InviteButtonPressed;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Must run inside a GUI pass; each call redraws the background and every row, and button
        /// clicks are reported during this call.
        /// </summary>
        public void Draw()
        {
            // Sfondo.
            GUI.Box(new Rect(0, 0, LeaderboardRect.width, LeaderboardRect.height), stringHelper.Leaderboard, LeaderboardBoxStyle);
            var position = 0;

            // Drawing entries.
            foreach (var entry in entries)
            {
                DrawLeaderboardEntry(position++, entry);
            }
        }

        void DrawLeaderboardEntry(int index, LeaderboadEntry entry)
        {
            // Highlighted entries use a separate text style for rank, name and points.
            GUIStyle currentStyle = entry.Highlighted ? leaderboardHighlightedTextStyle : leaderboardTextStyle;

            // Posizione in Y.
            float positionY = startY + index * (yOffset + entryHeight);

            // Posizione in X.
            var positionX = spaceWidth;

            // Label rank.
            var rect = new Rect(positionX, positionY + verticalCenteringOffset, rankWidth, entryHeight);
            // Text labels sit lower by verticalCenteringOffset, 10% of the row height, while the
            // picture stays at the row top.
            GUI.Label(rect, entry.Rank, currentStyle);
            positionX = rect.x + rect.width + spaceWidth;

            // Foto.
            rect = new Rect(positionX, positionY, pictureWidth, pictureHeight);
            // Entries without a picture show the shared placeholder.
            GUI.Box(rect, entry.Picture ?? profilePicPlaceholder, GUIStyle.none);
            positionX = rect.x + rect.width + spaceWidth;

            // Label nome.
            rect = new Rect(positionX, positionY + verticalCenteringOffset, nameWidth, entryHeight);
            GUI.Label(rect, entry.Name, currentStyle);

            // Bottone invita o punteggio.
            if (entry.Invitable)
            {
                // The invite button starts right at the end of the name column, with no gap, and
                // uses the button texture's own size.
                positionX = rect.x + rect.width;
                rect = new Rect(positionX, positionY + verticalCenteringOffset, btFacebookSmallWidth, btFacebookSmallHeight);
                if (guiHelper.Button(rect, stringHelper.Invite, btFacebookSmallStyle))
                {
                    // An entry flagged invitable whose player is not an IInvitablePlayer still
                    // draws the button but raises nothing when it is clicked.
                    var invitable = entry.Player as IInvitablePlayer;

                    if (invitable != null)
                        OnInviteButtonPressed(new LeaderboardWindowDrawerInviteButtonEventArgs(invitable));
                }
            }
            else
            {
                positionX = rect.x + rect.width + spaceWidth;
                rect = new Rect(positionX, positionY + verticalCenteringOffset, pointsWidth, entryHeight);
                GUI.Label(rect, entry.Points, currentStyle);
            }
        }

        GUIStyle LeaderboardBoxStyle
        {
            get
            {
                // Each style is built on first use and reused afterwards.
                if (_LeaderboardBoxStyle == null)
                {
                    _LeaderboardBoxStyle = GUIStyleHelper.LeaderboardBoxStyle(gameGUISkin, guiTextureProvider);
                }
                return _LeaderboardBoxStyle;
            }
        }

        GUIStyle leaderboardTextStyle
        {
            get
            {
                if (_leaderboardTextStyle == null)
                {
                    _leaderboardTextStyle = GUIStyleHelper.LeaderboardTextStyle(gameGUISkin, guiTextureProvider);
                }
                return _leaderboardTextStyle;
            }
        }

        GUIStyle leaderboardHighlightedTextStyle
        {
            get
            {
                if (_leaderboardHighlightedTextStyle == null)
                {
                    _leaderboardHighlightedTextStyle = GUIStyleHelper.LeaderboardHighlightedTextStyle(gameGUISkin, guiTextureProvider);
                }
                return _leaderboardHighlightedTextStyle;
            }
        }

        GUIStyle btFacebookSmallStyle
        {
            get
            {
                if (_btFacebookSmallStyle == null)
                {
                    _btFacebookSmallStyle = GUIStyleHelper.BtFacebookSmallStyle(gameGUISkin, guiTextureProvider);
                }
                return _btFacebookSmallStyle;
            }
        }

        public Rect LeaderboardRect { get; private set; }
    }
}
