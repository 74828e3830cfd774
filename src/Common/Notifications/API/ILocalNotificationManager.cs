/*
 * Schedules and cancels local notifications, raises an event when one launched the app, and takes
 * handler calls matching IAppLifecycleManager's four events.
 */
using System;
using System.Collections.Generic;

namespace QuaneLio.Common.Notifications.API {

    public interface ILocalNotificationManager {
        event EventHandler AppLaunchedByLocalNotification;
        void CancelAllNotifications();
        void ScheduleLocalNotifications(IList<LocalNotificationMetadata> notificationsMetadata);
        void HandleAppStarted();
        void HandleAppResumed();
        void HandleAppPaused();
        void HandleAppQuit();
    }
}
