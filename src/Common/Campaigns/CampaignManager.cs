/*
 * Owns the list of campaigns: loads it from PlayerPrefs or, failing that, from a versioned text
 * asset, migrates it to the current data version, and saves it back. The constructor wires a level
 * serializer into a campaign serializer and that into a JSON serializer, which also holds the
 * document version used by the migration. Sync merges with a remote copy through RemoteManager
 * when the FB checks pass, then uploads the merged list if it differs.
 */
using System;
using System.Collections.Generic;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.Campaigns.Serializers;
using UnityEngine;

namespace QuaneLio.Common.Campaigns
{
    public class CampaignManager
    {
        #region Constants

        const string campaignsKey = "Campaigns";

        #endregion

        #region Private fields

        private readonly JSONSerializer jsonSerializer;

        private readonly CampaignSerializer campaignSerializer;

        private readonly LevelSerializer levelSerializer;

        private readonly VersionManager versionManager;

        #endregion

        #region Constructors

        public CampaignManager(VersionManager versionManager)
        {
            if (versionManager == null) { throw new ArgumentNullException("versionManager"); }

            this.versionManager = versionManager;

            // Serializers
            levelSerializer = new LevelSerializer();
            campaignSerializer = new CampaignSerializer(levelSerializer);
            jsonSerializer = new JSONSerializer(campaignSerializer);

            // Managers
            RemoteManager = new RemoteManager(jsonSerializer);

            // Load runs after the serializers exist because it deserializes through them; the
            // version check below then reads jsonSerializer.DocumentVersion.
            Campaigns = Load();

            if (TryUpdateVersion())
            {
                // Saved only when a migration ran, so an up-to-date list is not rewritten on every
                // start.
                Save();
            }
        }

        #endregion

        #region Private methods

        private IList<Campaign> Load()
        {
            var rawData = LoadFromDisk();

            // Disk wins over the bundled asset; a missing or empty stored string falls back to the
            // asset.
            if (string.IsNullOrEmpty(rawData))
            {
                rawData = LoadFromAssets();
            }

            if (string.IsNullOrEmpty(rawData))
            {
                throw new InvalidOperationException("Campaigns not found!");
            }

            return jsonSerializer.Deserialize(rawData);
        }

        private string LoadFromDisk()
        {
            if (PlayerPrefs.HasKey(campaignsKey))
            {
                return PlayerPrefs.GetString(campaignsKey);
            }
            else
            {
                return string.Empty;
            }
        }

        private string LoadFromAssets()
        {
            var asset = 
                Resources.Load("Campaigns/" + versionManager.CurrentVersionAsset, typeof(TextAsset)) as TextAsset;

            return asset.text;
        }

        private bool TryUpdateVersion()
        {
            // A document without a recorded version is treated as version 0, so it is migrated
            // from the start.
            int fromVersion = jsonSerializer.DocumentVersion ?? 0;
            int toVersion = versionManager.CurrentVersion;

            try
            {
                UpdateVersion(fromVersion, toVersion);

                // The new version is recorded only after UpdateVersion returns without throwing.
                this.jsonSerializer.DocumentVersion = toVersion;

                return true;
            }
            catch (AlreadyUpToDateException)
            {                
            }

            // Reached when VersionManager signals AlreadyUpToDateException; any other exception
            // propagates to the caller.
            return false;
        }

        private void UpdateVersion(int fromVersion, int toVersion)
        {
            this.versionManager.Update(this.Campaigns, fromVersion, toVersion);
        }

        #endregion

        #region Public methods

        public void Save()
        {
            var jsonText = jsonSerializer.Serialize(this.Campaigns);

            try
            {
                PlayerPrefs.SetString(campaignsKey, jsonText);
            }
            catch (PlayerPrefsException exception)
            {
                // A failed write is only logged; the in-memory list stays as it was.
                Debug.Log(exception.ToString());
            }
        }

        public void Reset()
        {
            try
            {
                PlayerPrefs.DeleteKey(campaignsKey);
            }
            catch (PlayerPrefsException exception)
            {
                Debug.Log(exception.ToString());
            }

            // After deleting the stored copy, Load falls back to the bundled asset, discarding the
            // stored campaigns; the reloaded list is neither migrated nor saved here.
            this.Campaigns = Load();
        }

        public void Sync()
        {
            if (ShouldSyncCampaigns())
            {
                Action<IList<Campaign>> onRemoteGetSuccessAction = (remoteCampaigns) => {
                    // Remote data is merged into the local list first, then migrated, and the
                    // result is uploaded only if it differs from the remote copy.
                    RemoteManager.MergeCampaigns(this.Campaigns, remoteCampaigns);
                    
                    TryUpdateVersion();

                    if (!RemoteManager.AreEqualCampaigns(this.Campaigns, remoteCampaigns))
                    {
                        RemoteManager.TrySaveAsync(FB.UserId, this.Campaigns);
                    }
                };

                Action onRemoteGetFailedAction = () => {
                    // If fetching fails, the local list is uploaded as it is.
                    RemoteManager.TrySaveAsync(FB.UserId, this.Campaigns);
                };

                RemoteManager.TryGetAsync(FB.UserId, onRemoteGetSuccessAction, onRemoteGetFailedAction);
            }
        }

        private bool ShouldSyncCampaigns()
        {
            // Sync does nothing unless FB.IsLoggedIn is true and FB.UserId is non-empty.
            return FB.IsLoggedIn && !String.IsNullOrEmpty(FB.UserId);
        }

        #endregion

        #region Public properties

        public IList<Campaign> Campaigns {
            get;
            private set;
        }

        public Campaign CurrentCampaign { 
            get;
            set; 
        }

        public RemoteManager RemoteManager { 
            get;
            set;
        }
        #endregion
    }
}
