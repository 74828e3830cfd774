/*
 * Shared base for leaderboard screens. It takes the leaderboard from the manager, waiting behind a
 * loading window with retry when the board is not loaded yet, turns the players into entries and
 * slides the board down from above the screen with iTween. OnGUI draws the board while
 * shouldShowLeaderboard is set and the invite footer while ShouldShowInviteFooterView is set;
 * subclasses decide what follows when the board is shown or not shown. Invite buttons send
 * Facebook invites, and OnDisable tears both views down. Layout helpers give scaled button sizes
 * and bottom-row positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuaneLio.Common.BL.API.SocialFacebook;
using QuaneLio.Common.ML.API.SocialFacebook;
using QuaneLio.MahjongBase.Model;
using QuaneLio.MahjongBase.Windows;
using QuaneLio.MahjongBase.Windows.ModalWindows;
using UnityEngine;

namespace QuaneLio.Games.CasualMahjong
{
    public abstract class LeaderboardGUIBase : GUIBase
    {
        //
        // Protected Variables
        //

        protected bool ShouldShowInviteFooterView;
        
        //
        // Public Methods
        //

        protected void ShowInviteFooterView ()
        {
            // Each call builds a new drawer and subscribes to it; HideInviteFooterView
            // unsubscribes from it and drops it.
            facebookInviteWindowDrawer = new FacebookInviteWindowDrawer(GUISkin, GuiTextureProvider, StringHelper, GUIHelper);
            facebookInviteWindowDrawer.InviteButtonPressed += HandleInviteButtonPressed;
            // The rect is computed once here from the board's current position, so the footer does
            // not follow later changes to CurrentLeaderboardRect.
            facebookInviteWindowRect = MakeFooterViewRect();
            ShouldShowInviteFooterView = true;
        }
        
        protected void HideInviteFooterView ()
        {
            ShouldShowInviteFooterView = false;
            // The drawer is null when the footer was never shown, so hiding may run before any
            // show.
            if (facebookInviteWindowDrawer != null) {
                facebookInviteWindowDrawer.InviteButtonPressed -= HandleInviteButtonPressed;
                facebookInviteWindowDrawer = null;
            }
        }

        private void HandleInvitePlayerButtonPressed(object sender, LeaderboardWindowDrawerInviteButtonEventArgs e)
        {
            AnalyticsManager.LogInviteSingleFriendButtonClicked();
            // A single-friend invite passes a one-player list, while the footer's button in
            // HandleInviteButtonPressed passes null for the recipients.
            InvitePlayers(new List<IInvitablePlayer> { e.Player });
        }
        
        private void HandleInviteButtonPressed(object sender, EventArgs e)
        {
            AnalyticsManager.LogInviteMultipleFriendsButtonClicked();
            InvitePlayers();
        }
        
        private void DrawInviteFooterView ()
        {
            GUI.BeginGroup(facebookInviteWindowRect);
            facebookInviteWindowDrawer.Draw(facebookInviteWindowRect);
            GUI.EndGroup();
        }
        
        private void InvitePlayers(IEnumerable<IInvitablePlayer> playersToInvite = null, string title = null)
        {
            // The title defaults to null; the message is always StringHelper.ComePlayWithMe.
            FacebookManager.InvitePlayers(title, StringHelper.ComePlayWithMe, playersToInvite);
        }
        
        //
        // Monobehaviour Methods
        //
        
        protected override void Awake ()
        {
            base.Awake();
        }
        
        protected override void Start ()
        {
            base.Start();
        }
        
        protected override void OnGUI ()
        {
            base.OnGUI();
            
            // The board is drawn before the footer, so the footer is painted over the board where
            // they overlap.
            if (shouldShowLeaderboard) {
                DrawLeaderboard();
            }
            
            if (ShouldShowInviteFooterView) {
                DrawInviteFooterView();
            }
        }
        
        protected override void OnDisable ()
        {
            base.OnDisable();

            // Hiding on disable also reports the invitable players that were shown, once per
            // board.
            HideLeaderboard();
            HideInviteFooterView();
        }

        //
        // Protected Methods
        //

        protected void ShowCurrentLeaderboard()
        {
            // A board the manager already holds is shown at once, without a loading window.
            if (LeaderboardManager.IsLeaderboardLoaded) {
                HandleLeaderboardLoaded(LeaderboardManager.Leaderboard);
            }
            else {
                LoadLeaderboard();
            }
        }
        
        protected void StartLeaderboardAnimation(List<LeaderboadEntry> leaderboardEntries)
        {
            leaderboardWindowDrawer = new LeaderboardWindowDrawer(GUISkin, GuiTextureProvider, StringHelper, leaderboardEntries, GUIHelper);
            leaderboardWindowDrawer.InviteButtonPressed += HandleInvitePlayerButtonPressed;

            var width = leaderboardWindowDrawer.LeaderboardRect.width;
            var height = leaderboardWindowDrawer.LeaderboardRect.height;
            // Centres the board horizontally and starts it one pixel above the top edge. On an
            // 800×600 screen with a 400×300 board it starts at (200, -301) and springs down to
            // (200, 6), which is 1% of the height, over one second.
            var x = Screen.width * 0.5f - leaderboardWindowDrawer.LeaderboardRect.width * 0.5f;
            var previousy = -(height + 1);
            CurrentLeaderboardRect = new Rect(x, previousy, width, height);
            var currentY = Screen.height * 0.01f;
            visibleLeaderboardRect = new Rect(x, currentY, width, height);
            
            var time = 1f;
            // iTween calls its update and completion callbacks by name, so a helper component,
            // added once and kept for later boards, relays the values back here through Delegate.
            if (leaderboardAnimationBehaviour == null) {
                leaderboardAnimationBehaviour = gameObject.AddComponent<LeaderboardAnimationBehaviour>();
            }
            leaderboardAnimationBehaviour.Delegate = this;
            var hash = new Hashtable();
            hash.Add("from", CurrentLeaderboardRect);
            hash.Add("to", visibleLeaderboardRect);
            hash.Add("onupdate", "UpdateLeaderboardRect");
            hash.Add("onupdateparams", "Rect");
            hash.Add("oncomplete", "HandleLeaderboardAnimationCompleted");
            hash.Add("time", time);
            hash.Add("easetype", iTween.EaseType.spring);
            // Update messages go to the helper's GameObject, which is this component's own
            // GameObject, because the helper was added to it.
            hash.Add("onupdatetarget", leaderboardAnimationBehaviour.gameObject);
            iTween.ValueTo(leaderboardAnimationBehaviour.gameObject, hash);

            // This is set after the rects are assigned, so the first OnGUI pass draws the board at
            // its off-screen start position.
            shouldShowLeaderboard = true;
        }
        
        /// <summary>
        /// Public so the helper component can forward each animated rect; the board is drawn at
        /// this rect on the next OnGUI pass.
        /// </summary>
        public void UpdateLeaderboardRect(Rect rect)
        {
            CurrentLeaderboardRect = rect;
        }
        
        //
        // Abstract Methods
        //
        
        protected abstract void HandleLeaderboardShown();
        protected abstract void HandleLeaderboardNotShown();
        
        //
        // Private Methods
        //

        protected Rect MakeFooterViewRect ()
        {
            // Spans the full screen width, so x is always 0, and takes 30% of the height. Its top
            // sits at the board's bottom edge; for example, a board at y 6 with height 300 gives y
            // 306.
            var width = Screen.width;
            var height = Screen.height * 0.3f;
            var x = Screen.width * 0.5f - width * 0.5f;
            var y = CurrentLeaderboardRect.y + CurrentLeaderboardRect.height;
            return new Rect(x, y, width, height);
        }
        
        protected float TextButtonWidth {
            get {
                // The base button size is 160 by 50, scaled by GUIScaleFactor.
                return 160f * GUIScaleFactor;
            }
        }

        protected float TextButtonHeight {
            get {
                return 50f * GUIScaleFactor;
            }
        }

        protected float BottomButtonY (float btHeight)
        {
            // Centres a button vertically on the line at 92.5% of screen height; for example,
            // height 800 and a 50-high button give y = 740 - 25 = 715.
            return Screen.height * 0.925f - btHeight / 2.0f;
        }
        
        protected float BottomButtonLeftX(float btWidth)
        {
            // The left, centre and right helpers centre a button on 25%, 50% and 75% of the screen
            // width; for example, width 800 and a 160-wide button give x 120, 320 and 520.
            return (Screen.width * 0.25f) - btWidth / 2.0f;
        }
        
        protected float BottomButtonCenterX(float btWidth)
        {
            return (Screen.width * 0.5f) - btWidth / 2.0f;
        }
        
        protected float BottomButtonRightX(float btWidth)
        {
            return (Screen.width * 0.75f) - btWidth / 2.0f;
        }
        
        private void LoadLeaderboard ()
        {
            // The loading window stays up until the manager calls back; each outcome first hides
            // it and acts only in the hide callback.
            var modalWindowDrawer = ModalWindowDrawerFactory.LoadingWindow(StringHelper.LoadingLeaderboard);
            ModalWindowManager.Show(modalWindowDrawer);
            
            Action success = () => {
                ModalWindowManager.Hide(() => {
                    HandleLeaderboardLoaded(LeaderboardManager.Leaderboard);
                });
            };
            
            Action failure = () => {
                ModalWindowManager.Hide(() => {
                    var drawer = ModalWindowDrawerFactory.LeaderboardLoadingFailure();
                    var modal = ModalWindowDrawerFactory.CloseButtonWindow(drawer);
                    // Closing gives up and lets the subclass react through
                    // HandleLeaderboardNotShown.
                    modal.CloseButtonPressed += (object sender, EventArgs e) => {
                        ModalWindowManager.Hide(() => {
                            HandleLeaderboardNotShown();
                        });
                    };
                    // Retry starts LoadLeaderboard again, which shows a new loading window, with no
                    // limit on the number of attempts.
                    drawer.RetryButtonPressed += (object sender, EventArgs e) => {
                        ModalWindowManager.Hide(() => {
                            LoadLeaderboard();
                        });
                    };
                    ModalWindowManager.Show(modal);
                });
            };
            
            LeaderboardManager.LoadLeaderboard(success, failure);
        }
        
        private void HandleLeaderboardLoaded (ILeaderboard leaderboard)
        {
            ShowLoadedLeaderboard(leaderboard);
            // The invitable list is recorded after the animation has started and is reported later
            // by HideLeaderboard.
            invitablePlayersBeingShown = MakeInvitablePlayersShownList(leaderboard);
        }
        
        private void ShowLoadedLeaderboard(ILeaderboard leaderboard)
        {
            // Every player becomes an entry, each capped by the MaxScoresEntries limit of 20 and
            // using the Me text.
            var leaderboardEntries = new List<LeaderboadEntry>(leaderboard.Players.Count);
            foreach (var player in leaderboard.Players) {
                leaderboardEntries.Add(new LeaderboadEntry(player,MaxScoresEntries,StringHelper.Me));
            }
            
            StartLeaderboardAnimation(leaderboardEntries);
        }
                
        //
        // Private Methods
        //
        
        private void HandleLeaderboardAnimationCompleted()
        {
            // iTween calls this by name as its oncomplete message.
            HandleLeaderboardShown();
        }
        
        private void DrawLeaderboard ()
        {
            GUI.BeginGroup(CurrentLeaderboardRect);
            leaderboardWindowDrawer.Draw();
            GUI.EndGroup();
        }
        
        private void HideLeaderboard ()
        {
            shouldShowLeaderboard = false;
            if (leaderboardWindowDrawer != null) {
                // Unsubscribing before dropping the drawer stops its invite button from calling
                // back into this screen.
                leaderboardWindowDrawer.InviteButtonPressed -= HandleInvitePlayerButtonPressed;
                leaderboardWindowDrawer = null;
            }
            
            // Nothing is reported when the board never loaded or had no invitable players; a
            // board is reported once.
            if (invitablePlayersBeingShown != null && invitablePlayersBeingShown.Count > 0) {
                LeaderboardManager.NotifyInvitablePlayersShown(invitablePlayersBeingShown);
                invitablePlayersBeingShown = null;
            }
        }

        private IList<IInvitablePlayer> MakeInvitablePlayersShownList (ILeaderboard leaderboard)
        {
            IList<IInvitablePlayer> invitablePlayersBeingShown = new List<IInvitablePlayer>();
            foreach (var player in leaderboard.Players) {
                // Players that do not implement IInvitablePlayer are skipped, and an empty board
                // gives an empty, non-null list.
                if(player is IInvitablePlayer) {
                    invitablePlayersBeingShown.Add(player as IInvitablePlayer);
                }
            }
            return invitablePlayersBeingShown;
        }
        
        protected IInvitablePlayersLeaderboardManager LeaderboardManager {
            get {
                return MahjongContext.LeaderboardManager;
            }
        }
        
        protected int MaxScoresEntries {
            get {
                return 20;
            }
        }
        
        protected int MaxPlayersCapacity {
            get {
                return 5;
            }
        }
        
        //
        // Private Variables
        //
        
        private Rect facebookInviteWindowRect;
        private FacebookInviteWindowDrawer facebookInviteWindowDrawer;
        /// <summary>
        /// Where the board is drawn now. It moves as animation updates arrive and is read by
        /// MakeFooterViewRect.
        /// </summary>
        protected Rect CurrentLeaderboardRect;
        private LeaderboardAnimationBehaviour leaderboardAnimationBehaviour;
        
        private LeaderboardWindowDrawer leaderboardWindowDrawer;
        private Rect visibleLeaderboardRect;
        private bool shouldShowLeaderboard;
        /// <summary>
        /// Stays null for the placeholder board, which bypasses HandleLeaderboardLoaded.
        /// </summary>
        private IList<IInvitablePlayer> invitablePlayersBeingShown;
    }
    
    internal class LeaderboardAnimationBehaviour : MonoBehaviour
    {
        public LeaderboardGUIBase Delegate;
        
        /// <summary>
        /// Private, yet reached by name when iTween sends the update message to this GameObject; it
        /// only forwards the rect.
        /// </summary>
        private void UpdateLeaderboardRect(Rect rect)
        {
            Delegate.UpdateLeaderboardRect(rect);
        }
    }
}
