/*
 * Names the campaign asset after the current version: version 3 gives "CampaignsV3". Update only
 * passes through to the base.
 */
using QuaneLio.Common.Campaigns;
using QuaneLio.Common.Campaigns.Model;
using System.Collections.Generic;

namespace QuaneLio.MahjongBase.Campaigns
{
	public abstract class MahjongCampaignsVersionManagerBase : VersionManager
	{
		public override void Update(IList<Campaign> campaigns, int fromVersion, int toVersion)
		{
			base.Update(campaigns, fromVersion, toVersion);
		}

		public override string CurrentVersionAsset { get { return "CampaignsV" + CurrentVersion; } }

		protected MahjongCampaignsVersionManagerBase()
		{
		}
	}
}
