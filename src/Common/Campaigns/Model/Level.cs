namespace QuaneLio.Common.Campaigns.Model
{
    /// <summary>
    /// One level of a campaign: the layout it plays, its tile count, whether it is unlocked and the
    /// best time and score reached so far (null until the level is first completed).
    /// </summary>
    public class Level
    {
        public Level(string layout, int? tiles, bool isUnlocked, float? bestTime, int? bestScore)
        {
            Layout = layout;
            Tiles = tiles;
            IsUnlocked = isUnlocked;
            BestTime = bestTime;
            BestScore = bestScore;
        }

        /// <summary>
        /// Name of the layout file the board is built from.
        /// </summary>
        public string Layout { get; private set; }

        public int? Tiles { get; private set; }

        public bool IsUnlocked { get; set; }

        /// <summary>
        /// Seconds; a level with a best time counts as completed.
        /// </summary>
        public float? BestTime { get; set; }

        public int? BestScore { get; set; }

        /// <summary>
        /// Result of the last play, shown after a clear; kept in memory only.
        /// </summary>
        public LevelResult Result { get; set; }
    }
}
