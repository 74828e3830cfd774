using QuaneLio.Common.Notifications.Impl;

namespace QuaneLio.Games.CasualMahjong.Notifications
{
	/// <summary>
	/// Android notifications for this game, scheduled through the game's Java proxy class.
	/// </summary>
	public class CasualMahjongAndroidLocalNotificationManager : AndroidLocalNotificationManager
	{
		protected override string NotificationAndroidProxyClassName
		{
			get
			{
				return "com.lorvovan.casualmahjong.notifications.NotificationProxy";
			}
		}
	}
}
