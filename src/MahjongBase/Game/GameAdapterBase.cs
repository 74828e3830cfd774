/*
 * Wraps a game component. It forwards shuffles, hints, undos and tile creation and removal to that
 * component, keeps a score that never drops below zero, and records each match on an undo/redo
 * stack. It also advances a countdown timer each frame until the game ends, and raises static
 * events for listeners such as the events handler. Subclasses decide whether shuffles happen
 * automatically and whether matches add time. SetGameTimeInSeconds has to be called before the
 * first Update, because TimeController is null until then.
 */
using System;
using System.Collections;
using QuaneLio.Common.Utils;
using QuaneLio.MahjongBase.BoardLayout.Models;
using QuaneLio.MahjongBase.Models;
using QuaneLio.MahjongBase.Progress;
using QuaneLio.MahjongBase.Reachability.Models;
using UnityEngine;

namespace QuaneLio.MahjongBase.Game
{
	public abstract class GameAdapterBase : MonoBehaviour
	{
		private const int DefaultScorePerMatch = 5;
		private const int DefaultPenaltyPerShuffle = 2;
		private const int DefaultPenaltyPerUndo = 2;
		/// <summary>
		/// Tile family whose chained matches get their score doubled in GenerateMatchScore.
		/// </summary>
		private const int GoldDragonsFamily = 4;
		
		public game GameInstance;
		
		private int _score;
		/// <summary>
		/// Holds one MatchCommand per match. Its top entry is also what GenerateMatchScore compares
		/// against for combo points.
		/// </summary>
		private UndoRedoStack<GameAdapterBase> undoRedoStack = new UndoRedoStack<GameAdapterBase>();
		
		public delegate void GameAbandonAction();
		public delegate void GameClearAction(int score);
		public delegate void GameOverAction();
		public delegate void GameStartAction();
		public delegate void HintRequestedAction();
		public delegate void HintUsedAction();
		public delegate void ShuffleAction();
		public delegate void TilesMatchAction();
		public delegate void UndoAction();

		public static event TilesMatchAction OnTilesMatched;
		public static event HintRequestedAction OnHintRequested;
		public static event HintUsedAction OnHintUsed;
		public static event UndoAction OnUndo;
		public static event ShuffleAction OnShuffle;
		public static event GameStartAction OnGameStart;
		public static event GameClearAction OnGameClear;
		public static event GameOverAction OnGameOver;
		public static event GameAbandonAction OnGameAbandon;

		protected abstract bool IsAutoShuffleEnabled { get; }
		protected abstract bool ShouldAddExtraTimeWhenTilesMatched { get; }

		/// <summary>
		/// GameInstance must be assigned in the inspector; without it, nearly every member would
		/// fail.
		/// </summary>
		private void Awake()
		{
			if (GameInstance == null)
			{
				throw new ArgumentNullException("GameInstance");
			}
		}

		/// <summary>
		/// Time.deltaTime is scaled by Time.timeScale, so after PauseGame sets the scale to 0 the
		/// elapsed time stops growing.
		/// </summary>
		private void Update()
		{
			if (!IsGameEnded)
			{
				TimeController.AddElapsedTimeInSeconds(Time.deltaTime);
			}
		}
		
		/// <summary>
		/// Auto shuffle runs after all Update calls of the frame, only when the subclass allows it,
		/// the board reports no moves, and the game has not ended.
		/// </summary>
		private void LateUpdate()
		{
			if (ShouldAutoShuffle)
			{
				Shuffle();
			}
		}
		
		public void PauseGame()
		{
			Time.timeScale = 0.0f;
		}
		
		public void ResumeGame()
		{
			Time.timeScale = 1.0f;
		}
		
		public void AbandonGame()
		{
			if (OnGameAbandon != null)
			{
				OnGameAbandon();
			}
		}
		
		/// <summary>
		/// The penalty is charged only when a shuffle was not required; the board recounts the
		/// needed flag a frame later, so here it still tells of the board before the shuffle.
		/// </summary>
		public void Shuffle()
		{
			GameInstance.Shuffle();
			if (!IsShuffleNeeded)
			{
				DecreaseScore(DefaultPenaltyPerShuffle);
			}
			if (OnShuffle != null)
			{
				OnShuffle();
			}
		}
		
		public void Hint()
		{
			GameInstance.Hint();
			if (OnHintRequested != null)
			{
				OnHintRequested();
			}
		}

		public void DecreaseHints()
		{
			GameInstance.DecreaseHints();
		}

		/// <summary>
		/// The 2-point penalty is charged on every call. The score clamp keeps a score of 1 at 0
		/// instead of going to -1.
		/// </summary>
		public void Undo()
		{
			undoRedoStack.Undo(this);
			DecreaseScore(DefaultPenaltyPerUndo);
			StartCoroutine(NotifyUndo());
		}
		
		/// <summary>
		/// Destroy and Make are inverses over the same Match: Destroy removes both tiles, and Make
		/// rebuilds each one from its stored position, size and type.
		/// </summary>
		public void Destroy(Match match)
		{
			GameInstance.DestroyMatched(match.Selected, match.Selection);
		}
		
		public void Make(Match match)
		{
			GameInstance.MakeTile(match.Selected.position, match.Selected.size, match.Selected.type);
			GameInstance.MakeTile(match.Selection.position, match.Selection.size, match.Selection.type);
		}
		
		public void SetTileSet(Tileset tileset)
		{
			GameInstance.tiles = tileset.Textures;
			GameInstance.tilesShadow = tileset.Shadow;
		}
		
		/// <summary>
		/// Instantiates the tileset prefab at the given world position. It then gives the tile the
		/// tileset's world size, the placeholder's normalized position and the shared shadow
		/// sprite.
		/// </summary>
		public tile InstantiateTile(PlaceholderTile placeholderTile, Tileset tileset, Vector3 position)
		{
			GameObject tileGameObject = Instantiate(tileset.Prefab, position, Quaternion.identity) as GameObject;
			tile t = tileGameObject.GetComponent<tile>();

			t.size = tileset.SizeInWorldUnits;
			t.normalizedPosition = placeholderTile.Position;
			t.shadowRenderer.sprite = tileset.Shadow;
			return t;
		}
		
		public void IncreaseScore(int score)
		{
			Score += score;
		}
		
		public void DecreaseScore(int score)
		{
			Score -= score;
		}

		public int PossibleMatches
		{
			get { return GameInstance.possibleMoves; }
		}
		
		public int Shuffles
		{
			get { return GameInstance.shuffles; }
		}
		
		public bool IsShuffleNeeded
		{
			get { return GameInstance.shuffleNedeed; }
		}
		
		public bool ShouldAutoShuffle
		{
			get { return IsAutoShuffleEnabled && IsShuffleNeeded && !IsGameEnded; }
		}
		
		public int Hints
		{
			get { return GameInstance.hints; }
		}
		
		/// <summary>
		/// The private setter clamps at zero, so penalties can never leave a negative score.
		/// </summary>
		public int Score
		{
			get
			{
				return _score;
			}
			private set {
				_score = value;
				
				if (_score < 0)
				{
					_score = 0;
				}
			}
		}

		public bool CanUndo
		{
			get { return undoRedoStack.UndoCount > 0; }
		}

		public bool IsGameClear
		{
			get { return GameInstance.clear; }
		}
		
		public bool IsGameOver
		{
			get { return GameInstance.gameOver; }
		}

		public bool IsGameEnded
		{
			get { return IsGameClear || IsGameOver; }
		}

		public bool CanShuffleTiles
		{
			get { return GameInstance.shuffles > 0 && !GameInstance.clear && !GameInstance.gameOver; }
		}

		public bool CanRequestHint
		{
			get { return GameInstance.IsHintAvailable() && GameInstance.hints > 0 && GameInstance.possibleMoves > 0 && !GameInstance.clear && !GameInstance.gameOver; }
		}

		public GameObject Selected
		{
			get { return GameInstance.selected; }
		}
		
		public CountDownController TimeController { get; private set; }
		
		public tile[] RemainingTiles
		{
			get { return GameInstance.RemainingTiles(); }
		}
		
		/// <summary>
		/// Expects at least two tiles: index 0 becomes the match's Selected tile and index 1 its
		/// Selection. The match is scored, wrapped with its score in a MatchCommand, and handed to
		/// the undo stack with this adapter as target.
		/// </summary>
		public void OnTilesMatchedDelegate(tile[] selectedTiles)
		{
			tile t1 = selectedTiles[0];
			tile t2 = selectedTiles[1];
			Match match = new Match(t1, t2);
			// The score must be computed before Do pushes the new command, because
			// GenerateMatchScore compares the match with the current top of the stack.
			int scoreGenerated = GenerateMatchScore(match);
			MatchCommand matchCommand = new MatchCommand(match, scoreGenerated);
			undoRedoStack.Do(matchCommand, this);

			if (ShouldAddExtraTimeWhenTilesMatched)
			{
				TimeController.AddExtraTimeInSeconds(Layout.SecondsPerTile);
			}
			StartCoroutine(NotifyTilesMatched());
		}
		
		public void OnHintUsedDelegate()
		{
			if (OnHintUsed != null)
			{
				OnHintUsed();
			}
		}

		public void OnGameStartDelegate()
		{
			if (OnGameStart != null)
			{
				OnGameStart();
			}
		}
		
		public void OnGameClearDelegate()
		{
			if (OnGameClear != null)
			{
				OnGameClear(Score);
			}
		}
		
		public void OnGameOverDelegate()
		{
			if (OnGameOver != null)
			{
				OnGameOver();
			}
		}
		
		/// <summary>
		/// Each match is worth a base of 5 points. If the previous command was a match of the same
		/// type it gains 5 more, and if it was a match of the same family it gains another 5. A
		/// match in family 4 then doubles, so 5 + 5 + 5 = 15 becomes 30. Only the Selected tile of
		/// each match is compared, and with an empty stack the result stays 5.
		/// </summary>
		private int GenerateMatchScore(Match match)
		{
			int scoreGenerated = DefaultScorePerMatch;
			
			MatchCommand lastMatchCommand = undoRedoStack.UndoPeek as MatchCommand;
			if (lastMatchCommand != null)
			{
				if (lastMatchCommand.Match.Selected.type == match.Selected.type)
				{
					scoreGenerated += DefaultScorePerMatch;
				}
				
				if (lastMatchCommand.Match.Selected.family == match.Selected.family)
				{
					scoreGenerated += DefaultScorePerMatch;
					
					if (match.Selected.family == GoldDragonsFamily)
					{
						scoreGenerated *= 2;
					}
				}
			}
			
			return scoreGenerated;
		}

		/// <summary>
		/// Yielding once delays OnTilesMatched until the coroutine resumes, after the current call
		/// has finished and the match is on the stack.
		/// </summary>
		private IEnumerator NotifyTilesMatched()
		{
			yield return new WaitForSeconds(0);
			if (OnTilesMatched != null)
			{
				OnTilesMatched();
			}
		}
		
		private IEnumerator NotifyUndo()
		{
			yield return new WaitForSeconds(0);
			if (OnUndo != null)
			{
				OnUndo();
			}
		}
		
		/// <summary>
		/// Each call replaces the controller, so the countdown starts over from the given time.
		/// </summary>
		public void SetGameTimeInSeconds(float gameTimeInSeconds)
		{
			TimeController = new CountDownController(gameTimeInSeconds);
		}
	}
}
