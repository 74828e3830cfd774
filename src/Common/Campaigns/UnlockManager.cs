using System;
using System.Collections.Generic;
using System.Linq;
using QuaneLio.Common.Campaigns.Model;

namespace QuaneLio.Common.Campaigns
{
    /// <summary>
    /// Levels unlock one at a time along a single chain: the levels of every campaign, in the
    /// order of CampaignManager.Campaigns. Nothing is saved here; callers save the campaigns.
    /// </summary>
    public class UnlockManager
    {
        private readonly CampaignManager campaignManager;

        public UnlockManager(CampaignManager campaignManager)
        {
            if (campaignManager == null) { throw new ArgumentNullException("campaignManager"); }

            this.campaignManager = campaignManager;
        }

        /// <summary>
        /// True while some level of the chain is still locked.
        /// </summary>
        public bool CanUnlockNextLevel()
        {
            return Chain.Any(level => !level.IsUnlocked);
        }

        /// <summary>
        /// Unlocks the first locked level of the chain and returns it (null when none is locked).
        /// </summary>
        public Level UnlockNextLevel()
        {
            var level = Chain.FirstOrDefault(candidate => !candidate.IsUnlocked);
            if (level != null)
            {
                level.IsUnlocked = true;
            }
            return level;
        }

        /// <summary>
        /// Unlocks the level that follows completedLevel in the chain (the first level of the next
        /// campaign after a last level) and returns it; null when that level is already unlocked
        /// or there is none, so replaying a level never skips ahead.
        /// </summary>
        public Level UnlockNextLevel(Level completedLevel)
        {
            var chain = Chain.ToList();
            int index = chain.IndexOf(completedLevel);
            if (index < 0 || index + 1 >= chain.Count)
            {
                return null;
            }

            var level = chain[index + 1];
            if (level.IsUnlocked)
            {
                return null;
            }

            level.IsUnlocked = true;
            return level;
        }

        /// <summary>
        /// Read each time, because a reset of the campaign manager replaces its campaigns.
        /// </summary>
        private IEnumerable<Level> Chain
        {
            get { return campaignManager.Campaigns.SelectMany(campaign => campaign.Levels); }
        }
    }
}
