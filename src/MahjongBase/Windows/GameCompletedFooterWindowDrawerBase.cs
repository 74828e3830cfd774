/*
 * Base for footer drawers shown after a game. Draw lays out a message label in the upper half of
 * the given area and a centred button below it. It takes the text from the subclass's Message and
 * ButtonText and calls ButtonPressed when the button is clicked.
 */
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using QuaneLio.MahjongBase.UIProviders;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows
{
    public abstract class GameCompletedFooterWindowDrawerBase
    {
        readonly GUISkin gameGUISkin;
        readonly GUITextureProvider guiTextureProvider;
        protected readonly StringHelper StringHelper;

        readonly GUIHelper guiHelper;
        readonly GUIStyle btFacebookStyle;
        readonly int btWidth, btHeight;

        GUIStyle _gameCompletedMessageStyle;

        protected abstract string Message { get; }

        protected abstract string ButtonText { get; }

        protected abstract void ButtonPressed();

        public GameCompletedFooterWindowDrawerBase(GUISkin gameGUISkin, GUITextureProvider guiTextureProvider, StringHelper stringHelper, GUIHelper guiHelper)
        {
            this.gameGUISkin = gameGUISkin;
            this.guiTextureProvider = guiTextureProvider;
            StringHelper = stringHelper;
            this.guiHelper = guiHelper;
            btFacebookStyle = GUIStyleHelper.BtFacebookStyle(gameGUISkin, guiTextureProvider);
            // The button is drawn at its background texture's native size, so that texture must be
            // set on the style.
            btWidth = btFacebookStyle.normal.background.width;
            btHeight = btFacebookStyle.normal.background.height;
        }

        /// <summary>
        /// Only the width and height of srcRect are used, and positions are measured from the
        /// current GUI origin. For a 400x200 area, the label is 380x100 at (10, 2) and a 200-wide
        /// button sits at (100, 100).
        /// </summary>
        public void Draw(Rect srcRect)
        {
            var width = 0.95f * srcRect.width;
            var height = 0.5f * srcRect.height;
            var x = 0.5f * srcRect.width - width * 0.5f;
            var y = 0.01f * srcRect.height;
            var r = new Rect(x, y, width, height);
            GUI.Label(r, Message, gameCompletedMessageStyle);

            width = btWidth;
            height = btHeight;
            x = 0.5f * srcRect.width - width * 0.5f;
            y = 0.5f * srcRect.height;
            r = new Rect(x, y, width, height);
            if (guiHelper.Button(r, ButtonText, btFacebookStyle))
                ButtonPressed();
        }

        GUIStyle gameCompletedMessageStyle
        {
            get
            {
                // Built on first use and reused by later Draw calls.
                if (_gameCompletedMessageStyle == null)
                {
                    _gameCompletedMessageStyle = GUIStyleHelper.GameCompletedMessageStyle(gameGUISkin, guiTextureProvider);
                }
                return _gameCompletedMessageStyle;
            }
        }
    }
}
