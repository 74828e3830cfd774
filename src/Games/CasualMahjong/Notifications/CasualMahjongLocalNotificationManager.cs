using QuaneLio.MahjongBase.Notifications.Impl;

namespace QuaneLio.Games.CasualMahjong.Notifications
{
	/// <summary>
	/// Makes this game's notification manager component, the Android one.
	/// </summary>
	public class CasualMahjongLocalNotificationManager : MahjongLocalNotificationManager
	{
		protected override System.Type AndroidLocalNotificationManagerType
		{
			get
			{
				return typeof(CasualMahjongAndroidLocalNotificationManager);
			}
		}
	}
}
