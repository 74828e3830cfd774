using System;
using QuaneLio.Common.Score.API;
using UnityEngine;

namespace QuaneLio.Common.Score.Impl {

    /// <summary>
    /// Keeps the player's best total score in PlayerPrefs (key "Score.BestScore").
    /// </summary>
    public class ScoreManager : IScoreManager {

        private const string bestScoreKey = "Score.BestScore";

        public event EventHandler<ScoreUpdateEventArgs> BestScoreUpdated;

        /// <summary>
        /// Loads the stored best score (null when none is stored) and reports a stored one.
        /// </summary>
        public void Init() {
            BestScore = PlayerPrefs.HasKey(bestScoreKey) ? PlayerPrefs.GetInt(bestScoreKey) : (int?)null;
            if (BestScore.HasValue && BestScoreUpdated != null) {
                BestScoreUpdated(this, new ScoreUpdateEventArgs(BestScore.Value));
            }
        }

        /// <summary>
        /// Stores the score as the best one and raises BestScoreUpdated when it changed.
        /// </summary>
        public void SetNewScore(int score) {
            if (BestScore == score) {
                return;
            }

            BestScore = score;
            try {
                PlayerPrefs.SetInt(bestScoreKey, score);
            }
            catch (PlayerPrefsException exception) {
                Debug.Log(exception.ToString());
            }

            if (BestScoreUpdated != null) {
                BestScoreUpdated(this, new ScoreUpdateEventArgs(score));
            }
        }

        /// <summary>
        /// Forgets the best score, in memory and in PlayerPrefs.
        /// </summary>
        public void ResetScore() {
            BestScore = null;
            try {
                PlayerPrefs.DeleteKey(bestScoreKey);
            }
            catch (PlayerPrefsException exception) {
                Debug.Log(exception.ToString());
            }
        }

        public int? BestScore { get; private set; }
    }
}
