/*
 * Title and message text for the level-unlocked notification.
 */
namespace QuaneLio.MahjongBase.Unlocker.API {
    
    public interface ILevelUnlockerStringProvider {
        string NotificationMessage { get; }
        string NotificationTitle { get; }
    }
}
