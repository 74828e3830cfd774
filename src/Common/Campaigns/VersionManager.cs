using System.Collections.Generic;
using QuaneLio.Common.Campaigns.Model;

namespace QuaneLio.Common.Campaigns
{
    /// <summary>
    /// Names the current campaigns version and its bundled asset, and upgrades saved campaigns from
    /// an older document version.
    /// </summary>
    public abstract class VersionManager
    {
        public abstract int CurrentVersion { get; }

        /// <summary>
        /// Name of the bundled campaigns asset for CurrentVersion, under Resources/Campaigns.
        /// </summary>
        public abstract string CurrentVersionAsset { get; }

        /// <summary>
        /// Throws AlreadyUpToDateException when fromVersion is not older than toVersion. No
        /// version so far changes the saved campaigns, so an upgrade only moves the version on.
        /// </summary>
        public virtual void Update(IList<Campaign> campaigns, int fromVersion, int toVersion)
        {
            if (fromVersion >= toVersion)
            {
                throw new AlreadyUpToDateException(fromVersion, toVersion);
            }
        }
    }
}
