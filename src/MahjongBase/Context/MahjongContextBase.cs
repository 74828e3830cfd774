using System;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Analytics;
using QuaneLio.Common.Context;
using QuaneLio.Common.Device;
using QuaneLio.Common.Feedback;
using QuaneLio.Common.Promo.API;
using QuaneLio.Common.Promo.Impl;
using QuaneLio.Common.Rating.API;
using QuaneLio.Common.Rating.Impl;
using QuaneLio.Common.Rating.Impl.UI;
using QuaneLio.Common.Stats;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Advertising;
using QuaneLio.MahjongBase.Analytics;
using QuaneLio.MahjongBase.Campaigns;
using QuaneLio.MahjongBase.Display;
using QuaneLio.MahjongBase.Strings;
using QuaneLio.MahjongBase.UIProviders;
using QuaneLio.MahjongBase.Windows.ModalWindows.Factory;
using UnityEngine;

namespace QuaneLio.MahjongBase.Context
{
	public abstract class MahjongContextBase : GameContext
	{
		public GUISkin GameGUISkin;

		protected abstract IDisplaySettings MakeDisplaySettings();
		protected abstract QuaneLio.MahjongBase.Game.GameManagerBase MakeGameManager();
		protected abstract MahjongAnalyticsManager MakeMahjongAnalyticsManager();
		protected abstract MahjongAdvertisingManager MakeMahjongAdvertisingManager();
		protected abstract MahjongCampaignsVersionManagerBase MakeMahjongCampaignsVersionManager();
		protected abstract IRatingHelper MakeRatingHelper(RatingWindowDrawer ratingWindowDrawer);
		
		private const int OneGameCompleted = 1;
		private const int TwoGamesCompleted = 2;

		public override void Awake()
		{
			base.Awake();

			if (GameGUISkin == null)
			{
				throw new ArgumentNullException("GameGUISkin");
			}
			
			ModalWindowManager = FindObjectOfType<ModalWindowManager>();
			if (ModalWindowManager == null)
			{
				throw new ArgumentNullException("ModalWindowManager");
			}
			
			GameStatsManager = FindObjectOfType<GameStatsManager>();
			if (GameStatsManager == null)
			{
				throw new ArgumentNullException("GameStatsManager");
			}
			
			SetupPromos();

			GameStatsManager.CurrentApplication = Application;
			GameStatsManager.FacebookManager = FacebookManager;
			GameStatsManager.AdsDisplayManager = AdsDisplayManager;
			GameStatsManager.ActivatedPromoManager = PromoManager;
			
			FlurryAnalyticsManager = new FlurryAnalyticsManager();
			AdsAnalyticsManager = new AdsAnalyticsManager(AdsDisplayManager, FlurryAnalyticsManager);
			MahjongAnalyticsManager = MakeMahjongAnalyticsManager();
			MahjongAdvertisingManager = MakeMahjongAdvertisingManager();

			SoundManager = FindObjectOfType<QuaneLio.MahjongBase.Sound.SoundManager>();
			if (SoundManager == null)
			{
				throw new ArgumentNullException("SoundManager");
			}

			GameManager = MakeGameManager();

			GameLayoutManager = FindObjectOfType<GameLayoutManager>();
			if (GameLayoutManager == null)
			{
				throw new ArgumentNullException("GameLayoutManager");
			}
			
			StringHelper = new StringHelper(LocaleHelper, Application);
		}
		
		public override void Start()
		{
			base.Start();

			var uiScaleFactor = new UIScaleFactor();
			gameScaleFactor = uiScaleFactor.ScaleFactor;

			DisplaySettings = MakeDisplaySettings();

			GUITextureProvider = new GUITextureProvider(GUIScaleFactor);
			modalDialogGUITextureProvider = new GUITextureProvider(ModalDialogScaleFactor);
			GameSpriteProvider = new GameSpriteProvider(GameScaleFactor);

			ModalWindowDrawerFactory = new ModalWindowDrawerFactory(GameGUISkin, modalDialogGUITextureProvider, StringHelper, GUIHelper);

			AdFeedbackManager = new AdFeedbackManager(AdsDisplayManager, ModalWindowManager, ModalWindowDrawerFactory, StringHelper, AppLifecycleManager);

			SetupDisplaySettings();
			SetupRatingFramework();
			SetupAdvertisingManager();
		}
		
		public override void OnApplicationPause(bool applicationPaused)
		{
			base.OnApplicationPause(applicationPaused);
			GameManager.OnApplicationPause(applicationPaused);
		}

		protected virtual void SetupDisplaySettings()
		{
			
		}

		private void SetupRatingFramework()
		{
			var ratingWindowDrawer = ModalWindowDrawerFactory.RatingDrawer(LocaleHelper);
			RatingHelper = MakeRatingHelper(ratingWindowDrawer);
			RatingAnalytics = new RatingAnalytics(RatingHelper, ratingWindowDrawer, MahjongAnalyticsManager);
		}

		private void SetupAdvertisingManager()
		{
			AdvertisingManager.EnableAllAds(true);
		}
		
		private void SetupPromos()
		{
			PromoManager = new NullPromoManager();
		}

		protected override void SetupScreenOrientation()
		{
			IsLandscape = true;

			var isLandscape = IsLandscape;

#if !UNITY_PS3 && !UNITY_XBOX360

			Screen.autorotateToLandscapeRight = isLandscape;
			Screen.autorotateToLandscapeLeft = isLandscape;

			var isPortrait = !IsLandscape;

			Screen.autorotateToPortraitUpsideDown = isPortrait;
			Screen.autorotateToPortrait = isPortrait;
#endif

			Screen.orientation = ScreenOrientation.AutoRotation;
		}

		protected override QuaneLio.Common.Audio.Impl.AudioManagerBase MakeAudioManager()
		{
			AudioManager = FindObjectOfType<QuaneLio.MahjongBase.Audio.MahjongAudioManager>();
			if (AudioManager == null)
			{
				throw new ArgumentNullException("AudioManager");
			}
			return AudioManager;
		}

		public FlurryAnalyticsManager FlurryAnalyticsManager { get; private set; }
		public MahjongAnalyticsManager MahjongAnalyticsManager { get; private set; }
		public MahjongAdvertisingManager MahjongAdvertisingManager { get; private set; }
		public QuaneLio.MahjongBase.Sound.SoundManager SoundManager { get; private set; }
		public QuaneLio.MahjongBase.Game.GameManagerBase GameManager { get; private set; }
		public GameStatsManager GameStatsManager { get; private set; }
		public GameLayoutManager GameLayoutManager { get; private set; }
		public GameSpriteProvider GameSpriteProvider { get; private set; }
		public GUITextureProvider GUITextureProvider { get; private set; }
		public ModalWindowDrawerFactory ModalWindowDrawerFactory { get; private set; }
		public ModalWindowManager ModalWindowManager { get; private set; }
		public QuaneLio.Common.Score.API.IScoreManager MahjongScoreManager { get { return ScoreManager; } }

		private GUITextureProvider modalDialogGUITextureProvider { get; set; }

		private int gameScaleFactor;
		public int GameScaleFactor
		{
			get { return gameScaleFactor; }
		}

		private int? _guiScaleFactor;
		public int GUIScaleFactor
		{
			get
			{
				if (_guiScaleFactor == null)
				{
					_guiScaleFactor = gameScaleFactor;
				} 

				return _guiScaleFactor.Value;
			}
		}

		private int? _modalDialogScaleFactor;
		public int ModalDialogScaleFactor
		{
			get
			{
				if (_modalDialogScaleFactor == null)
				{
					_modalDialogScaleFactor = gameScaleFactor;
					if (DeviceHelper.IsTablet)
					{
						_modalDialogScaleFactor /=2;
					}

					if (_modalDialogScaleFactor < 1)
					{
						_modalDialogScaleFactor = 1;
					}
				}
				
				return _modalDialogScaleFactor.Value;
			}
		}

		public StringHelper StringHelper { get; private set; }
		public bool IsLandscape { get; private set; }
		public IDisplaySettings DisplaySettings { get; private set; }
		public IAdsDisplayManager AdsDisplayManager { get { return AdvertisingManager.AdsDisplayManager; } }
		public IPromoManager PromoManager { get; private set; }

		public QuaneLio.MahjongBase.Audio.MahjongAudioManager AudioManager { get; private set; }
		public IRatingHelper RatingHelper { get; private set; }
		public RatingAnalytics RatingAnalytics { get; private set; }
		public AdFeedbackManager AdFeedbackManager { get; private set; }
	}
}
