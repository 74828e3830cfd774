/*
 * Supplies the game's UI strings. Most properties fetch localized text from LocaleHelper on first
 * read and cache it in a backing field. A few combine the application name and version from
 * IApplication. The four properties at the end are not cached and query their source on every
 * read. The constructor rejects null dependencies, so every getter can use both helpers without
 * checks.
 */
using System;
using QuaneLio.Common.Feedback;
using QuaneLio.Common.Localization;
using QuaneLio.Common.App;
using QuaneLio.MahjongBase.Unlocker.API;

namespace QuaneLio.MahjongBase.Strings
{
	public class StringHelper : IAdFeedbackStringProvider, ILevelUnlockerStringProvider
	{
		/// <summary>
		/// Each field stays null until its property is first read; a null result from the lookup is
		/// not cached, so the lookup repeats on the next read.
		/// </summary>
		private string _play;
		private string _share;
		private string _logIn;
		private string _logOut;
		private string _moreGames;
		private string _settings;
		private string _facebook;
		private string _logInWithFacebookToSocialize;
		private string _connectingToFacebook;
		private string _success;
		private string _successfullyConnectedToFacebook;
		private string _ok;
		private string _failed;
		private string _unableToConnectToFacebook;
		private string _retry;
		private string _yes;
		private string _no;
		private string _closeGameConfirmation;
		private string _leaderboard;
		private string _loginOnFacebookAndSeeHowYourFriendsAreDoing;
		private string _newGame;
		private string _bestTime;
		private string _points;
		private string _menu;
		private string _skip;
		private string _me;
		private string _loadingLeaderboard;
		private string _unableToLoadLeaderboard;
		private string _invite;
		private string _inviteMoreFriendsToPlay;
		private string _comePlayWithMe;
		private string _appName;
		private string _appNameAndVersion;
		private string _contact;
		private string _contactSubject;

		private readonly LocaleHelper localeHelper;
		private readonly IApplication application;

		/// <summary>
		/// Both arguments are checked before anything is assigned, so an instance never holds a
		/// null helper.
		/// </summary>
		public StringHelper(LocaleHelper localeHelper, IApplication application)
		{
			if (localeHelper == null)
			{
				throw new ArgumentNullException("localeHelper");
			}
			
			if (application == null)
			{
				throw new ArgumentNullException("application");
			}
			
			this.localeHelper = localeHelper;
			this.application = application;
		}

		public string Play
		{
			get
			{
				// The first read calls GetText and later reads return the stored string; no field
				// is ever reset, so text read before a locale change keeps its old value.
				if (_play == null)
				{
					_play = localeHelper.GetText("Play");
				}

				return _play;
			}
		}

		public string Share
		{
			get
			{
				if (_share == null)
				{
					_share = localeHelper.GetText("Share");
				}
				
				return _share;
			}
		}

		public string LogIn
		{
			get
			{
				if (_logIn == null)
				{
					_logIn = localeHelper.GetText("LogIn");
				}
				
				return _logIn;
			}
		}

		public string LogOut
		{
			get
			{
				if (_logOut == null)
				{
					_logOut = localeHelper.GetText("LogOut");
				}
				
				return _logOut;
			}
		}

		/// <summary>
		/// Backed by _moreGames but looked up with the key "Games".
		/// </summary>
		public string Games
		{
			get
			{
				if (_moreGames == null)
				{
					_moreGames = localeHelper.GetText("Games");
				}

				return _moreGames;
			}
		}

		public string Settings
		{
			get
			{
				if (_settings == null)
				{
					_settings = localeHelper.GetText("Settings");
				}

				return _settings;
			}
		}

		public string Facebook
		{
			get
			{
				if (_facebook == null)
				{
					_facebook = localeHelper.GetText("Facebook");
				}

				return _facebook;
			}
		}

		public string LogInWithFacebookToSocialize
		{
			get
			{
				if (_logInWithFacebookToSocialize == null)
				{
					_logInWithFacebookToSocialize = localeHelper.GetText("LogInWithFacebookToSocialize");
				}

				return _logInWithFacebookToSocialize;
			}
		}

		public string ConnectingToFacebook
		{
			get
			{
				if (_connectingToFacebook == null)
				{
					_connectingToFacebook = localeHelper.GetText("ConnectingToFacebook");
				}
				
				return _connectingToFacebook;
			}
		}

		public string Success
		{
			get
			{
				if (_success == null)
				{
					_success = localeHelper.GetText("Success");
				}
				
				return _success;
			}
		}

		public string SuccessfullyConnectedToFacebook
		{
			get
			{
				if (_successfullyConnectedToFacebook == null)
				{
					_successfullyConnectedToFacebook = localeHelper.GetText("SuccessfullyConnectedToFacebook");
				}
				
				return _successfullyConnectedToFacebook;
			}
		}

		public string Ok
		{
			get
			{
				if (_ok == null)
				{
					_ok = localeHelper.GetText("Ok");
				}
				
				return _ok;
			}
		}

		public string Failed
		{
			get
			{
				if (_failed == null)
				{
					_failed = localeHelper.GetText("Failed");
				}
				
				return _failed;
			}
		}

		public string UnableToConnectToFacebook
		{
			get
			{
				if (_unableToConnectToFacebook == null)
				{
					_unableToConnectToFacebook = localeHelper.GetText("UnableToConnectToFacebook");
				}
				
				return _unableToConnectToFacebook;
			}
		}

		public string Retry
		{
			get
			{
				if (_retry == null)
				{
					_retry = localeHelper.GetText("Retry");
				}
				
				return _retry;
			}
		}

		public string Yes
		{
			get
			{
				if (_yes == null)
				{
					_yes = localeHelper.GetText("Yes");
				}
				
				return _yes;
			}
		}

		public string No
		{
			get
			{
				if (_no == null)
				{
					_no = localeHelper.GetText("No");
				}
				
				return _no;
			}
		}

		public string CloseGameConfirmation
		{
			get
			{
				if (_closeGameConfirmation == null)
				{
					_closeGameConfirmation = localeHelper.GetText("CloseGameConfirmation");
				}
				
				return _closeGameConfirmation;
			}
		}

		public string Leaderboard
		{
			get
			{
				if (_leaderboard == null)
				{
					_leaderboard = localeHelper.GetText("Leaderboard");
				}
				
				return _leaderboard;
			}
		}

		public string LoginOnFacebookAndSeeHowYourFriendsAreDoing
		{
			get
			{
				if (_loginOnFacebookAndSeeHowYourFriendsAreDoing == null)
				{
					_loginOnFacebookAndSeeHowYourFriendsAreDoing = localeHelper.GetText("LoginOnFacebookAndSeeHowYourFriendsAreDoing");
				}
				
				return _loginOnFacebookAndSeeHowYourFriendsAreDoing;
			}
		}

		public string NewGame
		{
			get
			{
				if (_newGame == null)
				{
					_newGame = localeHelper.GetText("NewGame");
				}
				
				return _newGame;
			}
		}

		/// <summary>
		/// Looked up with the key "Best", not "BestTime".
		/// </summary>
		public string BestTime
		{
			get
			{
				if (_bestTime == null)
				{
					_bestTime = localeHelper.GetText("Best");
				}
				
				return _bestTime;
			}
		}

		public string Points
		{
			get
			{
				if (_points == null)
				{
					_points = localeHelper.GetText("Points");
				}
				
				return _points;
			}
		}

		public string Menu
		{
			get
			{
				if (_menu == null)
				{
					_menu = "_Menu_";
				}
				
				return _menu;
			}
		}

		public string Skip
		{
			get
			{
				if (_skip == null)
				{
					_skip = localeHelper.GetText("Skip");
				}
				
				return _skip;
			}
		}

		public string Me
		{
			get
			{
				if (_me == null)
				{
					_me = localeHelper.GetText("Me");
				}
				
				return _me;
			}
		}

		public string LoadingLeaderboard
		{
			get
			{
				if (_loadingLeaderboard == null)
				{
					_loadingLeaderboard = localeHelper.GetText("LoadingLeaderboard");
				}
				
				return _loadingLeaderboard;
			}
		}

		public string UnableToLoadLeaderboard
		{
			get
			{
				if (_unableToLoadLeaderboard == null)
				{
					_unableToLoadLeaderboard = localeHelper.GetText("UnableToLoadLeaderboard");
				}
				
				return _unableToLoadLeaderboard;
			}
		}

		public string Invite
		{
			get
			{
				if (_invite == null)
				{
					_invite = localeHelper.GetText("Invite");
				}
				
				return _invite;
			}
		}

		public string InviteMoreFriendsToPlay
		{
			get
			{
				if (_inviteMoreFriendsToPlay == null)
				{
					_inviteMoreFriendsToPlay = localeHelper.GetText("InviteMoreFriendsToPlay");
				}
				
				return _inviteMoreFriendsToPlay;
			}
		}

		public string ComePlayWithMe
		{
			get
			{
				if (_comePlayWithMe == null)
				{
					// The application name is passed as the format argument; because the result is
					// cached, the name is read only once.
					_comePlayWithMe = localeHelper.Format("ComePlay_0_WithMe", application.ApplicationName);
				}
				
				return _comePlayWithMe;
			}
		}

		public string AppName
		{
			get
			{
				if (_appName == null)
				{
					// Cached on first read, unlike NotificationTitle, which reads the same value
					// every time.
					_appName = application.ApplicationName;
				}
				
				return _appName;
			}
		}

		public string AppNameAndVersion
		{
			get
			{
				if (_appNameAndVersion == null)
				{
					// With application name N and version V this yields "N - V".
					_appNameAndVersion = string.Format("{0} - {1}", application.ApplicationName, application.Version);
				}
				
				return _appNameAndVersion;
			}
		}

		public string Contact
		{
			get
			{
				if (_contact == null)
				{
					_contact = localeHelper.GetText("Contact");
				}
				
				return _contact;
			}
		}

		public string ContactSubject
		{
			get
			{
				if (_contactSubject == null)
				{
					// Reading Contact here may trigger its own lazy lookup first, giving
					// "localized contact label - N (V)".
					_contactSubject = string.Format("{0} - {1} ({2})", Contact, application.ApplicationName, application.Version);
				}
				
				return _contactSubject;
			}
		}

		/// <summary>
		/// Not cached: every read performs a new lookup.
		/// </summary>
		public string AdFreeAlertTitle
		{
			get 
			{
				return localeHelper.GetText("AdFreeAlertTitle");
			}
		}
		
		public string AdFreeAlertMessage
		{
			get 
			{
				// Not cached; the application name is formatted into the localized message on
				// every read.
				return localeHelper.Format("AdFreeAlertMessageForApp_0_", application.ApplicationName);
			}
		}

		public string NotificationMessage
		{
			get
			{
				// Not cached; looked up with the key "LevelUnlockedNotificationMessage".
				return localeHelper.GetText("LevelUnlockedNotificationMessage");
			}
		}

		public string NotificationTitle
		{
			get
			{
				// Returns the live application name on each read, with no caching.
				return application.ApplicationName;
			}
		}
	}
}
