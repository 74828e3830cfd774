/*
 * Modal window showing a message and two buttons, Yes on the left and No on the right. A press
 * raises YesButtonPressed or NoButtonPressed. The button captions are read from the string helper
 * once, at construction. The back button counts as No.
 */
using System;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using UnityEngine;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
	public class YesNoModalWindowDrawer : ModalWindowDrawerBase
	{
		private readonly GUIStyle messageTextStyle;
		
		private readonly GUIStyle buttonStyle;

		/// <summary>
		/// The message may be null; only the string helper and the two styles are checked.
		/// </summary>
		private readonly string message;

		private readonly string txtYes;

		private readonly string txtNo;
		
		public YesNoModalWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, 
									  StringHelper stringHelper,
			                          string message,
                                      GUIStyle messageTextStyle,
                                      GUIStyle buttonStyle,
                                      GUIHelper guiHelper) : base(baseStyle, guiHelper)
		{
			if(stringHelper == null)
			{
				throw new ArgumentNullException("stringHelper");
			}
			
			if(messageTextStyle == null)
			{
				throw new ArgumentNullException("messageTextStyle");
			}
			
			if(buttonStyle == null)
			{
				throw new ArgumentNullException("buttonStyle");
			}

			this.message = message;

			this.messageTextStyle = messageTextStyle;
			
			this.buttonStyle = buttonStyle;

			this.txtYes = stringHelper.Yes;

			this.txtNo = stringHelper.No;
		}

		public event EventHandler YesButtonPressed;
		
		protected virtual void OnYesButtonPressed(EventArgs e) 
		{
			EventHandler handler = YesButtonPressed;
			if(handler != null)
			{
				handler(this, e);
			}
		}
		
		public event EventHandler NoButtonPressed;
		
		protected virtual void OnNoButtonPressed(EventArgs e) 
		{
			EventHandler handler = NoButtonPressed;
			if(handler != null)
			{
				handler(this, e);
			}
		}

		public override void Draw (GameObject target)
		{
			float width = base.Width * ScaleFactor - 2.0f * Padding * ScaleFactor;
			
			float height = 0.4f * base.Height * ScaleFactor;
			
			float x = base.Width * ScaleFactor * 0.5f - width * 0.5f;
			
			float y = base.Height * ScaleFactor * 0.35f - height * 0.5f;
			
			Rect rect = new Rect(x, y, width, height);
			
			GUI.Label(rect, this.message, this.messageTextStyle);
			
			// Reserves three paddings and splits the rest evenly between the two buttons. With
			// Width 300 and Padding 20, each button is (300 - 60) / 2 = 120 wide before scaling.
			float padding = Padding * 3.0f;

			float halfWidth = (Width - padding) / 2.0f;

			width = halfWidth * ScaleFactor;
			
			height = 40 * ScaleFactor;
			
			// Buttons are centred at a quarter and three quarters of the width. With Width 300 and
			// ScaleFactor 1, the centres are 75 and 225, so x is 15 and 165, leaving a 30-unit
			// gap.
			x = Width * ScaleFactor * 0.25f - width * 0.5f;
			
			y = Height * ScaleFactor * 0.7f - height * 0.5f;
			
			rect = new Rect(x, y, width, height);
			
			bool okPressed = GUIHelper.Button(rect, this.txtYes, this.buttonStyle);

			if(okPressed)
			{
				this.OnYesButtonPressed(EventArgs.Empty);
			}

			width = halfWidth * ScaleFactor;
			
			height = 40 * ScaleFactor;
			
			x = Width * ScaleFactor * 0.75f - width * 0.5f;
			
			y = Height * ScaleFactor * 0.7f - height * 0.5f;
			
			rect = new Rect(x, y, width, height);
			
			bool cancelPressed = GUIHelper.Button(rect, this.txtNo, this.buttonStyle);
			
			if(cancelPressed)
			{
				this.OnNoButtonPressed(EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Back takes the same path as pressing No, so handlers cannot tell the two apart.
		/// </summary>
		public override void OnBackButtonPressed ()
		{
			this.OnNoButtonPressed(EventArgs.Empty);
		}
		
	}
}
