/*
 * Shows a congratulations screen: a logo in the centre, a localized heading at the top and a next
 * button at the bottom right. When the scene starts, the Rays object gets a one-off rotation
 * punch. Styles are built lazily on first use and reused every frame. Pressing next or the device
 * back button loads the Campaigns scene, but only the on-screen button plays the menu sound.
 */
namespace QuaneLio.Games.CasualMahjong
{
    using UnityEngine;

    public class CongratulationsGUI : GUIBase
    {
        private GUIStyle _nextButtonStyle;
        private GUIStyle _logoLabelStyle;
        private GUIStyle _congratsLabelStyle;
        /// <summary>
        /// Fixed at 144 by 144, unlike the other two, which use named size presets.
        /// </summary>
        private GUISizer.GUIParams logo = new GUISizer.GUIParams(GUISizer.PositionDef.Center, 144, 144, string.Empty);
        private GUISizer.GUIParams next = new GUISizer.GUIParams(GUISizer.PositionDef.BottomRight, GUISizer.SizeDef.Large, string.Empty);
        private GUISizer.GUIParams congrats = new GUISizer.GUIParams(GUISizer.PositionDef.TopCenter, GUISizer.SizeDef.Medium, string.Empty);

        /// <summary>
        /// Target of the rotation punch started in Start.
        /// </summary>
        public GameObject Rays;

        public CongratulationsGUI()
        {
        }

        private GUIStyle nextButtonStyle
        {
            get
            {
                // Built on first access inside OnGUI and then cached, so the style copy and
                // texture lookups happen once instead of every frame.
                if (_nextButtonStyle == null)
                {
                    _nextButtonStyle = new GUIStyle(GUISkin.FindStyle("NextOnCongratulationsButton"));
                    var background = GuiTextureProvider.BtNext();

                    _nextButtonStyle.normal.background = background;
                    _nextButtonStyle.onNormal.background = background;

                    var activeBackground = GuiTextureProvider.BtNext(true);
                    _nextButtonStyle.active.background = activeBackground;
                    _nextButtonStyle.onActive.background = activeBackground;
                }

                return _nextButtonStyle;
            }
        }

        private GUIStyle logoLabelStyle
        {
            get
            {
                if (_logoLabelStyle == null)
                {
                    _logoLabelStyle = new GUIStyle(GUISkin.FindStyle("Logo"));

                    Texture2D background = GuiTextureProvider.LbLogo();

                    _logoLabelStyle.normal.background = background;
                    _logoLabelStyle.onNormal.background = background;
                }

                return _logoLabelStyle;
            }
        }

        private GUIStyle congratsLabelStyle
        {
            get
            {
                if (_congratsLabelStyle == null)
                {
                    _congratsLabelStyle = new GUIStyle(GUISkin.FindStyle("CongratulationsLabel"));
                }

                return _congratsLabelStyle;
            }
        }

        protected override void Start()
        {
            base.Start();

            RotateBackground();

            AnalyticsManager.LogPageNameCongratulations();
        }

        protected override void OnGUI()
        {
            base.OnGUI();

            // Text is refreshed every frame before drawing, so the heading follows the current
            // locale.
            UpdateGUITexts();

            DrawNextButton();
            DrawLogoLabel();
            DrawCongratsLabel();
        }

        private void UpdateGUITexts()
        {
            congrats.text = LocaleHelper.GetText("Congratulations");
        }

        private void DrawNextButton()
        {
            GUISizer.BeginGUI(GUISizer.PositionDef.BottomRight);

            if (GUISizer.ButtonPressed(next, nextButtonStyle))
            {
                HandleNextButtonPressed();
            }

            GUISizer.EndGUI();
        }

        private void DrawLogoLabel()
        {
            GUISizer.BeginGUI(GUISizer.PositionDef.Center);

            GUISizer.MakeLabel(logo, logoLabelStyle);

            GUISizer.EndGUI();
        }

        private void DrawCongratsLabel()
        {
            GUISizer.BeginGUI(GUISizer.PositionDef.TopCenter);

            GUISizer.MakeLabel(congrats, congratsLabelStyle);

            GUISizer.EndGUI();
        }

        private void HandleNextButtonPressed()
        {
            SoundManager.PlaySound(SoundManager.MenuSelected);

            LeaveScene();
        }

        /// <summary>
        /// Skips the sound that HandleNextButtonPressed plays, but leaves the scene the same way.
        /// </summary>
        protected override void HandleDeviceBackButtonPressed()
        {
            LeaveScene();
        }

        private void LeaveScene()
        {
            // Loads by scene name, so the name must match a scene included in the build.
            Application.LoadLevel("Campaigns");
        }

        private void RotateBackground()
        {
            // The punch swings Rays by up to 90 degrees about the z axis and settles back over 4
            // seconds, starting half a second after Start.
            iTween.PunchRotation(Rays, iTween.Hash("amount", new Vector3(0, 0, 90),
                                                   "time", 4f,
                                                   "delay", 0.5f));
        }
    }
}
