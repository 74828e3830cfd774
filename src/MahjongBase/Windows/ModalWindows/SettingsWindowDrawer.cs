/*
 * Draws the settings modal window with the immediate-mode GUI and turns button presses into
 * events. Draw lays out, top to bottom, a title, a Facebook label, a login or logout button chosen
 * by two injected predicates, Share and Contact buttons, and the app name and version. Each
 * element is placed by a fraction of the scaled window height. Login, logout and share presses
 * raise events for the owner to handle, while Contact opens an email draft directly. The Facebook
 * label is cached and rebuilt only when the logged-in state changes.
 */
using System;
using UnityEngine;
using QuaneLio.Common.BL.API.SocialFacebook;
using QuaneLio.Common.BL.Impl.SocialFacebook;
using QuaneLio.Common.Email;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Analytics;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Strings;
using QuaneLio.MahjongBase.UIProviders;

namespace QuaneLio.MahjongBase.Windows.ModalWindows
{
	public class SettingsWindowDrawer : MahjongGameModalWindowDrawerBase
	{
		private string txtFacebook;

		/// <summary>
		/// The logged-in state the label was last built for. It is null until the first Draw, so
		/// the first comparison always rebuilds the label.
		/// </summary>
		private bool? _isLoggedIn;
		
		private readonly MahjongContextBase mahjongContextBase;
		
		private readonly StringHelper stringHelper;

		private readonly GUIStyle titleTextStyle;
		
		private readonly GUIStyle sectionTextStyle;

		private readonly GUIStyle btFacebookStyle;
		
		private readonly GUIStyle textButtonStyle;

		private readonly GUIStyle appVersionStyle;
		
		/// <summary>
		/// Asked on every Draw to pick which Facebook button to show; login wins when both return
		/// true.
		/// </summary>
		private readonly Func<bool> showLoginButtonHelper;
		
		private readonly Func<bool> showLogoutButtonHelper;
		
		private readonly Func<string> loggedInUsernameHelper;
		
		private readonly int btFacebookWidth;
		
		private readonly int btFacebookHeight;


		

		public SettingsWindowDrawer(ModalWindowDrawerBaseStyle baseStyle, 
									StringHelper stringHelper,
									GUISkin gameGUISkin,
									GUITextureProvider guiTextureProvider,
									Func<bool> showLoginButtonHelper,
									Func<bool> showLogoutButtonHelper,
									Func<string> loggedInUsernameHelper,
									MahjongContextBase mahjongContextBase,
                                    GUIHelper guiHelper) : base(baseStyle, guiHelper)
		{
			// All injected helpers checked here are required; a null throws ArgumentNullException
			// naming the parameter.
			if (stringHelper == null)
			{
				throw new ArgumentNullException("stringHelper");
			}

			if (gameGUISkin == null) 
			{
				throw new ArgumentNullException("gameGUISkin");
			}
			
			if (guiTextureProvider == null) 
			{
				throw new ArgumentNullException("guiTextureProvider");
			}
			
			if (showLoginButtonHelper == null)
			{
				throw new ArgumentNullException("showLoginButtonHelper");
			}
			
			if (showLogoutButtonHelper == null)
			{
				throw new ArgumentNullException("showLogoutButtonHelper");
			}
			
			if (loggedInUsernameHelper == null)
			{
				throw new ArgumentNullException("loggedInUsernameHelper");
			}
			
			if (mahjongContextBase == null)
			{
				throw new ArgumentNullException("mahjongContextBase");
			}
			
			this.stringHelper = stringHelper;
			
			this.showLoginButtonHelper = showLoginButtonHelper;
			
			this.showLogoutButtonHelper = showLogoutButtonHelper;
			
			this.loggedInUsernameHelper = loggedInUsernameHelper;
			
			this.mahjongContextBase = mahjongContextBase;

			titleTextStyle =  GUIStyleHelper.ModalTitleStyle(gameGUISkin, guiTextureProvider);
			
			sectionTextStyle = GUIStyleHelper.ModalSectionStyle(gameGUISkin, guiTextureProvider);
			
			btFacebookStyle = GUIStyleHelper.BtFacebookStyle(gameGUISkin, guiTextureProvider);

			textButtonStyle = GUIStyleHelper.BtTextStyle(gameGUISkin, guiTextureProvider);

			appVersionStyle = GUIStyleHelper.SettingsAppVersionStyle(gameGUISkin, guiTextureProvider);

			// Setup button sizes.
			btFacebookWidth = btFacebookStyle.normal.background.width;

			// The Facebook button takes the pixel size of its normal background texture and,
			// unlike the other buttons, is not multiplied by ScaleFactor.
			btFacebookHeight = btFacebookStyle.normal.background.height;
		}

		public event EventHandler LoginButtonPressed;
		
		protected virtual void OnLoginButtonPressed(EventArgs e)
		{
			// Copies the delegate to a local first, so a handler removed between the check and the
			// call cannot lead to a null invocation.
			EventHandler handler = LoginButtonPressed;
			if(handler != null)
			{
				handler(this, e);
			}
		}
		
		public event EventHandler LogoutButtonPressed;
		
		protected virtual void OnLogoutButtonPressed(EventArgs e)
		{
			EventHandler handler = LogoutButtonPressed;
			if(handler != null)
			{
				handler(this, e);
			}
		}

		public event EventHandler ShareButtonPressed;

		protected virtual void OnShareButtonPressed(EventArgs e)
		{
			EventHandler handler = ShareButtonPressed;
			if(handler != null)
			{
				handler(this, e);
			}
		}


		
		public event EventHandler MoreGamesButtonPressed;
		
		protected virtual void OnMoreGamesButtonPressed(EventArgs e)
		{
			EventHandler handler = MoreGamesButtonPressed;
			if(handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// GUIHelper.Button returns true on a press, so events fire from inside Draw, during the
		/// GUI pass.
		/// </summary>
		public override void Draw (GameObject target)
		{
			// Title
			Rect rect = TitleRect();
			
			GUI.Label(rect, stringHelper.Settings, titleTextStyle);
			
			bool shouldShowLoginButton = this.showLoginButtonHelper();
			
			bool shouldShowLogoutButton = this.showLogoutButtonHelper();

			float width = 240 * ScaleFactor;
			
			float height = 40 * ScaleFactor;
			
			float x = this.Width * ScaleFactor * 0.5f - width / 2;
			
			// Centres the label at a quarter of the scaled height. With Height 400 and ScaleFactor
			// 1.5, the centre is 150 and the height 60, so y is 120.
			float y = this.Height * ScaleFactor * 0.25f - height / 2;

			rect = new Rect(x, y, width, height);

			// The logout flag serves as the logged-in state, so the username is appended only
			// while logout is offered.
			this.UpdateTxtFacebook(shouldShowLogoutButton);
			
			GUI.Label(rect, this.txtFacebook, this.sectionTextStyle);
			
			width = this.btFacebookWidth;
			
			height = this.btFacebookHeight;
			
			x = this.Width * ScaleFactor * 0.5f - width / 2;
			
			y = this.Height * ScaleFactor * 0.35f - height / 2;

			rect = new Rect(x, y, width, height);

			// When both predicates return false, no Facebook button is drawn, but the label still
			// shows.
			if(shouldShowLoginButton)
			{
				bool pressed = 
					GUIHelper.Button(rect, stringHelper.LogIn, btFacebookStyle);
				
				if(pressed)
				{
					this.OnLoginButtonPressed(EventArgs.Empty);
				}
			}
			else if(shouldShowLogoutButton)
			{
				bool pressed = 
					GUIHelper.Button(rect, stringHelper.LogOut, btFacebookStyle);
				
				if(pressed)
				{
					this.OnLogoutButtonPressed(EventArgs.Empty);
				}
			}

			// Share button.
			width = 200 * ScaleFactor;
			
			height = 50 * ScaleFactor;
			
			x = this.Width * ScaleFactor * 0.5f - width / 2;
			
			y = this.Height * ScaleFactor * 0.525f - height / 2;
			
			rect = new Rect(x, y, width, height);

			bool isShareButtonPressed =
				GUIHelper.Button(rect, stringHelper.Share, textButtonStyle);

			if(isShareButtonPressed)
			{
				this.OnShareButtonPressed(EventArgs.Empty);
			}

			width = 200 * ScaleFactor;

			height = 50 * ScaleFactor;

			x = this.Width * ScaleFactor * 0.5f - width / 2;

			y = this.Height * ScaleFactor * 0.7f - height / 2;

			rect = new Rect(x, y, width, height);

			bool contactButtonPressed = GUIHelper.Button(rect, stringHelper.Contact, textButtonStyle);
			if(contactButtonPressed)
			{
				// Contact is handled here instead of being raised as an event.
				this.HandleContactButtonPressed();
			}

			// Application version.
			width = this.Width * ScaleFactor;

			height = 40 * ScaleFactor;

			// The version label spans the full scaled width, so x works out to 0.
			x = this.Width * ScaleFactor * 0.5f - (width * 0.5f);

			y = this.Height * ScaleFactor * 0.85f - (height * 0.5f);

			rect = new Rect(x, y, width, height);

			GUI.Label(rect, this.stringHelper.AppNameAndVersion, appVersionStyle);
		}

		public override void OnBackButtonPressed ()
		{
		}

		private void HandleContactButtonPressed()
		{
			// Any exception from reading the address or sending the email is logged and not
			// rethrown, so it never propagates out of Draw.
			try
			{
				var emailAddress = this.application.ContactEmailAddress;
				var subject = this.stringHelper.ContactSubject;
				EmailHelper.SendEmail(emailAddress, subject, null);
			}
			catch(Exception e)
			{
				Debug.LogException(e);
			}
		}

		private void UpdateTxtFacebook(bool isLoggedIn)
		{
			// Rebuilds only on the first call, when _isLoggedIn is null, or when the state flips,
			// so the username helper is not queried every frame.
			if(isLoggedIn != _isLoggedIn)
			{
				_isLoggedIn = isLoggedIn;

				var username = loggedInUsernameHelper();

				// For example, when logged in with username player1, the label is the Facebook
				// string followed by " (player1)". A null or empty name falls back to the plain
				// Facebook string.
				if(isLoggedIn && !string.IsNullOrEmpty(username))
				{
					txtFacebook = 
						string.Format("{0} ({1})", this.stringHelper.Facebook, username);
				}
				else
				{
					txtFacebook = this.stringHelper.Facebook;
				}
			}
		}

		/// <summary>
		/// These read through to the context on every access instead of caching.
		/// </summary>
		private MahjongAnalyticsManager analyticsManager
		{
			get
			{
				return this.mahjongContextBase.MahjongAnalyticsManager;
			}
		}

		private FacebookManager facebookManager
		{
			get
			{
				return this.mahjongContextBase.FacebookManager;
			}
		}

		private Common.App.IApplication application
		{
			get
			{
				return this.mahjongContextBase.Application;
			}
		}
	}
}
