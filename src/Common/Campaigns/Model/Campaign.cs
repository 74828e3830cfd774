using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaneLio.Common.Campaigns.Model
{
    /// <summary>
    /// A named, ordered list of levels and the level being played in it.
    /// </summary>
    public class Campaign
    {
        public Campaign(string name, IList<Level> levels)
        {
            if (levels == null) { throw new ArgumentNullException("levels"); }

            Name = name;
            Levels = levels;
        }

        /// <summary>
        /// Also the key of the campaign's title in the strings file.
        /// </summary>
        public string Name { get; private set; }

        public IList<Level> Levels { get; private set; }

        public Level CurrentLevel { get; set; }

        /// <summary>
        /// The level after the current one; after the last level (or with none chosen) the first
        /// level not completed yet, or the first level when all are completed.
        /// </summary>
        public Level NextLevel
        {
            get
            {
                int index = CurrentLevel == null ? -1 : Levels.IndexOf(CurrentLevel);

                if (index >= 0 && index < Levels.Count - 1)
                {
                    return Levels[index + 1];
                }

                return Levels.FirstOrDefault(level => !level.BestTime.HasValue) ?? Levels.FirstOrDefault();
            }
        }

        public Level LastLevel
        {
            get { return Levels.LastOrDefault(); }
        }

        /// <summary>
        /// Every level has been completed (has a best time).
        /// </summary>
        public bool IsCompleted
        {
            get { return Levels.All(level => level.BestTime.HasValue); }
        }

        public bool IsFullyUnlocked
        {
            get { return Levels.All(level => level.IsUnlocked); }
        }

        public bool IsLevelEnabled(int index)
        {
            return Levels[index].IsUnlocked;
        }
    }
}
