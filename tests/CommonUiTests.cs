/*
 * Tests the modal window manager with windows built by the game's own drawer factory, driving it
 * frame by frame through the engine. Show queues windows one at a time, a delay counted in real
 * time can hold a window back, and Hide runs its action only once the window is gone. Ui.Make
 * resets the engine first, so each test starts with no windows and no recorded GUI. The last test
 * instead starts the host's full prefab and checks that its context wires up the click sound and
 * the banner ad notifications.
 */
using System.Linq;
using Host;
using QuaneLio.Common.Audio.API;
using QuaneLio.Common.Localization;
using QuaneLio.Common.ModalWindows.API;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Strings;
using QuaneLio.MahjongBase.UIProviders;
using QuaneLio.MahjongBase.Windows.ModalWindows.Factory;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
	/// <summary>Modal windows (Common/UI) and the context the host's prefab builds.</summary>
	public class CommonUiTests
	{
		/// <summary>
		/// An audio player that plays nothing, so the GUI helper can be built without an audio
		/// manager.
		/// </summary>
		class Silent : IGUIAudioPlayer
		{
			public void PlayButtonClick() { }
		}

		// The game's own windows: a ModalWindowDrawerFactory over the strings file and the application.
		class Ui
		{
			public ModalWindowDrawerFactory Factory;
			public ModalWindowManager Manager;

			public static Ui Make()
			{
				Engine.Reset();
				var ui = new Ui();
				var locale = new LocaleHelper();
				var skin = new GUISkin();
				// A bare skin holding only these named custom styles is enough for the windows
				// drawn here.
				skin.customStyles = new[] { "ModalViewStyle", "ModalTitleStyle", "ModalTextStyle", "TextButtonStyle" }
					.Select(name => new GUIStyle { name = name }).ToArray();
				ui.Factory = new ModalWindowDrawerFactory(skin, new GUITextureProvider(1), new StringHelper(locale, new CasualMahjongApplication(locale)), new GUIHelper(new Silent()));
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
			// Press returns null on success and a message otherwise. One frame then lets the
			// button's handler run.
			Assert.Null(HostGame.Press(button));
			Engine.Frame();
		}

		[Fact]
		public void Hide_RunsItsActionOnlyOnceTheWindowIsGone()
		{
			Ui ui = Ui.Make();
			IOkModalWindow window = ui.Factory.OkModalWindow("Hello");
			bool ran = false;
			object windowSeenByAction = window;
			// The action records whichever window is current when it runs, which shows whether it
			// ran after the window was cleared.
			window.OkButtonPressed += (sender, e) => ui.Manager.Hide(() =>
			{
				ran = true;
				windowSeenByAction = ui.Manager.CurrentModalWindow;
			});
			ui.Manager.Show(window, null, null, null, new ModalWindowOptions(0f, 0.5f, 0f));
			Engine.Frame();

			Press("OK");
			// Hiding takes time with these options: right after OK the window is still current and
			// the action has not run.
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
			// Three frames pass and the second Show is still waiting behind the first window.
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
			// With game time stopped, only a delay counted in real time can ever run out.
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
			// Hide finished at once and ran its action even though the delayed window was never
			// drawn. The queued window then takes its place.
			Assert.True(hidden);
			Engine.Run(1.5f);
			Assert.Same(next, ui.Manager.CurrentModalWindow);
			Assert.False(Drawn("Late"));
		}

		[Fact]
		public void Context_FromTheHostPrefab_PlaysTheClick_AndTellsTheBannerOfSceneLoadsAndPauses()
		{
			var host = new HostGame();
			host.StartFresh(new HostSettings());

			// The GUI helper plays the audio manager's click; the scene load and the pause reach the banner manager.
			Assert.Contains("  sound: ButtonClick\n", host.Run("press BtCloseStyle"));
			// Loading the Campaigns scene makes the banner manager destroy its ad, and pausing
			// hides it.
			Assert.Contains("  ad: DestroyBannerAd\n", host.Run("press Play"));
			Assert.Equal("Campaigns", Engine.LoadedScene);
			Assert.Contains("  ad: HideBannerAd\n", host.Run("pause"));
			Assert.DoesNotContain(Engine.Recorded, r => r.Kind == "exception");
		}
	}
}
