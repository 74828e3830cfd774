namespace QuaneLio.Common.Campaigns.Model
{
    /// <summary>
    /// What a clear reached: times in whole seconds (truncated), scores, the player's total score
    /// and the gold dragons (stars, 0 to 3) earned.
    /// </summary>
    public class LevelResult
    {
        public LevelResult(float time, float bestTime, int score, int bestScore, int totalScore, int stars)
        {
            Time = (int)time;
            BestTime = (int)bestTime;
            Score = score;
            BestScore = bestScore;
            TotalScore = totalScore;
            Stars = stars;
        }

        public int Time { get; private set; }

        public int BestTime { get; private set; }

        public int Score { get; private set; }

        public int BestScore { get; private set; }

        /// <summary>
        /// The player's total score (the name is spelled this way by its callers).
        /// </summary>
        public int TotalScore { get; private set; }

        public int Stars { get; private set; }
    }
}
