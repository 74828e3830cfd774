/*
 * Base for modal windows with a title, a message and a single button. Subclasses supply the three
 * texts and the press handler. Draw lays them out and calls HandleButtonPressed when the button
 * reports a press. All three styles are required at construction.
 */
using System;
using QuaneLio.Common.UI.Impl;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
	public abstract class SingleButtonWindowDrawerBase : MahjongGameModalWindowDrawerBase
	{
		private readonly GUIStyle titleTextStyle;

		private readonly GUIStyle messageTextStyle;

		private readonly GUIStyle btStyle;

		public SingleButtonWindowDrawerBase(ModalWindowDrawerBaseStyle baseStyle, 
			GUIStyle titleTextStyle,
			GUIStyle messageTextStyle,
			GUIStyle btStyle,
            GUIHelper guiHelper) : base(baseStyle, guiHelper)
		{
			if(titleTextStyle == null)
			{
				throw new ArgumentNullException("titleTextStyle");
			}

			if(messageTextStyle == null)
			{
				throw new ArgumentNullException("messageTextStyle");
			}

			if(btStyle == null)
			{
				throw new ArgumentNullException("btStyle");
			}

			this.titleTextStyle = titleTextStyle;

			this.messageTextStyle = messageTextStyle;

			this.btStyle = btStyle;
		}

		/// <summary>
		/// Fraction of the scaled height at which the button is centred, 0.8 by default. Subclasses
		/// override it to move the button.
		/// </summary>
		protected virtual float ButtonYFactor
		{
			get
			{
				return 0.8f;
			}
		}
		
		public override void Draw (GameObject target)
		{
			Rect rect = this.TitleRect();

			GUI.Label(rect, this.Title, this.titleTextStyle);
			
			// The message box spans the width minus padding on both sides and 40% of the height,
			// centred at 45% of the height. With Width 300, Padding 20, Height 200 and ScaleFactor
			// 1, it is 260 by 80 at x 20, y 50.
			float width = this.Width * ScaleFactor - 2.0f * this.Padding * ScaleFactor;
			
			float height = 0.4f * this.Height * ScaleFactor;
			
			float x = this.Width * ScaleFactor * 0.5f - width * 0.5f;
			
			float y = this.Height * ScaleFactor * 0.45f - height * 0.5f;
			
			rect = new Rect(x, y, width, height);

			GUI.Label(rect, this.Message, this.messageTextStyle);

			width = 240 * ScaleFactor;
			
			height = 40 * ScaleFactor;
			
			x = this.Width * ScaleFactor * 0.5f - width * 0.5f;
			
			y = this.Height * ScaleFactor * this.ButtonYFactor - height * 0.5f;
			
			rect = new Rect(x, y, width, height);

			bool okPressed = GUIHelper.Button(rect, this.ButtonText, this.btStyle);
			if(okPressed)
			{
				this.HandleButtonPressed();
			}
		}

		protected abstract void HandleButtonPressed();

		protected abstract string Title
		{
			get;
		}

		protected abstract string Message
		{
			get;
		}

		protected abstract string ButtonText
		{
			get;
		}
	}
}
