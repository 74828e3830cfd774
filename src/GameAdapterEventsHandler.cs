/*
 * Reacts to the static game events that GameAdapterBase raises. It logs them to analytics,
 * notifies the advertising and rating helpers, and plays the undo sound. When a level is cleared,
 * it also records the level's best time and score, unlocks the next level, and saves and syncs
 * campaigns before loading the result scene. Handling starts only after
 * RegisterForGameAdapterEvents is called, and UnregisterForGameAdapterEvents must undo it because
 * the events are static and outlive this object. All services are reached through a
 * MahjongContextBase that is found in the scene on first use.
 */
using System;
using QuaneLio.Common;
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.Rating.API;
using QuaneLio.Common.Score.API;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Dragons;
using QuaneLio.MahjongBase.Game;
using QuaneLio.MahjongBase.Progress;
using QuaneLio.MahjongBase.Analytics;
using QuaneLio.MahjongBase.Advertising;
using QuaneLio.MahjongBase.Sound;
using UnityEngine;

public class GameAdapterEventsHandler
{
	private MahjongContextBase _mahjongContext;
	private GoldDragonsCounterBase goldDragonsCounter;
	
	private readonly GameAdapterBase gameAdapter;
	
	/// <summary>
	/// Throws ArgumentNullException for either missing argument. The scene context is not looked up
	/// here; it is looked up on first use.
	/// </summary>
	public GameAdapterEventsHandler(GameAdapterBase gameAdapter, GoldDragonsCounterBase goldDragonsCounter)
	{
		if (gameAdapter == null)
		{
			throw new ArgumentNullException("gameAdapter");
		}
		if (goldDragonsCounter == null)
		{
			throw new ArgumentNullException("goldDragonsCounter");
		}
		this.gameAdapter = gameAdapter;
		this.goldDragonsCounter = goldDragonsCounter;
	}
	
	/// <summary>
	/// C# events accept duplicate handlers, so calling this twice makes every handler run twice per
	/// event. Each -= in the unregister method removes one copy.
	/// </summary>
	public void RegisterForGameAdapterEvents()
	{
		GameAdapterBase.OnGameStart += HandleGameStart;
		GameAdapterBase.OnGameAbandon += HandleGameAbandon;
		GameAdapterBase.OnGameClear += HandleGameClear;
		GameAdapterBase.OnGameOver += HandleGameOver;
		GameAdapterBase.OnHintUsed += HandleGameHintUsed;
		GameAdapterBase.OnShuffle += HandleGameShuffle;
		GameAdapterBase.OnUndo += HandleGameUndo;
	}
	
	public void UnregisterForGameAdapterEvents()
	{
		GameAdapterBase.OnGameStart -= HandleGameStart;
		GameAdapterBase.OnGameAbandon -= HandleGameAbandon;
		GameAdapterBase.OnGameClear -= HandleGameClear;
		GameAdapterBase.OnGameOver -= HandleGameOver;
		GameAdapterBase.OnHintUsed -= HandleGameHintUsed;
		GameAdapterBase.OnShuffle -= HandleGameShuffle;
		GameAdapterBase.OnUndo -= HandleGameUndo;
	}
	
	private MahjongAnalyticsManager analyticsManager
	{
		get { return MahjongContext.MahjongAnalyticsManager; }
	}
	
	private MahjongAdvertisingManager advertisingManager
	{
		get { return MahjongContext.MahjongAdvertisingManager; }
	}
	
	private SoundManager SoundManager
	{
		get { return MahjongContext.SoundManager; }
	}
	
	private Level currentLevel
	{
		get { return currentCampaign.CurrentLevel; }
	}
	
	private Campaign currentCampaign
	{
		get { return campaignManager.CurrentCampaign; }
	}
	
	private CampaignManager campaignManager
	{
		get { return gameManager.CampaignManager; }
	}
	
	private UnlockManager unlockManager
	{
		get { return gameManager.UnlockManager; }
	}
	
	private GameManagerBase gameManager
	{
		get { return MahjongContext.GameManager; }
	}
	
	private IRatingHelper ratingHelper
	{
		get { return MahjongContext.RatingHelper; }
	}
	
	private IScoreManager scoreManager
	{
		get { return MahjongContext.MahjongScoreManager; }
	}
	
	/// <summary>
	/// FindObjectOfType searches the loaded scene only while the cached field compares equal to
	/// null. That covers a missing context as well as one Unity has destroyed, so the search
	/// repeats on later accesses.
	/// </summary>
	private MahjongContextBase MahjongContext
	{
		get
		{
			if (_mahjongContext == null)
			{
				_mahjongContext = UnityEngine.Object.FindObjectOfType<MahjongContextBase>();
			}
			return _mahjongContext;
		}
	}

	private CountDownController TimeController
	{
		get { return gameAdapter.TimeController; }
	}
	
	private void HandleGameStart()
	{
		analyticsManager.LogGameStart();
	}
	
	/// <summary>
	/// The elapsed time is read from the adapter's countdown before the Campaign scene load
	/// replaces the gameplay scene.
	/// </summary>
	private void HandleGameAbandon()
	{
		float elapsedTime = TimeController.ElapsedTime;
		analyticsManager.LogGameAbandon(elapsedTime);
		advertisingManager.NotifyGameAbandon();
		Application.LoadLevel("Campaign");
	}

	
	private void HandleGameClear(int score)
	{
		float elapsedTime = TimeController.ElapsedTime;
		analyticsManager.LogGameClear(elapsedTime);
		ratingHelper.NotifyGameCompleted();
		SetGameLevelCompleted(score);
	}

	private void HandleGameOver()
	{
		float elapsedTime = TimeController.ElapsedTime;
		analyticsManager.LogGameOver(elapsedTime);
		advertisingManager.NotifyGameOver();
		Application.LoadLevel("GameOver");
	}
	
	private void HandleGameShuffle()
	{
		advertisingManager.NotifyGameShuffle();
	}
	
	private void HandleGameUndo()
	{
		SoundManager.PlaySound(SoundManager.Undo);
	}
	
	private void HandleGameHintUsed()
	{
		advertisingManager.NotifyGameHintUsed();
	}
	
	/// <summary>
	/// For example, take a previous best of 90 s and 40 points, and a new run of 80 s and 55
	/// points. Improvement is judged first (true, since 90 &gt; 80), the best time becomes 80, and
	/// the total best score rises by 15. The result is built while the level best is still 40, and
	/// the level best then becomes 55.
	/// </summary>
	private void SetGameLevelCompleted(int newScore)
	{
		float newTime = TimeController.ElapsedTime;
		// This must run before BestTime and BestScore are overwritten. Against the updated values,
		// a new time can never be lower and a new score can never be higher, so the check would
		// always be false.
		bool shouldUpdateCampaigns = ShouldUpdateCampaigns(currentLevel, newTime, newScore);
		
		float levelBestTime = currentLevel.BestTime.HasValue ? Mathf.Min(currentLevel.BestTime.Value, newTime) : newTime;
		currentLevel.BestTime = levelBestTime;

		// Only the gain over the level's own best adds to the overall best score, and a missing
		// best counts as 0. A level best of 40 with a new score of 55 adds 15, while a new score
		// of 30 adds nothing.
		int scoreDifference = newScore - currentLevel.BestScore.GetValueOrDefault();
		if (scoreDifference > 0)
		{
			scoreManager.SetNewScore(scoreManager.BestScore.GetValueOrDefault() + scoreDifference);
		}

		// Built after the best time is kept, while the best score is still the previous one: the
		// results count the gain over it.
		currentLevel.Result = new LevelResult(
			newTime,
			currentLevel.BestTime.GetValueOrDefault(),
			newScore,
			currentLevel.BestScore.GetValueOrDefault(),
			scoreManager.BestScore.GetValueOrDefault(),
			goldDragonsCounter.GetGoldDragons(currentLevel)
			);
		// The higher of the new and the previous best score is kept.
		currentLevel.BestScore = Math.Max(newScore, currentLevel.BestScore.GetValueOrDefault());
	
		// The unlock check runs on every clear, whether or not the run improved on the level's
		// best.
		if (unlockManager.CanUnlockNextLevel())
		{
			unlockManager.UnlockNextLevel(currentLevel);
		}
		// Campaign progress is written and synced only when the time or the score improved.
		if (shouldUpdateCampaigns)
		{
			campaignManager.Save();
			campaignManager.Sync();
		}
		
		Application.LoadLevel("GameClear");
	}
	
	/// <summary>
	/// A level never cleared before counts as improved; otherwise a lower time or a higher score does.
	/// </summary>
	bool ShouldUpdateCampaigns(Level level, float newTime, int newScore)
	{
		// On a tie in both time and score this returns false, so repeating the best run does not
		// trigger a save.
		return !level.BestTime.HasValue || level.BestTime.Value > newTime || level.BestScore.GetValueOrDefault() < newScore;
	}
}
