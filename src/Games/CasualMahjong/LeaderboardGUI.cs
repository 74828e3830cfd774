/*
 * Drives the casual-mahjong leaderboard screen on top of LeaderboardGUIBase. On Awake it shows the
 * real board when a Facebook user is logged in; otherwise, after a three-second wait, it shows a
 * placeholder board of fake players. Either way the base class slides the board in and then calls
 * HandleLeaderboardShown, which adds the invite footer. Each OnGUI pass also draws a back button,
 * and both it and the device back key return to the MainMenu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuaneLio.Common.ML.Impl.SocialFacebook;
using QuaneLio.MahjongBase.Model;
using UnityEngine;

namespace QuaneLio.Games.CasualMahjong
{
    /// <summary>
    /// Class responsible for drawing the leaderboard.
    /// </summary>
    public class LeaderboardGUI : LeaderboardGUIBase
    {
        //
        // Monobehaviour Methods
        //
        
        protected override void Awake ()
        {
            base.Awake();
            // The leaderboard needs a logged in Facebook user; without one the placeholder board
            // is shown instead of an empty one.
            if (!IsLoggedIn) {
                StartCoroutine(ShowLeaderboardAfterDelay());
                // Returning here keeps the real board from also being requested while the
                // placeholder is pending.
                return;
            }
            
            ShowCurrentLeaderboard();
        }
        
        /// <summary>
        /// Monobehaviour Method
        /// </summary>
        protected override void Start ()
        {
            base.Start();
            AnalyticsManager.LogPageNameLeaderboard();
        }
        
        /// <summary>
        /// Monobehaviour Method
        /// </summary>
        protected override void OnGUI ()
        {
            base.OnGUI();
            DrawBackButton();
        }

        private IEnumerator ShowLeaderboardAfterDelay()
        {
            yield return new WaitForSeconds(3f);
            ShowFakeLeaderboard();
        }

        private void ShowFakeLeaderboard()
        {
            var me = StringHelper.Me;
            int score = 200;
            var leaderboardEntries =
                new List<LeaderboadEntry>(MaxPlayersCapacity);
            leaderboardEntries.Add(new LeaderboadEntry(new FakePlayer(),MaxScoresEntries,me));
            leaderboardEntries.Add(new LeaderboadEntry(new FakePlayer(),MaxScoresEntries,me));
            // The middle one of the five entries is the local player with a score of 200, so the
            // placeholder shows the user among others; every entry uses the MaxScoresEntries limit
            // of 20 and the Me string.
            leaderboardEntries.Add(new LeaderboadEntry(new FakePlayer{IsLocal = true,Score = score},MaxScoresEntries,me));
            leaderboardEntries.Add(new LeaderboadEntry(new FakePlayer(),MaxScoresEntries,me));
            leaderboardEntries.Add(new LeaderboadEntry(new FakePlayer(),MaxScoresEntries,me));

            StartLeaderboardAnimation(leaderboardEntries);
        } 
        
        /// <summary>
        /// Draws the Back button
        /// </summary>
        private void DrawBackButton()
        {
            GUISizer.BeginGUI(GUISizer.PositionDef.BOTTOM_RIGHT);

            if (GUISizer.ButtonPressed(back, backButtonStyle)) {
                HandleBackButtonPressed();
            }
            
            GUISizer.EndGUI();
        }
        
        /// <summary>
        /// Called when the back button is presssed
        /// </summary>
        private void HandleBackButtonPressed()
        {
            // Only the on-screen button plays the menu sound; the device back key goes straight to
            // the scene change.
            SoundManager.PlaySound(SoundManager.MenuSelected);
            LoadPreviousScene();
        }
        
        protected override void HandleDeviceBackButtonPressed ()
        {
            LoadPreviousScene();
        }
        
        /// <summary>
        /// Loads the previous scene
        /// </summary>
        private void LoadPreviousScene()
        {
            Application.LoadLevel("MainMenu");
        }
        
        protected override void HandleLeaderboardShown ()
        {
            // This runs once the slide-in animation has completed, so the footer is placed under
            // the board's final position rather than its off-screen start.
            ShowInviteFooterView();
        }
        
        protected override void HandleLeaderboardNotShown ()
        {
            //Do nothing
        }
        
        //
        // Private Properties
        //

        private bool IsLoggedIn {
            get {
                // Login state is read only when the Facebook manager reports it is initialized.
                return FacebookManager.IsInitialized && FacebookManager.IsLoggedIn;
            }
        }

        private GUIStyle backButtonStyle {
            get {
                // Built once on first use as a copy of the skin's BackButton style. Its normal and
                // active states get the unpressed and pressed back-button textures, so the skin's
                // own style is left unchanged.
                if (_backButtonStyle == null) {
                    _backButtonStyle = new GUIStyle(GUISkin.FindStyle("BackButton"));
                    var normalImage = GuiTextureProvider.BtBack(false);
                    _backButtonStyle.normal.background = normalImage;
                    _backButtonStyle.onNormal.background = normalImage;
                    var activeImage = GuiTextureProvider.BtBack(true);
                    _backButtonStyle.active.background = activeImage;
                    _backButtonStyle.onActive.background = activeImage;
                }
                return _backButtonStyle;
            }
        }
        
        //
        // Private Instance Variables
        //
        
        private GUIStyle _backButtonStyle;
        
        /// <summary>
        /// Medium-sized with empty text; the picture comes from backButtonStyle.
        /// </summary>
        private GUISizer.GUIParams back = new GUISizer.GUIParams(GUISizer.PositionDef.BOTTOM_LEFT, GUISizer.SizeDef.MEDIUM, String.Empty);
    }
}
