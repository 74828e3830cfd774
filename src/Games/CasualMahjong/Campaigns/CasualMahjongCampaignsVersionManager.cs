using QuaneLio.MahjongBase.Campaigns;

namespace QuaneLio.Games.CasualMahjong.Campaigns
{
	/// <summary>
	/// The campaigns of this game are at version 1, so the bundled asset is Campaigns/CampaignsV1.
	/// </summary>
	public class CasualMahjongCampaignsVersionManager : MahjongCampaignsVersionManagerBase
	{
		public override int CurrentVersion
		{
			get
			{
				return 1;
			}
		}
	}
}
