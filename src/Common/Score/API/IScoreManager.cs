/*
 * Takes new scores and resets, exposes a nullable best score, and raises BestScoreUpdated with
 * ScoreUpdateEventArgs; Init is a separate call.
 */
using System;

namespace QuaneLio.Common.Score.API {

    public interface IScoreManager {
        event EventHandler<Common.Score.API.ScoreUpdateEventArgs> BestScoreUpdated;
        void SetNewScore(int score);
        void ResetScore();
        int? BestScore { get; }
        void Init();
    }
}
