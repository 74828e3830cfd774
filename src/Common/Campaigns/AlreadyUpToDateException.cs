using System;

namespace QuaneLio.Common.Campaigns
{
    /// <summary>
    /// Raised by a version upgrade when the campaigns are already at (or past) the target version.
    /// </summary>
    public class AlreadyUpToDateException : Exception
    {
        public AlreadyUpToDateException(int fromVersion, int toVersion)
            : base(string.Format("Campaigns already up to date (version {0}, target {1}).", fromVersion, toVersion))
        {
        }
    }
}
