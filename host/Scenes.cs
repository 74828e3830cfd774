using System.Linq;
using QuaneLio.Common.Stats;
using QuaneLio.Common.UI.Impl;
using QuaneLio.Games.CasualMahjong;
using QuaneLio.Games.CasualMahjong.Context;
using QuaneLio.Games.CasualMahjong.Game;
using QuaneLio.Games.CasualMahjong.Gameplay;
using QuaneLio.MahjongBase.Audio;
using QuaneLio.MahjongBase.Gameplay;
using QuaneLio.MahjongBase.Models;
using QuaneLio.MahjongBase.Scenes;
using QuaneLio.MahjongBase.Sound;
using QuaneLio.MahjongBase.Touchs;
using UnityEngine;
using UnityStandIn;

namespace Host
{
	/// <summary>
	/// The scenes of the Unity project (MainMenu first, GamePlay at build index 3) and the context prefab, built in
	/// code the way the scene and prefab files would hold them: objects and components created in order, inspector
	/// fields set after AddComponent.
	/// </summary>
	public static class Scenes
	{
		public static readonly string[] BuildOrder =
		{
			"MainMenu", "Campaigns", "Campaign", "GamePlay", "GameClear", "GameOver", "Congratulations", "Leaderboard"
		};

		/// <summary>Tile size in world units: the 40:52 ratio of the tile sprites, half a width deep.</summary>
		public static readonly Vector3 TileSize = new Vector3(1f, 1.3f, 0.5f);
		/// <summary>Offset of each higher floor (up and to the left), under 0.1 of the tile size per axis.</summary>
		public static readonly Vector2 TilePerspective = new Vector2(0.06f, -0.08f);
		/// <summary>Each layout row lies this much nearer the camera than the row above it (under TileSize.z).</summary>
		public const float DeltaZPerLine = 0.1f;
		/// <summary>Hints, and usable shuffles + 1 (the deal spends one).</summary>
		public const int Hints = 3;
		public const int Shuffles = 4;

		/// <summary>Every style name the game's code asks the skin for.</summary>
		static readonly string[] StyleNames =
		{
			"BackButton", "BtCampaignStyle", "BtCampaignTextStyle", "BtCloseStyle", "BtFacebookSmallStyle", "BtFacebookStyle",
			"BtMoreGamesStyle", "BtPlayStyle", "CampaignButton", "CampaignLabel", "CampaignLevelButton", "CampaignsLabel",
			"CongratulationsLabel", "CongratulationsMessageStyle", "DragonGrayLabel", "DragonLabel", "GameCompletedMessageStyle",
			"GamePlayBackButton", "HintButton", "InGameTimeStatus", "LeaderboardBoxStyle", "LeaderboardButton",
			"LeaderboardHighlightedTextStyle", "LeaderboardTextStyle", "Logo", "MainMenuBackground", "MainMenuButton",
			"MatchesLabel", "ModalSectionStyle", "ModalTextStyle", "ModalTitleStyle", "ModalViewStyle", "MoreButton",
			"NextOnCongratulationsButton", "PlayAgainButton", "SettingsAppVersionStyle", "SettingsButton", "ShareButton",
			"ShuffleButton", "Status", "TextButtonStyle", "UndoButton"
		};

		static CasualMahjongContext contextPrefab;
		static GameObject tilePrefab;

		/// <summary>Builds the prefabs and registers the scenes in build order (after Engine.Reset).</summary>
		public static void Register()
		{
			contextPrefab = BuildContextPrefab();
			tilePrefab = TilePrefab.Build(TileSize);
			Engine.RegisterScene("MainMenu", () => GuiWithRays<MainMenuGUI>((gui, rays) => gui.Rays = rays));
			Engine.RegisterScene("Campaigns", Gui<CampaignsGUI>);
			Engine.RegisterScene("Campaign", Gui<CampaignGUI>);
			Engine.RegisterScene("GamePlay", GamePlay);
			Engine.RegisterScene("GameClear", Gui<GameClearGUI>);
			Engine.RegisterScene("GameOver", Gui<GameOverGUI>);
			Engine.RegisterScene("Congratulations", () => GuiWithRays<CongratulationsGUI>((gui, rays) => gui.Rays = rays));
			Engine.RegisterScene("Leaderboard", Gui<LeaderboardGUI>);
		}

		static CasualMahjongContext BuildContextPrefab()
		{
			GameObject root = Engine.CreatePrefab("CasualMahjongContext");
			var context = root.AddComponent<CasualMahjongContext>();
			context.GameGUISkin = new GUISkin { customStyles = StyleNames.Select(name => new GUIStyle { name = name }).ToArray() };

			Child(root, "ModalWindowManager").AddComponent<ModalWindowManager>();
			Child(root, "GameStatsManager").AddComponent<GameStatsManager>();

			GameObject sound = Child(root, "SoundManager");
			sound.AddComponent<AudioSource>();
			var soundManager = sound.AddComponent<SoundManager>();
			soundManager.MenuSelected = new AudioClip { name = "MenuSelected" };
			soundManager.Undo = new AudioClip { name = "Undo" };

			Child(root, "GameLayoutManager").AddComponent<GameLayoutManager>();
			Child(root, "MahjongAudioManager").AddComponent<MahjongAudioManager>().ButtonClick = new AudioClip { name = "ButtonClick" };
			return context;
		}

		static GameObject Child(GameObject parent, string name)
		{
			var child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		/// <summary>First in every scene: brings the context prefab in when no context exists yet.</summary>
		static void ContextReference()
		{
			new GameObject("CasualMahjongContextReference").AddComponent<CasualMahjongContextReference>().CasualMahjongContextPrefab = contextPrefab;
		}

		static void Gui<T>() where T : Component
		{
			ContextReference();
			new GameObject(typeof(T).Name).AddComponent<T>();
		}

		static void GuiWithRays<T>(System.Action<T, GameObject> wire) where T : Component
		{
			ContextReference();
			var rays = new GameObject("Rays");
			rays.AddComponent<SpriteRenderer>().enabled = false;
			wire(new GameObject(typeof(T).Name).AddComponent<T>(), rays);
		}

		/// <summary>The board scene. The loader comes first: its Start builds the tiles that game's Start deals.</summary>
		static void GamePlay()
		{
			ContextReference();
			var loader = new GameObject("GameplayLoader").AddComponent<GameplayLoader>();

			var gameObject = new GameObject("game");
			gameObject.AddComponent<AudioSource>();
			var board = gameObject.AddComponent<game>();
			board.selection = new AudioClip { name = "selection" };
			board.clearTile = new AudioClip { name = "clearTile" };
			board.selectionError = new AudioClip { name = "selectionError" };
			board.shuffle = new AudioClip { name = "shuffle" };
			board.hints = Hints;
			board.shuffles = Shuffles;
			board.tilePrefab = tilePrefab;
			var adapter = gameObject.AddComponent<CasualMahjongGameAdapter>();
			adapter.GameInstance = board;

			var tileset = new GameObject("Tileset").AddComponent<Tileset>();
			tileset.SizeInWorldUnits = TileSize;
			tileset.PerspectiveSizeInWorldUnits = TilePerspective;
			tileset.DeltaZPerLineInWorldUnits = DeltaZPerLine;
			tileset.Prefab = tilePrefab;

			// The board lies around z 0..-3; the cameras look along +z from in front of it.
			var gameplayCamera = new GameObject("GameplayCamera");
			gameplayCamera.transform.position = new Vector3(0f, 0f, -10f);
			Camera camera = gameplayCamera.AddComponent<Camera>();
			gameplayCamera.AddComponent<OrthographicZoomManager>();
			var backgroundCamera = new GameObject("BackgroundCamera");
			backgroundCamera.transform.position = new Vector3(0f, 0f, -10f);

			var cameraController = new GameObject("GameplayCameraController").AddComponent<GameplayCameraController>();
			cameraController.GamplayCamera = camera;
			cameraController.BackgroundCamera = backgroundCamera.AddComponent<Camera>();

			var viewport = new GameObject("GameplayViewportController").AddComponent<CasualMahjongGameplayViewportController>();
			viewport.GameplayCamera = camera;

			var boarder = new GameObject("GameplayBoarderRenderer").AddComponent<GameplayBoarderRenderer>();
			boarder.Material = new Material();

			var interaction = new GameObject("GUIInteractionManager").AddComponent<GUIInteractionManager>();

			var touch = new GameObject("TouchHandler").AddComponent<TouchHandler>();
			touch.Tileset = tileset;
			touch.GameCamera = camera;
			touch.GameAdapter = adapter;
			touch.GUIInteractionManager = interaction;

			var gui = new GameObject("GamePlayGUI").AddComponent<GamePlayGUI>();
			gui.GameCamera = camera;
			gui.GameAdapter = adapter;
			gui.GUIInteractionManager = interaction;

			loader.Tileset = tileset;
			loader.GameAdapter = adapter;
			loader.GameplayCameraController = cameraController;
			loader.GameplayViewportManager = viewport;
			loader.GameplayBoarderRenderer = boarder;
		}
	}
}
