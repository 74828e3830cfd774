using QuaneLio.MahjongBase.Game;

namespace QuaneLio.Games.CasualMahjong.Game
{
	/// <summary>
	/// The board adapter for this game. It sits on the "game" GameObject beside the board, which
	/// reaches it by SendMessage.
	/// </summary>
	public class CasualMahjongGameAdapter : GameAdapterBase
	{
		/// <summary>
		/// Off: a board without moves is shuffled only through the flashing shuffle button.
		/// </summary>
		protected override bool IsAutoShuffleEnabled
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Off: every level has a fixed time, so matches never give time back.
		/// </summary>
		protected override bool ShouldAddExtraTimeWhenTilesMatched
		{
			get
			{
				return false;
			}
		}
	}
}
