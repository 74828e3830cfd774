using System;

namespace QuaneLio.Common.Score.API {

    /// <summary>
    /// Carries the new best score.
    /// </summary>
    public class ScoreUpdateEventArgs : EventArgs {

        public ScoreUpdateEventArgs(int score) {
            Score = score;
        }

        public int Score { get; private set; }
    }
}
