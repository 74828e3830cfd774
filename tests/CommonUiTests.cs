using System;
using System.Linq;
using Host;
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.Audio.API;
using QuaneLio.Common.Localization;
using QuaneLio.Common.ModalWindows.API;
using QuaneLio.Common.Scenes;
using QuaneLio.Common.UI.Impl;
using QuaneLio.Common.Utils;
using QuaneLio.Games.CasualMahjong.Context;
using QuaneLio.Games.CasualMahjong.Rating;
using QuaneLio.MahjongBase.Strings;
using QuaneLio.MahjongBase.UIProviders;
using QuaneLio.MahjongBase.Windows.ModalWindows.Factory;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>A scene script on SceneBase: counts the back presses left to it; its "ad" takes them while on screen.</summary>
	public class BackScene : SceneBase, IAdBackButtonHandler
	{
		public ModalWindowManager Manager;
		public bool AdOnScreen;
		public int Backs;

		protected override IAdBackButtonHandler AdBackButtonHandler { get { return this; } }
		protected override GUIHelper GUIHelper { get { return null; } }
		public override ModalWindowManager ModalWindowManager { get { return Manager; } }
		public override void OnBackButtonPressed() { Backs++; }
		public bool BackButtonHandled() { return AdOnScreen; }
	}

	/// <summary>Scene GUI under the modal windows: one button over the whole screen.</summary>
	public class SceneButton : MonoBehaviour
	{
		public int Presses;

		void OnGUI()
		{
			if (GUI.Button(new Rect(0f, 0f, Screen.width, Screen.height), "Scene"))
			{
				Presses++;
			}
		}
	}

	/// <summary>Modal windows, the back key of scenes and the rating prompt (Common/UI, Common/Scenes, Common/Rating).</summary>
	public class CommonUiTests
	{
		class Silent : IGUIAudioPlayer
		{
			public void PlayButtonClick() { }
		}

		// The game's own windows: a ModalWindowDrawerFactory over the strings file and the application.
		class Ui
		{
			public LocaleHelper Locale;
			public CasualMahjongApplication App;
			public ModalWindowDrawerFactory Factory;
			public ModalWindowManager Manager;

			public static Ui Make()
			{
				Engine.Reset();
				var ui = new Ui();
				ui.Locale = new LocaleHelper();
				ui.App = new CasualMahjongApplication(ui.Locale);
				var skin = new GUISkin();
				skin.customStyles = new[] { "ModalViewStyle", "ModalTitleStyle", "ModalTextStyle", "TextButtonStyle" }
					.Select(name => new GUIStyle { name = name }).ToArray();
				ui.Factory = new ModalWindowDrawerFactory(skin, new GUITextureProvider(1), new StringHelper(ui.Locale, ui.App), new GUIHelper(new Silent()));
				ui.Manager = new GameObject("ModalWindowManager").AddComponent<ModalWindowManager>();
				return ui;
			}
		}

		static bool Drawn(string text)
		{
			return Engine.Gui.Any(item => item.Text == text);
		}

		static void Press(string button)
		{
			Assert.True(Engine.ClickButton(button), button + " not drawn");
			Engine.Frame();
		}

		[Fact]
		public void Hide_RunsItsActionOnlyOnceTheWindowIsGone()
		{
			Ui ui = Ui.Make();
			IOkModalWindow window = ui.Factory.OkModalWindow("Hello");
			bool ran = false;
			object windowSeenByAction = window;
			window.OkButtonPressed += (sender, e) => ui.Manager.Hide(() =>
			{
				ran = true;
				windowSeenByAction = ui.Manager.CurrentModalWindow;
			});
			ui.Manager.Show(window, null, null, null, new ModalWindowOptions(0f, 0.5f, 0f));
			Engine.Frame();

			Press("OK");
			Assert.False(ran);
			Assert.Same(window, ui.Manager.CurrentModalWindow);

			Engine.Run(0.6f);
			Assert.True(ran);
			Assert.Null(windowSeenByAction);
			Assert.False(Drawn("OK"));
		}

		[Fact]
		public void SecondShow_WaitsUntilTheFirstWindowIsHidden()
		{
			Ui ui = Ui.Make();
			IOkModalWindow first = ui.Factory.OkModalWindow("First"), second = ui.Factory.OkModalWindow("Second");
			bool secondShown = false;

			ui.Manager.Show(first);
			ui.Manager.Show(second, null, () => secondShown = true);
			Engine.Frames(3);
			Assert.Same(first, ui.Manager.CurrentModalWindow);
			Assert.True(Drawn("First") && !Drawn("Second") && !secondShown);

			ui.Manager.Hide();
			Engine.Frame();
			Assert.Same(second, ui.Manager.CurrentModalWindow);
			Assert.True(Drawn("Second") && !Drawn("First") && secondShown);
		}

		[Fact]
		public void Delay_HoldsTheWindowBack_InRealTimeEvenWhilePaused()
		{
			Ui ui = Ui.Make();
			IOkModalWindow window = ui.Factory.OkModalWindow("Later");
			bool shown = false;
			Time.timeScale = 0f;

			ui.Manager.Show(window, 1f, () => shown = true);
			Engine.Run(0.9f);
			Assert.Null(ui.Manager.CurrentModalWindow);
			Assert.False(shown || Drawn("Later"));

			Engine.Run(0.2f);
			Assert.Same(window, ui.Manager.CurrentModalWindow);
			Assert.True(shown && Drawn("Later"));
		}

		[Fact]
		public void HideDuringTheDelay_DropsTheWindow_AndShowsTheNextOne()
		{
			Ui ui = Ui.Make();
			IOkModalWindow late = ui.Factory.OkModalWindow("Late"), next = ui.Factory.OkModalWindow("Next");
			bool hidden = false;

			ui.Manager.Show(late, 1f);
			ui.Manager.Show(next);
			ui.Manager.Hide(() => hidden = true);
			Assert.True(hidden);
			Engine.Run(1.5f);
			Assert.Same(next, ui.Manager.CurrentModalWindow);
			Assert.False(Drawn("Late"));
		}

		[Fact]
		public void OpenWindow_TakesClicksMeantForTheSceneBeneath()
		{
			Ui ui = Ui.Make();
			var scene = new GameObject("scene").AddComponent<SceneButton>();
			Engine.Frame();
			Engine.Click(new Vector2(2f, 2f));
			Engine.Frame();
			Assert.Equal(1, scene.Presses);

			ui.Manager.Show(ui.Factory.OkModalWindow("Modal"));
			Engine.Frame();
			Engine.Click(new Vector2(2f, 2f));
			Engine.Frame();
			Assert.Equal(1, scene.Presses);
			Assert.True(Drawn("Modal"));
		}

		[Fact]
		public void BackKey_GoesToTheOpenWindow_BeforeTheScene()
		{
			var host = new HostGame();
			// MainMenu opens with the Facebook login reminder; its back key closes the window, the menu's quits.
			Assert.Contains("modal: CloseButtonModalWindowDrawer", host.StartFresh(new HostSettings()));
			Assert.Contains("modal: none", host.Run("back"));
			Assert.False(Engine.QuitRequested);
			host.Run("back");
			Assert.True(Engine.QuitRequested);
		}

		[Fact]
		public void BackKey_GoesToAnAdOnScreen_BeforeTheWindow()
		{
			Ui ui = Ui.Make();
			var scene = new GameObject("scene").AddComponent<BackScene>();
			scene.Manager = ui.Manager;
			var window = ui.Factory.RatingDrawer(ui.Locale);
			int windowBacks = 0;
			window.RemindButtonPressed += (sender, e) => windowBacks++;
			ui.Manager.Show(window);
			Engine.Frame();

			scene.AdOnScreen = true;
			Engine.PressBack();
			Engine.Frame();
			Assert.Equal((0, 0), (windowBacks, scene.Backs));

			scene.AdOnScreen = false;
			Engine.PressBack();
			Engine.Frame();
			Assert.Equal((1, 0), (windowBacks, scene.Backs));
		}

		static CasualMahjongRatingHelper RatingAfterGames(Ui ui, int games)
		{
			var rating = new CasualMahjongRatingHelper(ui.Manager, ui.Factory.RatingDrawer(ui.Locale), ui.App);
			for (int i = 0; i < games; i++)
			{
				rating.NotifyGameCompleted();
			}
			return rating;
		}

		[Fact]
		public void Rating_PromptsAfterTwoGames_AndAcceptOpensTheRateUrlThenStopsAsking()
		{
			Ui ui = Ui.Make();
			int shownEvents = 0;
			var rating = RatingAfterGames(ui, 1);
			rating.RatingWindowShown += (sender, e) => shownEvents++;
			Assert.False(rating.ShowPromptIfNeeded());
			Assert.Null(ui.Manager.CurrentModalWindow);

			rating.NotifyGameCompleted();
			Assert.True(rating.ShowPromptIfNeeded());
			Assert.Equal(1, shownEvents);
			Engine.Frame();
			Press("Rate now");

			Assert.Equal(new[] { ui.App.RateURL }, Engine.Recorded.Where(r => r.Kind == "url").Select(r => r.Detail));
			Assert.Null(ui.Manager.CurrentModalWindow);
			Assert.False(RatingAfterGames(ui, 3).ShowPromptIfNeeded());
		}

		[Fact]
		public void Rating_RemindAsksAgainOnlyAfterAWeek()
		{
			Ui ui = Ui.Make();
			var rating = RatingAfterGames(ui, 2);
			Assert.True(rating.ShowPromptIfNeeded());
			Engine.Frame();
			Press("Remind me later");
			Assert.Null(ui.Manager.CurrentModalWindow);

			Assert.False(RatingAfterGames(ui, 1).ShowPromptIfNeeded());

			// The reminder was given eight days ago.
			PlayerPrefsHelper.SetLong("com.lorvovan.common.rating.RemindDate", DateTime.Now.AddDays(-8).Ticks);
			Assert.True(rating.ShowPromptIfNeeded());
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "url");
		}

		[Fact]
		public void Rating_DeclineNeverAsksAgain()
		{
			Ui ui = Ui.Make();
			var rating = RatingAfterGames(ui, 2);
			Assert.True(rating.ShowPromptIfNeeded());
			Engine.Frame();
			Press("No, thanks");

			PlayerPrefsHelper.SetLong("com.lorvovan.common.rating.RemindDate", DateTime.Now.AddDays(-8).Ticks);
			Assert.False(RatingAfterGames(ui, 5).ShowPromptIfNeeded());
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "url");
		}

		[Fact]
		public void Context_FromTheHostPrefab_BuildsItsServices_AndOutlivesSceneLoads()
		{
			var host = new HostGame();
			host.StartFresh(new HostSettings());
			var context = UnityEngine.Object.FindObjectOfType<CasualMahjongContext>();
			Assert.True(context != null);
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
			Assert.All(new object[] { context.LocaleHelper, context.Application, context.ScoreManager, context.FacebookManager,
				context.LeaderboardManager, context.AppLifecycleManager, context.GoogleAnalyticsManager, context.AdsAnalyticsManager,
				context.RatingHelper }, Assert.NotNull);
			// Built in order: the stats manager got the Facebook manager and the initialised advertising manager's display manager.
			Assert.Same(context.FacebookManager, context.GameStatsManager.FacebookManager);
			Assert.NotNull(context.GameStatsManager.AdsDisplayManager);
			Assert.Same(context.AdvertisingManager.AdsDisplayManager, context.GameStatsManager.AdsDisplayManager);

			// The GUI helper plays the audio manager's click; the scene load reaches the banner manager.
			host.Run("press BtCloseStyle");
			Assert.Contains(Engine.Recorded, r => r.Kind == "sound" && r.Detail == "ButtonClick");
			Engine.Recorded.Clear();
			host.Run("press Play");
			Assert.Equal("Campaigns", Engine.LoadedScene);
			Assert.Contains(Engine.Recorded, r => r.Kind == "ad" && r.Detail == "DestroyBannerAd");
			Assert.Same(context, ((CasualMahjongContext[])UnityEngine.Object.FindObjectsOfType(typeof(CasualMahjongContext))).Single());
			Assert.True(context.ModalWindowManager != null && context.GameStatsManager != null);

			Engine.Recorded.Clear();
			Engine.Pause(true);
			Assert.Contains(Engine.Recorded, r => r.Kind == "ad" && r.Detail == "HideBannerAd");
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
		}
	}
}
