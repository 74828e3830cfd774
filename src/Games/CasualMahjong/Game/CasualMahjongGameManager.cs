using QuaneLio.MahjongBase.Campaigns;
using QuaneLio.MahjongBase.Game;

namespace QuaneLio.Games.CasualMahjong.Game
{
	/// <summary>
	/// The game manager for this game; all behaviour comes from the base.
	/// </summary>
	public class CasualMahjongGameManager : GameManagerBase
	{
		public CasualMahjongGameManager(MahjongCampaignsVersionManagerBase versionManager) : base(versionManager)
		{
		}
	}
}
