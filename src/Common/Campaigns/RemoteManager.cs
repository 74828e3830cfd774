using System;
using System.Collections.Generic;
using System.Linq;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.Campaigns.Serializers;
using UnityEngine;

namespace QuaneLio.Common.Campaigns
{
    /// <summary>
    /// Keeps a copy of each Facebook user's campaign progress, serialized like the local one, in a
    /// per-user store (PlayerPrefs key "Campaigns.Remote." + user id), and merges it with the
    /// local campaigns.
    /// </summary>
    public class RemoteManager
    {
        private const string remoteCampaignsKeyPrefix = "Campaigns.Remote.";

        private readonly JSONSerializer serializer;

        public RemoteManager(JSONSerializer serializer)
        {
            if (serializer == null) { throw new ArgumentNullException("serializer"); }

            this.serializer = serializer;
        }

        /// <summary>
        /// Answers on the next frame, like a request: onSuccess with the user's stored campaigns
        /// (the serializer then holds that document's version), or onFailed when none is stored.
        /// </summary>
        public void TryGetAsync(string userId, Action<IList<Campaign>> onSuccess, Action onFailed)
        {
            new Task(Get(userId, onSuccess, onFailed), true);
        }

        private System.Collections.IEnumerator Get(string userId, Action<IList<Campaign>> onSuccess, Action onFailed)
        {
            var key = MakeKey(userId);
            if (PlayerPrefs.HasKey(key))
            {
                var campaigns = serializer.Deserialize(PlayerPrefs.GetString(key));
                if (onSuccess != null) { onSuccess(campaigns); }
            }
            else
            {
                if (onFailed != null) { onFailed(); }
            }
            yield break;
        }

        /// <summary>
        /// Stores the user's copy at once; a failed write is only logged.
        /// </summary>
        public void TrySaveAsync(string userId, IList<Campaign> campaigns)
        {
            try
            {
                PlayerPrefs.SetString(MakeKey(userId), serializer.Serialize(campaigns));
            }
            catch (PlayerPrefsException exception)
            {
                Debug.Log(exception.ToString());
            }
        }

        /// <summary>
        /// Merges remote progress into the local campaigns in place, matching campaigns by name and
        /// levels by position: each level keeps the lower best time and the higher best score, and
        /// is unlocked when either side has it unlocked.
        /// </summary>
        public void MergeCampaigns(IList<Campaign> localCampaigns, IList<Campaign> remoteCampaigns)
        {
            foreach (var localCampaign in localCampaigns)
            {
                var remoteCampaign = remoteCampaigns.FirstOrDefault(campaign => campaign.Name == localCampaign.Name);
                if (remoteCampaign == null) { continue; }

                int count = Math.Min(localCampaign.Levels.Count, remoteCampaign.Levels.Count);
                for (int index = 0; index < count; index++)
                {
                    MergeLevel(localCampaign.Levels[index], remoteCampaign.Levels[index]);
                }
            }
        }

        private void MergeLevel(Level localLevel, Level remoteLevel)
        {
            localLevel.IsUnlocked = localLevel.IsUnlocked || remoteLevel.IsUnlocked;

            if (remoteLevel.BestTime.HasValue && (!localLevel.BestTime.HasValue || remoteLevel.BestTime < localLevel.BestTime))
            {
                localLevel.BestTime = remoteLevel.BestTime;
            }

            if (remoteLevel.BestScore.HasValue && (!localLevel.BestScore.HasValue || remoteLevel.BestScore > localLevel.BestScore))
            {
                localLevel.BestScore = remoteLevel.BestScore;
            }
        }

        /// <summary>
        /// True when both lists hold the same campaigns, in order, with the same progress (unlocks,
        /// best times and best scores) on every level.
        /// </summary>
        public bool AreEqualCampaigns(IList<Campaign> campaigns, IList<Campaign> otherCampaigns)
        {
            if (campaigns.Count != otherCampaigns.Count) { return false; }

            for (int index = 0; index < campaigns.Count; index++)
            {
                if (!AreEqualCampaigns(campaigns[index], otherCampaigns[index])) { return false; }
            }
            return true;
        }

        private bool AreEqualCampaigns(Campaign campaign, Campaign otherCampaign)
        {
            if (campaign.Name != otherCampaign.Name || campaign.Levels.Count != otherCampaign.Levels.Count) { return false; }

            for (int index = 0; index < campaign.Levels.Count; index++)
            {
                var level = campaign.Levels[index];
                var otherLevel = otherCampaign.Levels[index];
                if (level.IsUnlocked != otherLevel.IsUnlocked
                    || level.BestTime != otherLevel.BestTime
                    || level.BestScore != otherLevel.BestScore)
                {
                    return false;
                }
            }
            return true;
        }

        private static string MakeKey(string userId)
        {
            return remoteCampaignsKeyPrefix + userId;
        }
    }
}
