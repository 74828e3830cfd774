using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using QuaneLio.Common.UI.API;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Gameplay;
using UnityEngine;
using UnityStandIn;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// The running game as the host drives it: Start resets the engine and the SDK stand-ins, registers the scenes
	/// and loads MainMenu; Run carries out one command, runs frames and returns the screen as text. Program and the
	/// tests use it alike.
	/// </summary>
	public class HostGame
	{
		/// <summary>Frames run after each command (unscaled seconds).</summary>
		public const float SecondsPerCommand = 1f;
		const int PinchFrames = 10;

		int recordedShown;
		float elapsed;
		bool paused;
		List<tile> listedTiles = new List<tile>();

		/// <summary>True once the game asked to quit or a quit command came.</summary>
		public bool Finished { get; private set; }

		/// <summary>The board's tiles as last printed (the indexes of the tile command).</summary>
		public IList<tile> Tiles { get { return listedTiles; } }

		/// <summary>Starts at MainMenu and runs its first second; returns the screen.</summary>
		public string Start(HostSettings settings)
		{
			Engine.Reset();
			FacebookStandIn.Reset();
			AdMobStandIn.Reset();
			Engine.SetScreen(settings.Width, settings.Height, settings.Dpi);
			Engine.PrefsFile = settings.PrefsFile;
			Engine.Seed(settings.Seed);
			FacebookStandIn.UserName = settings.FacebookUser;
			FacebookStandIn.StorePath = settings.FacebookStore;
			recordedShown = 0;
			elapsed = 0f;
			paused = false;
			listedTiles = new List<tile>();
			Finished = false;

			Scenes.Register();
			Engine.LoadScene(Scenes.BuildOrder[0]);
			RunFrames(SecondsPerCommand);
			return Screen(null);
		}

		/// <summary>Carries out one command line and returns the screen after it (null for a blank or # line).</summary>
		public string Run(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
			{
				return null;
			}
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
			string note = null;
			float seconds = SecondsPerCommand;
			try
			{
				switch (command)
				{
					case "press":
						note = Press(argument);
						break;
					case "tap":
						string[] xy = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						Tap(new Vector2(Number(xy[0]), Number(xy[1])));
						break;
					case "tile":
						note = TapTile(int.Parse(argument, CultureInfo.InvariantCulture));
						break;
					case "pinch":
						Pinch(Number(argument));
						break;
					case "wait":
						seconds = Number(argument);
						break;
					case "back":
						// An interstitial on screen takes the back key, as on the device.
						if (!AdMobStandIn.Back())
						{
							Engine.PressBack();
						}
						break;
					case "pause":
						// The app is in the background: no frames run until resume.
						Engine.Pause(paused = true);
						break;
					case "resume":
						Engine.Pause(paused = false);
						break;
					case "adclick":
						note = "ad clicked: " + (AdMobStandIn.Click() ?? "no ad on screen");
						break;
					case "quit":
						Finished = true;
						return null;
					default:
						return "? unknown command: " + line + "\n";
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
			{
				return "? bad arguments: " + line + "\n";
			}
			RunFrames(seconds);
			if (Engine.QuitRequested)
			{
				Finished = true;
			}
			return Screen(note);
		}

		void RunFrames(float seconds)
		{
			if (seconds > 0f && !paused)
			{
				Engine.Run(seconds);
				elapsed += seconds;
			}
		}

		static float Number(string text)
		{
			return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		// ---- input ----

		/// <summary>
		/// Clicks the enabled button whose text (as printed, else its first line) or, failing that, style name is the
		/// argument; the click lands at its centre, so whatever is on top there (a modal window) gets it.
		/// </summary>
		public static string Press(string name)
		{
			GuiItem button = Top(item => Shown(item.Text) == name)
				?? Top(item => FirstLine(item.Text) == name)
				?? Top(item => string.Equals(item.Style, name, StringComparison.OrdinalIgnoreCase));
			if (button == null)
			{
				// A button drawn without text under a label of its own (the gold-dragon campaign buttons): the
				// click goes to the label's place.
				GuiItem label = Engine.Gui.LastOrDefault(item => item.Kind != "button" && (Shown(item.Text) == name || FirstLine(item.Text) == name));
				if (label != null)
				{
					Rect place = label.ScreenRect;
					var point = new Vector2(place.x + place.width / 2f, place.y + place.height / 2f);
					button = Top(item => item.ScreenRect.Contains(point));
				}
			}
			if (button == null)
			{
				return "? no enabled button: " + name;
			}
			Rect r = button.ScreenRect;
			var centre = new Vector2(r.x + r.width / 2f, r.y + r.height / 2f);
			Engine.Click(centre);
			bool covered = Engine.Gui.Any(item => item.Kind == "button" && string.IsNullOrEmpty(item.Text) && string.IsNullOrEmpty(item.Style)
				&& item.Depth < button.Depth && item.ScreenRect.Contains(centre));
			return covered ? "(" + name + " is under the modal window, which takes the click)" : null;
		}

		/// <summary>Of the enabled buttons that match, the one on top: the lowest GUI depth, then the last drawn.</summary>
		static GuiItem Top(Func<GuiItem, bool> match)
		{
			GuiItem top = null;
			foreach (GuiItem item in Buttons())
			{
				if (item.Enabled && match(item) && (top == null || item.Depth <= top.Depth))
				{
					top = item;
				}
			}
			return top;
		}

		/// <summary>A short touch at a GUI point (y down): the GUI gets the click and the touch panel the finger.</summary>
		static void Tap(Vector2 guiPoint)
		{
			Engine.Click(guiPoint);
			Engine.Tap(new Vector2(guiPoint.x, UnityEngine.Screen.height - guiPoint.y));
		}

		string TapTile(int index)
		{
			if (index < 0 || index >= listedTiles.Count || listedTiles[index] == null)
			{
				return "? no tile " + index;
			}
			Vector2 point = TileScreenPoint(listedTiles[index]);
			Tap(point);
			return "tap " + Round(point.x) + " " + Round(point.y);
		}

		/// <summary>Two fingers about the screen centre, their distance scaled by the factor over PinchFrames frames.</summary>
		static void Pinch(float factor)
		{
			var centre = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
			float start = Math.Min(UnityEngine.Screen.width, UnityEngine.Screen.height) / 4f;
			for (int i = 0; i <= PinchFrames; i++)
			{
				float half = start * (1f + (factor - 1f) * i / PinchFrames) / 2f;
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == PinchFrames ? TouchPhase.Ended : TouchPhase.Moved;
				Engine.QueueTouchFrame(
					new Touch { position = new Vector2(centre.x - half, centre.y), phase = phase },
					new Touch { position = new Vector2(centre.x + half, centre.y), phase = phase });
			}
		}

		// ---- the screen as text ----

		static IEnumerable<GuiItem> Buttons()
		{
			// The modal window's blocker (an invisible button over the whole screen) has no text and no style.
			return Engine.Gui.Where(item => item.Kind == "button" && !(string.IsNullOrEmpty(item.Text) && string.IsNullOrEmpty(item.Style)));
		}

		/// <summary>A text on one line: its non-empty lines joined by " / ".</summary>
		static string Shown(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return text;
			}
			return string.Join(" / ", text.Split('\n').Select(part => part.Trim()).Where(part => part.Length > 0));
		}

		static string FirstLine(string text)
		{
			return string.IsNullOrEmpty(text) ? text : text.Split('\n')[0].Trim();
		}

		static string Round(float value)
		{
			return Math.Round(value).ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Where a tile's centre is on screen, in GUI coordinates (y down).</summary>
		static Vector2 TileScreenPoint(tile t)
		{
			Camera camera = GameplayCamera();
			Vector3 screen = camera.WorldToScreenPoint(t.transform.position);
			return new Vector2(screen.x, UnityEngine.Screen.height - screen.y);
		}

		static Camera GameplayCamera()
		{
			var controller = Object.FindObjectOfType<GameplayCameraController>();
			return controller != null ? controller.GamplayCamera : null;
		}

		/// <summary>The screen now; the recordings since the last call.</summary>
		public string Screen(string note)
		{
			var text = new StringBuilder();
			if (note != null)
			{
				text.Append(note).Append('\n');
			}
			text.Append("== ").Append(Engine.LoadedScene).Append("  modal: ").Append(ModalWindowName())
				.Append("  at ").Append(elapsed.ToString("0.0", CultureInfo.InvariantCulture)).Append("s\n");
			if (AdMobStandIn.InterstitialOnScreen)
			{
				text.Append("interstitial ad on screen (back closes it, adclick clicks it)\n");
			}

			List<string> buttons = Buttons().Select(item =>
				"[" + (string.IsNullOrEmpty(item.Text) ? item.Style : Shown(item.Text)) + (item.Enabled ? "" : " (disabled)") + "]").ToList();
			text.Append("buttons: ").Append(buttons.Count == 0 ? "none" : string.Join(" ", buttons)).Append('\n');

			List<string> labels = Engine.Gui.Where(item => item.Kind != "button" && !string.IsNullOrEmpty(Shown(item.Text)))
				.Select(item => "\"" + Shown(item.Text) + "\"").ToList();
			if (labels.Count > 0)
			{
				text.Append("labels: ").Append(string.Join(" ", labels)).Append('\n');
			}

			List<string> images = Engine.Gui.Where(item => item.Kind != "button" && item.Texture != null).Select(item => item.Texture).ToList();
			if (images.Count > 0)
			{
				text.Append("images: ").Append(string.Join(" ", images)).Append('\n');
			}

			AppendTiles(text);
			AppendRecorded(text);
			return text.ToString();
		}

		static string ModalWindowName()
		{
			var context = Object.FindObjectOfType<MahjongContextBase>();
			if (context == null || context.ModalWindowManager == null)
			{
				return "none";
			}
			IModalWindowDrawer window = context.ModalWindowManager.CurrentModalWindow;
			return window == null ? "none" : window.GetType().Name;
		}

		void AppendTiles(StringBuilder text)
		{
			listedTiles = new List<tile>();
			Camera camera = GameplayCamera();
			if (Engine.LoadedScene != "GamePlay" || camera == null)
			{
				return;
			}
			listedTiles = ((tile[])Object.FindObjectsOfType(typeof(tile))).ToList();
			var board = Object.FindObjectOfType<game>();
			text.Append("tiles: ").Append(listedTiles.Count).Append(" (").Append(listedTiles.Count(t => t.free)).Append(" free)\n");
			const int PerLine = 3;
			var line = new StringBuilder();
			for (int i = 0; i < listedTiles.Count; i++)
			{
				tile t = listedTiles[i];
				var sprite = t.GetComponent<SpriteRenderer>().sprite;
				string state = t.free ? "free" : "blocked";
				if (board != null && board.selected == t.gameObject)
				{
					state += " sel";
				}
				if (board != null && board.IsHintTile(t.gameObject))
				{
					state += " hint";
				}
				Vector2 point = TileScreenPoint(t);
				line.Append(string.Format(CultureInfo.InvariantCulture, "{0,4} {1,-12} {2,-9} {3,4},{4,-4}",
					i, sprite != null ? sprite.name : "?", state, Round(point.x), Round(point.y)));
				if (i % PerLine == PerLine - 1 || i == listedTiles.Count - 1)
				{
					text.Append(line.ToString().TrimEnd()).Append('\n');
					line.Clear();
				}
				else
				{
					line.Append("  ");
				}
			}
		}

		void AppendRecorded(StringBuilder text)
		{
			List<Recorded> recorded = Engine.Recorded;
			if (recordedShown > recorded.Count)
			{
				recordedShown = 0;
			}
			string last = null;
			int repeats = 0;
			for (int i = recordedShown; i <= recorded.Count; i++)
			{
				string entry = i < recorded.Count ? recorded[i].Kind + ": " + recorded[i].Detail : null;
				if (entry == last)
				{
					repeats++;
					continue;
				}
				if (last != null)
				{
					text.Append("  ").Append(last.Replace("\n", "\n    ")).Append(repeats > 1 ? " (x" + repeats + ")" : "").Append('\n');
				}
				last = entry;
				repeats = 1;
			}
			recordedShown = recorded.Count;
		}
	}
}
