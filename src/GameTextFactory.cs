/*
 * Builds the display strings for a mahjong game's hint and shuffle buttons and for its
 * possible-matches, current-time, total-time and best-time labels, using the game adapter given at
 * construction. Labels with a caption get it from a locale helper. That helper is reached through
 * a CasualMahjongContext, which is looked up in the scene on first use and then cached.
 */
using System;
using QuaneLio.Games.CasualMahjong.Context;
using QuaneLio.MahjongBase.Game;
using UnityEngine;

public class GameTextFactory
{
    private CasualMahjongContext _casualMahjongContext;
    private readonly GameAdapterBase gameAdapter;

	/// <summary>
	/// A null adapter is rejected here, so the methods below can use it without checks.
	/// </summary>
	public GameTextFactory(GameAdapterBase gameAdapter)
    {
        if (gameAdapter == null) {
            throw new ArgumentNullException("gameAdapter");
        }
        this.gameAdapter = gameAdapter;
    }

    public string MakeHintButtonTitle()
    {
		return gameAdapter.Hints.ToString();
    }

    public string MakeShuffleButtonTitle()
    {
        return String.Empty;
    }

    public string MakePossibleMatchesLabelText()
    {
		return gameAdapter.PossibleMatches.ToString();
    }

    public string MakeCurrentTimeLabelText()
    {
		var timeSpan = TimeDisplayHelper.GetTimeSpan(gameAdapter.TimeController.ElapsedTime);
		return TimeDisplayHelper.FormattedTime(timeSpan, String.Empty);
    }

    public string MakeTotalTimeLabelText()
    {
		var timeSpan = TimeDisplayHelper.GetTimeSpan(gameAdapter.TimeController.ElapsedTime);
		return TimeDisplayHelper.FormattedTime(timeSpan, LocaleHelper.GetText("TotalTime"));
    }

	public string MakeBestTimeLabelText(float bestTimeInSeconds)
    {
    	// A best time within 0.01 s of zero counts as no recorded best, so the label is blank; for
    	// example 0.005 gives an empty string, while 42.5 is formatted with the Best caption.
    	if (Math.Abs(bestTimeInSeconds) < 0.01) {
    		return String.Empty;
    	}

    	var timeSpan = TimeDisplayHelper.GetTimeSpan(bestTimeInSeconds);
    	return TimeDisplayHelper.FormattedTime(timeSpan, LocaleHelper.GetText("Best"));
    }

    private CasualMahjongContext CasualMahjongContext {
        get {
            if (_casualMahjongContext == null) {
                _casualMahjongContext = UnityEngine.Object.FindObjectOfType<CasualMahjongContext>();
            }
            return _casualMahjongContext;
        }
    }

    private QuaneLio.Common.Localization.LocaleHelper LocaleHelper {
        get {
            return CasualMahjongContext.LocaleHelper;
        }
    }
}
