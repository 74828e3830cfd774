/*
 * Base for single-button windows whose button reads OK. It takes the base class's button press
 * hook and raises the public OkButtonPressed event. Subclasses still supply the title and message.
 */
using QuaneLio.Common.ModalWindows.API;
using QuaneLio.Common.Scenes;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using System;
using UnityEngine;
using QuaneLio.Common.UI.API;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
    public abstract class OkWindowDrawerBase : SingleButtonWindowDrawerBase, IOkModalWindow, IBackButtonListener, IModalWindowDrawer
    {
        public event EventHandler OkButtonPressed;

        protected override string ButtonText
        {
            get
            {
                // The caption comes from the string helper, which the constructor requires to be
                // non-null.
                return this.StringHelper.Ok;
            }
        }

        protected readonly StringHelper StringHelper;

        public OkWindowDrawerBase(ModalWindowDrawerBaseStyle baseStyle, GUIStyle titleTextStyle, GUIStyle messageTextStyle, GUIStyle btOkStyle, GUIHelper guiHelper, StringHelper stringHelper)
            : base(baseStyle, titleTextStyle, messageTextStyle, btOkStyle, guiHelper)
        {
            if (stringHelper == null)
            {
                throw new ArgumentNullException("stringHelper");
            }
            this.StringHelper = stringHelper;
        }

        protected override void HandleButtonPressed()
        {
            // Every press of the single button becomes one OkButtonPressed event with empty
            // arguments.
            this.OnOkButtonPressed(EventArgs.Empty);
        }

        protected virtual void OnOkButtonPressed(EventArgs e)
        {
            // Copying the handler first means a listener that unsubscribes between the null check
            // and the call cannot cause a null invocation.
            EventHandler okButtonPressed = this.OkButtonPressed;
            if (okButtonPressed != null)
            {
                okButtonPressed(this, e);
            }
        }
    }
}
